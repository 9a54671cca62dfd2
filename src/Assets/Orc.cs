/*
 * A melee monster that walks to within 1.5 units of the player. When facing within 30 degrees, it
 * starts a strike lasting strikeTime seconds: the sword hit object is switched on for the last
 * strikeActiveTime seconds and off at the end. FixedUpdate starts strikes and moves, while Update
 * turns between strikes and runs the strike timer.
 */
using UnityEngine;

public class Orc : Monster
{
    public GameObject swordHit;
    public float strikeTime = 1f;
    public float strikeActiveTime = 0.8f;
    public float moveSpeed = 1.8f;
    public float turnSpeed = 90.0f;

    private const float ATTACK_RANGE = 1.5f;
    // Wait (strikeTime - strikeActiveTime) seconds before attack is active, then wait strikeActiveTime before attack is deactivated.
    // attacking == true when preparing the attack or the attack is still active.
    private bool attacking = false;
    private float attackTime = 0.0f;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        if (!GlobalUpdate())
        {
            return;
        }
        if (!attacking)
        {
            // Turning happens only between strikes, so the orc keeps its heading through a whole
            // strike.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(playerReference.transform.position - transform.position, Vector3.up), turnSpeed * Time.deltaTime);
        }
        else
        {
            float prevTime = attackTime;
            // With the defaults of 1 and 0.8, the hit turns on 0.2 seconds in and off at 1 second.
            attackTime = Mathf.Max(0, attackTime - Time.deltaTime);
            if (attackTime == 0)
            {
                attacking = false;
                swordHit.SetActive(false);
            }
            else if (attackTime <= strikeActiveTime && prevTime > strikeActiveTime)
            {
                // Runs once, on the frame the timer crosses strikeActiveTime.
                swordHit.SetActive(true);
            }
        }

    }

    void FixedUpdate()
    {
        if (!GlobalFixedUpdate())
        {
            return;
        }
        // Cleared each physics step, so the walk animation stops when striking or in range.
        anim.SetBool("walking", false);
        if (!attacking)
        {
            Vector3 distance = playerReference.transform.position - transform.position;
            // Within 1.5 units but more than 30 degrees off, neither branch runs, so it stands
            // still while Update turns it.
            if (distance.sqrMagnitude > ATTACK_RANGE * ATTACK_RANGE)
            {
                character.SimpleMove(distance.normalized * moveSpeed);
                anim.SetBool("walking", true);
            }
            else if (Mathf.Abs(Vector3.Angle(transform.forward, distance)) <= 30.0f)
            {
                // Waiting for attack
                attacking = true;
                attackTime = strikeTime;
                anim.SetTrigger("attacking");
            }
        }
    }
}
