/*
 * Holds a path's node transforms and whether the path loops back.
 */
using UnityEngine;

public class PathWay : MonoBehaviour
{
	public Transform[] nodes;
	public bool isCircular;
}
