using UnityEngine;

/// <summary>
/// Toggles game audio through SlotsManager on press down.
/// </summary>
public class audioBtn : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Only the press-down edge acts, so release does not toggle back.
	/// </summary>
	void OnPress (bool press)
	{
		if (press)
			OnMouseDown () ;
	}
	
	void OnMouseDown ()
	{
		Debug.Log ("Audio Toggle Called") ;
		SlotsManager.instance.audioToggle () ;
	}
	
	void OnMouseUp ()
	{
	}
}
