// Stand-in for the Unity engine's UI and scene namespaces, with only the members the game's scripts call.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Slider : Behaviour {
		public float maxValue;
		public float value;
	}
}

// Only here for the scripts' using; the game loads scenes with Application.LoadLevel.
namespace UnityEngine.SceneManagement {

	public static class SceneManager {
	}
}
