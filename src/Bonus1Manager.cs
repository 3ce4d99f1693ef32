/*
 * Runs a pick-one bonus round. Each pick button passes its item index to doBonus. doBonus sends a
 * request to the shared SlotsResults, or to a locally created one in test mode, and shows the
 * returned value above the button. Credits come from PlayerPrefs, and the new total is saved after
 * every pick. The PayoutAnim coroutine started in Start polls every 0.1 s, counts credits and the
 * shown win toward their targets, and refreshes labels through SetScore. When a result's gameState
 * is "BonusCollect", picks stop, the collider turns on, and once counting ends isDone lets a click
 * load "Slots100".
 */
using UnityEngine;
using System.Collections;

public class Bonus1Manager : MonoBehaviour {

	/// <summary>
	/// Set in Awake and read by other scripts such as the collect button.
	/// </summary>
	public static Bonus1Manager instance;

	public SlotsResults slotsResults;

	public AudioSource audioBgm;
	public AudioSource audioBigWin;
	public AudioSource audioClick;
	public AudioSource audioSmallWin;
	public AudioSource audioLever;
	
	public int creditAmt = 100;
	public int startCredAmt = 100;
	/// <summary>
	/// Always startCredAmt + winAmt while PayoutAnim is counting.
	/// </summary>
	public int targetCreditAmt;
	/// <summary>
	/// Counted up toward winAmt by PayoutAnim and shown on the win label and the collect box.
	/// </summary>
	public int displayWinAmt;
	/// <summary>
	/// Grows by each pick's value times betAmt, and is raised to totalWinAmount in the collect
	/// state if lower.
	/// </summary>
	public int winAmt;
	public int betLines = 100;
	public int betAmt = 5;
	public int totalBetAmt = 100;
	
	/// <summary>
	/// Sent to the results object as testBonus only in test mode.
	/// </summary>
	public int round;
	public int[] curDenoms;
	public int curDenomsIdx;
	public int curDenom = 1;
	/// <summary>
	/// Cleared in the collect state, after which doBonus sends no more requests.
	/// </summary>
	public bool isPlay = true;
	
	public Vector3 scale;
	
	internal TextMesh creditText;
	internal TextMesh winText;
	internal TextMesh linesText;
	internal TextMesh betText;
	internal TextMesh totalBetText;
	internal TextMesh curText;
	
	private SlotsResultData data;
	private bool isTest;
	/// <summary>
	/// Set by PayoutAnim; it ends that loop and makes clicks load "Slots100".
	/// </summary>
	public bool isDone;
	

	
	void Awake(){
		instance = this;	
		// The collider stays off until doBonus sees "BonusCollect", so OnMouseDown cannot fire
		// before then.
		collider2D.enabled = false;
		Time.timeScale = 1f;
	}

	void SaveStats(int creditAmt,int betAmt,int betLines,int totalBetAmt){
		PlayerPrefs.SetInt("credit", creditAmt);
		PlayerPrefs.SetInt("bet", betAmt);
		PlayerPrefs.SetInt("line", betLines);
		PlayerPrefs.SetInt("totalBet", totalBetAmt);
	}
	
	/// <summary>
	/// GetInt returns 0 for a missing key, so a first run or zero credit falls back to 10000
	/// credits, bet 5, 100 lines and total 500. startCredAmt fixes the base that winnings are added
	/// to.
	/// </summary>
	void LoadStats(){
		creditAmt = PlayerPrefs.GetInt("credit");
		betAmt = PlayerPrefs.GetInt("bet");
		betLines = PlayerPrefs.GetInt("line");
		totalBetAmt = PlayerPrefs.GetInt("totalBet");
		if(creditAmt <=0 ){
			creditAmt = 10000;
			betAmt = 5;
			betLines = 100;
			totalBetAmt = 500;
		}
		winAmt = 0;
		startCredAmt = creditAmt;
	}

	void Start () { 
		if(SlotsResults.instance != null){
			slotsResults = SlotsResults.instance;
			Debug.Log("Slots Results Instance Found");
		}else{
			 slotsResults = new SlotsResults();
			 isTest = true;
		}
		curDenoms = new int[]{1, 5, 10, 25, 50, 100, 200,500, 1000, 5000, 10000};
		creditText = GameObject.Find("Credit Text").GetComponent<TextMesh>();
  		winText = GameObject.Find("Win Text").GetComponent<TextMesh>();
  		linesText = GameObject.Find("Line Text").GetComponent<TextMesh>();
  		betText = GameObject.Find("Bet Text").GetComponent<TextMesh>();
  		totalBetText = GameObject.Find("Total Bet Text").GetComponent<TextMesh>(); 
         // The text meshes must be found before SetScore writes them, and LoadStats must run first
         // so SetScore shows the loaded values.
         LoadStats();
         SetScore();
     StartCoroutine("PayoutAnim");
	}
	
	/// <summary>
	/// Recomputes totalBetAmt as lines times bet (100 × 5 = 500), then writes every label,
	/// including the collect box's congratsTxt.
	/// </summary>
	public void SetScore(){
		totalBetAmt = betLines*betAmt;
		creditText.text = creditAmt.ToString();
		winText.text =  displayWinAmt.ToString();
		linesText.text = betLines.ToString();
		betText.text =  betAmt.ToString();
		totalBetText.text =  totalBetAmt.ToString();
		GameObject collectBox = GameObject.Find("collectBox");
  		TextMesh congratsTxt = collectBox.transform.FindChild("congratsTxt").gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
  		congratsTxt.text = displayWinAmt.ToString();
	}
	void enableAllButtons(){
	}	


	/// <summary>
	/// Returns the result's value at the chosen item index, which the pick button uses to choose
	/// between revealing a prize and showing the doggy.
	/// </summary>
	public int doBonus(GameObject btnObj,Vector3 position,int item){	
		if(isDone){
			Application.LoadLevel("Slots100");
		}
		if(isPlay){
			data = new SlotsResultData();
			data.slotsBonusRound = 0;
			data.slotsBonusNewRound = 1;
			data.slotsBonusSelectedItem = item;
			data.slotsLine = 0;
			data.betAmount = betAmt;
			// A test request uses round as testBonus; a live one sends 0.
			if(isTest){
				data.testBonus = round;
			}else{
				data.testBonus = 0;
			}
			SlotsResultData result = slotsResults.proc_bonus(data);
			data = result;
			
			// The saved credit is startCredAmt plus the whole bonus total, even before the
			// count-up finishes.
			SaveStats(startCredAmt+result.totalWinAmount,betAmt,betLines,totalBetAmt);
			
			for (int i = 0; i < 10; i++)
			{
			    Debug.Log("Line Hits: "+i+" "+result.slotsBonusLineHits[i]);
			    Debug.Log("Line Numbers: "+i+" "+result.slotsBonusLineNumbers[i]);
			    Debug.Log("Line States: "+i+" "+result.slotsBonusLineStates[i]);
			    Debug.Log("Line Values: "+i+" "+result.slotsBonusLineValues[i]);
			}
			Debug.Log("Round: "+data.slotsBonusRound+" Game State: "+result.gameState+" level: "+result.slotsBonusLevel+" win: "+result.slotsBonusLineWinCredits+" currentBonusLine: "+result.slotsCurrentBonusLine);
			Debug.Log(result.gameState+" Bonus: "+result.winAmount+" Total: "+result.totalWinAmount);
			
			displayWin(btnObj,position,item);
			if(data.gameState.Equals("BonusCollect")){
				isPlay = false;
				collider2D.enabled = true;
				audioBigWin.Play();
				Debug.Log("Back to Slots");
			}

		}
		return data.slotsBonusLineValues[item];
	}
	
	/// <summary>
	/// Clones the "youWinBox" object 1.4 units above the position and parents it to the button. A
	/// value of 3 with bet 5 shows 15 and adds 15 to winAmt. A zero value, or any value in the
	/// collect state, moves the collect box to z -8.
	/// </summary>
	void displayWin(GameObject btnObj,Vector3 position,int item){
		
		GameObject youWinBox = Instantiate(GameObject.Find("youWinBox"), position+new Vector3(0f,1.4f,0f), Quaternion.identity) as GameObject;
		youWinBox.transform.parent = btnObj.transform;
		TextMesh txt = youWinBox.transform.FindChild("win").gameObject.GetComponent<TextMesh>();
		Debug.Log("displayWin: "+item+" , "+data.slotsBonusLineValues[item]);
		if(data.slotsBonusLineValues[item]>0){
			int cents = (data.slotsBonusLineValues[item]*betAmt);							
				txt.text = cents.ToString();
				winAmt+= data.slotsBonusLineValues[item]*betAmt;
				if(cents>0){
					youWinBox.transform.renderer.enabled = true;			
				}else{
					youWinBox.transform.renderer.enabled = false;
				}
				if(data.gameState.Equals("BonusCollect")){
					
					GameObject collectBox = GameObject.Find("collectBox");
			        collectBox.transform.position = new Vector3(0f,0f,-8f);
			        TextMesh congratsTxt = collectBox.transform.FindChild("congratsTxt").gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
			        congratsTxt.text = displayWinAmt.ToString();
			       
				}
		}else{
			GameObject collectBox = GameObject.Find("collectBox");
	        collectBox.transform.position = new Vector3(0f,0f,-8f);
	        TextMesh congratsTxt = collectBox.transform.FindChild("congratsTxt").gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
	        congratsTxt.text = displayWinAmt.ToString();
	        youWinBox.transform.renderer.enabled = false;
		}

	}
	
	/// <summary>
	/// In the collect state it adds 1/100 of the remaining gap each step, at least 1. A gap of 1500
	/// gives 15, so the steps shrink. The shown win then finishes counting. isDone is set on a
	/// later pass, after the targets are reached.
	/// </summary>
	IEnumerator PayoutAnim(){
		
		while(!isDone){
			if(data!= null && data.gameState.Equals("BonusCollect") && data.totalWinAmount >= 0){
				if(targetCreditAmt >= creditAmt && winAmt >= data.totalWinAmount){
					isDone=true;
				}
				if(winAmt < data.totalWinAmount){
					winAmt =  data.totalWinAmount;
				}
				targetCreditAmt = startCredAmt+winAmt;
				
				while(creditAmt < targetCreditAmt){						
					
					int inc = (targetCreditAmt-creditAmt)/100;
					if(inc <1){
						inc = 1;
					}
					creditAmt+=inc;
					// The shown win advances by the same step only while below winAmt; the loop
					// after this finishes any remainder.
					if(displayWinAmt < winAmt){
						displayWinAmt+=inc;
					}
					SetScore();					
					yield return new WaitForSeconds(.001f);
				}	
				while(displayWinAmt < winAmt){
					int inc = (winAmt-displayWinAmt)/100;
					if(inc <1){
						inc = 1;
					}
					displayWinAmt+=inc;
					SetScore();					
					yield return new WaitForSeconds(.01f);				
				}
				
				SetScore();
				
				
			}else if(winAmt> 0){
				 
				targetCreditAmt = startCredAmt+winAmt;
				while(creditAmt < targetCreditAmt){			
					int inc = (targetCreditAmt-creditAmt)/100;
					if(inc <1){
						inc = 1;
					}
					if(displayWinAmt < winAmt){
						displayWinAmt+=inc;
					}
					creditAmt+=inc;		
					SetScore();
						
					yield return new WaitForSeconds(.01f);
				}
			}
			yield return new WaitForSeconds(.1f);	
		}
	}

	/// <summary>
	/// Acts only once the payout count has finished.
	/// </summary>
	void OnMouseDown(){
		if(isDone){
			Application.LoadLevel("Slots100");
		}		
		
	}

}
