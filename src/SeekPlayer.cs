/*
 * Homing projectile that waits one second after spawning, then pulls toward the player on every
 * physics step. Touching the player deals 10 damage and destroys it at once; touching the Ground
 * layer destroys it after one second.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class SeekPlayer : MonoBehaviour
{
    public Transform target;
    private Rigidbody rb;
    private PlayerHealth playerhealth;
    private float projectileDmg = 10;
    private float timer;
    private float wait_time = 1;
    // Start is called before the first frame update
    void Start()
    {
        playerhealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody>();

        timer = Time.time + wait_time;
    }

    void FixedUpdate()
    {
        if (Time.time > timer)
        {
            Vector3 direction = target.position - rb.position;
            // The force is the raw offset, not normalized, so it grows with distance: 10 units
            // away gives a force of magnitude 10, and 1 unit away gives 1.
            rb.AddForce(direction);
        }
        

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerhealth.takeDamage(projectileDmg);
            Destroy(rb.gameObject);
        }
        else if (other.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            
            Destroy(rb.gameObject, 1);
        }
    }
}
