/*
 * Moves a bullet with one instant velocity change along its forward axis at start and then leaves
 * it to physics. It removes itself after 5 seconds if it touches nothing. On a trigger contact it
 * damages a living Monster and knocks it back, damages a Player, spawns a one-second hit effect
 * and destroys itself. It passes through dead monsters untouched.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public float velocity;
    public float damage;
    public float knockback;
    public GameObject hitEffect;

    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.AddForce(velocity * transform.forward, ForceMode.VelocityChange);
        Destroy(gameObject, 5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other) {
        // Skip if already destroyed (prevents double damage)
        if (gameObject == null) return;

        Monster monster = other.gameObject.GetComponentInParent<Monster>();
        if (monster != null) {
            if (monster.alive) {
                monster.TakeDamage(damage);
                // Knockback the monster
                if (knockback > 0f) {
                    // The push follows the bullet's current direction of travel, scaled by
                    // knockback.
                    monster.Knockback(rb.velocity.normalized * knockback);
                }
            } else {
                // Returning here skips the hit effect and destruction, so the bullet flies on.
                return;
            }
        }

        Player player = other.gameObject.GetComponentInParent<Player>();
        if (player != null)
        {
            player.TakeDamage(damage);
        }

        if (hitEffect != null) {
            GameObject g = Instantiate(hitEffect, transform.position, Quaternion.identity);
            Destroy(g, 1f);
        }

        Destroy(gameObject);
    }
}
