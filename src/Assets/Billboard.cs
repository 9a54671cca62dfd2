/*
 * Turns the object to face whichever camera is about to render it.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {

	void OnWillRenderObject()
    {
        transform.rotation = Quaternion.LookRotation(-Camera.current.transform.forward, Camera.current.transform.up);
    }
}
