/*
 * Runs the slot game. Start takes the shared data from TopPanel, sets icons, ids and the chance
 * total, finds the wild and scatter ids, and initialises the reels, subscribing only to the last
 * one. spin charges the bet or uses a free spin, awards experience and spins each reel, while
 * Update steps the reels every frame. When the last reel stops, checkCombinations scores every
 * payline on the three visible rows, grants scatter free spins, highlights winners and pays out.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class SlotsMachine : MonoBehaviour
{
	public const int BIG_WIN_MIN_MULTIPLY = 10;
	
	static SlotsMachine __instance;
	public static SlotsMachine instance
	{
		get
		{
			return __instance;
		}
	}
	
	public Transform reelItemOrigin;
	public Transform winDecorOrigin;
	public Transform winSumOrigin;
	
	public Button betIncreaseBtn;
	public Button betDecreaseBtn;
	
	public Text spinLabel;
	
	public RectTransform levelProgressObj;
	public RectTransform levelProgressMaxSize;
	
	public Transform itemsContainer, spawnPos, unspawnPos;
	public Transform[] itemPos;
	
	public Text winValue, betValue;
	
	public Sprite[] items;
	
	public Reel[] reels;
	
	/// <summary>
	/// Total of all chance weights; the upper bound of getItem's random draw.
	/// </summary>
	float _itemAppearSum;
	
	SlotsData _data;
	public SlotsData data
	{
		get
		{
			return _data;
		}
	}
	
	List<ReelItem> _combinationItems = new List<ReelItem>();
	List<WinSlot> _winSlots = new List<WinSlot>();
	
	bool _isAnimating;
	
	/// <summary>
	/// Each holds the index of the last item of that type; TopPanel makes them the second-last and
	/// last entries.
	/// </summary>
	int _wildId, _scatterId;
	
	int _maxBetInd;
	public int maxBetInd
	{
		set
		{
			_maxBetInd = value;
			
			checkBetControls();
		}
	}
	
	int _curBetInd;
	public int curBetInd
	{
		get
		{
			return _curBetInd;
		}
		set
		{
			// Needs a valid index into _data.maxBet; it refreshes the bet label but not the
			// buttons.
			_curBetInd = value;
			
			betValue.text = String.Format("{0:n0}", _data.maxBet[_curBetInd]);
		}
	}
	
	int _curWinSum;
	
	int _freeSlotSpins;
	public int freeSlotSpins
	{
		get
		{
			return _freeSlotSpins;
		}
		set
		{
			_freeSlotSpins = value;
			
			if(_freeSlotSpins == 0)
			{
				spinLabel.text = "SPIN";
			}
			else
			{
				spinLabel.text = "FREE\nSPINS:\n" + _freeSlotSpins;
			}
		}
	}
	
	void Awake()
	{
		__instance = this;
	}
	
	void Start()
	{
		_data = TopPanel.instance.data;
		
		User.instance.slotOpenExp = User.instance.slotOpenExp;
		
		int ind = 0;
		
		for(; ind < items.Length; ind++)
		{
			_data.itemProps[ind].icon = items[ind];
		}
		
		_itemAppearSum = 0;
		
		ind = 0;
		
		for(; ind < _data.itemProps.Length; ind++)
		{
			_itemAppearSum += _data.itemProps[ind].chance;
			_data.itemProps[ind].id = ind;
			
			if(_data.itemProps[ind].itemType == ItemType.Wild)
			{
				_wildId = ind;
			}
			
			if(_data.itemProps[ind].itemType == ItemType.Scatter)
			{
				_scatterId = ind;
			}
		}
		
		ind = 0;
		
		for(; ind < reels.Length; ind++)
		{
			reels[ind].init();
			
			// Only the last reel is subscribed, so results are read when it stops; spin gives the
			// earlier reels fewer rows.
			if(ind == reels.Length - 1)
			{
				reels[ind].onComplete += new Reel.Completed(reelAnimComplete);
			}
		}
		
		// e.g. expLevel 7 with maxBetOpenPer 3 gives index 2; the result must stay within maxBet.
		maxBetInd = Mathf.FloorToInt(User.instance.expLevel / _data.maxBetOpenPer);
		curBetInd = _maxBetInd;
		
		checkBetControls();
	}
	
	public ReelItemData getItem()
	{
		float rand = UnityEngine.Random.Range(0, _itemAppearSum);
		
		float prevValue = 0;
		
		int ind = 0;
		
		for(; ind < _data.itemProps.Length; ind++)
		{
			// Picks the band containing the draw; e.g. chances 5, 3, 2 sum to 10, and a draw of
			// 6.5 falls in 5 to 8, giving index 1. A draw of exactly 0 maps to index 0.
			if((rand > prevValue && rand <= prevValue + _data.itemProps[ind].chance) || (ind == 0 && rand == 0))
			{
				return _data.itemProps[ind];
			}
			
			prevValue += _data.itemProps[ind].chance;
		}
		
		return _data.itemProps[0];
	}
	
	public void betDecreaseBtnClick()
	{
		if(_curBetInd > 0)
		{
			curBetInd--;
			
			checkBetControls();
		}
	}
	
	public void betIncreaseBtnClick()
	{
		if(_curBetInd < _maxBetInd)
		{
			curBetInd++;
			
			betValue.text = String.Format("{0:n0}", _data.maxBet[_curBetInd]);
			
			checkBetControls();
		}
	}
	
	public void maxBet()
	{
		curBetInd = _maxBetInd;
		
		checkBetControls();
	}
	
	public void spin()
	{
		// The coin check comes before the free-spin branch, so a free spin also needs coins at
		// least equal to the current bet.
		if(User.instance.coins < _data.maxBet[_curBetInd])
		{
			DialogManager.instance.show(Shop.prefab);
			return;
		}
		
		if(_isAnimating)
		{
			return;
		}
		
		Slots.instance.audioSource.volume = 1;
		Slots.instance.audioSource.PlayOneShot(Slots.instance.reelSpinSound);
		
		winValue.text = "0";
		
		if(_freeSlotSpins == 0)
		{
			User.instance.coins = User.instance.coins - _data.maxBet[_curBetInd];
			
			// Experience scales with the bet relative to the highest unlocked bet; e.g. bet 100
			// against 400 with expPerMaxBet 20 gives 5.
			int obtainedExp = Mathf.RoundToInt(((float)_data.maxBet[_curBetInd] / _data.maxBet[Mathf.FloorToInt((float)User.instance.expLevel / _data.maxBetOpenPer)]) * _data.expPerMaxBet);
			
			User.instance.exp = User.instance.exp + obtainedExp;
			User.instance.slotOpenExp = User.instance.slotOpenExp + obtainedExp;
		}
		else
		{
			freeSlotSpins--;
		}
		
		_isAnimating = true;
		
		int ind = 0;
		
		for(; ind < _winSlots.Count; ind++)
		{
			_winSlots[ind].stop();
			_winSlots[ind].onComplete -= new WinSlot.Completed(winSlotAnimComplete);
		}
		
		_winSlots.Clear();
		
		ind = 0;
		
		for(; ind < reels.Length; ind++)
		{
			// Reel ind gets 10 + 3 * ind rows, e.g. 10, 13, 16, 19, 22, so each reel travels
			// further than the one before.
			reels[ind].spin(10 + ind * 3);
		}
	}
	
	public void updateSlotOpenBarSize(float percent)
	{
		Debug.Log("slot open progress: " + percent);
		
		levelProgressObj.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, levelProgressMaxSize.rect.width * percent);
	}
	
	void checkCombination(string[] combinations, string[] linesComb, int ind)
	{
		int[] lineItems = new int[5];
		
		int i = 0;
		int j = 0;
		
		// In each row string a nonzero flag marks the reel column read from that row; e.g. rows
		// "1,0,0,0,1", "0,1,0,1,0", "0,0,1,0,0" read a V. Unflagged columns stay 0.
		for(; i < linesComb.Length; i++)
		{
			string[] comb = linesComb[i].Split(',');
			string[] values = combinations[i].Split(',');
			
			for(j = 0; j < comb.Length; j++)
			{
				if(comb[j] != "0")
				{
					lineItems[j] = int.Parse(values[j]);
				}
			}
		}
		
		int winElements = 0;
		// Counts the matching run from the left, with a wild standing in for the first real
		// symbol; e.g. with wild id 5, 5,2,5,2,3 gives a run of 4 of symbol 2.
		int currentElement = _wildId;
		
		for(i = 0; i < lineItems.Length; i++)
		{
			if(i > 0)
			{
				if(currentElement == _wildId)
				{
					currentElement = lineItems[i];
				}
				
				if(lineItems[i] == currentElement || lineItems[i] == _wildId)
				{
					winElements++;
				}
				else
				{
					break;
				}
			}
			else
			{
				if(lineItems[i] != _wildId)
				{
					currentElement = lineItems[i];
				}
				
				winElements++;
			}
		}
		
		int winRows = 10;
		int winSum = 0;
		
		// Only Scores items pay. reward[0].amount is the minimum run to highlight, and the payout
		// is the reward whose amount equals the run exactly, else 0. Otherwise winRows stays 10,
		// which a run of at most 5 never reaches.
		for(i = 0; i < _data.itemProps.Length; i++)
		{
			if(_data.itemProps[i].id == currentElement && _data.itemProps[i].itemType == ItemType.Scores)
			{
				winRows = _data.itemProps[i].reward[0].amount;
				
				for(j = 0; j < _data.itemProps[i].reward.Length; j++)
				{
					if(_data.itemProps[i].reward[j].amount == winElements)
					{
						winSum = _data.itemProps[i].reward[j].sum;
						break;
					}
				}
				
				break;
			}
		}
		
		// Payout is the bet times the reward sum divided by 10 in integers; e.g. bet 200 and sum
		// 15 add 300, while bet 5 and sum 3 add 1.
		_curWinSum = _curWinSum + _data.maxBet[_curBetInd] * winSum / 10;
		
		// Collects the flagged cells of the first winElements columns for highlighting.
		if(winElements >= winRows)
		{
			for(i = 0; i < linesComb.Length; i++)
			{
				string[] comb = linesComb[i].Split(',');
				
				for(j = 0; j < comb.Length; j++)
				{
					if(j == winElements)
					{
						break;
					}
					
					if(comb[j] == "1")
					{
						ReelItem item = reels[j].getItem(i);
						_combinationItems.Add(item);
					}
				}
			}
		}
	}
	
	void addWinSlot(ReelItem item)
	{
		Transform obj = ObjectPoolManager.Spawn(winDecorOrigin);
		obj.SetParent(item.transform.parent);
		obj.localPosition = item.transform.localPosition;
		obj.localScale = new Vector3(1, 1, 1);
		
		WinSlot winSlot = obj.GetComponent<WinSlot>();
		
		winSlot.onComplete += new WinSlot.Completed(winSlotAnimComplete);
		winSlot.init();
		
		_winSlots.Add(winSlot);
	}
	
	void addWinSum()
	{
		Transform obj = ObjectPoolManager.Spawn(winSumOrigin);
		obj.SetParent(Slots.instance.transform);
		obj.localPosition = Vector2.zero;
		obj.localScale = new Vector3(1, 1, 1);
		
		WinSum winSum = obj.GetComponent<WinSum>();
		
		winSum.init(_curWinSum);
	}
	
	void winSlotAnimComplete(WinSlot winSlot)
	{
		winSlot.onComplete -= new WinSlot.Completed(winSlotAnimComplete);
		
		int ind = 0;
		
		for(; ind < _winSlots.Count; ind++)
		{
			if(_winSlots[ind] == winSlot)
			{
				_winSlots.RemoveAt(ind);
				break;
			}
		}
		
		// The first highlight to finish starts the next free spin; spin then stops the remaining
		// highlights, and stop does not raise onComplete, so only one spin starts.
		if(_freeSlotSpins > 0)
		{
			spin();
		}
	}
	
	void checkCombinations()
	{
		_curWinSum = 0;
		
		_combinationItems.Clear();
		
		int i, j;
		
		List<string> combinations = new List<string>();
		
		i = 0;
		
		for(; i < 3; i++)
		{
			combinations.Add(string.Empty);
		}
		
		i = 0;
		
		// Builds one string per visible row, each the comma-joined type ids of that row across the
		// reels, e.g. "3,0,7,7,2".
		for(; i < reels.Length; i++)
		{
			if(i != 0)
			{
				combinations[0] = combinations[0] + ",";
				combinations[1] = combinations[1] + ",";
				combinations[2] = combinations[2] + ",";
			}
			
			combinations[0] = combinations[0] + reels[i].element(0);
			combinations[1] = combinations[1] + reels[i].element(1);
			combinations[2] = combinations[2] + reels[i].element(2);
		}
		
		i = 0;
		
		for(; i < _data.winComb.Length; i++)
		{
			checkCombination(combinations.ToArray(), _data.winComb[i], i);
		}
		
		int scatterItemsSum = 0;
		List<ReelItem> scatterItems = new List<ReelItem>();
		
		i = 0;
		
		for(; i < reels.Length; i++)
		{
			j = 0;
			
			for(; j < 3; j++)
			{
				ReelItem item = reels[i].getItem(j);
				
				if(item.type == _scatterId)
				{
					scatterItemsSum++;
					scatterItems.Add(item);
				}
			}
		}
		
		Debug.Log("num scatter: " + scatterItemsSum);
		
		// 3 scatters add 5 free spins, 4 add 10 and 5 or more add 20; the property also updates
		// the spin label.
		if(scatterItemsSum >= 3)
		{
			if(scatterItemsSum == 3)
			{
				freeSlotSpins = freeSlotSpins + 5;
			}
			else if(scatterItemsSum == 4)
			{
				freeSlotSpins = freeSlotSpins + 10;
			}
			else
			{
				freeSlotSpins = freeSlotSpins + 20;
			}
		}
		
		List<ReelItem> winItems = new List<ReelItem>();
		
		i = 0;
		
		// Adds one highlight per distinct item, so a cell on several winning lines is decorated
		// once.
		for(; i < _combinationItems.Count; i++)
		{
			if(winItems.Count == 0)
			{
				addWinSlot(_combinationItems[i]);
				winItems.Add(_combinationItems[i]);
			}
			else
			{
				j = 0;
				
				for(; j < winItems.Count; j++)
				{
					if(winItems[j] == _combinationItems[i])
					{
						break;
					}
					
					if(j == winItems.Count - 1)
					{
						addWinSlot(_combinationItems[i]);
						winItems.Add(_combinationItems[i]);
					}
				}
			}
		}
		
		if(_curWinSum != 0)
		{
			addWinSum();
			
			winValue.text = String.Format("{0:n0}", _curWinSum);
			
			User.instance.coins = User.instance.coins + _curWinSum;
			
			// Integer ratio of win to bet; e.g. bet 100 with win 1000 gives 10, a big win, while
			// 999 gives 9.
			if((_curWinSum / _data.maxBet[_curBetInd]) >= BIG_WIN_MIN_MULTIPLY)
			{
				DialogManager.instance.show(BigWin.prefab);
				
				Slots.instance.audioSource.PlayOneShot(Slots.instance.bigWinSound);
				
				BigWin.instance.init(_curWinSum);
			}
			else
			{
				Slots.instance.audioSource.PlayOneShot(Slots.instance.winSound);
			}
		}
		else if(_freeSlotSpins > 0)
		{
			spin();
		}
	}
	
	void checkBetControls()
	{
		if(_curBetInd == 0)
		{
			betDecreaseBtn.interactable = false;
		}
		else
		{
			betDecreaseBtn.interactable = true;
		}
		
		if(_curBetInd < _maxBetInd)
		{
			betIncreaseBtn.interactable = true;
		}
		else
		{
			betIncreaseBtn.interactable = false;
		}
	}
	
	void reelAnimComplete(Reel reel)
	{
		Slots.instance.audioSource.Stop();
		// Cleared before checking so that free spins started from checkCombinations pass the
		// animating guard.
		_isAnimating = false;
		
		checkCombinations();
	}
	
	void Update()
	{
		for(int ind = 0; ind < reels.Length; ind++)
		{
			reels[ind].step();
		}
	}
}
