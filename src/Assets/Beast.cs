/*
 * A charging monster. It walks forward while turning toward the player until it is within 15 units
 * and facing within 10 degrees, then winds up for chargeActivation seconds and charges straight
 * ahead at chargeSpeed. Update does the turning and counts attackTime down, while FixedUpdate
 * moves the CharacterController, sets the walking and running animator flags and switches between
 * approach and charge. The charge ends after its planned distance or on touching the player, and a
 * chargeRecover cooldown follows either way. Both methods stop early when the base class checks
 * fail.
 */
using UnityEngine;

public class Beast : Monster {

    public float chargeActivation = 1.0f;
    public float chargeRecover = 2.0f;
    public float moveSpeed = 2.5f;
    public float chargeSpeed = 20.0f;
    public float turnSpeed = 150.0f;
    public float damage = 20.0f;

    private const float ATTACK_RANGE = 15.0f;
    /// <summary>
    /// True from the start of the wind-up until the charge ends; while set, FixedUpdate never
    /// walks.
    /// </summary>
    private bool attacking = false;
    // Time to wait before attacking or before moving again
    private float attackTime = 0.0f;
    /// <summary>
    /// Distance left in the current charge, set to the player's distance plus 10 so the beast
    /// overshoots where the player stood.
    /// </summary>
    private float chargeTravelled = 0.0f;
    private Animator anim;

    private void Awake()
    {
        anim = GetComponentInChildren<Animator>();
    }

    void Update() {
        if (!GlobalUpdate())
        {
            return;
        }
        // Wait for preparation or cooldown after attacking
        if (attackTime > 0.0f)
        {
            // Counts down both the wind-up and the recovery; it may end slightly below zero, which
            // the <= 0 checks allow.
            attackTime -= Time.deltaTime;
        }

        if (!attacking)
        {
            if(attackTime <= 0.0f)
            {
                // No turning during recovery, so the beast keeps its heading for chargeRecover
                // seconds after a charge.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(playerReference.transform.position - transform.position, Vector3.up), turnSpeed * Time.deltaTime);
            }
        } else
        {
            if (attackTime <= 0.0f)
            {
                // Turn slowly when attacking
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(playerReference.transform.position - transform.position, Vector3.up), turnSpeed * Time.deltaTime / 20.0f);
            }
        }
    }

    void FixedUpdate()
    {
        if (!GlobalFixedUpdate())
        {
            return;
        }
        // Both flags are cleared every physics step and set again only by the branch that moves.
        anim.SetBool("walking", false);
        anim.SetBool("running", false);
        if (!attacking)
        {
            Vector3 distance = playerReference.transform.position - transform.position;
            // Squared lengths avoid a square root; the range of 15 compares against 225.
            if (distance.sqrMagnitude > ATTACK_RANGE * ATTACK_RANGE)
            {
                character.SimpleMove(transform.forward * moveSpeed);
                anim.SetBool("walking", true);
            }
            else if (attackTime <= 0.0f)
            {
                // Outside a 10 degree cone it keeps walking forward while Update turns it, so a
                // charge starts only when nearly facing the player.
                if (Mathf.Abs(Vector3.Angle(transform.forward, distance)) > 10.0f)
                {
                    character.SimpleMove(transform.forward * moveSpeed);
                    anim.SetBool("walking", true);
                }
                else
                {
                    // Prepare attack
                    attacking = true;
                    attackTime = chargeActivation;
                    // For a player 12 units away the charge covers 22 units, about 1.1 seconds at
                    // the default chargeSpeed of 20.
                    chargeTravelled = distance.magnitude + 10.0f;
                }
            }
        }
        // Executing the charge
        else if (attackTime <= 0.0f)
        {
            chargeTravelled -= chargeSpeed * Time.deltaTime;
            if (chargeTravelled <= 0.0f)
            {
                // Finish charge
                attacking = false;
                attackTime = chargeRecover;
            }
            anim.SetBool("running", true);
            // The step that ends the charge still moves at charge speed.
            character.SimpleMove(transform.forward * chargeSpeed);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        Player player = collider.gameObject.GetComponentInParent<Player>();
        // Any contact while attacking is set, wind-up included, deals damage once and sends the
        // beast into recovery.
        if (player != null && attacking)
        {
            player.TakeDamage(damage);
            // End attack
            attacking = false;
            attackTime = chargeRecover;
        }
    }
}
