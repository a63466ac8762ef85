/*
 * Lobby screen: caches its prefab on first load, records the live instance on wake, unlocks game
 * buttons up to the user's slot level and opens the Slots screen on a game click.
 */
using UnityEngine;

public class Lobby : ScreenBase
{
	static GameObject _prefab;
	public static GameObject prefab
	{
		get
		{
			if(_prefab == null)
			{
				_prefab = Resources.Load("Prefabs/Screen/Lobby") as GameObject;
			}
			
			return _prefab;
		}
	}
	
	static Lobby __instance;
	public static Lobby instance
	{
		get
		{
			return __instance;
		}
	}
	
	public GameButton[] gameButton;
	
	void Awake()
	{
		__instance = this;
	}
	
	void Start ()
	{
		// Unlocks buttons 0 to slotOpenLvl - 1, so slotOpenLvl may not exceed gameButton's length.
		for(int ind = 0; ind < User.instance.slotOpenLvl; ind++)
		{
			gameButton[ind].unlock();
		}
	}
	
	public override void show()
	{
		base.show();
		
		TopPanel.instance.menuBtn.SetActive(false);
		TopPanel.instance.activateLobby();
	}
	
	public void gameBtnClick(int num)
	{
		ScreenManager.instance.show(Slots.prefab);
	}
}
