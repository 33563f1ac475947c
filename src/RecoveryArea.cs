/*
 * A zone that heals the player while they stand in it. Entering starts a coroutine that restores 1
 * health every 0.5 seconds, and leaving stops it. SetNoRecover switches the zone off for good by
 * stopping its particles, audio and healing.
 */
using UnityEngine;
using System.Collections;

public class RecoveryArea : MonoBehaviour {

	private bool isIntoArea;
	private Player player;
	/// <summary>
	/// Once SetNoRecover has cleared this flag, the enter and exit handlers no longer start or stop
	/// the coroutine.
	/// </summary>
	private bool canRecover = true;

	void Start () {
		player = GameObject.Find ("Player").GetComponent<Player> ();
	}


	private void OnTriggerEnter2D(Collider2D coll){
		if (coll.gameObject.tag == "Player") {
			isIntoArea = true;
			if (canRecover){
				// Starting the coroutine by name lets StopCoroutine("Recover") in the exit handler
				// and in SetNoRecover stop it.
				StartCoroutine("Recover");
			}
		}
	}

	private void OnTriggerExit2D(Collider2D coll){
		if (coll.gameObject.tag == "Player" && isIntoArea) {
			isIntoArea = false;
			if (canRecover){
			StopCoroutine("Recover");
			}
		}
	}

	IEnumerator Recover(){
		while (true) {
			// The wait comes first, so the first heal lands 0.5 s after entering. Leaving sooner
			// gives no heal.
			yield return new WaitForSeconds (0.5f);
			player.Recover (1);
		}
	}

	public void SetNoRecover(){
		if (!canRecover) {
			return;
		}
		canRecover = false;
		GetComponent<ParticleSystem>().Stop ();
		GetComponent<AudioSource> ().Stop ();
		StopCoroutine ("Recover");
	}

	public bool GetIsIntoArea(){
		return isIntoArea;
	}
}
