/*
 * Controls the title screen, credits, map and loading views by moving objects to on-camera or
 * far-negative positions and by switching renderers and music. Awake publishes instance for other
 * scripts. StartPlay and ShowMap put "map" at the same spot. HideMap ends loading, hides the user
 * frames, and pushes the map and leaderboard away.
 */
using UnityEngine;
using Facebook;

public class titleScreen : MonoBehaviour 
{
	
	public AudioSource titleBGM;
	public AudioSource titleClick;
	public AudioSource cysaVik;
	public GameObject creditsScreen;
	public GameObject fbcTitle;
	public GameObject leaderboard;
	public static titleScreen instance;
	public GameObject loading;
	public bool isShowing = false;
	public bool isFBLogin = false;
	
	void Awake(){
		instance = this;
	}
	// Use this for initialization
	void Start () 
	{ 
		creditsScreen = GameObject.Find("titleCredits");
		fbcTitle = GameObject.Find("fbcTitle");
		// Credits stay parked off-camera and hidden until ShowCredits.
		creditsScreen.transform.localPosition = new Vector3(-30f,-30f,-30f);
		creditsScreen.transform.renderer.enabled = false;
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		 
	}



	public void ShowLoading()
	{
		loading.transform.renderer.enabled = true;
		loading.transform.localPosition = new Vector3(0f,0f,-35f);
		
	}
	/// <summary>
	/// Also moves the title screen itself away and unmutes SlotsManager music, so it ends the title
	/// view as well as hiding the loading object.
	/// </summary>
	public void HideLoading()
	{
		titleBGM.Stop();
		loading.transform.renderer.enabled = false;
		loading.transform.localPosition = new Vector3(-30f,-30f,-2f);
		transform.position = new Vector3(-50f,-50f,-2f);
		SlotsManager.instance.bgmUnMute();
	}
	
	public void ShowCredits()
	{         
		titleBGM.Stop();
		// The credits swap title music for the cysaVik track, and HideCredits swaps them back.
		cysaVik.Play();	
    	creditsScreen.transform.renderer.enabled = true;       
		creditsScreen.transform.localPosition = new Vector3(0f,-3f,-25f);
	}
	
	public void HideCredits()
	{         
		titleBGM.Play();
		cysaVik.Stop();	
    	creditsScreen.transform.renderer.enabled = false;       
		creditsScreen.transform.localPosition = new Vector3(-30f,-30f,-2f);
	}
	
	public void StartPlay()
	{
		isShowing = false;
    	cysaVik.Stop();
		titleClick.Play();	
    	isShowing = false;
    	// The map is found by name on each call, so it must be an active scene object.
    	GameObject map = GameObject.Find("map");
    	map.transform.position = new Vector3(-0.3f,6f,0f);
		transform.localPosition = new Vector3(-50f,-50f,-50f);
		
	}
	
	public void HideMap()
	{
		titleBGM.Stop();
    	// HideLoading also stops titleBGM and unmutes the slots music.
    	HideLoading();
    	SocialManager.instance.HideUserFrames();
    	GameObject map = GameObject.Find("map");
    	map.transform.position = new Vector3(-500f,-500f,-25f);
    	leaderboard.transform.position = new Vector3(-500f,-500f,-25f);
	}
	
	public void ShowMap()
	{
		titleBGM.Play();
    	GameObject map = GameObject.Find("map");
    	map.transform.position = new Vector3(-0.3f,6f,0f);
    	leaderboard.transform.position = new Vector3(0f,0f,-25f);
	}

}
