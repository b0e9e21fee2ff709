/*
 * Mirrors the manager's level, score and coins into three TextMesh labels and rewrites a label
 * only when its value changes. oldLevel starts at -1, so the level label is written on the first
 * frame and shown 1-based.
 */
using UnityEngine;

public class ScoreUpdater : MonoBehaviour {
  
  public TextMesh levelText;
  public TextMesh scoreText;
  public TextMesh coinsText;
  private Manager manager;
	
	void Start () {
    manager = Manager.Instance;
	}
	
	private int oldScore;
	private int oldCoins;
  private int oldLevel = -1;
	void Update () {
    if (oldLevel != manager.currentLevel) {
      levelText.text = "" + (manager.currentLevel+1);
      oldLevel = manager.currentLevel;
    }
		if (oldScore != manager.score) {
			scoreText.text = "" + manager.score;
			oldScore = manager.score;
    }
    if (oldCoins != manager.currentCoins) {
      coinsText.text = "" + manager.currentCoins;
      oldCoins = manager.currentCoins;
    }
	}
}
