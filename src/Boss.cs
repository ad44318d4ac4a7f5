/*
 * Drives a boss's attack loop while the game manager reports boss mode and the boss is alive. Each
 * Update first checks one shared cooldown, attackCooldown. When it has passed, the special attack
 * wins if its own charge cooldown has also run out; otherwise a random normal attack starts. A
 * *_start method stamps the timing fields and sets an enabled flag, and while that flag is on, the
 * matching per-frame method spawns projectiles and sounds until its end time, then clears the
 * flag. BossHealth sets bossIsDead, which halts every running attack at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour
{

    /// <summary>
    /// One generator serves attack choice, projectile prefab choice and sound choice.
    /// </summary>
    System.Random random = new System.Random();
    
    public Animator animator;
    public float timeBetweenAttacks;


    /// <summary>
    /// Seconds from the special attack's animation trigger until the shockwave spawns; it must stay
    /// below specialAttackLength, since the shockwave only spawns before the attack's end time.
    /// </summary>
    private float specialAttack_animation_duration = 1.85f;
    public float attack0Length;
    public GameObject[] attack0_projectiles;
    public AudioClip[] attack0_sounds;

    public float attack1Length;
    public GameObject[] attack1_projectiles;
    public AudioClip[] attack1_sounds;

    public float attack2Length;

    public float specialAttackLength;
    public float specialAttackChargeTime;
    public AudioClip specialAttack_jump_and_landing;
    public AudioClip specialAttack_shockwave_sound;
    public GameObject specialAttack_projectile;

    private float attackCooldown;
    private float specialAttackCooldown;

    /// <summary>
    /// Seconds of calm before the first normal attack once setStartCooldowns runs.
    /// </summary>
    private float boss_sleep = 9;

    public AudioSource audio_src_attack0;
    public AudioSource audio_src_attack1;
    public AudioSource audio_src_specialAttack;


    float attack0_hold_time = 0.3f;
    float attack0_speed = 200;
    float attack0_projectile_lifetime = 10;

    float attack1_hold_time = 0.3f;
    float attack1_speed = 30;
    float attack1_projectile_lifetime = 5;

    /// <summary>
    /// The boss's position in Start; the special attack's shockwave always spawns here, even if the
    /// boss has moved.
    /// </summary>
    private Vector3 startPos;

    

    public bool log;

    private bool attack0_enabled = false;
    private bool attack1_enabled = false;
    private bool attack2_enabled = false;
    private bool specialAttack_enabled = false;

    public bool bossIsDead = false;

    private float attack0_timer;
    private float attack1_timer;
    private float attack2_timer;
    private float specialAttack_timer;

    private float attack0_endtime;
    private float attack1_endtime;
    private float attack2_endtime;
    private float specialAttack_endtime;
    
    private bool specialAttack_animation_start = false;
    private float specialAttack_animation_endtime;
    
    private bool specialAttack_instantiated = false;





    private Gamemanager gamemanager;

    /// <summary>
    /// The previous pick is kept so that consecutive attack0 volleys never repeat a clip when more
    /// than one clip exists.
    /// </summary>
    private int attack0_sound_select;
    private int attack0_last_sound_selected;

    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();

        startPos = transform.position;

    }

    /// <summary>
    /// Until this runs both cooldowns stay 0, so in boss mode the first Update after Time.time
    /// passes 0 starts the special attack. With boss_sleep 9 and a charge time of 20, a call at t=5
    /// lets normal attacks begin after t=14 and the first special attack after t=25.
    /// </summary>
    public void setStartCooldowns()
    {
        attackCooldown = Time.time + boss_sleep;
        specialAttackCooldown = Time.time + specialAttackChargeTime;
    }






    // Update is called once per frame
    void Update()
    {

        if(gamemanager.getBossModeOn() && !bossIsDead)
        {

            
            // Every *_start pushes attackCooldown to its end time plus timeBetweenAttacks, so
            // attack0 with attack0Length 3 and timeBetweenAttacks 2, started at t=10, allows the
            // next pick after t=15.
            if(Time.time > attackCooldown) 
            { 
                if(Time.time > specialAttackCooldown)
                {
                    specialAttack_start();
                }
                else
                {
                    // Next(2) yields only 0 or 1, so each normal pick is attack0 or attack1 with
                    // even odds.
                    switch (random.Next(2))
                    {
                    case 0:
                        attack0_start();
                        break;
                    case 1:
                        attack1_start();
                        break;
                    case 2:
                        attack2_start();
                        break;
                    }
                }
            }
            // The enabled flags are checked every frame regardless of the cooldown, so a started
            // attack keeps running until its own end time.
            if(attack0_enabled)
            {
                attack0();
            }
            if(attack1_enabled)
            {
                attack1();
            }
            if(attack2_enabled)
            {
                attack2();
            }
            if(specialAttack_enabled)
            {
                specialAttack();
            }
        }
    }




    private void attack0_start()
    {
        attackCooldown = Time.time + attack0Length + timeBetweenAttacks;
        // Setting the timer to now makes the first volley fire on the next frame whose Time.time
        // exceeds it.
        attack0_timer = Time.time;
        attack0_endtime = Time.time + attack0Length;
        attack0_enabled = true;
        if(log)
        {
            Debug.Log("attack0()");
        }

    }

    private void attack1_start()
    {
        attackCooldown = Time.time + attack1Length + timeBetweenAttacks;
        attack1_timer = Time.time;
        attack1_endtime = Time.time + attack1Length;
        attack1_enabled = true;

        if(log)
        {
            Debug.Log("attack1()");
        }

    }

    private void attack2_start()
    {
        attackCooldown = Time.time + attack2Length + timeBetweenAttacks;
        attack2_timer = Time.time;
        attack2_endtime = Time.time + attack2Length;
        attack2_enabled = true;

        if(log)
        {
            Debug.Log("attack2()");
        }
    }
    
    private void specialAttack_start()
    {
        attackCooldown = Time.time + specialAttackLength + timeBetweenAttacks;
        specialAttackCooldown = Time.time + specialAttackChargeTime;

        specialAttack_endtime = Time.time + specialAttackLength;
        // specialAttack compares against this end time so the shockwave waits for the jump
        // animation.
        specialAttack_animation_endtime = Time.time + specialAttack_animation_duration;
        
        Debug.Log(Time.time);
        Debug.Log(specialAttack_animation_endtime);

        specialAttack_enabled = true;


        if(log)
        {
            Debug.Log("specialAttack()");
        }
    }


    private void attack0()
    {
        if(Time.time < attack0_endtime)
        {
            // Volleys repeat attack0_hold_time (0.3 s) apart, so an attack0Length of 3 gives about
            // ten volleys.
            if(Time.time > attack0_timer)
            {
                attack0_timer = Time.time + attack0_hold_time;

                // Sixteen projectiles at 22.5-degree steps cover the full 360 degrees around the Y
                // axis. Each is turned to face its angle, pushed along it with force 200 and
                // destroyed after 10 s.
                for(int i = 0; i < 16; i++)
                {
                    GameObject clone = Instantiate(attack0_projectiles[random.Next(attack0_projectiles.Length)], transform.position, transform.rotation);
                    clone.transform.Rotate(0, i*22.5f, 0);
                    Destroy(clone, attack0_projectile_lifetime);

                    Vector3 direction = (Quaternion.AngleAxis(i * 22.5f, Vector3.up) * Vector3.forward).normalized;
                    clone.GetComponent<Rigidbody>().AddForce(direction * attack0_speed);

                    
                }
                // The do-while redraws until the clip differs from the previous one; with a single
                // clip the condition is false and that clip plays every time.
                do 
                {
                    attack0_sound_select = random.Next(attack0_sounds.Length); 
                } while(attack0_sounds.Length > 1 && attack0_sound_select == attack0_last_sound_selected);
                attack0_last_sound_selected = attack0_sound_select;
                audio_src_attack0.PlayOneShot(attack0_sounds[attack0_sound_select], 0.5f); 
            }
            
        }
        else
        {
            attack0_enabled = false;
        }
    }

    private void attack1()
    {
        if(Time.time < attack1_endtime)
        {
            if(Time.time > attack1_timer)
            {
                attack1_timer = Time.time + attack1_hold_time;

                GameObject prefab = attack1_projectiles[random.Next(attack1_projectiles.Length)];
                // The projectile keeps the prefab's own rotation rather than the boss's, is pushed
                // straight up with force 30 and lasts 5 s.
                GameObject clone = Instantiate(prefab, transform.position, prefab.transform.rotation);

                audio_src_attack1.PlayOneShot(attack1_sounds[random.Next(attack1_sounds.Length)], 0.5f);

                Destroy(clone, attack1_projectile_lifetime);

                clone.GetComponent<Rigidbody>().AddForce(Vector3.up * attack1_speed);
            }
            
        }
        else
        {
            attack1_enabled = false;
        }
    }

    private void attack2()
    {
        // attack2 only holds its flag for attack2Length; it spawns nothing.
        if(!(Time.time < attack2_endtime))
        {
            attack2_enabled = false;
        }
    }
    
    private void specialAttack()
    {
        // The trigger fires once per special attack; the else branch below clears the flag so the
        // next special attack animates again.
        if(!specialAttack_animation_start)
        {
            specialAttack_animation_start = true;
            animator.SetTrigger("special");
            Debug.Log("start Animation");
        }
        if(Time.time < specialAttack_endtime)
        {
            // The shockwave spawns once, after the animation end time and before the attack end
            // time.
            if(Time.time > specialAttack_animation_endtime  && !specialAttack_instantiated)
            {
                Instantiate(specialAttack_projectile, startPos, specialAttack_projectile.transform.rotation);
                audio_src_specialAttack.PlayOneShot(specialAttack_shockwave_sound);
                specialAttack_instantiated = true;
                Debug.Log("Instatiated");
            }
        }
        else
        {
            // Clearing all three flags here lets the next specialAttack_start run the animation
            // and shockwave again.
            specialAttack_enabled = false;
            specialAttack_animation_start = false;
            specialAttack_instantiated = false;
        }
    }
}
