/*
 * A ranged monster that closes in to 10 units from the player. Once within 15 units and facing
 * within 25 degrees, it fires a single projectile along its facing every attackInterval seconds.
 * Update turns and fires, while FixedUpdate moves.
 */
using UnityEngine;

public class Gremlin : Monster {

    public float attackInterval;
    public GameObject bullet;
    public Transform muzzle;
    public float moveSpeed = 2.0f;
    public float turnSpeed = 120.0f;

    private const float ATTACK_RANGE = 15.0f;
    private const float IDEAL_RANGE = 10.0f;
    // Wait for next attack
    private float attackDelay = 0.0f;

    void Update()
    {
        if (!GlobalUpdate())
        {
            return;
        }
        transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(playerReference.transform.position - transform.position, Vector3.up), turnSpeed * Time.deltaTime);
        // Clamping at zero lets the exact equality below hold and keeps the delay from going
        // further negative while the player is out of reach.
        attackDelay = Mathf.Max(0.0f, attackDelay - Time.deltaTime);
        if (attackDelay == 0.0f)
        {
            Vector3 distance = playerReference.transform.position - transform.position;
            if (distance.sqrMagnitude <= ATTACK_RANGE * ATTACK_RANGE && Mathf.Abs(Vector3.Angle(transform.forward, distance)) <= 25)
            {
                // Fire
                Instantiate(bullet, muzzle.transform.position, transform.rotation);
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
        // It never backs off, so inside 10 units it stands still and keeps turning and firing.
        if (distance.sqrMagnitude > IDEAL_RANGE * IDEAL_RANGE)
        {
            character.SimpleMove(distance.normalized * moveSpeed);
        }
    }
}
