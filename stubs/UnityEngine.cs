// Stand-in for the Unity engine (UnityEngine): game objects, components, their life cycle
// (Awake, Start, Update), cloning by Instantiate, Resources and the frame loop. Not Unity itself:
// only the members that the game's scripts, the player and LeanTween's stand-in call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;
		internal bool _destroyed;
		
		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}
		
		public static implicit operator bool(Object obj)
		{
			return (object)obj != null && !obj._destroyed;
		}
		
		/// <summary>
		/// Clones the whole hierarchy; references inside it point at the clones, others are kept.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Engine.cloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach(KeyValuePair<Object, Object> pair in map)
			{
				if(pair.Key is Component)
				{
					Engine.copyFields(pair.Key, pair.Value, map);
				}
			}
			Engine.wake(clone);
			return (T)map[original];
		}
		
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject obj = target as GameObject ?? ((Component)target).gameObject;
			// Marks the root of whatever hierarchy holds target, where Unity accepts only root
			// objects and warns otherwise.
			obj.transform.root.gameObject._keepOnLoad = true;
		}
	}
	
	public class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal bool _keepOnLoad;
		
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Of the component types passed, only RectTransform is used; Unity would also add
			// every other listed component.
			Transform t = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			t._gameObject = this;
			_components.Add(t);
			Engine._objects.Add(this);
		}
		
		public Transform transform
		{
			get { return (Transform)_components[0]; }
		}
		
		public bool activeSelf
		{
			get { return _activeSelf; }
		}
		
		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		
		public void SetActive(bool value)
		{
			_activeSelf = value;
			// Only Awake follows from activation. OnEnable and OnDisable are never called, and
			// destroying never calls OnDestroy, unlike Unity.
			Engine.wake(this);
		}
		
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.wake(this);
			return c;
		}
		
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}
		
		public Component GetComponent(Type type)
		{
			return _components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}
		
		public T GetComponent<T>()
		{
			return _components.OfType<T>().FirstOrDefault();
		}
		
		public T[] GetComponentsInChildren<T>()
		{
			return Engine.tree(this).Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<T>()).ToArray();
		}
	}
	
	public class Component : Object
	{
		internal GameObject _gameObject;
		
		public GameObject gameObject
		{
			get { return _gameObject; }
		}
		
		public Transform transform
		{
			get { return _gameObject.transform; }
		}
		
		public override string name
		{
			get { return _gameObject.name; }
			set { _gameObject.name = value; }
		}
		
		public Component GetComponent(Type type)
		{
			return _gameObject.GetComponent(type);
		}
		
		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}
	}
	
	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;
		
		public Transform parent
		{
			get { return _parent; }
		}
		
		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}
		
		public Quaternion localRotation
		{
			get { return new Quaternion { eulerAngles = localEulerAngles }; }
			set { localEulerAngles = value.eulerAngles; }
		}
		
		public void SetParent(Transform newParent)
		{
			if(_parent != null)
			{
				_parent._children.Remove(this);
			}
			// localPosition stays unchanged on reparenting, as with worldPositionStays false.
			// Unity's one-argument SetParent keeps the world position instead.
			_parent = newParent;
			if(newParent != null)
			{
				newParent._children.Add(this);
			}
			Engine.wake(gameObject);
		}
		
		public void SetAsFirstSibling()
		{
			_parent._children.Remove(this);
			_parent._children.Insert(0, this);
		}
		
		public void Rotate(float x, float y, float z)
		{
			localEulerAngles = localEulerAngles + new Vector3(x, y, z);
		}
	}
	
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		
		public Vector2 sizeDelta;
		
		public Rect rect
		{
			// Assumes a centred pivot, while Unity's rect depends on the pivot.
			get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
		}
		
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if(axis == Axis.Horizontal)
			{
				sizeDelta.x = size;
			}
			else
			{
				sizeDelta.y = size;
			}
		}
	}
	
	public class Behaviour : Component
	{
		public bool enabled = true;
	}
	
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;
	}
	
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}
	
	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
	
	/// <summary>
	/// What Unity's player loop does: runs frames, wakes and starts scripts, loads scenes.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> _objects = new List<GameObject>();
		internal static Action _afterUpdate, _reset;
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		
		public static IEnumerable<GameObject> roots
		{
			get { return _objects.Where(o => o.transform.parent == null).ToList(); }
		}
		
		/// <summary>
		/// One frame: Start of scripts not yet started, Update, tweens, then a pending scene load.
		/// </summary>
		public static void runFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.unscaledDeltaTime = deltaTime;
			List<MonoBehaviour> live = _objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<MonoBehaviour>()).ToList();
			foreach(MonoBehaviour mb in live)
			{
				if(!mb._started && isLive(mb))
				{
					mb._started = true;
					call(mb, "Start");
				}
			}
			foreach(MonoBehaviour mb in live)
			{
				if(mb._started && isLive(mb))
				{
					call(mb, "Update");
				}
			}
			if(_afterUpdate != null)
			{
				_afterUpdate();
			}
			SceneManagement.SceneManager.loadPending();
		}
		
		/// <summary>
		/// Destroys every scene object and tween, for a fresh start in the same process.
		/// </summary>
		public static void reset()
		{
			destroyScene(true);
			
			if(_reset != null)
			{
				_reset();
			}
		}
		
		internal static void destroyScene(bool all)
		{
			foreach(GameObject obj in _objects.ToList())
			{
				if(all || !obj.transform.root.gameObject._keepOnLoad)
				{
					obj._destroyed = true;
					_objects.Remove(obj);
				}
			}
		}
		
		internal static IEnumerable<GameObject> tree(GameObject obj)
		{
			yield return obj;
			foreach(Transform child in obj.transform._children.ToList())
			{
				foreach(GameObject o in tree(child.gameObject))
				{
					yield return o;
				}
			}
		}
		
		static bool isLive(MonoBehaviour mb)
		{
			return mb.enabled && !mb.gameObject._destroyed && mb.gameObject.activeInHierarchy;
		}
		
		/// <summary>
		/// Awake for each script that is now active in a scene for the first time.
		/// </summary>
		internal static void wake(GameObject obj)
		{
			if(obj._isAsset || !obj.activeInHierarchy)
			{
				return;
			}
			foreach(GameObject o in tree(obj).ToList())
			{
				if(!o.activeInHierarchy)
				{
					continue;
				}
				foreach(MonoBehaviour mb in o._components.OfType<MonoBehaviour>().ToList())
				{
					if(!mb._awoken)
					{
						mb._awoken = true;
						call(mb, "Awake");
					}
				}
			}
		}
		
		static void call(MonoBehaviour mb, string method)
		{
			Type type = mb.GetType();
			MethodInfo info;
			if(!_methods.TryGetValue((type, method), out info))
			{
				for(Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				_methods[(type, method)] = info;
			}
			if(info != null)
			{
				info.Invoke(mb, null);
			}
		}
		
		/// <summary>
		/// Marks a hierarchy as a prefab asset: out of the scene, never woken.
		/// </summary>
		public static void makeAsset(GameObject root)
		{
			foreach(GameObject o in tree(root))
			{
				o._isAsset = true;
				_objects.Remove(o);
			}
			root._activeSelf = true;
		}
		
		internal static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			clone._activeSelf = false;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach(Component c in source._components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy._gameObject = clone;
				clone._components.Add(copy);
				map[c] = copy;
			}
			clone.transform.SetParent(parent);
			foreach(Transform child in source.transform._children)
			{
				cloneTree(child.gameObject, clone.transform, map);
			}
			clone._activeSelf = source._activeSelf;
			return clone;
		}
		
		/// <summary>
		/// Copies the public and [SerializeField] fields, as Unity serializes them.
		/// </summary>
		internal static void copyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for(Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(f.IsPublic || f.IsDefined(typeof(SerializeField)))
					{
						// Every public field is copied, also those of types Unity does not
						// serialize, such as a Dictionary, which then stays shared with the
						// original. In Unity a clone keeps its own initializer value for such
						// fields, and NonSerialized fields are skipped there.
						f.SetValue(target, copyValue(f.GetValue(source), map));
					}
				}
			}
		}
		
		static object copyValue(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if(obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if(array != null)
			{
				Array copy = (Array)array.Clone();
				for(int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(copyValue(array.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if(list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list)
				{
					copy.Add(copyValue(item, map));
				}
				return copy;
			}
			if(value != null && !(value is string) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				copyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}
	
	public class TextAsset : Object
	{
		public string text;
	}
	
	public static class Resources
	{
		static Dictionary<string, Object> _assets = new Dictionary<string, Object>();
		
		/// <summary>
		/// Registers a prefab under its path, as the editor's Resources folders do.
		/// </summary>
		public static void register(string path, GameObject prefab)
		{
			Engine.makeAsset(prefab);
			_assets[path] = prefab;
		}
		
		public static Object Load(string path)
		{
			Object asset;
			if(_assets.TryGetValue(path, out asset))
			{
				return asset;
			}
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
		
		public static Object Load(string path, Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}
	}
	
	/// <summary>
	/// Kept in the file PlayerPrefs.txt in the working directory, one key=value a line.
	/// </summary>
	public static class PlayerPrefs
	{
		const string FILE = "PlayerPrefs.txt";
		static Dictionary<string, string> _values;
		
		static Dictionary<string, string> values
		{
			get
			{
				if(_values == null)
				{
					_values = File.Exists(FILE) ? File.ReadAllLines(FILE).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return _values;
			}
		}
		
		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}
		
		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(values[key]) : defaultValue;
		}
		
		public static string GetString(string key, string defaultValue = "")
		{
			return HasKey(key) ? values[key] : defaultValue;
		}
		
		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}
		
		public static void SetString(string key, string value)
		{
			// Line breaks become spaces so that each entry stays on one line of the file; Unity
			// stores the string unchanged.
			values[key] = value.Replace("\n", " ");
			// The file is written on every change, where Unity writes prefs only on Save or when
			// the application quits.
			Save();
		}
		
		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}
		
		public static void Save()
		{
			File.WriteAllLines(FILE, values.Select(p => p.Key + "=" + p.Value));
		}
	}
	
	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
	}
	
	public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight }
	
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		
		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}
	
	public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer }
	
	public static class Application
	{
		public static bool runInBackground;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
	}
	
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}
	
	public static class Random
	{
		static System.Random _random = new System.Random();
		
		public static void InitState(int seed)
		{
			_random = new System.Random(seed);
		}
		
		public static float Range(float min, float max)
		{
			// The upper bound is never returned, while Unity's float Range can return max.
			return min + (float)_random.NextDouble() * (max - min);
		}
	}
}
