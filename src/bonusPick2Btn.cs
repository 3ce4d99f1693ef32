/*
 * A bonus pick button. On start it hides the shared "doggy" object and its own children. Its first
 * click hides the button and asks Bonus1Manager.doBonus for its itemNum.
 */
using UnityEngine;

public class bonusPick2Btn : MonoBehaviour {
	
	private Bonus1Manager bonusManager;
	public int itemNum;
	private bool clicked;	
	GameObject doggy;

	// Use this for initialization
	void Start () {
		
		bonusManager = GameObject.Find("Bonus1Manager").GetComponent<Bonus1Manager>();
		doggy = GameObject.Find("doggy");
		doggy.transform.renderer.enabled = false;
		transform.renderer.enabled = true;
		for(int i=0;i<transform.childCount;i++){
			transform.GetChild(i).renderer.enabled = false;
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseDown(){
		if(!clicked){
			clicked = true;
			Debug.Log("Bonus Pick Called");
			bonusManager.audioClick.Play();
			transform.renderer.enabled = false;
			int value = bonusManager.doBonus(gameObject,new Vector3(transform.position.x, transform.position.y, transform.position.z-1),itemNum);
			// A positive value reveals the children. Otherwise the one shared doggy moves under
			// this button at its local origin.
			if(value >0){
				for(int i=0;i<transform.childCount;i++){
					transform.GetChild(i).renderer.enabled = true;
				}
			}else {
				doggy.transform.parent = transform;
				doggy.transform.localPosition = new Vector3(0,0,0);
				doggy.transform.renderer.enabled = true;
			}
		}else{
			// Later clicks only leave the scene, and only after the manager sets isDone.
			if(bonusManager.isDone){
				Application.LoadLevel("Slots100");
			}			
		}
		
	}
	
	void OnMouseUp(){
		
		
	}
	
}
