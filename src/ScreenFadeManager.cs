/*
 * Fades a full-screen Image from clear to a colour over a set time, then runs one action. The
 * shared instance builds its own object the first time Instance is read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen Image on its own object; FadeOut takes it from clear to a colour, then runs the action once.
/// </summary>
public class ScreenFadeManager : MonoBehaviour {

	private static ScreenFadeManager instance;

	private float time;
	private float fadeTime;
	private Color fadeColor;
	private Action onFinish;

	public static ScreenFadeManager Instance {
		get {
			if (instance == null) {
				GameObject obj = new GameObject ("ScreenFadeManager", typeof(RectTransform), typeof(Image));
				obj.GetComponent<RectTransform> ().sizeDelta = new Vector2 (Screen.width, Screen.height);
				obj.GetComponent<Image> ().color = new Color (0, 0, 0, 0);
				instance = obj.AddComponent<ScreenFadeManager> ();
			}
			return instance;
		}
	}

	public void FadeOut(float seconds, Color color, Action action){
		time = 0;
		fadeTime = seconds;
		fadeColor = color;
		onFinish = action;
	}

	void Update () {
		if (onFinish == null) {
			return;
		}
		time += Time.deltaTime;
		// Alpha rises linearly: a 2 s fade to black stands at alpha 0.5 after 1 s.
		GetComponent<Image> ().color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, fadeColor.a * Mathf.Min (time / fadeTime, 1));
		if (time >= fadeTime) {
			Action action = onFinish;
			// Cleared before the call, so the action runs once and a FadeOut started inside it is
			// kept.
			onFinish = null;
			action ();
		}
	}
}
