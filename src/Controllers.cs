/*
 * Shared hub of scene references. Components reach one another through it, e.g. CatapultController
 * uses it for pools, the game controller, the view and scrolling.
 */
using UnityEngine;

public class Controllers : MonoBehaviour 
{
	public CatapultController catapultController;
	public GameController gameController;
	public ScrollLevel scrollLevel;
	public LevelObjects levelObjects;
	public GamePrefabs gamePrefabs;
	public Pools objectPool;
	public GameView gameView;
	public DragBunnyCS dragBunnyCS;
	public GameModel gameModel;
	public PauseMenuController pauseMenu;
	public ColorCorrectionCurves colorCorrectionCurves;
	public SepiaToneEffect sepiaToneEffect;
	public CameraShake cameraShake;
	public DrawParabola drawParabola;
	public DrawBezier drawBezier;
	public PlayerNotifications playerNotifications;
	public DrawCatapultRopes drawCatapultRopes;
	public ChipNDaleAI chipNDaleAI;
	public PinchZoom pinchZoom;
	public SceneMove sceneMove;
	public PlistLoader plistLoader;
	
	/// <summary>
	/// Pausing is shown by toggling the sepia effect.
	/// </summary>
	public void SetPauseCameraEffect(bool isEnabled)
	{
		sepiaToneEffect.enabled = isEnabled;
	}
}
