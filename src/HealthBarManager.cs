/*
 * Each frame, and also through the two bullet handlers, applies a zero x offset to the assigned
 * bar's scale, so its localScale stays as it is; a missing bar is skipped.
 */
using UnityEngine;

public class HealthBarManager : MonoBehaviour 
{
	public GameObject HealthBar;
	Renderer renderer;

	// Use this for initialization
	void Start()
	{
		renderer = HealthBar.GetComponent<Renderer>();
	}
	
	void Update()
	{
		ManageHealthBar();
	}
	
	void ManageHealthBarSoldierBullet()
	{
		ManageHealthBar();
	}
	
	void ManageHealthBarHeliBullet()
	{
		ManageHealthBar();
	}
	
	public void ManageHealthBar()
	{ 
		float xOffsetHealthBarPlayer1 =0.0f;
		
		if (HealthBar) 
		{
			HealthBar.transform.localScale += new Vector3 (-xOffsetHealthBarPlayer1, 0.0f, 0.0f);
		}
	}
}
