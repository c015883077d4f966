/*
 * Tips the object over and drops it. From 0.1 s after enabling, it turns about z at 20 degrees per
 * second. Past 15 degrees it also slides down at 2 units per second.
 */
using UnityEngine;

public class FreeFall : MonoBehaviour {

	private bool m_bStartMovingDown = false;
	private bool m_bStartRotate = false;
	// Update is called once per frame
	void Update () {

		MoveDown();
		Rotate();
	}

	// Move tree
	void MoveDown()
	{
		float nSpeed = 0;
		if(m_bStartMovingDown)
		{
			nSpeed = 2;
		}
		
		transform.Translate(Vector3.down*nSpeed*Time.deltaTime);
	}
	// rotate tree
	void Rotate()
	{
		float nAngle = 0;
		// Once z reaches 15, the first test fails and the second holds, so the object keeps
		// turning and falling from then on.
		if(m_bStartRotate == true && transform.eulerAngles.z < 15)
		{
			nAngle = 20;
		}
		else if(transform.eulerAngles.z >= 2)
		{
			m_bStartMovingDown = true;
			nAngle = 20;
		}
		transform.Rotate(Vector3.forward*nAngle*Time.deltaTime);
	}
	void OnEnable()
	{
		Invoke("EnableRotate", 0.1f);
		// The object goes 3 seconds after enabling, or sooner when no camera sees it.
		Destroy(gameObject, 3);
	}
	void EnableRotate()
	{
		m_bStartRotate = true;
	}
	void OnBecameInvisible()
	{
		Destroy (gameObject);
	}
}
