/*
 * Damages the player by projectileDmg (10) when they touch this trigger, then destroys this
 * object; other colliders are ignored. PlayerHealth is found once by tag in Start.
 */
using UnityEngine;

public class DestroyOnHit : MonoBehaviour
{
    private PlayerHealth playerhealth;

    private float projectileDmg = 10;

    // Start is called before the first frame update
    void Start()
    {
        playerhealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerhealth.takeDamage(projectileDmg);
            Destroy(this.gameObject);
        }
    }
}
