/*
 * Shows queued messages one at a time. DeQueue spawns a message and clears canDequeue, and the
 * spawned Sentence sets it back through SetTrueCanDequeue when it scrolls away. Update keeps
 * trying each frame, so EnQueue alone is enough to get a message shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


public class SentenceSystem : MonoBehaviour {

	private Queue<string> sentence;
	private GameObject sentenceObj;

	private bool canDequeue;

	private Sound sound;

	void Start () {

		sound = GameObject.Find ("Sound").GetComponent<Sound>();

		sentence = new Queue<string> ();
		sentenceObj = (GameObject) Resources.Load ("UI/Sentence");

		canDequeue = true;
	}

	void Update () {
	

		if(canDequeue){
			DeQueue ();
		}

	}

	public void EnQueue(string str){
		sentence.Enqueue (str);
	}

	public void DeQueue(){
		if (!canDequeue) {
			return;		
		}

		// With an empty queue the flag stays true, so a message added later is shown on the next
		// frame.
		if (sentence.Count == 0) {
			return;		
		}
		// Clearing the flag before spawning keeps a second message from appearing until the
		// current one calls back.
		canDequeue = false;
		GameObject ui = Instantiate (sentenceObj) as GameObject;

		ui.transform.SetParent(GameObject.Find("MainCanvas/SentenceBG").transform);

		ui.GetComponent<Text> ().text = sentence.Dequeue ();

		sound.PlaySE (((AudioClip)Resources.Load ("Sound/SE/warning")));

	}

	public void SetTrueCanDequeue(){
		canDequeue = true;
	}
		
}
