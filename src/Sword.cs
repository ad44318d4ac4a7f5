/*
 * Deals the player's attack damage to the boss once per swing while the blade overlaps a
 * Boss-tagged collider during an attack; PlayerMovement clears alreadyDamaged when the attack
 * cooldown ends.
 */
using UnityEngine;

public class Sword : MonoBehaviour
{
    public PlayerMovement playermovement;
    public Player player;
 
    public BossHealth bosshealth;


    private bool alreadyDamaged;

    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Boss") && !alreadyDamaged && playermovement.getIsAttacking())
        {
            Debug.Log("make boss dmg");
            bosshealth.takeDamage(player.playerAttackDamage);
            // Blocks further hits from the same swing, because OnTriggerStay fires on every
            // physics step of the overlap.
            alreadyDamaged = true;
        }
    }

    public void setAlreadyDamaged(bool b)
    {
        alreadyDamaged = b;
    }


}
