/*
 * Runs one NPC conversation at a time by loading a queue of lines and showing them one per call.
 * startDialogue picks the line set from the trigger's state and from the current loop, read from
 * the Gamemanager on this same GameObject. It fills the queue and shows the first line. Each later
 * DisplayNextDialogue call shows the next line, and the call that finds the queue empty ends the
 * conversation and marks the trigger finished.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI;
using TMPro;

public class DialogueManager : MonoBehaviour 
{ 
    public GameObject dialogueParent;
    public GameObject dialogueText; 
    public GameObject dialogueNameText;
    public GameObject interactionText;
    public string enterDialogueText; 

    public string nextDialogueText;
 
 
    private Queue<string> sentences; 
 
   
    void Start() 
    {
        sentences = new Queue<string>(); 
    }

    public void startDialogue(NPCDialogue dialogue, NPCDialogueTrigger npcdt) 
    { 
        

        sentences.Clear();
       

        // A finished quest wins over everything else. Otherwise the first talk in a loop gets that
        // loop's lines, and any later talk gets the loop's closing lines, because EndDialogue has
        // set the finished flag by then.
        if (npcdt.getFinishedQuest())
        {
            foreach (string sentence in dialogue.getSentencesLoopFinishedQuest())
            {
                sentences.Enqueue(sentence);
            }
            dialogueNameText.GetComponent<TextMeshProUGUI>().text = dialogue.name;
        }
        else if (!npcdt.getIsDialogueFinished())
        {
            foreach (string sentence in dialogue.getLoopSentence(GetComponent<Gamemanager>().getCurrentLoop()))
            {
                sentences.Enqueue(sentence);
            }
            dialogueNameText.GetComponent<TextMeshProUGUI>().text = dialogue.name;
        } 
        else
        {
            foreach (string sentence in dialogue.getLoopSentenceEnd(GetComponent<Gamemanager>().getCurrentLoop()))
            {
                sentences.Enqueue(sentence);
            }
            dialogueNameText.GetComponent<TextMeshProUGUI>().text = dialogue.name;
        }

        DisplayNextDialogue(npcdt); 
    }

    public void DisplayNextDialogue(NPCDialogueTrigger npcdt) 
    { 
        if (sentences.Count <= 0) 
        { 
            EndDialogue(npcdt); 
            return; 
        } 
        // The panel is switched on only after its text is set, so it never opens showing an empty
        // or stale line.
        dialogueText.GetComponent<TextMeshProUGUI>().text = sentences.Dequeue(); 

        if (!dialogueParent.activeSelf)
        {
            dialogueParent.SetActive(true);
        }
    } 
 
    void EndDialogue(NPCDialogueTrigger npcdt) 
    { 
        // Marking the trigger finished here is what makes the next startDialogue in this loop
        // choose the closing lines.
        npcdt.setIsDialogueFinished(true);
        npcdt.setAlreadyTalking(false);
        dialogueParent.SetActive(false);
    }

    public void clearSentences()
    {
        sentences.Clear();
    }
    
}
