/*
 * Checks the mission's LevelManager by building the mission scene for arguments such as "M1",
 * calling its public methods and running time with Engine.Frame and Engine.Run. The tests then
 * check which objects are active, which canvases are enabled, the texts, Time.timeScale and
 * PlayerPrefs. Run advances in 0.1-second frames, so timed checks sit just before and just after a
 * threshold, as 4.9 and then 5.1 seconds around a five-second delay. The constructor clears
 * PlayerPrefs before each test.
 */
using MadLevelManager;
using UnityEngine;
using Xunit;

public class MissionTests
{
	public MissionTests() => PlayerPrefs.DeleteAll();

	/// <summary>
	/// Added to the player's object so that a Die message sent there has a receiver. Engine.Send
	/// also finds private methods, and died counts the calls.
	/// </summary>
	class DieReceiver : MonoBehaviour
	{
		public int died;
		void Die() => died++;
	}

	[Fact]
	public void MissionStartTurnsOnAndPlacesOnlyTheMissionsOwn()
	{
		PlayerPrefs.SetInt("TotalScore", 500);
		LevelManager mission = Scenes.Mission("M2");
		Engine.Frame(0);
		Assert.Equal("1 3", Scenes.Active(mission.enemy));
		Assert.Equal("-", Scenes.Active(mission.Civilans));
		Assert.Equal("-", Scenes.Active(mission.ObjEffects));
		Assert.Equal("1", Scenes.Active(mission.DialogTrigg));
		Assert.Equal("3", Scenes.Enabled(mission.Canvases));
		Assert.Equal("-", Scenes.Enabled(mission.Dialogcanvases));
		// Scenes.Mission places enemy location i at x = i + 1, so enemy 1 must sit at
		// EnmiesLoc[3], (4, 0, 0). The player must sit at arowLoc[1], (0, 0, 2).
		Assert.Equal(mission.EnmiesLoc[3].transform.position, mission.enemy[1].transform.position);
		Assert.Equal(mission.EnmiesLoc[4].transform.position, mission.enemy[3].transform.position);
		Assert.Equal(mission.arowLoc[1].transform.position, mission.OurPlayer.transform.position);
		Assert.Equal("75", mission.timetext.text);
		Assert.Equal((2, 75f), (mission.totaltargets, mission.totalTime));
		Assert.All(new[] { mission.scoretext, mission.Totalscoretext, mission.prevscoretext }, text => Assert.Equal("500", text.text));
	}

	[Theory]
	[InlineData("M6", "5")]
	[InlineData("M8", "8")]
	[InlineData("M10", "9")]
	public void IntroDialogIsHiddenAfterFiveSeconds(string arguments, string dialog)
	{
		LevelManager mission = Scenes.Mission(arguments);
		Engine.Run(4.9f);
		Assert.Equal(dialog, Scenes.Enabled(mission.Dialogcanvases));
		Engine.Run(0.2f);
		Assert.Equal("-", Scenes.Enabled(mission.Dialogcanvases));
	}

	[Fact]
	public void TimerCountsDownAndWarnsFromTenSecondsLeft()
	{
		LevelManager mission = Scenes.Mission("M1");
		// 600 frames of 0.1 seconds leave 15 of M1's 75 seconds. Six more seconds leave 9, inside
		// the ten-second warning, and canvas 5 is turned on.
		Engine.Run(60);
		Assert.Equal("15", mission.timetext.text);
		Assert.False(mission.Canvases[5].enabled);
		Engine.Run(6);
		Assert.Equal("9", mission.timetext.text);
		Assert.True(mission.Canvases[5].enabled);
	}

	[Fact]
	public void WinAddsTheBonusSavesTheTotalAndEndsTheMission()
	{
		PlayerPrefs.SetInt("TotalScore", 500);
		LevelManager mission = Scenes.Mission("M1");
		mission.UpdateTarget(3);
		Engine.Frame(0);
		// With no time run before the win, the total goes from 500 to 800.
		Assert.Equal(800, PlayerPrefs.GetInt("TotalScore"));
		Assert.True(MadLevelProfile.IsCompleted("M1"));
		Assert.Equal("3 4", Scenes.Enabled(mission.Canvases));
		Assert.True(mission.Cam2.enabled && !mission.Cam1.enabled);
		// Just past two seconds canvas 2 is on and time is still running. Two seconds later canvas
		// 4 is off and timeScale is 0.
		Engine.Run(2.1f);
		Assert.Equal("2 3 4", Scenes.Enabled(mission.Canvases));
		Assert.Equal(1, Time.timeScale);
		Engine.Run(2);
		Assert.Equal("2 3", Scenes.Enabled(mission.Canvases));
		Assert.Equal(0, Time.timeScale);
	}

	[Theory]
	[InlineData(30, 200)]
	[InlineData(50, 100)]
	[InlineData(70, 0)]
	public void TimeBonusFollowsTheSecondsLeft(float seconds, int bonus)
	{
		PlayerPrefs.SetInt("TotalScore", 500);
		LevelManager mission = Scenes.Mission("M1");
		Engine.Run(seconds);
		mission.UpdateTarget(3);
		Engine.Frame(0);
		Assert.Equal(500 + bonus, PlayerPrefs.GetInt("TotalScore"));
	}

	[Fact]
	public void TimeUpSwitchesCamerasShowsTheLoseCanvasAndFreezes()
	{
		LevelManager mission = Scenes.Mission("M1");
		// Just past M1's 75 seconds. The lose canvas follows about three seconds later, and the
		// freeze two seconds after that.
		Engine.Run(75.1f);
		Assert.True(mission.Cam2.enabled && !mission.Cam1.enabled);
		Assert.False(mission.Canvases[1].enabled);
		Engine.Run(3.1f);
		Assert.True(mission.Canvases[1].enabled);
		Assert.Equal(1, Time.timeScale);
		Engine.Run(2);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void LateWinIsNotFollowedByTheLoseCanvas()
	{
		LevelManager mission = Scenes.Mission("M1");
		// The win comes with half a second left. Running on past the point where the lose canvas
		// would appear must still end in the win's state "2 3".
		Engine.Run(74.5f);
		mission.UpdateTarget(3);
		Engine.Run(4);
		Assert.Equal("2 3", Scenes.Enabled(mission.Canvases));
	}

	[Fact]
	public void DeathTellsThePlayerToDieAndLoses()
	{
		LevelManager mission = Scenes.Mission("M1");
		DieReceiver player = mission.gameObject.AddComponent<DieReceiver>();
		LevelManager.playerH = 0;
		Engine.Frame(0);
		Assert.True(mission.Cam2.enabled);
		Engine.Run(3.1f);
		Assert.True(mission.Canvases[1].enabled);
		Assert.Equal(1, player.died);
	}

	[Fact]
	public void HurtShrinksTheHealthBar()
	{
		LevelManager mission = Scenes.Mission("M1");
		mission.Updatehealth(25);
		Engine.Frame(0);
		// 25 damage against a PlayerHealth of 100 leaves a bar of 0.75.
		Assert.Equal(0.75f, mission.fuel.size);
	}

	[Fact]
	public void ScoreAddsToTheMissionAndTheTotalAndShowsForThreeSeconds()
	{
		PlayerPrefs.SetInt("TotalScore", 500);
		LevelManager mission = Scenes.Mission("M1");
		mission.UpdateScr(50);
		mission.UpdateScr(20);
		Engine.Frame(0);
		// 50 + 20 gives 70 for the mission, and adding the saved 500 gives 570.
		Assert.Equal(("70", "570"), (mission.Levelscore.text, mission.Totalscoretext.text));
		Assert.True(mission.Canvases[4].enabled);
		Engine.Run(3.1f);
		Assert.False(mission.Canvases[4].enabled);
	}

	[Theory]
	[InlineData("M1", "PetrolPump", "0", "0 1 18")]
	[InlineData("M2", "RedCar", "1", "2")]
	[InlineData("M3", "BurningHouse", "2", "3 4 5")]
	[InlineData("M4", "Truck", "3", "6 7 8")]
	[InlineData("M4", "Child", "4", "17")]
	[InlineData("M4", "Civilan", "6", "9 10")]
	[InlineData("M5", "Farm", "7", "13 14 15 16")]
	public void TriggerPlaysItsDialogAndEffectsOnce(string arguments, string tag, string dialog, string effects)
	{
		LevelManager mission = Scenes.Mission(arguments);
		Assert.True(Scenes.Enter(mission, tag));
		Assert.Equal(dialog, Scenes.Enabled(mission.Dialogcanvases));
		// Scenes.Enter only finds active triggers, so false here shows that the first entry turned
		// the trigger off.
		Assert.False(Scenes.Enter(mission, tag));
		Engine.Run(5.1f);
		Assert.Equal("-", Scenes.Enabled(mission.Dialogcanvases));
		Assert.Equal(effects, Scenes.Active(mission.ObjEffects));
	}

	[Fact]
	public void BonusPlaysTheCollectingSound()
	{
		LevelManager mission = Scenes.Mission("M1");
		mission.BonusCollected();
		AudioSource audio = mission.GetComponent<AudioSource>();
		Assert.Same(mission.CollectingBonusSound, audio.clip);
		Assert.True(audio.isPlaying);
	}
}
