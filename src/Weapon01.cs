/*
 * A short-lived attack that sticks to the player and points at the mouse. It damages enemies it
 * touches, and each zombie it kills extends its life and raises its chain count.
 */
using UnityEngine;

public class Weapon01 : MonoBehaviour {

	private float time;
	/// <summary>
	/// The lifetime starts at 0.5 s and grows by 0.3 s for each zombie kill.
	/// </summary>
	private float max;

	private int chain;

	private GameObject chainObj;

	void Start () {
		chainObj = (GameObject)Resources.Load ("UI/Chain");
		time = 0;
		max = 0.5f;
		chain = 1;
		GetComponent<SpriteRenderer> ().sortingLayerName = "Unit";
		GetComponent<SpriteRenderer> ().sortingOrder = 1;
		GetComponent<SpriteRenderer> ().flipX = true;
		GetComponent<SpriteRenderer> ().flipY = true;
		Destroy (GetComponent<ParticleSystem> ());
		transform.SetParent (GameObject.Find ("Player").transform);
		// The position is zeroed under the player before aiming, so GetAim measures the angle from
		// the player's position.
		transform.localPosition = new Vector2 (0, 0);

		float aim = GetAim(Camera.main.ScreenToWorldPoint (Input.mousePosition));
		if (aim < 0) {
			// Atan2 gives −180 to 180 degrees, and this moves it to 0–360. For example, a mouse
			// straight below gives −90, which becomes 270.
			aim += 360;		
		}

		transform.Rotate (0, 0, aim);

		Vector2 pos = transform.localPosition;
		// The weapon is pushed 0.3 units out from the player along the aim direction.
		pos += new Vector2 (Mathf.Cos (aim * Mathf.Deg2Rad)*0.3f, Mathf.Sin (aim * Mathf.Deg2Rad)*0.3f);
		transform.localPosition = pos;

		Destroy (this.GetComponent<WeaponCatch> ());
	}

	void Update () {
		time += Time.deltaTime;
		if (time > max) {
			Destroy (this.gameObject);
		}
	}

	public float GetAim(Vector2 pos){
		float difX = pos.x - this.transform.position.x;
		float difY = pos.y - this.transform.position.y;

		float rad = Mathf.Atan2 (difY, difX);

		return rad * Mathf.Rad2Deg;
	}

	void OnCollisionEnter2D (Collision2D coll){
		if (coll.transform.tag == "Enemy") {
			GameObject obj = coll.gameObject;
			switch (obj.name) {
			case ("Zombie"):
				obj.GetComponent<Zombie> ().Damage (10);
				if (obj.GetComponent<Zombie> ().IsDie ()) {
					// Trace: the first kill passes chain 1 with no label, and chain becomes 2. The
					// second kill shows "2", passes 2 to Die, and max goes 0.5 → 0.8 → 1.1.
					if(chain >= 2){
						ShowChain();
					}
					max += 0.3f;
					obj.GetComponent<Zombie>().Die(chain);
					chain += 1;
				}
				break;
			case ("Slime"):
				// A slime is only damaged here. It never adds to the chain or the lifetime.
				obj.GetComponent<Slime> ().Damage (10);
				break;
			}
		}
	}

	void ShowChain(){
		GameObject cha = Instantiate (chainObj) as GameObject;
		cha.transform.SetParent(GameObject.Find ("MainCanvas").transform);
		cha.GetComponent<Chain> ().SetText (chain);
	}

}
