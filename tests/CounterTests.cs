/*
 * Checks the game's counters by firing GameEventManager's static triggers and reading the fields
 * of a fresh GameManager, plus small checks of ArrayHelper and PlayerPrefsX. Each test builds its
 * own GameManager on an engine that GameTest has just reset, so start values hold in every test.
 * Handlers that a test adds to the static events are removed before it ends, so they cannot fire
 * in later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CounterTests : GameTest
{
	[Fact]
	public void Counters()
	{
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		int overs = 0;
		// Counts GameOver raises. The handler is removed at the end of the test because the event
		// is static.
		GameEventManager.GameEvent over = () => overs++;
		GameEventManager.GameOver += over;

		// Adding 5 gives 15. Taking away 20 then floors the score at 0 rather than going to -5.
		GameEventManager.TriggerGameScoreUpdate(5);
		Assert.Equal(15, game.playerScore);
		GameEventManager.TriggerGameScoreUpdate(-20);
		Assert.Equal(0, game.playerScore);

		// Lives start at 10, so -3 leaves 7 with no game over. Taking away 30 more floors lives at
		// 0 and raises GameOver exactly once.
		GameEventManager.TriggerGameLivesUpdate(-3);
		Assert.Equal(7, game.playerLives);
		Assert.Equal(0, overs);
		GameEventManager.TriggerGameLivesUpdate(-30);
		Assert.Equal(0, game.playerLives);
		Assert.Equal(1, overs);
		GameEventManager.GameOver -= over;
	}

	/// <summary>
	/// Each row traces one clamp from the starting values. Lives stay at 10 when 5 is added to 10.
	/// Tries reach 5, are capped at 15 and floor at 0. Zones reach 3, are capped at 8 and floor at
	/// 0.
	/// </summary>
	[Theory]
	[InlineData("lives", 5, 10)]
	[InlineData("tries", 5, 5)]
	[InlineData("tries", 99, 15)]
	[InlineData("tries", -20, 0)]
	[InlineData("zones", 3, 3)]
	[InlineData("zones", 9, 8)]
	[InlineData("zones", -1, 0)]
	public void Counters_StayInTheirRanges(string counter, int amount, int expected)
	{
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		switch (counter) {
		case "lives":
			GameEventManager.TriggerGameLivesUpdate(amount);
			Assert.Equal(expected, game.playerLives);
			break;
		case "tries":
			GameEventManager.TriggerGameTriesUpdate(amount);
			Assert.Equal(expected, game.playerTries);
			break;
		default:
			GameEventManager.TriggerGameZonesUpdate(amount);
			Assert.Equal(expected, game.gameZone);
			break;
		}
	}

	[Theory]
	[InlineData(true, 59)]
	[InlineData(false, 39)]
	public void AxeAndSawThrows_FloorAtZero_AndAreReportedAsTries(bool axe, int left)
	{
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		List<int> reported = new List<int>();
		GameEventManager.ScoreEvent report = n => reported.Add(n);
		GameEventManager.GameTriesUpdate += report;
		// The cast gives the conditional a type, because two bare method groups have none.
		Action<int> spend = axe ? (Action<int>)GameEventManager.TriggerWeaponAxeThrowsUpdate : GameEventManager.TriggerWeaponSawThrowsUpdate;
		spend(-1);
		spend(-100);
		GameEventManager.GameTriesUpdate -= report;
		Assert.Equal(0, axe ? game.axeThrows : game.sawThrows);
		// Each spend reports the remaining throws on the tries event. For axes 60 - 1 = 59, for
		// saws 40 - 1 = 39, and after -100 both report 0.
		Assert.Equal(new[] { left, 0 }, reported);
	}

	[Fact]
	public void GameRestart_SetsTheStartingCounters()
	{
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		GameEventManager.TriggerGameScoreUpdate(-9);
		GameEventManager.TriggerGameLivesUpdate(-4);
		GameEventManager.TriggerGameTriesUpdate(-8);
		GameEventManager.TriggerGameZonesUpdate(5);
		GameEventManager.TriggerWeaponAxeThrowsUpdate(-20);
		GameEventManager.TriggerWeaponSawThrowsUpdate(-20);
		// Selecting weapon 2 moves weaponType off its start. The dart count is set directly, so
		// the restart is seen to reset both.
		GameButtons.weaponNumber = 2;
		GameEventManager.TriggerWeaponSet();
		game.dartThrows = 12;

		GameEventManager.TriggerGameRestart();
		int[] counters = { game.playerScore, game.playerLives, game.playerTries, game.gameZone, game.weaponType, game.dartThrows, game.axeThrows, game.sawThrows };
		// The starting counters, in the order listed above: score 15, lives 10, tries 15, zone 0,
		// weapon 1, darts 99, axes 60, saws 40.
		Assert.Equal(new[] { 15, 10, 15, 0, 1, 99, 60, 40 }, counters);
	}

	[Fact]
	public void ArrayHelper_ShuffleAndSum()
	{
		int[] deck = { 1, 2, 3, 4, 5, 6, 7, 8 };
		// The shuffle works in place and returns the same array. GameTest seeds Random with 7, so
		// the new order is repeatable.
		Assert.Same(deck, ArrayHelper.ShuffleArray(deck));
		Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, deck);
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, deck.OrderBy(n => n));
		Assert.Equal(2, ArrayHelper.SumBoolArray(new[] { false, true, false, true }));
		Assert.Equal(0, ArrayHelper.SumBoolArray(new bool[0]));
	}

	[Theory]
	[InlineData("transforms")]
	[InlineData("textures")]
	[InlineData("arraylist")]
	public void ArrayHelperSorts_ByNameIgnoringCase_InPlace(string kind)
	{
		// Names equal but for case stay in their order.
		string[] names = { "node3", "Zed", "Node01", "apple", "NODE02", "zed" };
		// Case is ignored letter by letter, so Node01 < NODE02 < node3, because '0' sorts before
		// '3'.
		IEnumerable<UnityEngine.Object> sorted;
		if (kind == "textures") {
			List<Texture2D> list = names.Select(n => new Texture2D(1, 1) { name = n }).ToList();
			Assert.Same(list, ArrayHelper.SortTexturesList(list));
			sorted = list;
		} else if (kind == "transforms") {
			List<Transform> list = names.Select(n => new GameObject(n).transform).ToList();
			Assert.Same(list, ArrayHelper.SortTransformsList(list));
			sorted = list;
		} else {
			ArrayList list = new ArrayList(names.Select(n => new GameObject(n).transform).ToList());
			Assert.Same(list, ArrayHelper.SortTransformsArrayList(list));
			sorted = list.Cast<Transform>();
		}
		Assert.Equal("apple Node01 NODE02 node3 Zed zed", string.Join(" ", sorted.Select(o => o.name)));
	}

	[Fact]
	public void PlayerPrefsX_BoolsAndDefaults()
	{
		// Bools are stored as the ints 1 and 0 under the same key.
		PlayerPrefsX.SetBool("on", true);
		PlayerPrefsX.SetBool("off", false);
		Assert.Equal(1, PlayerPrefs.GetInt("on"));
		Assert.Equal(0, PlayerPrefs.GetInt("off"));
		Assert.True(PlayerPrefsX.GetBool("on"));
		// The second argument is used only for a missing key; a stored false wins over a default
		// of true.
		Assert.False(PlayerPrefsX.GetBool("off", true));
		Assert.True(PlayerPrefsX.GetBool("missing", true));
		Assert.False(PlayerPrefsX.GetBool("missing"));
	}
}
