/*
 * A message that scrolls from right to left and reports back to SentenceSystem when it leaves the
 * screen. That report lets the next queued message appear.
 */
using UnityEngine;

public class Sentence : MonoBehaviour {

	private SentenceSystem sentenceSystem;

	private int speed;

	void Start () {
		sentenceSystem = GameObject.Find ("MainCanvas/SentenceBG").GetComponent<SentenceSystem> ();

		Vector2 sentencePos = transform.localPosition;
		sentencePos.y = 0;
		// Screen.width / 2 is integer division. For a width of 800 the text starts at x = 410.
		sentencePos.x = Screen.width / 2 + 10;

		transform.localPosition = sentencePos;

		speed = 150;
	}

	void Update () {
		Vector2 po = transform.localPosition;
		po.x -= speed*Time.deltaTime;
		transform.localPosition = po;
		if(!isOnScreen(po)){
			sentenceSystem.SetTrueCanDequeue();
			Destroy(this.gameObject);
		}
	}

	private bool isOnScreen(Vector2 pos){
		// This is true once x ≤ −2·Screen.width. For a width of 800 that is −1600, which takes
		// about 13.4 s from 410 at 150 units per second.
		if (pos.x + Screen.width <= -Screen.width) {
			return false;		
		}
		else{
			return true;
		}
	}


}
