/*
 * Writes the score and rescued-squirrel count from GameModel into the pause menu labels. Each
 * shadow label gets the same text in lower case, so a score of 120 shows "SCORE:120" and
 * "score:120".
 */
using UnityEngine;

public class PauseMenuController : MonoBehaviour {

	public Controllers controllers;
	
	public  TextMesh labelScore;
	public  TextMesh labelScoreShadow;
	
	public  TextMesh labelSquirrels;
	public  TextMesh labelSquirrelsShadow;
	
	
	public  void UpdateText () {
	
		string text="SCORE:";
		text+=controllers.gameModel.score.ToString();
		labelScore.text=text;
		text=text.ToLower();
		labelScoreShadow.text=text;
		
		
		text="RESCUED SQUIRRELS:";
		text+=controllers.gameModel.squirrelsRescued.ToString();
		labelSquirrels.text=text;
		text=text.ToLower();
		labelSquirrelsShadow.text=text;
		
	}
	

}
