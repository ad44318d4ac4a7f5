/*
 * Lets the player talk to an NPC standing in its trigger zone and hands out that NPC's quest on
 * the first talk. Entering the zone shows the shared interaction prompt. Each Interact press
 * inside the zone unlocks the quest target, assigning the quest first if needed, then starts or
 * advances the dialogue through the DialogueManager. Leaving the zone hides the prompt and
 * dialogue panel, and resetForNextLoop clears the per-loop state while leaving the quest marked as
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;


public class NPCDialogueTrigger : MonoBehaviour
{
    public NPCDialogue dialogue;

    public GameObject questitem;

    [TextArea(1,10)]
    public string questAssignText;
    public GameObject questAssignTextGO;

    [Header("Priest Quest")]
    public bool isPriest;
    public glockenLäuten gLquest;

    private DialogueManager dialoguemanager;
    private ItemManager itemmanager;
    private GameObject interactionTextObj;
    private bool isDialogueFinished;
    private bool playerInRange;
    private bool alreadyTalking;
    private bool finishedQuest;
    private bool assignedQuest;

    public AudioSource sound;

    // Start is called before the first frame update
    void Start()
    {
        // The DialogueManager, the ItemManager and the interaction prompt are all reached through
        // the object tagged Gamemanager.
        dialoguemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<DialogueManager>();
        
        itemmanager = dialoguemanager.GetComponent<ItemManager>();
        interactionTextObj = dialoguemanager.interactionText;
        // Replaces any AudioSource set in the Inspector with the one on the QuestSound-tagged
        // object.
        sound = GameObject.FindGameObjectWithTag("QuestSound").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if(playerInRange && Input.GetButtonDown("Interact"))
        {
            TriggerDialogue();
            
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            playerInRange = true;
            interactionTextObj.GetComponent<TextMeshProUGUI>().text = dialoguemanager.enterDialogueText;
            if(!interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(true);

            }
        }
        
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            playerInRange = false;
            // Clearing alreadyTalking makes the next Interact press restart the dialogue through
            // startDialogue; the dialogue panel is hidden only when the prompt was still showing.
            alreadyTalking = false;
            if(interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
                dialoguemanager.dialogueParent.SetActive(false);

            }
        }
        
    }

    public void TriggerDialogue()
    {
        if(questitem != null)
        {
            if(!assignedQuest)
            {
                // New quest text goes on its own line below any text already in the shared quest
                // box, with no leading newline when the box is empty.
                if(questAssignText != null && questAssignTextGO != null)
                {
                    questAssignTextGO.SetActive(true);
                    if(questAssignTextGO.GetComponent<TextMeshProUGUI>().text == "")
                    {
                        questAssignTextGO.GetComponent<TextMeshProUGUI>().text = questAssignText;
                        
                    }
                    else
                    {
                        questAssignTextGO.GetComponent<TextMeshProUGUI>().text += "\n" + questAssignText;
                    }
                }
                // This is set even when no text was shown, so the sound plays and text is added
                // only on the first talk.
                assignedQuest = true;
                sound.Play();               
            }
            
            // Re-enabled on every talk, which undoes resetForNextLoop as soon as the player speaks
            // to this NPC again.
            questitem.GetComponent<PickupQuestItems>().enabled = true;
            questitem.GetComponent<PickupQuestItems>().interactionCol.enabled = true;
        }

        if(isPriest && gLquest != null)
        {
            // Shares assignedQuest with the block above, so an NPC with both a quest item and the
            // priest quest adds its text and plays the sound once.
            if(!assignedQuest)
            {
                questAssignTextGO.SetActive(true);
                if(questAssignTextGO.GetComponent<TextMeshProUGUI>().text == "")
                {
                    questAssignTextGO.GetComponent<TextMeshProUGUI>().text = questAssignText;
                }
                else
                {
                    questAssignTextGO.GetComponent<TextMeshProUGUI>().text += "\n" + questAssignText;
                }
                assignedQuest = true;
                sound.Play();
            }
            Debug.Log("enable quest");
            gLquest.enabled = true;
            gLquest.interactionCol.enabled = true;
        }


        // The first press after entering the zone or after a reset calls startDialogue; later
        // presses call DisplayNextDialogue.
        if(!alreadyTalking)
        {
            dialoguemanager.startDialogue(dialogue, this);
            alreadyTalking = true;
        }
        else
        {
            dialoguemanager.DisplayNextDialogue(this);
        }
        


    }
    public void resetForNextLoop()
    {
        if(questitem != null && questitem.GetComponent<PickupQuestItems>() != null)
        {
            questitem.GetComponent<PickupQuestItems>().enabled = false;
            questitem.GetComponent<PickupQuestItems>().interactionCol.enabled = false;
        }
        
        // assignedQuest is left as it was, so a quest handed out in an earlier loop is not
        // announced again unless setAssignedQuest(false) is called.
        isDialogueFinished = false;
        playerInRange = false;
        alreadyTalking = false;
        finishedQuest = false;
    }
    public bool getIsDialogueFinished()
    {
        return isDialogueFinished;
    }
    public void setIsDialogueFinished(bool b)
    {
        isDialogueFinished = b;
    }
    public void setAlreadyTalking(bool b)
    {
        alreadyTalking = b;
    }
    public bool getFinishedQuest()
    {
        return finishedQuest;
    }
    public void setFinishedQuest(bool b)
    {
        finishedQuest = b;
    }

    public void setAssignedQuest(bool b)
    {
        assignedQuest = b;
    }

}
