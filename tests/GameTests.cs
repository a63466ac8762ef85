/*
 * Drives the whole game through Program: boot it, press named buttons, advance time with
 * Program.run or Engine.runFrame, and read back the visible texts, buttons and components.
 * RuleTests imports these helpers too. steer rigs the symbol draw, layout writes symbols onto the
 * reels and fires the machine's end-of-spin handler, and output captures printed sound lines.
 * Progress lives in PlayerPrefs and singletons such as User.instance, so every test begins with
 * start or boot.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The game as the player builds and runs it: frames, button presses and the screen.
/// </summary>
public class GameTests
{
	internal const int A = 0, C = 2, D = 3, E = 4, WILD = 6, SCATTER = 7;
	
	/// <summary>
	/// Seconds in which a spin stops and pays.
	/// </summary>
	internal const float SPIN = 5;
	
	/// <summary>
	/// Clearing PlayerPrefs first keeps an earlier test's saved progress from carrying over;
	/// progressSurvivesRestart relies on boot alone keeping it.
	/// </summary>
	internal static void start(int seed = 1)
	{
		PlayerPrefs.DeleteAll();
		Program.boot(seed);
	}
	
	/// <summary>
	/// One second after the press lets the switch to the slots screen finish before its controls
	/// are looked up.
	/// </summary>
	internal static void openGame()
	{
		press("game1");
		Program.run(1);
	}
	
	/// <summary>
	/// Program.press returns null when the press goes through; a refused press, such as bet- at the
	/// lowest bet, returns non-null, so tests expecting a refusal call Program.press directly.
	/// </summary>
	internal static void press(string name)
	{
		Assert.Null(Program.press(name));
	}
	
	internal static string text(string name)
	{
		return Program.visible<Text>().First(t => t.name == name).text;
	}
	
	internal static Button button(string name)
	{
		return Program.visible<Button>().First(b => b.name == name);
	}
	
	/// <summary>
	/// The cast goes through object because T has no constraint; names match by prefix.
	/// </summary>
	internal static bool shows<T>(string name)
	{
		return Program.visible<T>().Any(c => ((Component)(object)c).name.StartsWith(name));
	}
	
	internal static string n0(int value)
	{
		return string.Format("{0:n0}", value);
	}
	
	/// <summary>
	/// Every symbol that the reels draw from now on is this one.
	/// </summary>
	internal static void steer(int symbol)
	{
		// With every other chance at 0 and this one at 1000, the weighted draw can only return
		// this symbol.
		foreach(ReelItemData item in TopPanel.instance.data.itemProps)
		{
			item.chance = 0;
		}
		
		TopPanel.instance.data.itemProps[symbol].chance = 1000;
	}
	
	/// <summary>
	/// Puts these symbols (by index, rows top to bottom) on the stopped reels, and lets the
	/// machine evaluate them as when its last reel stops.
	/// </summary>
	internal static void layout(params int[][] rows)
	{
		SlotsMachine machine = SlotsMachine.instance;
		
		for(int row = 0; row < 3; row++)
		{
			for(int reel = 0; reel < 5; reel++)
			{
				machine.reels[reel].getItem(row).init(machine.items[rows[row][reel]], rows[row][reel]);
			}
		}
		
		// reels[4] is the last of five reels, so the machine runs its end-of-spin evaluation; no
		// spin was pressed, so no bet is charged and the coin change is the payout alone.
		typeof(SlotsMachine).GetMethod("reelAnimComplete", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(machine, new object[] { machine.reels[4] });
	}
	
	/// <summary>
	/// Rows around a middle row that pay nothing on the other four paylines.
	/// </summary>
	internal static void middle(params int[] row)
	{
		layout(new[] { 1, 2, 3, 4, 5 }, row, new[] { 5, 4, 3, 2, 1 });
	}
	
	/// <summary>
	/// Console.Out is restored in finally even if the action throws, so later tests print to the
	/// real console again.
	/// </summary>
	internal static string output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		
		return writer.ToString();
	}
	
	[Fact]
	public void bootStoresDeepLinkLetterboxesAndOpensLobbyWithUser()
	{
		PlayerPrefs.DeleteAll();
		// 1000x800 has aspect 1.25 against 1280x800's 1.6, so the camera is letterboxed: height
		// 1.25 / 1.6 = 0.78125 and y = (1 - 0.78125) / 2 = 0.109375.
		Screen.SetResolution(1000, 800, true);
		Program.boot(1, "app://open?promo=1");
		Screen.SetResolution(1280, 800, true);
		
		Assert.Equal("promo=1", PlayerPrefs.GetString("deepLink"));
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
		Rect cam = Engine.roots.First(r => r.name == "Camera").GetComponent<Camera>().rect;
		Assert.Equal(0.78125f, cam.height, 4);
		Assert.Equal(0.109375f, cam.y, 4);
		Assert.True(shows<Lobby>("Lobby"));
		Assert.Equal(n0(User.START_COINS), text("coins"));
		Assert.Equal("1", text("level"));
		Assert.Equal("0%", text("exp"));
	}
	
	[Fact]
	public void lobbyOpensUnlockedGameOnlyAndComesBack()
	{
		start();
		
		Assert.False(button("game2").interactable);
		Assert.Contains(Program.visible<Text>(), t => t.name == "lock" && t.transform.parent.name == "game2");
		Assert.DoesNotContain(Program.visible<Text>(), t => t.name == "lock" && t.transform.parent.name == "game1");
		
		openGame();
		Assert.True(shows<Slots>("Slots"));
		Assert.False(shows<Lobby>("Lobby"));
		
		press("lobby");
		Program.run(1);
		Assert.True(shows<Lobby>("Lobby"));
		Assert.False(shows<Slots>("Slots"));
	}
	
	[Fact]
	public void spinChargesPaysEveryLineShowsBigWinAndOpensShopWithoutCoins()
	{
		start();
		openGame();
		steer(A);
		
		press("spin");
		
		for(int frame = 0; frame < SPIN / Program.FRAME; frame++)
		{
			Engine.runFrame(Program.FRAME);
			// Items sharing reel 0's x are the first reel's symbols; sorted by y, neighbours must
			// stay 120 apart on every frame of the scroll.
			float[] rows = Program.visible<ReelItem>().Where(i => i.transform.localPosition.x == SlotsMachine.instance.reels[0].transform.localPosition.x).Select(i => i.transform.localPosition.y).OrderBy(y => y).ToArray();
			
			for(int ind = 1; ind < rows.Length; ind++)
			{
				Assert.Equal(120, rows[ind] - rows[ind - 1], 1);
			}
		}
		
		// Five lines of five A at 200: 5 * 200 * 50 / 10.
		Assert.Equal(User.START_COINS - 200 + 5000, User.instance.coins);
		Assert.Equal(n0(5000), text("win"));
		Assert.Equal("5000", text("winSum"));
		// A fills all 15 cells of the 3 by 5 grid, and every cell gets a WinSlot.
		Assert.Equal(15, Program.visible<WinSlot>().Count);
		// One spin at the highest open bet, 200, gives 20 exp; a bet of 100 gives 10.
		Assert.Equal(20, User.instance.exp);
		Assert.True(shows<BigWin>("BigWin"));
		
		Program.run(4);
		Assert.Equal(n0(5000), BigWin.instance.amount.text);
		Assert.False(shows<BigWin>("BigWin"));
		
		// 100 coins is below the 200 bet, so spin opens the shop and takes nothing.
		User.instance.coins = 100;
		press("spin");
		Program.run(1);
		Assert.True(shows<Shop>("Shop"));
		Assert.Equal(100, User.instance.coins);
	}
	
	[Fact]
	public void scattersGiveFreeSpinsThatRunByThemselvesUncharged()
	{
		start();
		openGame();
		steer(SCATTER);
		
		press("spin");
		
		// The 600-frame cap makes a missing trigger fail the assertion below instead of looping
		// forever.
		for(int frame = 0; frame < 600 && !text("spinLabel").StartsWith("FREE"); frame++)
		{
			Engine.runFrame(Program.FRAME);
		}
		
		// All-wild reels have no scatters and pay nothing, so the free spins neither extend
		// themselves nor change coins.
		steer(WILD);
		Assert.Equal("FREE\nSPINS:\n19", text("spinLabel"));
		int coins = User.instance.coins;
		
		// 120 seconds outlasts every free spin; coins stay put because free spins are not charged.
		Program.run(120);
		Assert.Equal("SPIN", text("spinLabel"));
		Assert.Equal(coins, User.instance.coins);
	}
	
	[Fact]
	public void betButtonsMoveWithinOpenedBetsAndTurnOffAtEnds()
	{
		start();
		openGame();
		
		Assert.Equal(n0(200), text("bet"));
		Assert.False(button("bet+").interactable);
		
		press("bet-");
		Assert.Equal(n0(100), text("bet"));
		Assert.False(button("bet-").interactable);
		Assert.True(button("bet+").interactable);
		Assert.NotNull(Program.press("bet-"));
		
		press("bet+");
		Assert.Equal(n0(200), text("bet"));
		
		press("bet-");
		press("maxbet");
		Assert.Equal(n0(200), text("bet"));
		Assert.False(button("bet+").interactable);
	}
	
	[Fact]
	public void spinsRaiseLevelOpenBetAndNextGame()
	{
		start();
		openGame();
		steer(WILD);
		
		for(int ind = 0; ind < 5; ind++)
		{
			Assert.Equal("1", text("level"));
			press("spin");
			Program.run(SPIN);
			// Each 200 spin adds 60 px to the 300 px level bar: 60, 120, 180, 240, then 300 % 300
			// = 0 as the fifth spin reaches level 2 and the bar restarts.
			Assert.Equal(60f * (ind + 1) % 300, SlotsMachine.instance.levelProgressObj.sizeDelta.x, 2);
		}
		
		Assert.Equal("2", text("level"));
		Assert.Equal("0%", text("exp"));
		// Level 2 opens a bet above 200, so bet+ turns on.
		Assert.True(button("bet+").interactable);
		
		press("lobby");
		Program.run(1);
		Assert.True(button("game2").interactable);
		Assert.False(button("game3").interactable);
	}
	
	[Fact]
	public void shopShowsScaledPacksBuysNothingUnpaidRestoresAndCloses()
	{
		start();
		
		press("shop");
		Program.run(1);
		// At level 1 the first pack's old amount is 5,000 and its new amount is double that.
		Assert.Equal(n0(5000), Shop.instance.shopItem[0].oldAmount.text);
		Assert.Equal(n0(10000), Shop.instance.shopItem[0].newAmount.text);
		Assert.Equal("$0.99", Shop.instance.shopItem[0].costValue.text);
		
		string said = output(() =>
		{
			press("buy1");
			press("restore");
		});
		// The unpaid buy and the restore both fail and print these messages; coins stay at the
		// start value.
		Assert.Contains("OnPurchaseFailed", said);
		Assert.Contains("Not supported on this platform", said);
		Assert.Equal(User.START_COINS, User.instance.coins);
		
		press("shopClose");
		Program.run(1);
		Assert.False(shows<Shop>("Shop"));
	}
	
	[Fact]
	public void paytableShowsEachSymbolsPayoutsAndCloses()
	{
		start();
		openGame();
		press("menu");
		press("paytable");
		Program.run(1);
		
		string[] payouts = Program.visible<Text>().Where(t => t.name == "payout").Select(t => t.text).ToArray();
		Assert.Equal(8, payouts.Length);
		// Payout 0 is A: three, four and five in a row pay 5, 20 and 50 tenths of the bet.
		Assert.Equal("3- 5\n4- 20\n5- 50\n", payouts[0]);
		Assert.StartsWith("Wild", payouts[6]);
		Assert.Contains("Scatter", payouts[7]);
		Assert.Equal("A", Paytable.instance.paytableItemContainer.gameObject.GetComponentsInChildren<Image>()[0].sprite.name);
		
		press("paytableClose");
		Assert.False(shows<Paytable>("Paytable"));
	}
	
	[Fact]
	public void menuTogglesAndSoundMutesMachineAndReels()
	{
		start();
		openGame();
		
		press("menu");
		Assert.Equal("SOUND: ON", text("soundLabel"));
		press("sound");
		Assert.Equal("SOUND: OFF", text("soundLabel"));
		
		string muted = output(() =>
		{
			press("spin");
			Program.run(SPIN);
		});
		// With sound off no AudioSource prints, so no sound: line is captured.
		Assert.DoesNotContain("sound:", muted);
		
		press("sound");
		string loud = output(() =>
		{
			press("spin");
			Program.run(SPIN);
		});
		Assert.Contains("sound: reelStop", loud);
		
		press("menu");
		Assert.DoesNotContain(Program.visible<Button>(), b => b.name == "sound");
	}
	
	[Fact]
	public void progressSurvivesRestart()
	{
		start();
		openGame();
		steer(WILD);
		
		for(int ind = 0; ind < 5; ind++)
		{
			press("spin");
			Program.run(SPIN);
		}
		
		// Booting without DeleteAll keeps PlayerPrefs: five 200 bets on non-paying wild reels
		// leave START_COINS - 1000, and level 2 and the slot-open exp return.
		Program.boot(2);
		
		Assert.Equal(n0(User.START_COINS - 1000), text("coins"));
		Assert.Equal("2", text("level"));
		Assert.Equal(100, User.instance.slotOpenExp);
		Assert.True(button("game2").interactable);
	}
	
	[Fact]
	public void tweenComponentsRunCompleteOnceReturnToPoolAndStopCancels()
	{
		start();
		GameObject target = new GameObject("target", typeof(RectTransform));
		CanvasRenderer renderer = target.AddComponent<CanvasRenderer>();
		CanvasGroup group = target.AddComponent<CanvasGroup>();
		Transform endPos = new GameObject("end").transform;
		endPos.localPosition = new Vector3(50, 60);
		
		Func<Anim>[] makers =
		{
			() => { FadeAnim a = FadeAnim.getInstance(true); a.endAlpha = 0.5f; return a; },
			() => { CanvGroupAnim a = CanvGroupAnim.getInstance(true); a.endAlpha = 0.5f; return a; },
			() => { ColorAnim a = ColorAnim.getInstance(true); a.endColor = new Color(1, 0, 0); return a; },
			() => { MoveAnim a = MoveAnim.getInstance(true); a.endPos = endPos; return a; },
			() => { ResizeAnim a = ResizeAnim.getInstance(true); a.endSize = new Vector2(300, 40); return a; },
			() => { RotateAnim a = RotateAnim.getInstance(true); a.endRotation = new Vector3(0, 0, 90); return a; },
			() => { ScaleAnim a = ScaleAnim.getInstance(true); a.endScale = new Vector2(2, 2); return a; }
		};
		Func<bool>[] reached =
		{
			() => renderer.GetAlpha() == 0.5f,
			() => group.alpha == 0.5f,
			() => renderer.GetColor().g == 0,
			() => target.transform.localPosition.y == 60,
			() => ((RectTransform)target.transform).sizeDelta.x == 300,
			() => target.transform.localEulerAngles.z == 90,
			() => target.transform.localScale.x == 2
		};
		
		for(int ind = 0; ind < makers.Length; ind++)
		{
			int completed = 0;
			Anim anim = makers[ind]();
			anim.target = target;
			anim.onAnimComplete += a => completed++;
			// Within one second each tween must finish, fire its completion exactly once and
			// deactivate its pooled GameObject.
			anim.execute();
			Program.run(1);
			
			Assert.Equal(1, completed);
			Assert.True(reached[ind](), anim.GetType().Name);
			Assert.False(anim.gameObject.activeSelf);
			
			Anim again = makers[ind]();
			Assert.Same(anim, again);
			
			// Each property is moved away from its end value, so the check after stop proves the
			// stopped tween reached nothing and fired no completion.
			target.transform.localScale = new Vector3(1, 1, 1);
			group.alpha = 1;
			renderer.SetColor(Color.white);
			target.transform.localPosition = Vector3.zero;
			target.transform.localEulerAngles = Vector3.zero;
			((RectTransform)target.transform).sizeDelta = Vector2.zero;
			
			again.execute();
			again.stop();
			Program.run(1);
			
			Assert.Equal(1, completed);
			Assert.False(reached[ind](), anim.GetType().Name);
		}
		
		// A pooled scale or rotate keeps no delay or start rotation from its last use.
		ScaleAnim scale = ScaleAnim.getInstance(true);
		scale.target = target;
		scale.endScale = new Vector2(3, 3);
		scale.delay = 1;
		scale.execute();
		RotateAnim rotate = RotateAnim.getInstance(true);
		rotate.target = target;
		rotate.setStartRotation = true;
		rotate.startRotation = new Vector3(0, 0, 45);
		rotate.execute();
		Program.run(2);
		
		target.transform.localScale = new Vector3(1, 1, 1);
		target.transform.localEulerAngles = new Vector3(0, 0, 10);
		Assert.Same(scale, ScaleAnim.getInstance(true));
		scale.execute();
		Assert.Same(rotate, RotateAnim.getInstance(true));
		rotate.execute();
		rotate.stop();
		// Scale reaching 3 within 0.6 s shows the earlier delay of 1 was dropped; z staying 10
		// after execute and stop shows the 45 start rotation was not applied.
		Program.run(0.6f);
		
		Assert.Equal(3, target.transform.localScale.x);
		Assert.Equal(10, target.transform.localEulerAngles.z);
	}
}
