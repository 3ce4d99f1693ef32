/*
 * Manages a set of modal dialogs that are found in the scene by name. Awake stores and hides each
 * one. Each of the specific show methods hides whatever is open, activates its own dialog, fills
 * its labels and finishes through ShowDialog. The open dialog is held in the dialog field, and
 * opening another pushes the current one onto dialogQueue. HideDialog takes the newest entry back
 * into view, so dialogs stack last in, first out. The "Map Cam" object is switched off when a
 * dialog opens over an empty screen and is switched back on only when HideDialog finds the queue
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupDialog : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if more than one PopupDialog wakes, the last one to run Awake is the one
	/// reached through it.
	/// </summary>
	public static PopupDialog instance;
	
	/// <summary>
	/// Dialog roots, assigned once in Awake. They stay in the scene for the whole run and are only
	/// switched active or inactive.
	/// </summary>
	GameObject buyGoldDialog;
	GameObject getGoldDialog;
	GameObject popupMsgDialog;
	GameObject dailyBonusDialog;
	GameObject timeLeftDialog;
	GameObject bonusLevelDialog;
	GameObject awardMsgDialog;
	GameObject giveGoldDialog;
	GameObject askGoldDialog;
	GameObject rateMeMsgDialog;
	GameObject startGameDialog;
	GameObject gameFailedDialog;
	GameObject gameWonDialog;
	GameObject youWinDialog;
	GameObject outofMovesDialog;
	GameObject outofTimeDialog;
	GameObject yourMsgDialog;
	GameObject powerupItemBuy;
	GameObject purchaseSuccessDialog;
	GameObject playerRequestDialog;
	GameObject optionsDialog;
	GameObject titleDialog;
	GameObject playerRequestDropDownDialog;
	internal static Font arial;
	
	/// <summary>
	/// The dialog now on screen, or null when none is open; checkDialog and HideDialog both branch
	/// on whether this is null.
	/// </summary>
	public GameObject dialog;
	
	GameObject popupText;
	UILabel popupUILabel;
	GameObject titlePrefab;
	UILabel titleUILabel;
	GameObject closeBtn;
	Camera mainCam;
	Camera currentCam;
	UICamera mainUICam;
	UICamera currentUICam;
	GameObject mainCamObj;
	
	bool switchCam;

	/// <summary>
	/// Used as a stack: checkDialog appends the dialog being covered, and HideDialog removes and
	/// reopens the last element.
	/// </summary>
	public List<GameObject> dialogQueue = new List<GameObject>();

	public float startTime = 0;

	/// <summary>
	/// True while a dialog is shown. HideDialog sets it false, but it becomes true again at once if
	/// a queued dialog is restored.
	/// </summary>
	public bool DialogEnabled = true;

	/// <summary>
	/// GameObject.Find only returns active objects, so every dialog must be active in the scene
	/// when Awake runs; one already inactive would yield null and the SetActive call after it would
	/// throw. Hiding them all here also means later Find calls for label names hit only the dialog
	/// that is open.
	/// </summary>
	void Awake(){
		instance = this;
		yourMsgDialog = GameObject.Find ("yourMsgDialog");
		yourMsgDialog.SetActive(false);
		buyGoldDialog = GameObject.Find ("buyGoldDialog");
		buyGoldDialog.SetActive(false);
		getGoldDialog = GameObject.Find ("getGoldDialog");
		getGoldDialog.SetActive(false);
		popupMsgDialog = GameObject.Find ("popupMsgDialog");
		popupMsgDialog.SetActive(false);
		dailyBonusDialog = GameObject.Find ("dailyBonusDialog");
		dailyBonusDialog.SetActive(false);
		timeLeftDialog = GameObject.Find ("bonusTimeLeftDialog");
		timeLeftDialog.SetActive(false);
		bonusLevelDialog = GameObject.Find ("bonusLevelDialog");
		bonusLevelDialog.SetActive(false);
		awardMsgDialog = GameObject.Find ("awardMsgDialog");
		awardMsgDialog.SetActive(false);
		giveGoldDialog = GameObject.Find ("giveGoldDialog");
		giveGoldDialog.SetActive(false);
		askGoldDialog = GameObject.Find ("askGoldDialog");
		askGoldDialog.SetActive(false);
		rateMeMsgDialog = GameObject.Find ("rateMeMsgDialog");
		rateMeMsgDialog.SetActive(false);
		startGameDialog = GameObject.Find ("startGameDialog");
		startGameDialog.SetActive(false);
		gameFailedDialog = GameObject.Find ("gameFailedDialog");
		gameFailedDialog.SetActive(false);
		gameWonDialog = GameObject.Find ("gameWonDialog");
		gameWonDialog.SetActive(false);
		outofMovesDialog = GameObject.Find ("outofMovesDialog");
		outofMovesDialog.SetActive(false);
		outofTimeDialog = GameObject.Find ("outofTimeDialog");
		outofTimeDialog.SetActive(false);
		powerupItemBuy = GameObject.Find ("powerupItemBuy");
		powerupItemBuy.SetActive(false);
		purchaseSuccessDialog = GameObject.Find ("purchaseSuccessDialog");
		purchaseSuccessDialog.SetActive(false);
		playerRequestDialog = GameObject.Find ("playerRequestDialog");
		playerRequestDialog.SetActive(false);
		optionsDialog = GameObject.Find ("optionsDialog");
		optionsDialog.SetActive(false);
		titleDialog = GameObject.Find ("titleDialog");
		titleDialog.SetActive(false);
		playerRequestDropDownDialog = GameObject.Find ("playerRequestDropDownDialog");
		playerRequestDropDownDialog.SetActive(false);
		youWinDialog = GameObject.Find ("youWinDialog");
		youWinDialog.SetActive(false);
		
		dialog = null;
		DialogEnabled = false;
	}
	
	void Start () {
	}
	
	/// <summary>
	/// Starts the title music, shows the title dialog and raises the manager's titleShowing flag
	/// before the common ShowDialog step.
	/// </summary>
	public void ShowTitleDialog(){
		checkDialog ();
		SlotsManager.instance.audioTitleBgm.Play();
		dialog = titleDialog;
		dialog.SetActive(true);
		GameObject newObj = GameObject.Find ("fb100kbonus");
		// Both branches disable the renderer, so the fb100kbonus object is hidden whether or not
		// the PlayerPrefs key exists.
		if (!PlayerPrefs.HasKey ("fb100kbonus")) {
			newObj.transform.renderer.enabled = false;
		} else {
			newObj.transform.renderer.enabled = false;
		}
		SlotsManager.instance.titleShowing = true;
		ShowDialog();
	}
	
	/// <summary>
	/// Fills the start-of-level dialog with level, target and objective text and shows up to three
	/// stars.
	/// </summary>
	public void ShowStartGameDialog(string levelStr, string targetStr,string objStr, int star){
		checkDialog ();
		dialog = startGameDialog;
		// The dialog must be active before the Find calls below, since GameObject.Find skips
		// inactive objects; the labels are looked up by names other dialogs share, and only this
		// one is active now.
		dialog.SetActive(true);		
		// Only when logged in to Facebook. The tag tested is that of playerViewOffset itself, so
		// the test gives the same answer for every child. Destroy is deferred to the end of the
		// frame, so childCount stays fixed while the loop runs.
		if (FB.IsLoggedIn) {
			GameObject playerViewOffset = GameObject.Find ("playerViewOffset");
			for (int i=0; i<playerViewOffset.transform.childCount; i++) {
				if (!playerViewOffset.transform.tag.Equals("PlayerFrame")) {
				    GameObject.Destroy (playerViewOffset.transform.GetChild(i).gameObject);


				}
			}
		}

		GameObject gameObj = GameObject.Find("gameObjText");
		GameObject gameObjTarget = GameObject.Find("gameObjTargetText");
		GameObject gameObjLevel = GameObject.Find("gameObjLevelText");

		// Lights stars sgstar1 to sgstar3 up to the star count: star = 2 shows sgstar1 and sgstar2
		// and hides sgstar3; 0 or less hides all, 3 or more shows all.
		for (int i=0; i<3; i++){
			int k = i+1;
			GameObject newObj = GameObject.Find("sgstar"+k);
			if (star >= k) {
				newObj.transform.renderer.enabled = true;
			}else{
				newObj.transform.renderer.enabled = false;
			}
		}

		UILabel gameObjLabel = gameObj.GetComponent(typeof(UILabel)) as UILabel;
		UILabel targetObjLabel = gameObjTarget.GetComponent(typeof(UILabel)) as UILabel;
		UILabel levelObjLabel = gameObjLevel.GetComponent(typeof(UILabel)) as UILabel;
		targetObjLabel.text = targetStr;
		gameObjLabel.text = objStr;
		levelObjLabel.text = levelStr;

		ShowDialog();
	}
		
	/// <summary>
	/// Shows the failure dialog, plays the fail sound, lowers volume through audioVol, clears Floor
	/// objects and asks ServerManager to load the score.
	/// </summary>
	public void ShowGameFailedDialog(string levelStr, string targetStr, string objStr, int star){
		checkDialog ();
		dialog = gameFailedDialog;
		dialog.SetActive(true);

		SlotsManager.instance.audioFailWin.Play();
		SlotsManager.instance.audioVol(0.1f);

		// FindGameObjectsWithTag throws a UnityException when the tag is not defined; that case is
		// only logged so the dialog still opens.
		try {
			GameObject[] floorList = GameObject.FindGameObjectsWithTag("Floor");
			if (floorList != null){
				for (int i=0; i<floorList.Length; i++) {
					GameObject.Destroy(floorList[i]);
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}

		if (FB.IsLoggedIn) {
			GameObject playerViewOffset = GameObject.Find ("playerViewOffset");
			for (int i=0; i<playerViewOffset.transform.childCount; i++) {
				if (!playerViewOffset.transform.tag.Equals("PlayerFrame")) {
					GameObject.Destroy (playerViewOffset.transform.GetChild(i).gameObject);
				}
			}
		}

		ServerManager.instance.LoadScore ();

		GameObject gameObj = GameObject.Find("gameObjText");
		GameObject gameObjTarget = GameObject.Find("gameObjTargetText");
		GameObject gameObjLevel = GameObject.Find("gameObjLevelText");
		
		UILabel gameObjLabel = gameObj.GetComponent(typeof(UILabel)) as UILabel;
		UILabel targetObjLabel = gameObjTarget.GetComponent(typeof(UILabel)) as UILabel;
		UILabel levelObjLabel = gameObjLevel.GetComponent(typeof(UILabel)) as UILabel;
		targetObjLabel.text = targetStr;
		gameObjLabel.text = objStr;
		levelObjLabel.text = levelStr;

		ShowDialog();
	}
	
	/// <summary>
	/// Same steps as the start dialog, plus removing Floor objects and writing the score label.
	/// </summary>
	public void ShowGameWonDialog(string levelStr, string targetStr, string objStr, int star, int score){
		checkDialog ();
		dialog = gameWonDialog;
		dialog.SetActive(true);
		
		try {
			GameObject[] floorList = GameObject.FindGameObjectsWithTag("Floor");
			if (floorList != null){
				for (int i=0; i<floorList.Length; i++) {
					GameObject.Destroy(floorList[i]);
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}

		if (FB.IsLoggedIn) {
			GameObject playerViewOffset = GameObject.Find ("playerViewOffset");
			for (int i=0; i<playerViewOffset.transform.childCount; i++) {
				if (!playerViewOffset.transform.tag.Equals("PlayerFrame")) {
					GameObject.Destroy (playerViewOffset.transform.GetChild(i).gameObject);
				}
			}
		}

		GameObject gameObj = GameObject.Find("gameObjText");
		GameObject gameObjTarget = GameObject.Find("gameObjTargetText");
		GameObject gameObjLevel = GameObject.Find("gameObjLevelText");
		GameObject gameObjScore = GameObject.Find("gameObjScoreText");
		
		for (int i=0; i<3; i++){
			int k = i+1;
			GameObject newObj = GameObject.Find("sgstar"+k);
			if (star >= k) {
				newObj.transform.renderer.enabled = true;
			}else{
				newObj.transform.renderer.enabled = false;
			}
		}
		
		UILabel gameObjLabel = gameObj.GetComponent(typeof(UILabel)) as UILabel;
		UILabel targetObjLabel = gameObjTarget.GetComponent(typeof(UILabel)) as UILabel;
		UILabel levelObjLabel = gameObjLevel.GetComponent(typeof(UILabel)) as UILabel;
		UILabel gameObjScoreLabel = gameObjScore.GetComponent(typeof(UILabel)) as UILabel;
		targetObjLabel.text = targetStr;
		gameObjLabel.text = objStr;
		levelObjLabel.text = levelStr;
		// Score 1200 gives the label "Score: 1200"; ShowYouWinDialog writes the bare number
		// instead.
		gameObjScoreLabel.text = "Score: " + score.ToString();

		ShowDialog();
	}

	/// <summary>
	/// Clears Floor objects, plays both win sounds, sets volume through audioVol and writes only
	/// the score.
	/// </summary>
	public void ShowYouWinDialog(int score){
		checkDialog ();
		dialog = youWinDialog;
		dialog.SetActive(true);
		
		try {
			GameObject[] floorList = GameObject.FindGameObjectsWithTag("Floor");
			if (floorList != null){
				for (int i=0; i<floorList.Length; i++) {
					GameObject.Destroy(floorList[i]);
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}

		SlotsManager.instance.audioSmallWin.Play();
		SlotsManager.instance.audioBigWin.Play();
		SlotsManager.instance.audioVol(0.01f);
		
		GameObject gameObjScore = GameObject.Find("gameObjScoreText");
		
		UILabel gameObjScoreLabel = gameObjScore.GetComponent(typeof(UILabel)) as UILabel;
		gameObjScoreLabel.text = score.ToString();
		
		ShowDialog();
	}

	/// <summary>
	/// The target text is not put on a label here; it is stored, with the level and objective text,
	/// on the GiveUpButton component so that button has them later.
	/// </summary>
	public void ShowOutOfMovesDialog(string levelStr, string targetStr, string objStr, int star){
		checkDialog ();
		dialog = outofMovesDialog;
		dialog.SetActive(true);
		
		try {
			GameObject[] floorList = GameObject.FindGameObjectsWithTag("Floor");
			if (floorList != null){
				for (int i=0; i<floorList.Length; i++) {
					GameObject.Destroy(floorList[i]);
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}

		// "Giveup Button" is found only while this dialog is active; if it is missing, the
		// GetComponent call throws.
		GameObject giveupButton = GameObject.Find ("Giveup Button");
		GiveUpButton giveUpBtn = giveupButton.GetComponent (typeof(GiveUpButton)) as GiveUpButton;
		giveUpBtn.levelObjText = levelStr;
		giveUpBtn.targetObjText = targetStr;
		giveUpBtn.gameObjText = objStr;

		GameObject gameObj = GameObject.Find("gameObjText");
		GameObject gameObjLevel = GameObject.Find("gameObjLevelText");
		
		UILabel gameObjLabel = gameObj.GetComponent(typeof(UILabel)) as UILabel;
		UILabel levelObjLabel = gameObjLevel.GetComponent(typeof(UILabel)) as UILabel;
		gameObjLabel.text = objStr;
		levelObjLabel.text = levelStr;
		
		ShowDialog();
	}

	/// <summary>
	/// Same steps as ShowOutOfMovesDialog, applied to the out-of-time dialog.
	/// </summary>
	public void ShowOutOfTimeDialog(string levelStr, string targetStr, string objStr, int star){
		checkDialog ();
		dialog = outofTimeDialog;
		dialog.SetActive(true);
		
		try {
			GameObject[] floorList = GameObject.FindGameObjectsWithTag("Floor");
			if (floorList != null){
				for (int i=0; i<floorList.Length; i++) {
					GameObject.Destroy(floorList[i]);
				}
			}
		} catch (Exception e) {
			Debug.Log(e.Message);
		}
		
		GameObject giveupButton = GameObject.Find ("Giveup Button");
		GiveUpButton giveUpBtn = giveupButton.GetComponent (typeof(GiveUpButton)) as GiveUpButton;
		giveUpBtn.levelObjText = levelStr;
		giveUpBtn.targetObjText = targetStr;
		giveUpBtn.gameObjText = objStr;

		GameObject gameObj = GameObject.Find("gameObjText");
		GameObject gameObjLevel = GameObject.Find("gameObjLevelText");
		
		UILabel gameObjLabel = gameObj.GetComponent(typeof(UILabel)) as UILabel;
		UILabel levelObjLabel = gameObjLevel.GetComponent(typeof(UILabel)) as UILabel;
		gameObjLabel.text = objStr;
		levelObjLabel.text = levelStr;
		
		ShowDialog();
	}

	/// <summary>
	/// BuyItemDialog fills the purchase view from the item after activation, so its own lookups can
	/// find the dialog's children.
	/// </summary>
	public void ShowInAppItemBuyDialog(InAppItem myItem){
		checkDialog ();
		dialog = powerupItemBuy;
		dialog.SetActive(true);
		BuyItemDialog.updateBuyItemDialog (myItem);
		ShowDialog();
	}

	public void ShowChkMsgDialog(){
		// Within the first 10 seconds after a level loads this does nothing at all: no dialog is
		// queued or shown and the map camera is left alone.
		if (Time.timeSinceLevelLoad > 10f) {
			checkDialog ();
			dialog = yourMsgDialog;
			dialog.SetActive(true);
			ShowDialog();
		}
	}
	
	/// <summary>
	/// Preselects the popup list entry whose text is the title AppRequest gives for this request
	/// type, and stores the type for the send button.
	/// </summary>
	public void ShowDropDownReqDialog(int requestType){
		checkDialog ();
		dialog = playerRequestDropDownDialog;
		Debug.Log ("DropDownReqDialog");
		dialog.SetActive(true);
		UIPopupList reqPopup = GameObject.Find("reqPopup").transform.GetComponent<UIPopupList>();
		AppRequest req = AppRequest.getAppRequestMsg(requestType);
		reqPopup.selection = req.title;
		// A static field, so the value holds for whichever send button runs next until another
		// show method overwrites it.
		sendPlayerRequestBtn.requestType = requestType;
		GameObject reqTitle = GameObject.Find("reqBoxTitle");
		UILabel reqLabel = reqTitle.GetComponent<UILabel>();
		reqLabel.text = "Friends";
		dialog.SetActive(true);
		ShowDialog();
	}

	/// <summary>
	/// The request dialog is shared by four actions that differ only in the title text and the
	/// request type: 1 ask for gold, 2 give gold, 3 give life, 4 ask for life.
	/// </summary>
	public void ShowAskLifeDialog(){
		checkDialog ();
		dialog = playerRequestDialog;
		Debug.Log ("Ask for Life");
		dialog.SetActive(true);
		sendPlayerRequestBtn.requestType = 4;
		GameObject reqTitle = GameObject.Find("reqBoxTitle");
		UILabel reqLabel = reqTitle.GetComponent<UILabel>();
		reqLabel.text = "Ask for Life";
		dialog.SetActive(true);
		ShowDialog();
	}

	public void ShowGiveLifeDialog(){
		checkDialog ();
		dialog = playerRequestDialog;
		dialog.SetActive(true);
		sendPlayerRequestBtn.requestType = 3;
		GameObject reqTitle = GameObject.Find("reqBoxTitle");
		UILabel reqLabel = reqTitle.GetComponent<UILabel>();
		reqLabel.text = "Give Life";
		ShowDialog();
	}

	public void ShowAwardMsgDialog(){
		checkDialog ();
		dialog = awardMsgDialog;
		dialog.SetActive(true);
		ShowDialog();
	}
	
	public void ShowGiveGoldDialog(){
		checkDialog ();
		dialog = playerRequestDialog;
		dialog.SetActive(true);
		sendPlayerRequestBtn.requestType = 2;
		GameObject reqTitle = GameObject.Find("reqBoxTitle");
		UILabel reqLabel = reqTitle.GetComponent<UILabel>();
		reqLabel.text = "Give Gold";
		dialog.SetActive(true);
		ShowDialog();
	}
	
	public void ShowAskGoldDialog(){
		checkDialog ();
		dialog = playerRequestDialog;
		dialog.SetActive(true);
		Debug.Log ("Ask for Gold");
		dialog.SetActive(true);
		sendPlayerRequestBtn.requestType = 1;
		GameObject reqTitle = GameObject.Find("reqBoxTitle");
		UILabel reqLabel = reqTitle.GetComponent<UILabel>();
		reqLabel.text = "Ask for Gold";
		dialog.SetActive(true);
		ShowDialog();
	}
	
	/// <summary>
	/// BonusMeterDialog refreshes its figures after the dialog is active.
	/// </summary>
	public void ShowBonusLevelDialog(){
		checkDialog ();
		dialog = bonusLevelDialog;
		dialog.SetActive(true);
		BonusMeterDialog.updateBonusStats();
		ShowDialog();
	}
	
	public void ShowOptionsDialog(){
		checkDialog ();
		dialog = optionsDialog;
		dialog.SetActive(true);
		ShowDialog();
	}
	
	public void ShowRateMeMsgDialog(){
		checkDialog ();
		dialog = rateMeMsgDialog;
		dialog.SetActive(true);
		ShowDialog();
	}
	
	public void ShowTimeLeftDialog(){
		checkDialog ();
		dialog = timeLeftDialog;
		dialog.SetActive(true);
		ShowDialog();
	}
	
	/// <summary>
	/// The gold bank contents are refreshed on opening; ShowPurchaseSuccessDialog refreshes them
	/// too.
	/// </summary>
	public void ShowBuyGoldDialog(){
		checkDialog ();
		dialog = buyGoldDialog;
		dialog.SetActive(true);
		GoldBankDialog.updateGoldBankDialog ();
		ShowDialog();
	}

	public void ShowPurchaseSuccessDialog(){
		checkDialog ();
		dialog = purchaseSuccessDialog;
		dialog.SetActive(true);
		GoldBankDialog.updateGoldBankDialog ();
		ShowDialog();
	}
	
	public void ShowGetGoldDialog(){
		checkDialog ();
		dialog = getGoldDialog;
		dialog.SetActive(true);
		ShowDialog();
	}
	
	/// <summary>
	/// Writes the message and title into the "msg" and "title" labels and keeps both labels in
	/// fields, which SetTitle relies on.
	/// </summary>
	public void ShowPopupMessage(string message, string title){
		checkDialog ();
		dialog = popupMsgDialog;
		dialog.SetActive(true);
		popupText = GameObject.Find("msg");
		popupUILabel = popupText.GetComponent(typeof(UILabel)) as UILabel;
		popupUILabel.text = message;
		titlePrefab = GameObject.Find("title");
		titleUILabel = titlePrefab.GetComponent(typeof(UILabel)) as UILabel;
		titleUILabel.text = title;
		ShowDialog();
	}

	public void ShowDailyBonusDialog(){
		checkDialog ();
		dialog = dailyBonusDialog;
		dialog.SetActive(true);
		ShowDialog();
	}
	
	/// <summary>
	/// Final step shared by the show methods: ensures the dialog is active, gives it an
	/// AudioListener if it has none, marks a dialog as enabled and moves it to a fixed world
	/// position, so each dialog appears in the same place.
	/// </summary>
	public void ShowDialog(){
		dialog.SetActive(true);

		// The null check keeps a dialog restored from the queue from getting a second listener if
		// it still holds one.
		if (dialog.GetComponent<AudioListener>() == null) {
			dialog.AddComponent<AudioListener>();
		}

		DialogEnabled = true;
		dialog.transform.position = new Vector3(0,0,-35);
	}
	
	/// <summary>
	/// Does nothing when no dialog is open. Otherwise it closes the current one and either reopens
	/// the newest queued dialog or, with an empty queue, turns the map camera back on.
	/// </summary>
	public void HideDialog() {
		if (dialog != null) {
		DialogEnabled = false;
		dialog.SetActive(false);
		// ShowDialog adds an AudioListener to each dialog it shows. It is removed here, at once, so
		// the hidden dialog does not keep one and the same dialog restored from the queue gets a
		// new one.
		DestroyImmediate(dialog.GetComponent<AudioListener>());
			Debug.Log("Queue: "+dialogQueue.Count);
			// Example: title open, then options opened over it (title queued), then HideDialog
			// closes options and reopens title; a second HideDialog finds the queue empty and
			// restores Map Cam.
			if (dialogQueue.Count > 0){
				dialog = dialogQueue[dialogQueue.Count-1];
				dialogQueue.RemoveAt(dialogQueue.Count-1);
				ShowDialog();
			}else{
				// mainCamObj is set only in checkDialog's null branch, which runs when the first
				// dialog opens.
				mainCamObj.SetActive(true);
				dialog = null;
			}
			Debug.Log("Hide Dialog");
		}
	}

	/// <summary>
	/// Must run before a new dialog is assigned. With a dialog open it queues and hides that
	/// dialog; with none open it finds and switches off "Map Cam", which has to be active then for
	/// Find to see it.
	/// </summary>
	public void checkDialog(){
		if (dialog != null){
			dialogQueue.Add(dialog);
			dialog.SetActive(false);
		}else{
			mainCamObj = GameObject.Find ("Map Cam");
			mainCamObj.SetActive(false);
		}
	}

	/// <summary>
	/// titleUILabel is assigned only in ShowPopupMessage, so that method must have run first or
	/// this throws a NullReferenceException.
	/// </summary>
	public void SetTitle (string message){
		titleUILabel.text = message;
	}

}
