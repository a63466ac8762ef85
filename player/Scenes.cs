/*
 * Builds the game's scenes and prefabs in code and registers them. register gives the Loading and
 * Slots builders to SceneManager and puts the animation, screen and dialog prefabs into Resources
 * under their load paths. Every hierarchy is built under an inactive root, so no script's Awake
 * runs until all its fields are filled. Scene roots are then activated. Prefab roots go through
 * Resources.register or Engine.makeAsset instead, so only their clones ever wake. node, text and
 * button add the RectTransform, CanvasRenderer, Image and click wiring that each UI element needs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// What the Unity editor holds for the game: the scenes and prefabs with their inspector fields,
/// built in code with blank placeholder sprites and clips, and the buttons wired to their handlers.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order is the item type: machine.items gets one sprite per entry in this order, and
	/// Program.screen maps an item's type back through this array.
	/// </summary>
	public static readonly string[] SYMBOLS = { "A", "B", "C", "D", "E", "F", "WILD", "SCATTER" };
	
	public static void register()
	{
		SceneManager.register("Loading", buildLoading);
		SceneManager.register("Slots", buildSlots);
		
		// Each name must be a type in the same assembly as Anim, because it is resolved by
		// reflection.
		string[] anims = { "FadeAnim", "CanvGroupAnim", "ColorAnim", "MoveAnim", "ResizeAnim", "RotateAnim", "ScaleAnim" };
		
		foreach(string anim in anims)
		{
			GameObject obj = root(anim);
			Component comp = obj.AddComponent(typeof(Anim).Assembly.GetType(anim));
			
			// An empty list stands in for what Unity's inspector holds for an unset List field,
			// where a plain new component would have null.
			if(comp is FadeAnim)
			{
				((FadeAnim)comp).additionalTargets = new List<GameObject>();
			}
			
			if(comp is ColorAnim)
			{
				((ColorAnim)comp).additionalTargets = new List<GameObject>();
			}
			
			// Registering turns the root into an asset that stays out of the scene and never
			// wakes. makeAsset also sets it active, so instances start active.
			Resources.register("Prefabs/Components/Animations/" + anim, obj);
		}
		
		Resources.register("Prefabs/Screen/Lobby", buildLobby());
		Resources.register("Prefabs/Screen/Slots", buildSlotsScreen());
		Resources.register("Prefabs/Dialog/BigWin", buildBigWin());
		Resources.register("Prefabs/Dialog/Paytable", buildPaytable());
		Resources.register("Prefabs/Dialog/Shop", buildShop());
	}
	
	/// <summary>
	/// An inactive root to build under: nothing in it wakes until it is activated.
	/// </summary>
	static GameObject root(string name)
	{
		GameObject obj = new GameObject(name, typeof(RectTransform));
		obj.SetActive(false);
		
		return obj;
	}
	
	/// <summary>
	/// Size defaults to 100x100. The child is not woken here because its parent chain is inactive.
	/// </summary>
	static GameObject node(string name, GameObject parent, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		GameObject obj = new GameObject(name, typeof(RectTransform));
		obj.transform.SetParent(parent.transform);
		obj.transform.localPosition = new Vector3(x, y);
		((RectTransform)obj.transform).sizeDelta = new Vector2(w, h);
		
		return obj;
	}
	
	static T add<T>(GameObject obj) where T : Component
	{
		return obj.AddComponent<T>();
	}
	
	static RectTransform rect(string name, GameObject parent, float x, float y, float w, float h)
	{
		return (RectTransform)node(name, parent, x, y, w, h).transform;
	}
	
	/// <summary>
	/// The CanvasRenderer goes with every Text and Image, as Unity's UI requires; Program.isVisible
	/// also reads its alpha.
	/// </summary>
	static Text text(string name, GameObject parent, string value = "")
	{
		GameObject obj = node(name, parent);
		add<CanvasRenderer>(obj);
		
		Text t = add<Text>(obj);
		t.text = value;
		
		return t;
	}
	
	/// <summary>
	/// The click is wired to the method named on target, with argument when one is given, as an
	/// inspector OnClick entry would be.
	/// </summary>
	static Button button(string name, GameObject parent, Object target, string method, object argument = null)
	{
		GameObject obj = node(name, parent);
		add<CanvasRenderer>(obj);
		add<Image>(obj);
		
		Button b = add<Button>(obj);
		b.onClick.addPersistentCall(target, method, argument);
		
		return b;
	}
	
	static void buildLoading()
	{
		GameObject canvas = root("Canvas");
		
		GameObject app = root("App");
		App comp = add<App>(app);
		comp.canv = add<Canvas>(canvas);
		comp.imgRect = rect("LoadingImage", canvas, 0, 0, 1024, 640);
		comp.loadingTxt = text("loading", canvas, "LOADING...");
		
		// Activating both roots only after every App field is set means App's Awake sees a
		// complete scene.
		canvas.SetActive(true);
		app.SetActive(true);
	}
	
	static void buildSlots()
	{
		GameObject camera = root("Camera");
		add<Camera>(camera);
		add<CameraScale>(camera);
		
		GameObject canvas = root("Canvas");
		add<Canvas>(canvas);
		
		ScreenManager screens = add<ScreenManager>(node("ScreenManager", canvas));
		screens.container = rect("Screens", canvas, 0, 0, 1280, 700);
		
		GameObject top = node("TopPanel", canvas, 0, 370, 1280, 60);
		TopPanel panel = add<TopPanel>(top);
		panel.moneyTxt = text("coins", top);
		panel.expLevel = text("level", top);
		panel.progressTxt = text("exp", top);
		// The experience bar starts 0 wide, and expBarMax gives its full width of 200.
		panel.progressObj = rect("expBar", top, 0, 0, 0, 20);
		panel.progressMaxSize = rect("expBarMax", top, 0, 0, 200, 20);
		panel.coinBackObj = node("coinBack", top, -500, 0, 300, 50);
		panel.coinBackSizeBig = rect("coinBackBig", top, 0, 0, 300, 50);
		panel.coinBackSizeSmall = rect("coinBackSmall", top, 0, 0, 200, 50);
		panel.coinIconObj = node("coinIcon", top, -600, 0, 50, 50);
		panel.coinIconLobby = node("coinIconLobby", top, -600, 0).transform;
		panel.coinIconSlots = node("coinIconSlots", top, -550, 0).transform;
		panel.lobbyBtn = button("lobby", top, panel, "lobbyBtnClick");
		button("shop", top, panel, "shopBtnClick");
		panel.menuBtn = button("menu", top, panel, "menuBtnClick").gameObject;
		panel.menuObj = node("Menu", top, 500, -150, 200, 200);
		// With Menu inactive, its sound and paytable buttons are not visible and cannot be pressed
		// until something activates it.
		panel.menuObj.SetActive(false);
		button("sound", panel.menuObj, panel, "soundsBtnClick");
		button("paytable", panel.menuObj, panel, "paytableBtnClick");
		panel.soundsLabel = text("soundLabel", panel.menuObj, "SOUND: ON");
		
		DialogManager dialogs = add<DialogManager>(node("DialogManager", canvas));
		dialogs.container = rect("Dialogs", canvas, 0, 0, 1280, 800);
		
		camera.SetActive(true);
		// The whole canvas tree wakes here, ScreenManager, TopPanel and DialogManager together,
		// after all their fields are set.
		canvas.SetActive(true);
	}
	
	static GameObject buildLobby()
	{
		GameObject obj = root("Lobby");
		add<CanvasGroup>(obj);
		
		Lobby lobby = add<Lobby>(obj);
		lobby.gameButton = new GameButton[4];
		
		for(int ind = 0; ind < lobby.gameButton.Length; ind++)
		{
			// Each game button passes its 1-based number, 1 to 4, to gameBtnClick. They start off,
			// so presses are refused until something makes them interactable.
			Button btn = button("game" + (ind + 1), obj, lobby, "gameBtnClick", ind + 1);
			btn.interactable = false;
			
			GameButton game = add<GameButton>(btn.gameObject);
			game.btn = btn;
			game.gameName = text("name", btn.gameObject, "GAME " + (ind + 1));
			game.lockIcon = text("lock", btn.gameObject, "LOCKED").gameObject;
			
			lobby.gameButton[ind] = game;
		}
		
		return obj;
	}
	
	static GameObject buildSlotsScreen()
	{
		GameObject obj = root("Slots");
		add<CanvasGroup>(obj);
		
		Slots slots = add<Slots>(obj);
		slots.audioSource = add<AudioSource>(obj);
		// These clips are blank placeholders; only their names differ.
		slots.reelStopSound = new AudioClip("reelStop");
		slots.reelSpinSound = new AudioClip("reelSpin");
		slots.winSound = new AudioClip("win");
		slots.bigWinSound = new AudioClip("bigWin");
		
		GameObject machineObj = node("SlotsMachine", obj, 0, 0, 800, 500);
		SlotsMachine machine = add<SlotsMachine>(machineObj);
		
		machine.items = new Sprite[SYMBOLS.Length];
		
		for(int ind = 0; ind < SYMBOLS.Length; ind++)
		{
			machine.items[ind] = new Sprite(SYMBOLS[ind], 100, 100);
		}
		
		machine.itemsContainer = node("Items", machineObj).transform;
		// Rows lie at y 120, 0 and -120, with spawn and unspawn one row spacing beyond them.
		// Program.screen matches WinSlot heights against these rows.
		machine.itemPos = new Transform[] { node("row1", machineObj, 0, 120).transform, node("row2", machineObj, 0, 0).transform, node("row3", machineObj, 0, -120).transform };
		machine.spawnPos = node("spawn", machineObj, 0, 240).transform;
		machine.unspawnPos = node("unspawn", machineObj, 0, -240).transform;
		machine.reels = new Reel[5];
		
		for(int ind = 0; ind < machine.reels.Length; ind++)
		{
			// The five reels sit at x -300, -150, 0, 150 and 300. Program.screen matches WinSlot x
			// against these positions.
			GameObject reelObj = node("reel" + (ind + 1), machineObj, -300 + 150 * ind, 0);
			machine.reels[ind] = add<Reel>(reelObj);
			machine.reels[ind].audioSource = add<AudioSource>(reelObj);
		}
		
		GameObject item = root("ReelItem");
		ReelItem reelItem = add<ReelItem>(item);
		reelItem.image = add<Image>(item);
		reelItem.rect = (RectTransform)item.transform;
		// The ReelItem template is its own root outside the Slots prefab. Clones of Slots keep
		// their reference to this one asset rather than to a copy, because references outside the
		// cloned tree are kept.
		Engine.makeAsset(item);
		machine.reelItemOrigin = item.transform;
		
		GameObject winSlotObj = root("WinSlot");
		WinSlot winSlot = add<WinSlot>(winSlotObj);
		winSlot.maskImg = add<Image>(node("mask", winSlotObj));
		winSlot.topImg = node("top", winSlotObj);
		// The CanvasRenderer on top gives that image an alpha that visibility checks can read.
		add<CanvasRenderer>(winSlot.topImg);
		Engine.makeAsset(winSlotObj);
		machine.winDecorOrigin = winSlotObj.transform;
		
		GameObject winSumObj = root("WinSum");
		add<WinSum>(winSumObj).value = text("winSum", winSumObj);
		Engine.makeAsset(winSumObj);
		machine.winSumOrigin = winSumObj.transform;
		
		machine.betDecreaseBtn = button("bet-", machineObj, machine, "betDecreaseBtnClick");
		machine.betIncreaseBtn = button("bet+", machineObj, machine, "betIncreaseBtnClick");
		button("maxbet", machineObj, machine, "maxBet");
		// SPIN is a text child of the spin button, kept as spinLabel so the machine can change the
		// label.
		machine.spinLabel = text("spinLabel", button("spin", machineObj, machine, "spin").gameObject, "SPIN");
		machine.winValue = text("win", machineObj, "0");
		machine.betValue = text("bet", machineObj);
		machine.levelProgressObj = rect("slotOpenBar", machineObj, 0, -300, 0, 20);
		// The slot-open bar starts 0 wide below the machine, with a full width of 300.
		machine.levelProgressMaxSize = rect("slotOpenBarMax", machineObj, 0, -300, 300, 20);
		
		return obj;
	}
	
	static GameObject buildBigWin()
	{
		GameObject obj = root("BigWin");
		add<CanvasGroup>(obj);
		
		BigWin bigWin = add<BigWin>(obj);
		// The cash panel starts at the hidden start position, -600, and cashShow at -100 is where
		// it is meant to move.
		bigWin.cashSubstrateStartPos = node("cashStart", obj, 0, -600).transform;
		bigWin.cashSubstrateShowPos = node("cashShow", obj, 0, -100).transform;
		bigWin.cashSubstrate = node("cash", obj, 0, -600);
		bigWin.amount = text("bigWinAmount", bigWin.cashSubstrate, "0");
		bigWin.backWin = node("backWin", obj);
		bigWin.backLabel = text("bigWinLabel", bigWin.backWin, "BIG WIN").gameObject;
		bigWin.backShine = node("shine", obj).transform;
		
		return obj;
	}
	
	static GameObject buildPaytable()
	{
		GameObject obj = root("Paytable");
		Paytable paytable = add<Paytable>(obj);
		
		GameObject element = root("PaytableElement");
		PaytableElement comp = add<PaytableElement>(element);
		comp.img = add<Image>(node("icon", element));
		comp.description = text("payout", element);
		// The element template becomes its own asset, so every paytable instance shares it.
		Engine.makeAsset(element);
		
		paytable.paytableItemOrigin = element.transform;
		paytable.paytableItemContainer = node("Items", obj).transform;
		button("paytableClose", obj, paytable, "closeBtnClick");
		
		return obj;
	}
	
	static GameObject buildShop()
	{
		GameObject obj = root("Shop");
		Shop shop = add<Shop>(obj);
		shop.purchaser = add<Purchaser>(node("Purchaser", obj));
		shop.background = node("background", obj);
		add<CanvasRenderer>(shop.background);
		
		int count = 4;
		shop.startPos = new Transform[count];
		shop.centerPos = new Transform[count];
		shop.hidePos = new Transform[count];
		shop.shopObj = new GameObject[count];
		shop.shopItem = new ShopItem[count];
		
		for(int ind = 0; ind < count; ind++)
		{
			// The four packs sit at x -450, -150, 150 and 450. Each pack starts at y -800, with a
			// centre at 0 and a hide point at 800.
			float x = -450 + 300 * ind;
			shop.startPos[ind] = node("start" + ind, obj, x, -800).transform;
			shop.centerPos[ind] = node("center" + ind, obj, x, 0).transform;
			shop.hidePos[ind] = node("hide" + ind, obj, x, 800).transform;
			
			GameObject pack = node("pack" + (ind + 1), obj, x, -800);
			add<CanvasGroup>(pack);
			shop.shopObj[ind] = pack;
			
			ShopItem item = add<ShopItem>(pack);
			item.oldAmount = text("oldAmount", pack);
			item.newAmount = text("newAmount", pack);
			item.discount = text("discount", pack, "x2");
			item.textInline = node("strike", pack);
			item.costValue = text("price", pack);
			shop.shopItem[ind] = item;
			
			// Buy buttons pass 1-based pack numbers, 1 to 4, to buyClick.
			button("buy" + (ind + 1), pack, shop, "buyClick", ind + 1);
		}
		
		shop.closeObj = button("shopClose", obj, shop, "closeClick").gameObject;
		// Restore calls RestorePurchases on the Purchaser component, not on Shop.
		button("restore", obj, shop.purchaser, "RestorePurchases");
		
		return obj;
	}
}
