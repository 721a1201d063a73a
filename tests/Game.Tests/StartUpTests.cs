using System.IO;
using UnityEngine;
using Xunit;

[Collection("game")]
public class StartUpTests
{
	[Fact]
	public void LoadingPageShowsLogoThenTitleAndAsksForTheDatabase()
	{
		var game = new GameSession();
		game.Frame();
		Assert.True(File.Exists(Path.Combine(game.DataPath, "Compass_BPdataScript.xml")));
		UISprite back = GameSession.Script<UISprite>("StartBackSprite");
		Assert.Equal("logo02", back.spriteName);

		game.Until(() => GameSession.Root.MainSceneEventReason == MainRoot.SceneEventChangeReason.ConnectDatabaseScene);
		Assert.Equal("title", back.spriteName);
		Assert.Equal(1f, back.alpha, 2);

		// Taken down at the start menu, the page stays down even with its object shown again.
		game.ToStartMenu();
		GameObject.Find("StartLoadingGUI").SetActive(true);
		game.Type("wait 6");
		Assert.False(GameSession.Script<UISprite>("LoadingSpriteSprite").enabled);
	}
}
