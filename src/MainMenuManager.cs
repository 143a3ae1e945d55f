using UnityEngine;

/// <summary>
/// The main menu of scene 1.
/// </summary>
public class MainMenuManager : MonoBehaviour
{
	private static MainMenuManager instance;

	/// <summary>
	/// Lazily finds the menu in the scene; stays null if none exists.
	/// </summary>
	public static MainMenuManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<MainMenuManager>();
			}

			return instance;
		}
	}

	public void AddMoney(int value)
	{
		PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + value);
	}
}
