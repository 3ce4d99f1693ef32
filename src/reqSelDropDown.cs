using UnityEngine;

/// <summary>
/// Maps the drop-down text to sendPlayerRequestBtn.requestType.
/// </summary>
public class reqSelDropDown : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress(bool press){
		UIPopupList lst = base.GetComponent<UIPopupList>();
		// The handler is removed before it is added, so each press leaves just one.
		lst.onSelectionChange -= new UIPopupList.OnSelectionChange(onSelectionChange);
		lst.onSelectionChange += new UIPopupList.OnSelectionChange(onSelectionChange);
	}
	
	/// <summary>
	/// Text not matching any option leaves requestType unchanged.
	/// </summary>
	void onSelectionChange(string selection){
		Debug.Log("selection: "+selection);
		if(selection.Contains("Ask for Life")){
			sendPlayerRequestBtn.requestType = 4;
		}else if(selection.Contains("Give Life")){
			sendPlayerRequestBtn.requestType = 3;
		} else if(selection.Contains("Ask for Gold")){
			sendPlayerRequestBtn.requestType = 1;
		}else if(selection.Contains("Give Gold")){
			sendPlayerRequestBtn.requestType = 2;
		}else if(selection.Contains("Give Help with Level")){
			sendPlayerRequestBtn.requestType = 5;
		}else if(selection.Contains("Ask for Help with Level")){
			sendPlayerRequestBtn.requestType = 6;
		}
	}
}
