// Plays the engine's part for the game: builds the menu and mission scenes, runs their frames and
// delivers clicks and trigger hits, one command a line from standard input. After each command a
// frame is drawn and what the screen would show is printed.
using System;
using System.Globalization;
using MadLevelManager;
using UnityEngine;
using UnityEngine.SceneManagement;

// Null while the menu scene is loaded. The guarded cases and Show use it to tell the two scenes
// apart.
LevelManager mission = null;
Scenes.Menu("saves levels credits lines");
// A zero-second frame runs Update and OnGUI without advancing time, so the first screen is printed
// before any command.
Engine.Frame(0);
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
	// Split with a count of 2 keeps the rest of the line whole, so "click Choose Level" gives the
	// argument "Choose Level".
	string[] words = line.Trim().Split(' ', 2);
	string arg = words.Length > 1 ? words[1] : string.Empty;
	string[] pair = arg.Split(' ', 2);
	// The value is parsed with the invariant culture, so "2.5" reads the same on any machine. The
	// number flag gates the cases that need a value.
	bool number = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float n);
	switch (words[0])
	{
		case "menu":
			mission = null;
			Scenes.Menu(arg);
			break;
		case "click" when mission == null:
			Engine.click = arg;
			break;
		case "pref" when pair.Length == 2:
			PlayerPrefs.SetString(pair[0], pair[1]);
			break;
		case "mission" when arg != string.Empty:
			mission = Scenes.Mission(arg);
			break;
		// Run rounds to 0.1-second frames, so "wait 2.5" runs 25 frames.
		case "wait" when number:
			Engine.Run(n);
			break;
		// The casts truncate, so "kill 2.7" passes 2.
		case "kill" when mission != null && number:
			mission.UpdateTarget((int)n);
			break;
		case "hurt" when mission != null && number:
			mission.Updatehealth(n);
			break;
		case "score" when mission != null && number:
			mission.UpdateScr((int)n);
			break;
		case "bonus" when mission != null:
			mission.BonusCollected();
			break;
		case "health" when mission != null && number:
			LevelManager.playerH = (int)n;
			break;
		case "enter" when mission != null:
			if (!Scenes.Enter(mission, arg))
			{
				Console.WriteLine("no active trigger tagged " + arg);
			}
			break;
		// Unknown commands skip the frame and the printout. So do known ones whose guard fails,
		// such as a mission command while the menu is loaded.
		default:
			Console.WriteLine("skipped: " + line);
			continue;
	}
	// Each accepted command is followed by a zero-second frame, which also delivers a waiting
	// click, before the state is printed.
	Engine.Frame(0);
	Show();
}

void Show()
{
	if (mission == null)
	{
		Engine.drawn.ForEach(Console.WriteLine);
		Console.WriteLine("asked for: " + (SceneManager.asked ?? "-"));
		return;
	}
	AudioSource audio = mission.GetComponent<AudioSource>();
	Console.WriteLine("timer " + mission.timetext.text + " | score " + mission.scoretext.text + ", level " + mission.Levelscore.text
		+ ", pause " + mission.LevelscorePause.text + ", total " + mission.Totalscoretext.text + ", previous " + mission.prevscoretext.text
		+ " | health bar " + mission.fuel.size);
	Console.WriteLine("canvases " + Scenes.Enabled(mission.Canvases) + " | dialogs " + Scenes.Enabled(mission.Dialogcanvases));
	Console.WriteLine("enemies " + Scenes.Active(mission.enemy) + " | civilians " + Scenes.Active(mission.Civilans)
		+ " | effects " + Scenes.Active(mission.ObjEffects) + " | triggers " + Scenes.Active(mission.DialogTrigg));
	Console.WriteLine("player at " + mission.OurPlayer.transform.position + " | camera " + (mission.Cam1.enabled ? "Cam1" : "Cam2")
		+ " | timeScale " + Time.timeScale + " | TotalScore " + PlayerPrefs.GetInt("TotalScore")
		+ " | " + MadLevel.currentLevelName + " completed " + MadLevelProfile.IsCompleted(MadLevel.currentLevelName)
		+ " | played " + (audio.isPlaying ? audio.clip.name : "-"));
}
