using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform target;
    Vector3 velocity;

	// Use this for initialization
	void Start () {
        // Snaps on start so the camera doesn't glide in from its scene position.
        transform.position = target.position;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (target != null) {
            // Eases toward the target over roughly 0.4 s. velocity carries the smoothing state
            // between steps.
            transform.position = Vector3.SmoothDamp(transform.position, target.position, ref velocity, 0.4f);
        }
	}
}
