/*
 * Button handler that heals the tagged player with argument 0.2, plays a sound through the
 * GameController's AudioManager and destroys its item window.
 */
using UnityEngine;

public class MedikitButton : MonoBehaviour {

    public GameObject window;
    public AudioClip activationAudio;

    public void OnClick()
    {
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.Heal(0.2f);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>().Play(activationAudio, Vector3.zero);
        Destroy(window);
    }
}
