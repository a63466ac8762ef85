// Stand-in for the Unity engine (UnityEngine): its value types, Mathf, and the built-in components
// that the scripts use (camera, canvas, renderers, audio, sprites). AudioSource's device is a line
// of output.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}
		
		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
		
		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		
		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}
		
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		/// <summary>
		/// Unlike Unity's Vector3.Lerp, which clamps t to 0..1, this stub leaves t unclamped and
		/// goes past the ends.
		/// </summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Mathf.LerpUnclamped(a.x, b.x, t), Mathf.LerpUnclamped(a.y, b.y, t), Mathf.LerpUnclamped(a.z, b.z, t));
		}
	}
	
	/// <summary>
	/// Holds its Euler angles: the stand-in's transforms only turn about their own axes.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
		
		public static Color white
		{
			get { return new Color(1, 1, 1, 1); }
		}
		
		/// <summary>
		/// Unlike Unity's Color.Lerp, which clamps t to 0..1, t is not clamped here.
		/// </summary>
		public static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Mathf.LerpUnclamped(a.r, b.r, t), Mathf.LerpUnclamped(a.g, b.g, t), Mathf.LerpUnclamped(a.b, b.b, t), Mathf.LerpUnclamped(a.a, b.a, t));
		}
	}
	
	public struct Rect
	{
		public float x, y, width, height;
		
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
	
	public static class Mathf
	{
		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}
		
		public static float Min(float a, float b)
		{
			return Math.Min(a, b);
		}
		
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
		
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}
		
		public static float Pow(float f, float p)
		{
			return (float)Math.Pow(f, p);
		}
		
		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}
		
		public static int RoundToInt(float f)
		{
			return (int)Math.Round(f, MidpointRounding.ToEven);
		}
		
		public static float Lerp(float a, float b, float t)
		{
			return LerpUnclamped(a, b, Math.Clamp(t, 0, 1));
		}
		
		public static float LerpUnclamped(float a, float b, float t)
		{
			return a * (1 - t) + b * t;
		}
	}
	
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}
	
	/// <summary>
	/// A screen-space canvas: its pixel rect is the screen.
	/// </summary>
	public class Canvas : Behaviour
	{
		public float scaleFactor = 1;
		
		public Rect pixelRect
		{
			get { return new Rect(0, 0, Screen.width, Screen.height); }
		}
	}
	
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}
	
	public class CanvasRenderer : Component
	{
		[SerializeField] Color _color = Color.white;
		
		public float GetAlpha()
		{
			return _color.a;
		}
		
		public void SetAlpha(float alpha)
		{
			_color.a = alpha;
		}
		
		public Color GetColor()
		{
			return _color;
		}
		
		public void SetColor(Color color)
		{
			_color = color;
		}
	}
	
	public class Sprite : Object
	{
		public Rect textureRect;
		
		/// <summary>
		/// Unity's Sprite has no such public constructor; its sprites are made with Sprite.Create.
		/// </summary>
		public Sprite(string name, float width, float height)
		{
			this.name = name;
			textureRect = new Rect(0, 0, width, height);
		}
	}
	
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}
	
	/// <summary>
	/// Plays a clip by printing its name, unless muted or at volume 0.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute;
		
		public void PlayOneShot(AudioClip clip)
		{
			if(!mute && volume > 0)
			{
				Console.WriteLine("sound: " + clip.name);
			}
		}
		
		/// <summary>
		/// The body is empty here, while Unity's Stop halts the source's playback.
		/// </summary>
		public void Stop()
		{
		}
	}
}
