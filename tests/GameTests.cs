using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	public GameTests() {
		Scenes.Setup();
		Engine.quit = false;
	}

	[Fact]
	public void StartGameFadesThenLoadsMain() {
		Engine.LoadScene("Title");
		Engine.Frame();
		TitleManager title = GameObject.Find("TitleManager").GetComponent<TitleManager>();
		title.StartGame();
		Engine.Run(2.9f);
		Assert.Null(GameObject.Find("MainCanvas"));
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("MainCanvas"));
	}
}
