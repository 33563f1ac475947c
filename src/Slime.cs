/*
 * An enemy that walks toward a healthy tree and hurts the player on contact. Start sets its stats,
 * creates an edge marker and picks a target. FixedUpdate steers toward that target on every
 * physics step. Update shows the marker only while the slime is off screen. Damage leads to Die,
 * which gives score and clears the bar of a tree the slime is touching.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Slime : UnitSystem {

	private MainCanvas mainCanvas;

	float walkSpeed;

	private float attackTime;


	/// <summary>
	/// The point ChaseTargetTree steers toward. It is set once in Start, and again whenever
	/// RockOnTargetTree is called.
	/// </summary>
	private Vector2 targetTree;


	private GameObject search;

	/// <summary>
	/// The healthy tree the slime is touching now, or null. Die uses it to remove that tree's bar.
	/// </summary>
	private GameObject touchTree;

	void Start () {
		walkSpeed = 1.0f;
		hp = 15;
		score = 20;
		touchTree = null;

		mainCanvas = GameObject.Find ("MainCanvas").GetComponent<MainCanvas> ();

		// This marker is owned by the slime. Damage destroys it on the killing hit.
		search = (GameObject)Instantiate(Resources.Load("UI/Search"));
		search.transform.SetParent (GameObject.Find ("MainCanvas").transform);

		search.transform.FindChild ("Target").GetComponent<Image> ().sprite =
			GetComponent<SpriteRenderer>().sprite;

		// Format has to run before any SetPos call, because it sets the canvas that SetViewportPos
		// reads.
		search.GetComponent<Search> ().Format ();

		if(!isOutOfScreen(transform.position)){
			search.SetActive(false);
		}


		rigid2D = GetComponent<Rigidbody2D> ();

		RockOnTargetTree ();
	}

	void Update () {
		if (isOutOfScreen (transform.position)) {
			search.SetActive(true);
			search.GetComponent<Search> ().SetPos (transform.position);
		} else {
			search.SetActive (false);
			}
	}

	private bool isOutOfScreen(Vector2 pos){

		Vector2 viewportPos = Camera.main.WorldToViewportPoint (pos);
		if (viewportPos.x < 0.0f || viewportPos.y < 0.0f || viewportPos.x > 1.0f || viewportPos.y > 1.0f) {
			return true;
		}
		return false;
	}

	public void Damage(int value){
		// With hp 15 and hits of 10, the first hit leaves 5 and the second reaches 0 or less, so
		// the slime dies with a chain of 1.
		if (hp - value <= 0) {
			hp = 0;
			Destroy (search.gameObject);
			Die (1);
		} else {
			hp-=value;
			GetComponent<ParticleSystem> ().Play ();
		}
	}

	public void Die(int chain){
		if (touchTree != null) {
			touchTree.GetComponent<TreeSystem>().DestroyBar();	
		}
		mainCanvas.AddScore (score, chain, transform.position);
		Destroy (this.gameObject);
	}

	private void WalkAround (){
		// Random.Range with ints excludes the maximum, so the result is 1–8, one value for each
		// compass direction.
		int walkRand = Random.Range (1, 9);

		Vector2 walk = new Vector2 (0, 0);

		switch (walkRand) {
		case 1:
			walk.x = -walkSpeed;
			walk.y = -walkSpeed;
			break;
		case 2:
			walk.x = 0;
			walk.y = -walkSpeed;
			break;
		case 3:
			walk.x = walkSpeed;
			walk.y = -walkSpeed;
			break;
		case 4:
			walk.x = -walkSpeed;
			walk.y = 0;
			break;
		case 5:
			walk.x = walkSpeed;
			walk.y = 0;
			break;
		case 6:
			walk.x = -walkSpeed;
			walk.y = walkSpeed;
			break;
		case 7:
			walk.x = 0;
			walk.y = walkSpeed;
			break;
		case 8:
			walk.x = walkSpeed;
			walk.y = walkSpeed;
			break;

		}

		// Diagonal components are scaled by sin 45° ≈ 0.707, so a diagonal step moves at walkSpeed
		// rather than about 1.41·walkSpeed.
		if (walk.x != 0 && walk.y != 0) {
			float power = walk.x * Mathf.Sin (45.0f * Mathf.Deg2Rad);
			float power_y = walk.y * Mathf.Sin (45.0f * Mathf.Deg2Rad);
			GetComponent<Animator> ().SetFloat ("Direction_X", power);
			GetComponent<Animator> ().SetFloat ("Direction_Y", power_y);
			rigid2D.velocity = new Vector2 (power, power_y);
		} else {
			GetComponent<Animator> ().SetFloat ("Direction_X", walk.x);
			GetComponent<Animator> ().SetFloat ("Direction_Y", walk.y);
			rigid2D.velocity = walk;
		}

	}

	public void RockOnTargetTree(){
		GameObject forest = GameObject.Find ("Forest");

		List<Vector2> treePos = new List<Vector2> ();

		// Only direct children of "Forest" whose TreeSystem reports normal are candidates.
		foreach (Transform tree in forest.transform) {
			if (tree.GetComponent<TreeSystem>().GetIsNormal()) {
				treePos.Add (tree.position);
			}
		}

		if (treePos.Count == 0) {
			// When no tree qualifies, a fixed point is used as the target.
			targetTree = new Vector2(28,18);		
		} else {
			// The int maximum is exclusive, so the index is always valid for a non-empty list.
			targetTree = treePos [Random.Range (0, treePos.Count)];
		}


	}

	void ChaseTargetTree(){
		float difX = targetTree.x - transform.position.x;
		// The aim point is 0.6 below the tree's position.
		float difY = targetTree.y - transform.position.y - 0.6f;

		float rad = Mathf.Atan2 (difY, difX);

		// Cos and sin of the angle give a unit direction, so the slime always moves at walkSpeed,
		// however far away the tree is.
		Vector2 walk = new Vector2 (walkSpeed*Mathf.Cos(rad), walkSpeed*Mathf.Sin(rad));

		GetComponent<Animator> ().SetFloat ("Direction_X", walk.x);
		GetComponent<Animator> ().SetFloat ("Direction_Y", walk.y);

		rigid2D.velocity = walk;
	}

	void FixedUpdate () {
		ChaseTargetTree();
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.transform.tag == "Player") {
			// Contact deals 10 damage at once. The stay handler then repeats it every second while
			// contact lasts.
			coll.gameObject.GetComponent<Player>().Damage(10);
		}
		// Only an object named "Tree" that is still normal is remembered.
		if (coll.gameObject.name == "Tree" && coll.gameObject.GetComponent<TreeSystem>().GetIsNormal()) {
			touchTree = coll.gameObject;
		}
	}

	void OnCollisionStay2D(Collision2D coll){
		// Counts only while touching the player; a hit or leaving the player resets it.
		if (coll.transform.tag == "Player") {
			attackTime += Time.deltaTime;
			if(attackTime > 1){
				attackTime = 0;
				coll.gameObject.GetComponent<Player>().Damage(10);
			}
		}
	}

	void OnCollisionExit2D(Collision2D coll){
		if (coll.transform.tag == "Player") {
			attackTime = 0;
		}
		// Once off the tree, Die leaves its bar alone.
		if (coll.gameObject == touchTree) {
			touchTree = null;
		}
	}




}
