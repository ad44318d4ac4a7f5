using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Führt das Löschen des Feuers im Zweiten Dorf aus.
/// </summary>
public class feuerLöschen : MonoBehaviour
{
    public GameObject rewardObj;
    public GameObject questNPC;
    public Collider interactionCol;
    public GameObject particles1;
    public GameObject particles2;
    public float destroyDelay;

    private Gamemanager gamemanager;
    private ItemManager itemmanager;
    private DialogueManager dialoguemanager;
    private GameObject interactionTextObj;
    private bool playerInRange;

    // Start is called before the first frame update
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
        // Needs item 3 carried, the player in range and Interact pressed in the same frame.
        if (playerInRange && Input.GetButtonDown("Interact") && itemmanager.getCarriedQuestItem() == 3)
        {
            // The reward is activated before it is marked finished, so RewardItem is live when
            // setQuestFinished runs.
            rewardObj.SetActive(true);
            rewardObj.GetComponent<RewardItem>().setQuestFinished(true); // Reward for the other script
            // Hides any open dialogue so it does not stay on screen once the quest giver
            // disappears.
            dialoguemanager.dialogueParent.SetActive(false);
            Destroy(Instantiate(particles1, questNPC.transform.position, Quaternion.identity), destroyDelay); // instanciate QuestFinishParticles and destroy after destroyDetlay
            Destroy(Instantiate(particles2, questNPC.transform.position, Quaternion.identity), destroyDelay);
            questNPC.SetActive(false); // deactivate Questgiver NPC
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }
            itemmanager.QuestItemInventoryImage.sprite = itemmanager.getQuestItemDefaultSprite(); // Questimage is reset
            questNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
            // Resetting to 0 consumes item 3 and blocks the == 3 checks from then on.
            itemmanager.setCarriedQuestItem(0);
            // Removing this component prevents a repeat completion while the player stays in the
            // trigger.
            Destroy(GetComponent<feuerLöschen>());
        }
    }

    // Triggers the interaction text to display
    void OnTriggerEnter(Collider other)
    {
        // The prompt is only shown if item 3 is already carried on entry.
        if (other.CompareTag("Player") && itemmanager.getCarriedQuestItem() == 3)
        {
            playerInRange = true;
            interactionTextObj.GetComponent<TextMeshProUGUI>().text = "e - extinguish fire";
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
