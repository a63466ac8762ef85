/*
 * Pins down the game's rules one by one, reusing GameTests' helpers through the static import.
 * Most tests lay symbols on the middle row with middle, so each payout shows as a coin difference
 * without pressing spin.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static GameTests;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
	const int S = SCATTER, W = WILD;
	
	[Fact]
	public void paylinesPayRunsFromTheLeftWithLeadingWildsAndNothingShorter()
	{
		start();
		openGame();
		
		// Bet 200; reward sums are tenths of the bet: A pays 5, 20, 50 and C 10, 30, 80.
		int[][] rows = { new[] { A, A, A, C, D }, new[] { A, A, A, A, D }, new[] { A, A, A, A, A }, new[] { W, W, C, C, E }, new[] { A, A, C, D, E }, new[] { W, W, W, W, W } };
		// At 200 a tenth is 20: AAA pays 5 x 20 = 100, four A 400, five A 1000; leading wilds
		// count as C, so WWCC is four C, 30 x 20 = 600.
		int[] pays = { 100, 400, 1000, 600, 0, 0 };
		
		for(int ind = 0; ind < rows.Length; ind++)
		{
			int coins = User.instance.coins;
			middle(rows[ind]);
			Assert.Equal(pays[ind], User.instance.coins - coins);
		}
	}
	
	[Fact]
	public void scattersTwoToFiveGiveZeroFiveTenTwentyUnchargedFreeSpins()
	{
		int[] free = { 0, 5, 10, 20 };
		
		for(int count = 2; count <= 5; count++)
		{
			start();
			openGame();
			// Free spins then land on all-wild reels, which pay nothing and add no scatters.
			steer(WILD);
			int coins = User.instance.coins;
			// count scatters lead the row and the rest cycle A, C, E by index, e.g. count 2 gives
			// S, S, E, A, C, which pays nothing.
			int[] row = Enumerable.Range(0, 5).Select(i => i < count ? S : new[] { A, C, E }[i % 3]).ToArray();
			
			string said = output(() =>
			{
				middle(row);
				Program.run(120);
			});
			
			Assert.Equal(free[count - 2], Regex.Matches(said, "sound: reelSpin").Count);
			Assert.Equal(coins, User.instance.coins);
		}
	}
	
	[Fact]
	public void getItemPicksEachSymbolByItsChance()
	{
		start();
		ReelItemData[] items = TopPanel.instance.data.itemProps;
		
		foreach(ReelItemData item in items)
		{
			item.chance = 0;
		}
		
		items[0].chance = 2;
		items[1].chance = 3;
		items[2].chance = 5;
		openGame();
		
		int[] counts = new int[items.Length];
		
		for(int ind = 0; ind < 10000; ind++)
		{
			counts[SlotsMachine.instance.getItem().id]++;
		}
		
		// Chances 2, 3 and 5 of 10 expect 2000, 3000 and 5000 draws; the exact sum shows
		// zero-chance symbols never appear.
		Assert.InRange(counts[0], 1800, 2200);
		Assert.InRange(counts[1], 2750, 3250);
		Assert.InRange(counts[2], 4700, 5300);
		Assert.Equal(10000, counts[0] + counts[1] + counts[2]);
	}
	
	[Fact]
	public void bigWinOpensAtTenBetsAndNotBelow()
	{
		start();
		openGame();
		
		// Five C pay 80 tenths, 1600 at a 200 bet, below ten bets of 2000.
		middle(C, C, C, C, C);
		Program.run(1);
		Assert.False(shows<BigWin>("BigWin"));
		
		middle(D, D, D, D, D);
		Program.run(1);
		Assert.True(shows<BigWin>("BigWin"));
	}
	
	[Fact]
	public void expFollowsTheBetsShareOfTheHighestOpenBet()
	{
		start();
		openGame();
		steer(WILD);
		
		press("bet-");
		press("spin");
		Program.run(SPIN);
		
		// At 100, half the highest open bet of 200, a spin earns half of 20.
		Assert.Equal(10, User.instance.exp);
		Assert.Equal(10, User.instance.slotOpenExp);
	}
	
	[Fact]
	public void levelsNeedGrowingExpOpenBetsAndGamesAtThresholds()
	{
		start();
		openGame();
		
		// Level 1 ends at 100 exp, so level 2 spans 150: 249 is 149 of them, shown as 99%, and 250
		// starts level 3.
		User.instance.exp = 249;
		Assert.Equal("2", text("level"));
		Assert.Equal("99%", text("exp"));
		
		User.instance.exp = 250;
		Assert.Equal("3", text("level"));
		press("maxbet");
		Assert.Equal(n0(500), text("bet"));
		
		User.instance.slotOpenExp = 299;
		Assert.Equal(2, User.instance.slotOpenLvl);
		User.instance.slotOpenExp = 600;
		Assert.Equal(4, User.instance.slotOpenLvl);
		Assert.Equal(300, SlotsMachine.instance.levelProgressObj.sizeDelta.x);
		Assert.Equal(4, Lobby.instance.gameButton.Count(b => b.btn.interactable));
	}
	
	[Fact]
	public void poolReusesUnspawnedInstancesOfTheSamePrefabOnly()
	{
		start();
		
		GameObject fade = ObjectPoolManager.Spawn(FadeAnim.prefab);
		ObjectPoolManager.Unspawn(fade);
		Assert.False(fade.activeSelf);
		
		// A different prefab gets a new object; the same prefab gets the unspawned one back, and
		// after that a third spawn is new.
		Assert.NotSame(fade, ObjectPoolManager.Spawn(ScaleAnim.prefab));
		Assert.Same(fade, ObjectPoolManager.Spawn(FadeAnim.prefab));
		Assert.True(fade.activeSelf);
		Assert.NotSame(fade, ObjectPoolManager.Spawn(FadeAnim.prefab));
	}
	
	[Fact]
	public void shopScalesPacksByLevelAndAddsOnlyPaidKnownProducts()
	{
		start();
		openGame();
		User.instance.exp = 813;
		Assert.Equal(5, User.instance.expLevel);
		
		press("shop");
		Program.run(1);
		// At level 5 the second pack shows 40,000; a paid buy adds twice that.
		Assert.Equal(n0(40000), Shop.instance.shopItem[1].oldAmount.text);
		
		int coins = User.instance.coins;
		UnityPurchasing.payNextPurchase();
		press("buy2");
		Assert.Equal(coins + 80000, User.instance.coins);
		
		Product other = new Product { definition = new ProductDefinition { id = "other" } };
		Shop.instance.purchaser.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = other });
		Assert.Equal(coins + 80000, User.instance.coins);
	}
	
	[Fact]
	public void fadeDeactivatesOnlyAFullyTransparentTarget()
	{
		start();
		
		foreach(float alpha in new[] { 0.5f, 0f })
		{
			GameObject target = new GameObject("target");
			target.AddComponent<CanvasRenderer>();
			
			FadeAnim fade = FadeAnim.getInstance(true);
			fade.target = target;
			fade.endAlpha = alpha;
			fade.deactivateTransparent = true;
			fade.execute();
			Program.run(1);
			
			Assert.Equal(alpha > 0, target.activeSelf);
		}
	}
}
