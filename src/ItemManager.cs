/*
 * Tracks the single quest item the player carries and hands out quest rewards. A pickup calls
 * getQuestitem with its item index. That call destroys the picked object, switches off the other
 * pickups, shows the item in the inventory slot and opens the quest location where it is used.
 * Each get reward method sets a HUD icon, stores ownership here, on PlayerHealth or on
 * PlayerMovement, summons the boss portal and destroys the reward object. Gamemanager.resetWorld
 * empties the carried slot each loop.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ItemManager : MonoBehaviour
{
    private Gamemanager gamemanager;
    
    public Image QuestItemInventoryImage;
    public GameObject QuestTextGO;
    /// <summary>
    /// Captured in Start from the inventory image as it was set in the scene, so resetWorld can
    /// restore the empty slot.
    /// </summary>
    private Sprite questItemDefaultSprite;

    public List<GameObject> QuestItems;
    public Sprite[] QuestItemSprites;

    /// <summary>
    /// 0 means no item; otherwise it holds the index (1 to 5) of the item last picked up.
    /// </summary>
    private int carriedQuestItem;
    public PlayerMovement playermov;
    public PlayerHealth playerhealth;



    // Quest Rewards
    
    
    [Header("Fackel Quest")]
    public GameObject FackelNPC;
    public GameObject FackelGo;
    public Image FackelImage;
    public Sprite enabledFackelSprite;
    public GameObject QuestHöhlenEingang;
    private bool hasFackel;

    [Header("Fisch Quest")]
    public GameObject FischNPC;
    public GameObject FischGo;
    public Image FischImage;
    public Sprite enabledFischSprite;
    public GameObject QuestBaum;

    [Header("Infinity Quest")]
    public GameObject InfinityNPC;
    public GameObject InfinityGo;
    public GameObject InfinityQuestGo;
    public Image InfinityImage;
    public Sprite enabledInfinitySprite;
    private bool hasInfinity;

    [Header("Schwert Quest")]
    public GameObject SchwertNPC;
    public GameObject SchwertGo;
    public Image SchwertImage;
    public Sprite enabledSchwertSprite;
    public GameObject vollerEimer;
    public GameObject vollerEimerCollector;
    public GameObject QuestOfen;

    [Header("Schild Quest")]
    public GameObject SchildNPC;
    public GameObject SchildGo;
    public Image SchildImage;
    public Sprite enabledSchildSprite;
    public GameObject QuestKorb;
    




    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GetComponent<Gamemanager>();   
        questItemDefaultSprite = QuestItemInventoryImage.sprite;
    }

    
   


    public void getQuestitem(GameObject go, int index)
    {
        GetComponent<Gamemanager>().interactionTextObject.SetActive(false);

        // Every remaining item's PickupQuestItems object is switched off, so a second item cannot
        // be picked up.
        foreach(GameObject questitems in QuestItems)
        {
            if(questitems.GetComponentInChildren<PickupQuestItems>() != null)
            {              
                questitems.GetComponentInChildren<PickupQuestItems>().transform.gameObject.SetActive(false);
            }
        }
        // Removing the entry before destroying it keeps later loops over QuestItems from reaching
        // the destroyed object.
        QuestItems.Remove(go);
        Destroy(go);
       
        



        // Any pickup closes the bell quest, both its component and its interaction collider.
        if (InfinityQuestGo.GetComponent<glockenLäuten>() != null)
        {
            InfinityQuestGo.GetComponent<glockenLäuten>().enabled = false;
            InfinityQuestGo.GetComponent<glockenLäuten>().interactionCol.enabled = false;
        }
        // Each index shows QuestItemSprites[index - 1] and opens the location that accepts that
        // item; for example, index 3 enables feuerLöschen on QuestOfen. Any other index still
        // destroys the item but leaves the slot and carriedQuestItem unchanged.
        switch (index)
        {
            case 1:
                QuestItemInventoryImage.sprite = QuestItemSprites[0];
                QuestBaum.GetComponent<baumFällen>().enabled = true;
                QuestBaum.GetComponent<baumFällen>().interactionCol.enabled = true;
                carriedQuestItem = 1;
                break;
            case 2:
                QuestItemInventoryImage.sprite = QuestItemSprites[1];

                // vollerEimer must still be in QuestItems here, because IndexOf returns -1 when it
                // is absent and RemoveAt(-1) throws. Its collector is shown in its place.
                int indexvollerEimer = QuestItems.IndexOf(vollerEimer);
                vollerEimerCollector.SetActive(true);
                QuestItems.RemoveAt(indexvollerEimer);
                carriedQuestItem = 2;
                break;
            case 3:
                QuestItemInventoryImage.sprite = QuestItemSprites[2];
                QuestOfen.GetComponent<feuerLöschen>().enabled = true;
                QuestOfen.GetComponent<feuerLöschen>().interactionCol.enabled = true;
                carriedQuestItem = 3;
                break;
            case 4:
                QuestItemInventoryImage.sprite = QuestItemSprites[3];
                QuestHöhlenEingang.GetComponent<münzeAblegen>().enabled = true;
                QuestHöhlenEingang.GetComponent<münzeAblegen>().interactionCol.enabled = true;
                carriedQuestItem = 4;
                break;
            case 5:
                QuestItemInventoryImage.sprite = QuestItemSprites[4];
                QuestKorb.GetComponent<apfelAblegen>().enabled = true;
                QuestKorb.GetComponent<apfelAblegen>().interactionCol.enabled = true;
                carriedQuestItem = 5;
                break;



        }

    }

    public Sprite getQuestItemDefaultSprite()
    {
        return questItemDefaultSprite;
    }

    // Quest Rewards
    public void getFackel()
    {
        Debug.Log("Fackel reward");
        QuestTextGO.GetComponent<TextMeshProUGUI>().text = "";
        QuestTextGO.SetActive(false);
        FackelImage.sprite = enabledFackelSprite;
        hasFackel = true;
        // Every reward summons the boss portal, so finishing any quest opens the fight.
        gamemanager.summonPortal();
        Destroy(FackelGo);
    }

    public void getFisch()
    {
        Debug.Log("Fisch reward");
        QuestTextGO.GetComponent<TextMeshProUGUI>().text = "";
        QuestTextGO.SetActive(false);
        FischImage.sprite = enabledFischSprite;
        // Fish ownership is stored on PlayerHealth, which resetWorld reads to restore the fish
        // icon each loop.
        playerhealth.setHasFish(true);
        FischNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
        gamemanager.summonPortal();
        Destroy(FischGo);
    }

    public void getInfinity()
    {
        Debug.Log("Infinity reward");
        QuestTextGO.GetComponent<TextMeshProUGUI>().text = "";
        QuestTextGO.SetActive(false);
        InfinityImage.sprite = enabledInfinitySprite;
        hasInfinity = true;
        InfinityNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
        gamemanager.summonPortal();
        Destroy(InfinityGo);
    }

    public void getSchwert()
    {
        Debug.Log("Schwert reward");
        QuestTextGO.GetComponent<TextMeshProUGUI>().text = "";
        QuestTextGO.SetActive(false);
        SchwertImage.sprite = enabledSchwertSprite;
        // Sword and shield are stored on PlayerMovement, where startBossMode checks them before
        // showing the equipment.
        playermov.setHasSword(true);
        SchwertNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
        gamemanager.summonPortal();
        Destroy(SchwertGo);
    }

    public void getSchild()
    {
        Debug.Log("Schild reward");
        QuestTextGO.GetComponent<TextMeshProUGUI>().text = "";
        QuestTextGO.SetActive(false);
        SchildImage.sprite = enabledSchildSprite;
        playermov.setHasShield(true);
        SchildNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
        gamemanager.summonPortal();
        Destroy(SchildGo);
    }




    // getter & setter
    public int getCarriedQuestItem()
    {
        return carriedQuestItem;
    }

    public void setCarriedQuestItem(int i)
    {
        // resetWorld passes 0 here to empty the slot.
        carriedQuestItem = i;
    }

    public bool getHasFackel()
    {
        return hasFackel;
    }

    public bool getHasInfinity()
    {
        return hasInfinity;
    }

}
