using UnityEngine;
using TMPro;

/// <summary>
/// Must sit on a child of the quest item. The parent is what gets removed on pickup.
/// </summary>
public class PickupQuestItems : MonoBehaviour
{
    private ItemManager itemmanager;
    private Gamemanager gamemanager;
    private bool playerInRange;
    private GameObject parentGO;

    public Collider interactionCol;

    //Outline Material
    public Renderer outlineRenderer;
    public Material outlineShader;
    private Material oldMaterial;

    public int index;


    
    void Start()
    {   
        // Needs an object tagged Gamemanager that also carries ItemManager.
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>(); 
        itemmanager = gamemanager.GetComponent<ItemManager>();
        parentGO = this.gameObject.transform.parent.gameObject;
    }

    
    void Update()
    {
        // "Interact" must exist as a button in the Input Manager.
        if (playerInRange && Input.GetButtonDown("Interact"))
        {
            itemmanager.getQuestitem(parentGO, index);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        //Outline an
        if(outlineRenderer != null)
        {
            // The outline swaps for any entering collider, not only the player. The original
            // material is kept from the first entry so exit can restore it, even when a second
            // collider enters while the outline is on.
            if (oldMaterial == null)
            {
                oldMaterial = outlineRenderer.material;
            }
            outlineRenderer.material = outlineShader;
        }
       
        
        if (other.CompareTag("Player"))
        {
            playerInRange = true;

            gamemanager.interactionTextObject.SetActive(true);
            gamemanager.interactionTextObject.GetComponent<TextMeshProUGUI>().text = gamemanager.pickupText;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        //Outline aus

        if (outlineRenderer != null)
        {
            outlineRenderer.material = oldMaterial;
        }
        
        if (other.CompareTag("Player"))
        {
            playerInRange = false;

            gamemanager.interactionTextObject.SetActive(false);
        }
    }

}
