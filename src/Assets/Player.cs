/*
 * Drives the player character. Each frame it turns the player toward the point under the mouse on
 * a horizontal plane at the player's position, reads movement input that FixedUpdate applies
 * through the CharacterController, and counts down the invulnerability and speed-boost timers.
 * Damage, healing and timed boosts arrive through public methods. Reaching zero health ends the
 * game and freezes time. The player holds one weapon instance at a time, created as a child, and
 * switching to null brings back the base weapon.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public float moveSpeed = 2f;
    public GameObject graphics;
    public GameObject baseWeaponPrefab;
    public float maxHealth = 100f;

    private Weapon currentWeapon;
    private CharacterController character;
    private Vector3 inputMove;
    private float health;
    private float invulTime;
    private float speedBoostTime;
    private Animator anim;
    private AudioSource hitAudio;

    public float healthRatio { get { return health / maxHealth; } }
    /// <summary>
    /// Returns -1 for a weapon with infinite ammo, and otherwise the rounded count, so 7.6 reads as
    /// 8.
    /// </summary>
    public int ammo { get {
            if (currentWeapon.ammo == Mathf.Infinity) {
                return -1;
            } else {
                return Mathf.RoundToInt(currentWeapon.ammo);
            } } }

    // Start is called before the first frame update
    void Start() {
        character = GetComponent<CharacterController>();
        anim = GetComponentInChildren<Animator>();
        hitAudio = GetComponent<AudioSource>();
        health = maxHealth;
        SwitchWeapon(null);
    }

    // Update is called once per frame
    void Update() {
        // Aim
        var p = new Plane(Vector3.up, transform.position);
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float d;
        // d is the distance along the mouse ray to the plane at the player's height, so the aim
        // vector below lies flat.
        p.Raycast(ray, out d);
        Vector3 aim = ray.GetPoint(d) - transform.position;

        // Update input values
        inputMove = Vector3.ClampMagnitude(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")), 1);

        // Atan2(x, z) gives a yaw measured from +Z toward +X, which matches the forward axis; an
        // aim of (1, 0, 1) gives 45 degrees.
        float angle = Mathf.Atan2(aim.x, aim.z) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, angle, 0);

        // Invincibility time
        if (invulTime > 0f) {
            invulTime -= Time.deltaTime;

            if (invulTime <= 0) {
                // Makes the model visible again when the timer ends, so blinking never leaves it
                // hidden.
                graphics.SetActive(true);
            } else {
                // Blinks every 0.1 seconds: 0.35 floors to 3 and hides the model, while 0.25
                // floors to 2 and shows it.
                graphics.SetActive(Mathf.Floor(invulTime * 10) % 2 == 0);
            }
        }

        // Speed boost time
        if (speedBoostTime > 0f) {
            speedBoostTime -= Time.deltaTime;
        }

        // Animator walking boolean
        if (anim.gameObject.activeSelf) {
            // Walking is on when the squared input exceeds 0.1, which is a stick magnitude above
            // about 0.32.
            anim.SetBool("walking", inputMove.sqrMagnitude > .1f);
        }
    }

    private void FixedUpdate() {
        // Move
        float speedBoost = 1;
        if (speedBoostTime > 0) {
            speedBoost = 2;
        }
        // SimpleMove takes a speed per second and adds gravity, so there is no deltaTime here; a
        // boost turns 2 units/s into 4.
        character.SimpleMove(inputMove * moveSpeed * speedBoost);
    }

    public void TakeDamage(float damage) {
        // Each hit that lands starts one second of invulnerability (set below), during which all
        // further damage is ignored.
        if (invulTime > 0f) {
            return;
        }
        hitAudio.Play();

        health -= damage;

        // On death it ends the game, enables the camera's listener, stops time, then removes the
        // player.
        if (health <= 0f) {
            GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalManager>().EndGame();
            Camera.main.GetComponent<AudioListener>().enabled = true;
            Time.timeScale = 0f;
            Destroy(gameObject);
        } else {
            invulTime = 1f;
        }
    }

    /// <summary>
    /// Null selects the base weapon prefab by calling this method again with it.
    /// </summary>
    public void SwitchWeapon(GameObject weapon) {
        if (weapon == null) {
            SwitchWeapon(baseWeaponPrefab);
            return;
        }

        // Destroying the old weapon also removes its graphics through its OnDestroy.
        if (currentWeapon != null) {
            Destroy(currentWeapon.gameObject);
        }
        GameObject obj = Instantiate(weapon, transform);
        currentWeapon = obj.GetComponent<Weapon>();
        // Init runs right after creation and before the weapon's first Update, which needs the
        // audio manager it sets.
        currentWeapon.Init(graphics.transform);
    }

    /// <summary>
    /// With a max of 100, health 70 and amount 0.5: min(100, 70 + 50) = 100.
    /// </summary>
    public void Heal(float amount) {
        // Gives health as a fraction of max
        health = Mathf.Min(maxHealth, health + maxHealth * amount);
    }

    /// <summary>
    /// Replaces any remaining time rather than adding to it; Invul does the same.
    /// </summary>
    public void SpeedBoost(float time) {
        speedBoostTime = time;
    }

    public void Invul(float time) {
        invulTime = time;
    }
}
