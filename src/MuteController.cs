/*
 * Keeps the mute button's sprite in step with Manager's mute state and stores that state in
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class MuteController : MonoBehaviour {
	
	tk2dSprite sprite;

	public int mutedSpriteID;
	public int unmutedSpriteID;

	// Use this for initialization
	IEnumerator Start () {
		// Start waits frame by frame until Radio.shared exists, because SetMute and Play both call
		// into it.
		while(Radio.shared == null) {
			yield return new WaitForEndOfFrame();
		}
		sprite = GetComponent("tk2dSprite") as tk2dSprite;
		Manager.Instance.SetMute(PlayerPrefs.GetInt("GameIsMuted",0) == 1);
		Radio.shared.Play();
		RefreshMute();
	}

	void RefreshMute() {
		if (Manager.Instance.soundMuted) {
			sprite.spriteId = (mutedSpriteID);
		} else {
			sprite.spriteId = (unmutedSpriteID);
		}
	}

	void MuteClick() {
		Manager.Instance.SetMute(!Manager.Instance.soundMuted);
		RefreshMute();
		PlayerPrefs.SetInt("GameIsMuted",Manager.Instance.soundMuted?1:0);
	
	}
}
