/*
 * Polls the GlobalManager score each frame and rewrites the label only when it changes. The gain
 * is shown in yellow: going from 10 to 25 shows "+15". It then fades out over two seconds, because
 * alpha drops by deltaTime/2 each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{
    public Text plusText;

    private Text text;
    private GlobalManager manager;
    /// <summary>
    /// Starts at 0, so the first score seen is shown entirely as a gain.
    /// </summary>
    private int savedScore;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        manager = GameObject.FindGameObjectWithTag("GameController").GetComponent<GlobalManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (manager.score != savedScore) {
            text.text = "Score: " + manager.score;
            plusText.text = "+" + (manager.score - savedScore);
            plusText.color = new Color(1f, 1f, 0f, 1f);
            savedScore = manager.score;
        }

        if (plusText.color.a > 0f) {
            plusText.color = new Color(1f, 1f, 0f, plusText.color.a - Time.deltaTime / 2);
        }
    }
}
