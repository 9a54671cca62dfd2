/*
 * A ranged monster that keeps between 12 and 14 units from the player. When within 20 units and
 * facing within 25 degrees, it fires a spread of seven projectiles every attackInterval seconds.
 * Update turns it, counts the delay and fires, while FixedUpdate moves it toward or away from the
 * player.
 */
using UnityEngine;

public class Caster : Monster {

    public float attackInterval;
    public GameObject bullet;
    public Transform muzzle;
    public float moveSpeed = 1.2f;
    public float turnSpeed = 90.0f;

    private const float ATTACK_RANGE = 20.0f;
    private const float IDEAL_RANGE = 14.0f;
    private const float IDEAL_RANGE_MIN = 12.0f;
    // Wait for next attack
    private float attackDelay = 0.0f;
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
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(playerReference.transform.position - transform.position, Vector3.up), turnSpeed * Time.deltaTime);
        // Clamped at zero so the equality test can hold; the delay stays 0 while the player is out
        // of reach, so a volley fires on the first frame the player is in range and in the cone.
        attackDelay = Mathf.Max(0.0f, attackDelay - Time.deltaTime);
        if (attackDelay == 0.0f)
        {
            Vector3 distance = playerReference.transform.position - transform.position;
            if (distance.sqrMagnitude <= ATTACK_RANGE * ATTACK_RANGE && Mathf.Abs(Vector3.Angle(transform.forward, distance)) <= 25)
            {
                // Fire
                anim.SetTrigger("attacking");
                for (int i = 0; i < 7; i++)
                {
                    // Each projectile gets a random yaw offset; the integer overload of
                    // Random.Range yields -20 to 19 degrees.
                    GameObject proj = Instantiate(bullet, muzzle.transform.position, Quaternion.Euler(0, Random.Range(-20, 20), 0) * transform.rotation);
                    Projectile projComponent = proj.GetComponent<Projectile>();
                    // Adds 0 to 4 to each shot's speed, so the spread varies in distance as well
                    // as direction.
                    projComponent.velocity += Random.Range(0, 5);
                }
                // Since the delay was exactly 0, the next volley comes attackInterval seconds
                // later.
                attackDelay += attackInterval;
            }
        }
    }

    void FixedUpdate()
    {
        if (!GlobalFixedUpdate())
        {
            return;
        }
        Vector3 distance = playerReference.transform.position - transform.position;
        // Between 12 and 14 units neither branch runs, so the caster stands still inside that
        // band.
        if (distance.sqrMagnitude > IDEAL_RANGE * IDEAL_RANGE)
        {
            character.SimpleMove(distance.normalized * moveSpeed);
        } else if (distance.sqrMagnitude < IDEAL_RANGE_MIN * IDEAL_RANGE_MIN)
        {
            // Negative speed backs it straight away from the player.
            character.SimpleMove(distance.normalized * -moveSpeed);
        }
    }
}
