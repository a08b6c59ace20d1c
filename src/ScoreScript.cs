/*
 * Adds points for each collision reported by the static GorrilaCollisionScript event, shows the
 * running total in this object's TextMesh and saves it under "scoreValue". Start resets the saved
 * score to 0, and OnDisable removes the handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreScript : MonoBehaviour {


	public int score;


	static Dictionary<string, int> boost;

	void Start()
	{
		GorrilaCollisionScript.GoatCollisionWithObjectType_ += goatCollidedWithObjectType;
		PlayerPrefs.SetInt ("scoreValue", 0);
		PlayerPrefs.Save ();
	}

	void Update()
	{
	

	}



	public void goatCollidedWithObjectType (GameObject collisionObject)
	{
		// Points come from the tag of the collided object's parent, which must exist. A tag with
		// no case adds nothing, but the text and saved score are still rewritten.
		switch(collisionObject.transform.parent.tag)
		{
		case("zebra"):	
			score += 10;
			break;

		case("lion"):	
			score += 20;
			break;

		case("elephent"):	
			score += 25;
			break;

		case("uncatagory"):	
			score += 30;
			break;

		case("hipo"):	
			score += 35;
			break;

		case("deer"):	
			score += 10;
			break;

		case("panther"):	
			score += 15;
			break;


		case("beer"):	
			score += 20;
			break;

			
		case("cheetah"):	
			score += 25;
			break;

		case("wolf"):	
		score += 15;
		break;

		case("hunter_parent"):	
		score += 15;
		break;

		case("gorila"):	
			score += 15;
			break;

		case("fox"):	
			score += 15;
			break;
		}
		gameObject.GetComponent<TextMesh>().text = score.ToString();
		PlayerPrefs.SetInt ("scoreValue", score);
		PlayerPrefs.Save ();
	}

	void OnDisable()
	{
		// The event is static, so without removal it would keep calling this handler after the
		// object is disabled.
		GorrilaCollisionScript.GoatCollisionWithObjectType_ -= goatCollidedWithObjectType;
	}
		
}
