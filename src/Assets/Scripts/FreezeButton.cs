/*
 * On click, freezes via the tagged game controller, plays the activation clip, then destroys the
 * window.
 */
using UnityEngine;
using UnityEngine.UI;

/*  This class activates the freeze ability.
 */

public class FreezeButton : MonoBehaviour {

	public GameObject window;
	public AudioClip activationAudio;

	public void OnClick()
	{
		// Needs an active GameController-tagged object carrying both managers.
		GameObject
			.FindGameObjectWithTag ("GameController")
			.GetComponent<GlobalManager> ().Freeze (2f);

		GameObject
			.FindGameObjectWithTag ("GameController")
			.GetComponent<AudioManager> ()
			.Play (activationAudio, Vector3.zero, 1f);

		Destroy(window);
	}

}
