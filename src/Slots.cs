/*
 * Slots screen: caches its prefab on first load, records the instance on wake, holds the audio
 * source and clips that the reels and machine play, and on show switches the top panel to slots
 * mode.
 */
using UnityEngine;

public class Slots : ScreenBase
{
	static GameObject _prefab;
	public static GameObject prefab
	{
		get
		{
			if(_prefab == null)
			{
				_prefab = Resources.Load("Prefabs/Screen/Slots") as GameObject;
			}
			
			return _prefab;
		}
	}
	
	static Slots __instance;
	public static Slots instance
	{
		get
		{
			return __instance;
		}
	}
	
	public AudioSource audioSource;
	
	public AudioClip reelStopSound;
	public AudioClip reelSpinSound;
	public AudioClip winSound;
	public AudioClip bigWinSound;
	
	void Awake()
	{
		__instance = this;
	}
	
	public override void show()
	{
		base.show();
		
		TopPanel.instance.menuBtn.SetActive(true);
		TopPanel.instance.activateSlots();
	}
}
