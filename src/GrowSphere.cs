/*
 * Grows a shockwave sphere every physics step by 0.1 times speed on each axis (0.065 at the
 * default) and removes it once its x scale passes 18. It deals 30 damage to the player each time
 * the player's collider enters it.
 */
using UnityEngine;

public class GrowSphere : MonoBehaviour
{
    public float speed = 0.65f;

    private PlayerHealth playerhealth;
    private float projectileDmg = 30f;
    // Start is called before the first frame update
    void Start()
    {
        playerhealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
    }

    void FixedUpdate()
    {
        transform.localScale += new Vector3(0.1f,0.1f,0.1f) * speed;

        if(transform.localScale.x > 18)
        {
            Destroy(gameObject);
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
           
            playerhealth.takeDamage(projectileDmg);
        }
    }

}
