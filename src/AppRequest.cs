using System.Collections.Generic;

/// <summary>
/// A Facebook app request: an ask for or a gift of gold, a life or help with a level. Its type
/// travels as the request's data.
/// </summary>
public class AppRequest {
	
	// Titles by type; reqSelDropDown matches on them.
	static readonly string[] titles = { "", "Ask for Gold", "Give Gold", "Give Life", "Ask for Life", "Give Help with Level", "Ask for Help with Level" };
	static readonly string[] messages = { "", "Could you send me some gold?", "Here is some gold for you!", "Here is a life for you!",
		"Could you send me a life?", "Here is some help with your level!", "Could you help me with my level?" };
	// The gift that answers each ask: gold for gold, a life for a life, help for help.
	static readonly int[] answers = { 0, 2, 0, 0, 3, 0, 5 };
	
	public const int giftGold = 500;
	
	public string id;
	public string fromId;
	public string fromName;
	public string message;
	public string title;
	public int type;
	
	public static AppRequest getAppRequestMsg(int type) {
		AppRequest req = new AppRequest();
		req.type = type;
		req.title = titles[type];
		req.message = messages[type];
		return req;
	}
	
	/// <summary>A request as the graph lists it: id, from (id, name), message and data (the type).</summary>
	public static AppRequest fromGraph(Dictionary<string, object> entry) {
		int type;
		int.TryParse(entry.ContainsKey("data") ? (entry["data"] ?? "").ToString() : "", out type);
		AppRequest req = getAppRequestMsg(type >= 0 && type < titles.Length ? type : 0);
		var from = (Dictionary<string, object>)entry["from"];
		req.id = entry["id"].ToString();
		req.fromId = from["id"].ToString();
		req.fromName = from["name"].ToString();
		req.message = entry["message"].ToString();
		return req;
	}
	
	/// <summary>Answers an ask with the matching gift to the sender, adds gifted gold, then deletes the request.</summary>
	public void acceptRequest() {
		if(answers[type] > 0) {
			SocialManager.instance.sendRequest(answers[type], new string[] { fromId });
		}
		if(type == 2) {
			SlotsManager.instance.addCredits(giftGold);
		}
		SocialManager.instance.deleteAppRequest(id);
	}
}
