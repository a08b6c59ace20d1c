/*
 * Drains a countdown bar each frame, setting this object's x scale to the fraction left of a
 * 100-second budget, and loads the game-over scene once the scale is below zero. While the bar is
 * between 0.7 and 0.8 and a static flag is false, it shows a prompt naming the next of four
 * animals, publishes that name and raises the flag.
 */
using UnityEngine;
using GameAnalyticsSDK;
public class HealthBar : MonoBehaviour
{
	/// <summary>
	/// Remaining seconds, static so it is shared by every instance and reset to 100 in Start.
	/// </summary>
	public static float mytime = 100; 
	public float timeBarValue;
	public float totalTime;
	GameObject lifeAndTimeBar;
	bool consumeLifeFlag;
	float timebarOffsetx;
	public GameObject Blinking_Button;
	public TextMesh Blink;
	public static bool Health_Increasing_Animals_bool;
	GameObject[] Health_Increasing_Animals;
	public static string Health_Increasing_Animals_name;
	public int i =0;

	void Start (){
		Health_Increasing_Animals_name = string.Empty;
		mytime = 100.0f;	
		totalTime = mytime;
		timeBarValue = gameObject.transform.localScale.x; 
		Health_Increasing_Animals_bool = false;
		lifeAndTimeBar=GameObject.Find("life and time");
		Health_Increasing_Animals= new GameObject[4];
		Health_Increasing_Animals[0]= GameObject.Find("Wolf");
		Health_Increasing_Animals[1]= GameObject.Find("Deer");
		Health_Increasing_Animals[2]= GameObject.Find("Fox");
		Health_Increasing_Animals[3]= GameObject.Find("ZEBRA");
		 i = 0;
	}

	void Update(){
		gameCalculation ();
	
	}

	public void gameCalculation()
	{
		if (gameObject.transform.localScale.x >= 0.0f) {
			mytime -= Time.deltaTime;
			// Fraction of time left, for example mytime 75, totalTime 100 and deltaTime 0.02 give
			// 0.7498, which is inside the prompt window.
			timeBarValue = ((mytime) - Time.deltaTime) / totalTime;
			gameObject.transform.localScale = new Vector3 (timeBarValue, 1f, 1f);


			if (gameObject.transform.localScale.x > 0.7f) 
			{
				// The flag stops the prompt from repeating every frame while the bar crosses the
				// window, and i < Length keeps the array index in range.
				if (gameObject.transform.localScale.x < 0.80f && !Health_Increasing_Animals_bool && i < Health_Increasing_Animals.Length ) {
					Health_Increasing_Animals_name = Health_Increasing_Animals [i].name;
					Blinking_Button.SetActive (true);
					Blink.text = "       Kill " + Health_Increasing_Animals [i].name + "\nTo increase Health";
					Blink.GetComponentInChildren<SpriteRenderer> ().enabled = true;
				    i++;
					Health_Increasing_Animals_bool = true;
					Debug.Log ("inside life");
				}
			}

		} else {
			//GameOver
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, GameConstants.levelNo.ToString());
			PlayerPrefs.SetString ("GameOver", "over");
			PlayerPrefs.Save ();
			Application.LoadLevel ("Game Over");
		  
		}

		// This runs in the same call as the fourth prompt, so the name that prompt just published
		// is emptied at once.
		if(i==Health_Increasing_Animals.Length)
		{
			i = 0; 
			Health_Increasing_Animals_name = string.Empty;
		}
	} 
}
