using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

/// <summary>
/// A Facebook user of the game, the player or a friend, with the best score, stars and level the
/// game server holds for them.
/// </summary>
public class UserModel {
	
	public string fb_id;
	public string userName;
	public string pictureUrl;
	public Texture2D picture;
	
	int highScore;
	int star;
	int level;
	int gold;
	
	public UserModel(string fb_id, string userName, string pictureUrl, int gold) {
		this.fb_id = fb_id;
		this.userName = userName;
		this.pictureUrl = pictureUrl;
		this.gold = gold;
	}
	
	public int getHighScore() { return highScore; }
	public void setHighScore(int score) { highScore = score; }
	public int getStar() { return star; }
	public void setStar(int star) { this.star = star; }
	public int getLevel() { return level; }
	public void setLevel(int level) { this.level = level; }
	public int getGold() { return gold; }
	
	public void MyPictureCallback(string url, Texture2D texture) {
		SocialManager.friendImages[url] = texture;
		picture = texture;
	}
	
	/// <summary>Asks the graph for the player's ids across the maker's apps and links them on the server.</summary>
	public void GetIdsForBusiness() {
		FB.API("/me/ids_for_business", HttpMethod.GET, IdsCallback);
	}
	
	void IdsCallback(FBResult result) {
		ArrayList ids = new ArrayList();
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		if(result.Error == null && dict != null && dict.ContainsKey("data")) {
			foreach(object entry in (List<object>)dict["data"]) {
				ids.Add(((Dictionary<string, object>)entry)["id"].ToString());
			}
		}
		ServerManager.instance.LinkUser(ids);
	}
}
