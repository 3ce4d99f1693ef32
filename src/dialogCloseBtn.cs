using UnityEngine;

/// <summary>
/// Closes the current popup on press down.
/// </summary>
public class dialogCloseBtn : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	void OnMouseDown(){
		Debug.Log("Hide Dialog");
		PopupDialog.instance.HideDialog();
	}
}
