// The host's scenes: Slots100 and Bonus1..Bonus3 built in code, with the objects the scripts look
// up by name and the fields Unity's inspector would set. Art is blank placeholders.
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Register hands Engine one builder per scene name; the three bonus scenes share the Bonus
	/// builder, so Bonus1, Bonus2 and Bonus3 get the same objects.
	/// </summary>
	public static void Register()
	{
		Engine.Register("Slots100", Slots100);
		for (int i = 1; i <= 3; i++)
			Engine.Register("Bonus" + i, Bonus);
	}

	/// <summary>
	/// Every object gets a Renderer, so code that reads renderer, such as symAssets' materials, a
	/// reel's texture or payTable's enabled flag, finds one; a null parent leaves the object at the
	/// root.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		o.AddComponent<Renderer>();
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	/// <summary>
	/// Makes the object and returns only its new T, so callers reach the object itself through
	/// gameObject.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// One UILabel child per name, so scripts can find them with FindChild on the parent, as
	/// SocialManager does with a row's name label or a frame's name and score labels.
	/// </summary>
	static void Labels(GameObject parent, params string[] names)
	{
		foreach (string name in names)
			Add<UILabel>(name, parent);
	}

	/// <summary>
	/// Several sources can sit on one holder, as on SlotsManager's object; each field keeps its own
	/// source.
	/// </summary>
	static AudioSource Audio(GameObject holder, bool loop = false)
	{
		AudioSource source = holder.AddComponent<AudioSource>();
		source.loop = loop;
		return source;
	}

	/// <summary>
	/// Textures are always 64 high; the width defaults to 64, and the reel strips ask for 1024.
	/// </summary>
	static Texture2D Blank(int width = 64) { return new Texture2D(width, 64); }

	static void Slots100()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Map Cam");
		// These TextMesh objects are among those Host.Show lists with their text.
		foreach (string name in new[] { "Credit Text", "Win Text", "Line Text", "Bet Text", "Total Bet Text", "Currency Text", "Bonus Text", "Bonus Level Text" })
			Add<TextMesh>(name);
		foreach (string name in new[] { "bonusMeter", "lever1", "lever2", "lever3", "select", "selectWin" })
			Obj(name);
		Add<TextMesh>("win", Obj("youWinBox"));
		Add<TextMesh>("congratsTxt", Obj("collectBox"));

		// Materials 0..13 are the symbols' tiles, 14 the blank tile painted over a win.
		GameObject symAssets = Obj("symAssets");
		symAssets.renderer.materials = new Material[15];
		for (int i = 0; i < 15; i++)
			symAssets.renderer.materials[i] = new Material { mainTexture = Blank() };
		for (int i = 0; i < 5; i++)
		{
			GameObject reel3D = Obj("3dReel" + i);
			reel3D.AddComponent<Rigidbody>();
			// Each reel tilts 67 degrees about x and turns 3 degrees less about y than the one
			// before: reel 0 at 6, reel 2 at 0, reel 4 at -6.
			reel3D.transform.rotation = Quaternion.Euler(new Vector3(67, 6 - 3 * i, 0));
			Obj("reel", reel3D).renderer.material.mainTexture = Blank(1024);
		}
		for (int i = 0; i < 14; i++)
			Obj("symbols_" + i);
		// Objects named 1 to 100, as many as GameManager.maxLevel.
		for (int i = 1; i <= 100; i++)
			Obj(i.ToString());

		GameObject slotsObj = Obj("SlotsManager");
		SlotsManager slots = slotsObj.AddComponent<SlotsManager>();
		// 14 prefabs, one per SlotsResults.symbolCount symbol, and 15 symbol slots for the 5 x 3
		// cells a spin draws.
		slots.symbolPrefabs = new GameObject[14];
		slots.symbols = new GameObject[15];
		slots.payTable = Obj("payTable");
		slots.payTable.renderer.enabled = false;
		// The four background tracks pass true to loop; the one-shot sounds keep loop off.
		slots.audioBgm = Audio(slotsObj, true);
		slots.audioBgm2 = Audio(slotsObj, true);
		slots.audioBgm3 = Audio(slotsObj, true);
		slots.audioSpinBgm = Audio(slotsObj, true);
		slots.audioBigWin = Audio(slotsObj);
		slots.audioClick = Audio(slotsObj);
		slots.audioLever = Audio(slotsObj);
		slots.audioReelStop = Audio(slotsObj);
		slots.audioSmallWin = Audio(slotsObj);
		slots.audioFailWin = Audio(slotsObj);
		slots.audioTitleClick = Audio(slotsObj);
		// One win sound per symbol, 14 like the symbol count.
		slots.winAudios = new AudioSource[14];
		for (int i = 0; i < 14; i++)
			slots.winAudios[i] = Audio(slotsObj);

		Obj("ServerManager").AddComponent<ServerManager>();
		Obj("PopupDialog").AddComponent<PopupDialog>();
		FBPaymentManager store = Obj("Store").AddComponent<FBPaymentManager>();
		// The Unibill component sits on the same Store object as the payment manager.
		store.gameObject.AddComponent<UnibillManager>();

		Add<bonusMeterDialogBtn>("bonusMeterBtn");
		Add<getGoldBtn>("getGoldBtn");
		Add<optionsBtn>("optionsBtn");
		Add<checkMailBtn>("checkMailBtn");
		Add<askLifeBtn>("askLifeBtn");
		Add<challengeBtn>("challengeBtn");
		Add<reqDropDownDialogBtn>("reqDropDownBtn");
		Add<fbBonusBtn>("fbBonusBtn");

		titleScreen title = Obj("titleScreen").AddComponent<titleScreen>();
		// One title track: PopupDialog plays it through SlotsManager, titleScreen stops it.
		title.titleBGM = slots.audioTitleBgm = Audio(title.gameObject, true);
		title.cysaVik = Audio(title.gameObject, true);
		title.titleClick = Audio(title.gameObject);
		title.loading = Obj("loading", title.gameObject);
		Obj("titleCredits", title.gameObject);
		Obj("fbcTitle", title.gameObject);

		GameObject map = Obj("map");
		map.AddComponent<UISprite>();
		map.AddComponent<MapManager>();
		// One leaderboard object shared by titleScreen and SocialManager; its buttons and frames
		// are its children.
		GameObject leaderboard = title.leaderboard = Obj("leaderboard");
		Add<leaderBoardLeftBtn>("leaderLeftBtn", leaderboard);
		Add<leaderBoardRightBtn>("leaderRightBtn", leaderboard);
		Add<leaderBoardFrameBtn>("leaderFrameBtn", leaderboard);

		GameObject prefabs = Obj("prefabs");
		// Prefabs is inactive, so its rows stay out of the running scene and out of
		// GameObject.Find until SocialManager instantiates them and switches each copy on.
		prefabs.SetActive(false);
		GameObject playerRow = Add<playerSelBtn>("playerRow", prefabs).gameObject;
		// The selection sprites start disabled.
		Add<UISprite>("playerSelected", playerRow).enabled = false;
		Labels(playerRow, "name");
		GameObject mailRow = Add<msgSelBtn>("mailRow", prefabs).gameObject;
		Add<UISprite>("reqSelected", mailRow).enabled = false;
		Labels(mailRow, "msg");

		SocialManager social = Obj("SocialManager").AddComponent<SocialManager>();
		social.playerRow = playerRow;
		social.mailRow = mailRow;
		social.mapFrame = Obj("mapFrame", prefabs);
		social.map = map;
		// Four frames, as SocialManager.maxFrame, each with name and score labels; showLeaderBoard
		// switches off those past the end of the ranking.
		social.leaderFrames = new GameObject[SocialManager.maxFrame];
		for (int i = 0; i < social.leaderFrames.Length; i++)
			Labels(social.leaderFrames[i] = Obj("leaderFrame" + i, leaderboard), "name", "score");

		foreach (string name in new[] { "getGoldDialog", "dailyBonusDialog", "bonusTimeLeftDialog", "awardMsgDialog", "giveGoldDialog", "askGoldDialog" })
			Dialog(name);
		Obj("fb100kbonus", Dialog("titleDialog"));
		Add<rateAppBtn>("rateAppBtn", Dialog("rateMeMsgDialog"));
		// Both dialogs get four price buttons, indexes 0 to 3, which GoldBankDialog maps to the
		// first four coinPackages.
		PriceButtons(Dialog("buyGoldDialog"));
		PriceButtons(Dialog("purchaseSuccessDialog"));
		Labels(Dialog("popupMsgDialog"), "msg", "title");
		Labels(Dialog("bonusLevelDialog"), "meterLevelText", "meterLinesText", "meterNextText");

		GameObject startGame = Dialog("startGameDialog");
		LevelTexts(startGame, true);
		GameObject item = Obj("itemSelBtn", startGame);
		Labels(item, "invNum");
		Add<UISprite>("playerSelected", item);
		// The item button is given coinPackages[4], the store's power-up, so the Store must be
		// made before this line.
		item.AddComponent<itemSelBtn>().setItem(store.coinPackages[4]);
		LevelTexts(Dialog("gameFailedDialog"), false);
		GameObject gameWon = Dialog("gameWonDialog");
		LevelTexts(gameWon, true);
		Labels(gameWon, "gameObjScoreText");
		Labels(Dialog("youWinDialog"), "gameObjScoreText");
		foreach (string name in new[] { "outofMovesDialog", "outofTimeDialog" })
		{
			GameObject d = Dialog(name);
			// Both the out of moves and the out of time dialog get a give-up button and their
			// objective labels.
			Add<GiveUpButton>("Giveup Button", d);
			Labels(d, "gameObjText", "gameObjLevelText");
		}
		GameObject itemBuy = Dialog("powerupItemBuy");
		// A single price button, which BuyItemDialog takes as the first dialogPriceBtn of the open
		// dialog.
		Labels(Add<dialogPriceBtn>("itemBuyBtn", itemBuy).gameObject, "price", "desc");

		// Two friend tables, the request dialog's and the drop-down one's; showFriends fills each
		// with one row per friend.
		social.playerTables = new[] { RequestDialog(Dialog("playerRequestDialog")), RequestDialog(Dialog("playerRequestDropDownDialog")) };
		// reqPopup goes into playerRequestDropDownDialog, reached as its table's parent, and
		// carries the UIPopupList that Host's select command sets.
		Add<reqSelDropDown>("reqPopup", social.playerTables[1].transform.parent.gameObject).gameObject.AddComponent<UIPopupList>();

		GameObject options = Dialog("optionsDialog");
		Add<audioBtn>("audioBtn", options);
		// The volume button carries the UISlider that Host's slide command sets.
		Add<audioVolBtn>("audioVolBtn", options).gameObject.AddComponent<UISlider>();

		GameObject messages = Dialog("yourMsgDialog");
		// The mail table SocialManager clears and refills with one mailRow copy per app request.
		social.mailTable = Add<UITable>("MailTable", messages).gameObject;
		Add<checkAllMailBtn>("checkAllMailBtn", messages).gameObject.AddComponent<UICheckbox>();
		Add<sendMsgButton>("sendMsgButton", messages);
		Add<acceptRequestBtn>("acceptRequestBtn", messages);
		Add<continueRequestBtn>("continueRequestBtn", messages);
		Add<rejectRequestBtn>("rejectRequestBtn", messages);
	}

	/// <summary>A dialog with its close button; PopupDialog switches it off when it wakes.</summary>
	static GameObject Dialog(string name)
	{
		GameObject dialog = Obj(name);
		// Every dialog has a child named closeBtn; Host.Find looks in the open dialog first, so
		// the open dialog's button wins over those of other dialogs.
		Add<dialogCloseBtn>("closeBtn", dialog);
		return dialog;
	}

	static void PriceButtons(GameObject dialog)
	{
		for (int i = 0; i < 4; i++)
		{
			dialogPriceBtn button = Add<dialogPriceBtn>("priceBtn" + i, dialog);
			button.index = i;
			Labels(button.gameObject, "price", "desc");
		}
	}

	static void LevelTexts(GameObject dialog, bool stars)
	{
		Obj("playerViewOffset", dialog);
		Labels(dialog, "gameObjText", "gameObjTargetText", "gameObjLevelText");
		// The stars sgstar1 to sgstar3 are made only when stars is true, so the game failed dialog
		// gets none.
		for (int i = 1; i <= 3 && stars; i++)
			Obj("sgstar" + i, dialog);
	}

	/// <summary>The friend list of a request dialog; returns its PlayerTable.</summary>
	static GameObject RequestDialog(GameObject dialog)
	{
		// Both request dialogs get children with the same names, so which one a lookup by name
		// reaches depends on which dialog is open.
		Labels(dialog, "reqBoxTitle");
		Add<sendPlayerRequestBtn>("reqSendButton", dialog);
		Add<checkAllBtn>("checkAllBtn", dialog).gameObject.AddComponent<UICheckbox>();
		Add<searchInput>("searchInput", dialog).gameObject.AddComponent<UIInput>();
		return Add<UITable>("PlayerTable", dialog).gameObject;
	}

	/// <summary>
	/// Built for every bonus scene: five of the slots' texts, the win boxes and the bonus manager
	/// with its sounds.
	/// </summary>
	static void Bonus()
	{
		new GameObject("Main Camera").AddComponent<Camera>();
		foreach (string name in new[] { "Credit Text", "Win Text", "Line Text", "Bet Text", "Total Bet Text" })
			Add<TextMesh>(name);
		Add<TextMesh>("congratsTxt", Obj("collectBox"));
		Add<TextMesh>("win", Obj("youWinBox"));
		Obj("doggy");
		GameObject managerObj = Obj("Bonus1Manager");
		managerObj.AddComponent<Collider2D>();
		Bonus1Manager manager = managerObj.AddComponent<Bonus1Manager>();
		manager.audioBgm = Audio(managerObj, true);
		manager.audioBigWin = Audio(managerObj);
		manager.audioClick = Audio(managerObj);
		manager.audioSmallWin = Audio(managerObj);
		manager.audioLever = Audio(managerObj);
		// Twelve pick items numbered 0 to 11, the index range of SlotsResults' 12 bonus values,
		// each with a prize child.
		for (int i = 0; i < 12; i++)
		{
			bonusPick2Btn item = Add<bonusPick2Btn>("item" + i);
			item.itemNum = i;
			Obj("prize", item.gameObject);
		}
		Add<bonusCollectBtn>("collectBtn");
	}
}
