/*
 * A spinning pickup. Any trigger contact tells its spawner it is gone, destroys it and opens its
 * item window at a random spot inside the WindowContainer UI.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Item : MonoBehaviour {

    public GameObject itemWindow;
    public ItemSpawner spawner;
    private Transform graphics;

    // Use this for initialization
    void Start () {
        graphics = transform.GetChild(0);
    }
	
	// Update is called once per frame
	void Update () {
        // Turns the first child 180 degrees per second about its local vertical axis.
        graphics.localRotation = Quaternion.Euler(0, 180 * Time.deltaTime, 0) * graphics.localRotation;
    }
    private void OnTriggerEnter(Collider other)
    {
        spawner.PickedUp();
        Destroy(gameObject);
        GameObject parentObject = GameObject.FindGameObjectWithTag("WindowContainer");
        RectTransform windowTransform = Instantiate(itemWindow, parentObject.transform).GetComponent<RectTransform>();
        if (windowTransform == null)
        {
            return;
        }
        // With anchorMin at 0 in the prefab, anchorMax is the window's size, so a window 0.3 wide
        // gets an offset from 0 to 0.7 and stays inside its parent.
        Vector2 anchorPoint = new Vector2(Random.Range(0, 1 - windowTransform.anchorMax.x), Random.Range(0, 1 - windowTransform.anchorMax.y));
        windowTransform.anchorMin = anchorPoint;
        windowTransform.anchorMax += anchorPoint;
    }
}
