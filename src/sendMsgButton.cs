/*
 * When logged in, a press accepts each request id collected in msgSelBtn.requests and then hides
 * the dialog. Otherwise it starts a login.
 */
using UnityEngine;

public class sendMsgButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress(bool isPressed){
		if(isPressed){
			Debug.Log("FB Connect Called");
			if(FB.IsLoggedIn){
				Debug.Log("accepted "+msgSelBtn.requests.Count+" requests");
				for(int i=0; i<msgSelBtn.requests.Count; i++){
					string reqId = msgSelBtn.requests[i];
					Debug.Log("processing requestId "+reqId+" ");
					// Skips ids that are not in appRequestHash or are empty, such as the empty
					// default req_id of a row that was never set.
					if(SocialManager.appRequestHash.ContainsKey(reqId) && reqId.Length > 0){
						SocialManager.appRequestHash[reqId].acceptRequest();
						Debug.Log("accepting requestId "+reqId+" ");
					}
				}
				PopupDialog.instance.HideDialog();
				
			}
			else{
				SocialManager.instance.doLogin();
			}
		}
	}
	
	
}
