/*
 * Handlers for the title screen that either quit the application or fade to black and then load
 * the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {

	public void FinishGame(){
		Application.Quit();
	}

	public void StartGame(){

		ScreenFadeManager fade = ScreenFadeManager.Instance;
		// The scene load runs in the callback, so it waits for the 3-second fade to finish.
		fade.FadeOut (3.0f, Color.black, delegate() {
			Application.LoadLevel("Main");
		});
	
	}
}
