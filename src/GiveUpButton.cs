using UnityEngine;

/// <summary>
/// On the out of moves and out of time dialogs: closes the dialog and opens the game failed dialog
/// with the level, target and objective texts it was handed.
/// </summary>
public class GiveUpButton : MonoBehaviour {
	
	public string levelObjText;
	public string targetObjText;
	public string gameObjText;
	
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	void OnMouseDown(){
		PopupDialog.instance.HideDialog();
		PopupDialog.instance.ShowGameFailedDialog(levelObjText, targetObjText, gameObjText, 0);
	}
}
