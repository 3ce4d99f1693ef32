using UnityEngine;

/// <summary>
/// Opens the ask-for-life dialog, or starts login when not logged in.
/// </summary>
public class askLifeBtn : MonoBehaviour {
	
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
		if(FB.IsLoggedIn){
			PopupDialog.instance.ShowAskLifeDialog();
		}
		else{
			SocialManager.instance.doLogin();
		}
	}
}
