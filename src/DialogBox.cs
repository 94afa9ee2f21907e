/*
 * Modal dialog. Init fills the two labels, records the controller and raises a flag shared by
 * every DialogBox. Ok or Cancel lowers the flag, sends OnButtonOk or OnButtonCancel to the
 * controller, then destroys the dialog's object. Init must come first, or the handlers have no
 * controller to message.
 */
using UnityEngine;

public class DialogBox : MonoBehaviour
{
	public tk2dButtonSingleTex buttonOk;
	public tk2dButtonSingleTex buttonCancel;
	public TextMesh labelDialogTitle;
	public TextMesh labelDialogText;

	private GameObject controllerObject;

	private static bool isDialogBoxOpen = false;

	public void Init( string dialogTitle, string dialogText, GameObject controllerObject )
	{
		isDialogBoxOpen = true;
		this.labelDialogTitle.text = dialogTitle;
		this.labelDialogText.text = dialogText;
		this.controllerObject = controllerObject;
	}

	public void OnDialogBoxOk()
	{
		isDialogBoxOpen = false;
		this.controllerObject.SendMessage( "OnButtonOk" );
		Destroy( this.gameObject );
	}

	public void OnDialogBoxCancel()
	{
		isDialogBoxOpen = false;
		this.controllerObject.SendMessage( "OnButtonCancel" );
		Destroy( this.gameObject );
	}

	public static bool GetIsDialogBoxOpen()
	{
		return isDialogBoxOpen;
	}
}
