/*
 * Holds per-level game state as public fields that other components read and write directly, plus
 * a few accessors. Wave questions are answered by the assigned LevelInfo, so SetLevelInfo has to
 * run before InitModel or any wave getter, or those calls have no level to read.
 */
using UnityEngine;

public class GameModel : MonoBehaviour {
	public int levelNumber = 1;
	public int announcedWave = -1;
	
	public bool isGamePaused;
	public bool levelComplete;
	
	public bool selectedWeapons;
	public int score;
	
	public int squirrelsTotal;
	public int squirrelsRemaining;
	public int squirrelsCarriedByZombies;
	public int squirrelsRescued;
	public float catapultHealth=5;
	
	public float gameProgressCurrent;
	public LevelInfo currentLevel;
	
	public int currentWave;
	
	public int coinsCollected;
	/// <summary>
	/// Fixed cap checked by MoreCoinsAllowed: 1199 coins still allows more, while 1200 or above
	/// does not.
	/// </summary>
	private int maxEarningsPerLevel=1200;

	public int zombiesOnField;
	
	public bool MoreCoinsAllowed(){
		return coinsCollected<maxEarningsPerLevel;
	}

	public  int GetCurrentWave(){
		return currentWave;
	}
	
	public  float GetCurrentWaveTime(){
		return currentLevel.GetWaveTime(currentWave);
	}
	
	public  float GetTimeToWave(){
		// Positive while the current wave is still ahead. A wave time of 30 with progress 12 gives
		// 18, and the result goes negative once progress passes the wave time.
		return currentLevel.GetWaveTime(currentWave)-gameProgressCurrent;
	}
	
	public  float GetFinalWaveTime(){
		return currentLevel.GetFinalWaveTime();
	}
	
	
	// Use this for initialization
	public void InitModel () {
		
		// The total is the level's squirrel count plus one, and the remaining count starts equal
		// to it.
		squirrelsTotal=currentLevel.GetSquirrelsAmount()+1;
		squirrelsRemaining=squirrelsTotal;
		
	}
	
	public void SetSelectedWeapons(){
		selectedWeapons=true;
	}
	
	public bool GetSelectedWeapons(){
		return selectedWeapons;
	}
	
	
	public void SetLevelInfo(LevelInfo currentLevel){
		this.currentLevel=currentLevel;
	}
	
}
