/*
 * Drives a hunter that watches for targets on one layer, turns to face the gorilla and, after four
 * seconds in range, kills it and ends the level, or dies itself when a snake hits it. Update
 * decides each frame whether a target is in range and starts or stops the attack coroutine by
 * name. A snake collision sets Hunter_Collision_Chek to 1, which halts that scan and blocks the
 * kill, then hands the camera back after three seconds.
 */
using UnityEngine;
using System.Collections;


public class HunterScript : MonoBehaviour {

	int enemyHunter;
	public GameObject Gorrila_Object;
	public bool Hunter_Bool;
	public Camera Cam2;
	public Camera CamMain;
	public int Hunter_Collision_Chek;
	public int Animation_Playing;
	public GameObject Blood;
	public AudioClip maleScream;
	public AudioClip fire;
	// Use this for initialization
	void Start () {
	
		Hunter_Bool = false;
		Hunter_Collision_Chek = 0;
		Animation_Playing = 0;
		// Bit mask with only that layer's bit set, used as the OverlapSphere filter.
		enemyHunter = 1 << LayerMask.NameToLayer ("ShipsLayer_Hunter");
	}

	IEnumerator Hunter_Attack()
	{
		while (true)
		{
			if (Hunter_Bool == true) 
			{
				yield return new WaitForSeconds (4f);
				// Rechecked after the wait, since Update or a snake hit may have changed the state
				// in the meantime.
				if (Hunter_Bool == true && Hunter_Collision_Chek != 1) 
				{
					//Change to second camera..
					CamMain.enabled = false;
					Cam2.enabled = true;
				    Gorrila_Object.GetComponentInParent<Gorrila>().enabled =false;
				   
					// Guards the one-time kill, so later four-second cycles only log.
					if (Animation_Playing != 1) 
					{
						Gorrila_Object.GetComponent<Animation> ().Play ("death");
						Gorrila_Object.GetComponent<BoxCollider>().enabled=false;
						Animation_Playing = 1;
						gameObject.GetComponent<AudioSource> ().PlayOneShot (fire);
						GameObject BloodSplatter = Instantiate (Blood, Gorrila_Object.transform.position, Gorrila_Object.transform.rotation);
						Destroy (BloodSplatter, 1f);
						 gameObject.GetComponent<Animation> ().Play ("Run");
						gameObject.GetComponent<Way_Points>().enabled =true;
						gameObject.GetComponent<BoxCollider>().enabled=false;
						StartCoroutine (GameOver());
						
					}
					Debug.Log("8Seconds");
				}
			}
			else
			{
				yield return null;
			}

		}
	}

	IEnumerator GameOver()
	{
		yield return new WaitForSeconds(5f);
		PlayerPrefs.SetString ("GameOver", "over");
		PlayerPrefs.Save ();
		Application.LoadLevel ("Game Over");

	}
	// Update is called once per frame
	void Update () {

if (Hunter_Collision_Chek != 1) 
{
			Collider[] enemy = Physics.OverlapSphere (gameObject.transform.position, 15f, enemyHunter);
			if (enemy.Length > 0) 
			{
				for (int i = 0; i < enemy.Length; i++) 
				{
					float dis_hunter = Vector3.Distance (enemy [i].gameObject.transform.position, gameObject.transform.position);
					Debug.Log ("dis_hunter" + dis_hunter);
					if (dis_hunter < 11f) 
					{
						Debug.Log ("Near");
						Hunter_Bool = true;
						gameObject.transform.LookAt (Gorrila_Object.transform);
						// Started by name so the StopCoroutine call below can stop it; each near
						// frame starts another instance. When several colliders are in range, the
						// last one in the loop decides Hunter_Bool.
						StartCoroutine ("Hunter_Attack");
					} else 
					{
						Debug.Log ("Far");
						Hunter_Bool = false ;
						StopCoroutine ("Hunter_Attack");
					}
				}
			}
}
	}

	void OnCollisionEnter(Collision collidingOne)
	{
		Debug.Log ("ok");
		if (collidingOne.collider.name.Equals("snake_anim_fbx") && (gameObject.tag == "hunt"))
		{
			Gorrila_Object.GetComponentInParent<Gorrila>().enabled=false;
			//Change to second camera..
			CamMain.enabled = false;
			Cam2.enabled = true;
			Hunter_Collision_Chek=1;
		  StartCoroutine (Came_Change () );
			Gorrila_Object.GetComponent<Animation>().PlayQueued("attack", QueueMode.PlayNow);
		  gameObject.GetComponent<Animation>().PlayQueued("Daying_on_belt", QueueMode.PlayNow);
			// Plays the dying clip at a tenth of normal speed.
			gameObject.GetComponent<Animation>()["Daying_on_belt"].speed = 0.1f;
			gameObject.GetComponent<AudioSource>().PlayOneShot(maleScream);

		}
	}

	IEnumerator Came_Change()
	{
		yield return new WaitForSeconds(3f);
		Cam2.enabled = false;
		CamMain.enabled = true;
		Gorrila_Object.GetComponentInParent<Gorrila>().enabled =true;
	}
}
