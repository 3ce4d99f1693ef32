using UnityEngine;

public class challengeBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	/// <summary>
	/// Unlike the other buttons this ignores the flag, so it runs on release as well as press.
	/// </summary>
	void OnPress(bool press){
		OnMouseDown();
	}
	
	void OnMouseDown(){
		Debug.Log("FB Connect Called");
		// Hidden while pressed; OnMouseUp shows it again.
		transform.renderer.enabled = false;
		if(FB.IsLoggedIn){
			SocialManager.instance.onChallengeClicked(FB.UserId);
		}
		else{
			SocialManager.instance.doLogin();
		}
	}
	
	void OnMouseUp(){
		transform.renderer.enabled = true;
	}
}
