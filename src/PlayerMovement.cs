/*
 * Moves the player in camera-relative directions with a CharacterController, applies gravity,
 * plays footstep sounds, and in boss mode handles sword attacks and shield blocks. Attack sets a
 * cooldown during which isAttacking stays true. Sword reads that flag to deal damage, and Update
 * clears it, along with the sword's hit lock, once the cooldown ends. Blocking pushes a
 * damage-block fraction into PlayerHealth, and releasing the button sets it back to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PlayerMovement : MonoBehaviour
{
    System.Random random = new System.Random();

    private Animator anim;


    private Gamemanager gamemanager;


    private CharacterController controller;
    private Player player;

    private float moveSpeed;

    private float gravity = -9.81f;
    
    Vector3 forward, right;

    public float step_sound_wait = 0.4f;

    
    private float nextAttackTime;
    private bool isBlocking;
    private bool isAttacking;
    private bool hasSword;
    private bool hasShield;
    
    private PlayerHealth playerhealth;

    public AudioSource audio_src;
    public AudioClip[] step_sounds;
    public float last_step_sound;
    public bool last_step_sound_set;    

    int sound_select;
    int last_sound_selected;



    
    Vector3 velocity;

    public Transform groundCheck;
    public float groundDistance;
    public LayerMask groundMask;

    public Sword sword;

    bool isGrounded;



    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
        playerhealth = GetComponent<PlayerHealth>();
        player = GetComponent<Player>();
        moveSpeed = player.moveSpeed;
        // The camera's forward is flattened onto the ground plane and turned 90 degrees about Y
        // for right, so Vertical input moves away from the camera and Horizontal moves across it.
        // Both are taken once here, so later camera turns do not change them.
        forward = Camera.main.transform.forward;
        forward.y = 0;

        forward = Vector3.Normalize(forward);
        right = Quaternion.Euler(new Vector3(0, 90, 0)) * forward;
        nextAttackTime = Time.time;

        anim = player.anim;
        controller = player.controller;
        
    }

    // Update is called once per frame
    void Update()
    {
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        // A small downward speed while grounded keeps the controller pressed to the ground instead
        // of letting fall speed build up.
        if(isGrounded && velocity.y < 0)
        {
            velocity.y = -2f;
        }
        if(Input.GetButtonUp("Block"))
        {
            stopBlock();
        }
        // Once the cooldown has run out, alreadyDamaged is cleared so the next swing can deal
        // damage once.
        if(Time.time >= nextAttackTime)
        {
            isAttacking = false;
            sword.setAlreadyDamaged(false);
        }
        // Attack takes priority over Block in the same frame; Move runs whenever any key is held,
        // even one that moves nothing.
        if(Input.anyKey)
        {

            if(hasSword && gamemanager.getBossModeOn() && Input.GetButtonDown("Attack") && !isAttacking)
            {
                Attack();
            }
            else if(hasShield && gamemanager.getBossModeOn() && Input.GetButton("Block") && !isAttacking)
            {
                Block();
            }
            Move();
            
        }
        else
        {
            anim.SetBool("walking", false);
        }
        // Gravity accumulates in velocity.y and is applied in a Move call separate from walking.
        velocity.y += gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
    }

    void Move()
    {

        // Raw axes are reduced to -1, 0 or 1, so analog input moves at full speed and diagonals
        // are faster by the square root of 2.
        int horizontalFactor = 0;
        int verticalFactor = 0;
        if(Input.GetAxisRaw("Horizontal") > 0)
        {
            horizontalFactor = 1;
        }
        else if(Input.GetAxisRaw("Horizontal") < 0)
        {
            horizontalFactor = -1;
        }
        if(Input.GetAxisRaw("Vertical") > 0)
        {
            verticalFactor = 1;

        }
        else if(Input.GetAxisRaw("Vertical") < 0)
        {
            verticalFactor = -1;
        }

        Vector3 horizontalMovement = horizontalFactor * moveSpeed * Time.deltaTime * right;
        Vector3 verticalMovement = verticalFactor * moveSpeed * Time.deltaTime * forward;

        // The clamp caps one frame's step at 1 unit; at moveSpeed 4 it only takes effect on one
        // axis when a frame lasts longer than a quarter second.
        controller.Move(Vector3.ClampMagnitude(horizontalMovement + verticalMovement, 1));


        bool moving = horizontalMovement + verticalMovement != Vector3.zero;
        anim.SetBool("walking", moving);

        // The first step sound plays at once with the first clip. Later ones wait step_sound_wait
        // and avoid repeating the previous clip. Keys that do not move the player play none.
        if (moving && !last_step_sound_set)
        {
            last_step_sound_set = true;
            last_step_sound = Time.time;
            audio_src.PlayOneShot(step_sounds[0]); 
        }
        else if (moving && Time.time > last_step_sound + step_sound_wait)
        {
            last_step_sound = Time.time;
            do 
            {
                sound_select = random.Next(step_sounds.Length); 
            } while(step_sounds.Length > 1 && sound_select == last_sound_selected);
            last_sound_selected = sound_select;
            audio_src.PlayOneShot(step_sounds[sound_select]); 
        }




        Vector3 direction = Vector3.Normalize(horizontalMovement + verticalMovement);
        // Facing changes only while moving, so the player keeps its last direction when standing
        // still.
        if(direction != Vector3.zero)
        {
        transform.forward = direction;
        }
        
    }

    void Attack()
    {
        // Until nextAttackTime passes, Update keeps isAttacking true, which rejects both new
        // attacks and blocks.
        nextAttackTime = Time.time + player.attackCooldown;
        isAttacking = true;
        
        // Starting an attack drops the shield, which sets the damage block back to 0.
        if(isBlocking)
        {
            stopBlock();
        }

        // Next(3) yields 0 to 2, so each of the three swing animations is equally likely.
        switch(new System.Random().Next(3))
        {
            case 0:
                anim.SetTrigger("attack1");
            break;
            case 1:
                anim.SetTrigger("attack2");
            break;
            case 2:
                anim.SetTrigger("attack3");
            break;
        }
    } 

    void Block()
    {
        isBlocking = true;
        // Called each frame the Block button is held, so the block fraction is reapplied
        // continuously.
        playerhealth.setCurrentDamageBlock(player.dmgblockWithShield);

        anim.SetBool("block", true);
    }
    void stopBlock()
    {
        isBlocking = false;
        playerhealth.setCurrentDamageBlock(0);

        anim.SetBool("block", false);
    }
    public bool getHasSword()
    {
        return hasSword;
    }

    public void setHasSword(bool b)
    {
        hasSword = b;
    }

    public bool getHasShield()
    {
        return hasShield;
    }

    public void setHasShield(bool b)
    {
        hasShield = b;
    }

    public bool getIsAttacking()
    {
        return isAttacking;
    }
}
