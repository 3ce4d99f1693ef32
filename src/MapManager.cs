/*
 * Places the map frames on start. It shows the title dialog if under ten seconds of real time have
 * passed since launch, otherwise it starts slots music, then loads SlotsManager stats. When
 * enabled while logged in to Facebook, it asks for frame generation and hides its own sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {

	public MapManager(){}
	
	internal static Dictionary<int, List<UserModel>> mapUsers = new Dictionary<int, List<UserModel>>{};
	
	
	// Use this for initialization
	void Start () { 
		SocialManager.instance.placeMapFrames();
	   
	    if(Time.realtimeSinceStartup < 10f){ 
	       PopupDialog.instance.ShowTitleDialog();
	    }else{
	    	SlotsManager.instance.audioBgm.Play();
	    }
	    SlotsManager.instance.LoadStats();
      Time.timeScale = 1f;
      
	}
	
	// Update is called once per frame
	void Update () { 
	}
	
	void OnEnable () { 
	    if(FB.IsLoggedIn){	
			if(SocialManager.instance != null){ 
				
					SocialManager.instance.checkForFrameGen();
					UISprite btn = transform.GetComponent<UISprite>();
					btn.enabled = false;
			}
		}
	}
}
