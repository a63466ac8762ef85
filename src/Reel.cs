/*
 * Moves one reel column of the shared slot layout. init fills each row position with a random
 * item. spin arms a row count, and step, run every frame, moves all items down. It speeds them up
 * while rows remain, then eases toward row 2 the item that was on top when the count ran out. Each
 * spawn above the top item lowers the count, and onComplete fires once the speed drops to 0.3 or
 * less.
 */
using System.Collections.Generic;
using UnityEngine;

public class Reel : MonoBehaviour
{
	public const float MAX_MOVESPEED = -40;
	
	public delegate void Completed(Reel reel);
	public event Completed onComplete;
	
	public AudioSource audioSource;
	
	Transform[] _itemPos;
	Transform _spawnPos, _unspawnPos;
	
	float _itemsDist;
	ReelItem _topItem;
	
	List<ReelItem> _items = new List<ReelItem>();
	
	int _numRows;
	
	bool _isSpinning;
	
	ReelItem _theFinalItem;
	
	float _moveSpeed;
	float _moveCoef;
	
	public void init()
	{
		// Screen.height / 640 is integer division, e.g. 1280 px gives 2 and 1000 px gives 1, so
		// the coefficient is at least 1.02.
		_moveCoef = Mathf.Max(1.02f, Screen.height / 640);
		
		_itemPos = SlotsMachine.instance.itemPos;
		_spawnPos = SlotsMachine.instance.spawnPos;
		_unspawnPos = SlotsMachine.instance.unspawnPos;
		
		_itemsDist = _itemPos[0].localPosition.y - _itemPos[1].localPosition.y;
		
		for(int ind = 0; ind < _itemPos.Length; ind++)
		{
			if(ind == 0)
			{
				_topItem = addItem(_itemPos[ind].localPosition.y);
			}
			else
			{
				addItem(_itemPos[ind].localPosition.y);
			}
		}
	}
	
	public void spin(int numRows)
	{
		if(_isSpinning)
		{
			return;
		}
		
		_numRows = numRows;
		_isSpinning = true;
		_theFinalItem = null;
		
		_moveSpeed = -1;
	}
	
	public string element(int ind)
	{
		Transform itemPos = _itemPos[ind];
		
		string value = string.Empty;
		
		for(int i = 0; i < _items.Count; i++)
		{
			// The square root of the square is the absolute distance; the first item within 40
			// units of the row wins, and an empty string is returned when none is.
			float dist = Mathf.Sqrt(Mathf.Pow(itemPos.localPosition.y - _items[i].transform.localPosition.y, 2));
			
			if(dist <= Mathf.Abs(MAX_MOVESPEED))
			{
				value = _items[i].type.ToString();
				break;
			}
		}
		
		return value;
	}
	
	public ReelItem getItem(int ind)
	{
		ReelItem item = null;
		
		Transform itemPos = _itemPos[ind];
		
		for(int i = 0; i < _items.Count; i++)
		{
			float dist = Mathf.Sqrt(Mathf.Pow(itemPos.localPosition.y - _items[i].transform.localPosition.y, 2));
			
			if(dist <= Mathf.Abs(MAX_MOVESPEED))
			{
				item = _items[i];
				break;
			}
		}
		
		return item;
	}
	
	ReelItem addItem(float posY)
	{
		Transform obj = ObjectPoolManager.Spawn(SlotsMachine.instance.reelItemOrigin);
		obj.SetParent(SlotsMachine.instance.itemsContainer);
		obj.localPosition = new Vector3(transform.localPosition.x, posY);
		obj.localScale = new Vector3(1, 1, 1);
		
		ReelItem item = obj.GetComponent<ReelItem>();
		
		ReelItemData data = SlotsMachine.instance.getItem();
		
		item.init(data.icon, data.id);
		
		_items.Add(item);
		
		return item;
	}
	
	public void step()
	{
		if(!_isSpinning)
		{
			return;
		}
		
		for(int ind = 0; ind < _items.Count; ind++)
		{
			Vector3 itemPos = _items[ind].transform.localPosition;
			
			if(itemPos.y < _unspawnPos.localPosition.y)
			{
				_items[ind].unspawn();
				_items.RemoveAt(ind);
				// Stepping back keeps the next item at this index, so ind == 0 still picks the
				// first remaining item for the speed update.
				ind--;
				continue;
			}
			else
			{
				if(_numRows > 0)
				{
					// Speeds up once per frame, from the first item, so the column moves as one.
					if(ind == 0)
					{
						_moveSpeed = Mathf.Max(_moveSpeed * _moveCoef, MAX_MOVESPEED);
					}
				}
				else
				{
					if(_theFinalItem == null)
					{
						_theFinalItem = _topItem;
					}
					
					if(ind == 0)
					{
						// distFinal is 10% of the final item's height above row 2; e.g. 100 units
						// above at coefficient 1.02 gives speed -10.2, and below row 2 the speed
						// turns positive and pulls the items back up.
						float distFinal = _theFinalItem.transform.localPosition.y - Mathf.Lerp(_theFinalItem.transform.localPosition.y, _itemPos[2].localPosition.y, 0.1f);
						
						_moveSpeed = -Mathf.Min(Mathf.Abs(MAX_MOVESPEED) * _moveCoef, distFinal * _moveCoef);
					}
				}
				
				itemPos = new Vector3(
						itemPos.x,
						itemPos.y + _moveSpeed
					);
				
				_items[ind].transform.localPosition = itemPos;
			}
		}
		
		if(Mathf.Abs(_moveSpeed) <= 0.3f)
		{
			audioSource.PlayOneShot(Slots.instance.reelStopSound);
			_isSpinning = false;
			
			if(onComplete != null)
			{
				onComplete(this);
			}
		}
		
		float diff = Mathf.Abs(_topItem.transform.localPosition.y - _spawnPos.localPosition.y);
		
		if(diff >= _itemsDist)
		{
			// Places the new item one spacing above the old top; e.g. spawn 300, spacing 100 and
			// top at 195 give diff 105 and a new item at 295.
			_topItem = addItem(_spawnPos.localPosition.y - (diff - _itemsDist));
			_numRows--;
		}
	}
}
