/*
 * A weapon held by the player. Player.SwitchWeapon calls Init right after creation; Init attaches
 * the graphics to the player's model and finds the audio manager. Update counts down the attack
 * delay and fires while Fire is held and no UI Button is under the pointer. When ammo runs out,
 * Update asks the owning player to go back to the base weapon. Subclasses override Fire to shape a
 * shot and DontFire for frames without one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Weapon : MonoBehaviour {
    public float attackDelay = 0.8f;
    public GameObject bulletPrefab;
    public Transform muzzle;
    /// <summary>
    /// Infinity minus one stays infinite, so a weapon left at this default never runs out.
    /// </summary>
    public float ammo = Mathf.Infinity;

    private float timeBeforeAttack;
    public GameObject graphicsPrefab;
    public AudioClip fireSound;

    private AudioManager audioMan;
    private GameObject graphics;

    public void Init(Transform playerGraphics) {
        graphics = Instantiate(graphicsPrefab, playerGraphics);
        audioMan = GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>();
        timeBeforeAttack = attackDelay;
    }

    // Return true if no buttons were under cursor
    public bool CheckWindow() {
        PointerEventData pointData = new PointerEventData(EventSystem.current);

        pointData.position = Input.mousePosition;

        List<RaycastResult> raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(pointData, raycastResults);

        if (raycastResults == null || raycastResults.Count == 0) {
            return true;
        }

        foreach (RaycastResult res in raycastResults) {
            if (res.gameObject.GetComponent<Button>() != null) {
                return false;
            }
        }

        return true;
    }

    // Update is called once per frame
    void Update() {
        // Clamping at zero lets the exact test below work. Init starts the timer at the full
        // delay, so a new weapon cannot fire at once.
        timeBeforeAttack = Mathf.Max(0, timeBeforeAttack - Time.deltaTime);

        if (timeBeforeAttack == 0 && Input.GetButton("Fire") && CheckWindow()) {
            if (fireSound != null) {
                audioMan.Play(fireSound, muzzle.transform.position, Random.Range(0.7f, 1.3f));
            }
            Fire();

            if (ammo <= 0) {
                // This destroys the weapon at the end of the frame, so the rest of Update still
                // runs.
                GetComponentInParent<Player>().SwitchWeapon(null);
            }

            // The delay restarts after each shot, so 0.8 gives about 1.25 shots per second.
            timeBeforeAttack = attackDelay;
        }
        else {
            // Called on every frame without a shot, including frames still cooling down.
            DontFire();
        }
    }
    
    protected virtual void Fire() {
        Instantiate(bulletPrefab, muzzle.position, muzzle.rotation);
        ammo -= 1;
    }

    protected virtual void DontFire() {

    }

    private void OnDestroy() {
        if (graphics != null) {
            Destroy(graphics);
        }
    }
}
