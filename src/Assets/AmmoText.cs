/*
 * Each frame copies the ammo count of the object tagged Player into this object's Text, with both
 * looked up once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoText : MonoBehaviour
{
    private Player player;
    private Text text;

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        int ammo = player.ammo;

        // A count of -1 blanks the label instead of showing a number.
        if (ammo == -1)
        {
            text.text = string.Empty;
        }
        else
        {
            text.text = "Ammo: " + ammo;
        }
    }
}
