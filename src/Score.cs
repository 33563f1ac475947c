/*
 * A floating score label pinned to a world point. Update moves it to that point's screen position
 * every frame, and SetText picks a colour from the chain count.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour {

	private Vector2 pos;

	void Start () {
		GetComponent<Animator> ().SetTrigger("Score");
	}

	void Update () {
		// This is recomputed every frame, so the label stays on the point while the camera moves.
		GetComponent<RectTransform> ().position = RectTransformUtility.WorldToScreenPoint (Camera.main, pos);
	}

	public void SetPos(Vector2 temp){
		pos = temp;
	}

	public void SetText(int value,int chain){
		// The ranges don't overlap: a chain below 5 gives plain text, 5 to 9 gives orange, and 10
		// or more gives aqua. For example, a chain of 7 shows "+20" in orange.
		if (chain < 5) {
			GetComponent<Text> ().text = "+" + value;
		}
		if (chain >= 5 && chain < 10) {
			GetComponent<Text>().text = "<color=orange>+" + value +"</color>";
		}
		if (chain >=10) {
			GetComponent<Text>().text = "<color=aqua>+" + value +"</color>";
		}
	}

	public void Destroy(){
		Destroy (gameObject);
	}
}
