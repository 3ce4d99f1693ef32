/*
 * When logged in, a press deletes the current request, refetches the request list and hides the
 * dialog, with no gold given. Otherwise it starts a login. The click sound plays in both cases.
 */
using UnityEngine;

public class continueRequestBtn : MonoBehaviour {
	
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
