/*
 * Opens the store page for rating the app on Android, the macOS editor or iPhone. On other
 * platforms it does nothing.
 */
using UnityEngine;

public class rateAppBtn : MonoBehaviour {
	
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
	
	void OnMouseDown ()
	{
		if((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.OSXEditor)){
		 	Application.OpenURL("market://details?id=com.cysavik.friends.slots");
			// Saves bonus level plus 1000 under "rateMeLevel", so level 7 gives 1007. Only this
			// branch writes the key.
			PlayerPrefs.SetInt("rateMeLevel", SlotsManager.instance.getBonusLevel()+1000);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer){
			Application.OpenURL("http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=YOUR_APP_STORE_ID&mt=8");
		}
	}
}
