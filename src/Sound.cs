/*
 * Plays sound effects and background music through the "SE" and "BGM" child AudioSources.
 * Switching music to noon or night stores the clip and starts a coroutine that fades the current
 * track out, swaps in the new clip and fades back in.
 */
using UnityEngine;
using System.Collections;

public class Sound : MonoBehaviour {

	private AudioSource audioSE;

	private AudioSource audioBGM;

	private AudioClip clipBGM;

	void Start () {
		audioSE = transform.FindChild ("SE").GetComponent<AudioSource> ();
		audioBGM = transform.FindChild ("BGM").GetComponent<AudioSource> ();
	}

	public void PlaySE(AudioClip se){
		// PlayOneShot lets effects overlap without replacing the source's clip.
		audioSE.PlayOneShot (se);
	}

	public void StopSE(){
		audioSE.Stop ();
	}

	public void PlayBGM(AudioClip bgm){
		audioBGM.clip = bgm;
		audioBGM.Play ();
	}

	public void PlayBGM_noon(){
		clipBGM = (AudioClip)Resources.Load ("Sound/BGM/noon");
		// The coroutine reads clipBGM only after the fade-out, so the clip stored last is the one
		// that plays.
		StartCoroutine ("ChangeBGM");
	}

	public void PlayBGM_night(){
		clipBGM = (AudioClip)Resources.Load ("Sound/BGM/night");
		StartCoroutine ("ChangeBGM");
	}


	IEnumerator ChangeBGM(){
		// Each step lowers the volume by 0.05 every 0.1 s, so starting from 1 takes about 2 s. The
		// fade-in takes the same time.
		while(audioBGM.volume > 0){
			audioBGM.volume -= 0.05f;
			yield return new WaitForSeconds(0.1f);
		}
		audioBGM.clip = clipBGM;
		audioBGM.Play();
		while(audioBGM.volume < 1){
			audioBGM.volume += 0.05f;
			yield return new WaitForSeconds(0.1f);
		}

	}


}
