/*
 * Presents the end-of-game panel. Show banks the run's coins, fills in the score and hiscore text,
 * and scales the panel to full size after a one-second delay, then runs the ad check and the
 * caller's callback. When fuel ran out, carrotMessage is shown instead, and after four seconds it
 * fades out as the score texts fade in. Hide scales the panel to zero and likewise invokes its
 * callback.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using ExtensionMethods;

public class GameOver : MonoBehaviour {
	System.Action callback_;
	
	public TextMesh scoreTm;
	public tk2dTextMesh carrotMessage;
	public tk2dTextMesh hiscoreMessage;
	
	
	IEnumerator RefreshScore(){
		scoreTm.text = Manager.Instance.score + " gifts delivered";
		if(Manager.Instance.currentFuel <= 0f){
			Color c = carrotMessage.color;
			c.a = 1f;
			carrotMessage.color = c;
			Color invisible = new Color(1,1,1,0);
			scoreTm.color = invisible;
			hiscoreMessage.color = invisible;
		}
		int hiScore = PlayerPrefs.GetInt("HiScore", 0);
		if(hiScore < Manager.Instance.score){
			hiScore = Manager.Instance.score;
			PlayerPrefs.SetInt("HiScore", hiScore);
		}
		hiscoreMessage.text = "hiscore\n" + hiScore;
		yield return new WaitForSeconds(4f);
		Color carrotColor = carrotMessage.color;
		Color scoreColor = new Color(1,1,1,0);
		// Steps of 0.05 every 0.05 s cross-fade carrotMessage out and the score texts in over
		// about one second.
		while(carrotColor.a > 0f){
			carrotColor.a -= 0.05f;
			scoreColor.a += 0.05f;
			scoreTm.color = scoreColor;
			hiscoreMessage.color = scoreColor;
			carrotMessage.color = carrotColor;
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	void TakeCoins(){
		SaveFile.current.amountOfCoins += Manager.Instance.currentCoins;
	}
	
	public void Show(System.Action callback){
		// Only one pending callback is kept; a later Show or Hide replaces it.
		callback_ = callback;
		gameObject.SetActive(true);
		
		TakeCoins();
		
		StartCoroutine(RefreshScore());
		
		TweenParms parms = new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.EaseInOutSine).Delay(1f).OnComplete(delegate(){ AdCheck(); Complete(); });
		HOTween.To(transform, 0.5f,parms);
	}
	
	public void Hide(System.Action callback){
		callback_ = callback;
		TweenParms parms = new TweenParms().Prop("localScale",new Vector3(0,0,0)).Ease(EaseType.EaseInOutSine).OnComplete(Complete);
		HOTween.To(transform, 0.5f,parms);
	}
	
	void AdCheck(){
		if(!SaveFile.current.noAds){
			Singleton<Manager>.Instance.adTimesDied++;
			// On every third game over without noAds, the counter resets and an interstitial ad is
			// shown if one is available.
			if(Singleton<Manager>.Instance.adTimesDied >= 3){
				Singleton<Manager>.Instance.adTimesDied = 0;
				Singleton<Manager>.Instance.PostDefaultEvent("Show HZInterstitialAd");
				if(HZInterstitialAd.isAvailable("default")){
					HZInterstitialAd.show("default");
				}
			}
		}
	}
	
	void Complete(){
		// Cleared after the call so each callback runs at most once.
		if(callback_ != null){ 
			callback_();
			callback_ = null;
		}
	}
}
