/*
 * Starts the notification labels for incoming zombies, a numbered wave or the final wave. Each
 * call enables the matching NotificationLabel components and restarts their pop-in animation.
 */
using UnityEngine;

public class PlayerNotifications : MonoBehaviour {
	public NotificationLabel labelZombiesAreComing;

	public NotificationLabel labelLastWavePt1;	
	public NotificationLabel labelLastWavePt2;	
	
	public NotificationLabel labelWave;
	
	public NotificationLabel labelWaveNumber;
	public tk2dSprite labelWaveNumberSprite;
	
	
	public  void NotifyZombiesAreComing () {
		labelZombiesAreComing.enabled=true;
		labelZombiesAreComing.InitAnimation();
	}
	
	public  void NotifyWave (int waveNumber) {
		// Wave numbers are zero-based, so wave 0 shows the sprite "Label1".
		labelWaveNumberSprite.SetSpriteIdByName("Label"+(waveNumber+1));
		
		
		labelWave.enabled=true;
		labelWave.InitAnimation();
		
		labelWaveNumber.enabled=true;
		labelWaveNumber.InitAnimation();
		
	}
	
	public  void NotifyFinalWave () {
		labelLastWavePt1.enabled=true;
		labelLastWavePt1.InitAnimation();
		
		labelLastWavePt2.enabled=true;
		labelLastWavePt2.InitAnimation();
	}
	

}
