/*
 * Hides the tutorial panel when it is clicked, or when the Fire button, Escape or Return is
 * pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Tutorial : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData) {
        gameObject.SetActive(false);
    }

    private void Update() {
        if (Input.GetButtonDown("Fire") || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)) {
            gameObject.SetActive(false);
        }
    }
}
