using UnityEngine;

/// <summary>
/// Plays the click sound and opens the bonus level dialog.
/// </summary>
public class bonusMeterDialogBtn : MonoBehaviour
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
	
	void OnMouseDown ()
	{
		Debug.Log ("FB Connect Called") ;
		SlotsManager.instance.audioClick.Play () ;
		PopupDialog.instance.ShowBonusLevelDialog () ;
	}
	
	void OnMouseUp ()
	{
	}
}
