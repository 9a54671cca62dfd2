/*
 * Shows a full-screen image while the GlobalManager reports a freeze. The image is tinted
 * flashColor on the first frozen frame and blueColor on the frames after.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreezeScreen : MonoBehaviour {

    private Image image;
    private GlobalManager manager;
    public Color flashColor;
    public Color blueColor;
    /// <summary>
    /// Frozen state from the previous frame, used to spot the frame a freeze begins.
    /// </summary>
    private bool previousFrozen;

	// Use this for initialization
	void Start ()
    {
        manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalManager>();
        image = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		if (manager.frozen)
        {
            image.enabled = true;
            if (!previousFrozen)
            {
                image.color = flashColor;
            } else
            {
                image.color = blueColor;
            }
        } else
        {
            image.enabled = false;
        }
        previousFrozen = manager.frozen;
	}
}
