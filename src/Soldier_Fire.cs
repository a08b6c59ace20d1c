/*
 * Watches the distance to Wolf_. While Wolf_ is within radius_player and not playing "Run", Delay
 * runs, and after 2 seconds it fires one shot: sound, aim animation, Gorrila disabled, a bullet
 * tweened to bulet_move_to, the death animation on Wolf_, and slow motion. Delay2 then logs a
 * failed progression for the current level, saves the "GameOver" flag and loads the "Game Over"
 * scene. A collision with a "Goat" switches from cam1 to cam2.
 */
using UnityEngine;
using System.Collections;
using GameAnalyticsSDK;

public class Soldier_Fire : MonoBehaviour 
{
	public GameObject actual_Bulet;
	public GameObject cube;
	public float radius_player=5;
	public Transform Wolf_Player;
	public GameObject Wolf_;
	public float chek;
	float distance_player;
	public Transform wolf_mesh;
	public GameObject player;
	
	public Camera cam1;
	public Camera cam2;
	public int Colision_Chek;
	public int death_chek;
	public GameObject blood;

	public Transform bulet_move_to;

	void Start ()
	{

	}

	// Update is called once per frame
	void Update () 
	{
		distance_player = Vector3.Distance (this.gameObject.transform.position, Wolf_.transform.position);

		if(distance_player < radius_player && !Wolf_.GetComponent<Animation>().IsPlaying ("Run"))
		{


			// A new Delay starts on every frame the condition holds; chek going from 0 to 1 lets
			// only the first one that finishes fire.
			StartCoroutine("Delay");

		}
		else
		{
			// Stopping by name ends every Delay started by name, so leaving the radius within 2
			// seconds cancels the shot.
			StopCoroutine("Delay");
		}
		
		
	}
	void OnCollisionEnter (Collision collision) 
	{
		


		if (collision.collider.tag == "Goat") 
		{
			Debug.Log ("okkkkkkkkkkkk");
			cam2.enabled = true;
			cam1.enabled = false;

		}

		
		
	}
	
	void OnCollisionExit(Collision colision)
	{
		
		
	}
	IEnumerator Delay() 
	{
		yield return new WaitForSeconds (2f);
		if (chek == 0)
		{
			GetComponent<AudioSource> ().Play ();
			this.gameObject.GetComponent<Animation>().Play("FireReady_squat"); 
			player.GetComponent<Gorrila> ().enabled = false;
			this.gameObject.transform.LookAt(wolf_mesh);
			GameObject obj = Instantiate (actual_Bulet, cube.transform.position, cube.transform.rotation);
			obj.GetComponent<Renderer> ().enabled = true;

			iTween.MoveTo(obj, iTween.Hash("position", bulet_move_to.position, "EaseType", "linear","time", .5f));
			chek = 1;
			Wolf_.GetComponent<Animation >().Play("2LegsDeath");
			// With timeScale at 0.2, scaled waits last five times longer: Delay2's 2 seconds take
			// about 10 real seconds.
			Time.timeScale = 0.2f;

			// The bullet is removed after 1 second of game time, about 5 real seconds at this time
			// scale.
			Destroy (obj,1);
			StartCoroutine (Delay2());
		}
		
	}

	IEnumerator Delay2()
	{
		yield return new WaitForSeconds (2f);

		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, GameConstants.levelNo.ToString());
		PlayerPrefs.SetString ("GameOver", "over");
		PlayerPrefs.Save ();

		Application.LoadLevel ("Game Over");
		
	}
}
