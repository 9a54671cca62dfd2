/*
 * A click gives the player four seconds of invulnerability, plays the activation sound and closes
 * the window.
 */
using UnityEngine;

public class ShieldButton : MonoBehaviour
{
    public GameObject window;
    public AudioClip activationAudio;

    public void OnClick() {
        GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().Invul(4f);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<AudioManager>().Play(activationAudio, Vector3.zero, 1f);
        Destroy(window);
    }
}
