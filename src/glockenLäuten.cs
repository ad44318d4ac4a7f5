/*
 * Handles bell ringing in a trigger zone that needs no carried item. Entering shows "e - ring
 * bells". Pressing Interact inside plays both bell sources, flags the reward as finished, and
 * deactivates the Gamemanager's quest item collectors. It also marks the NPC dialogue finished and
 * calls getInfinity on the ItemManager. Then it hides the NPC and dialogue, spawns two timed
 * particle effects and removes itself.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Führt das Läuten der Glocken im Ersten Dorf aus.
/// </summary>
public class glockenLäuten : MonoBehaviour
{
    public GameObject rewardObj;
    public GameObject questNPC;
    public Collider interactionCol;
    public GameObject particles1;
    public GameObject particles2;
    public float destroyDelay;

    /// <summary>
    /// No ItemManager is cached here; it is fetched from the Gamemanager only at the moment of
    /// completion.
    /// </summary>
    private Gamemanager gamemanager;
    private GameObject interactionTextObj;
    private bool playerInRange;
    private DialogueManager dialoguemanager;
    public AudioSource bellsOutside;
    public AudioSource bellsInside;

    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
        dialoguemanager = gamemanager.GetComponent<DialogueManager>();
        interactionTextObj = gamemanager.interactionTextObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the range flag and the key press are checked, so any entry by the player allows
        // ringing.
        if (playerInRange && Input.GetButtonDown("Interact"))
        {
            bellsInside.Play();
            bellsOutside.Play();
            rewardObj.GetComponent<RewardItem>().setQuestFinished(true); // Reward for the other script
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }
            // Each entry in the collector list is switched off. Unity's overloaded null check
            // skips slots that are unassigned or whose object was destroyed.
            foreach (GameObject item in gamemanager.questItemCollectors)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
            // This runs while the NPC is still active. GetComponentInChildren without
            // includeInactive ignores inactive objects, so moving it after the deactivation would
            // find no trigger.
            questNPC.GetComponentInChildren<NPCDialogueTrigger>().setFinishedQuest(true);
            gamemanager.GetComponent<ItemManager>().getInfinity();
            questNPC.SetActive(false); // deactivate Questgiver NPC
            dialoguemanager.dialogueParent.SetActive(false);
            // The transform of the deactivated NPC can still be read, so the particles appear at
            // its last position.
            Destroy(Instantiate(particles1, questNPC.transform.position, Quaternion.identity), destroyDelay); // instanciate QuestFinishParticles and destroy after destroyDetlay
            Destroy(Instantiate(particles2, questNPC.transform.position, Quaternion.identity), destroyDelay);
            // Removing the component ends polling, so the bells and rewards fire once.
            Destroy(GetComponent<glockenLäuten>());
        }
    }

    // Triggers the interaction text to display
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
            interactionTextObj.GetComponent<TextMeshProUGUI>().text = "e - ring bells";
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
