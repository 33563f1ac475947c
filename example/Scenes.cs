// Part of the example, which plays the engine's part: it registers the prefabs and clips that
// Resources.Load asks for and builds the Title and Main scenes in code, as the engine's scene and prefab
// files would hold them (art and sound are blank placeholders). The tests build their scenes here too.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Setup registers the assets and the two scene builders once. BuildMain runs again on each
/// Engine.LoadScene("Main"), so every load makes fresh objects.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Guards Setup so that the example and several tests can each call it. A second call returns
	/// before any asset is registered twice.
	/// </summary>
	private static bool ready;

	public static void Setup() {
		if (ready) return;
		ready = true;
		// Each sound effect is registered under Sound/SE/ with a clip of the same name, so "gun"
		// is loaded from Sound/SE/gun.
		foreach (string se in new[] { "search", "warning", "catch", "attack", "gun", "change_normaltree", "change_deadtree", "zombie_01" }) {
			Engine.Asset("Sound/SE/" + se, new AudioClip(se));
		}
		Engine.Asset("Sound/BGM/noon", new AudioClip("noon"));
		Engine.Asset("Sound/BGM/night", new AudioClip("night"));

		GameObject search = new GameObject("Search", typeof(RectTransform), typeof(Search));
		// Target goes with the Search prefab. Engine.Asset takes both out of the live objects, and
		// Instantiate copies the child along.
		Child(search, "Target", typeof(RectTransform), typeof(Image));
		Engine.Asset("UI/Search", search);
		Engine.Asset("UI/Bar", new GameObject("Bar", typeof(RectTransform), typeof(Slider)));
		Engine.Asset("UI/Sentence", new GameObject("Sentence", typeof(RectTransform), typeof(Text), typeof(Sentence)));
		Engine.Asset("UI/Score", new GameObject("Score", typeof(RectTransform), typeof(Text), typeof(Animator), typeof(Score)));
		Engine.Asset("UI/Chain", new GameObject("Chain", typeof(RectTransform), typeof(Text), typeof(Chain)));
		Engine.Asset("Particle/ParticleSystem2", new GameObject("ParticleSystem2", typeof(ParticleSystem)));

		Engine.Asset("Weapon/Weapon01", Weapon<Weapon01>("Weapon01"));
		GameObject gun = Engine.Asset("Weapon/Weapon02", Weapon<Weapon02>("Weapon02"));
		// The bullet gets a null path, so Resources.Load has no entry for it. It is reached
		// through the bullet01 field, which each clone of the gun copies by reference. Asset still
		// takes it out of the scene.
		gun.GetComponent<Weapon02>().bullet01 = Engine.Asset(null, Unit("Bullet", 0, 0, 0.1f, typeof(Rigidbody2D)));

		// The builders run only through Engine.LoadScene, which first marks the previous scene's
		// objects destroyed and clears them.
		Engine.scenes["Title"] = BuildTitle;
		Engine.scenes["Main"] = BuildMain;
	}

	static void BuildTitle() {
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
		new GameObject("TitleManager", typeof(TitleManager));
	}

	// The camera sees x -6.67..6.67 and y -5..5 on an 800 x 600 screen.
	static void BuildMain() {
		new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";

		GameObject sound = new GameObject("Sound", typeof(Sound));
		Child(sound, "SE", typeof(AudioSource));
		AudioSource bgm = Child(sound, "BGM", typeof(AudioSource)).GetComponent<AudioSource>();
		bgm.clip = (AudioClip)Resources.Load("Sound/BGM/noon");
		bgm.Play();

		GameObject canvas = new GameObject("MainCanvas", typeof(RectTransform), typeof(MainCanvas));
		// Canvas objects are placed in screen pixels. The canvas sits at (400, 300) on the 800 x
		// 600 screen, so SentenceBG at local (0, 280) lands at (400, 580).
		canvas.transform.position = new Vector2(Screen.width / 2, Screen.height / 2);
		canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		// At five seconds per game hour, a full day lasts 120 s, which is 6000 frames of 0.02 s.
		canvas.GetComponent<MainCanvas>().hourSeconds = 5;
		Child(canvas, "SentenceBG", typeof(RectTransform), typeof(SentenceSystem)).transform.localPosition = new Vector2(0, 280);
		Child(canvas, "Text", typeof(RectTransform), typeof(Text));
		Child(canvas, "Weapon", typeof(RectTransform), typeof(Image));

		// Matches the three Zombie enemies placed at the end of BuildMain.
		new GameObject("Manager", typeof(GameManager)).GetComponent<GameManager>().zombie = 3;

		GameObject player = Unit("Player", 0, 0, 0.3f, typeof(Rigidbody2D), typeof(Player), typeof(WeaponManager));
		player.tag = "Player";

		GameObject forest = new GameObject("Forest");
		Sprite treeSprite = new Sprite("tree"), deadTreeSprite = new Sprite("dead tree");
		Sprite flower = new Sprite("flower"), deadFlower = new Sprite("dead flower");
		// Each row is x, y, and 1 for a living tree or 0 for a dead one. The last two rows are
		// dead, so MainCanvas.Start counts 2 dead trees.
		float[,] trees = { { -3, 2, 1 }, { 3, 2, 1 }, { 5, -3, 1 }, { -5, 4, 0 }, { 2, -4, 0 } };
		for (int i = 0; i < trees.GetLength(0); i++) {
			GameObject tree = Unit("Tree", trees[i, 0], trees[i, 1], 0.5f, typeof(ParticleSystem), typeof(TreeSystem));
			tree.transform.SetParent(forest.transform);
			TreeSystem treeSystem = tree.GetComponent<TreeSystem>();
			treeSystem.isNormal = trees[i, 2] == 1;
			treeSystem.normalSprite = treeSprite;
			treeSystem.deadSprite = deadTreeSprite;
			treeSystem.aroundSprite = new[] { flower, deadFlower };
			// The tree and flower sprites are set here to match isNormal, so the scene opens in
			// the state TreeSystem holds.
			tree.GetComponent<SpriteRenderer>().sprite = treeSystem.isNormal ? treeSystem.normalSprite : treeSystem.deadSprite;
			Child(tree, "Flower", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = treeSystem.aroundSprite[treeSystem.isNormal ? 0 : 1];
		}

		// Being a trigger, it is sent OnTriggerEnter2D and OnTriggerExit2D rather than the
		// OnCollision messages.
		Unit("RecoveryArea", -4, -3, 1, typeof(ParticleSystem), typeof(AudioSource), typeof(RecoveryArea)).GetComponent<Collider2D>().isTrigger = true;

		// This weapon lies 0.5 from the player at the origin, inside the 0.3 + 0.4 = 0.7 reach of
		// their colliders, so they touch on the first frame. The second weapon, at (-2, -2), is
		// about 2.83 away.
		UnityEngine.Object.Instantiate(Resources.Load("Weapon/Weapon01"), new Vector2(0.5f, 0), Quaternion.identity);
		UnityEngine.Object.Instantiate(Resources.Load("Weapon/Weapon02"), new Vector2(-2, -2), Quaternion.identity);

		Enemy<Zombie>("Zombie", 4, 0);
		Enemy<Zombie>("Zombie", -6, -1);
		Enemy<Zombie>("Zombie", 0, 4);
		// Both slimes start outside the camera's view: x 9 is past 6.67, and y -6 is past -5.
		Enemy<Slime>("Slime", 9, 3);
		Enemy<Slime>("Slime", -2, -6);
	}

	// A weapon as it lies on the ground: it waits for the player, its attack behaviour disabled.
	static GameObject Weapon<T>(string name) where T : MonoBehaviour, new() {
		// A trigger of radius 0.4, so touching it sends OnTriggerEnter2D to WeaponCatch and to the
		// weapon's script.
		GameObject weapon = Unit(name, 0, 0, 0.4f, typeof(ParticleSystem), typeof(WeaponCatch));
		weapon.GetComponent<Collider2D>().isTrigger = true;
		// Disabled, so Engine.Frame neither starts nor updates it until something sets enabled.
		weapon.AddComponent<T>().enabled = false;
		return weapon;
	}

	/// <summary>
	/// T is added last, after the Transform, the listed components, the SpriteRenderer and the
	/// Collider2D.
	/// </summary>
	public static GameObject Enemy<T>(string name, float x, float y) where T : MonoBehaviour, new() {
		GameObject enemy = Unit(name, x, y, 0.3f, typeof(Rigidbody2D), typeof(Animator), typeof(ParticleSystem), typeof(AudioSource));
		enemy.tag = "Enemy";
		enemy.AddComponent<T>();
		return enemy;
	}

	// An object with a sprite and a collider of the given radius at (x, y).
	public static GameObject Unit(string name, float x, float y, float radius, params Type[] types) {
		GameObject unit = new GameObject(name, types);
		unit.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		unit.AddComponent<Collider2D>().radius = radius;
		unit.transform.position = new Vector2(x, y);
		return unit;
	}

	/// <summary>
	/// SetParent keeps the world position, so zeroing localPosition afterwards moves the child onto
	/// its parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params Type[] types) {
		GameObject child = new GameObject(name, types);
		child.transform.SetParent(parent.transform);
		child.transform.localPosition = new Vector2(0, 0);
		return child;
	}
}
