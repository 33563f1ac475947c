// The start: the example plays the engine's part for the game's scripts. It opens the title, presses
// Start Game as the button would, runs frames until Main has loaded, then runs Main for one game day,
// clicking at a zombie each hour, and prints what the canvas shows and what was heard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main() {
		Scenes.Setup();
		Engine.LoadScene("Title");
		Engine.Frame();
		GameObject.Find("TitleManager").GetComponent<TitleManager>().StartGame();
		int frames = 0;
		for (; GameObject.Find("MainCanvas") == null; frames++) Engine.Frame();
		Console.WriteLine("Start Game: faded to black, Main loaded after " + frames * Time.deltaTime + " s");

		MainCanvas canvas = GameObject.Find("MainCanvas").GetComponent<MainCanvas>();
		for (int hour = 0; hour < 24; hour++) {
			GameObject zombie = GameObject.Find("Zombie");
			if (zombie != null) Engine.Click(Camera.main.WorldToScreenPoint(zombie.transform.position));
			Engine.Run(canvas.hourSeconds);
			Console.WriteLine(GameObject.Find("MainCanvas/Text").GetComponent<Text>().text);
		}
		foreach (string source in new[] { "SE", "BGM" }) {
			List<string> heard = new List<string>();
			foreach (AudioClip clip in GameObject.Find("Sound/" + source).GetComponent<AudioSource>().played) heard.Add(clip.name);
			Console.WriteLine(source + " heard: " + string.Join(", ", heard));
		}
	}
}
