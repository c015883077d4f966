/*
 * Shows the frame time and frames per second in the top-left corner. Each Update moves a smoothed
 * frame time 10% toward the latest frame's duration.
 */
using UnityEngine;
//This file is to display the FPS in the game
public class FPS : MonoBehaviour {
	float deltaTime=0.0f;
	void Update()
	{
		deltaTime +=  ( Time.deltaTime-deltaTime) * 0.1f;
	}
	void OnGUI()
	{
		int w = Screen.width;
		int h = Screen.height;
		
		GUIStyle style = new GUIStyle();
		
		Rect rect = new Rect(0, 0, w, h * 2 / 50);
		style.alignment = TextAnchor.UpperLeft;
		// The text height is 4% of the screen height, for example 43 at 1080.
		style.fontSize = h * 2 / 50;
		style.normal.textColor = new Color (0.0f, 0.0f, 0.5f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);

	}
}
