/*
 * SavedAnimationState stores an animation name with a playback speed. ZombieAnimationNames gives
 * shared clip-name strings for zombie animations.
 */
using UnityEngine;

public class SavedAnimationState{
		private string animationName;
		private float animationSpeed;

		public SavedAnimationState(string animationName, float animationSpeed){
				this.animationName = animationName;
				this.animationSpeed = animationSpeed;
		}
}

public static class ZombieAnimationNames{
		
		public static string eat = "eat";
		public static string walk = "walk";
		public static string death = "death";
		public static string idle = "idle";
}
