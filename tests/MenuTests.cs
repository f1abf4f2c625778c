/*
 * Tests that press the menu buttons at screen points and call MainMenuCode's handlers by message,
 * checking the logged analytics events, the opened URLs and the scene index loaded: 1 for starting
 * and 0 for going back.
 */
using UnityEngine;
using Xunit;

// The scenes "Menu" and "EndGame": buttons and MainMenuCode's handlers.
public class MenuTests : Harness {
	[Fact]
	public void MenuButtonsActByClickAndTouch() {
		Open("Menu");
		// (20, 20) hits no button, so nothing is logged as touched.
		Assert.DoesNotContain("touched", Play("wait 0.02", "click 20 20"));
		// A touch works like a click.
		string log = Play("touch 240 400");
		Assert.Contains("category More Games, screen Clicked", log);
		Assert.Contains("OpenURL: http://www.games-portal.example", log);
		log = Play("click 240 280");
		Assert.Contains("category More Apps, screen Clicked", log);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/developer?id=SampleDeveloper", log);
		Play("click 240 520");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void MainMenuCodeHandlersLoadScenesAndAskForTheCrossPromotion() {
		Open("Menu");
		string log = Play("send MainMenuCode MoreGames");
		Assert.Contains("category More Games, screen Clicked", log);
		Assert.Contains("FOG: cross-promotion page asked for", log);
		log = Play("send MainMenuCode MoreApps");
		Assert.Contains("category More Apps, screen Clicked", log);
		Assert.Contains("FOG", log);
		Play("send MainMenuCode StartGame");
		Assert.Equal(1, Application.loadedLevel);
		Open("EndGame");
		Play("send MainMenuCode returnToMenu");
		Assert.Equal(0, Application.loadedLevel);
	}
}
