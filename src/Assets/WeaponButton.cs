/*
 * Equips the weapon prefab passed in by the click event and closes the window; null gives the base
 * weapon.
 */
using UnityEngine;

public class WeaponButton : MonoBehaviour {
    public GameObject window;

    public void OnClick(GameObject weapon) {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().SwitchWeapon(weapon);
        Destroy(window);
    }
}
