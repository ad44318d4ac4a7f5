/*
 * Tracks the boss's health and armor, mirrors both onto UI sliders, and on death stops the Boss
 * component and fades in the win screen. Start must find the ItemManager before calcDmgReduction
 * runs, because the reduction depends on which items the player holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using TMPro;



public class BossHealth : MonoBehaviour
{
    public float bossMaxHealth = 100f;
    public Slider bossHealthSlider;
    public Slider bossArmorSlider;
    public GameObject WinScreenGO;
    public GameObject textmp;


    private Image WinScreen;
    private ItemManager itemmanager;
    private float bossCurrentHealth;
    private float bossDamageReduction;

    // Start is called before the first frame update
    void Start()
    {
        itemmanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<ItemManager>();
        bossCurrentHealth = bossMaxHealth;

        WinScreen = WinScreenGO.GetComponent<Image>();
        calcDmgReduction();
        updateSlider();
    }


    public void takeDamage(float dmg)
    {
        // bossDamageReduction is the fraction of each hit that is removed. With one item it is
        // 0.5, so a hit of 1 deals 0.5; with no items it is 1, and every hit deals 0.
        dmg -= dmg * bossDamageReduction;

        // A hit that reaches or passes 0 sets health to exactly 0. Only the hit that takes the last
        // health calls onDeath, so later hits start no second win fade.
        if (bossCurrentHealth - dmg <= 0f)
        {
            if (bossCurrentHealth > 0f)
            {
                onDeath();
            }
            bossCurrentHealth = 0;
        }
        else
        {
            bossCurrentHealth -= dmg;
        }
        updateSlider();
        Debug.Log("bosshealth: " + bossCurrentHealth);
    }

    public void takeHeal(float heal)
    {
        // Heals are capped at 100, not at bossMaxHealth.
        if(bossCurrentHealth + heal > 100f)
        {
            bossCurrentHealth = 100f;
        }
        else
        {
            bossCurrentHealth += heal;
        }

        updateSlider();
        
    }

    public void calcDmgReduction()
    {
        // Starts at full reduction; each of the two items removes half, so holding both lets hits
        // through unreduced.
        bossDamageReduction = 1;

        if(itemmanager.getHasFackel())
        {
            bossDamageReduction -= 0.5f;
        }

        if(itemmanager.getHasInfinity())
        {
            bossDamageReduction -= 0.5f;
        }
    }

    public float getdmgReduction()
    {
        return bossDamageReduction;
    }

    public void updateSlider()
    {
        bossHealthSlider.value = bossCurrentHealth;
        // The armor slider shows the reduction fraction, from 0 to 1.
        bossArmorSlider.value = bossDamageReduction;   
    }

    void onDeath()
    {
        gameObject.GetComponent<Boss>().bossIsDead = true;
        StartCoroutine(FadeToWin());
        Debug.Log("BOSSDEATH");
       
    }
    public void setCurrentHealth(float f)
    {
        // Does not refresh the sliders; call updateSlider afterwards to show the new value.
        bossCurrentHealth = f;
    }

    IEnumerator FadeToWin()
    {
            WinScreenGO.SetActive(true);
            textmp.SetActive(true);
            // Alpha rises 0.75 per second, so from 0 the fade takes about 1.3 s before the alpha
            // is snapped to fully opaque.
            while (WinScreen.color.a < 0.95f)
            {
                Color color = WinScreen.color;
                color.a += Time.deltaTime * 0.75f;
                WinScreen.color = color;
                yield return null;
            }
            Color color1 = WinScreen.color;
            color1.a = 1;
            WinScreen.color = color1;
            yield return null;
    }
    
}
