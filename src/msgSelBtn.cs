using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Message checkbox; static requests collects checked request ids.
/// </summary>
public class msgSelBtn : MonoBehaviour {

	public static List<string> requests = new List<string>();
	bool selected = false;
	internal string req_id = string.Empty;
	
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
		setChecked(selected);
	}
	
	/// <summary>
	/// Each request id is held once, however often it is checked.
	/// </summary>
	public void setChecked(bool selected){
		if(selected){
			if(!requests.Contains(req_id))
				requests.Add(req_id);
		}else {
			requests.Remove(req_id);
		}
		// Requires a child named "reqSelected" with a UISprite.
		UISprite child = transform.FindChild("reqSelected").gameObject.GetComponent<UISprite>();
		child.enabled = selected;
		this.selected = selected;
	}


}
