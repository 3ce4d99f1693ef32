using UnityEngine;

public class checkMailBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the message dialog when logged in, otherwise starts login.
	/// </summary>
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	void OnMouseDown(){
		if(FB.IsLoggedIn){
			PopupDialog.instance.ShowChkMsgDialog();
		}
		else{
			SocialManager.instance.doLogin();
		}
	}
}
