using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using ChartboostSDK;
using OpenKit;
using Facebook;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Main : MonoBehaviour
{
    public GameObject loading;
    public GameObject moreGamesButton;
    public GameObject radio;
    public GameObject storeEvents;
    public GameObject coreEvents;
    public GameObject chartboost;

    public Shop shop;
    public TextMesh coinMesh;

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    IEnumerator PurseCheck()
    {
        while (true)
        {
            int coinMeshInt = int.Parse(coinMesh.text);

            if (coinMeshInt > SaveFile.current.amountOfCoins)
            {
                coinMeshInt--;
                coinMesh.text = coinMeshInt + string.Empty;
            }
            else if(coinMeshInt < SaveFile.current.amountOfCoins)
            {
                coinMeshInt++;
                coinMesh.text = coinMeshInt + string.Empty;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    void OnDisable()
    {
        Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
        Chartboost.didDismissMoreApps -= didDismissMoreApps;
        Chartboost.didCloseMoreApps -= didCloseMoreApps;
    }

    void OnEnable()
    {
        StartCoroutine (CheckMoreGames ());

        Chartboost.didDisplayMoreApps += didDisplayMoreApps;
        Chartboost.didDismissMoreApps += didDismissMoreApps;
        Chartboost.didCloseMoreApps += didCloseMoreApps;
    }

    void Awake()
    {
        if(!Singleton<Manager>.Instance.inited)
        {
            GameObject o = Instantiate(chartboost) as GameObject;
            o.name = chartboost.name;
            o = Instantiate(coreEvents) as GameObject;
            o.name = coreEvents.name;
            o = Instantiate(storeEvents) as GameObject;
            o.name = storeEvents.name;
        }
    }

	// Use this for initialization
	void Start () {
        if (!Singleton<Manager>.Instance.inited)
        {
            Singleton<Responsive>.Instance.Init();
            Instantiate(radio);

            FB.Init(Singleton<Manager>.Instance.SetInit, OnHideUnity, null);
            HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
            HZIncentivizedAd.fetch("default");

            Chartboost.cacheMoreApps(CBLocation.Default);

            Singleton<Manager>.Instance.inited = true;

            try
            {
                Soomla.Store.SoomlaStore.Initialize(new Soomla.Store.BunnyStore.BunnyStoreItems());
            }
            catch(System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        shop.transform.localPosition = new Vector3(0, 0, -1.1f);
        shop.transform.localScale = new Vector3(0, 1, 1);
        shop.gameObject.SetActive(false);

        Application.targetFrameRate = 60;

        coinMesh.text = string.Empty + SaveFile.current.amountOfCoins;

        StartCoroutine(PurseCheck());

        CheckIntro();
	}

    void didDisplayMoreApps(CBLocation loc)
    {
        loading.SetActive (false);
    }

    void didDismissMoreApps(CBLocation location)
    {
        loading.SetActive (false);
    }

    void didCloseMoreApps(CBLocation location)
    {
        loading.SetActive (false);
    }
    
    void MoreGames()
    {
        if (Chartboost.hasMoreApps (CBLocation.Default)) {
            Singleton<Manager>.Instance.PostDefaultEvent("Showing more games");

            Chartboost.showMoreApps (CBLocation.Default);
        }
        else
        {
            Singleton<Manager>.Instance.PostDefaultEvent("Wanted to show more games but doesnt have more games :(");
        }
    }

    void ShowShop()
    {
        shop.Show();
    }

    void CheckIntro()
    {
        if(PlayerPrefs.GetInt("Intro_Done", 0) == 0)
        {
            PlayerPrefs.SetInt("Intro_Done", 1);
            Application.LoadLevel("Intro");
        }
    }

    void JalmeZo()
    {
        Application.OpenURL("https://studio.example");
    }

    void ScoreKaart()
    {
        OKManager.ShowLeaderboard(56);
    }

    void StartIntro()
    {
        Manager.LoadLevel("Intro");
    }

    public void SelectCity()
    {
        Manager.LoadLevel("CityPicker");
    }

    void PlayClick()
    {
        Manager.LoadLevel("Game");
    }

    IEnumerator CheckMoreGames()
    {
        while (true)
        {
            bool hasMoreApps = Chartboost.hasMoreApps(CBLocation.Default);
            moreGamesButton.SetActive(hasMoreApps);
            yield return new WaitForSeconds(1);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}
