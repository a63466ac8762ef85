using UnityEngine;
using System;

/// <summary>
/// The saved player: coins, experience and level, and the games opened. Each change is saved in
/// PlayerPrefs and shown on the top panel.
/// </summary>
public class User
{
	public const int START_COINS = 10000;
	
	static User __instance;
	public static User instance
	{
		get
		{
			if(__instance == null)
			{
				__instance = new User();
			}
			
			return __instance;
		}
	}
	
	SlotsData _data;
	
	int _coins;
	public int coins
	{
		get
		{
			return _coins;
		}
		set
		{
			_coins = value;
			PlayerPrefs.SetInt("coins", _coins);
			
			TopPanel.instance.moneyTxt.text = String.Format("{0:n0}", _coins);
		}
	}
	
	int _exp;
	public int exp
	{
		get
		{
			return _exp;
		}
		set
		{
			_exp = value;
			PlayerPrefs.SetInt("exp", _exp);
			
			int prevLevel = _expLevel;
			
			updateLevel();
			
			if(_expLevel != prevLevel)
			{
				// A higher level opens more bets.
				SlotsMachine.instance.maxBetInd = Mathf.FloorToInt(_expLevel / _data.maxBetOpenPer);
			}
		}
	}
	
	int _expLevel;
	public int expLevel
	{
		get
		{
			return _expLevel;
		}
	}
	
	int _slotOpenExp;
	public int slotOpenExp
	{
		get
		{
			return _slotOpenExp;
		}
		set
		{
			_slotOpenExp = value;
			PlayerPrefs.SetInt("slotOpenExp", _slotOpenExp);
			
			// gameOpenExp holds the total slot-open exp that opens each next game.
			while(_slotOpenLvl <= _data.gameOpenExp.Length && _slotOpenExp >= _data.gameOpenExp[_slotOpenLvl - 1])
			{
				_slotOpenLvl++;
				PlayerPrefs.SetInt("slotOpenLvl", _slotOpenLvl);
				
				Lobby.instance.gameButton[_slotOpenLvl - 1].unlock();
			}
			
			float percent = 1;
			
			if(_slotOpenLvl <= _data.gameOpenExp.Length)
			{
				int prevExp = _slotOpenLvl > 1 ? _data.gameOpenExp[_slotOpenLvl - 2] : 0;
				
				percent = (float)(_slotOpenExp - prevExp) / (_data.gameOpenExp[_slotOpenLvl - 1] - prevExp);
			}
			
			SlotsMachine.instance.updateSlotOpenBarSize(percent);
		}
	}
	
	int _slotOpenLvl;
	public int slotOpenLvl
	{
		get
		{
			return _slotOpenLvl;
		}
	}
	
	int _sounds;
	public int sounds
	{
		get
		{
			return _sounds;
		}
		set
		{
			_sounds = value;
		}
	}
	
	public void loadData(SlotsData data)
	{
		_data = data;
		_sounds = 1;
		
		_exp = PlayerPrefs.GetInt("exp", 0);
		_slotOpenExp = PlayerPrefs.GetInt("slotOpenExp", 0);
		_slotOpenLvl = PlayerPrefs.GetInt("slotOpenLvl", 1);
		
		coins = PlayerPrefs.GetInt("coins", START_COINS);
		
		updateLevel();
	}
	
	/// <summary>
	/// The first level needs userExpStart exp, each next one userExpIncreaseCoef times more.
	/// </summary>
	void updateLevel()
	{
		double need = _data.userExpStart;
		double rest = _exp;
		
		_expLevel = 1;
		
		while(rest >= need)
		{
			rest -= need;
			need *= _data.userExpIncreaseCoef;
			_expLevel++;
		}
		
		TopPanel.instance.expLevel.text = _expLevel.ToString();
		TopPanel.instance.updateExpBarSize((float)(rest / need));
	}
}
