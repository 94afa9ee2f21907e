using UnityEngine;

/// <summary>
/// A tk2dButtonSingleTex that keeps its size while pressed.
/// </summary>
public class tk2dButtonSingleTexNoScale : tk2dButtonSingleTex
{
	public tk2dButtonSingleTexNoScale() : base() {
		targetScale = 1.0f;
	}
}
