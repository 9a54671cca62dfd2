/*
 * When something enters the trigger, every open gold window is cashed in for score and removed,
 * and a sound plays.
 */
using UnityEngine;

public class DepositZone : MonoBehaviour {

    private GlobalManager manager;
    private AudioSource audioSource;


	// Use this for initialization
	void Start () {
        manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalManager>();
        audioSource = GetComponent<AudioSource>();
	}

    private void OnTriggerEnter(Collider other)
    {
        GoldWindow[] gold = FindObjectsOfType<GoldWindow>();
        if (gold != null && gold.Length > 0)
        {
            // Each window after the first is worth 2, so one window gives 1 point and three give
            // 5.
            manager.score += (gold.Length - 1) * 2 + 1;
            foreach (GoldWindow window in gold)
            {
                Destroy(window.gameObject);
            }
            audioSource.Play();
        }
    }
}
