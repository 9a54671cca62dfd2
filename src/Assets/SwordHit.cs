/*
 * Damages the first player it touches and then disables itself, so one swing hits only once.
 */
using UnityEngine;

public class SwordHit : MonoBehaviour
{
    public float damage;

    private void OnTriggerEnter(Collider other) {
        Player p = other.GetComponentInParent<Player>();
        if (p != null) {
            p.TakeDamage(damage);
            gameObject.SetActive(false);
        }
    }
}
