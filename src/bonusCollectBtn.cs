using UnityEngine;
using System.Collections;

/// <summary>
/// Collect button; the flag stops a second tap from starting another return.
/// </summary>
public class bonusCollectBtn : MonoBehaviour {
	
	private bool clicked;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		if(!clicked){
			clicked = true;
			StartCoroutine("backToSlots");
		}
	}
	
	void OnMouseUp(){	
	}
	
	IEnumerator backToSlots(){
		// Snaps the win display to the full win before the scene changes.
		Bonus1Manager.instance.displayWinAmt = Bonus1Manager.instance.winAmt;
		yield return new WaitForSeconds(2f);
		Application.LoadLevel("Slots100");
	}

}
