/*
 * Button handler that gives the tagged player a speed boost with argument 4, plays a sound through
 * the GameController's AudioManager and destroys its item window.
 */
using UnityEngine;
using UnityEngine.UI;

public class BootsButton : MonoBehaviour {

    public GameObject window;
    public AudioClip activationAudio;

    public void OnClick()
    {
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.SpeedBoost(4.0f);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>().Play(activationAudio, Vector3.zero);
        Destroy(window);
    }
}
