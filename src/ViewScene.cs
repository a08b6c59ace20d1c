/*
 * Plays an intro scene: after 5 seconds Tiger jumps and then hisses, after 6 seconds the panther
 * sound plays from the main camera, and GamePlay loads once Tiger's animation stops.
 */
using UnityEngine;
using System.Collections;

public class ViewScene : MonoBehaviour {

	public GameObject Tiger;
	public AudioClip pantherSound;
	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.GetInt(GameConstants.remove_Ads_Preference_Tag) !=1)
		{
				
		}	
		StartCoroutine (Delay1 ());
		StartCoroutine (Delay ());
	}
	
	// Update is called once per frame
	void Update () 
	{

		// Checked from the first frame, so if Tiger has no clip playing at start, GamePlay loads
		// before either delay ends.
		if(!Tiger.GetComponent<Animation>().isPlaying)
		{
			Application.LoadLevel("GamePlay");
		}
	
	}

	IEnumerator Delay1() 
	{
		yield return new WaitForSeconds (5f);
		Tiger.GetComponent<Animation>().PlayQueued("Jump_Attack2", QueueMode.PlayNow);
		// CompleteOthers makes Hiss2 wait until Jump_Attack2 has finished.
		Tiger.GetComponent<Animation>().PlayQueued("Hiss2", QueueMode.CompleteOthers);
		
	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds (6f);
		Camera.main.GetComponent<AudioSource>().PlayOneShot (pantherSound);
	}



}
