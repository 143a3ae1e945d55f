/*
 * Debug actions for UI buttons that either call into the menu and gameplay singletons or rewrite
 * PlayerPrefs, then hide this object. Every action except ClearData does nothing when its
 * singleton is absent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Cheats : MonoBehaviour
{
    public void AddMoney(int value)
    {
        if (MainMenuManager.Instance != null)
        {
            MainMenuManager.Instance.AddMoney(value);
        }
    }

    public void ClearData()
    {
        // Wipes every saved key, then reloads build index 0 so the game restarts from empty data.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
        gameObject.SetActive(false);
    }

    public void WinToFinal()
    {
        if (MainMenuManager.Instance != null)
        {
            // Marks levels 1 through 9 as captured before setting the level pointers.
            for (int i = 1; i < 10; i++)
            {
                PlayerPrefs.SetInt(i+"_LevelCaptured", 1);
            }
            PlayerPrefs.SetInt("NextLevel", 10);
            PlayerPrefs.SetInt("CurrentLevel", 9);
            PlayerPrefs.SetInt("NewGame", 1);
            PlayerPrefs.SetInt("TargetMenuState", 2);
            SceneManager.LoadScene(0);
            gameObject.SetActive(false);
        }        
    }

    public void Win()
    {
        if (GameplayController.Instance != null)
        {
            GameplayController.Instance.Win();
            gameObject.SetActive(false);
        }
    }

    public void Lose()
    {
        if (GameplayController.Instance != null)
        {
            GameplayController.Instance.Lose();
            gameObject.SetActive(false);
        }
    }
}
