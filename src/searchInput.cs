/*
 * On submit, shows or hides each child of PlayerTable by its name, then repositions the table.
 */
using UnityEngine;

public class searchInput : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnSubmit(){
		UIInput txt = transform.GetComponent<UIInput>();
		Debug.Log("Got Key "+txt.text);
		
		string search = txt.text;
		GameObject playerTable = GameObject.Find("PlayerTable");
		for(int i=0;i<playerTable.transform.childCount;i++){
			Transform obj = playerTable.transform.GetChild(i);
			// An empty search shows every row. Otherwise the match is a case-insensitive
			// substring, so "ab" keeps "XABc" and hides "Xyz".
			if(search.Length < 1) {
				obj.gameObject.SetActive(true);
			} else 	if(obj.name.ToLower().Contains(search.ToLower())){
					obj.gameObject.SetActive(true);
				}else {
					obj.gameObject.SetActive(false);
				}			
		}
		// Reposition runs once, after every row's active state is set.
		UITable table = playerTable.GetComponent<UITable>();
		table.Reposition();
	}
	
}
