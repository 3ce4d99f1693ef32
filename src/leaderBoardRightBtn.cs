using UnityEngine;

/// <summary>
/// Shift-right handler; acts only when scores outnumber maxFrame.
/// </summary>
public class leaderBoardRightBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		Debug.Log("leaderboard shift right");
		if(SocialManager.scores.Count > SocialManager.maxFrame){
			SocialManager.instance.shiftLeaderBoard(1);
		}
	}
	
	void OnMouseDrag(){
		Debug.Log("leaderboard shift right");
		if(SocialManager.scores.Count > SocialManager.maxFrame){
			SocialManager.instance.shiftLeaderBoard(1);
		}
	}
}
