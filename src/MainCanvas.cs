/*
 * Runs the game clock, keeps score and the dead-tree count, and writes them to the child Text
 * every frame. Start finds Text, Weapon, Sound, MainCanvas/SentenceBG and Forest by name, so they
 * must exist by its first frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The canvas: score popups, the weapon icon, the day clock and the count of dead trees, shown on its Text.
/// </summary>
public class MainCanvas : MonoBehaviour {

	// ゲーム内の1時間の秒数
	public float hourSeconds = 10.0f;

	private float time;
	private int day = 1;
	// 朝6時から始まる
	private int hour = 6;

	private int score;
	/// <summary>
	/// Seeded in Start by counting Forest children whose TreeSystem is not normal. The Increase and
	/// Decrease methods keep it in step after that.
	/// </summary>
	private int deadTree;

	private Text text;
	private Image weaponImage;
	private Sound sound;
	private SentenceSystem sentenceSystem;

	void Start () {
		text = transform.FindChild ("Text").GetComponent<Text> ();
		weaponImage = transform.FindChild ("Weapon").GetComponent<Image> ();
		sound = GameObject.Find ("Sound").GetComponent<Sound> ();
		sentenceSystem = GameObject.Find ("MainCanvas/SentenceBG").GetComponent<SentenceSystem> ();

		foreach (Transform tree in GameObject.Find ("Forest").transform) {
			if (!tree.GetComponent<TreeSystem> ().GetIsNormal ()) {
				deadTree++;
			}
		}
	}

	void Update () {
		time += Time.deltaTime;
		if (time >= hourSeconds) {
			// Subtracting keeps the leftover time, so hours stay on the hourSeconds beat. At most
			// one hour passes per frame.
			time -= hourSeconds;
			NextHour ();
		}
		text.text = "Day " + day + "  " + hour + ":00  Score " + score + "  Dead trees " + deadTree;
	}

	/// <summary>
	/// Night music and a warning at 21:00, day music at 4:00.
	/// </summary>
	void NextHour(){
		hour++;
		// Starting at 6:00 on day 1, eighteen hours later the clock wraps to 0:00 and day becomes
		// 2.
		if (hour == 24) {
			hour = 0;
			day++;
		}
		if (hour == 21) {
			sound.PlayBGM_night ();
			sentenceSystem.EnQueue ("Night has come. Zombies are hunting you!");
		}
		if (hour == 4) {
			sound.PlayBGM_noon ();
		}
	}

	public void AddScore(int value, int chain, Vector2 pos){
		score += value;
		GameObject obj = (GameObject)Instantiate (Resources.Load ("UI/Score"));
		obj.transform.SetParent (transform);
		obj.GetComponent<Score> ().SetPos (pos);
		obj.GetComponent<Score> ().SetText (value, chain);
	}

	public void SetWeapon(Sprite sprite){
		weaponImage.sprite = sprite;
	}

	public int GetDay(){
		return day;
	}

	public int GetHour(){
		return hour;
	}

	public void IncreaseDeadTree(int value){
		deadTree += value;
	}

	public void DecreaseDeadTree(int value){
		deadTree -= value;
	}
}
