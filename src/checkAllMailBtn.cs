using UnityEngine;

public class checkAllMailBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Checks or unchecks every message tagged "PlayerMailCheckbox".
	/// </summary>
	void OnPress(bool pressed){
		if(pressed){
			//Get click sprite to decide whether to check or uncheck all boxes
			UICheckbox box = this.transform.GetComponent<UICheckbox>();
			
			//Select all objects with the selector tag
			GameObject[] mails = GameObject.FindGameObjectsWithTag("PlayerMailCheckbox");
			for(int i=0; i<mails.Length; i++){
				msgSelBtn mail = mails[i].GetComponent<msgSelBtn>();
				// Inverts the current state, since NGUI has not yet flipped the checkbox at press
				// time.
				mail.setChecked(!box.isChecked);
			}
		}
	}
	
}
