using UnityEngine;

public class SceneController
{
	/// <summary>
	/// Starts as SCENE_MENU. Only OnLoadComplete moves it to the scene actually loaded.
	/// </summary>
	public SceneID                  m_currentSceneID;
	
	private bool                    m_isLoading;

	public SceneController()
	{
		m_currentSceneID            = SceneID.SCENE_MENU;
		
		m_isLoading                 = false;
	}
	
	public SceneID GetCurrentSceneID()
	{
		return m_currentSceneID;
	}
	
	public void SwitchScene(SceneID sceneId) 
	{
		// Dont reload the scene if its the current scene.
		if( m_currentSceneID == sceneId )
		{
			return;
		}
		
		// Set the loading flag to true whenever a new scene is being loaded.
		m_isLoading  = true;
		
		// Load the level in the application now.
		Application.LoadLevel( (int)sceneId );
	}
	
	/// <summary>
	/// Used to reload the current scene.
	/// </summary>
	public void ReloadCurrentScene()
	{
		//Set loading flag to true.
		m_isLoading   = true;
		
		// Intentially set the current scene to a wrong scene.
		m_currentSceneID = SceneID.SCENE_NONE;
	}
	
	/// <summary>
	/// Must be called after every load, or m_isLoading stays true and the scene ID stays stale.
	/// </summary>
	public void OnLoadComplete(SceneID sceneId)
	{
		m_isLoading  = false;
		m_currentSceneID = sceneId;
	}
	
	
	public void Destroy()
	{
	}
}
