/*
 * A buy button that shows a price and a description and starts a purchase for its item.
 */
using UnityEngine;

public class dialogPriceBtn : MonoBehaviour {
	
	public string itemId;
	public int index;
	public GameObject priceObj, descObj;
	UILabel priceUILabel, descUILabel;
	
	string price, desc;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Looks up the "price" and "desc" children on every call, so both must exist under this
	/// transform. The label fields are set only here.
	/// </summary>
	public void setPrice(string price, string desc){
		priceObj = transform.FindChild("price").gameObject;
		descObj = transform.FindChild("desc").gameObject;
		priceUILabel = priceObj.GetComponent(typeof(UILabel)) as UILabel;
		descUILabel = descObj.GetComponent(typeof(UILabel)) as UILabel;
		this.price = price;
		this.desc = desc;
		priceUILabel.text = price;
		descUILabel.text = desc;
	}
	
	void OnPress (bool press)
	{
		if(press)
			OnMouseDown();
	}
	
	void OnMouseDown(){
		Debug.Log("Hide Dialog");
		// On Android, iPhone and the macOS editor, the purchase goes through UnibillManager using
		// itemId. On other platforms it uses the coinPackages entry at index, which needs an FB
		// login first.
		if((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.IPhonePlayer)){
			UnibillManager.instance.OnBuyProduct(itemId);
		}
		else{
			if(FB.IsLoggedIn){
				FBPaymentManager.instance.OnBuyCoins(FBPaymentManager.instance.coinPackages[index]);
			}else {
			SocialManager.instance.doLogin();
			} 
		}
		SlotsManager.instance.audioClick.Play();
	}
		
}
