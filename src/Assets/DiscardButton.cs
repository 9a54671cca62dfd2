/*
 * Button handler that closes its item window by destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiscardButton : MonoBehaviour {

    public GameObject window;

    public void OnClick()
    {
        Destroy(window);
    }
}
