/*
 * Highlight on a winning item. The mask fills over 0.3 s, and the top image blinks out and in at
 * 0.1 s per fade for six cycles. The mask then empties over 0.3 s, onComplete fires and the object
 * returns to the pool. stop cancels whichever stage is running.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinSlot : MonoBehaviour, IPoolable
{
	public delegate void Completed(WinSlot winSlot);
	public event Completed onComplete;
	
	public Image maskImg;
	public GameObject topImg;
	
	FadeAnim _fadeAnim;
	
	LTDescr _anim;
	
	int _numIteration;
	
	public void init()
	{
		_numIteration = 0;
		
		// Restores full alpha, since a pooled slot may have been stopped mid-fade.
		topImg.GetComponent<CanvasRenderer>().SetAlpha(1);
		
		_anim = LeanTween.value(gameObject, changeFillAmount, 0, 1, 0.3f).setOnComplete(fillInComplete);
	}
	
	public void unspawn()
	{
		ObjectPoolManager.Unspawn(gameObject);
	}
	
	public void stop()
	{
		if(_anim != null)
		{
			_anim.reset();
		}
		
		if(_fadeAnim != null)
		{
			// Both handlers are removed because the running fade may be going in either direction.
			_fadeAnim.onAnimComplete -= new Anim.AnimComplete(fadeIn);
			_fadeAnim.onAnimComplete -= new Anim.AnimComplete(fadeOut);
			_fadeAnim.stop();
		}
		
		unspawn();
	}
	
	void changeFillAmount(float amount)
	{
		maskImg.fillAmount = amount;
	}
	
	void fillInComplete()
	{
		_anim = null;
		
		fadeOut();
	}
	
	void fadeOut(Anim anim = null)
	{
		if(anim != null)
		{
			anim.onAnimComplete -= new Anim.AnimComplete(fadeOut);
		}
		
		// _numIteration rises in fadeIn, so six out-and-in cycles run before the unfill.
		if(_numIteration < 6)
		{
			_fadeAnim = FadeAnim.getInstance(true);
			
			_fadeAnim.target = topImg;
			_fadeAnim.endAlpha = 0;
			_fadeAnim.duration = 0.1f;
			_fadeAnim.onAnimComplete += new Anim.AnimComplete(fadeIn);
			
			_fadeAnim.execute();
		}
		else
		{
			_anim = LeanTween.value(gameObject, changeFillAmount, 1, 0, 0.3f).setOnComplete(animComplete);
		}
	}
	
	void fadeIn(Anim anim)
	{
		anim.onAnimComplete -= new Anim.AnimComplete(fadeIn);
		
		_fadeAnim = FadeAnim.getInstance(true);
		
		_fadeAnim.target = topImg;
		_fadeAnim.endAlpha = 1;
		_fadeAnim.duration = 0.1f;
		_fadeAnim.onAnimComplete += new Anim.AnimComplete(fadeOut);
		
		_fadeAnim.execute();
		
		_numIteration++;
	}
	
	void animComplete()
	{
		_anim = null;
		_fadeAnim = null;
		
		if(onComplete != null)
		{
			onComplete(this);
		}
		
		unspawn();
	}
}
