/*
 * Checks the main menu through what it draws. Each test builds the menu scene with some flags on,
 * clicks buttons by their text, and compares Engine.drawn or the scene recorded in
 * SceneManager.asked. A click goes through Engine.click and a zero-second frame, so the recorded
 * pass shows the page that the click led to.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Engine and PlayerPrefs are static, so the assembly attribute keeps these tests from running side
/// by side.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts with empty prefs.
	/// </summary>
	public MenuTests() => PlayerPrefs.DeleteAll();

	static void Click(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			Engine.click = button;
			Engine.Frame(0);
		}
	}

	/// <summary>
	/// Expected text of the main page's button at a given step. The buttons form a column 426 wide,
	/// and each step moves the top down 75, so step 2 gives y 408.
	/// </summary>
	static string Button(string text, int step) => "Button \"" + text + "\" (x:426, y:" + (258 + 75 * step) + ", width:426, height:100)";

	[Theory]
	[InlineData("saves levels credits")]
	[InlineData("")]
	[InlineData("saves")]
	[InlineData("levels")]
	[InlineData("credits")]
	[InlineData("saves levels")]
	[InlineData("saves credits")]
	[InlineData("levels credits")]
	public void MainPageStacksTheButtonsThatTheFlagsAllow(string flags)
	{
		// Buttons that the flags turn off are null and are dropped before Select(Button). Its
		// index overload numbers the remaining buttons in order, so "credits" alone puts Credits
		// at step 1 and Exit at step 2.
		string[] buttons = { "Play", flags.Contains("saves") ? "Load" : null, flags.Contains("levels") ? "Choose Level" : null, flags.Contains("credits") ? "Credits" : null, "Exit" };
		Scenes.Menu(flags);
		Engine.Frame(0);
		Assert.Equal(new[] { "Label \"Main Menu\" (x:510, y:80, width:400, height:100)" }.Concat(buttons.Where(b => b != null).Select(Button)), Engine.drawn);
	}

	[Fact]
	public void PlayAsksForTheNextSceneInBuildOrder()
	{
		Scenes.Menu("");
		Click("Play");
		Assert.Equal("build index 1", SceneManager.asked);
	}

	[Theory]
	[InlineData("Level 3", "Level 3")]
	[InlineData(null, "Level 1")]
	public void LoadAsksForTheSavedSceneOrTheFirst(string saved, string asked)
	{
		if (saved != null)
		{
			PlayerPrefs.SetString("APK3D_1", saved);
		}
		Scenes.Menu("saves");
		Click("Load");
		Assert.Equal(asked, SceneManager.asked);
	}

	[Fact]
	public void ChooseLevelListsTheSavedLevelsAndLoadsOne()
	{
		PlayerPrefs.SetString("APK3D_1_lvls", "Level 2;;Level 5;");
		Scenes.Menu("levels");
		Click("Choose Level");
		// Skip(1) leaves out the first drawn line, which these tests do not check.
		Assert.Equal(new[] { "Button \"Level 2\"", "Button \"Level 5\"", "Button \"Return\"" }, Engine.drawn.Skip(1));
		Click("Level 5");
		Assert.Equal("Level 5", SceneManager.asked);
		Click("Return");
		Assert.Contains(Button("Play", 0), Engine.drawn);
	}

	[Fact]
	public void ChooseLevelWithNoSavedLevelsShowsOnlyReturn()
	{
		Scenes.Menu("levels");
		Click("Choose Level");
		Assert.Equal(new[] { "Button \"Return\"" }, Engine.drawn.Skip(1));
	}

	[Theory]
	[InlineData("credits lines", "Made by the team\nThanks for playing\n")]
	[InlineData("credits", "Made by the team$Thanks for playing")]
	public void CreditsShowTheTextWithDollarsAsNewLinesWhenLinesAreOn(string flags, string shown)
	{
		Scenes.Menu(flags);
		Click("Credits");
		Assert.Equal(new[] { "TextArea \"" + shown + "\"", "Button \"Return\"" }, Engine.drawn.Skip(1));
		Click("Return");
		Assert.Contains(Button("Credits", 1), Engine.drawn);
	}

	[Fact]
	public void ExitQuits()
	{
		Scenes.Menu("");
		Click("Exit");
		Assert.Equal("quit", SceneManager.asked);
	}
}
