/*
 * Keeps one lazily created controller that builds the game camera from a Resources prefab; the
 * shorter CreateGameCamera overloads add defaults and call the full one, which replaces any
 * earlier camera.
 */
using UnityEngine;

public class CameraController {

	public const string GAMECAMERA_TAG = "MainCamera";
	
	private static CameraController sharedInstance;

	private GameObject m_gameCamera;
	private GameObject m_uiCamera;

	private CameraController() { }

	public static CameraController SharedInstance()
	{
		if( sharedInstance == null )
		{
			sharedInstance = new CameraController();
		}
		return sharedInstance;
	}
	
	public GameObject CreateGameCamera( Vector3 pos, Vector3 rot )
	{
		// Defaults to a 60 degree view and CameraClearFlags.Nothing; the next overload then adds
		// 0.3 and 1000 clip planes.
		return CreateGameCamera( pos, rot, 60.0f, CameraClearFlags.Nothing );
	}
	
	public GameObject CreateGameCamera( Vector3 pos, Vector3 rot, float fovAngle, CameraClearFlags flags )
	{
		return CreateGameCamera( pos, rot, fovAngle, 0.3f, 1000.0f, flags );
	}
	
	public GameObject CreateGameCamera( Vector3 pos, Vector3 rot, float fovAngle, float nearPlane, float farPlane, CameraClearFlags flags )
	{
		if( m_gameCamera )
		{
			Object.Destroy( m_gameCamera );
		}
		
		// load prefab camera from Resources 
		m_gameCamera = Object.Instantiate( Resources.Load( "Prefabs/CameraPrefabs/GameCamera" ) ) as GameObject;
		// The as cast gives null if the loaded asset is not a GameObject; setup is then skipped
		// and null is returned.
		if( m_gameCamera )
		{
			m_gameCamera.transform.position = pos;
			m_gameCamera.transform.eulerAngles = rot;
			m_gameCamera.camera.fieldOfView = fovAngle;
			m_gameCamera.camera.nearClipPlane = nearPlane;
			m_gameCamera.camera.farClipPlane = farPlane;
			m_gameCamera.camera.clearFlags = flags;
		}
		return m_gameCamera;
	}
	
	public GameObject GetGameCamera()
	{
		// Searches by tag rather than returning m_gameCamera; Destroy is deferred, so a camera
		// replaced this frame may still match.
		return GameObject.FindWithTag( GAMECAMERA_TAG );
	}
}
