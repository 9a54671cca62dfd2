/*
 * Holds the score and a freeze timer that monsters and the UI read. It ends the game by showing
 * the game-over text and removing item windows, and it reloads the main scene or quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalManager : MonoBehaviour
{

    public int score;
    public GameObject gameOverText;
    // Time left until items are activated
    private float frozenTime = 0.0f;

    // Use this for initialization
    void Start()
    {
        score = 0;
        frozenTime = 0.0f;
    }

    public bool frozen
    {
        // After Freeze(3), this stays true for about three seconds, until Update drains the timer
        // to zero or below.
        get { return frozenTime > 0; }
    }

    public void Freeze(float time)
    {
        // Replaces any remaining time rather than adding to it.
        frozenTime = time;
    }

    void Update()
    {
        if (frozenTime > 0)
        {
            frozenTime -= Time.deltaTime;
        }
    }

    public void EndGame()
    {
        gameOverText.SetActive(true);
        ItemWindow[] windows = FindObjectsOfType<ItemWindow>();
        foreach (ItemWindow window in windows)
        {
            Destroy(window.gameObject);
        }
    }

    public void Reload()
    {
        // Restores normal time before loading the scene.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene("main");
    }

    public void Exit()
    {
        Application.Quit();
    }
}
