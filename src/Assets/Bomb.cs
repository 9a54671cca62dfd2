/*
 * A weapon that lobs its projectile toward where the mouse ray meets a horizontal plane at the
 * gun's height. It solves the launch angle from throwSpeed and gravity, then launches the
 * projectile with a spin.
 */
using UnityEngine;

public class Bomb : Weapon
{
    private Vector3 debugVec;
    public float throwSpeed = 10.0f;

    protected override void Fire()
    {
        Transform gun = transform.parent;
        Plane groundPlane = new Plane(Vector3.up, gun.transform.position);
        Ray targetRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        float castDistance;
        groundPlane.Raycast(targetRay, out castDistance);
        Vector3 targetPoint = targetRay.GetPoint(castDistance);

        Vector3 muzzlePos = muzzle.transform.position;
        float gravity = Physics.gravity.y;
        float xzDist = new Vector2(targetPoint.x - muzzlePos.x, targetPoint.z - muzzlePos.z).magnitude;

        // With gravity negative, a negative value means the target is out of reach at this speed;
        // for throwSpeed 10, gravity -9.81, no height difference and 5 units away it is 10000 -
        // 2406 = 7594.
        float discriminant = Mathf.Pow(throwSpeed, 4) + 2 * gravity * throwSpeed * throwSpeed * (targetPoint.y - muzzlePos.y) - (gravity * gravity) * (xzDist * xzDist);
        float xzAngle;
        if (discriminant >= 0)
        {
            // Takes the lower of the two launch angles, as a negative Euler pitch that tilts the
            // shot upward; the example above gives atan(12.9 / -49.05), about -14.7 degrees.
            xzAngle = Mathf.Atan(-(Mathf.Sqrt(discriminant) - throwSpeed * throwSpeed) / (xzDist * gravity)) * Mathf.Rad2Deg;
        } else
        {
            // Out of reach, so it throws at 45 degrees upward.
            xzAngle = -45.0f;
        }

        // Heading about the vertical axis; Atan2 of x over z makes 0 face world +z.
        float yAngle = Mathf.Atan2(targetPoint.x - muzzlePos.x, targetPoint.z - muzzlePos.z) * Mathf.Rad2Deg;

        GameObject spawnedBullet = Instantiate(bulletPrefab, muzzle.position, Quaternion.Euler(xzAngle, yAngle, 0));
        Rigidbody bulletBody = spawnedBullet.GetComponent<Rigidbody>();
        // VelocityChange gives the body throwSpeed along its forward regardless of its mass.
        bulletBody.AddForce(spawnedBullet.transform.forward * throwSpeed, ForceMode.VelocityChange);
        bulletBody.angularVelocity = spawnedBullet.transform.rotation * new Vector3(20, 0, 0);
        ammo--;
    }

    void OnDrawGizmos()
    {
    }
}
