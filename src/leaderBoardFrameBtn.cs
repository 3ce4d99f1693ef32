using UnityEngine;

/// <summary>
/// Measures horizontal drag on the leaderboard, only when scores exceed maxFrame.
/// </summary>
public class leaderBoardFrameBtn : MonoBehaviour {
	
	private Vector3 startPos,screenPoint,offset;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		startPos = Input.mousePosition;
	}
	
	void OnMouseDrag(){
		if(SocialManager.scores.Count > SocialManager.maxFrame){
			Vector3 nextPos = Input.mousePosition;
			offset = (Camera.main.ScreenToWorldPoint(startPos) - Camera.main.ScreenToWorldPoint(nextPos));
			Debug.Log("Drag delta: "+offset.x);
			// Offsets within 0.1 world units count as no movement.
			if(offset.x > 0.1f || offset.x < -0.1f){
				int maxSlide = (int)(offset.x/0.1f);
				//Allow scrolling only one frame at a time
				if(maxSlide > 1) maxSlide = 1;
				// Clamped to one step; since this test follows the first, zero never survives, so
				// e.g. offset 0.35 gives 1 and -0.05 is filtered earlier.
				if(maxSlide < 1) maxSlide = -1;
				if(Mathf.Abs(maxSlide) >= 1){
					// Resetting the start makes each step measure from the last one.
					startPos = nextPos;
					SocialManager.instance.shiftLeaderBoard(maxSlide);
				}
			}
		}
	}
}
