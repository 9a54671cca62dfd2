using UnityEngine;

public class HealthBar : MonoBehaviour {

    private Player player;

    // Use this for initialization
    void Start () {
        player = FindObjectOfType<Player>();
    }
	
	// Update is called once per frame
	void Update () {
        // Collapses to zero width when the player is gone or inactive. Otherwise the x scale is
        // the health ratio.
        if (player == null || !player.gameObject.activeSelf)
        {
            transform.localScale = new Vector3(0, 1, 1);
        } else
        {
            transform.localScale = new Vector3(player.healthRatio, 1, 1);
        }
	}
}
