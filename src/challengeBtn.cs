/*
 * Hides its renderer while held and shows it again on release. A press starts a challenge for the
 * logged-in FB user, or starts a login.
 */
using UnityEngine;

public class challengeBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	void OnPress(bool press){
		if(press)
			OnMouseDown();
		else
			OnMouseUp();
	}
	
	void OnMouseDown(){
		Debug.Log("FB Connect Called");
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
