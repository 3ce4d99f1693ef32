using UnityEngine;
using System.Linq;

/// <summary>
/// Sends the chosen request type to the checked friends and closes the dialog.
/// </summary>
public class sendPlayerRequestBtn : MonoBehaviour {
	
	public static int requestType = 1;
	
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	void OnMouseDown(){
		if(FB.IsLoggedIn){
			if(playerSelBtn.players.Count > 0){
				SocialManager.instance.sendRequest(requestType, playerSelBtn.players.Distinct().ToArray());
			}
			PopupDialog.instance.HideDialog();
		}
		else{
			SocialManager.instance.doLogin();
		}
	}
}
