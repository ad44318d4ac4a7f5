/*
 * Holds tuning values and component references that PlayerMovement, PlayerHealth and Sword read,
 * and keeps the player alive across scene loads.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float moveSpeed = 4f;


    public float fishHealAmount;

    public float attackCooldown = 2f;

    public float playerAttackDamage = 1f;

    public float dmgblockWithShield = 0.5f;

    public Animator anim;
    public CharacterController controller;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }

}
