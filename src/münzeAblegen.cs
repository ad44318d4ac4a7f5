/*
 * Handles the coin placement in a trigger zone. Entering shows "e - place coin". Pressing Interact
 * inside finishes the quest: the reward is flagged but its object is not activated here. Particles
 * then spawn at the quest NPC, the NPC and dialogue are hidden, the inventory quest image returns
 * to its default, and the component removes itself.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Führt das Ablegen der Münze im Dritten Dorf aus.
/// </summary>
public class münzeAblegen : MonoBehaviour
{
    public GameObject rewardObj;
    public GameObject questNPC;
    public Collider interactionCol;
    public GameObject particles1;
    public GameObject particles2;
    public float destroyDelay;

    private Gamemanager gamemanager;
    private ItemManager itemmanager;
    private GameObject interactionTextObj;
    private DialogueManager dialoguemanager;
    /// <summary>
    /// Becomes true on player entry and false on exit; Update requires it before reacting to
    /// Interact.
    /// </summary>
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
        // The condition checks only range and the key press; no carried item id is read.
        if (playerInRange && Input.GetButtonDown("Interact"))
        {
            rewardObj.GetComponent<RewardItem>().setQuestFinished(true); // Reward for the other script
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }
            // Each particle clone is scheduled for removal destroyDelay seconds after it spawns.
            Destroy(Instantiate(particles1, questNPC.transform.position, Quaternion.identity), destroyDelay); // instanciate QuestFinishParticles and destroy after destroyDetlay
            Destroy(Instantiate(particles2, questNPC.transform.position, Quaternion.identity), destroyDelay);
            questNPC.SetActive(false); // deactivate Questgiver NPC
            // Only the inventory image is reset here; the carried item id is left unchanged.
            itemmanager.QuestItemInventoryImage.sprite = itemmanager.getQuestItemDefaultSprite(); // Questimage is reset
            questNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
            dialoguemanager.dialogueParent.SetActive(false);
            // Destroying this component stops further Update calls, so the completion steps happen
            // once.
            Destroy(GetComponent<münzeAblegen>());
        }
    }

    // Triggers the interaction text to display
    void OnTriggerEnter(Collider other)
    {
        // Every player entry sets the prompt text and shows it if hidden.
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
            interactionTextObj.GetComponent<TextMeshProUGUI>().text = "e - place coin";
            if (!interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(true);
            }
        }

    }

    // Triggers the interaction text to not display
    void OnTriggerExit(Collider other)
    {
        // The prompt is hidden when the player leaves, whatever was carried.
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
