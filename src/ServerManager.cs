/*
 * Keeps a player's currency, scores and unlocked levels in step between PlayerPrefs and a game
 * server, and loads friends' pictures. Each request runs in a Unity coroutine that posts a WWWForm
 * to a path under GameManager.serverUrl, waits for it, then hands the response text to a callback.
 * The callbacks parse it with MiniJSON and write into PlayerPrefs, SocialManager's user models and
 * MapManager.mapUsers. Currency goes LinkUser, then loadUserFromServer, then UserInfoCallback,
 * which sets gotInfo; SaveUserInfo posts nothing until then. Score and level requests zero every
 * cached high score first, so the ranking built afterwards reflects only the response.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Facebook;
using Facebook.MiniJSON;

public class ServerManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static ServerManager instance;

    /// <summary>
    /// Static and set only by UserInfoCallback after a response parses without error; nothing here
    /// resets it to false. SaveUserInfo checks it before posting.
    /// </summary>
    internal static bool gotInfo = false;
    // Use this for initialization
    
    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void loadUserFromServer()
    {
        // GetUserInfo contacts the server only when BonusAwardManager.checkDailyDataLoad allows
        // it.
        StartCoroutine("GetUserInfo");
    }

    IEnumerator GetUserInfo()
    {
        // The local balances travel with the fetch request. Unlike SaveUserInfo, no post field is
        // added.
        int score = PlayerPrefs.GetInt("credit");
        int gold = PlayerPrefs.GetInt("gold");
        int bonus = PlayerPrefs.GetInt("bonus");

        // If the daily check fails, no request is made and UserInfoCallback does not run, so
        // gotInfo keeps its previous value.
        if (BonusAwardManager.checkDailyDataLoad())
        {
            WWWForm form = new WWWForm();
            form.AddField("fb_id", FB.UserId);
            form.AddField("score", score);
            form.AddField("gold", gold);
            form.AddField("bonus", bonus);
            form.AddField("token", FB.AccessToken);
            WWW www = new WWW(GameManager.serverUrl + "/s3/user", form);
            yield return www;
            // The text is passed on even after a failed request. If it cannot be read as a JSON
            // object, the callback's catch logs the error and gotInfo stays unset.
            UserInfoCallback(www.text);
        }
    }

    // Save User's Virtual Currency information to Server
    public void SaveUser()
    {
        if (FB.IsLoggedIn)
        {
            // Even when logged in, SaveUserInfo posts only once gotInfo is set.
            StartCoroutine("SaveUserInfo");
        }
    }

    public void SaveScore()
    {
        int userScore = PlayerPrefs.GetInt("score");
        int userStar = PlayerPrefs.GetInt("star");
        int userLevel = PlayerPrefs.GetInt("level");

        // The stored level plus one is compared with MaxLevel, which this code only ever raises.
        // Level 3 with MaxLevel 2 stores 4; with MaxLevel 5 it leaves 5.
        userLevel++;

        
        int myMaxLevel = 0;
        if (PlayerPrefs.HasKey("MaxLevel"))
        {
            myMaxLevel = PlayerPrefs.GetInt("MaxLevel");
        }
        if (userLevel > myMaxLevel)
        {
            myMaxLevel = userLevel;
        }
        PlayerPrefs.SetInt("MaxLevel", myMaxLevel);

        // The MaxLevel update above happens even when logged out; only the submission needs a
        // login.
        if (FB.IsLoggedIn)
        {
            StartCoroutine("SubmitUserScore");
        }
    }

    // Get The Data of all your friends' score, along with the info of your own
    public void LoadScore()
    {
        if (FB.IsLoggedIn)
            StartCoroutine("GetUserScore");
    }

    // Get the Level status of each user (Which level is unlock)
    public void LoadLevelStatus()
    {
        if (FB.IsLoggedIn)
            StartCoroutine("GetUserLevels");
    }

	//Link to Server
	public void LinkUser(ArrayList ids) {
		// Gated by BonusAwardManager.checkDailyLinkUser. If the check fails, neither the link post
		// nor the user fetch runs.
		if(BonusAwardManager.checkDailyLinkUser()) {
	        // With no ids, the link step is skipped and user info is fetched directly.
	        if (ids == null || ids.Count <= 0)
	        {
	            loadUserFromServer();
	        }
	        else
	        {
	            StartCoroutine(PostUserInfo(ids));
	        }
        }
	}

    IEnumerator PostUserInfo(ArrayList ids)
    {
        // Joins the ids with commas, so [11, 22, 33] becomes "11,22,33". The form carries this
        // string.
        string idsStr = string.Empty;
        for (int i = 0; i < ids.Count; i++)
        {
            if (i > 0)
            {
                idsStr += ",";
            }
            idsStr += ids[i];
        }
        // This JSON form of the ids is only written to the log.
        var sendJson = Json.Serialize(ids);
        Debug.Log("sendJson : " + sendJson);
        WWWForm form = new WWWForm();
        form.AddField("ids", idsStr);
        WWW www = new WWW(GameManager.serverUrl + "/link/users", form);
        yield return www;
        Debug.Log("Link User Response: " + www.text);
        // The user fetch follows whatever the link response contained.
        loadUserFromServer();
    }

	//Submit User's Virtual Currency to server
    IEnumerator SaveUserInfo()
    {
        // Wait for GetUserInfo and BonusManager to parse information and update database before submitting this, or it'll destroy the database.  
        if (gotInfo)
        {
            // Same fields as GetUserInfo plus post=1.
            int score = PlayerPrefs.GetInt("credit");
            int gold = PlayerPrefs.GetInt("gold");
            int bonus = PlayerPrefs.GetInt("bonus");
            WWWForm form = new WWWForm();
            form.AddField("fb_id", FB.UserId);
            form.AddField("score", score);
            form.AddField("gold", gold);
            form.AddField("bonus", bonus);
            form.AddField("token", FB.AccessToken);
            form.AddField("post", 1);
            WWW www = new WWW(GameManager.serverUrl + "/s3/user", form);
            yield return www;
            // Login is checked again after the wait, because the request spans frames.
            if (FB.IsLoggedIn)
            {
                SocialManager.instance.submitScore();
            }
            Debug.Log("Save User Response: " + www.text);
        }
        else
        {
            // Without gotInfo nothing is posted; GetIdsForBusiness is called on the profile
            // instead, when one exists.
            if(SocialManager.profile != null)
                SocialManager.profile.GetIdsForBusiness();
        }
    }

    /// <summary>
    /// Each of score, gold and bonus present in the response is compared with SlotsManager's
    /// in-memory amount. The server's "score" maps to the "credit" pref and creditAmt. If the
    /// server value is greater or equal, it is stored locally; if lower, submit is set so the local
    /// amounts are posted back. For example, server gold 500 against goldAmt 300 stores 500, while
    /// server gold 200 sets submit.
    /// </summary>
    void UserInfoCallback(string response)
    {
        bool submit = false;
        try
        {
            Debug.Log("Response: " + response);
            var dict = Json.Deserialize(response) as Dictionary<string, object>;
            object obj;
            int score = 0;
            if (dict.TryGetValue("score", out obj))
            {
                string mScore = obj.ToString();
                // int.Parse throws on a non-numeric value, which skips the remaining fields and
                // gotInfo. Fields already written stay written.
                score = int.Parse(mScore);
                if (score >= SlotsManager.instance.creditAmt)
                {
                    PlayerPrefs.SetInt("credit", score);
                }
                else
                {
                    submit = true;
                }
            }
            int gold = 0;
            if (dict.TryGetValue("gold", out obj))
            {
                string mGold = obj.ToString();
                gold = int.Parse(mGold);
                if (gold >= SlotsManager.instance.goldAmt)
                {
                    PlayerPrefs.SetInt("gold", gold);
                }
                else
                {
                    submit = true;
                }

            }
            int bonus = 0;
            if (dict.TryGetValue("bonus", out obj))
            {
                string mBonus = obj.ToString();
                bonus = int.Parse(mBonus);
                if (bonus >= SlotsManager.instance.bonusAmt)
                {
                    PlayerPrefs.SetInt("bonus", bonus);
                }
                else
                {
                    submit = true;
                }
            }
            Debug.Log("Score: " + score + ", Gold: " + gold + ", Bonus" + bonus);
            // Reached even if some keys are missing; only an exception prevents it.
            gotInfo = true;

        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        // LoadStats runs whether or not parsing succeeded. The SaveUser call that follows posts
        // only if gotInfo is set.
        SlotsManager.instance.LoadStats();
        if (submit)
            SaveUser();
    }

    // This is similar to getting user scores, but it's simply getting the max level of each user.
    IEnumerator GetUserLevels()
    {
        if (FB.IsLoggedIn)
        {
            string users = string.Empty;
            // appFriends entries are dictionaries whose "id" values are joined with commas for the
            // "ids" field.
            for (int f = 0; f < SocialManager.appFriends.Count; f++)
            {
                Dictionary<string, object> friendList = (Dictionary<string, object>)SocialManager.appFriends[f];
                String userId = friendList["id"].ToString();
                if (f > 0)
                {
                    users += ",";
                }
                users += userId;
            }


            // Every cached high score is zeroed before the request. LevelScoreInfoCallback then
            // refills them from the response.
            foreach (String key in SocialManager.userHash.Keys)
            {
                UserModel u = SocialManager.userHash[key];
                u.setHighScore(0);
            }

            WWWForm form = new WWWForm();
            form.AddField("id", FB.UserId);
            form.AddField("ids", users);
            form.AddField("game", GameManager.appName);
            form.AddField("token", FB.AccessToken);
            form.AddField("post", 0);
            WWW www = new WWW(GameManager.serverUrl + "/level/scores", form);
            yield return www;
            Debug.Log("Calling Get User Levels");
            Debug.Log("Get User Max Level Response: " + www.text);
            LevelScoreInfoCallback(www.text);
			// The level ranking is rebuilt only when SocialManager's generateLevelFrame flag is
			// set.
			if (SocialManager.instance.generateLevelFrame)
			{
				SocialManager.instance.generateRankByLevel();
			}
        }
    }

    /// <summary>
    /// mapUsers is cleared up front, so map placements come only from this response and the
    /// fallback loop at the end.
    /// </summary>
    void LevelScoreInfoCallback(string response)
    {
        Debug.Log("Response: " + response);
        MapManager.mapUsers.Clear();
        try
        {
            
            var dict = Json.Deserialize(response) as Dictionary<string, object>;
            object obj;
            if (dict.TryGetValue("data", out obj))
            {
                List<object> requestData = (List<object>)obj;
                for (int i = 0; i < requestData.Count; i++)
                {
                    // Per-entry try: an entry whose fb_id is not in userHash, or whose numbers do
                    // not parse, is logged and skipped while the others continue.
                    try
                    {
                        var dictData = (Dictionary<string, object>)requestData[i];
                        Debug.Log("RequestData" + obj.ToString());
                        string fb_id = dictData["fb_id"].ToString();
                        string score = dictData["score"].ToString();
                        int level;
                        int mScore = int.Parse(score);

                        string levelstr = dictData["level"].ToString();                        
                        level = int.Parse(levelstr);
                        // Levels above GameManager.maxLevel are clamped to maxLevel - 1 and stored
                        // on the model. With maxLevel 20, a server level of 25 becomes 19; a level
                        // equal to maxLevel is kept as is.
                        if (level > GameManager.maxLevel)
                        {
                            level = GameManager.maxLevel - 1;
                            SocialManager.userHash[fb_id].setLevel(level);
                        }


                        // An entry replaces the model's score and level only when its level is not
                        // below the one already held, so a lower-level entry for the same user is
                        // ignored.
                        if (level >= SocialManager.userHash[fb_id].getLevel())
                        {
                            SocialManager.userHash[fb_id].setHighScore(mScore);
                            SocialManager.userHash[fb_id].setLevel(level);

                            if (!MapManager.mapUsers.ContainsKey(level))
                            {
                                MapManager.mapUsers[level] = new List<UserModel>();
                            }
                            // Contains keeps a user from being listed twice under the same level.
                            if (!MapManager.mapUsers[level].Contains(SocialManager.userHash[fb_id]))
                            {
                                MapManager.mapUsers[level].Add(SocialManager.userHash[fb_id]);
                            }
                            Debug.Log("User " + SocialManager.userHash[fb_id].userName + "Level: " + SocialManager.userHash[fb_id].getLevel());
                        }

                        //Retrieving your own max level
                        if (fb_id.Equals(FB.UserId))
                        {
                            // The local MaxLevel is raised to the server's level when that is
                            // higher and is never lowered. Local 4 and server 6 store 6.
                            int myMaxLevel = 0;
                            if (PlayerPrefs.HasKey("MaxLevel"))
                            {
                                myMaxLevel = PlayerPrefs.GetInt("MaxLevel");
                            }
                            if (level >= myMaxLevel)
                            {
                                myMaxLevel = level;
                            }
                            PlayerPrefs.SetInt("MaxLevel", myMaxLevel);
                        }
                    }
                    catch (Exception e2)
                    {
                        Debug.Log(e2.Message);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        // Fallback for users the response left below level 1 but who have gold: they are placed at
        // level 1. For the player, the stored MaxLevel (default 1), clamped as above, is used
        // instead.
        for (int i = 0; i < SocialManager.userModels.Count; i++)
        {
            if (SocialManager.userModels[i].getLevel() < 1 && SocialManager.userModels[i].getGold() > 0)
            {
                int level = 1;
                SocialManager.userModels[i].setLevel(level);
                string userId = SocialManager.userModels[i].fb_id;
                if(userId.Equals(FB.UserId))
                {
                    int myMaxLevel = 1;
                    if (PlayerPrefs.HasKey("MaxLevel"))
                    {
                        myMaxLevel = PlayerPrefs.GetInt("MaxLevel");
                    }
                    level = myMaxLevel;
                    if (level > GameManager.maxLevel)
                    {
                        level = GameManager.maxLevel - 1;
                    }
                    Debug.Log("My Level: " + level);
                    SocialManager.userModels[i].setLevel(level);
                }
                if (!MapManager.mapUsers.ContainsKey(level))
                {
                    MapManager.mapUsers[level] = new List<UserModel>();
                }
                // This lookup sits outside any try, so userHash must contain every id in
                // userModels.
                if (!MapManager.mapUsers[level].Contains(SocialManager.userHash[userId]))
                {
                    MapManager.mapUsers[level].Add(SocialManager.userHash[userId]);
                }
            }

        }
    }
    /* Highscore Code - Log in Required */
    IEnumerator GetUserScore()
    {
        if (FB.IsLoggedIn)
        {
            // When currentLevel is 0, the "StartGame" pref is parsed as the level, so it must hold
            // a number.
            int level = SlotsManager.instance.currentLevel;

            if (level == 0)
            {
                string mStartLvl = PlayerPrefs.GetString("StartGame");
                level = Int32.Parse(mStartLvl);
            }

            string users = string.Empty;
            for (int f = 0; f < SocialManager.appFriends.Count; f++)
            {
                Dictionary<string, object> friendList = (Dictionary<string, object>)SocialManager.appFriends[f];
                String userId = friendList["id"].ToString();
                if (f > 0)
                {
                    users += ",";
                }
                users += userId;
            }


            // Zeroing the scores lets HighScoreInfoCallback's strictly-greater comparison start
            // from nothing.
            foreach (String key in SocialManager.userHash.Keys)
            {
                UserModel u = SocialManager.userHash[key];
                u.setHighScore(0);
            }

            WWWForm form = new WWWForm();
            form.AddField("id", FB.UserId);
            form.AddField("ids", users);
            form.AddField("level", level);
            form.AddField("game", GameManager.appName);
            form.AddField("token", FB.AccessToken);
            form.AddField("post", 0);
            // Same endpoint as SubmitUserScore; post=0 here, 1 there.
            WWW www = new WWW(GameManager.serverUrl + "/score/scores", form);
            yield return www;
            Debug.Log("Caling with: id " + FB.UserId + " users: " + users + " level " + level);
            Debug.Log("Get User Highscores Response: " + www.text);
            HighScoreInfoCallback(www.text);
        }

    }

    /// <summary>
    /// Keeps each user's highest score with its star count. A score replaces the current one only
    /// if strictly greater, so entries of 120 then 90 keep 120, and a score of 0 never sets a star.
    /// </summary>
    void HighScoreInfoCallback(string response)
    {
        Debug.Log("Response: " + response);
        try
        {

            var dict = Json.Deserialize(response) as Dictionary<string, object>;
            object obj;
            // Unlike the other callbacks, a null parse result is checked here instead of being
            // left to the catch.
            if (dict != null && dict.TryGetValue("data", out obj))
            {
                List<object> requestData = (List<object>)obj;
                for (int i = 0; i < requestData.Count; i++)
                {
                    try
                    {
                        var dictData = (Dictionary<string, object>)requestData[i];
                        Debug.Log("RequestData" + obj.ToString());
                        string fb_id = dictData["fb_id"].ToString();
                        string score = dictData["score"].ToString();
                        string star = dictData["star"].ToString();


                        int mScore = int.Parse(score);
                        int mStar = int.Parse(star);

                        if (mScore > SocialManager.userHash[fb_id].getHighScore())
                        {
                            SocialManager.userHash[fb_id].setHighScore(mScore);
                            SocialManager.userHash[fb_id].setStar(mStar);
                        }

                    }
                    catch (Exception e2)
                    {
                        Debug.Log(e2.Message);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }

        // The ranking is rebuilt even when parsing failed, in which case it uses the zeroed
        // scores.
        SocialManager.instance.generateRankByScore();
    }

    IEnumerator SubmitUserScore()
    {
        if (FB.IsLoggedIn)
        {
            // Posts the stored level unchanged, whereas SaveScore bases MaxLevel on level plus
            // one. The response is then parsed like a read, refreshing friends' scores.
            int score = PlayerPrefs.GetInt("score");
            int star = PlayerPrefs.GetInt("star");
            int level = PlayerPrefs.GetInt("level");

            string users = string.Empty;
            for (int f = 0; f < SocialManager.appFriends.Count; f++)
            {
                Dictionary<string, object> friendList = (Dictionary<string, object>)SocialManager.appFriends[f];
                String userId = friendList["id"].ToString();
                if (f > 0)
                {
                    users += ",";
                }
                users += userId;
            }


            foreach (String key in SocialManager.userHash.Keys)
            {
                UserModel u = SocialManager.userHash[key];
                u.setHighScore(0);
            }

            WWWForm form = new WWWForm();
            form.AddField("id", FB.UserId);
            form.AddField("ids", users);
            form.AddField("score", score);
            form.AddField("level", level);
            form.AddField("star", star);
            form.AddField("game", GameManager.appName);
            form.AddField("token", FB.AccessToken);
            form.AddField("post", 1);

            WWW www = new WWW(GameManager.serverUrl + "/score/scores", form);

            yield return www;
            HighScoreInfoCallback(www.text);
            if (FB.IsLoggedIn)
            {
                SocialManager.instance.submitScore();
            }
            Debug.Log("Submit User Response: " + www.text);
        }
    }

    public void LoadPictureEnumerator(string url, UserModel u)
    {

        StartCoroutine(loadPic(url, u));
    }
    /// <summary>
    /// A cached texture is reused only if it is larger than 50 pixels in both dimensions; otherwise
    /// it is downloaded again. A downloaded texture must also pass that size test, or
    /// MyPictureCallback is never called for it.
    /// </summary>
    IEnumerator loadPic(string url, UserModel u)
    {
        if (SocialManager.friendImages.ContainsKey(url))
        {
            if (SocialManager.friendImages[url] != null)
                if (SocialManager.friendImages[url].width > 50 && SocialManager.friendImages[url].height > 50)
                {
                    Debug.Log("Found Pic Cache" + u.userName + " width " + SocialManager.friendImages[url].width + " height " + SocialManager.friendImages[url].height);
                    u.MyPictureCallback(url, SocialManager.friendImages[url]);
                    yield break;
                }

        }

        Debug.Log("Loading Pic from Url");
        WWW www = new WWW(url);
        yield return www;
        // The texture is read only when the request reported no error.
        Texture2D texture = www.error == null ? www.texture : null;
        if (www != null && www.error == null)
            if (texture != null)
                if (texture.width > 50 && texture.height > 50)
                {

                    try
                    {
                        u.MyPictureCallback(url, texture);
                        GC.Collect();
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }

                }
    }
}
