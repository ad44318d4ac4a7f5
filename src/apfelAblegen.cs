/*
 * Runs the apple hand-in for a quest as a trigger zone. When the player enters carrying quest item
 * 5, a prompt "e - place apple" appears. Pressing Interact while still inside completes the quest:
 * the fruit objects are swapped, the reward is shown and flagged, particles spawn at the quest
 * NPC, the NPC, prompt and dialogue are hidden, and the carried item is cleared. The ItemManager,
 * DialogueManager and prompt object all come from the object tagged "Gamemanager", so Start must
 * have run before any trigger event.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Führt das Ablegen des Äpfels im Zweiten Dorf aus.
/// </summary>
public class apfelAblegen : MonoBehaviour
{
    public GameObject rewardObj;
    public GameObject questNPC;
    public Collider interactionCol;
    public GameObject birnenFirst;
    public GameObject apfelSecond;
    public GameObject particles1;
    public GameObject particles2;
    public float destroyDelay;

    private Gamemanager gamemanager;
    private ItemManager itemmanager;
    private GameObject interactionTextObj;
    /// <summary>
    /// Set only when the player enters while carrying item 5, and cleared on exit. Update reads it
    /// to allow the hand-in.
    /// </summary>
    private bool playerInRange;
    private DialogueManager dialoguemanager;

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
        // The item id is checked again here as well as on entry. If it is no longer 5, pressing
        // Interact does nothing.
        if (playerInRange && Input.GetButtonDown("Interact") && itemmanager.getCarriedQuestItem() == 5)
        {
            rewardObj.SetActive(true);
            birnenFirst.SetActive(false);
            apfelSecond.SetActive(true);
            // Destroy with a delay removes the spawned clone after destroyDelay seconds. For
            // example, 3 leaves the particles for three seconds.
            Destroy(Instantiate(particles1, questNPC.transform.position, Quaternion.identity), destroyDelay); // instanciate QuestFinishParticles and destroy after destroyDetlay
            Destroy(Instantiate(particles2, questNPC.transform.position, Quaternion.identity), destroyDelay);
            questNPC.SetActive(false); // deactivate Questgiver NPC
            rewardObj.GetComponent<RewardItem>().setQuestFinished(true); // reward for other script
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }
            itemmanager.QuestItemInventoryImage.sprite = itemmanager.getQuestItemDefaultSprite(); // Questimage is reset
            questNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
            // Resetting the id to 0 makes both the entry check and the Update check fail for later
            // attempts.
            itemmanager.setCarriedQuestItem(0);
            dialoguemanager.dialogueParent.SetActive(false);
            // Removing this component stops the Update polling, so the hand-in runs only once.
            Destroy(GetComponent<apfelAblegen>());
        }
    }

    // Triggers the interaction text to display
    void OnTriggerEnter(Collider other)
    {
        // Entering without item 5 leaves playerInRange false and shows no prompt.
        if (other.CompareTag("Player") && itemmanager.getCarriedQuestItem() == 5)
        {
            playerInRange = true;
            interactionTextObj.GetComponent<TextMeshProUGUI>().text = "e - place apple";
            if (!interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(true);
            }
        }

    }

    // Triggers the interaction text to not display
    void OnTriggerExit(Collider other)
    {
        // Leaving clears the range flag whatever item is carried.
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
