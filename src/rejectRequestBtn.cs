/*
 * Hides the dialog first. When logged in, it then deletes the current request and refetches the
 * list, and otherwise it starts a login, so the dialog closes in both cases.
 */
using UnityEngine;

public class rejectRequestBtn : MonoBehaviour {
	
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
		Debug.Log("Hide Dialog");
		PopupDialog.instance.HideDialog();
		Debug.Log("FB Connect Called");
		if(FB.IsLoggedIn){
			SocialManager.instance.deleteAppRequest(SocialManager.instance.requestId);
			SocialManager.instance.GetAppRequests();
			PopupDialog.instance.HideDialog();
		}
		else{
			SocialManager.instance.doLogin();
		}
		
	}
}
