using UnityEngine;

public class EnergyCan : MonoBehaviour {
   
	private GameObject  m_ptrBackgroundImage;
	private float m_fRotationSpeed = -30.0f;
   	public enum ECanType{None=-1,Black,Brinjal,Green,Red,White,Yellow,Count};
	public ECanType m_eCanType;

	// Use this for initialization
	void Start () {
	 m_ptrBackgroundImage = transform.GetChild(0).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	 // At -30 degrees per second about the z axis, the background turns once every 12 seconds.
	 m_ptrBackgroundImage.transform.Rotate(Vector3.forward * m_fRotationSpeed * Time.deltaTime);
	}
}
