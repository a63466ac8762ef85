/*
 * Runs the game without a window, driven from the console. Main reads --seed, --link and --screen
 * pairs, and boot rebuilds the engine and loads the Loading scene. Each input line after that
 * either waits or presses a button, and then screen prints what is visible. All time passes
 * through run, which steps Engine.runFrame in fixed 1/60 s frames. visible and isVisible decide
 * what counts as on screen, both for pressing and for printing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

/// <summary>
/// Does Unity's part: starts the Loading scene, runs frames at 1/60 s, presses the buttons that
/// the user names and prints the screen.
/// </summary>
public static class Program
{
	public const float FRAME = 1f / 60;
	
	/// <summary>
	/// Arguments are read as flag and value pairs. Unknown flags are skipped, and a last flag with
	/// no value after it is ignored. With no --seed the seed comes from Environment.TickCount, so
	/// such runs differ.
	/// </summary>
	public static void Main(string[] args)
	{
		int seed = Environment.TickCount;
		string link = string.Empty;
		
		for(int ind = 0; ind + 1 < args.Length; ind += 2)
		{
			if(args[ind] == "--seed")
			{
				seed = int.Parse(args[ind + 1]);
			}
			else if(args[ind] == "--link")
			{
				link = args[ind + 1];
			}
			else if(args[ind] == "--screen")
			{
				string[] size = args[ind + 1].Split('x');
				// A size such as 1920x1080 splits into 1920 and 1080; int.Parse throws on a value
				// without the x or with non-numbers.
				Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
			}
		}
		
		boot(seed, link);
		Console.WriteLine(screen());
		
		string line;
		
		// The loop ends at end of input or on a line that is quit after trimming.
		while((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			line = line.Trim();
			
			if(line.StartsWith("wait "))
			{
				// Invariant culture makes "wait 0.5" parse the same under any system locale.
				run(float.Parse(line.Substring(5), System.Globalization.CultureInfo.InvariantCulture));
			}
			else
			{
				Console.WriteLine("> " + line);
				string refused = press(line);
				
				if(refused != null)
				{
					Console.WriteLine(refused);
				}
				
				// Every press is followed by five seconds of frames, 300 at 1/60 s, so its effects
				// play out before the screen is printed.
				run(5);
			}
			
			Console.WriteLine(screen());
		}
	}
	
	/// <summary>
	/// Starts the game afresh in this process and runs its first second.
	/// </summary>
	public static void boot(int seed, string link = "")
	{
		// Reset comes first so that objects and tweens of an earlier boot are gone before seeding.
		// Scenes.register must precede LoadScene, since it registers the Loading builder under
		// that name.
		Engine.reset();
		UnityEngine.Random.InitState(seed);
		FB.startLink = link;
		
		Scenes.register();
		SceneManager.LoadScene("Loading");
		
		run(1);
	}
	
	public static void run(float seconds)
	{
		// Stopping half a frame early makes float rounding round the frame count to the nearest
		// whole frame. For example, 1 s gives 60 frames, 0.01 s gives 1, and 0.005 s gives none.
		for(float time = 0; time < seconds - FRAME / 2; time += FRAME)
		{
			Engine.runFrame(FRAME);
		}
	}
	
	/// <summary>
	/// Presses the visible button of that name; one that is off ignores the press. Returns null
	/// when pressed, else why not.
	/// </summary>
	public static string press(string name)
	{
		// If several visible buttons share the name, the first in hierarchy order is taken.
		Button btn = visible<Button>().FirstOrDefault(b => b.name == name);
		
		if(btn == null)
		{
			return "(no button " + name + " on the screen)";
		}
		
		if(!btn.interactable)
		{
			return "(" + name + " is off: ignored)";
		}
		
		btn.onClick.Invoke();
		
		return null;
	}
	
	public static string screen()
	{
		List<string> lines = new List<string>();
		
		// "(Clone)" is stripped because Instantiate appends it to every dialog instance's name.
		lines.Add("screen: " + string.Join(", ", visible<ScreenBase>().Select(s => s.name)) + "   dialogs: " + string.Join(", ", visible<DialogBase>().Select(d => d.name.Replace("(Clone)", string.Empty))));
		lines.Add("texts: " + string.Join(" | ", visible<Text>().Where(t => t.text != string.Empty).Select(t => t.name + "=" + t.text.Replace("\n", " "))));
		lines.Add("buttons: " + string.Join(" ", visible<Button>().Select(b => b.interactable ? "[" + b.name + "]" : "[" + b.name + ": off]")));
		
		SlotsMachine machine = SlotsMachine.instance;
		
		// The implicit bool is false once the machine is destroyed, so no grid is printed then.
		if(machine && isVisible(machine.gameObject))
		{
			List<WinSlot> winSlots = visible<WinSlot>();
			
			for(int row = 0; row < 3; row++)
			{
				string cells = string.Empty;
				
				foreach(Reel reel in machine.reels)
				{
					ReelItem item = reel.getItem(row);
					string symbol = item == null ? "-" : Scenes.SYMBOLS[item.type];
					// A cell counts as won when a visible WinSlot sits at the reel's x and within
					// one MAX_MOVESPEED step of the row's y. Such a cell prints as *A* instead of
					// " A ", padded to 10 characters.
					bool won = winSlots.Any(w => w.transform.localPosition.x == reel.transform.localPosition.x && Mathf.Abs(w.transform.localPosition.y - machine.itemPos[row].localPosition.y) <= Mathf.Abs(Reel.MAX_MOVESPEED));
					
					cells += (won ? "*" + symbol + "*" : " " + symbol + " ").PadRight(10);
				}
				
				lines.Add("  " + cells.TrimEnd());
			}
		}
		
		return string.Join("\n", lines);
	}
	
	/// <summary>
	/// The components of that type on the screen: active, under no transparent canvas group.
	/// </summary>
	public static List<T> visible<T>()
	{
		// GetComponentsInChildren already drops inactive objects; the cast through object is
		// needed because T has no Component constraint.
		return Engine.roots.SelectMany(r => r.GetComponentsInChildren<T>()).Where(c => isVisible(((Component)(object)c).gameObject)).ToList();
	}
	
	static bool isVisible(GameObject obj)
	{
		// Walks from the object up to its root. Any inactive level, or a CanvasGroup or
		// CanvasRenderer alpha at or below 0.01, hides it. For example, a dialog fading in at
		// alpha 0.005 does not show yet.
		for(Transform t = obj.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			CanvasRenderer renderer = t.GetComponent<CanvasRenderer>();
			
			if(!t.gameObject.activeSelf || (group != null && group.alpha <= 0.01f) || (renderer != null && renderer.GetAlpha() <= 0.01f))
			{
				return false;
			}
		}
		
		return true;
	}
}
