/*
 * A continuous beam weapon. While firing it shows a flickering line, plays sound and particles,
 * damages every monster along a 14 unit ray at dps per second, and drains 100 ammo per second. Hit
 * effects are limited to one burst per effectInterval, and DontFire hides and stops all of it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Laser : Weapon {

    public float dps;
    public LayerMask hitMask;
    public GameObject hitEffect;
    public float effectInterval;
    private float lastEffectDelay;
    private LineRenderer line;
    private ParticleSystem particles;
    private AudioSource audioSource;

    // Use this for initialization
    void Start () {
        line = muzzle.GetComponent<LineRenderer>();
        line.enabled = false;
        particles = muzzle.GetComponent<ParticleSystem>();
        particles.Stop();
        audioSource = GetComponent<AudioSource>();
        lastEffectDelay = 0;
    }

    protected override void Fire()
    {
        // Only counts down while firing, so the limit on hit effects pauses when firing stops.
        if (lastEffectDelay > 0)
        {
            lastEffectDelay -= Time.deltaTime;
        }
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        if (!particles.isPlaying)
        {
            particles.Play();
        }
        line.enabled = true;
        // Width oscillates between 0.11 and 0.21.
        line.widthMultiplier = 0.16f - Mathf.Sin(Time.time * 10) * 0.05f;
        // Fire a ray to check if there is object to hit
        Ray castRay = new Ray(muzzle.position, muzzle.forward);
        // RaycastAll goes through colliders, so every monster on the beam within 14 units is hurt,
        // not just the first.
        RaycastHit[] hit = Physics.RaycastAll(castRay, 14, hitMask);
        Monster monster = null;
        // A monster with several colliders on the ray takes damage only once per frame.
        HashSet<Monster> damagedMonster = new HashSet<Monster>();
        bool isHit = false;
        if (hit != null && hit.Length > 0)
        {
            for (int i = 0; i < hit.Length; i++)
            {
                monster = hit[i].collider.GetComponentInParent<Monster>();
                if (monster != null && !damagedMonster.Contains(monster))
                {
                    monster.TakeDamage(dps * Time.deltaTime);
                    damagedMonster.Add(monster);
                    if (lastEffectDelay <= 0)
                    {
                        GameObject effectObject = Instantiate(hitEffect, hit[i].point, Quaternion.identity);
                        Destroy(effectObject, effectInterval * 2);
                    }
                    isHit = true;
                }
            }
        }
        // The effect timer restarts only after a frame that spawned effects.
        if (isHit && lastEffectDelay <= 0)
        {
            lastEffectDelay = effectInterval;
        }
        // At 100 per second, 200 ammo lasts two seconds of firing.
        ammo -= Time.deltaTime * 100;
    }

    protected override void DontFire()
    {
        line.enabled = false;
        audioSource.Stop();
        particles.Stop();
        particles.Clear();
    }
}
