/*
 * Keeps a UISlider and the game's audio volume in step, and saves the slider value under the
 * "audioVol" key.
 */
using UnityEngine;

public class audioVolBtn : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// On enable, the slider is restored from the saved value. With no saved key, it keeps the
	/// value it already has.
	/// </summary>
	void OnEnable(){
		if(PlayerPrefs.HasKey("audioVol")){
			UISlider sld = gameObject.GetComponent<UISlider>();
			sld.sliderValue = PlayerPrefs.GetFloat("audioVol");
		}
	}
	
	
	/// <summary>
	/// This runs on both press and release, so it applies and saves the slider value as it is at
	/// that moment.
	/// </summary>
	void OnPress (bool pressed){
		UISlider sld = gameObject.GetComponent<UISlider>();
		SlotsManager.instance.audioVol(sld.sliderValue);
		PlayerPrefs.SetFloat("audioVol", sld.sliderValue);
	}
	
	void OnDrag(Vector2 drag){
		UISlider sld = gameObject.GetComponent<UISlider>();
		SlotsManager.instance.audioVol(sld.sliderValue);
		Debug.Log("Audio vol: "+sld.sliderValue);
		PlayerPrefs.SetFloat("audioVol", sld.sliderValue);
	}
}
