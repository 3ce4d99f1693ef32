using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Friend checkbox; static players collects checked Facebook ids.
/// </summary>
public class playerSelBtn : MonoBehaviour {
	public static List<string> players = new List<string>();
	bool selected = false;
	internal string fb_id = string.Empty;
	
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
		if(selected) {
				selected = false;
		}
		else{
			selected = true; 
		}
		if(selected){
			players.Add(fb_id);
		}else {
			players.Remove(fb_id);
		}
		UISprite child = transform.FindChild("playerSelected").gameObject.GetComponent<UISprite>();
		child.enabled = selected;
	}
	
	/// <summary>
	/// Each id is held once, however often check-all checks it.
	/// </summary>
	public void setChecked(bool selected){
		if(selected){
			if(!players.Contains(fb_id))
				players.Add(fb_id);
		}else {
			// Removes every copy of the id.
			while(players.Contains(fb_id)){
				players.Remove(fb_id);
			}
		}
		UISprite child = transform.FindChild("playerSelected").gameObject.GetComponent<UISprite>();
		child.enabled = selected;
		this.selected = selected;
	}


}
