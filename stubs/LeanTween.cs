// Stand-in for the LeanTween tweening library: value, move, rotate and scale tweens that advance
// with the engine's frames, with easing, delay, ping-pong loops, completion and cancelling.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuart, easeInOutQuart, easeOutBack }

public class LTDescr
{
	internal Func<Action<float>> _begin;
	Action<float> _apply;
	Action _onComplete;
	float _time, _delay, _passed;
	LeanTweenType _ease;
	int _loops;
	bool _pingPong, _backwards;
	internal bool _done;
	
	internal LTDescr(float time, Func<Action<float>> begin)
	{
		_time = time;
		_begin = begin;
	}
	
	public LTDescr setOnComplete(Action onComplete)
	{
		_onComplete = onComplete;
		return this;
	}
	
	public LTDescr setEase(LeanTweenType ease)
	{
		_ease = ease;
		return this;
	}
	
	public LTDescr setDelay(float delay)
	{
		_delay = delay;
		return this;
	}
	
	/// <summary>
	/// Goes there and back loops times, -1 without end.
	/// </summary>
	public LTDescr setLoopPingPong(int loops)
	{
		_pingPong = true;
		_loops = loops;
		return this;
	}
	
	/// <summary>
	/// Cancels the tween: no further updates and no completion.
	/// </summary>
	public void reset()
	{
		_done = true;
	}
	
	internal void update(float deltaTime)
	{
		if(_delay > 0)
		{
			_delay -= deltaTime;
			return;
		}
		if(_apply == null)
		{
			_apply = _begin();
		}
		_passed += deltaTime;
		float ratio = _time <= 0 ? 1 : Math.Min(_passed / _time, 1);
		_apply(ease(_backwards ? 1 - ratio : ratio));
		if(ratio < 1)
		{
			return;
		}
		if(_pingPong && (!_backwards || _loops < 0 || --_loops > 0))
		{
			_backwards = !_backwards;
			_passed = 0;
			return;
		}
		_done = true;
		if(_onComplete != null)
		{
			_onComplete();
		}
	}
	
	float ease(float t)
	{
		switch(_ease)
		{
			case LeanTweenType.easeOutQuart:
				return 1 - (float)Math.Pow(1 - t, 4);
			case LeanTweenType.easeInOutQuart:
				return t < 0.5f ? 8 * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 4) / 2;
			case LeanTweenType.easeOutBack:
				return 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (t - 1) * (t - 1);
		}
		return t;
	}
}

public static class LeanTween
{
	static List<LTDescr> _tweens = new List<LTDescr>();
	
	static LeanTween()
	{
		Engine._afterUpdate += update;
		Engine._reset += _tweens.Clear;
	}
	
	static void update()
	{
		foreach(LTDescr tween in _tweens.ToArray())
		{
			if(!tween._done)
			{
				tween.update(Time.deltaTime);
			}
		}
		_tweens.RemoveAll(t => t._done);
	}
	
	static LTDescr add(float time, Func<Action<float>> begin)
	{
		LTDescr tween = new LTDescr(time, begin);
		_tweens.Add(tween);
		return tween;
	}
	
	/// <summary>
	/// The obj argument is ignored, so the tween is tied to no object, while LeanTween attaches a
	/// value tween to the given object.
	/// </summary>
	public static LTDescr value(GameObject obj, Action<float> onUpdate, float from, float to, float time)
	{
		return add(time, () => t => onUpdate(Mathf.LerpUnclamped(from, to, t)));
	}
	
	public static LTDescr value(GameObject obj, Action<Vector2> onUpdate, Vector2 from, Vector2 to, float time)
	{
		return add(time, () => t => onUpdate(Vector3.Lerp(from, to, t)));
	}
	
	public static LTDescr value(GameObject obj, Action<Color> onUpdate, Color from, Color to, float time)
	{
		return add(time, () => t => onUpdate(Color.Lerp(from, to, t)));
	}
	
	public static LTDescr moveLocal(GameObject obj, Vector3 to, float time)
	{
		return add(time, () =>
		{
			Vector3 from = obj.transform.localPosition;
			return t => obj.transform.localPosition = Vector3.Lerp(from, to, t);
		});
	}
	
	public static LTDescr rotateLocal(GameObject obj, Vector3 to, float time)
	{
		return add(time, () =>
		{
			Vector3 from = obj.transform.localEulerAngles;
			return t => obj.transform.localEulerAngles = Vector3.Lerp(from, to, t);
		});
	}
	
	public static LTDescr scale(GameObject obj, Vector3 to, float time)
	{
		return add(time, () =>
		{
			Vector3 from = obj.transform.localScale;
			return t => obj.transform.localScale = Vector3.Lerp(from, to, t);
		});
	}
	
	public static LTDescr delayedCall(float delay, Action callback)
	{
		return add(0, () => t => { }).setDelay(delay).setOnComplete(callback);
	}
}
