/*
 * Menu button handlers that load the main scene or quit the application.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class MenuStartButton : MonoBehaviour {

    public void ClickStart()
    {
        SceneManager.LoadScene("main");
    }

    public void ClickExit()
    {
        Application.Quit();
    }
}
