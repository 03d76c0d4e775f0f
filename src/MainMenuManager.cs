/*
 * Button handlers that load the two-player or single-player first level by scene name, or quit the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    public void ButtonStart()
    {
        SceneManager.LoadScene("Level1");
    }

    public void ButtonStartSingle()
    {
        SceneManager.LoadScene("Level1_SP");
    }

    public void ButtonQuit()
    {
        Application.Quit();
    }
}
