/*
 * Moves a weapon icon between the selection table and the weapons bar. While gameModel reports
 * weapons not yet selected, a click asks gameController for a free slot in the other area,
 * reparents the icon, frees its old slot and starts travelling. Every frame, Update starts the
 * method named after the current state, so each WeaponButtonStates name must match a method here.
 * The two travelling states step toward targetPosition and switch to the resting state on arrival.
 * Init must supply controllers before Update runs. TransformToGameButton turns the icon into an
 * in-game weapon button aimed at the catapult.
 */
using UnityEngine;

public class WeaponSelectionButton : MonoBehaviour {

	Controllers controllers;
	tk2dButtonSelectWeapon selectWeaponButton;
	public WeaponButtonStates weaponButtonState = WeaponButtonStates.InSelectionTable;
	/// <summary>
	/// Units per second; at 60 fps the icon moves 15 units per frame.
	/// </summary>
	static int iconMoveSpeed = 900;
	public int targetInventorySlot;
	Vector3 targetPosition;

	public void Init(Controllers controllers,int targetInventorySlot){
		this.controllers = controllers;
		this.targetInventorySlot = targetInventorySlot;
	}

	// Use this for initialization
	public void Start () {
		selectWeaponButton = GetComponent<tk2dButtonSelectWeapon> ();
	}
	
	// Update is called once per frame
	public void Update () {
		if(!controllers.gameModel.GetSelectedWeapons()){
			StartCoroutine(weaponButtonState.ToString());
		}
	}

	public void OnClickButton(){
		if(!controllers.gameModel.GetSelectedWeapons()){
			if(weaponButtonState==WeaponButtonStates.InSelectionTable){
				int newTargetInventorySlot=controllers.gameController.FindFreeWeaponInventorySlot(selectWeaponButton.message);
				// -1 means no free bar slot, so the icon stays where it is.
				if(newTargetInventorySlot!=-1){				
					transform.parent = controllers.gameView.weaponsInventoryPlank;
					controllers.gameController.weaponSelectionButtons[newTargetInventorySlot] = this;
					// While on the table, targetInventorySlot still holds the table index, so that
					// table slot is freed before the field takes the bar index.
					controllers.gameController.NullifyWeaponTableSlot(targetInventorySlot);
					targetInventorySlot = newTargetInventorySlot;
					CommenceTravellingToWeaponsBar();
					
				}
			}else if(weaponButtonState==WeaponButtonStates.InWeaponsBar){
				int newTableSlot=controllers.gameController.FindFreeWeaponsTableSlot(selectWeaponButton.message);
				if(newTableSlot!=-1){
					transform.parent = controllers.gameView.weaponsTablePlank;
					// Frees the bar slot before switching the field to the new table index.
					controllers.gameController.NullifyWeaponInventorySlot(targetInventorySlot);
					targetInventorySlot = newTableSlot;
					CommenceTravellingToSelectionTable();
				}
			}
		}
	}

	//for selected weapon
	public bool GetIsReady(){
		return weaponButtonState == WeaponButtonStates.InWeaponsBar;
	}
	
	public void TransformToGameButton(){
		// Snaps to the arrival point and redirects the button's message to SelectWeapon on the
		// catapult controller.
		transform.position = targetPosition;
		selectWeaponButton.targetObject = controllers.catapultController.gameObject;
		selectWeaponButton.messageName = "SelectWeapon";
		// The clone becomes a grey, non-interactive copy parented to this icon and offset by -5 in
		// z; both button scripts are removed from it.
		GameObject shadow = Instantiate(gameObject,transform.position,Quaternion.identity) as GameObject;
		shadow.transform.Translate(new Vector3(0,0,-5));
		shadow.transform.parent=transform;
		// The mask object is found by slot number, so slot 2 needs a scene object named "Mask2".
		GameObject.Find(("Mask")+targetInventorySlot).transform.parent = transform;
		shadow.transform.localScale = transform.localScale;
		Destroy(shadow.GetComponent<tk2dButtonSelectWeapon>());
		Destroy(shadow.GetComponent<WeaponSelectionButton>());
		shadow.GetComponent<tk2dSprite>().color = Color.gray;
		gameObject.layer = 10;
		// Moves the icon to layer 10 and pins its y to a fixed bar height.
		transform.position = Utils.SetY(transform.position,-278.2708f);
	}

	//--STATES
	void TravellingToSelectionTable(){
		transform.position = Vector3.MoveTowards(transform.position,targetPosition,Time.deltaTime*iconMoveSpeed);
		// Exact equality works because Vector3.MoveTowards returns the target itself once it is
		// within one step.
		if(transform.position == targetPosition){
			weaponButtonState = WeaponButtonStates.InSelectionTable;
		}
	}

	void InSelectionTable(){

	}

	void InWeaponsBar(){
		
	}

	void TravellingToWeaponsBar(){
		transform.position = Vector3.MoveTowards(transform.position,targetPosition,Time.deltaTime*iconMoveSpeed);
		if(transform.position == targetPosition){
			weaponButtonState = WeaponButtonStates.InWeaponsBar;
		}
	}

	//----

	void CommenceTravellingToSelectionTable(){
		// The icon is pulled 30 units along -z for the trip, and the target sits 10 units along -z
		// from its slot.
		transform.Translate(new Vector3(0,0,-30));
		targetPosition = controllers.gameController.weaponsSelectTablePositions[targetInventorySlot].position;
		targetPosition.z -= 10f;
		weaponButtonState = WeaponButtonStates.TravellingToSelectionTable;
	}

	void CommenceTravellingToWeaponsBar(){
		transform.Translate(new Vector3(0,0,-30));
		targetPosition = controllers.gameController.weaponIconPositions[targetInventorySlot].position;
		targetPosition.z -= 10f;
		weaponButtonState = WeaponButtonStates.TravellingToWeaponsBar;
	}

}
