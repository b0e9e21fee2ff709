/*
 * Runs the in-game session. On start it shows a one-time instruction message, and a coroutine
 * raises the level each time the bunny travels a set distance during play. Update reacts to
 * game-status changes: on GameOver it resets the bunny's speed and sprite, restores normal time
 * scale, stores a new hiscore, and shows the game-over panel. Sharing uses the Facebook SDK,
 * logging in first when needed, then posting a feed message and the score. Escape returns to the
 * menu, but only once reset reports it is done.
 */
using System.Collections;
using Facebook;
using UnityEngine;
using System.Collections.Generic;
using ExtensionMethods;
using OpenKit;

public class Game : MonoBehaviour {
	Manager manager;
	public GameOver gameOver;
	public Reset reset;
	
	private GameStatus oldStatus;
	public bool newHiscore = false;
	
	public tk2dSprite bunny;
	public tk2dSprite horse;
	
	void ScoreKaart() {
		OKManager.ShowLeaderboard(56);
	}
	
	public Houses houses;
	
	void Start () {
		Responsive.Instance.Init();
		
		manager = Manager.Instance;
		
		StartCoroutine(FirstTimeInstructionsCheck());
	}
		
	public SpotlightFocus schoorsteenInstructions;
	public GameObject hand;
		
	IEnumerator FirstTimeInstructionsCheck(){
		// Shown once per save after any fade ends; while the flag is set, GameIntro refuses to
		// start the game until the conversation closes.
		if(SaveFile.current.firstTime){
			manager.isDoingFirstTimeInstructions = true;
			
			while(AutoFade.Fading){
				yield return new WaitForEndOfFrame();
			}
			
			Conversationalist.Instance.Talk("Elf: Keep flying low so Santa Claus can drop the gifts! You can find elf dust higher up in the sky!", delegate(ConversationalistStatus status) {
				 if(status == ConversationalistStatus.Closed){
					manager.isDoingFirstTimeInstructions = false;
					SaveFile.current.firstTime = false;
				 }
			});
		
		}
	}
	
	void Retry () {
		Manager.LoadLevel("Game");
	}
	
	void Back () {
		Manager.LoadLevel("Menu");
	}
		
	void FBFeedComplete(FBResult result){
	}
		
	string BestNickName(){
		// A random nickname is generated on every call but is used only when no NickName is
		// stored.
		return PlayerPrefs.GetString("NickName", GenerateNickName());
	}
	
	public float maxLevelUpDistance;
	public float levelProbeDistance;
	
	public BoomScore boomScore;
	public AudioSource levelupSound;
	
	public InstantReplay instantReplay;
	
	public Vector3 lastLevelProbe;
	
	IEnumerator LevelCheck(){
		while(true){
			if(manager.gameStatus == GameStatus.Playing){
				// Each level starts a fresh probe at the bunny's current x. The inner loop polls
				// ten times a second until the bunny has moved maxLevelUpDistance to the right;
				// with a distance of 50, that is from x 10 to x 60.
				lastLevelProbe = bunny.transform.position;
				levelProbeDistance = bunny.transform.position.x - lastLevelProbe.x;
				while(levelProbeDistance < maxLevelUpDistance){
					levelProbeDistance = bunny.transform.position.x - lastLevelProbe.x;
					yield return new WaitForSeconds(0.1f);
				}
				manager.currentLevel += 1;
				
				// currentLevel counts from zero, so the shown number is one higher.
				boomScore.AnimateText("Level " + (manager.currentLevel + 1) + "!");
				levelupSound.ManagedPlay();
			}
			

			yield return new WaitForEndOfFrame();
		}
	}
	
	public static string GenerateNickName(){
		// Picks one word from each list; Split uses the first character of the string as its
		// separator.
		string[] a = "muziek,kook,zwarte,kado,hulp".Split(","[0]);
		string[] b =  "pepernoot,sint,piet,paard,schoen,marsepein".Split(","[0]);
		
		string rA = a[Random.Range(0,a.Length)];
		string rB = b[Random.Range(0,b.Length)];
		
		return rA + " " + rB;
	}
		
	void Share () {
		FacebookInitComplete();
	}
	
	void ShareNow(){
		string message = "I helped Santa to bring ";
		message += manager.score;
		message += " gifts!";
		if(newHiscore){
			message = "New Hiscore " + message;
		}
		FB.Feed(string.Empty, "https://apps.facebook.com/bunnysanta/", "Merry XMAS!", "Play Bunny & Santa", message, "http://images.example/icon.png", string.Empty, string.Empty, string.Empty, string.Empty, null, FBFeedComplete);
	}
		
	void FacebookDidPostScore(FBResult result){
	}
	
	void PostFBScore(){
		// Posting is skipped when not logged in; after a login started by sharing,
		// FacebookDidLogin calls this again.
		if(FB.IsLoggedIn){
			var parameters = new Dictionary<string,string>() {
				{ "score", manager.score.ToString() }
			};
			FB.API("/me/scores", HttpMethod.POST, FacebookDidPostScore, parameters);
		}
	}
	
	void FacebookDidLogin(FBResult result){
		if(FB.IsLoggedIn){
			ShareNow();
			PostFBScore();
		}
	}
		
	void FacebookInitComplete(){
		if(FB.IsLoggedIn){
			ShareNow();
		} else {
			FB.Login(Manager.Instance.FBPermissions, FacebookDidLogin);			
		}	
	}	
			
	/// <summary>
	/// Draws a box cast as debug lines: the start box, the box moved distance along direction, and
	/// four lines joining their matching corners.
	/// </summary>
	public static void DrawBox(Vector2 origin, Vector2 size, Vector2 direction, float distance, int layer_mask)	{
		float halfWidth = size.x*0.5f;
		float halfHeight = size.y*0.5f;
		
		Vector2 up_left = new Vector2(origin.x-halfWidth,origin.y+halfHeight );
		Vector2 up_right =new Vector2(origin.x+halfWidth,origin.y+halfHeight );
		Vector2 down_left =new Vector2(origin.x-halfWidth,origin.y-halfHeight );
		Vector2 down_right =new Vector2(origin.x+halfWidth,origin.y-halfHeight );
			
		Vector2 new_origin = origin + distance*direction;
		
		Vector2 new_up_left =new Vector2(new_origin.x-halfWidth,new_origin.y+halfHeight );
		Vector2 new_up_right =new Vector2(new_origin.x+halfWidth,new_origin.y+halfHeight );
		Vector2 new_down_left =new Vector2(new_origin.x-halfWidth,new_origin.y-halfHeight );
		Vector2 new_down_right =new Vector2(new_origin.x+halfWidth,new_origin.y-halfHeight );
			
			
		Color colour = Color.blue;
			
		Debug.DrawLine(up_left,up_right,colour);
		Debug.DrawLine(up_right,down_right,colour);
		Debug.DrawLine(down_right,down_left,colour);
		Debug.DrawLine(down_left,up_left,colour);		
					
		Debug.DrawLine(new_up_left,new_up_right,colour);
		Debug.DrawLine(new_up_right,new_down_right,colour);
		Debug.DrawLine(new_down_right,new_down_left,colour);
		Debug.DrawLine(new_down_left,new_up_left,colour);
		
		Debug.DrawLine(up_left,new_up_left,colour);
		Debug.DrawLine(up_right,new_up_right,colour);
		Debug.DrawLine(down_left,new_down_left,colour);
		Debug.DrawLine(down_right,new_down_right,colour);
	}
	
	void OnEnable () {
		manager = Manager.Instance;
		StartCoroutine(LevelCheck());
	}
	
	void Update () {
		// Nothing here runs until reset is done, Escape handling included.
		if(!reset.done){ return; }
		if(Input.GetKeyDown(KeyCode.Escape)){
			Back();
			return;
		}
		
		// Acts only when the status changes, so each case runs once per transition.
		if(oldStatus != manager.gameStatus){	
			oldStatus = manager.gameStatus;
			
			switch(oldStatus){
			case GameStatus.Playing:				
				bunny.spriteId = 0;
				break;
			case GameStatus.GameOver:
				Bunny bp = bunny.GetComponent<Bunny>();
				bp.speedStatus = SpeedStatus.Nothing;
				Time.timeScale = 1f;
				bunny.spriteId = 12;
				
				// The comparison uses the "score" key; GameOver tracks its own "HiScore" key
				// separately.
				int hiscore = PlayerPrefs.GetInt("score",0);
				newHiscore = hiscore < manager.score;
				if(newHiscore){
					PlayerPrefs.SetInt("score", manager.score);
					PostFBScore();
				}
				
				instantReplay.RefreshEnabled();
				
				// The replay spotlight refreshes only after the panel's show tween and ad check
				// complete.
				gameOver.Show(delegate{
					instantReplay.RefreshSpotlight();
				});
				
				break;
			}
		}
	}
}
