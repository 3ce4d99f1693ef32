using UnityEngine;

public class checkAllBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Checks or unchecks every friend frame tagged "PlayerFrameCheckbox".
	/// </summary>
	void OnPress(bool pressed){
		if(pressed){
			//Get click sprite to decide whether to check or uncheck all boxes
			UICheckbox box = this.transform.GetComponent<UICheckbox>();
			
			//Select all objects with the selector tag
			GameObject[] players = GameObject.FindGameObjectsWithTag("PlayerFrameCheckbox");
			for(int i=0; i<players.Length; i++){
				playerSelBtn player = players[i].GetComponent<playerSelBtn>();
				// The checkbox state is read before NGUI toggles it, so the opposite of the
				// current state is applied.
				player.setChecked(!box.isChecked);
			}
		}
	}
}
