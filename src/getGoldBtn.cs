/*
 * A press opens the get-gold dialog, and a release turns the renderer back on.
 */
using UnityEngine;

public class getGoldBtn : MonoBehaviour {
	
	void Awake () {
	
	}
	
	void Start () {
	
	}
	
	void OnPress(bool press){
		if(press)
			OnMouseDown();
	}
	
	void OnMouseDown(){
		PopupDialog.instance.ShowGetGoldDialog();
	}
	
	void OnMouseUp(){
		transform.renderer.enabled = true;
	}
}
