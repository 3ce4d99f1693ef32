/*
 * When logged in to FB, a press deletes the current request, gives gold to the friend who sent it,
 * refetches the request list and hides the popup. Otherwise it starts a login. The click sound
 * plays in both cases.
 */
using UnityEngine;

public class acceptRequestBtn : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	void OnMouseDown(){
		Debug.Log("FB Connect Called");
		if(FB.IsLoggedIn){
			SocialManager.instance.deleteAppRequest(SocialManager.instance.requestId);
			SocialManager.instance.onGiveGoldClicked(SocialManager.instance.requestFriendId);
			SocialManager.instance.GetAppRequests();
			PopupDialog.instance.HideDialog();
		}
		else{
			SocialManager.instance.doLogin();
		}
		SlotsManager.instance.audioClick.Play();
	}
	
	void OnMouseUp(){
		
	}
}
