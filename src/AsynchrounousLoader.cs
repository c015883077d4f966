using UnityEngine;
using System.Collections;

public class AsynchrounousLoader : MonoBehaviour {

	private AsyncOperation async = null; //Async Operator
	
	private bool showLoader = false;
	
	private Texture2D LoaderImage;
	private Texture2D SeekBarOutline;
	private Texture2D SeekBarFiller;
	
	// Use this for initialization
	void Start () {
		//Loading the background image
		LoaderImage = (Texture2D) Resources.Load("Textures/loadingImage");
		SeekBarOutline = (Texture2D) Resources.Load("Textures/SeekBarOutline");
		SeekBarFiller = (Texture2D) Resources.Load("Textures/SeekBarFiller");
	}
	
	//Function to load Level By Number
	public void LoadLevel(int sceneNumber)
	{
		StartCoroutine(LoadLevelAsynchronously(sceneNumber));
	}
	
	//Function to make loader, once loading completed destroy it
	IEnumerator LoadLevelAsynchronously(int sceneNumber) 
	{
		showLoader = true;
		
		// The coroutine resumes after the scene finishes loading. Then the loader drawing stops.
		async = Application.LoadLevelAsync(sceneNumber);
		
		yield return async;
		
		showLoader = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//Display GUI for Loader & Seekbars
	void OnGUI()
	{
		if(showLoader && async!=null)
		{
			/*Drawing BackGround image*/
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), LoaderImage);
			/*Drawing Seek bar sprites*/
			GUI.DrawTexture(new Rect(325,600,600,25),SeekBarOutline);
			// progress runs from 0 to 1, so the filler width scales to it. For example, 0.5 gives
			// 300 of the 600 px.
			GUI.DrawTexture(new Rect(325,600,600 * async.progress,25),SeekBarFiller);
		
		}
	}
}
