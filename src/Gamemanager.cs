/*
 * Drives the game's repeating loops. Each nextLoop call advances a counter and resets the world,
 * and once loop 4 has begun every later reset sends the player straight into the boss fight.
 * resetWorld restores health, NPC dialogue state, quest items and quest locations, fades the
 * screen in from black and places the player at the normal or boss spawn; earned rewards such as
 * the fish, sword and shield are read back, not cleared. startBossMode and endBossMode swap music,
 * lights, equipment and two object groups. It needs ItemManager and DialogueManager on the same
 * GameObject.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Gamemanager : MonoBehaviour
{
    //Variable
    private int currentLoop;
    private ItemManager itemmanager;
    private DialogueManager dialogueManager;
    private PlayerMovement playermovement;
    private bool bossModeOn;
    private Image FadeImg;
    private PlayerHealth playerHealth;
    /// <summary>
    /// Set from loop 4 onward; once true, every later resetWorld starts boss mode and uses the boss
    /// spawn.
    /// </summary>
    private bool onlyBossMode;

    public string pickupText;
    public GameObject QuestTextGO;
    public Boss boss_script;
    public GameObject interactionTextObject;
    public GameObject[] goToResetForEachLoop;
    public GameObject[] questItemCollectors;
    public GameObject[] questLocations;
    public GameObject[] BossModeStartGOOn;
    public GameObject[] BossModeStartGOOff;
    public GameObject FadeImgGO;
    public GameObject PlayerGO;
    public Transform PlayerSpawn;
    public Transform PlayerBossSpawn;
    public Sprite FischON;
    public Image FischImage;
    public Light mainLight;
    public Light rimLight;
    public GameObject bossPortal;
    public BossHealth bossHealth;
    public GameObject shield;
    public GameObject sword;
    public AudioSource Music_Village;
    public AudioSource Atmo_Village;
    public AudioSource Music_Boss_Fight_Start;
    public AudioSource Music_Boss_Fight_Loop;

    private void Awake()
    {
        // The fade object is activated here, before Start, so the FadeImage tag lookup in Start
        // can find it, since tag searches skip inactive objects.
        FadeImgGO.SetActive(true);
        PlayerGO.transform.position = PlayerSpawn.position;
        DontDestroyOnLoad(this);
    }

    void Start()
    {

        Music_Village.PlayDelayed(2);
        Atmo_Village.Play();
        playerHealth = PlayerGO.GetComponent<PlayerHealth>();
        playermovement = PlayerGO.GetComponent<PlayerMovement>();
        itemmanager = GetComponent<ItemManager>();
        dialogueManager = GetComponent<DialogueManager>();
        FadeImg = GameObject.FindGameObjectWithTag("FadeImage").GetComponent<Image>();
        // FadeImg must already be assigned here, because the fade coroutine reads it on its first
        // step.
        startLoop0();
    }


    void Update()
    {
       
        // Once the fade is almost gone the image is turned off. Setting Color.clear also zeroes
        // its RGB, so the alpha-1 color that resetWorld later copies from it comes out black.
        if(FadeImg.color.a <= 0.05f)
        {
            FadeImg.enabled = false;
            FadeImg.color = Color.clear;
        }
    }

    
        
        


    //Lifecycle
    public void nextLoop()
    {
        currentLoop++;
        // Example: at loop 6 the increment gives 7, so this and every later call reset into the
        // boss-only loop; the switch therefore only ever sees values 1 to 6.
        if(currentLoop > 6)
        {
            startLoopOnlyBoss();
            return;
        }
        
        switch (currentLoop)
        {
            case 1:
                startLoop1();
                break;
            case 2:
                startLoop2();
                break;
            case 3:
                startLoop3();
                break;
            case 4:
                startLoop4();
                break;
            case 5:
                startLoop5();
                break;
            case 6:
                startLoop6();
                break;
            
        }
    }

    private void startLoop0()
    {
        StartCoroutine(FadeToClear());
    }

    private void startLoop1()
    {
        resetWorld();
    }

    private void startLoop2()
    {
        resetWorld();
    }

    private void startLoop3()
    {
        resetWorld();
    }

    private void startLoop4()
    {
        resetWorld();
        // This is set after resetWorld, so loop 4 itself still starts at the normal spawn, while
        // loops 5 and later start at the boss spawn in boss mode.
        onlyBossMode = true;
    }

    private void startLoop5()
    {
        resetWorld();
        onlyBossMode = true;
    }

    private void startLoop6()
    {
        resetWorld();
        onlyBossMode = true;
    }

    private void startLoopOnlyBoss()
    {
        resetWorld();
        startBossMode();
    }


    //Methoden
    //nach jeder Loop alles auf Anfang
    private void resetWorld()
    {
        //health
        playerHealth.setCurrentHealth(playerHealth.maxHealth);
        playerHealth.setCurrentDamageBlock(0);

        //sword & shield
        sword.SetActive(false);
        // Equipment is hidden on every reset, and startBossMode shows it again only if the player
        // owns it.
        shield.SetActive(false);

        //End Boss Music
        endBossMode();

        //Fade
        FadeImg.enabled = true;      
        // The fade restarts from full black. Alpha is forced to 1, and FadeToClear lowers it by
        // 0.75 per second, reaching the 0.05 stop in about 1.27 s (0.95 / 0.75).
        Color tmp = FadeImg.color;
        tmp.a = 1f;
        FadeImg.color = tmp;
        // The fish is a reward kept across loops, so its HUD icon is restored on each reset from
        // the player's flag.
        if (playerHealth.getHasFish())
        {
            FischImage.sprite = FischON;
        }
        StartCoroutine(FadeToClear());

        //NPC's resetten
        Debug.Log("Resetting Dialogues");
        
        foreach(GameObject go in goToResetForEachLoop)
        {
            // Empty slots and objects with no NPCDialogueTrigger in their children are skipped.
            if(go != null && go.GetComponentInChildren<NPCDialogueTrigger>() != null)
            {
                go.GetComponentInChildren<NPCDialogueTrigger>().resetForNextLoop();
                go.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(false);
                go.GetComponentInChildren<NPCDialogueTrigger>().setAssignedQuest(false);
            }
        }
        // Drops any lines still queued from a conversation cut short by the reset.
        dialogueManager.clearSentences();

        //Player zurücksetzen
        if (onlyBossMode)
        {
            // startBossMode also clears the quest text and hides the dialogue panel and
            // interaction prompt, so boss loops go straight to the fight.
            startBossMode();
            PlayerGO.transform.position = PlayerBossSpawn.position;
        }
        else
        {
            PlayerGO.transform.position = PlayerSpawn.position;
        }
       

        //Objekte Resetten 
        Debug.Log("Resetting Questitems");
        // 0 means no quest item is carried; the inventory sprite is set back to match at the end
        // of this method.
        itemmanager.setCarriedQuestItem(0);

        foreach (GameObject go in questItemCollectors)
        {
            if(go != null)
            {
                go.SetActive(true);
            }
            // Every collector is switched on first, and those tagged vollerEimer are then hidden
            // again; ItemManager shows the full-bucket collector only when item index 2 is picked
            // up.
            if(go != null && go.CompareTag("vollerEimer"))
            {
                go.SetActive(false);
            }
        }
        foreach (GameObject go in questLocations)
        {

            // Only the first matching quest component on each location is handled. Each
            // interaction collider is switched off, so nothing can be done there until
            // ItemManager.getQuestitem re-enables it for the carried item. The glockenLäuten
            // component itself is left enabled.
            if(go.GetComponent<feuerLöschen>() != null)
            {
                go.GetComponent<feuerLöschen>().enabled = false;
                go.GetComponent<feuerLöschen>().interactionCol.enabled = false;
            }
            else if(go.GetComponent<glockenLäuten>() != null)
            {
                go.GetComponent<glockenLäuten>().enabled = true;
                go.GetComponent<glockenLäuten>().interactionCol.enabled = false;
            }
            else if (go.GetComponent<münzeAblegen>() != null)
            {
                go.GetComponent<münzeAblegen>().enabled = false;
                go.GetComponent<münzeAblegen>().interactionCol.enabled = false;
            }
            else if (go.GetComponent<apfelAblegen>() != null)
            {
                go.GetComponent<apfelAblegen>().enabled = false;
                go.GetComponent<apfelAblegen>().interactionCol.enabled = false;
            }
            else if (go.GetComponent<baumFällen>() != null)
            {
                go.GetComponent<baumFällen>().enabled = false;
                go.GetComponent<baumFällen>().interactionCol.enabled = false;
            }


        }

        itemmanager.QuestItemInventoryImage.sprite = itemmanager.getQuestItemDefaultSprite();
    }


  

    public void summonPortal()
    {
        // The portal appears after any quest reward, and the scene is dimmed while it stands open.
        // startBossMode and endBossMode put the lights back to 2 and 0.6.
        bossPortal.SetActive(true);
        mainLight.intensity = 0.25f;
        rimLight.intensity = 0.1f;
    }

    public void startBossMode()
    {
        QuestTextGO.GetComponent<TextMeshProUGUI>().text = "";
        QuestTextGO.SetActive(false);
        boss_script.setStartCooldowns();
        Music_Village.Stop();
        Atmo_Village.Stop();
        Music_Boss_Fight_Start.Play();
        // The loop track is scheduled to begin when the intro clip ends; for example, a 12 s intro
        // starts the loop 12 s after this call.
        Music_Boss_Fight_Loop.PlayDelayed(Music_Boss_Fight_Start.clip.length);

        dialogueManager.dialogueParent.SetActive(false);

        // resetWorld hid both items, so they appear here only if the player has earned them.
        if (playermovement.getHasShield())
        {
            shield.SetActive(true);
        }
        if (playermovement.getHasSword())
        {
            sword.SetActive(true);
            Debug.Log("get active");
        }

        interactionTextObject.SetActive(false);

        mainLight.intensity = 2f;
        rimLight.intensity = 0.6f;
        bossModeOn = true;
        bossHealth.calcDmgReduction();
        bossHealth.updateSlider();

        foreach (GameObject go in BossModeStartGOOn)
        {
            go.SetActive(true);
        }

        // Null slots in the off group are skipped; the on group has no such check.
        foreach (GameObject go in BossModeStartGOOff)
        {
            if(go != null)
            {
                go.SetActive(false);
            }      
        }
    }

    public void endBossMode()
    {
        Music_Boss_Fight_Start.Stop();
        Music_Boss_Fight_Loop.Stop();
        // Village music returns after a 2 s delay, as at game start.
        Music_Village.PlayDelayed(2);
        Atmo_Village.Play();

        // Hiding the portal and setting boss health back to 100 means each fight starts fresh, and
        // a reward has to summon the portal again.
        bossPortal.SetActive(false);
        bossHealth.setCurrentHealth(100.0f);
        playerHealth.setAlreadyHealed(false);

        mainLight.intensity = 2f;
        rimLight.intensity = 0.6f;
        bossModeOn = false;

        foreach (GameObject go in BossModeStartGOOn)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in BossModeStartGOOff)
        {
            if(go != null)
            {
                go.SetActive(true);
            }
        }
    }



    public int getCurrentLoop()
    {
        return currentLoop;
    }

    public bool getBossModeOn()
    {
        return bossModeOn;
    }


    //Hilfsmethoden
    private IEnumerator FadeToClear()
    {
        // Alpha drops by 0.75 per second of frame time. The loop stops at 0.05, and the value is
        // then pinned to 0, which Update then sees and uses to disable the image.
        while (FadeImg.color.a > 0.05f)
        {
            Color tmp = FadeImg.color;
            tmp.a = FadeImg.color.a - 0.75f * Time.deltaTime;
            FadeImg.color = tmp;
            yield return null;
        }
        Color tmp2 = FadeImg.color;
        tmp2.a = 0;
        FadeImg.color = tmp2;
      
        yield return null;
    }

    /// <summary>
    /// Mirror of FadeToClear: it raises alpha by 0.75 per second until 0.95, then pins it to 1.
    /// </summary>
    private IEnumerator FadeToBlack()
    {
        while (FadeImg.color.a < 0.95f)
        {
            Color tmp = FadeImg.color;
            tmp.a = FadeImg.color.a + 0.75f * Time.deltaTime;
            FadeImg.color = tmp;
            yield return null;
        }
        Color tmp2 = FadeImg.color;
        tmp2.a = 1;
        FadeImg.color = tmp2;
        yield return null;
    }
        
}
