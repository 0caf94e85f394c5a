using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void MenuLoadingGame()
	{
		Play.NewStart();
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Play.Run("press StartGame", "wait 0.1");
		Assert.Equal("gameScenes", Application.loadedLevelName);
		Play.Run("wait 3");
		Assert.Equal(GameControl.GAME_STATE.RUN, Play.Control.GetGameState());
		Assert.Equal(0, Engine.errors);
	}
}
