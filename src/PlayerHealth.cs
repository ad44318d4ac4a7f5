/*
 * Tracks the player's health and damage block, mirrors both onto sliders, and in boss mode lets
 * the player eat a fish to heal once. When health runs out it asks the game manager to start the
 * next loop.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerHealth : MonoBehaviour
{
    public float maxHealth = 100;
    public Slider healthslider;
    public Slider armorslider;

    public Sprite FischOFF;

    public Image FischImage;
    private Gamemanager gamemanager;
    private float currentHealth;
    private Player player;
    private bool hasFish;
    private float currentDamageBlock;
    private bool alreadyHealed;
    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();

        currentHealth = maxHealth;
        healthslider.value = currentHealth;
        player = gameObject.GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gamemanager.getBossModeOn())
        {
            // The fish sprite switches to FischOFF on every press, but takeHeal only heals the
            // first time, until setAlreadyHealed(false) is called.
            if(hasFish && Input.GetButtonDown("Heal"))
            {
                takeHeal(player.fishHealAmount);
                FischImage.sprite = FischOFF;
            }
        }
    }


    public void takeDamage(float dmg)
    {

        // currentDamageBlock is the blocked fraction: while shielding at 0.5, a 30-damage
        // shockwave deals 15.
        dmg -= dmg * currentDamageBlock;

        // Each hit that leaves health at or below 0 calls onDeath, and through it
        // gamemanager.nextLoop.
        if (currentHealth - dmg <= 0f)
        {
            currentHealth = 0;
            onDeath();
        }
        else
        {
            currentHealth -= dmg;
        }
        
        updateSlider();
    }

    public void takeHeal(float heal)
    {
        if(!alreadyHealed)
        {
            alreadyHealed = true;
            // Health is capped at 100, not at maxHealth.
            if(currentHealth + heal > 100f)
            {
                currentHealth = 100f;
            }
            else
            {
                currentHealth += heal;
            }

            updateSlider();
            
        }
    }

    void onDeath()
    {
        Debug.Log("DEATH");
        Debug.Log("INCREMENT LOOP LEVEL");

        gamemanager.nextLoop();
    }

    public void updateSlider()
    {
        healthslider.value = currentHealth;
        armorslider.value = currentDamageBlock;
    }

    public float getCurrentHealth()
    {
        return currentHealth;
    }

    public void setHasFish(bool b)
    {
        hasFish = b;
    }

    public bool getHasFish()
    {
        return hasFish;
    }

    public void setCurrentHealth(float f)
    {
        currentHealth = f;
        // Unlike BossHealth.setCurrentHealth, this setter refreshes the sliders itself.
        updateSlider();
    }

    public void setCurrentDamageBlock(float f)
    {
        currentDamageBlock = f;
        updateSlider();
    }

    public void setAlreadyHealed(bool b)
    {
        alreadyHealed = b;
    }
}
