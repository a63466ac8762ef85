// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): scenes are built by code that
// the player registers under their names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static string _pending;
		
		public static void register(string name, Action build)
		{
			_scenes[name] = build;
		}
		
		/// <summary>
		/// Loads at the end of the frame: the scene's objects go, but those kept by DontDestroyOnLoad.
		/// </summary>
		public static void LoadScene(string name)
		{
			_pending = name;
		}
		
		internal static void loadPending()
		{
			string name = _pending;
			_pending = null;
			if(name != null)
			{
				Engine.destroyScene(false);
				_scenes[name]();
			}
		}
	}
}
