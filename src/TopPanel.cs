/*
 * Persistent top bar that owns the game data. Awake records the instance and initialises the
 * object pool. Start parses the "data" JSON text asset with LitJson, marks the last two items wild
 * and scatter and every other item scores, hands the data to User and shows the Lobby. The buttons
 * open screens, dialogs and the menu and toggle sound. activateLobby and activateSlots tween the
 * coin display over 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopPanel : MonoBehaviour
{
	static TopPanel __instance;
	public static TopPanel instance
	{
		get
		{
			return __instance;
		}
	}
	
	public Text moneyTxt;
	public Text expLevel;
	public Text progressTxt;
	
	public RectTransform progressObj;
	public RectTransform progressMaxSize;
	
	public GameObject menuBtn;
	public GameObject menuObj;
	public GameObject coinIconObj;
	public GameObject coinBackObj;
	
	public Button lobbyBtn;
	
	public Text soundsLabel;
	
	public RectTransform coinBackSizeBig;
	public RectTransform coinBackSizeSmall;
	
	public Transform coinIconLobby;
	public Transform coinIconSlots;
	
	SlotsData _data;
	public SlotsData data
	{
		get
		{
			return _data;
		}
	}
	
	void Awake()
	{
		__instance = this;
		
		// The pool is ready before any Start spawns a screen, including the Lobby shown at the end
		// of Start.
		ObjectPoolManager.Init();
	}
	
	void Start()
	{
		TextAsset dataAsset = (TextAsset)Resources.Load("data", typeof(TextAsset));
		
		LitJson.JsonReader reader = new LitJson.JsonReader(dataAsset.text);
		
		_data = LitJson.JsonMapper.ToObject<SlotsData>(reader);
		
		// Item types from the JSON are overwritten by position, so at least two items are needed.
		for(int ind = 0; ind < _data.itemProps.Length; ind++)
		{
			_data.itemProps[ind].itemType = ItemType.Scores;
		}
		
		_data.itemProps[_data.itemProps.Length - 2].itemType = ItemType.Wild;
		_data.itemProps[_data.itemProps.Length - 1].itemType = ItemType.Scatter;
		
		User.instance.loadData(_data);
		
		// SlotsMachine.Start reads data from here, so the Slots screen must be created after this
		// point.
		ScreenManager.instance.show(Lobby.prefab);
	}
	
	public void lobbyBtnClick()
	{
		ScreenManager.instance.show(Lobby.prefab);
	}
	
	public void shopBtnClick()
	{
		DialogManager.instance.show(Shop.prefab);
	}
	
	public void menuBtnClick()
	{
		menuObj.SetActive(!menuObj.activeSelf);
	}
	
	public void paytableBtnClick()
	{
		DialogManager.instance.show(Paytable.prefab);
		Paytable.instance.init(_data.itemProps);
		menuObj.SetActive(false);
	}
	
	public void soundsBtnClick()
	{
		// Flips between 0 and 1 and mutes the slots source and every reel source; Slots.instance
		// and SlotsMachine.instance must already be set.
		User.instance.sounds = User.instance.sounds == 0 ? 1 : 0;
		
		Slots.instance.audioSource.mute = User.instance.sounds == 0;
		
		int ind = 0;
		
		for(; ind < SlotsMachine.instance.reels.Length; ind++)
		{
			SlotsMachine.instance.reels[ind].audioSource.mute = User.instance.sounds == 0;
		}
		
		if(User.instance.sounds == 0)
		{
			soundsLabel.text = "SOUND: OFF";
		}
		else
		{
			soundsLabel.text = "SOUND: ON";
		}
	}
	
	public void activateLobby()
	{
		ResizeAnim resizeAnim = ResizeAnim.getInstance(true);
		
		resizeAnim.target = coinBackObj;
		resizeAnim.endSize = new Vector2(coinBackSizeBig.rect.width, coinBackSizeBig.rect.height);
		resizeAnim.duration = 0.2f;
		
		resizeAnim.execute();
		
		MoveAnim moveAnim = MoveAnim.getInstance(true);
		
		moveAnim.target = coinIconObj;
		moveAnim.endPos = coinIconLobby;
		moveAnim.duration = 0.2f;
		
		moveAnim.execute();
		
		lobbyBtn.interactable = false;
	}
	
	public void activateSlots()
	{
		ResizeAnim resizeAnim = ResizeAnim.getInstance(true);
		
		resizeAnim.target = coinBackObj;
		resizeAnim.endSize = new Vector2(coinBackSizeSmall.rect.width, coinBackSizeSmall.rect.height);
		resizeAnim.duration = 0.2f;
		
		resizeAnim.execute();
		
		MoveAnim moveAnim = MoveAnim.getInstance(true);
		
		moveAnim.target = coinIconObj;
		moveAnim.endPos = coinIconSlots;
		moveAnim.duration = 0.2f;
		
		moveAnim.execute();
		
		lobbyBtn.interactable = true;
	}
	
	public void updateExpBarSize(float percent)
	{
		// percent is a fraction; e.g. 0.457 shows 45% and sets 45.7% of the full width.
		progressTxt.text = Mathf.FloorToInt(percent * 100) + "%";
		
		progressObj.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, progressMaxSize.rect.width * percent);
	}
	
	void fadeLobbyObjFinish(Anim anim)
	{
		// Unhooks itself from the finished anim before disabling the lobby button.
		anim.onAnimComplete -= new Anim.AnimComplete(fadeLobbyObjFinish);
		lobbyBtn.interactable = false;
	}
}
