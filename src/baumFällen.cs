using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Führt das Fällen des Baumes und des Starten des Flusses im Ersten Dorf aus.
/// </summary>
public class baumFällen : MonoBehaviour
{

    public GameObject rewardObj;
    public GameObject questNPC;
    public Collider interactionCol;
    public Animator riverAnimator;
    public Animator treeAnimator;
    public GameObject particles1;
    public GameObject particles2;
    public float destroyDelay;

    private Gamemanager gamemanager;
    private ItemManager itemmanager;
    private GameObject interactionTextObj;
    private DialogueManager dialoguemanager;
    private bool playerInRange;

    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
        itemmanager = gamemanager.GetComponent<ItemManager>();
        dialoguemanager = gamemanager.GetComponent<DialogueManager>();
        interactionTextObj = gamemanager.interactionTextObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Completes only with item 1 carried, the player in range and Interact pressed in the same
        // frame.
        if (playerInRange && Input.GetButtonDown("Interact") && itemmanager.getCarriedQuestItem() == 1)
        { // if Axe is carried ingame
            rewardObj.SetActive(true);
            // Both animators need a "river" and a "fall" trigger parameter. Otherwise nothing
            // plays.
            riverAnimator.SetTrigger("river");
            treeAnimator.SetTrigger("fall");
            Destroy(Instantiate(particles1, questNPC.transform.position, Quaternion.identity), destroyDelay); // instanciate QuestFinishParticles and destroy after destroyDetlay
            Destroy(Instantiate(particles2, questNPC.transform.position, Quaternion.identity), destroyDelay);
            questNPC.SetActive(false); // deactivate Questgiver NPC
            rewardObj.GetComponent<RewardItem>().setQuestFinished(true); // Reward for the other script
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }
            itemmanager.QuestItemInventoryImage.sprite = itemmanager.getQuestItemDefaultSprite(); // Questimage is reset
            questNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
            // Resetting to 0 empties the quest item slot, so item 1 is used up by this quest.
            itemmanager.setCarriedQuestItem(0);
            dialoguemanager.dialogueParent.SetActive(false);
            // Removing this component stops Update and the trigger handlers, so the quest cannot
            // complete a second time. The collider itself stays in the scene.
            Destroy(GetComponent<baumFällen>());
        }
    }

    // Triggers the interaction text to display
    void OnTriggerEnter(Collider other)
    {
        // The prompt and range are only set when item 1 is carried on entering the trigger.
        if (other.CompareTag("Player") && itemmanager.getCarriedQuestItem() == 1)
        {
            playerInRange = true;
            interactionTextObj.GetComponent<TextMeshProUGUI>().text = "e - cut down";
            if (!interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(true);
            }
        }

    }

    // Triggers the interaction text to not display
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }
        }

    }
}
