/*
 * Creates a persistent object that remembers the scene active when it woke. Whenever another scene
 * is active, it draws a green Back button that reloads that first scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WP8NativePreviewBackButton : WPNFeaturePreview {

	private string initalSceneName = "scene";

	public static WP8NativePreviewBackButton Create(){
		GameObject go = new GameObject("BackButton");
		return go.AddComponent<WP8NativePreviewBackButton>();
	}

	void Awake(){
		DontDestroyOnLoad(gameObject);
		initalSceneName = SceneManager.GetActiveScene().name;
	}

	void OnGUI(){
		float buttonWidth = 120f;
		// The 120-wide button ends 24 pixels from the right edge, sits 24 pixels down and is 48
		// tall.
		float x = Screen.width - (float)buttonWidth*1.2f;
		float y = (float)buttonWidth* 0.2f;

		if(!SceneManager.GetActiveScene().name.Equals(initalSceneName)){
			Color currentColor = GUI.color;
			GUI.color = Color.green;
			if (GUI.Button(new Rect(x, y, buttonWidth, (float)buttonWidth*0.4f), "Back")) {
				SceneManager.LoadScene(initalSceneName);
			}
			GUI.color = currentColor;
		}
	}
}
