/*
 * Places the object once, at 5% from the left of BushesCamera's view, keeping its height and
 * depth. It then removes this component.
 */
using UnityEngine;

public class HomeScreenAlphaPositioning : MonoBehaviour {	
	// Use this for initialization
	void Start ()
	{
		Camera cam = GameObject.Find("BushesCamera").camera;
		Vector3 position = transform.position;
		Vector3 screen = cam.WorldToViewportPoint(position);
		screen.x = 0.05f;
		transform.position = cam.ViewportToWorldPoint(screen);
		Destroy(this);
	}

}
