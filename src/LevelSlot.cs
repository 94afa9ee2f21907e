/*
 * Level-select tile whose button sends its level number to the menu controller. The other methods
 * switch the lock icon, glow, label and squirrel rating sprites.
 */
using UnityEngine;

public class LevelSlot : MonoBehaviour {


	public GameObject lockImage;
	public tk2dSprite slotBox;

	public tk2dButtonSelectInt slotButton;
	public Renderer activeGlow;
	public TextMesh labelLevelNumber;
	public int levelNumber;
	public tk2dSprite[] squirrels;
	
	public void Init(GameObject mainMenuController,int levelNumber,Camera viewCamera){
		slotButton.targetObject = mainMenuController;
		slotButton.message = levelNumber;
		slotButton.viewCamera = viewCamera;
		this.levelNumber = levelNumber;
		labelLevelNumber.text = levelNumber.ToString();
	}
	

	public void SetLockActive(bool isActive){
		lockImage.renderer.enabled = isActive;
		if(!isActive){
			// Unlocked slots show a one-based number, so level 0 reads "1".
			labelLevelNumber.text = (levelNumber+1).ToString();
		}else{//locked
			// A locked slot shows no number and hides every squirrel sprite.
			labelLevelNumber.text = string.Empty;
			DisableSquirrels();
		}
	}

	public void SetGlowActive(bool isActive){
		activeGlow.enabled = isActive;
	}

	public void SetText(int number){
		labelLevelNumber.text = number.ToString();
	}

	public void SetSquirrelsActive(int number){
		for(int i=0;i<squirrels.Length;i++){
			squirrels[i].renderer.enabled = true;
			// With three sprites and number 2, the result is full, full, empty. A number of 0 or
			// less leaves all empty, and one at or above the array length makes all full.
			if(i+1<=number){
				squirrels[i].SetSpriteIdByName("SquirrelFull");
			}else{
				squirrels[i].SetSpriteIdByName("SquirrelEmpty");
			}
		}
	}

	public void DisableSquirrels(){
		for(int i=0;i<squirrels.Length;i++){
			squirrels[i].renderer.enabled = false;
		}
	}

	public void SetTextEmpty(){
		labelLevelNumber.text =string.Empty;
	}
}
