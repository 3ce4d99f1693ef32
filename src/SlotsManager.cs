/*
 * Runs a five-reel, three-row slot machine scene and keeps its credits, per-line bet, line count,
 * denomination and bonus meter in PlayerPrefs. A spin goes from doSpin to SpinAction, which
 * charges the bet, gets a result from slotsResults.proc_spin and credits the win at once.
 * SpinAction then waits while scrollReels spins the 3D reels with torque, genResReel paints result
 * symbols into the reel textures, and FixedUpdate calls checkReel to snap each reel to its rest
 * angle. Once reelDone is set, SpinAction places the result symbols and starts the win, payout and
 * bonus coroutines, which count displayed values up toward the stored totals. The bet-changing
 * methods and doSpin call payAll first, which stops those coroutines and jumps the displays to
 * their final values.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Awake stores the component in the static instance, and other scripts reach it through
/// SlotsManager.instance. LoadStats, called from Start, reads instance too, which works because
/// Awake runs before Start.
/// </summary>
public class SlotsManager : MonoBehaviour {
	
	internal static string GameTitle = "Face Slots";
	
	// singleton
	public static SlotsManager instance;
	
	/// <summary>
	/// Result engine. Start reuses SlotsResults.instance when it exists and otherwise constructs a
	/// new one.
	/// </summary>
	public SlotsResults slotsResults;
	/// <summary>
	/// Pay line count. Start looks up scene objects named "1" through this number, and WinLineAnim
	/// reads a winning line number above it as a bonus round offset.
	/// </summary>
	public int lines = 100;
	
	// prefabs
	public GameObject[] symbolPrefabs;
	public GameObject[] linePrefabs;
	/// <summary>
	/// Grid symbol objects, filled column by column with three per column by ResetSymbols and
	/// displaySyms, so the slot index is column*3 plus the row position. Its length also sets how
	/// many selects and selectWins are made.
	/// </summary>
	public GameObject[] symbols;
	public GameObject[] wheelAmim;
	
	public GameObject payTable;
	
	/// <summary>
	/// Read by TimedBonus: the timed app request is sent only while this is false.
	/// </summary>
	public bool isAlive;
	
	// game vars
	public bool titleShowing = true;
	
	public bool audioState = true;
	public bool soundState = true;
	
	internal int messages;	
	
	internal int currentLevel;
	
	/// <summary>
	/// Stored balance. It changes as soon as a bet is charged or a win is credited, and
	/// displayCreditAmt trails behind it during the count-up.
	/// </summary>
	public int creditAmt = 100;
	
	public int betLines = 5;
	public int betAmt = 1;
	/// <summary>
	/// SetScore recomputes this as betLines times betAmt, so other writes are overwritten on the
	/// next refresh.
	/// </summary>
	public int totalBetAmt = 5;
	
	/// <summary>
	/// betAmt is kept as a coin count times this value. The bet methods divide by it, step the coin
	/// count and multiply back.
	/// </summary>
	public int curDenom = 1;
	
	internal GameObject playerView;
	
	public AudioSource audioBgm;
	public AudioSource audioBgm2;
	public AudioSource audioBgm3;
	
	public AudioSource audioSpinBgm;
	public AudioSource audioBigWin;
	
	public AudioSource audioClick;
	public AudioSource audioLever;
	public AudioSource audioReelStop;
	public AudioSource audioSmallWin;
	public AudioSource audioFailWin;
	
	public AudioSource audioTitleBgm;
	public AudioSource audioTitleClick;
	
	public AudioSource[] winAudios;
	
	public GameObject maxBetSpinPrefab;
	public GameObject spinPrefab;
	public GameObject selectLinePrefab;
	public GameObject betPerLinePrefab;
	public GameObject payTablePrefab;
	public GameObject lobbyPrefab;
	public GameObject meterPrefab;
	public GameObject lever1;
	public GameObject lever2;
	public GameObject lever3;
	public GameObject youWinobj;
	public GameObject youWonobj;
	public GameObject symAssets;
	
	/// <summary>
	/// Bonus meter points. Each 100 points is one level (getLevel), the level sets how many lines
	/// are unlocked, and the raw amount picks the background track.
	/// </summary>
	public int bonusAmt = 0;
	
	public int bonusWinAmt = 0;
	public int bonusWin = 0;
	public int goldAmt = 0;
	
	internal TextMesh creditText;
	internal TextMesh winText;
	internal TextMesh linesText;
	internal TextMesh betText;
	internal TextMesh totalBetText;
	internal TextMesh curText;
	internal TextMesh bonusLevelText;
	internal TextMesh bonusAmtText;
	
	/// <summary>
	/// One border object per symbol slot, cloned off-screen in Start. WinLineAnim moves them onto
	/// the symbols of the line being shown.
	/// </summary>
	private ArrayList selects = new ArrayList();
	private ArrayList selectWins = new ArrayList();
	
	/// <summary>
	/// Lags creditAmt while PayoutAnim or PurchaseCredAnim counts up. SetScore shows this value
	/// only while it is below creditAmt.
	/// </summary>
	public int displayCreditAmt = 0;
	public int displayBonusAmt = 0;
	
	/// <summary>
	/// Win shown in the win box. PayoutAnim counts it up from 0, and payAll sets it straight to the
	/// full win.
	/// </summary>
	public int winAmt = 0;
	
	/// <summary>
	/// The five 3D reel parents, rebuilt by generateReel. ShowSpinAnim sizes every per-reel array
	/// from its Count.
	/// </summary>
	private ArrayList spinReels = new ArrayList();
	
	public int[] curDenoms;
	public int curDenomsIdx;
	
	public SlotsResultData data;
	
	public Vector3 scale;
	
	public bool nonBlurWheel;
	
	public bool autoSpin;
	
	public GameObject[] reels;
	public GameObject[] reel3Ds;
	
	/// <summary>
	/// Makes TimedBonus start once, on the first spin that passes the isSpinning check in doSpin.
	/// </summary>
	private bool timedBonusStart;
	/// <summary>
	/// SpinAction sets this together with hasResult. After that, genResReel stops painting a reel
	/// once that reel is marked reelPrep.
	/// </summary>
	private bool startStop;
	/// <summary>
	/// Reels stopped in this spin. checkReel sets reelDone when it reaches 5.
	/// </summary>
	private int counter;
	private int row;
	/// <summary>
	/// Per reel, the number of painting passes genResReel has made. A reel becomes reelPrep
	/// (allowed to stop) at 3.
	/// </summary>
	private int[] rows;
	private bool[] reelStop;
	private bool[] reelPrep;
	private float[] rotateSpeed;
	private float[] startSpeed;
	private float[] rotateAngle;
	private float timeDelta;
	
	/// <summary>
	/// Set by SpinAction when data holds this spin's result, which lets genResReel start painting
	/// result rows.
	/// </summary>
	public bool hasResult;
	/// <summary>
	/// True from doSpin until SpinAction has placed the final symbols. The win animation loops run
	/// only while it is false, and the spin buttons ignore input while it is true.
	/// </summary>
	public bool isSpinning;
	
	private float bgmVolStart = 1f;
	private float bgmVolMute = 1f;
	
	void Awake() {
  		instance = this;
	}
	
	/// <summary>
	/// Order matters here: the TextMesh lookups must come before SetScore, and symbolPrefabs, reels
	/// and symAssets must be found before ResetSymbols paints reel textures.
	/// </summary>
	void Start () {
		if(SlotsResults.instance != null){
			slotsResults = SlotsResults.instance;
		}
		else{
			slotsResults = new SlotsResults();
		}
		
		// Denomination steps that incCur and decCur cycle through. curDenomsIdx indexes into this
		// array.
		curDenoms = new int[] { 1, 5, 10, 25, 50, 100, 200, 500, 1000, 5000, 10000, 50000, 100000 };
		
		creditText = GameObject.Find("Credit Text").GetComponent<TextMesh>();
		winText = GameObject.Find("Win Text").GetComponent<TextMesh>();
		linesText = GameObject.Find("Line Text").GetComponent<TextMesh>();
		betText = GameObject.Find("Bet Text").GetComponent<TextMesh>();
		totalBetText = GameObject.Find("Total Bet Text").GetComponent<TextMesh>();
		curText = GameObject.Find("Currency Text").GetComponent<TextMesh>();
		bonusAmtText = GameObject.Find("Bonus Text").GetComponent<TextMesh>();
		bonusLevelText = GameObject.Find("Bonus Level Text").GetComponent<TextMesh>();	
		
		meterPrefab = GameObject.Find("bonusMeter");
		lever1 = GameObject.Find("lever1");
		lever2 = GameObject.Find("lever2");
		lever3 = GameObject.Find("lever3");
		youWinobj = GameObject.Find("youWinBox");
		youWonobj = GameObject.Find("collectBox");
		symAssets = GameObject.Find("symAssets");
		
		lever1.transform.renderer.enabled = true;
		lever2.transform.renderer.enabled = false;
		lever3.transform.renderer.enabled = false;
		
		for(int i=0; i<symbols.Length; i++) {	
			
			// Clones of the scene objects "select" and "selectWin", parked off-screen at (-5, -5)
			// until WinLineAnim moves them.
			GameObject select = (GameObject)Instantiate(GameObject.Find("select"), new Vector3(-5f, -5f, -2f), Quaternion.identity);
			GameObject selectWin = (GameObject)Instantiate(GameObject.Find("selectWin"), new Vector3(-5f, -5f, -3f), Quaternion.identity);
			
			selects.Add(select);		
			selectWins.Add(selectWin);
		}
		
		reel3Ds = new GameObject[5];
		reels = new GameObject[5];
		
		for(int i=0; i<5; i++) {
			reel3Ds[i] = GameObject.Find("3dReel"+i);
			reels[i] = reel3Ds[i].transform.FindChild("reel").gameObject;
		}
		
		for(int i=0; i<symbolPrefabs.Length; i++) {
			symbolPrefabs[i] = GameObject.Find("symbols_" + i );
		}
		
		linePrefabs = new GameObject[lines];
		
		// Line objects are named by 1-based number, so linePrefabs[0] is the object "1". Each gets
		// a random light color with every channel between 0.5 and 1.
		for(int i=0; i<lines; i++) {
			int index = i + 1;
			linePrefabs[i] = GameObject.Find(""+index);
			linePrefabs[i].transform.renderer.material.color = new Color(UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f), UnityEngine.Random.Range(0.5f, 1f));			
		}
		
		betLines = 5;
		
		// Exceptions from LoadStats are discarded, so the scene still initializes, using whatever
		// values had been set before the failure.
		try {
			LoadStats();
		}catch(Exception e){}

		SetScore();
		ResetSymbols();
		HideAllLines();
		HideSpinAnim();
		hideBonusAnim();
		hideCreditAnim();
		
		for(int s=0; s<symbols.Length; s++){
			symWinAnimOff(symbols[s]);
			symbols[s].transform.renderer.enabled = false;
		}
		
		// The title dialog appears only in the first 10 seconds of app runtime, so reloading this
		// scene later, for example after a bonus scene, skips it.
		if (Time.realtimeSinceStartup < 10f)
			PopupDialog.instance.ShowTitleDialog();
		else
			titleShowing = false;
	}
	
	/// <summary>
	/// Picks a track by bonusAmt: below 5000 the first, below 10000 the second, below 15000 the
	/// third. From 15000 up, r is drawn from 0–9, where 0–3 picks the first, 4–6 the second and 7–9
	/// the third. For example, bonusAmt 7200 plays audioBgm2.
	/// </summary>
	public void playRandomBgm(){
		
		if(bonusAmt < 5000){
			audioBgm.Play();
		}
		else if(bonusAmt < 10000){
			audioBgm2.Play();
		}
		else if(bonusAmt < 15000){
			audioBgm3.Play();
		}
		else{
			int r = UnityEngine.Random.Range(0, 10);
			
			if(r <= 3) {
				audioBgm.Play();
			}	
			else if(r <= 6){
				audioBgm2.Play();
			}
			else if(r <= 10){
				audioBgm3.Play();
			}
		}
		
	}
	
	
	/// <summary>
	/// Turns on the renderer of obj and of its direct children only. Deeper descendants are left as
	/// they are.
	/// </summary>
	public void symWinAnimOn(GameObject obj){
		
		obj.transform.renderer.enabled = true;
		
		if(obj.transform.childCount > 0){
			obj.transform.renderer.enabled = true;
		
			for(int i=0; i < obj.transform.childCount; i++){
					obj.transform.GetChild(i).transform.renderer.enabled = true;
			}
		}
	}
	
	public void symWinAnimOff(GameObject obj){
		
		obj.transform.renderer.enabled = false;
		
		if(obj.transform.childCount > 0){
			obj.transform.renderer.enabled = false;
		
			for(int i=0; i < obj.transform.childCount; i++){
					obj.transform.GetChild(i).transform.renderer.enabled = false;
			}
		}
	}
	
	
	/// <summary>
	/// Flips soundState and applies it as mute to the effect sources, skipping null winAudios
	/// entries. Background tracks are handled by audioToggle.
	/// </summary>
	public void soundToggle(){
	
		if(soundState){
			soundState = false;
		}
		else{
			soundState = true;
		}
		
		audioSpinBgm.mute = !soundState;
		audioBigWin.mute = !soundState;
		audioClick.mute = !soundState;
		audioLever.mute = !soundState;
		audioReelStop.mute = !soundState;
		audioSmallWin.mute = !soundState;
		audioFailWin.mute = !soundState;
		
		for(int i=0; i<winAudios.Length; i++){
			if(winAudios[i] != null)
				winAudios[i].mute = !soundState;
		}
		
	}
	
	/// <summary>
	/// Stops all three tracks and calls playRandomBgm even when muting, so the chosen track keeps
	/// playing muted and is audible again on the next toggle.
	/// </summary>
	public void audioToggle(){
	
		if(audioState){
			audioState = false;
		}
		else{
			audioState = true;
		}
		
		audioBgm.mute = !audioState;
		audioBgm2.mute = !audioState;
		audioBgm3.mute = !audioState;
		
		audioBgm.Stop();
		audioBgm2.Stop();
		audioBgm3.Stop();
			
		playRandomBgm();
	}
	
	public void audioVol(float vol){
		audioBgm.volume = vol;
		audioBgm2.volume = vol;
		audioBgm3.volume = vol;
	}
	
	public void soundVol(float vol){
		audioSpinBgm.volume = vol;
		audioBigWin.volume = vol;
		audioClick.volume = vol;
		audioLever.volume = vol;
		audioReelStop.volume = vol;
		audioSmallWin.volume = vol;
		audioFailWin.volume = vol;
		
		for(int i=0; i<winAudios.Length; i++){
			if(winAudios[i] != null)
				winAudios[i].volume = vol;
		}
	}
	
	/// <summary>
	/// Integer division: bonusAmt 250 gives level 2.
	/// </summary>
	public int getBonusLevel() {
		return bonusAmt/100;
	}
	
	/// <summary>
	/// Fraction of the current level. For bonusAmt 250: (250 - 200) / 100 = 0.5.
	/// </summary>
	public float getBonusProgressBar() {
		int level = getBonusLevel();
		return ((float)bonusAmt - (level*100))/100;
	}
	
	public void bgmMute(){
		audioBgm.mute = true;
		audioBgm2.mute = true;
		audioBgm3.mute = true;
	}
	
	public void bgmUnMute(){
		audioBgm.mute = false;
		audioBgm2.mute = false;
		audioBgm3.mute = false;
		
		audioBgm.Stop();
		audioBgm2.Stop();
		audioBgm3.Stop();
			
		playRandomBgm();
	}
	
		
	/// <summary>
	/// Credit, bet, line and total bet come from the arguments, while bonus and gold come from the
	/// fields. The saved values are then passed on through ServerManager.instance.SaveUser.
	/// </summary>
	public void SaveStats(int creditAmt, int betAmt, int betLines, int totalBetAmt) {
		PlayerPrefs.SetInt("credit", creditAmt);
		PlayerPrefs.SetInt("bonus", bonusAmt);
		PlayerPrefs.SetInt("gold", goldAmt);
		PlayerPrefs.SetInt("bet", betAmt);
		PlayerPrefs.SetInt("line", betLines);
		PlayerPrefs.SetInt("totalBet", totalBetAmt);
		PlayerPrefs.SetString("timestamp", DateTime.Now.ToString());
		
		ServerManager.instance.SaveUser();
		
	}
	

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install loads 0 credits. The bet
	/// and line count are not restored from storage: the bet is reset to 10 and the lines to the
	/// maximum unlocked for the loaded bonus level.
	/// </summary>
	public void LoadStats() {

		try{
			creditAmt = PlayerPrefs.GetInt("credit");
			goldAmt = PlayerPrefs.GetInt("gold");
			bonusAmt = PlayerPrefs.GetInt("bonus");
		}catch(Exception e){}
		
		try{
			// First run: with no "isFirst" key and zero credit, 1000 credits are granted and
			// saved, and the key is written so this happens once.
			if(PlayerPrefs.HasKey("isFirst") == false && creditAmt == 0){
				PlayerPrefs.SetString("isFirst", "no");
				creditAmt = 1000;
				PlayerPrefs.SetInt("credit", creditAmt);
			}
		}catch(Exception e){
			Debug.Log(e.Message);
		}
		
		betAmt = 10;
		
		int lineLimit = BonusAwardManager.getLineUnlockForLevel(SlotsManager.instance.getLevel());
		betLines = lineLimit;
		
		totalBetAmt = betAmt * betLines;
		
		// Display values start equal to the stored totals, so no count-up runs at load.
		displayCreditAmt = creditAmt;
		displayBonusAmt = bonusAmt;
		
		SetScore();
		
	}
	
	/// <summary>
	/// Adds credits, persists them, starts the count-up and refreshes the labels. addCredits does
	/// the same without the immediate SetScore.
	/// </summary>
	public void giveBonusCredits(int amt){
		
		creditAmt += amt;
			
		SaveStats(creditAmt, betAmt, betLines, totalBetAmt);
		
		// PurchaseCredAnim counts displayCreditAmt up to the new creditAmt. It does nothing if the
		// display is already level.
		StartCoroutine("PurchaseCredAnim");
		
		SetScore();
	}
		
	public void addCredits(int amt){
		
			creditAmt += amt;
			
			SaveStats(creditAmt, betAmt, betLines, totalBetAmt);
			
			StartCoroutine("PurchaseCredAnim");
		
	}
	
	/// <summary>
	/// Camera view height is orthographicSize*2 and width is height times the aspect ratio. For
	/// example, size 5 at 1920×1080 gives 10 by about 17.78 world units. Dividing by the sprite's
	/// bounds gives a scale that fills the screen, and the button prefabs copy the same scale.
	/// </summary>
	private void ResizeSpriteToScreen() {
		var sr = GetComponent<SpriteRenderer>();
		
		var height = Camera.main.orthographicSize * 2f;
		var width = height / Screen.height * Screen.width;
		
		scale = new Vector3(width / sr.sprite.bounds.size.x, height / sr.sprite.bounds.size.y, 1);
		transform.localScale = scale;
		
		//keep scale elements
		maxBetSpinPrefab.transform.localScale = scale;
		spinPrefab.transform.localScale = scale;
		selectLinePrefab.transform.localScale = scale;
		betPerLinePrefab.transform.localScale = scale;
		payTablePrefab.transform.localScale = scale;
		lobbyPrefab.transform.localScale = scale;
	}
	
	public void HideAllLines() {
		for(int i=0; i<linePrefabs.Length; i++) {
			linePrefabs[i].renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Shows only the first i lines. i of 0 leaves all hidden.
	/// </summary>
	public void ShowLineUpTo(int i) {
		HideAllLines();
		
		for(int j=0; j<i; j++) {
			linePrefabs[j].renderer.enabled = true;
		}
	}
	
	public void ShowPaytable(){
		
		payTable.renderer.enabled = true;
		payTable.transform.position = new Vector3(0, 0f, -7f);
		
	}
	
	/// <summary>
	/// Works on the coin count: 1 to 10, wrapping from 11 back to 1. Example: curDenom 5 and betAmt
	/// 50 give 10 + 1 = 11, which wraps to 1, so betAmt becomes 5.
	/// </summary>
	public void incBet() {
		payAll();
		betAmt = betAmt / curDenom + 1;
		
		if(betAmt > 10) {
			betAmt = 1;
		}
		
		betAmt = betAmt * curDenom;
		
		SetScore();
	}
	
	/// <summary>
	/// Coin count minus one, with 0 wrapping to 10. Example: curDenom 5 and betAmt 5 give 0, then
	/// 10, so betAmt becomes 50.
	/// </summary>
	public void decBet() {
		payAll();
		
		betAmt = betAmt / curDenom - 1;
		
		if(betAmt > 10) {
			betAmt = 1;
		}
		
		if(betAmt <= 0) {
			betAmt = 10;
		}
		
		betAmt = betAmt * curDenom;
		
		
		SetScore();
	}
	
	public int getLevel(){
		return bonusAmt/100;
	}
	
	/// <summary>
	/// Steps up to the limit unlocked at the current bonus level, then wraps to 1. The line display
	/// is not refreshed here.
	/// </summary>
	public void incLine() {
		payAll();
		
		//unlock lines as per bonus level
		int lineLimit = BonusAwardManager.getLineUnlockForLevel(getLevel());
		
		betLines = betLines + 1;
		
		if(betLines > lineLimit) {
			betLines = 1;
		}
		
		SetScore();
	}
	
	/// <summary>
	/// Values above the unlocked limit are clamped to it, then the chosen number of lines is shown.
	/// </summary>
	public void setLine(int line) {
		payAll();
		
		//unlock lines as per bonus level
		int lineLimit = BonusAwardManager.getLineUnlockForLevel(getLevel());
		
		betLines = line;
		
		if(betLines > lineLimit) {
			betLines = lineLimit;
		}
		
		ShowLineUpTo(betLines);
		
		SetScore();
	}
	
	/// <summary>
	/// Going below 1 wraps to the unlocked limit. If the bonus level has dropped so the count still
	/// exceeds the limit, it resets to 1.
	/// </summary>
	public void decLine() {
		payAll();
		
		//unlock lines as per bonus level
		int lineLimit = BonusAwardManager.getLineUnlockForLevel(getLevel());
		
		betLines = betLines - 1;
		
		if(betLines > lineLimit) {
			betLines = 1;
		}
		
		if(betLines < 1) {
			betLines = lineLimit;
		}
		
		SetScore();
	}
	
	/// <summary>
	/// Keeps the coin count across the change. Example: 3 coins at denomination 5 (betAmt 15)
	/// become 30 at denomination 10. Going past the last step wraps to the first.
	/// </summary>
	public void incCur() {
		payAll();
		
		betAmt /= curDenom;
		
		curDenomsIdx++;
		if(curDenomsIdx >= curDenoms.Length) {
			curDenomsIdx = 0;
		}
		
		curDenom = curDenoms[curDenomsIdx];
		
		betAmt *= curDenom;
		
		SetScore();
	}
	
	/// <summary>
	/// Moving below index 0 wraps to the last denomination.
	/// </summary>
	public void decCur() {
		payAll();
		
		betAmt /= curDenom;
		
		curDenomsIdx--;
		if(curDenomsIdx < 0) {
			curDenomsIdx = curDenoms.Length - 1;
		}
		
		curDenom = curDenoms[curDenomsIdx];
		
		betAmt *= curDenom;
		
		SetScore();
	}
	
	public void SetStats() {
		SetScore();
	}
	
	/// <summary>
	/// Refreshes every label from the fields and recomputes totalBetAmt. The bonus level comes from
	/// bonusAmt, but the in-level amount comes from the lagging displayBonusAmt, so the meter fills
	/// gradually.
	/// </summary>
	public void SetScore() {
		totalBetAmt = betLines * betAmt;
		
		
		curText.text = curDenom.ToString() + " Gold" + (curDenom>1?"":"");
		
		if(displayCreditAmt < creditAmt){
			creditText.text = displayCreditAmt.ToString();
		}
		else{
			creditText.text = creditAmt.ToString();
		}
		winText.text = winAmt.ToString();
		linesText.text = betLines.ToString();
		betText.text = betAmt.ToString();
		totalBetText.text = totalBetAmt.ToString();
		
		int level = getBonusLevel();
		
		// Clamped because the display can lag behind a level-up. Example: bonusAmt 205 and
		// displayBonusAmt 198 give level 2 and -2, shown as 0.
		int levelBonusAmt = displayBonusAmt - (level * 100);
		
		if(levelBonusAmt < 0){
			levelBonusAmt = 0;
		}
			
		bonusAmtText.text = levelBonusAmt.ToString();
		bonusLevelText.text = level.ToString();
		
		// Meter width and position grow with the in-level points. At 50 points the x scale is 1.15
		// and the x position is -3.35 + 1.65 = -1.7.
		meterPrefab.transform.localScale = new Vector3((levelBonusAmt * 2.3f)/100 , 1.35f, 1f);
		meterPrefab.transform.localPosition = new Vector3(-3.35f + (3.3f * levelBonusAmt / 100), -0.07f, -2f);
		
		
	}
	
	private void enableAllButtons() {
	}
	
	/// <summary>
	/// Restores the last grid from "Slots100", the comma-separated symbol indices written by
	/// displaySyms. GetString returns an empty string when the key is missing, and then random
	/// hidden symbols and random reel textures are used. A non-numeric entry makes int.Parse throw.
	/// </summary>
	public void ResetSymbols() {
		int k = 0;
		string resultStr = PlayerPrefs.GetString("Slots100");
		
			if(resultStr.Length < 1){
				for(int j=0; j<5; j++) {
					for(int i=0; i<3; i++) {
						int index = UnityEngine.Random.Range(0, symbolPrefabs.Length);
						// Column j sets x, and row i sets y. For example, j 0 and i 0 place the
						// symbol at (-2.8, -0.92).
						float off1 = -2.8f + 1.4f*j;
						float off2 = 1.28f + 1.1f*i - 2.2f;
						
						Destroy(symbols[k]);
						
						symbols[k] = (GameObject)Instantiate(symbolPrefabs[index], new Vector3(off1, off2, 0f), Quaternion.identity);
						symbols[k].transform.renderer.enabled = false;
						
						k++;
					}
				}
				
				generateReel();
			}
			else {
				
				string[] resultStrSplit = resultStr.Split(',');
				
				int[] results = new int[resultStrSplit.Length];
				
				for(int s=0; s < resultStrSplit.Length; s++){
					results[s] = int.Parse(resultStrSplit[s]);
				}
				
				displaySyms(results);
				
				generateReel();
				
				for(int i=0; i < 5; i++){
					generateResReel(results, i);
				}
			}
		
	}
	
	// spin anim
	public void HideSpinAnim() {
		
		if(spinReels != null){
			for(int i=0; i<spinReels.Count; i++) {
				GameObject reel = spinReels[i] as GameObject;
				
				for(int s=0; s < reel.transform.childCount; s++){
				}
			}
			
		}
	}
	
	bool reelDone = true; 
	bool alive = true;
	
	/// <summary>
	/// Reveals the spinning reel children, hides the static symbols, rebuilds per-reel state for
	/// this spin and clears the phase flags. It then starts scrollReels (torque) and genResReel
	/// (texture painting). checkReel drives the stopping through FixedUpdate.
	/// </summary>
	public void ShowSpinAnim() {
		for(int i=0; i<spinReels.Count; i++) {
			GameObject reel = spinReels[i] as GameObject;
			
			for(int s=0; s < reel.transform.childCount; s++){
					reel.transform.GetChild(s).transform.renderer.enabled = true;
				
			}
		}
		
		for(int i=0; i<symbols.Length; i++) {
			symbols[i].transform.renderer.enabled = false;
		}
		
		counter = 0;
		row = 0;
		startStop = false;
		
		rows = new int[spinReels.Count];
		reelStop = new bool[spinReels.Count];
		reelPrep = new bool[spinReels.Count];
		rotateSpeed = new float[spinReels.Count];
		startSpeed = new float[spinReels.Count];
		rotateAngle = new float[spinReels.Count];
		
		reelDone = false;
		resGensent = false;
		reelGenDone = false;
		reelWaitDone = false;
		
		for(int i=0; i<rows.Length; i++) {
			rows[i] = 0;
			reelStop[i] = false;
			reelPrep[i] = false;
			// Each reel spins at its own random speed. scrollReels multiplies it by 10, giving
			// acceleration torque between -300 and -20 about the local x axis.
			rotateSpeed[i] = UnityEngine.Random.Range(-30f, -2f);
			startSpeed[i] = UnityEngine.Random.Range(-2f, -1f);
			rotateAngle[i] = -1f;
			GameObject reel = spinReels[i] as GameObject;
			// Low drag lets the torque spin the reel. checkReel raises it to 100 when the reel
			// stops.
			reel.rigidbody.angularDrag = 0.5f;
		}
		
		StartCoroutine("scrollReels");
		StartCoroutine("genResReel");
	}
	
	/// <summary>
	/// Physics-step polling of the stop logic, active from ShowSpinAnim until every reel has
	/// stopped.
	/// </summary>
	void FixedUpdate(){
		
		if(reelDone == false)
			checkReel();
		
	}
	
	void checkReel(){
	
		resGensent = true;
		
			// Stopping waits until scrollReels has run once (reelWaitDone) and genResReel has
			// finished a pass (reelGenDone).
			if(reelWaitDone == true && resGensent == true && reelGenDone == true){
				for(int i=0; i<spinReels.Count; i++) {
					
					GameObject reel = spinReels[i] as GameObject;
					
					// Rest pose for reel i: x at 67 degrees and yaw 6 - 3i, so reel 0 sits at 6
					// degrees and reel 4 at -6. Each step lerps a little toward it.
					Quaternion quat = Quaternion.Euler(new Vector3(67, (6 - (3*i)), 0));
					reel.transform.rotation = Quaternion.Lerp(reel.transform.rigidbody.rotation, quat, Time.deltaTime * 0.1f);
					
					if(!reelStop[i] && reelPrep[i]) {
						// A reel allowed to stop (reelPrep) stops when its x angle floors into
						// 65–69, around the 67 rest angle. It is then frozen, snapped exactly,
						// counted and bounced.
						if((Math.Floor(reel.transform.rotation.eulerAngles.x) <= 69) && (Math.Floor(reel.transform.rotation.eulerAngles.x) >= 65)) { //stopping is tricky..
							reel.rigidbody.angularDrag = 100f;
							reel.rigidbody.angularVelocity = new Vector3(0, 0, 0);
							reelStop[i] = true;
							counter++;
							
							audioReelStop.Stop();
							audioReelStop.Play();
							
							reel.transform.rotation =Quaternion.Euler(new Vector3(67, (6 - (3*i)), 0));
							StartCoroutine(tickUpDown(reel, i));
						}
					}
				}
				
				if(counter >= 5) { //reels have taken position, allow stop
					audioSpinBgm.Stop();
					
					reelDone = true;
				}
			
			}
	}
	
	
	/// <summary>
	/// Short bounce after a stop. The first loop tilts x from 67 to 63, the second goes from 62
	/// back to 67, at 0.01 s per step.
	/// </summary>
	IEnumerator tickUpDown(GameObject obj, int j){
		
		for(int i=0; i<5; i++) {			
			obj.transform.rotation = Quaternion.Euler(new Vector3(67-i, (6 - (3*j)), 0));
			yield return new WaitForSeconds(0.01f);
		}
		
		for(int i=5; i>=0; i--) {
			obj.transform.rotation = Quaternion.Euler(new Vector3(67-i, (6 - (3*j)), 0));
			yield return new WaitForSeconds(0.01f);
		}
		
	}
	
	
	/// <summary>
	/// Pushes every reel that is still running every 0.1 s until all have stopped. Setting
	/// reelWaitDone on entry opens checkReel.
	/// </summary>
	IEnumerator scrollReels() {
		
		reelWaitDone = true;
		
		while(reelDone == false){
		
			for(int i=0; i<spinReels.Count; i++) {
				if(!reelStop[i]) {
					GameObject obj = spinReels[i] as GameObject;
					obj.transform.rigidbody.AddRelativeTorque(new Vector3(rotateSpeed[i] * 10f, 0f, 0f), ForceMode.Acceleration);
				}
			}
			
			yield return new WaitForSeconds(0.1f);
		
		}
	}
	
	bool reelWaitDone;
	bool resGensent;
	bool reelGenDone;
	
	/// <summary>
	/// Each pass paints the next row of every reel, waiting 0.1 s after each one. Three passes
	/// paint rows 0–2, rows[i] then reaches 3 and the reel is marked reelPrep. Because SpinAction
	/// sets startStop together with hasResult, painting for that reel then ends.
	/// </summary>
	IEnumerator genResReel(){
		while(isSpinning){
			
			if(resGensent){
				
				for(int i=0; i<spinReels.Count; i++) {
					GameObject obj = spinReels[i] as GameObject;
					
					if(rows[i] >= 3){
						reelPrep[i] = true;
					}
					
						if(!reelPrep[i] || !startStop){
					
							if(hasResult && rows[i] < 5){
								generateResReel(data.slotsResultSet, i, rows[i]);
								rows[i]++;
								yield return new WaitForSeconds(0.1f);
							}
						}
				}
				
				reelGenDone = true;
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	/// <summary>
	/// Collects every slot that is part of any winning line across 100 lines. z walks the slots
	/// column by column (column*3 + row), matching the symbols order, and each such slot's row in
	/// the reel texture is overwritten by clearResReel.
	/// </summary>
	IEnumerator clearWinReel(){
		
		bool[] winPos = new bool[symbols.Length];
		
		for(int j=0; j<100; j++) {	
			for(int i=0; i<symbols.Length; i++) {
				if(data.slotsWinLineSymbolStates[j, i] > 0){
					winPos[i] = true;
				}
			}
		}
		
		int z = 0;
		
		for(int i=0; i<5; i++) {
			for(int j=0; j<3; j++){
				if(winPos[z]){
					clearResReel(data.slotsResultSet, i, j);
				}
				
				z++;
			}
		}
		
		yield return new WaitForSeconds(0.1f);
	}
	
	/// <summary>
	/// Same slot walk as clearWinReel, but repaints each winning slot's row with its result symbol.
	/// </summary>
	IEnumerator unClearWinReel(){
		
		bool[] winPos = new bool[symbols.Length];
		
		for(int j=0; j<100; j++) {	
			for(int i=0; i<symbols.Length; i++) {
				if(data.slotsWinLineSymbolStates[j, i] > 0){
					winPos[i] = true;
				}
			}
		}
		
		int z = 0;
		
		for(int i=0; i<5; i++) {
			for(int j=0; j<3; j++){
				if(winPos[z]){
					generateResReel(data.slotsResultSet, i, j);
				}
				
				z++;
			}
		}
		
		yield return new WaitForSeconds(0.1f);
	}
	
		
	/// <summary>
	/// For each of the five reels, picks random icons and copies up to four icon textures side by
	/// side into the reel's main texture, 256 pixels apart along x, each clipped to 256×256. A
	/// failure on one icon is logged and that slot is skipped. Apply uploads the pixels before the
	/// reel is listed in spinReels.
	/// </summary>
	public void generateReel(){
		
		spinReels.Clear();
		
		for(int j=0; j<5; j++) {
			
			int[] iconNo = new int[20];
			
			for(int i=0; i<5; i++) {
				// Random.Range with int bounds excludes the upper bound, so indices run from 0 to
				// symbolPrefabs.Length - 2.
				iconNo[i] = UnityEngine.Random.Range(0, symbolPrefabs.Length-1);
			}
			
			GameObject reel3D = reel3Ds[j];
			
			GameObject reel = reels[j];
			
			Material reelMat = reel.renderer.materials[0];
			
			Texture2D[] tex = new Texture2D[5];
			
			for(int i=0; i<5; i++) {
				int index = iconNo[i];

				tex[i] = symAssets.transform.renderer.materials[index].mainTexture as Texture2D;
			}
			
			Texture2D main = reelMat.mainTexture as Texture2D;
			
			int offset = 0;
			
			for(int i=0; i < 4; i++) {
				try{
					int index = iconNo[i];
					
					tex[i] = symAssets.transform.renderer.materials[index].mainTexture as Texture2D;
					
					int yOffset = 0;
					int xOffset = offset;
					
					int width = 256;
					int height = 256;
					
					if(tex[i].width < width){
						width = tex[i].width;
					}
					
					if(tex[i].height < height){
						height = tex[i].height;
					}
					
					Debug.Log("Width: " + width + "Height: " + height + " Offset: " + xOffset + "," + yOffset);
					
					main.SetPixels(xOffset, yOffset, width, height, tex[i].GetPixels());
					
					offset += 256;
					
				}catch(Exception e){
					Debug.Log(e.Message);
				}
			}
			
			main.Apply();
			
			reelMat.mainTexture = main;
			
			spinReels.Add(reel3D);
		}
	}
	
	/// <summary>
	/// For each column i, iconNo takes results[3i] to results[3i+2], wrapping index at
	/// symbols.Length, but only column col is painted. Its slots are written at x 0, 256, 512 and
	/// 768 and clipped to 256×256.
	/// </summary>
	void generateResReel(int[] results, int col){
		
		int index = 0;
		
		for(int i=0; i<5; i++) {
			
			int[] iconNo = new int[20];
			
			for(int j=0; j<3; j++) {
				
				if(index >= symbols.Length){
					index = 0;
				}
				
				int result = results[index];
				
				iconNo[j] = result;
				
				index++;
			}
		
			if(i == col){
				GameObject reel = reels[i];
				
				Material reelMat = reel.renderer.materials[0];
				
				Texture2D[] tex = new Texture2D[5];
				
				Texture2D main = reelMat.mainTexture as Texture2D;
				Debug.Log("Texture Size: " + main.width + " , " + main.height);
				
				int offset = 0;
				for(int j=0; j < 4; j++) {
					
					int index2 = iconNo[j];
					
					tex[j] = symAssets.transform.renderer.materials[index2].mainTexture as Texture2D;

					int yOffset = 0;
					int xOffset = offset;
					
					int width = 256;
					int height = 256;
					
					if(tex[j].width < width){
						width = tex[j].width;
					}
					
					if(tex[j].height < height){
						height = tex[j].height;
					}
					
					main.SetPixels(xOffset, yOffset, width, height, tex[j].GetPixels());
					
					offset += 256;
				}
				
				main.Apply();
				
				reelMat.mainTexture = main;
			}
		}
	}
	
	/// <summary>
	/// Paints a single row of column col. The x offset is the sum of the widths of the earlier slot
	/// textures, so with 256-pixel icons row 2 lands at x 512. Rows above 3 return without
	/// painting.
	/// </summary>
	void generateResReel(int[] results, int col, int row){
		
		int index = 0;
		
		if(row > 3){
			return;
		}
		
		for(int i=0; i<5; i++) {
			
			int[] iconNo = new int[20];
			
			for(int j=0; j<3; j++) {
				
				if(index >= symbols.Length){
					index = 0;
				}
				
				int result = results[index];
				
				iconNo[j] = result;
				
				index++;
			}
		
			if(i == col){
				GameObject reel = reels[i];
				
				Material reelMat = reel.renderer.materials[0];
				
				Texture2D[] tex = new Texture2D[5];
				
				Texture2D main = reelMat.mainTexture as Texture2D;
				
				int w2 = 0;
				
				for(int j=0; j < 5; j++) {
					
					int index3 = iconNo[j];
					
					tex[j] = symAssets.transform.renderer.materials[index3].mainTexture as Texture2D;
					
					if(j == row){
						
						int yOffset = 0;
						int xOffset = w2;

						main.SetPixels(xOffset, yOffset, tex[j].width, tex[j].height, tex[j].GetPixels());			
						
					}
					
					w2 += tex[j].width;
				}
				
				main.Apply();
				
				reelMat.mainTexture = main;
			}
		}
	}
	
	/// <summary>
	/// Same row and offset logic as the single-row generateResReel, but every slot uses the texture
	/// of symAssets material 14. The result indices do not change what is drawn.
	/// </summary>
	void clearResReel(int[] results, int col, int row){
		
		int index = 0;
		
		if(row > 3){
			return;
		}
		
		for(int i=0; i<5; i++) {
			
			int[] iconNo = new int[20];
			
			for(int j=0; j<3; j++) {
				
				if(index >= symbols.Length){
					index = 0;
				}
				
				int result = results[index];
				
				iconNo[j] = result;
				
				index++;
			}
		
			if(i == col){
				GameObject reel = reels[i];
				
				Material reelMat = reel.renderer.materials[0];
				
				Texture2D[] tex = new Texture2D[5];
				
				Texture2D main = reelMat.mainTexture as Texture2D;
				
				int offset = 0;
				
				for(int j=0; j < 5; j++) {
					
					int index3 = 14;
					
					tex[j] = symAssets.transform.renderer.materials[index3].mainTexture as Texture2D;
					
					if(j == row){
						
						int yOffset = 0;
						int xOffset = offset;

						main.SetPixels(xOffset, yOffset, tex[j].width, tex[j].height, tex[j].GetPixels());			
						
					}
					
					offset += tex[j].width;
				}
				
				main.Apply();
				
				reelMat.mainTexture = main;
			}
		}
	}
	
	
	/// <summary>
	/// Rebuilds the hidden symbol grid from results in column order. i runs from 2 down to 0, so
	/// results[3j] sits at the top (y 0.75) and results[3j+2] at the bottom (y -1.25), with x =
	/// -3.44 + 1.45j. The results are then saved to "Slots100" for ResetSymbols.
	/// </summary>
	void displaySyms(int[] results){
		int k = 0;
		
		for(int j=0; j<5; j++) {
			for(int i=2; i>=0; i--) {
				
				int index = results[k];
				
				float off1 = -3.44f + 1.45f*j;
				float off2 = 0.95f + 1f*i - 2.2f;
				
				Destroy(symbols[k]);
				
				symbols[k] = (GameObject)Instantiate(symbolPrefabs[index], new Vector3(off1, off2, -2f), Quaternion.identity);
				symbols[k].transform.renderer.enabled = false;
				
				symWinAnimOff(symbols[k]);
				
				k++;
			}
		}
		
		string results2 = "";

		for(int i=0; i < results.Length; i++){
			if(i>0){
				results2 += ",";
			}
			results2 += results[i];
		}

		PlayerPrefs.SetString("Slots100", results2);
	}
	
	/// <summary>
	/// Started by doSpin after the bet has been charged. It starts the reel motion, clears the old
	/// symbols, builds the request, gets and credits the result, then waits for the reels before
	/// starting the win display coroutines.
	/// </summary>
	IEnumerator SpinAction() {
		
		// The spin is resolved with the bet doSpin charged, even if the bet changes meanwhile.
		int spinBetAmt = betAmt;
		int spinBetLines = betLines;
		
		hasResult = false;
		
		audioSpinBgm.Play();
		
		HideAllLines();
		ShowSpinAnim();
		
		for(int i=0; i<symbols.Length; i++) {
			Destroy(symbols[i]);
		}
		
		ShowLineUpTo(betLines);
		
		yield return new WaitForSeconds(0.1f);
		HideAllLines();
		
		yield return new WaitForSeconds(0.5f);
		
		for(int i=0; i<symbols.Length; i++) {
			GameObject selectWin = (GameObject)selectWins[i];
			selectWin.renderer.enabled = false;
			
			GameObject select = (GameObject)selects[i];
			select.renderer.enabled = false;
		}
		
		data = new SlotsResultData();
		
		data.betAmount = spinBetAmt;
		data.betUnit = curDenom;
		data.betLines = spinBetLines;
		data.betCoins = spinBetAmt;
		data.totalBetAmount = spinBetAmt * spinBetLines;
		
		// One bet entry per played line, each equal to the per-line bet.
		int[] bets = new int[spinBetLines];
		
		for(int i=0; i < spinBetLines; i++){
			bets[i] = spinBetAmt;
		}
		
		data.slotsLineBets = bets;
		
		SlotsResultData resultData = slotsResults.proc_spin(data);
		
		
		data = resultData;
		
		// The bonus increment comes from this spin's win and bet. It is always at least 1.
		// Example: win 50, total bet 20 gives ceil(2.5)+1 = 4.
		bonusWinAmt = (int)Math.Ceiling((float)data.totalWinAmount / (float)data.totalBetAmount) + 1;
		
		bonusAmt += bonusWinAmt;
		bonusWin = 0;
		
		// The win is credited and saved before any animation, so payAll cutting the animations
		// short leaves the balance correct.
		creditAmt = creditAmt + data.totalWinAmount;
		SaveStats(creditAmt, spinBetAmt, spinBetLines, data.totalBetAmount);
		
		// Display values are set back by this spin's gains so the payout coroutines can count up.
		// Example: creditAmt 900 plus a win of 50 gives 950 stored and 900 shown.
		displayCreditAmt = creditAmt - data.totalWinAmount;
		displayBonusAmt = bonusAmt - bonusWinAmt;
		
		
		hasResult = true;
		
		startStop = true;
		
		// Waits for checkReel to stop all five reels.
		while(!reelDone){
			yield return new WaitForSeconds(0.1f);
		}
		
		HideSpinAnim();
		
		displaySyms(resultData.slotsResultSet);
		
		audioSpinBgm.Stop();
		
		int randBonus = UnityEngine.Random.Range(0, 10);
		
		if(data.totalWinAmount == 0){
			audioFailWin.Play();
		}
		
		SetScore();
		
		// Cleared before the win coroutines start, because their loops run only while isSpinning
		// is false.
		isSpinning = false;
		
		StartCoroutine("WinSymAnim");
		StartCoroutine("WinLineAnim");
		
		StartCoroutine("PayoutAnim");
		
		StartCoroutine("PayoutBonusAnim");
	}
	
	/// <summary>
	/// Counts symbol ids 1, 2 and 3 across the result. Three or more 3s load Bonus3; failing that,
	/// 2s load Bonus2, then 1s load Bonus1. Example: two 3s and three 1s load Bonus1. Returns
	/// whether a scene load was started, and false when there is no result yet.
	/// </summary>
	private bool checkBonus() {
		
		int[] reels = new int[3];
		reels[0] = 0; reels[1] = 0; reels[2] = 0;
		
		if(data != null) {
			for(int i=0; i<data.slotsResultSet.Length; i++) {
				if(data.slotsResultSet[i] == 1) {
					reels[0]++;
				}
				else if(data.slotsResultSet[i] == 2) {
					reels[1]++;
				}
				else if(data.slotsResultSet[i] == 3) {
					reels[2]++;
				}
			}
			
			if(reels[2] >= 3){
				loadBonus(3);
				return true;
			}
			else if(reels[1] >= 3){
				loadBonus(2);
				return true;
			}
			else if(reels[0] >= 3){
				loadBonus(1);
				return true;
			}
			else {
				return false;
			}
		}
		else {
			return false;
		}
	
	}
	
	/// <summary>
	/// Hides the social user frames and loads the scene "Bonus" plus the level, for example
	/// "Bonus2".
	/// </summary>
	public void loadBonus(int level) {
		SocialManager.instance.HideUserFrames();
		Application.LoadLevel("Bonus" + level);
	}
	
	/// <summary>
	/// Shows the collect box when the win exceeds the total bet, and the smaller win box otherwise.
	/// It follows winAmt as PayoutAnim counts it up, or uses the full amount at once under
	/// autoSpin, then moves both boxes off-screen after 0.5 s.
	/// </summary>
	IEnumerator WinSymAnim() {
		
		if(data.totalWinAmount > 0) {

			if(autoSpin){
				winAmt = data.totalWinAmount;
			}
			
			while(!isSpinning && winAmt < data.totalWinAmount) {
				if(data.totalBetAmount < data.totalWinAmount) {
					youWonobj.transform.position = new Vector3(-0.54f, -0.9f, -6f);
					
					TextMesh objText = youWonobj.transform.Find("congratsTxt").gameObject.GetComponent<TextMesh>();
					objText.text = winAmt.ToString();
					
				} else {
					youWinobj.transform.position = new Vector3(-0.54f, -0.15f, -5f);
					
					TextMesh objText = youWinobj.transform.Find("win").gameObject.GetComponent<TextMesh>();
					objText.text = winAmt.ToString();
				}
				
				yield return new WaitForSeconds(0.01f);
			}
			
			if(data.totalBetAmount < data.totalWinAmount) {
				youWonobj.transform.position = new Vector3(-0.54f, -0.9f, -6f);
				
				TextMesh objText = youWonobj.transform.Find("congratsTxt").gameObject.GetComponent<TextMesh>();
				objText.text = winAmt.ToString();
			} else if(winAmt <= data.totalWinAmount) {
				youWinobj.transform.position = new Vector3(-0.54f, -0.15f, -5f);
				
				TextMesh objText = youWinobj.transform.Find("win").gameObject.GetComponent<TextMesh>();
				objText.text = winAmt.ToString();
			}
			
			yield return new WaitForSeconds(0.5f);
			
			youWinobj.transform.position = new Vector3(-10f, -10f, -10f);
			youWonobj.transform.position = new Vector3(-10f, -10f, -10f);
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	bool bgmVolAdj;
	
	/// <summary>
	/// While idle after a spin, each pass first shows all winning lines and pulses every winning
	/// symbol, then walks the lines one by one, showing each alone with borders. At the end of each
	/// pass it checks for a bonus round and, under autoSpin, starts the next spin.
	/// </summary>
	IEnumerator WinLineAnim() {
		
		int loopCount = 0;
		
		bgmVolAdj = true;
		
		while(!isSpinning) {
			
			loopCount++;
			
			HideAllLines();
			
			for(int i=0; i<linePrefabs.Length; i++) {
				if(data.slotsWinLines[i] > 0) {
					linePrefabs[i].renderer.enabled = true;
				}
			}
			
			{
				bool[] winPos = new bool[symbols.Length];
				
				for(int i=0; i<symbols.Length; i++){
					winPos[i] = false;
				}
				
				// slotsWinLineSymbolStates is indexed by line (100 rows) and slot. A value above 0
				// marks that slot as part of that line's win.
				for(int i=0; i<100; i++) {
					
					bool isWin = false;

					for(int j=0; j<symbols.Length; j++) {
						if(data.slotsWinLineSymbolStates[i, j] > 0) {
							winPos[j] = true;
							isWin = true;
						}
						
						GameObject select = (GameObject)selects[j];
						select.renderer.enabled = false;
					}
					
					if(isWin){
						for(int z=0; z<5; z++) { //Add border on each symbols
							// slotsWinLineSymbols[line, z] holds the slot index of the line's
							// symbol on reel z, used to index both selects and symbols.
							int sym = data.slotsWinLineSymbols[i,z];
							GameObject select = (GameObject)selects[sym];
							select.renderer.enabled = true;
							
							select.transform.position = new Vector3(symbols[sym].transform.position.x, symbols[sym].transform.position.y, select.transform.position.z);
							
						}
					}
				}
				
				for(int i=0; i<symbols.Length; i++) {
					if(winPos[i]) {
						GameObject selectWin = (GameObject)selectWins[i];
						selectWin.renderer.enabled = true;
						
						selectWin.transform.position = new Vector3(symbols[i].transform.position.x, symbols[i].transform.position.y, selectWin.transform.position.z);
						
						if(symbols[i].transform.childCount == 0){
							symbols[i].transform.renderer.enabled = true;
						}
						
						symWinAnimOn(symbols[i]);
						
						// Winning symbols are set to 1.09, then the two loops below grow them by
						// 0.3 and shrink them back.
						symbols[i].transform.localScale = new Vector3(1.09f, 1.09f, 1.09f);
						
					} else {
						GameObject selectWin = (GameObject)selectWins[i];
						selectWin.renderer.enabled = false;
						
						symbols[i].transform.renderer.enabled = false;
					}
				}
				
				for(int k=0; k<3; k++) {
					for(int i=0; i<symbols.Length; i++) {
						if(winPos[i]) {
							symbols[i].transform.localScale += new Vector3(0.1f, 0.1f, 0);
						}
					}
					
					yield return new WaitForSeconds(0.03f);
				}
				
				for(int k=0; k<3; k++) {
					for(int i=0; i<symbols.Length; i++) {
						if(winPos[i]) {
							symbols[i].transform.localScale -= new Vector3(0.1f, 0.1f, 0);
						}
					}
					
					yield return new WaitForSeconds(0.03f);
				}
			}
			
			yield return new WaitForSeconds(0.1f);
					
			HideAllLines();
			
			if(!isSpinning) //skip lines if spinning
			{
				for(int l=0; l<lines; l++) {
				
					{
						bool[] winPos = new bool[symbols.Length];
				
						for(int i=0; i<symbols.Length; i++){
							winPos[i] = false;
						}
					
						if(data.slotsWinLines[l] > 0) {
							HideAllLines();
			
							linePrefabs[l].renderer.enabled = true;
							
							bool isWin = false;
							
							for(int i=0; i<symbols.Length; i++) {
								
								if(data.slotsWinLineSymbolStates[l, i] > 0) {
									winPos[i] = true;
									isWin = true;
									symWinAnimOn(symbols[i]);
								}
								else {
									symWinAnimOff(symbols[i]);
								}
								

								GameObject select = (GameObject) selects[i];
								select.renderer.enabled = false;
							}
							
							if(isWin){
								for(int z=0; z<5; z++) { //Add border on each symbols
									int sym = data.slotsWinLineSymbols[l,z];
									GameObject select = (GameObject)selects[sym];
									select.renderer.enabled = true;
									
									select.transform.position = new Vector3(symbols[sym].transform.position.x, symbols[sym].transform.position.y, select.transform.position.z);
									
								}
							}
							
							for(int i=0; i<winAudios.Length; i++){
								AudioSource aud = winAudios[data.slotsResultSet[i]];
							}
							
							for(int i=0; i<symbols.Length; i++) {
								if(winPos[i]) {
									
									
									GameObject selectWin = (GameObject)selectWins[i];
									selectWin.renderer.enabled = true;
									
									selectWin.transform.position = new Vector3(symbols[i].transform.position.x, symbols[i].transform.position.y, selectWin.transform.position.z);
									
									// winAudios is indexed by the symbol id in the slot. Each clip
									// plays only during the first pass and only if it is not
									// already playing.
									AudioSource aud = winAudios[data.slotsResultSet[i]];
										
										
									if(aud != null && !aud.isPlaying && loopCount == 1){
											aud.Play();
									}
									
								} else {
									GameObject selectWin = (GameObject)selectWins[i];
									selectWin.renderer.enabled = false;
								}
							}
							
							for(int k=0; k<3; k++) {
								for(int i=0; i<symbols.Length; i++) {
									if(winPos[i] && symbols[i].transform.renderer.enabled == true) {
										symbols[i].transform.localScale += new Vector3(0.1f, 0.1f, 0);
									}
								}
								
								yield return new WaitForSeconds(0.03f);
							}
							
							for(int k=0; k<3; k++) {
								for(int i=0; i<symbols.Length; i++) {
									if(winPos[i] && symbols[i].transform.renderer.enabled == true) {
										symbols[i].transform.localScale -= new Vector3(0.1f, 0.1f, 0);
									}
								}
								
								yield return new WaitForSeconds(0.03f);
							}
							
							yield return new WaitForSeconds(0.1f);
						}
					}
				}
				
				// Lets TimedBonus restore the background volume once no win clip is playing.
				bgmVolAdj = false;
				
				bool foundBonus = false;
				SlotsResultData resultData = data;
				// A win line number above lines encodes a bonus round as number minus lines. With
				// lines at 100, entry 102 loads Bonus2. A later matching entry overrides an
				// earlier one.
				if(resultData.slotsBonusLinesPending > 0) {
					
					int bonusRound = 0;
					
					for(int i=0; i<resultData.slotsWinLineNumbers.Length; i++) {
						if(resultData.slotsWinLineNumbers[i] > lines) {
							bonusRound = resultData.slotsWinLineNumbers[i] - lines;
						}
					}
					
					if(bonusRound > 0){
						loadBonus(bonusRound);
						foundBonus = true;
					}
				}
				
				if(!foundBonus){
					foundBonus = checkBonus();
				}
				
				if(autoSpin && !foundBonus){
					StartCoroutine("startAutoSpin");
				}
			}
		}
		
		HideAllLines();
	}
	
	/// <summary>
	/// The step per tick is (creditAmt - displayCreditAmt) / 1000, at least 1, recomputed each
	/// tick. A gap of 5000 moves by 5. The loop ends once winAmt reaches the spin's total win. A
	/// win above the total bet plays the big win sound, otherwise the small one.
	/// </summary>
	IEnumerator PayoutAnim() {
		
		if(data.totalWinAmount > 0) {
			showCreditAnim();

			if(data.totalWinAmount > data.totalBetAmount){
				audioBigWin.Play();
				
			} else if(data.totalWinAmount > 0){
				audioSmallWin.Play();
			}
			
			winAmt = 0;
			
			while(winAmt < data.totalWinAmount) {
				
				int inc = (creditAmt - displayCreditAmt)/1000;
				
				if(inc < 1){
					inc = 1;
				}
				
				displayCreditAmt += inc;
				winAmt += inc;
				
				SetScore();
				
				yield return new WaitForSeconds(0.001f);
			}
			
			
			hideCreditAnim();
			
			SetScore();
		}
		
		yield return new WaitForSeconds(0.1f);
	}

	/// <summary>
	/// Same step rule as PayoutAnim, running until the shown credit catches up with creditAmt.
	/// </summary>
	IEnumerator PurchaseCredAnim() {
		
			if(creditAmt > displayCreditAmt){
				
				showCreditAnim();
				
				audioBigWin.Play();
		
				while(displayCreditAmt < creditAmt) {
				
					int inc = (creditAmt - displayCreditAmt)/1000;

					if(inc < 1){
						inc = 1;
					}

					displayCreditAmt += inc;
				
					SetScore();
					yield return new WaitForSeconds(0.001f);
				}
			
				hideCreditAnim();
			
				SetScore();
			}
		
		yield return new WaitForSeconds(0.1f);
	}
	
	
	
	/// <summary>
	/// Every 0.5 s (plus the count-up waits) adds one bonus point and shows it at 1.5 s per point
	/// while not spinning. It restores the background volume and runs the award checks. An award
	/// that fires sets countdown to 3, which blocks the remaining checks, and checks resume on the
	/// third pass after.
	/// </summary>
	IEnumerator TimedBonus() {
		
		int countdown = 0;
		int scoreCounter = 0;
		int appCounter = 0;
		
		while(alive) {
			
			countdown--;
			scoreCounter++;
			appCounter++;
			
			if(countdown < 0){
				countdown = 0;
			}
			
				bonusAmt++;
			
			showBonusAnim();
			while(displayBonusAmt < bonusAmt && !isSpinning) {
				displayBonusAmt++;
				SetScore();
				
				yield return new WaitForSeconds(1.5f);
			}
			
			if(isSpinning == false && bgmVolAdj == false){
				
				bool isPlaying = false;
				
				for(int i=0; i<winAudios.Length; i++){
					if(winAudios[i] != null && winAudios[i].isPlaying){
						isPlaying = true;
					}
				}
				
				if(isPlaying == false){
					bgmVolAdj = true;
					audioBgm.volume = bgmVolStart;
				}
			}
			
			if(!isSpinning) {
				if(countdown <= 0 && BonusAwardManager.checkDailyBonus()){
					countdown = 3;
				}
				
				if(countdown <= 0 && BonusAwardManager.checkLevelBonus()){
					countdown = 3;
				}
				
				if(countdown <= 0 && BonusAwardManager.checkAchievementBonus()){
					countdown = 3;
				}
				
				if(countdown <= 0 && BonusAwardManager.checkRateMeMsg()){
					countdown = 3;
				}
				
				// The app request check runs after more than 180 passes.
				if(appCounter > 180){
					if(FB.IsLoggedIn && !instance.isAlive){
						Debug.Log("Sending Timed App Req");
						SocialManager.instance.GetAppRequests();
					}
					appCounter = 0;
				}
			}
			
			hideBonusAnim();
			SetScore();
			
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// Lever frames go 2, 3, 2 around the spin, ending on frame 2 to match the autoOn pose.
	/// </summary>
	IEnumerator startAutoSpin(){
		
		audioLever.Play();
		lever1.transform.renderer.enabled = false;
		lever2.transform.renderer.enabled = true;
		lever3.transform.renderer.enabled = false;
		
		yield return new WaitForSeconds(0.2f);
		
		lever1.transform.renderer.enabled = false;
		lever2.transform.renderer.enabled = false;
		lever3.transform.renderer.enabled = true;
		
		doSpin();
		
		yield return new WaitForSeconds(0.2f);
		
		lever1.transform.renderer.enabled = false;
		lever2.transform.renderer.enabled = true;
		lever3.transform.renderer.enabled = false;
		
	}
	
	/// <summary>
	/// Lever frames go 1, 2, 1 around the spin, returning to the resting frame 1.
	/// </summary>
	IEnumerator startSingleSpin(){
		
		audioLever.Play();
		lever1.transform.renderer.enabled = true;
		lever2.transform.renderer.enabled = false;
		lever3.transform.renderer.enabled = false;
		
		yield return new WaitForSeconds(0.2f);
		
		lever1.transform.renderer.enabled = false;
		lever2.transform.renderer.enabled = true;
		lever3.transform.renderer.enabled = false;
		
		doSpin();
		
		yield return new WaitForSeconds(0.2f);
		
		lever1.transform.renderer.enabled = true;
		lever2.transform.renderer.enabled = false;
		lever3.transform.renderer.enabled = false;
		
		
	}
	
	/// <summary>
	/// Sets the unlocked maximum lines and 10 coins at the current denomination without spinning or
	/// calling payAll.
	/// </summary>
	IEnumerator startMaxSpin(){
		
		int maxLine = BonusAwardManager.getLineUnlockForLevel(instance.getLevel());
		
		betLines = maxLine;
		betAmt = 10 * curDenom;
		
		totalBetAmt = betAmt * betLines;
		
		ShowLineUpTo(betLines);
		SetScore();
		
		yield return new WaitForSeconds(0.1f);
		
	}

	/// <summary>
	/// Counts the bonus display up at 0.5 s per point, tracking the points shown in bonusWin.
	/// </summary>
	IEnumerator PayoutBonusAnim() {
		
		if(bonusWinAmt > 0) {
		
			bonusWin = 0;
			showBonusAnim();
			while(displayBonusAmt < bonusAmt) {
				displayBonusAmt++;
				bonusWin++;
				SetScore();
				
				yield return new WaitForSeconds(0.5f);
			}
			hideBonusAnim();
			
			SetScore();
		}
		
		yield return new WaitForSeconds(0.1f);
	}
	
	void showBonusAnim() {
	}
	
	void hideBonusAnim() {
	}
	
	void showCreditAnim() {
	}
	
	void hideCreditAnim() {
	}
	
	
	/// <summary>
	/// Finishes the previous spin's presentation at once. It may load a bonus scene from the last
	/// result, hides the win boxes, stops the name-started animation coroutines and snaps the shown
	/// credit, win and bonus to their final values.
	/// </summary>
	public void payAll(){
		
		checkBonus();
		
		youWinobj.transform.position = new Vector3(-10f, -10f, -8f);
		youWonobj.transform.position = new Vector3(-10f, -10f, -8f);
		
		StopCoroutine("WinSymAnim");
		
		StopCoroutine("SpinAction");
		
		StopCoroutine("PayoutAnim");
		
		StopCoroutine("PayoutBonusAnim");

		StopCoroutine("WinLineAnim");
		
		hideBonusAnim();
		hideCreditAnim();
		
		if(creditAmt > displayCreditAmt){
			displayCreditAmt = creditAmt; 
			
			if(data != null){
				winAmt = data.totalWinAmount;	
			}
			SetScore();
		}
		
		if(bonusAmt > displayBonusAmt){
			displayBonusAmt = bonusAmt; 
			bonusWin = bonusWinAmt;	
			SetScore();
		}
		
		
	}
	
	public void doSingleSpin() {
		if(!isSpinning) {
			
			StartCoroutine("startSingleSpin");
		}
	}
	
	public void doMaxSpin() {
		
		if(!isSpinning) {
			
			StartCoroutine("startMaxSpin");
			
		}
	}
	
	
	
	/// <summary>
	/// payAll runs before the isSpinning check, so a press during a spin still cuts the animations
	/// short. With too little credit (for example betAmt 10 × 20 lines needs 200), the get gold
	/// dialog opens and nothing is charged.
	/// </summary>
	public void doSpin() {
		
		payAll();
		
		if(!isSpinning) {
			
			if(timedBonusStart == false){
				timedBonusStart = true;
				StartCoroutine("TimedBonus");
			}
		
			
			audioFailWin.Stop();
			audioBgm.volume = bgmVolStart;
			
			isSpinning = true;
			HideAllLines();
			totalBetAmt = betAmt * betLines;
			if(creditAmt < totalBetAmt) {
				PopupDialog.instance.ShowGetGoldDialog();
				isSpinning = false;
				return;
			}
			creditAmt = creditAmt - betAmt*betLines;
			
			for(int i=0; i<symbols.Length; i++){
				symWinAnimOff(symbols[i]);
			}
			
			SetScore();
			
			StartCoroutine(SpinAction());
			
		}
	}
	
	/// <summary>
	/// Only sets the flag and lever pose. Automatic spins are then started by WinLineAnim at the
	/// end of each pass.
	/// </summary>
	public void autoOn() {
		autoSpin = true;
		lever1.transform.renderer.enabled = false;
		lever2.transform.renderer.enabled = true;
		lever3.transform.renderer.enabled = false;
	}
	
	public void autoOff() {
		autoSpin = false;
		
		lever1.transform.renderer.enabled = true;
		lever2.transform.renderer.enabled = false;
		lever3.transform.renderer.enabled = false;
	}
}
