/*
 * Plays randomly chosen clips on the attached AudioSource with pauseTime seconds between them,
 * exposes itself through a static field, and persists across scene loads.
 */
using UnityEngine;
using System.Collections;

public class Radio : MonoBehaviour {

	public AudioClip[] songs;
	public float pauseTime;

	public static Radio shared;

	private bool looping;

	public void Play () {
		if (!Manager.Instance.soundMuted) {
			audio.mute = false;
			// The loop starts only once; Pause only mutes, so later Play calls just unmute while
			// the loop keeps advancing songs silently.
			if (!looping) {
				StartCoroutine(Loop());
				looping = true;
			}
		}
	}

	IEnumerator Loop() {
		while (true) {
			audio.clip = NextSong();
			audio.Play();
			yield return new WaitForSeconds(audio.clip.length + pauseTime);
		}
	}

	public void Pause() {
		audio.mute = true;
	}

	AudioClip NextSong() {
		int randInd = Random.Range(0, songs.Length);
		AudioClip nextSong = songs [randInd];

		AudioClip curSong = audio.clip;

		// Avoids repeating the current clip by taking a neighbouring index instead; a list with a
		// single song repeats it.
		if (curSong == nextSong) {
			if (randInd + 1 < songs.Length) {
				nextSong = songs [randInd + 1];
			} else if (randInd > 0) {
				nextSong = songs [randInd - 1];
			}
		}
		
		return nextSong;
	}

	void Awake() {
		shared = this;
	}

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
