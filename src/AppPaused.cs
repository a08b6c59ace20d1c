/*
 * Tracks whether the app is paused or unfocused, draws a "Game paused" label meanwhile, and on
 * resume loads scene 2 when IsShown is set.
 */
using UnityEngine;

public class AppPaused : MonoBehaviour
{
	bool isPaused;
	public static bool IsShown;
	void Start()
	{
		// IsShown is cleared only on the first run, when the "FirstTime" preference isn't yet 1.
		if (PlayerPrefs.GetInt("FirstTime") != 1)
		{
			AppPaused.IsShown = false;
			PlayerPrefs.SetInt("FirstTime", 1);
		}
	}
	
	void OnGUI()
	{
		if (isPaused)
			GUI.Label(new Rect(100, 100, 50, 30), "Game paused");
	}
	
	void OnApplicationFocus(bool hasFocus)
	{
		isPaused = !hasFocus;
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		isPaused = pauseStatus;
		if (!isPaused && IsShown)
		{
			Application.LoadLevel (2);
			
		}
		Debug.Log("Paused"+pauseStatus);	
	}
}
