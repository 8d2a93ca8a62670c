/*
 * Menu button handlers: Play loads the scene at build index 1 and Quit closes the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
   public void OnPlayClick()
    {
        SceneManager.LoadScene(1);
    }

    public void OnQuitClick() {
        Application.Quit();
    }
}
