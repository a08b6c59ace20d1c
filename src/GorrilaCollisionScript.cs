/*
 * Passes the other object of each collision to the static event's handlers; with none subscribed,
 * nothing happens.
 */
using UnityEngine;

public delegate void GoatCollisionWithObjectType(GameObject collisionObject);

public class GorrilaCollisionScript : MonoBehaviour
{
	public static event GoatCollisionWithObjectType GoatCollisionWithObjectType_;

	void OnCollisionEnter(Collision collision)
	{
		if (GoatCollisionWithObjectType_ != null)
			GoatCollisionWithObjectType_(collision.gameObject);
	}
}
