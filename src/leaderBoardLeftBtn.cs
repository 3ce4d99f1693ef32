using UnityEngine;

/// <summary>
/// Acts only when there are more scores than maxFrame.
/// </summary>
public class leaderBoardLeftBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		if(SocialManager.scores.Count > SocialManager.maxFrame){
			SocialManager.instance.shiftLeaderBoard(-1);
		}
	}
	
	void OnMouseDrag(){
		Debug.Log("leaderboard shift left");
		if(SocialManager.scores.Count > SocialManager.maxFrame){
			SocialManager.instance.shiftLeaderBoard(-1);
		}
	}
}
