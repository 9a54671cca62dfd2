/*
 * Each shot spends one ammo but spawns shotCount bullets, each turned by a random whole number of
 * degrees from -15 to 14.
 */
using UnityEngine;

public class Shotgun : Weapon {
    public float shotCount = 8;

    protected override void Fire() {
        ammo -= 1;
        for (int i = 0; i < shotCount; ++i) {
            Instantiate(bulletPrefab, muzzle.position, Quaternion.Euler(0, Random.Range(-15, 15), 0) * muzzle.rotation);
        }
    }
}
