/*
 * Drives the instant-replay button. The button is enabled only when an incentivized ad is
 * available and replay is not blocked; when disabled, the sprite and icon are dimmed and the
 * collider is turned off. InstantReplayVideo shows the ad, or goes straight to the reward when
 * noAds is set. Completing the ad blocks further replays and hides the game-over screen. The scene
 * then reloads with this run's coins taken back and fuel raised to at least
 * Houses.maxFuelYouCouldHave.
 */
using UnityEngine;

public class InstantReplay : MonoBehaviour {
    public GameObject hand;
    public GameObject videoSpotlightFocus;
    public GameOver gameOver;
    public Bunny bunny;
    public Sleigh sleigh;
    public Color  disabledColor;
    public Color disabledIconColor;
    public tk2dSprite icon;
    public Houses houses;
    
    private bool  inited = false;
    private bool  enabled_ = false;
    
    private Color originalColor;
    private Color originalIconColor;
    private tk2dSlicedSprite sprite;
    private Manager manager;
    
	public void Start () {
        manager = Singleton<Manager>.Instance;
	}
	
	public void RefreshEnabled () {
        bool enabled = HZIncentivizedAd.isAvailable("default");
        if (Singleton<Manager>.Instance.blockInstantReplay)
        {
            enabled = false;
        }
		SetEnabled(enabled);
	}
	
	public void RefreshSpotlight () {
        bool show = false;
        if (enabled_)
        {
            // The balloon flag is set on the first check while enabled, so the spotlight shows at
            // most once per saved preferences.
            show = PlayerPrefs.GetInt("instantreplay_balloon_shown", 0) == 0;
            PlayerPrefs.SetInt("instantreplay_balloon_shown", 1);
        }
        		
		if (show)			
        {			
            videoSpotlightFocus.GetComponent<SpotlightFocus>().Fade(true);
        }
	}

    private void SetEnabled (bool enabled) {
		// The original colours are captured on the first call, before any dimming, so enabling can
		// restore them later.
		if (!inited) {
			sprite = GetComponent<tk2dSlicedSprite>();	
			originalColor = sprite.color;
			originalIconColor = icon.color;
			inited = true;
		}
        enabled_ = enabled;
        if (enabled)
        {
            sprite.color = originalColor;
            sprite.GetComponent<BoxCollider>().enabled = true;
            icon.color = originalIconColor;
        } 
        else
        {
            icon.color = disabledIconColor;
            sprite.color = disabledColor;
            sprite.GetComponent<BoxCollider>().enabled = false;            
        }
    }

    void InstantReplayAnimationComplete()
    {
        manager.gameStatus = GameStatus.Intro;
        // Coins earned in this run are taken back out of the saved total.
        SaveFile.current.amountOfCoins -= manager.currentCoins;
        bunny.ResetPos();
        sleigh.ResetPos();
        manager.blockReset = true;
        Application.LoadLevel(Application.loadedLevel);
        manager.currentFuel = Mathf.Max(manager.currentFuel, Houses.sharedHouses.maxFuelYouCouldHave);
        manager.fuelYouCouldHave = manager.currentFuel;
        hand.SetActive(true);
    }

    void AdViewFinished()
    {
        Singleton<Manager>.Instance.blockInstantReplay = true;
        gameOver.Hide(delegate()
        {
            InstantReplayAnimationComplete();
        });
    }
    
    void InstantReplayVideo()
    { 
        if (SaveFile.current.noAds)
        {
            AdViewFinished();    
            return;
        }
        // Volume is captured before the ad. The listener mutes audio and sets time scale 0 on
        // show, and restores both on hide or failed.
        float origVolume = AudioListener.volume;
        Singleton<Manager>.Instance.PostDefaultEvent("Doing instant replay");
        HZIncentivizedAd.fetch("default");
        HZIncentivizedAd.AdDisplayListener listener = 
                    delegate(string adState, string adTag)
                    {
                        Singleton<Manager>.Instance.PostDefaultEvent("Instant Replay State " + adState);
                        if (adState.Equals("show")) {
                            Time.timeScale = 0;
                            AudioListener.volume = 0;
                 
                        }
                        if (adState.Equals("hide"))
                        {
                            Time.timeScale = 1;
                            AudioListener.volume = origVolume;
                        }
                        if (adState.Equals("failed"))
                        { 
                            Time.timeScale = 1;
                            AudioListener.volume = origVolume;
                        }
                        if (adState.Equals("incentivized_result_complete"))
                        { 
                            AdViewFinished();
                        }
                    };

        HZIncentivizedAd.setDisplayListener(listener);

        if(HZIncentivizedAd.isAvailable("default"))
        {
            HZIncentivizedAd.show("default");
        }    
    }
}
