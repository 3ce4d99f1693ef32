using UnityEngine;

/// <summary>
/// Opens the request drop-down dialog with argument 6.
/// </summary>
public class reqDropDownDialogBtn : MonoBehaviour {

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
		PopupDialog.instance.ShowDropDownReqDialog(6);
	}
}
