using UnityEngine;
using Xunit;

public class CounterTests : GameTest
{
	[Fact]
	public void Job21_Counters()
	{
		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		int overs = 0;
		GameEventManager.GameOver += () => overs++;

		GameEventManager.TriggerGameScoreUpdate(5);
		Assert.Equal(15, game.playerScore);
		GameEventManager.TriggerGameScoreUpdate(-20);
		Assert.Equal(0, game.playerScore);

		GameEventManager.TriggerGameLivesUpdate(-3);
		Assert.Equal(7, game.playerLives);
		Assert.Equal(0, overs);
		GameEventManager.TriggerGameLivesUpdate(-30);
		Assert.Equal(0, game.playerLives);
		Assert.Equal(1, overs);
	}
}
