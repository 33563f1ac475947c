/*
 * Each game feature is driven through its scenes by loading a scene with Engine, stepping time
 * with Engine.Frame and Engine.Run, and then checking found objects, private fields read by
 * reflection, and the last clip each audio source played. xUnit builds a new instance for every
 * test, so the constructor resets the shared engine state first. Main has to run before the player
 * and canvas fields or the helpers that find Main's objects are used. Parallel runs are turned off
 * because every test goes through the same static engine, scene and clock.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, through the example's scenes, then the rules those rest on.
public class GameTests {

	/// <summary>
	/// These are set only by Main, so tests that never call it leave them null.
	/// </summary>
	Player player;
	MainCanvas canvas;

	public GameTests() {
		// A previous test can leave state behind, such as FinishGame setting quit, so both are
		// reset here.
		Scenes.Setup();
		Engine.quit = false;
	}

	// Loads Main with the named objects taken out, before anything starts.
	void Main(params string[] hide) {
		Engine.LoadScene("Main");
		foreach (string name in hide) {
			// Find only returns active objects, so once an object is hidden it drops out of the
			// search. This loop keeps searching until every object with that name is hidden.
			for (GameObject g; (g = GameObject.Find(name)) != null;) g.SetActive(false);
		}
		// Both objects must be in Main and must not be among the hidden names, or GetComponent is
		// called on null.
		player = GameObject.Find("Player").GetComponent<Player>();
		canvas = GameObject.Find("MainCanvas").GetComponent<MainCanvas>();
	}

	// Reads private state that nothing in the game shows.
	static T Field<T>(object obj, string name) {
		// Only non-public instance fields are found. For any other field, GetField returns null
		// and GetValue throws. A field whose type does not match T fails at the cast.
		return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	static GameObject LastChild(string path) {
		GameObject last = null;
		// Children are visited in sibling order, so this returns the newest child, such as the
		// latest popup or ticker line. It returns null if the object has no children.
		foreach (Transform t in GameObject.Find(path).transform) last = t.gameObject;
		return last;
	}

	static AudioSource Source(string name) { return GameObject.Find("Sound/" + name).GetComponent<AudioSource>(); }
	/// <summary>
	/// This reads the played list rather than clip because one-shots leave clip empty. It throws if
	/// the source has played nothing.
	/// </summary>
	static string Heard(string source) { AudioSource s = Source(source); return s.played[s.played.Count - 1].name; }
	/// <summary>
	/// The same text shows the clock, the score and the dead tree count, so checks use StartsWith
	/// or Contains.
	/// </summary>
	static string Shown() { return GameObject.Find("MainCanvas/Text").GetComponent<Text>().text; }
	// Trees 0 to 2 live, 3 and 4 are dead.
	static GameObject Tree(int i) {
		foreach (Transform t in GameObject.Find("Forest").transform) {
			// The count is compared before it is decremented, so Tree(0) is the first child. An
			// index past the last child returns null.
			if (i-- == 0) return t.gameObject;
		}
		return null;
	}
	int Hp() { return Field<int>(player, "hp"); }

	static void Hold(GameObject obj, GameObject on, float seconds) {
		// The frame count is the time divided by deltaTime and rounded; with a deltaTime of 0.02,
		// 1.5 s gives 75 frames. The position is reset before every frame so the object's own
		// movement cannot carry it out of contact.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
			obj.transform.position = on.transform.position;
			Engine.Frame();
		}
	}

	void RunClockTo(int day, int hour) {
		// While the loop runs, one hour lasts a single frame. Afterwards it is set to 1000 so the
		// hour stays put for the checks that follow. If the clock never reaches that day and hour,
		// the loop does not end.
		canvas.hourSeconds = Time.deltaTime;
		while (canvas.GetDay() < day || canvas.GetHour() != hour) Engine.Frame();
		canvas.hourSeconds = 1000;
	}

	/// <summary>
	/// Gives degrees from -180 to 180, and tests compare them to one decimal place.
	/// </summary>
	static float Angle(Vector2 v) { return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg; }
	/// <summary>
	/// Click points are given in world units around the player and turned into screen coordinates
	/// for Engine.Click.
	/// </summary>
	static Vector3 ScreenPoint(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector2(x, y)); }

	[Fact]
	public void StartGameFadesThenLoadsMainAndQuitEnds() {
		Engine.LoadScene("Title");
		// This frame lets the title objects start before StartGame is called.
		Engine.Frame();
		TitleManager title = GameObject.Find("TitleManager").GetComponent<TitleManager>();
		title.StartGame();
		// Main must load between 2.9 and 3.1 seconds after StartGame.
		Engine.Run(2.9f);
		Assert.Null(GameObject.Find("MainCanvas"));
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("MainCanvas"));
		title.FinishGame();
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EffectsPlayAsOneShotsAndMusicFadesToTheNewClip() {
		Main("Zombie", "Slime");
		Engine.Frame();
		Sound sound = GameObject.Find("Sound").GetComponent<Sound>();
		sound.PlaySE((AudioClip)Resources.Load("Sound/SE/gun"));
		Assert.Equal("gun", Heard("SE"));
		// An empty clip shows the effect played as a one-shot and did not replace what the source
		// holds.
		Assert.Null(Source("SE").clip);
		sound.PlayBGM_night();
		Engine.Run(1);
		// One second into the fade, the volume is about half and the old clip is still playing. By
		// 4.5 s the night clip has started and the volume is back to 1.
		Assert.InRange(Source("BGM").volume, 0.4f, 0.6f);
		Assert.Equal("noon", Source("BGM").clip.name);
		Engine.Run(3.5f);
		Assert.Equal("night", Heard("BGM"));
		Assert.Equal(1, Source("BGM").volume);
	}

	[Fact]
	public void TickerScrollsOneMessageAtATimeUntilPastTwiceTheScreenWidth() {
		Main("Zombie", "Slime");
		Engine.Frame();
		SentenceSystem ticker = GameObject.Find("MainCanvas/SentenceBG").GetComponent<SentenceSystem>();
		ticker.EnQueue("first");
		ticker.EnQueue("second");
		Engine.Frame();
		Assert.Equal("first", LastChild("MainCanvas/SentenceBG").GetComponent<Text>().text);
		Assert.Equal("warning", Heard("SE"));
		// From x 410 to -1600 at 150 a second.
		Engine.Run(13.2f);
		// Scrolling the 2010 units takes 2010 / 150 = 13.4 s, so the first line is still up at
		// 13.2 s and has been replaced by 13.6 s.
		Assert.Equal("first", LastChild("MainCanvas/SentenceBG").GetComponent<Text>().text);
		Engine.Run(0.4f);
		Assert.Equal("second", LastChild("MainCanvas/SentenceBG").GetComponent<Text>().text);
		// The warning plays once for each message, so two messages give two plays.
		Assert.Equal(2, Source("SE").played.FindAll(c => c.name == "warning").Count);
	}

	[Fact]
	public void KillsAddScoreAndShowPopupsColouredByChain() {
		Main("Slime");
		Engine.Frame();
		string[] shown = new string[3];
		int[] chains = { 1, 5, 10 };
		for (int i = 0; i < 3; i++) {
			Zombie zombie = GameObject.Find("Zombie").GetComponent<Zombie>();
			zombie.Damage(20);
			// Damage alone leaves a zombie dying but still present, so Die passes the chain value
			// that decides the popup colour.
			zombie.Die(chains[i]);
			shown[i] = LastChild("MainCanvas").GetComponent<Text>().text;
			Engine.Frame();
		}
		Assert.Equal(new[] { "+10", "<color=orange>+10</color>", "<color=aqua>+10</color>" }, shown);
		Assert.Contains("Score 30", Shown());
	}

	[Fact]
	public void OffScreenSlimeShowsMarkerAtTheEdgeHiddenOnScreen() {
		Main("Zombie");
		Engine.Frame();
		GameObject slime = GameObject.Find("Slime");
		GameObject marker = Field<GameObject>(slime.GetComponent<Slime>(), "search");
		Assert.True(marker.activeInHierarchy);
		Vector2 pos = marker.GetComponent<RectTransform>().anchoredPosition;
		// The off-screen slime puts the marker at the right edge, x 360, with y at 60 times the
		// slime's world height.
		Assert.Equal(360, pos.x, 3);
		Assert.Equal(slime.transform.position.y * 60, pos.y, 1);
		// Moving the slime back on screen hides the marker on the next frame.
		slime.transform.position = new Vector2(1, 3);
		Engine.Frame();
		Assert.False(marker.activeInHierarchy);
	}

	[Fact]
	public void RecoveryAreaHealsWhileInsideUntilSetNoRecover() {
		Main("Zombie", "Slime");
		Engine.Frame();
		player.Damage(50);
		GameObject area = GameObject.Find("RecoveryArea");
		player.transform.position = area.transform.position;
		Engine.Run(1.1f);
		// Half the player's health is gone, and 1.1 s inside the area restores 2 points. Leaving
		// stops the healing. Back inside, 0.6 s adds one more point before SetNoRecover stops it,
		// giving 53.
		Assert.Equal(52, Hp());
		player.transform.position = new Vector2(0, 0);
		Engine.Run(1);
		Assert.Equal(52, Hp());
		player.transform.position = area.transform.position;
		Engine.Run(0.6f);
		area.GetComponent<RecoveryArea>().SetNoRecover();
		Engine.Run(1);
		Assert.Equal(53, Hp());
	}

	[Fact]
	public void PlayerRevivesDeadTreeAndSlimeKillsLivingTree() {
		Main("Zombie", "Slime");
		Engine.Frame();
		player.Damage(50);
		player.transform.position = Tree(3).transform.position;
		Engine.Run(3);
		Assert.NotNull(GameObject.Find("MainCanvas/Bar"));
		Engine.Run(3.1f);
		// Standing 6.1 s at a dead tree revives it and restores 10 health. The bar shows while
		// reviving and is gone after.
		Assert.True(Tree(3).GetComponent<TreeSystem>().GetIsNormal());
		Assert.Equal(60, Hp());
		Assert.Contains("Dead trees 1", Shown());
		Assert.Null(GameObject.Find("MainCanvas/Bar"));

		player.transform.position = new Vector2(0, 0);
		Slime slime = Scenes.Enemy<Slime>("Slime", 0, -3).GetComponent<Slime>();
		Engine.Frame();
		Vector2 target = Field<Vector2>(slime, "targetTree");
		// The slime stops 0.6 below its target tree, the same spot the walking test aims for.
		// Holding it there 6.1 s kills the tree and sends the slime to a new target.
		slime.transform.position = target + new Vector2(0, -0.6f);
		Engine.Run(6.1f);
		Assert.Contains("Dead trees 2", Shown());
		Assert.NotEqual(target, Field<Vector2>(slime, "targetTree"));
		Assert.Null(GameObject.Find("MainCanvas/Bar"));

		// Two slimes on one tree drain one bar over 6 s, kept while one stays; the one that left
		// takes no bar with it when it dies; the player standing by as the tree dies revives it, and
		// the other slime dying meanwhile takes no bar either.
		Main("Zombie", "Slime");
		Vector2 at = Tree(0).transform.position;
		GameObject a = Scenes.Enemy<Slime>("Slime", 0, -3), b = Scenes.Enemy<Slime>("Slime", 0, -3);
		// The player is pinned 0.7 above the tree, and slimes are spaced 1.4 apart around it, so
		// one slime sits at x - 0.7 and two sit at x - 0.7 and x + 0.7.
		void Stand(float seconds, params GameObject[] slimes) {
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) {
				player.transform.position = at + new Vector2(0, 0.7f);
				for (int s = 0; s < slimes.Length; s++) slimes[s].transform.position = at + new Vector2(s * 1.4f - 0.7f, 0);
				Engine.Frame();
			}
		}
		Stand(3.5f, b, a);
		Assert.True(Tree(0).GetComponent<TreeSystem>().GetIsNormal());
		a.transform.position = new Vector2(0, -3);
		// A single frame is enough for the tree to register that this slime left before it is
		// killed.
		Stand(0.02f, b);
		a.GetComponent<Slime>().Damage(20);
		// 3.5 + 0.02 + 2.6 s adds up to about the 6.1 s a slime needs, which kills the tree even
		// though one slime left partway.
		Stand(2.6f, b);
		Assert.Contains("Dead trees 3", Shown());
		Stand(3, b);
		b.GetComponent<Slime>().Damage(20);
		// The 3 s while b still lives plus this 3.1 s make the 6.1 s revive, with b's death in
		// between.
		Stand(3.1f);
		Assert.True(Tree(0).GetComponent<TreeSystem>().GetIsNormal());

		// A slime kept against the tree as it dies and is revived is not counted off on leaving, so
		// the next slime still kills it.
		GameObject c = Scenes.Enemy<Slime>("Slime", 0, -3);
		// 12.3 s lets the slime kill the tree and the player revive it while the slime stays.
		Stand(12.3f, c);
		c.transform.position = new Vector2(0, -30);
		Stand(0.02f);
		Stand(6.1f, Scenes.Enemy<Slime>("Slime", 0, -3));
		Assert.Contains("Dead trees 3", Shown());
	}

	[Fact]
	public void SlimeWalksToTreeHurtsOnContactAndDiesToTwoHits() {
		Main("Zombie");
		Engine.Frame();
		Slime slime = GameObject.Find("Slime").GetComponent<Slime>();
		Vector2 goal = Field<Vector2>(slime, "targetTree") + new Vector2(0, -0.6f);
		float before = Vector2.Distance(slime.transform.position, goal);
		Engine.Run(1);
		// Over one second the slime comes one unit nearer to the spot below its tree.
		Assert.Equal(before - 1, Vector2.Distance(slime.transform.position, goal), 1);

		// Rubbing a tree first brings no sooner hit.
		Hold(slime.gameObject, Tree(0), 1.5f);
		// Full health minus 20 after 1.1 s of contact.
		Hold(player.gameObject, slime.gameObject, 1.1f);
		Assert.Equal(80, Hp());

		player.transform.position = new Vector2(0, 0);
		Hold(slime.gameObject, Tree(0), 1);
		GameObject marker = Field<GameObject>(slime, "search");
		Assert.NotNull(GameObject.Find("MainCanvas/Bar"));
		slime.Damage(10);
		// Unity's overloaded equality makes a destroyed object compare equal to null. That is why
		// slime and marker are checked this way after the second hit and a frame.
		Assert.True(slime != null);
		slime.Damage(10);
		Engine.Frame();
		Assert.True(slime == null && marker == null);
		Assert.Null(GameObject.Find("MainCanvas/Bar"));
		Assert.Contains("Score 20", Shown());
		// The next slime on that tree starts over.
		Hold(Scenes.Enemy<Slime>("Slime", 0, 0), Tree(0), 5.5f);
		Assert.Contains("Dead trees 2", Shown());
	}

	[Fact]
	public void ZombieWandersByDayChasesNearOrAtNightAndHurts() {
		Main("Slime");
		Zombie zombie = GameObject.Find("Zombie").GetComponent<Zombie>();
		zombie.transform.position = new Vector2(4, 1);
		// From (4, 1) the zombie does not head straight for the player at the origin. At (1.5,
		// 0.5) it does.
		Engine.Run(0.6f);
		Assert.NotEqual(Angle(new Vector2(-4, -1)), Angle(Velocity(zombie)), 1);
		zombie.transform.position = new Vector2(1.5f, 0.5f);
		zombie.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		Engine.Run(1.2f);
		Assert.Equal(Angle(ToPlayer(zombie)), Angle(Velocity(zombie)), 1);
		Engine.Run(2);
		Assert.Equal(80, Hp());

		zombie.gameObject.SetActive(false);
		Zombie far = GameObject.Find("Zombie").GetComponent<Zombie>();
		// From 21:00 another 4.1 s is enough for a zombie that is far away to chase.
		RunClockTo(1, 21);
		Engine.Run(4.1f);
		Assert.Equal(Angle(ToPlayer(far)), Angle(Velocity(far)), 1);
		far.Damage(20);
		far.Die(1);
		// After this kill, the manager's zombie count reads 2.
		Assert.Equal(2, GameObject.Find("Manager").GetComponent<GameManager>().zombie);

		// Rubbing another zombie first brings no second hit sooner than a second after the entry hit.
		player.transform.position = new Vector2(20, 20);
		GameObject rub = Scenes.Enemy<Zombie>("Zombie", 20, 25);
		Hold(rub, Scenes.Enemy<Zombie>("Zombie", 20, 25), 1.5f);
		int hp = Hp();
		// Half a second of contact brings exactly one hit of 10.
		Hold(rub, player.gameObject, 0.5f);
		Assert.Equal(hp - 10, Hp());
	}

	[Fact]
	public void TouchingAWeaponPicksItUp() {
		Main("Zombie", "Slime");
		Engine.Frame();
		GameObject gun = GameObject.Find("Weapon02");
		player.transform.position = gun.transform.position;
		Engine.Frame();
		Assert.Equal("catch", Heard("SE"));
		Assert.Equal("Weapon02", GameObject.Find("MainCanvas/Weapon").GetComponent<Image>().sprite.name);
		// Picking up the gun sets attackCount to 50 and removes the pickup from the scene.
		Assert.Equal(50, Field<int>(player, "attackCount"));
		Assert.True(gun == null);
	}

	[Fact]
	public void ClicksSwingOrFireTheWeaponInHand() {
		Main("Zombie", "Slime");
		Zombie[] near = {
			Scenes.Enemy<Zombie>("Zombie", 0, 0.8f).GetComponent<Zombie>(),
			Scenes.Enemy<Zombie>("Zombie", 0.3f, 0.7f).GetComponent<Zombie>(),
			Scenes.Enemy<Zombie>("Zombie", -0.3f, 0.7f).GetComponent<Zombie>() };
		Engine.Frame();
		// Three zombies are softened and placed just above the player, so one click toward (0, 1)
		// reaches all of them.
		foreach (Zombie zombie in near) zombie.Damage(10);
		Engine.Click(ScreenPoint(0, 1));
		// One swing costs 8 stamina, and attackCount drops from 50 to 47.
		Assert.Equal(92, player.GetStamina());
		Assert.Equal(47, Field<int>(player, "attackCount"));
		Assert.Equal("attack", Heard("SE"));
		Engine.Frame();
		Transform swing = GameObject.Find("Player/Weapon01").transform;
		Assert.Equal(0.3f, swing.localPosition.y, 3);
		Assert.Null(GameObject.Find("Zombie"));
		Assert.Equal("2 Chain", GameObject.Find("MainCanvas/Chain").GetComponent<Text>().text);
		// The swing stays for 1.3 s and is gone by 1.5 s.
		Engine.Run(1.3f);
		Assert.NotNull(GameObject.Find("Player/Weapon01"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("Player/Weapon01"));

		player.SetAttackCount(3);
		Engine.Click(ScreenPoint(0, 1));
		// Using up the last swings empties the weapon slot. After that, clicks bring no swing
		// back.
		Assert.Null(GameObject.Find("MainCanvas/Weapon").GetComponent<Image>().sprite);
		Engine.Run(1);
		Engine.Click(ScreenPoint(0, 1));
		Engine.Frame();
		Assert.Null(GameObject.Find("Player/Weapon01"));

		player.transform.position = GameObject.Find("Weapon02").transform.position;
		Engine.Frame();
		player.SubStamina(90);
		Engine.Click(ScreenPoint(1, -2));
		// With stamina this low the shot is refused. After 1.5 s of refilling it fires.
		Assert.Null(GameObject.Find("Bullet"));
		Engine.Run(1.5f);
		Engine.Click(ScreenPoint(1, -2));
		Assert.Equal(48, Field<int>(player, "attackCount"));
		Assert.Equal("gun", Heard("SE"));
		Engine.Frame();
		// The bullet moves at speed 7 and is gone within 0.2 s.
		Assert.Equal(7, Vector2.Distance(GameObject.Find("Bullet").GetComponent<Rigidbody2D>().velocity, new Vector2(0, 0)), 3);
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("Bullet"));
	}

	[Fact]
	public void ClockRunsDaysWithNightAndDayMusic() {
		Main("Zombie", "Slime");
		Engine.Run(5.02f);
		// 5.02 s from load the clock reads Day 1 7:00.
		Assert.StartsWith("Day 1  7:00", Shown());
		RunClockTo(1, 20);
		Engine.Run(4.5f);
		// Music stays noon at 20:00, changes to night at 21:00 with the warning line, and goes
		// back to noon at 4:00.
		Assert.Equal("noon", Heard("BGM"));
		RunClockTo(1, 21);
		Engine.Run(4.5f);
		Assert.Equal("night", Heard("BGM"));
		Assert.Equal("Night has come. Zombies are hunting you!", LastChild("MainCanvas/SentenceBG").GetComponent<Text>().text);
		RunClockTo(2, 4);
		Engine.Run(4.5f);
		Assert.Equal("noon", Heard("BGM"));
		Assert.StartsWith("Day 2  4:00", Shown());
	}

	[Fact]
	public void PlayerHpStaysWithinZeroAndAHundredAndStaminaRefills() {
		Main("Zombie", "Slime");
		Engine.Frame();
		player.Damage(150);
		Assert.Equal(0, Hp());
		player.Recover(150);
		Assert.Equal(100, Hp());
		player.SubStamina(30);
		Engine.Run(1.05f);
		// 70 stamina gains 10 in 1.05 s. Another 5 s would pass 100, but it stops at 100.
		Assert.Equal(80, player.GetStamina());
		Engine.Run(5);
		Assert.Equal(100, player.GetStamina());
	}

	[Fact]
	public void SearchClampsPastEachEdgeToFivePercentInsideAndCentres() {
		Main("Zombie", "Slime");
		Engine.Frame();
		Search search = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Search"))).GetComponent<Search>();
		// Format runs before SetPos. A point 20 units off in both directions clamps to (360, 270),
		// and the origin maps to the centre.
		search.Format();
		float[,] cases = { { -20, -20, -360, -270 }, { 20, 20, 360, 270 }, { 0, 0, 0, 0 } };
		for (int i = 0; i < 3; i++) {
			search.SetPos(new Vector2(cases[i, 0], cases[i, 1]));
			Vector2 pos = search.GetComponent<RectTransform>().anchoredPosition;
			Assert.Equal(cases[i, 2], pos.x, 2);
			Assert.Equal(cases[i, 3], pos.y, 2);
		}
	}

	[Fact]
	public void ScorePopupTurnsOrangeAtChainFiveAndAquaAtTen() {
		Score score = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Score"))).GetComponent<Score>();
		int[] chains = { 4, 5, 9, 10 };
		string[] shown = new string[4];
		for (int i = 0; i < 4; i++) {
			score.SetText(10, chains[i]);
			shown[i] = score.GetComponent<Text>().text;
		}
		// Chain 4 gives plain text, 5 and 9 give orange, and 10 gives aqua.
		Assert.Equal(new[] { "+10", "<color=orange>+10</color>", "<color=orange>+10</color>", "<color=aqua>+10</color>" }, shown);
	}

	[Fact]
	public void TreeLeftEarlyStartsOverAndMarkersPointOnlyToDeadTrees() {
		Main("Zombie", "Slime");
		Engine.Frame();
		player.transform.position = Tree(3).transform.position;
		Engine.Run(4);
		player.transform.position = new Vector2(0, 0);
		Engine.Frame();
		Assert.Null(GameObject.Find("MainCanvas/Bar"));
		player.transform.position = Tree(3).transform.position;
		// Leaving after 4 s resets the progress, so a second 4 s stay still leaves the tree dead.
		Engine.Run(4);
		Assert.False(Tree(3).GetComponent<TreeSystem>().GetIsNormal());

		player.transform.position = Tree(0).transform.position;
		Engine.Frame();
		GameObject marker = GameObject.Find("MainCanvas/Search");
		// Near a living tree, the marker points to a dead one. Once 3.1 s have passed, it is gone.
		Assert.Equal("dead tree", marker.transform.FindChild("Target").GetComponent<Image>().sprite.name);
		Engine.Run(3.1f);
		Assert.True(marker == null);

		Main("Zombie", "Slime");
		Tree(3).GetComponent<TreeSystem>().isNormal = true;
		Tree(4).GetComponent<TreeSystem>().isNormal = true;
		Engine.Frame();
		player.transform.position = Tree(0).transform.position;
		Engine.Frame();
		// When every tree lives, no marker appears.
		Assert.Null(GameObject.Find("MainCanvas/Search"));
	}

	[Fact]
	public void SlimePassesDeadTreesAndHeadsOffWhenNoTreeLives() {
		Main("Zombie");
		// This leaves no living tree at all.
		for (int i = 0; i < 3; i++) Tree(i).GetComponent<TreeSystem>().isNormal = false;
		Engine.Frame();
		Slime slime = GameObject.Find("Slime").GetComponent<Slime>();
		Assert.Equal(new Vector2(28, 18), Field<Vector2>(slime, "targetTree"));
		slime.transform.position = Tree(3).transform.position;
		Engine.Frame();
		// Passing over a dead tree turns its collider off, and the collider is back on by 1.6 s.
		Assert.False(Tree(3).GetComponent<Collider2D>().enabled);
		Engine.Run(1.6f);
		Assert.True(Tree(3).GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void ZombieLethalDamageWaitsForDieAndZombiesAreToughFromDaySix() {
		Main("Slime");
		Engine.Frame();
		Zombie zombie = GameObject.Find("Zombie").GetComponent<Zombie>();
		zombie.Damage(20);
		Engine.Frame();
		Assert.True(zombie.IsDie() && zombie != null);
		// Lethal damage leaves the zombie dying but still present, with no particles playing until
		// Die.
		Assert.False(zombie.GetComponent<ParticleSystem>().isPlaying);
		RunClockTo(6, 12);
		Zombie tough = Scenes.Enemy<Zombie>("Zombie", 5, 5).GetComponent<Zombie>();
		Engine.Frame();
		tough.Damage(30);
		// A zombie made on day 6 survives the 30 damage that is fatal earlier.
		Assert.False(tough.IsDie());
	}

	[Fact]
	public void RefusedOrUnknownAttacksSpendNothing() {
		Main("Zombie", "Slime");
		Engine.Frame();
		player.SubStamina(95);
		Engine.Click(ScreenPoint(0, 1));
		// At 5 stamina the click is refused, so neither attackCount nor stamina changes.
		Assert.Equal(50, Field<int>(player, "attackCount"));
		Assert.Equal(5, player.GetStamina());
		WeaponManager manager = player.GetComponent<WeaponManager>();
		manager.Attack("Sword");
		manager.Attack(null);
		// An unknown weapon name and null cost nothing and make no swing.
		Assert.Equal(5, player.GetStamina());
		Engine.Frame();
		Assert.Null(GameObject.Find("Player/Weapon01"));
	}

	[Fact]
	public void RecoveryAreaSwitchedOffTwiceHealsNothingOnEntry() {
		Main("Zombie", "Slime");
		Engine.Frame();
		player.Damage(50);
		RecoveryArea area = GameObject.Find("RecoveryArea").GetComponent<RecoveryArea>();
		area.SetNoRecover();
		area.SetNoRecover();
		player.transform.position = area.transform.position;
		Engine.Run(1.1f);
		// Switching it off twice still lets the area detect the player, but it heals nothing.
		Assert.True(area.GetIsIntoArea());
		Assert.Equal(50, Hp());
	}

	/// <summary>
	/// This vector points from the zombie to the player and is compared by angle with the zombie's
	/// velocity.
	/// </summary>
	Vector2 ToPlayer(Zombie zombie) { return player.transform.position - zombie.transform.position; }
	static Vector2 Velocity(Component unit) { return unit.GetComponent<Rigidbody2D>().velocity; }
}
