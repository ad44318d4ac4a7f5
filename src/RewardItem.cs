/*
 * Lets the player collect a quest reward once its quest is marked finished. Until
 * setQuestFinished(true) is called, trigger events and the Interact button are ignored. After
 * that, standing in the trigger shows the pickup prompt. Pressing Interact calls the ItemManager
 * reward chosen by rewardIndex, hides the prompt and removes this component so it cannot fire
 * again.
 */
using UnityEngine;
using TMPro;

public class RewardItem : MonoBehaviour
{
    private Gamemanager gamemanager;
    private ItemManager itemmanager;
    private GameObject interactionTextObj;
    private bool playerInRange;
    private bool questfinished = false;

    public int rewardIndex;
   
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
        itemmanager = gamemanager.GetComponent<ItemManager>();
        interactionTextObj = gamemanager.interactionTextObject;
    }

    
    void Update()
    {
        if (questfinished && playerInRange && Input.GetButtonDown("Interact"))
        {
            // Indexes 1, 2, 4 and 5 call getFackel, getFisch, getSchwert and getSchild; any other
            // value grants nothing but still removes the component.
            switch (rewardIndex)
            {
                case 1:
                    itemmanager.getFackel();
                    break;
                case 2:
                    itemmanager.getFisch();
                    break;
                case 4:
                    itemmanager.getSchwert();
                    break;
                case 5:
                    itemmanager.getSchild();
                    break;
            }

            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }                       

            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // If the player was already inside when the quest finished, this entry was ignored, so
        // they must leave and re-enter to get the prompt.
        if (questfinished && other.CompareTag("Player"))
        {
            playerInRange = true;

            interactionTextObj.GetComponent<TextMeshProUGUI>().text = gamemanager.pickupText;
            if (!interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(true);
            }
                 
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (questfinished && other.CompareTag("Player"))
        {
            playerInRange = false;
            if (interactionTextObj.activeSelf)
            {
                interactionTextObj.SetActive(false);
            }         
        }
    }

    public void setQuestFinished(bool b)
    {
        questfinished = b;
    }


}
