using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
	[Fact]
	public void TheStartBootsEveryServiceAndTheLicenceGuardEndsIt()
	{
		Game.Reset();
		SceneManager.LoadScene(Scenes.First);
		Host.RunUntil(() => Host.IsQuitting, 600);

		GameManager game = GameManager.instance;
		Assert.True(Host.IsQuitting);
		Assert.Empty(Game.Errors);
		Assert.Equal("Best played with gamepads, on a sofa, with friends.", game.textManager.GetText("INT_BST_DSC"));
		game.textManager.SetCurrentLanguage(Language.Spanish);
		Assert.Equal("Atrás", game.textManager.GetText("COM_BCK"));
		Assert.NotNull(Database.instance.GetLevelSetup(SelectableLevelType.Vulcano));
		Assert.False(game.gameTimer.isPaused);
	}
}
