using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;

/// <summary>
/// The Facebook side of the game: login, the player's friends and their rows, app requests and
/// their rows, the leaderboard and the friends' frames on the map. The users and requests are kept
/// in statics, so they outlive a scene load.
/// </summary>
public class SocialManager : MonoBehaviour {
	
	public static SocialManager instance;
	
	public static UserModel profile;
	public static List<object> appFriends = new List<object>();
	public static Dictionary<string, UserModel> userHash = new Dictionary<string, UserModel>();
	public static List<UserModel> userModels = new List<UserModel>();
	public static Dictionary<string, Texture2D> friendImages = new Dictionary<string, Texture2D>();
	public static List<UserModel> scores = new List<UserModel>();
	public static int maxFrame = 4;
	public static Dictionary<string, AppRequest> appRequestHash = new Dictionary<string, AppRequest>();
	
	// The request the request buttons act on: the first one fetched.
	public string requestId = string.Empty;
	public string requestFriendId = string.Empty;
	public bool generateLevelFrame = true;
	
	// Scene references, set in the inspector. Rows are made from the row prefabs: playerRow with a
	// playerSelBtn, a "playerSelected" sprite and a "name" label; mailRow with a msgSelBtn, a
	// "reqSelected" sprite and a "msg" label. Each leaderboard frame has "name" and "score" labels.
	public GameObject[] playerTables;
	public GameObject playerRow;
	public GameObject mailTable;
	public GameObject mailRow;
	public GameObject[] leaderFrames;
	public GameObject map;
	public GameObject mapFrame;
	
	int leaderStart;
	static bool rankByLevel;
	List<GameObject> mapFrames = new List<GameObject>();
	
	void Awake() {
		instance = this;
	}
	
	void Start() {
		// Back from a bonus the player is still logged in: the new scene gets the known friends and ranking.
		if(FB.IsLoggedIn) {
			showFriends();
			showLeaderBoard();
		}
	}
	
	public void doLogin() {
		FB.Login("public_profile,user_friends", LoginCallback);
	}
	
	void LoginCallback(FBResult result) {
		if(FB.IsLoggedIn) {
			FB.API("/me?fields=id,name,picture", HttpMethod.GET, ProfileCallback);
		}
		else {
			Debug.Log("Login failed: " + result.Error);
		}
	}
	
	void ProfileCallback(FBResult result) {
		var me = answer(result, "Profile");
		if(me == null) {
			return;
		}
		userHash.Clear();
		userModels.Clear();
		profile = addUser(me);
		FB.API("/me/friends?fields=id,name,picture,gold", HttpMethod.GET, FriendsCallback);
	}
	
	void FriendsCallback(FBResult result) {
		var dict = answer(result, "Friends");
		if(dict == null) {
			return;
		}
		appFriends = (List<object>)dict["data"];
		foreach(object friend in appFriends) {
			addUser((Dictionary<string, object>)friend);
		}
		showFriends();
		
		ServerManager.instance.loadUserFromServer();
		profile.GetIdsForBusiness();
		ServerManager.instance.LoadLevelStatus();
		GetAppRequests();
	}
	
	/// <summary>The graph's answer as JSON, or null (logged) when it failed.</summary>
	static Dictionary<string, object> answer(FBResult result, string what) {
		var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
		if(result.Error != null || dict == null) {
			Debug.Log(what + " failed: " + result.Error);
			return null;
		}
		return dict;
	}
	
	UserModel addUser(Dictionary<string, object> entry) {
		int gold = entry.ContainsKey("gold") ? Convert.ToInt32(entry["gold"]) : 0;
		UserModel u = new UserModel(entry["id"].ToString(), entry["name"].ToString(), entry["picture"].ToString(), gold);
		userHash[u.fb_id] = u;
		userModels.Add(u);
		ServerManager.instance.LoadPictureEnumerator(u.pictureUrl, u);
		return u;
	}
	
	/// <summary>One row a friend, named after the friend, in each request dialog's table, in place of the old rows.</summary>
	void showFriends() {
		foreach(GameObject table in playerTables) {
			clearRows(table);
			foreach(UserModel u in userModels) {
				if(u != profile) {
					GameObject row = makeRow(playerRow, table, u.userName, "PlayerFrameCheckbox", "name", u.userName);
					row.GetComponent<playerSelBtn>().fb_id = u.fb_id;
				}
			}
		}
	}
	
	GameObject makeRow(GameObject prefab, GameObject table, string name, string tag, string labelName, string text) {
		GameObject row = (GameObject)Instantiate(prefab);
		row.name = name;
		row.tag = tag;
		row.transform.parent = table.transform;
		row.transform.FindChild(labelName).gameObject.GetComponent<UILabel>().text = text;
		row.SetActive(true);
		table.GetComponent<UITable>().Reposition();
		return row;
	}
	
	static void clearRows(GameObject table) {
		for(int i=0; i<table.transform.childCount; i++) {
			Destroy(table.transform.GetChild(i).gameObject);
		}
	}
	
	public void GetAppRequests() {
		FB.API("/me/apprequests", HttpMethod.GET, AppRequestsCallback);
	}
	
	void AppRequestsCallback(FBResult result) {
		var dict = answer(result, "App requests");
		if(dict == null) {
			return;
		}
		appRequestHash.Clear();
		msgSelBtn.requests.Clear();
		clearRows(mailTable);
		requestId = string.Empty;
		requestFriendId = string.Empty;
		
		foreach(object entry in (List<object>)dict["data"]) {
			AppRequest req = AppRequest.fromGraph((Dictionary<string, object>)entry);
			appRequestHash[req.id] = req;
			GameObject row = makeRow(mailRow, mailTable, req.fromName, "PlayerMailCheckbox", "msg", req.fromName + ": " + req.title + " - " + req.message);
			row.GetComponent<msgSelBtn>().req_id = req.id;
			if(requestId.Length == 0) {
				requestId = req.id;
				requestFriendId = req.fromId;
			}
		}
		
		if(appRequestHash.Count > 0) {
			PopupDialog.instance.ShowChkMsgDialog();
		}
	}
	
	public void deleteAppRequest(string id) {
		FB.API("/" + id, HttpMethod.DELETE, null);
		appRequestHash.Remove(id);
	}
	
	/// <summary>Sends a request of that type (AppRequest's titles) to the friends.</summary>
	public void sendRequest(int type, string[] to) {
		AppRequest req = AppRequest.getAppRequestMsg(type);
		FB.AppRequest(req.message, to, type.ToString(), req.title, RequestCallback);
	}
	
	void RequestCallback(FBResult result) {
		Debug.Log("Request sent: " + (result.Error ?? result.Text));
	}
	
	public void onGiveGoldClicked(string friendId) {
		sendRequest(2, new string[] { friendId });
	}
	
	/// <summary>Challenges every friend to beat the player's credit.</summary>
	public void onChallengeClicked(string userId) {
		string[] to = appFriends.Select(f => ((Dictionary<string, object>)f)["id"].ToString()).ToArray();
		string message = userHash[userId].userName + " has " + SlotsManager.instance.creditAmt + " gold in " + SlotsManager.GameTitle + ". Can you beat that?";
		FB.AppRequest(message, to, "challenge", "Challenge", RequestCallback);
	}
	
	public void submitScore() {
		Dictionary<string, string> form = new Dictionary<string, string>();
		form["score"] = SlotsManager.instance.creditAmt.ToString();
		FB.API("/me/scores", HttpMethod.POST, RequestCallback, form);
	}
	
	public void generateRankByScore() {
		rankByLevel = false;
		scores = userModels.OrderByDescending(u => u.getHighScore()).ToList();
		leaderStart = 0;
		showLeaderBoard();
	}
	
	/// <summary>Ranks by map level; the friends' map frames follow the levels just loaded.</summary>
	public void generateRankByLevel() {
		rankByLevel = true;
		scores = userModels.OrderByDescending(u => u.getLevel()).ToList();
		leaderStart = 0;
		showLeaderBoard();
		placeMapFrames();
	}
	
	/// <summary>Moves the leaderboard's window over the ranked users by step, within the ranking.</summary>
	public void shiftLeaderBoard(int step) {
		leaderStart = Math.Max(0, Math.Min(leaderStart + step, scores.Count - maxFrame));
		showLeaderBoard();
	}
	
	void showLeaderBoard() {
		for(int i=0; i<leaderFrames.Length; i++) {
			int rank = leaderStart + i;
			leaderFrames[i].SetActive(rank < scores.Count);
			if(rank < scores.Count) {
				UserModel u = scores[rank];
				leaderFrames[i].transform.FindChild("name").gameObject.GetComponent<UILabel>().text = (rank + 1) + ". " + u.userName;
				leaderFrames[i].transform.FindChild("score").gameObject.GetComponent<UILabel>().text =
					rankByLevel ? "Level " + u.getLevel() : u.getHighScore().ToString();
			}
		}
	}
	
	/// <summary>A frame for each user of MapManager.mapUsers, named after them, at their level on the map.</summary>
	public void placeMapFrames() {
		foreach(GameObject frame in mapFrames) {
			Destroy(frame);
		}
		mapFrames.Clear();
		foreach(KeyValuePair<int, List<UserModel>> level in MapManager.mapUsers) {
			for(int i=0; i<level.Value.Count; i++) {
				GameObject frame = (GameObject)Instantiate(mapFrame);
				frame.name = level.Value[i].userName;
				frame.tag = "PlayerFrame";
				frame.transform.parent = map.transform;
				frame.transform.localPosition = new Vector3(level.Key, 0.5f * i, -1f);
				frame.SetActive(true);
				mapFrames.Add(frame);
			}
		}
	}
	
	public void checkForFrameGen() {
		if(mapFrames.Count == 0) {
			placeMapFrames();
		}
		foreach(GameObject frame in mapFrames) {
			frame.SetActive(true);
		}
	}
	
	public void HideUserFrames() {
		foreach(GameObject frame in mapFrames) {
			frame.SetActive(false);
		}
	}
}
