/*
 * Runs a rescuer that waits in its lair, moves along +x until it reaches a squirrel, then carries
 * it back to its starting x and waits again. When no squirrels remain, it turns back empty-handed.
 * As in BossAI, Update runs the method named after chipNDaleBehaviour each unpaused frame, and the
 * Commence methods set the state and facing. squirrelsRemaining and squirrelsRescued in
 * controllers.gameModel are shared with the rest of the game. Init or InitFromPlist has to run
 * first so that startPointX, the lair boundary, is recorded.
 */
using System.Collections;
using UnityEngine;


public class ChipNDaleAnimationNames{
		public static string walk = "walk";
}

public class ChipNDaleAI : MonoBehaviour {

		public ChipNDaleBehaviours chipNDaleBehaviour;
		public Controllers controllers;
	
		private int fbxScalingFactor = 40;
	
		public float idleWaitTime;
		private int idleWaitMax = 10;
	
		private int walkSpeed = 220;
	
		private float idleWaitMaxCurrent;
	
		private Transform carriedSquirrel;
		private int minSquirrelDistance = 50;
	
		public Animation chipNDaleAnimation;
	
	
		private int minGameLength = 60;	
		private int gameLength = 300;
		public Transform squirrelStretcherPosition;
		public float startPointX;
	
		public void Init(Controllers controllers){
				this.controllers = controllers;
				gameLength = controllers.gameModel.currentLevel.GetGameLength();
				
				Debug.Log("gameLength/minGameLength="+gameLength/minGameLength);
				// Uses integer division. Example: a 300-second level gives 300/60 = 5 and 7*5-15 =
				// 20 seconds of waiting. A 60-second level gives -8, so the rescuer leaves at
				// once.
				idleWaitMax = 7 * (gameLength/minGameLength) - 15;
				CommenceWaitInLair();
				startPointX = transform.position.x;
		}
	
		/// <summary>
		/// Only levels shorter than 60 seconds speed it up, by the shortfall: 45 seconds adds 15,
		/// giving 235. Each call adds the shortfall again.
		/// </summary>
		public void UpdateWalkSpeed(){
				if(gameLength < minGameLength){
						walkSpeed += (minGameLength - gameLength); 
				}
		}
	
		private void Update(){
				if(!controllers.gameModel.isGamePaused){

						StartCoroutine(chipNDaleBehaviour.ToString());
				}
		}	

		/// <summary>
		/// Resets the wait timer and forces a positive x scale so the sprite faces outward again.
		/// </summary>
		private void CommenceWaitInLair(){
				chipNDaleBehaviour = ChipNDaleBehaviours.WaitInLair;
				idleWaitMaxCurrent = idleWaitMax;
				idleWaitTime = idleWaitMaxCurrent;
				Vector3 scale = transform.localScale;
				scale.x = Mathf.Abs(scale.x);
				transform.localScale = scale;	
		}
	
		private void WaitInLair(){
				idleWaitTime -= Time.deltaTime;
				if(idleWaitTime<0 && controllers.gameModel.squirrelsRemaining>0){//idle time limit to support easy difficulty
						CommenceWalkToSquirrel();
				}
		}
	
		private void CommenceWalkToSquirrel(){
				chipNDaleBehaviour = ChipNDaleBehaviours.WalkToSquirrel;		
		}
	
		private void WalkToSquirrel(){
				transform.Translate(new Vector3(walkSpeed*Time.deltaTime, 0,0));	
				chipNDaleAnimation.Play(ChipNDaleAnimationNames.walk);
				CheckSquirrelsDistance();
	      // CheckSquirrelsDistance may already have switched to carrying in this frame; the state
	      // check stops the escape from overriding a pickup.
	      if(chipNDaleBehaviour == ChipNDaleBehaviours.WalkToSquirrel && controllers.gameModel.squirrelsRemaining <1){
	         CommenceEscapeToLair();
	      }
		}
	
		/// <summary>
		/// A negative x scale mirrors the model for the trip back. Translate ignores scale, so the
		/// direction of movement comes from the sign of the step.
		/// </summary>
		private void TurnSquirrelsLeft(){
				Vector3 scale = transform.localScale;
				scale.x = -Mathf.Abs(scale.x);
				transform.localScale = scale;
		}
	
		private void CommenceCarrySquirrelToLair(){
				chipNDaleBehaviour = ChipNDaleBehaviours.CarrySquirrelToLair;
				controllers.gameModel.squirrelsRemaining--;
				controllers.gameModel.squirrelsRescued++;
				carriedSquirrel.audio.PlayOneShot(SoundsRegistry.GetSound("squirell_rescued"));

				TurnSquirrelsLeft();
		}
	
		private void CarrySquirrelToLair(){
				transform.Translate(new Vector3(-walkSpeed*Time.deltaTime, 0,0));	
				chipNDaleAnimation.Play(ChipNDaleAnimationNames.walk);
				if(transform.position.x < startPointX){
						Destroy(carriedSquirrel.gameObject);
						CommenceWaitInLair();
				}						
		}

	
		private void CommenceEscapeToLair(){
				chipNDaleBehaviour = ChipNDaleBehaviours.EscapeToLair;
			  TurnSquirrelsLeft();
		}
	
	  private void EscapeToLair(){
				transform.Translate(new Vector3(-walkSpeed*Time.deltaTime, 0,0));	
				chipNDaleAnimation.Play(ChipNDaleAnimationNames.walk);
			 if(transform.position.x < startPointX){			    
				   CommenceWaitInLair();
				}					
	  }

		/// <summary>
		/// Compares only x distances and takes the first squirrel within 50 units. The break limits
		/// it to one squirrel per trip. The squirrel is moved onto the stretcher at the stretcher's
		/// depth, and its slot is marked saved in the view.
		/// </summary>
		public void CheckSquirrelsDistance(){
				for(int i = 0; i < controllers.gameView.squirrelsPositions.Length; i++){
						if(controllers.gameView.squirrelsPositions[i] != null){
								if(Mathf.Abs(controllers.gameView.squirrelsPositions[i].position.x - transform.position.x) < minSquirrelDistance){
										carriedSquirrel = controllers.gameView.squirrelsPositions[i];
										
										carriedSquirrel.parent = squirrelStretcherPosition;
										carriedSquirrel.Translate(new Vector3(-40,70,0)); //tk2d fix
										carriedSquirrel.position = Utils.SetZ(carriedSquirrel.position, squirrelStretcherPosition.position.z);
										controllers.gameView.SetSquirrelSaved(i);
										
										CommenceCarrySquirrelToLair();
										break;
								}
						}
				}
		}	

	
		/// <summary>
		/// Scales the model by 40 and enters the lair state. Unlike Init, it does not read the
		/// level length or set controllers, so idleWaitMax keeps its default of 10.
		/// </summary>
		public void InitFromPlist(Hashtable plistHashtable){
				transform.localScale *= (float)fbxScalingFactor;
				CommenceWaitInLair();
				startPointX = transform.position.x;
		}

}
