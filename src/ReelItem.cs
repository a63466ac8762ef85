/*
 * Pooled reel symbol: init sets the sprite and numeric type and sizes the rect to the sprite's
 * texture rect; unspawn clears the sprite before returning to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReelItem : MonoBehaviour, IPoolable
{
	public Image image;
	public RectTransform rect;
	
	int _type;
	public int type
	{
		get
		{
			return _type;
		}
	}
	
	public void init(Sprite sprite, int type)
	{
		image.sprite = sprite;
		
		_type = type;
		
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sprite.textureRect.width);
		rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sprite.textureRect.height);
	}
	
	public void unspawn()
	{
		image.sprite = null;
		
		ObjectPoolManager.Unspawn(gameObject);
	}
}
