/*
 * Base for enemies. In Start it finds the player and the GlobalManager, and it gives subclasses
 * guard checks that halt their updates when the player is gone or the game is frozen. Physics is
 * also halted while a knockback plays out. It tracks health and destroys the monster, with an
 * optional effect, once damage takes health to zero or below.
 */
using UnityEngine;

public class Monster : MonoBehaviour {

    public float health;
    // The number of points deducted if left unchecked
    public float value;
    protected CharacterController character;
    protected GameObject playerReference;
    private Vector3 knockbackForce = Vector3.zero;
    private float knockbackTime = 0.0f;
    private GlobalManager manager;
    public GameObject deathEffect;

    public bool alive
    {
        get { return health > 0; }
    }

    void Start () {
        character = GetComponent<CharacterController>();
        playerReference = GameObject.FindGameObjectWithTag("Player");
        manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalManager>();
    }

    // Global update method. Should be called in Update()
    // if returned false, stop Update() immediately
    protected bool GlobalUpdate()
    {
        if (playerReference == null)
        {
            return false;
        }
        // Freezing stops turning and firing in every subclass that uses this check.
        if (manager.frozen)
        {
            return false;
        }
        return true;
    }

    // Global fixed update method. Should be called in FixedUpdate()
    // if returned false, stop FixedUpdate() immediately
    protected bool GlobalFixedUpdate()
    {
        if (playerReference == null)
        {
            return false;
        }
        // Knockback is checked before freezing, so a knocked-back monster still slides while
        // frozen.
        if (IsStunned())
        {
            ManageKnockback();
            return false;
        }
        if (manager.frozen)
        {
            return false;
        }
        return true;
    }

    public void TakeDamage(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Kill();
        }
    }

    // Kill the monster
    public void Kill()
    {
        if (deathEffect != null)
        {
            GameObject effectObject = Instantiate(deathEffect, transform.position, Quaternion.identity);
            // The effect copy is removed after one second.
            Destroy(effectObject, 1.0f);
        }
        Destroy(gameObject);
    }

    public void Knockback(Vector3 force)
    {
        knockbackForce = force;
        // The stun lasts 0.2 seconds, during which ManageKnockback moves the monster by force per
        // second.
        knockbackTime = 0.2f;
    }

    public bool IsStunned()
    {
        return knockbackTime > 0;
    }

    protected void ManageKnockback()
    {
        knockbackTime -= Time.deltaTime;
        if (knockbackTime > 0)
        {
            // Move, unlike SimpleMove, applies no gravity and keeps the vertical part of the
            // force.
            character.Move(knockbackForce * Time.deltaTime);
        }
    }
}
