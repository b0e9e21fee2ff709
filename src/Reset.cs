/*
 * On Awake, either consumes a pending blockReset, re-applying any stored power-up, or resets the
 * manager's run state to its intro defaults; done marks completion.
 */
using UnityEngine;

public class Reset : MonoBehaviour {

	public bool done;

	void Awake ()
	{
		Manager manager = Manager.Instance;
		if (manager.blockReset) {
			manager.blockReset = false;
			if (manager.powerUpPrefab) {
				manager.ActivatePowerUp (manager.powerUpPrefab);
			}
		} else {
			manager.blockInstantReplay = false;
			manager.score = 0;
			manager.gameStatus = GameStatus.Intro;
			manager.currentLevel = 0;
			manager.currentFuel = 1f;
			manager.currentCoins = 0;
			// Matches the full starting fuel of 1 set just above.
			manager.fuelYouCouldHave = manager.currentFuel;
		}
		done = true;
	}
}
