/*
 * Shows the pre-game screen, and StartGame begins play, activating and consuming the selected
 * power-up. Once status becomes Playing, the screen deactivates itself.
 */
using ExtensionMethods;
using UnityEngine;

public class GameIntro : MonoBehaviour {	
	public PowerUpInventory inventory;
			
	Manager manager;
		
	void Start () {
		manager = Manager.Instance;
		
		if(manager.mainGameRoot == null){
			manager.mainGameRoot = GameObject.Find("Main Game Root");
		}
	}

	void StartGame(){
		// Allowed blocks a start after game over, during first-time instructions, and while game
		// controls are blocked.
		if(!Allowed()) { return; }
		manager.gameStatus = GameStatus.Playing;
		
		if(inventory.currentPowerUp != null){
			Manager.Instance.ActivatePowerUp(inventory.currentPowerUp);
			inventory.currentPowerUp = null;
			// The saved count drops by one per use, looked up by the inventory's current power-up
			// name.
			SaveFile.current.PowerUpByName(inventory.currentPowerUpName).amount--;
		}
	}
	
	bool Allowed(){
		if(manager.gameStatus == GameStatus.GameOver){
			return false;
		}
		if(manager.isDoingFirstTimeInstructions){
			return false;
		}
		if(manager.shouldBlockGameControls){
			return false;
		}
		
		return true;
	}
	
	GameStatus oldStatus;
	
	void Update () {
		if(!Allowed()) { return; }
		
		if(oldStatus != manager.gameStatus){
			oldStatus = manager.gameStatus;
			switch(oldStatus){
			case GameStatus.Playing:
				gameObject.SetActive(false);
				break;
			}
		}
	}
}
