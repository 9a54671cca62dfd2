/*
 * A projectile that lives at most five seconds. On its first trigger contact it damages each
 * monster inside the sphere of range once, spawns an explosion effect and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class Explosive : MonoBehaviour {

    public float damage;
    public float range = 3.0f;
    public LayerMask explosionMask;
    public GameObject explosionParticle;

	void Start () {
        Destroy(gameObject, 5.0f);
	}

    // Activated when hitting walls
    private void OnTriggerEnter(Collider other)
    {
        if (gameObject == null)
        {
            return;
        }
        Collider[] domain = Physics.OverlapSphere(transform.position, range, explosionMask);
        // A monster with several colliders inside the sphere would otherwise be damaged once per
        // collider.
        HashSet<Monster> damagedMonster = new HashSet<Monster>();
        if (domain != null && domain.Length > 0)
        {
            for (int i = 0; i < domain.Length; i++)
            {
                Monster monster = domain[i].GetComponentInParent<Monster>();
                if (monster != null && !damagedMonster.Contains(monster))
                {
                    monster.TakeDamage(damage);
                    damagedMonster.Add(monster);
                }
            }
        }
        // The effect is spawned even when nothing was hit.
        Instantiate(explosionParticle, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
