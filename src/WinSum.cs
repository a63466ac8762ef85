/*
 * Floating win amount: the text fades in and scales from 0.3 to 1 with an overshoot over 0.8 s.
 * After a 1 s hold it fades out while growing to 2 over 0.5 s, then returns to the pool, about 2.3
 * s in all.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinSum : MonoBehaviour, IPoolable
{
	public Text value;
	
	Vector2 _startScale = new Vector2(0.3f, 0.3f);
	Vector2 _endScale = new Vector2(1, 1);
	Vector2 _finishScale = new Vector2(2, 2);
	
	public void init(int sum)
	{
		value.text = sum.ToString();
		
		FadeAnim fadeAnim = FadeAnim.getInstance(true);
		
		fadeAnim.target = value.gameObject;
		fadeAnim.duration = 0.8f;
		// Start values are set each time so that a reused object begins transparent and small.
		fadeAnim.setStartAlpha = true;
		fadeAnim.startAlpha = 0;
		fadeAnim.endAlpha = 1;
		
		fadeAnim.execute();
		
		ScaleAnim scaleAnim = ScaleAnim.getInstance(true);
		
		scaleAnim.target = value.gameObject;
		scaleAnim.duration = 0.8f;
		scaleAnim.setStartScale = true;
		scaleAnim.startScale = _startScale;
		scaleAnim.endScale = _endScale;
		scaleAnim.onAnimComplete += new Anim.AnimComplete(growInComplete);
		scaleAnim.tweenType = LeanTweenType.easeOutBack;
		
		scaleAnim.execute();
	}
	
	void growInComplete(Anim anim)
	{
		anim.onAnimComplete -= new Anim.AnimComplete(growInComplete);
		
		FadeAnim fadeAnim = FadeAnim.getInstance(true);
		
		fadeAnim.target = value.gameObject;
		fadeAnim.duration = 0.5f;
		fadeAnim.endAlpha = 0;
		fadeAnim.delay = 1;
		
		fadeAnim.execute();
		
		ScaleAnim scaleAnim = ScaleAnim.getInstance(true);
		
		scaleAnim.target = value.gameObject;
		scaleAnim.duration = 0.5f;
		scaleAnim.endScale = _finishScale;
		scaleAnim.delay = 1;
		// Only the scale anim signals completion; the fade shares its delay and duration, so both
		// end together.
		scaleAnim.onAnimComplete += new Anim.AnimComplete(animComplete);
		
		scaleAnim.execute();
	}
	
	void animComplete(Anim anim)
	{
		anim.onAnimComplete -= new Anim.AnimComplete(animComplete);
		unspawn();
	}
	
	public void unspawn()
	{
		ObjectPoolManager.Unspawn(gameObject);
	}
}
