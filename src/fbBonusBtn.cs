using UnityEngine;

/// <summary>
/// Hides this object once the player is logged in.
/// </summary>
public class fbBonusBtn : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (FB.IsLoggedIn && enabled) 
		{
			transform.renderer.enabled = false;
			gameObject.SetActive(false);
			// Disabling stops Update, so this runs only once.
			enabled = false;
		}
	}
}
