/*
 * Holds game-wide state reached through Manager.Instance and provides static helpers used across
 * the game. On Awake it gives the device a random 32-character code that is kept between launches,
 * and each run a fresh session key, both built by RandomString. The two power-up activation
 * methods each keep at most one spawned instance, destroying the previous one before parenting a
 * new copy of the prefab under a root found by name. PostDefaultEvent attaches
 * getDefaultSegmentation's device and coin values to the analytics events it sends through
 * Countly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System;
using System.IO;
using System.Security.Cryptography;

public enum GameStatus { Intro, Playing, GameOver }

public class Manager : Singleton<Manager> {

	public int houseScenes = 3;
	public int horseWidth = 49;
	public string FBPermissions = string.Empty;
	public const bool debug = false;


	public SaveFile currentSaveFile;

	public ShopItem shopCurrentItem;
	public ShopPowerUp powerUpCurrentItem;

	public GameObject currentPowerup;
	public GameObject currentPowerupInHouse;
	public GameObject powerUpPrefab;

	public float currentFuel = 0f;
	public float fuelYouCouldHave = 100;
	
	public bool inited = false;
	public bool ads;
	
	public bool blockReset = false;
	public bool soundMuted = false;
	public bool cityPickerAsOverlay = false;
	public bool blockInstantReplay = false;
	public bool shouldBlockGameControls;

	public int currentLevel;
	public int carrots;
	public int score;
	public int currentCoins;
	public int adTimesDied = 0;
	
	public string currentHouseSceneName;
	
	public string deviceCode;
	
	public GameStatus gameStatus;

	public bool isDoingFirstTimeInstructions = false;
	
	public GameObject mainGameRoot;
	public string sessionKey;


	public bool shouldShowSchoorsteenInstructies;

	#region Ads Code
	
	private int amountOfAds = 0;
	private int lastTimeAdShown = 0;
	
	#endregion
	
	
	
	protected Manager() {
	}

	public void SetInit() {
	}
	
	
	
	/// <summary>
	/// Gets a randomized string with the specified length.
	/// </summary>
	public static string RandomString(int max) {
		// The alphabet is 62 characters: 10 digits, 26 upper-case and 26 lower-case letters.
		string b = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string valid = "0123456789" + b + b.ToLower();
		char[] chars = new char[max];
		using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider()) {
			byte[] data = new byte[4];
			// Each character takes four fresh bytes from the cryptographic generator, read as an
			// unsigned 32-bit number and reduced modulo 62 to an index; a value of 70 picks index
			// 8, the digit '8'. A max of 0 returns an empty string.
			for (int i = 0; i < max; i++) {
				rng.GetBytes(data);
				chars[i] = valid[(int)(BitConverter.ToUInt32(data, 0) % (uint)valid.Length)];
			}
		}
		return new string(chars);
	}
	

	/// <summary>
	/// Gets the bounds of a group.
	/// </summary>
	public static Bounds GroupBounds(Transform ob) {
		// The result starts from ob's own renderer bounds, so ob must have a renderer; foreach
		// over a Transform visits only direct children, so grandchildren are not encapsulated.
		Bounds bounds = ob.renderer.bounds;

		foreach(Transform child in ob) {
			if (child.renderer != null) {
				bounds.Encapsulate(child.renderer.bounds);
			}
		}
		return bounds;
	}



	void Awake() {


		// True when the preference is missing or stored as 0, so only a stored nonzero value turns
		// it off.
		shouldShowSchoorsteenInstructies = PlayerPrefs.GetInt("shouldShowSchoorsteenInstructies",0) == 0;


		// The device code is generated once and kept in PlayerPrefs, so it stays the same across
		// launches, while the session key below is regenerated on every Awake.
		deviceCode = PlayerPrefs.GetString("deviceCode",string.Empty);
		if (deviceCode == string.Empty) {
			deviceCode = RandomString(32);
			PlayerPrefs.SetString("deviceCode",deviceCode);
		}

		sessionKey = RandomString(32);
	}
	
	
	
	static public int CarrotCountForHouseName(string houseName,int level) {
		try {
			// Resources.Load returns null for an unknown name, which makes the next line throw;
			// that error and any XML error fall into the catch and give 0.
			TextAsset levelFile = Resources.Load (houseName) as TextAsset;
			Stream stream = new MemoryStream (levelFile.bytes);
			XmlSerializer serializer = new XmlSerializer (typeof(BunnyHopSintInHouseLevel));
			BunnyHopSintInHouseLevel houseLevel = serializer.Deserialize (stream) as BunnyHopSintInHouseLevel;
			stream.Close ();
			
			
			// Levels past the end of the list reuse its last entry: with three counts, level 5
			// reads index 2. A negative level or an empty list throws and also returns 0.
			return houseLevel.carrotCountForLevel[Mathf.Min(level,houseLevel.carrotCountForLevel.Count-1)];
		} catch (Exception e) {
			Debug.LogError(e);
		}

		return 0;
	}

	public void ActivatePowerUpInHouse(GameObject powerUp) {

		
		// The root is looked up by name on every call, unlike mainGameRoot in ActivatePowerUp,
		// which is cached after the first lookup.
		GameObject iHR = GameObject.Find ("In House Root");
		// Only one in-house power-up exists at a time: the previous instance is destroyed before
		// the new one is spawned.
		if (currentPowerupInHouse != null) {
			GameObject.Destroy(currentPowerupInHouse);
			currentPowerupInHouse = null;
		}
		
		
		
		// powerUpPrefab records the last activated prefab on both the in-house and the main-game
		// path.
		powerUpPrefab = powerUp;
		
		currentPowerupInHouse = GameObject.Instantiate (powerUp) as GameObject;
		currentPowerupInHouse.transform.parent = iHR.transform;
		
	}

	public void ActivatePowerUp(GameObject powerUp) {
	
		
		// A root destroyed by a scene change compares equal to null under Unity's overloaded
		// equality, so it is looked up again.
		if (mainGameRoot == null) {
			mainGameRoot = GameObject.Find ("Main Game Root");
		}
		
		if (currentPowerup != null) {
			GameObject.Destroy(currentPowerup);
			currentPowerup = null;
		}
		
		powerUpPrefab = powerUp;
		
		currentPowerup = GameObject.Instantiate (powerUp) as GameObject;
		currentPowerup.transform.parent = mainGameRoot.transform;
		
	}
	
	public static void LoadLevel(string sceneName) {
		AutoFade.LoadLevel (sceneName, 0.5f, 0.5f, Color.black);
	}





	
	public static System.Collections.IEnumerator Rotate (GameObject go, float speed) {
		// Only z accumulates, at speed degrees per second from the current rotation, so x and y
		// stay fixed.
		Vector3 angles = go.transform.rotation.eulerAngles;

		// The loop ends once the object is destroyed or its scale is exactly zero, so a shrink to
		// zero stops the spin.
		while(go != null && go.transform.localScale != Vector3.zero) {
			
			angles.z += speed * Time.deltaTime;	
			go.transform.rotation = Quaternion.Euler(angles);
			
			yield return new WaitForEndOfFrame();
		}
		
	}


	public bool NoInternet() {
		return (Application.internetReachability == NetworkReachability.NotReachable);
	}
	

	public Dictionary<string,string> getDefaultSegmentation() {
	
		Dictionary<string,string> segment = new Dictionary<string, string>();
		
		// All values are strings; numbers become text by concatenation, so a 1024 by 768 screen
		// gives "1024x768".
		segment.Add("Logged in with Facebook",FB.IsLoggedIn ? "Yes" : "No");
		segment.Add("Screen resolution",Screen.width+"x"+Screen.height);
		segment.Add("Has working internet",Manager.Instance.NoInternet() ?  "No" : "Yes");
		segment.Add("Display DPI",Screen.dpi+string.Empty);
		segment.Add("Coins",currentCoins+string.Empty);
		return segment;
	}


	public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results,  float distance, int mask, float duration, Color color) {
		// Returns how many hits Physics2D wrote into results, which must be allocated by the
		// caller.
		return Physics2D.BoxCastNonAlloc(origin,size,angle,direction,results,distance,mask);
	}
	
	/// <summary>
	///  Draws a box in the scene window (This is a debugging thing, so -.-)
	/// </summary>
	public static void DrawBox(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layer_mask, float duration) {
		DrawBox (origin, size, direction, distance, layer_mask, duration, Color.blue);
	}
	
	public static void DrawBox(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layer_mask, float duration, Color color) {
		// Half extents: a size of (2, 4) puts the corners 1 left and right and 2 up and down from
		// the centre.
		float x = size.x / 2;
		float y = size.y / 2;
		
		Vector2 originTopLeft = new Vector2(origin.x-x, origin.y+y);
		Vector2 originTopRight = new Vector2(origin.x+x, origin.y+y);
		Vector2 originBotLeft = new Vector2(origin.x-x, origin.y-y);
		Vector2 originBotRight = new Vector2(origin.x+x, origin.y-y);
		
		
		// The end box is the start box moved by distance along direction; direction is used as
		// given, so its length also scales the offset.
		var end = origin + distance * direction;
		
		Vector2 endTopLeft = new Vector2(end.x-x, end.y+y);
		Vector2 endTopRight = new Vector2(end.x+x, end.y+y);
		Vector2 endBotLeft = new Vector2(end.x-x, end.y-y);
		Vector2 endBotRight = new Vector2(end.x+x, end.y-y);


		// Twelve lines in all: the four edges of the start box, the four of the end box, then four
		// lines joining matching corners to outline the swept area.
		Debug.DrawLine(originTopLeft, originTopRight, color, duration);
		Debug.DrawLine(originTopRight, originBotRight, color, duration);
		Debug.DrawLine(originBotRight, originBotLeft, color, duration);
		Debug.DrawLine(originBotLeft, originTopLeft, color, duration);
		
		Debug.DrawLine(endTopLeft, endTopRight, color, duration);
		Debug.DrawLine(endTopRight, endBotRight, color, duration);
		Debug.DrawLine(endBotRight, endBotLeft, color, duration);
		Debug.DrawLine(endBotLeft, endTopLeft, color, duration);
		
		Debug.DrawLine(originTopLeft, endTopLeft, color, duration);
		Debug.DrawLine(originTopRight, endTopRight, color, duration);
		Debug.DrawLine(originBotLeft, endBotLeft, color, duration);
		Debug.DrawLine(originBotRight, endBotRight, color, duration);
		
		
		
		
		
	}


	public void PostDefaultEvent(string key) {
		
		
		CountlyEvent evt = new CountlyEvent ();
		evt.Key = key;
		evt.Count = 1;
		// Segmentation is built anew for each event, so it reflects the login, connectivity and
		// coin values at that moment.
		evt.Segmentation = Manager.Instance.getDefaultSegmentation();
		Countly.Instance.PostEvent (evt);
		
	}

	public void SetMute(bool mute_) {
		// Only a change of state touches the radio, so repeated calls with the same value neither
		// pause nor restart playback.
		if (mute_ != soundMuted) {
			soundMuted = mute_;
			if (mute_) {
				Radio.shared.Pause();
			} else {
				Radio.shared.Play();
			}
		}
	}



	/// <summary>
	/// Wraps the words of the input into lines of around lineLength characters.
	/// </summary>

	public static string ResolveTextSize(string input, int lineLength) {
		string[] words = input.Split(' ');
		string final = string.Empty;
		string curLine = string.Empty;

		foreach(string word in words) {
			// curLine starts empty, so the first line begins with a space; the final Substring
			// removes that leading character.
			string plusLine = curLine + " " + word;

			// With lineLength 5 and "aa bb cc": " aa" fits; " aa bb" is 6, so " aa" is flushed and
			// "bb" starts a new line; "bb cc" is 5 and fits, giving "aa", a newline, then "bb cc".
			if (plusLine.Length > lineLength) {
				final = final + curLine + "\n";
				curLine = word;
			}
			else {
				curLine = plusLine;
			}

		}
		final += curLine;
		// An empty input returns an empty string.
		return final.Substring(1,final.Length-1);
	}

	public static GameObject FindInChildren(GameObject go, string name) {
		// GetComponentsInChildren includes go itself and skips inactive objects by default; First
		// throws InvalidOperationException if no name matches.
		IEnumerable<Transform> q = go.GetComponentsInChildren<Transform>().Where(x => x.gameObject.name == name);
		IEnumerable<GameObject> q2 = q.Select(x => x.gameObject);
		
		return q2.First();	
	}


	public static Rect GUIRectWithObject(GameObject go, Camera camera) {
		if(camera == null){
			camera = Camera.main;
		}

		// All eight corners of the world bounds are projected, because under perspective any of
		// them can be the extreme point on screen.
		Vector3 center = go.renderer.bounds.center;
		Vector3 extents = go.renderer.bounds.extents;
		Vector2[] extentPoints = new Vector2[8]
		{
			camera.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y-extents.y, center.z-extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y-extents.y, center.z-extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y-extents.y, center.z+extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y-extents.y, center.z+extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y+extents.y, center.z-extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y+extents.y, center.z-extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x-extents.x, center.y+extents.y, center.z+extents.z)),
			camera.WorldToScreenPoint(new Vector3(center.x+extents.x, center.y+extents.y, center.z+extents.z))
		};
		
		Vector2 min = extentPoints[0];
		Vector2 max = extentPoints[0];
		
		foreach(Vector2 v in extentPoints){
			min = Vector2.Min(min, v);
			max = Vector2.Max(max, v);
		}
		// Screen space measures y up from the bottom and GUI space measures y down from the top,
		// so the top edge is Screen.height - max.y; with height 800, min.y 100 and max.y 300 the
		// rect starts at y 500 and is 200 tall.
		return new Rect (min.x, Screen.height - (min.y + (max.y - min.y)), max.x - min.x, max.y - min.y);
	}
}
