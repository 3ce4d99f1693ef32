using UnityEngine;

/// <summary>
/// Opens the options dialog on press down.
/// </summary>
public class optionsBtn : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnPress (bool clicked)
	{
		if (clicked)
			OnMouseDown () ;
	}
	
	void OnMouseDown ()
	{
		
		PopupDialog.instance.ShowOptionsDialog();
	}
}
