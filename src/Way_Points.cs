/*
 * Moves this object through the nodes of a PathWay and plays a run clip picked by the object's
 * name each frame. While following, it turns toward objectToMoveTowards by a clamped slerp
 * fraction, steps forward along its own facing, and then checkAndChangeNextNode moves the target
 * to the next node. Start turns following off unless isCustomStart is set; then setCustomStartNode
 * matches the start node by name and turns following on. setNewPath resets to node 0 but leaves
 * following off, so only setCustomStartNode starts movement.
 */
using UnityEngine;

public class Way_Points : MonoBehaviour {

	public Transform objectToMoveTowards;
	public PathWay path;
	public float speed;
	public float turnSpeed;
	public int currentNodeIndex;
	private Transform currentNodeTrasform;
	public bool isCustomStart;
	/// <summary>
	/// Start clears this before anything else, so the initial true never takes effect.
	/// </summary>
	bool follow=true;

	// Use this for initialization
	void Start () 
	{
		follow = false;
		Debug.Log ("TrainWayPointFollow starts");



		if(isCustomStart)
		{
			
			// The node assigned to objectToMoveTowards in the Inspector is matched by name to find
			// the starting index.
			setCustomStartNode(objectToMoveTowards.gameObject);
		
		}
		else
		{
			// currentNodeIndex must lie within path.nodes, or this throws.
			currentNodeTrasform = path.nodes[currentNodeIndex].transform;
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{


		// Clips are chosen by exact, case-sensitive object name; a name that matches none of these
		// plays nothing here.
		if(this.gameObject.name.Equals("LION") || this.gameObject.name.Equals("BEAR") || this.gameObject.name.Equals("HIPPOPOTAMUS"))
		{
			gameObject.GetComponent<Animation>().Play("run");
		}

		if(this.gameObject.name.Equals("Deer"))
		{
			gameObject.GetComponent<Animation>().Play("RunLoop");
		}

		if(this.gameObject.name.Equals("ZEBRA"))
		{
			gameObject.GetComponent<Animation>().Play("galop");
		}

		if(this.gameObject.name.Equals("cheetahh"))
		{
			gameObject.GetComponent<Animation>().Play("Slow Run");
		}

		if(this.gameObject.name.Equals("panther"))
		{
			gameObject.GetComponent<Animation>().Play("Slow Run");
		}
		if(this.gameObject.name.Equals("ELEPHANT"))
		{
			gameObject.GetComponent<Animation>().Play("ambleTuskAttack");
		}

		if(this.gameObject.name.Equals("Wolf"))
		{
			gameObject.GetComponent<Animation>().Play("Run");
		}

		if(this.gameObject.name.Equals("Fox"))
		{
			gameObject.GetComponent<Animation>().Play("run_fast");
		}



		if(follow)
		{
			
		// Clamp01 caps the slerp fraction at 1. For example, turnSpeed 3 at deltaTime 0.02 turns
		// 0.06 of the remaining angle.
		float oneStepTurn_ = Mathf.Clamp01 (turnSpeed * Time.deltaTime);
		transform.rotation=Quaternion.Slerp(transform.rotation, Quaternion.LookRotation (objectToMoveTowards.position - transform.position), oneStepTurn_);

		// The step is clamped too, so one frame never moves more than 1 unit. For example, speed
		// 100 at deltaTime 0.02 gives 2, clamped to 1.
		float oneStepMove_ = Mathf.Clamp01 (speed * Time.deltaTime);
		transform.position +=transform.forward * oneStepMove_;
		Debug.DrawLine (this.transform.position, objectToMoveTowards.position, Color.cyan);


		checkAndChangeNextNode ();
		}
	}

	void checkAndChangeNextNode()
	{
		// A node counts as reached within 2 units. On a path that isn't circular the last node stays
		// the target.
		if (currentNodeIndex < path.nodes.Length-1 && (transform.position-path.nodes [currentNodeIndex].transform.position).magnitude < 2f) 
		{
			currentNodeIndex++;
			objectToMoveTowards = path.nodes [currentNodeIndex];
		}
		// On a circular path, the index wraps to 0 once the last node is reached.
		if (path.isCircular && path.nodes.Length-1 == currentNodeIndex && (transform.position-path.nodes [currentNodeIndex].transform.position).magnitude < 2f) 
		{
			currentNodeIndex = 0;
			objectToMoveTowards = path.nodes [currentNodeIndex];
			currentNodeTrasform = path.nodes [currentNodeIndex].transform;
		}
	}

	public void setNewPath(PathWay path_)
	{
		Debug.Log ("setting New Path for"+gameObject.name);
		path = path_;
		// The new path starts at node 0, and following stays off until setCustomStartNode is
		// called.
		currentNodeIndex = 0;
		objectToMoveTowards = path.nodes [currentNodeIndex];
		currentNodeTrasform = path.nodes [currentNodeIndex].transform;
		follow = false;
	}

	public void setCustomStartNode(GameObject customStartNode)
	{
		Debug.Log ("setting new path with custom node");
		// If no node name matches, the index and target stay as they were, but following is still
		// switched on.
		for (int count = 0; count < path.nodes.Length; count++) 
		{
			if (customStartNode.name == path.nodes [count].name) 
			{
				Debug.Log ("---->customNodeIndex:" + count);
				currentNodeIndex = count;
				objectToMoveTowards = path.nodes [count];
				currentNodeTrasform = objectToMoveTowards.transform;
				break;
			}
		}
		follow = true;
	}
}
