/*
 * An edge marker for something that is off screen. Format must run first, because it caches the
 * canvas that SetPos needs and plays a sound. SetPos turns a world position into a viewport point,
 * pulls it back inside the screen and places the marker there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Search : MonoBehaviour {

	private RectTransform CanvasRect;

	private bool isOutScreen;

	public void Format(){

		CanvasRect = GameObject.Find ("MainCanvas").GetComponent<RectTransform>();

		GameObject.Find ("Sound").GetComponent<Sound> ().PlaySE ((AudioClip)Resources.Load ("Sound/SE/search"));
	}

	public void SetPos(Vector2 pos){

		Vector2 vPos = Camera.main.WorldToViewportPoint (pos);

		GetComponent<RectTransform>().anchoredPosition = SetViewportPos(vPos);
	}

	Vector2 SetViewportPos(Vector2 pos_Viewport){

		Vector2 pos_Viewport_new = pos_Viewport;

		// Only out-of-range axes are replaced. Any value below 0 becomes 0.05 and any value above
		// 1 becomes 0.95, which keeps the marker just inside the edge.
		if (pos_Viewport_new.x < 0.0f) {
			pos_Viewport_new.x = 0.05f;
		}
		if (pos_Viewport_new.y < 0.0f) {
			pos_Viewport_new.y = 0.05f;
		}
		if (pos_Viewport_new.x > 1.0f) {
			pos_Viewport_new.x = 0.95f;
		}
		if (pos_Viewport_new.y > 1.0f) {
			pos_Viewport_new.y = 0.95f;
		}

		// This converts a 0–1 viewport value to a position measured from the canvas centre. For
		// example, on an 800-wide canvas, x = 0.95 gives 0.95·800 − 400 = 360.
		return new Vector2 (pos_Viewport_new.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x*0.5f, pos_Viewport_new.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y*0.5f);

	}
}
