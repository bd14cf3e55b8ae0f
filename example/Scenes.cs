using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built with the values that their inspectors would hold.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The tags that LevelManager.OnTriggerEnter tests, in its order.
	/// </summary>
	static readonly string[] triggerTags = { "PetrolPump", "RedCar", "BurningHouse", "Truck", "Child", "Civilan", "Farm" };

	/// <summary>
	/// Build index 0; flags names the ones on, e.g. "saves credits".
	/// </summary>
	public static void Menu(string flags)
	{
		string[] on = flags.Split(' ');
		Engine.LoadScene(0, () =>
		{
			MainMenu menu = new GameObject("Menu").AddComponent<MainMenu>();
			menu.EnableSaves = on.Contains("saves");
			menu.EnableLevelChoice = on.Contains("levels");
			menu.EnableCredits = on.Contains("credits");
			menu.EnableLines = on.Contains("lines");
			menu.Credits = "Made by the team$Thanks for playing";
		});
	}

	/// <summary>
	/// Build index 1, loaded by Mad Level with arguments such as "M1".
	/// </summary>
	public static LevelManager Mission(string arguments)
	{
		MadLevel.arguments = arguments;
		MadLevel.currentLevelName = arguments;
		LevelManager mission = null;
		Engine.LoadScene(1, () =>
		{
			GameObject player = new GameObject("Player") { tag = "Player" };
			player.AddComponent<AudioSource>();
			mission = player.AddComponent<LevelManager>();
			mission.OurPlayer = player;
			mission.PlayerHealth = 100;
			mission.CollectingBonusSound = new AudioClip { name = "CollectingBonusSound" };
			mission.scoretext = Make<Text>("scoretext");
			mission.Levelscore = Make<Text>("Levelscore");
			mission.LevelscorePause = Make<Text>("LevelscorePause");
			mission.Totalscoretext = Make<Text>("Totalscoretext");
			mission.prevscoretext = Make<Text>("prevscoretext");
			mission.timetext = Make<Text>("timetext");
			mission.fuel = Make<Scrollbar>("fuel");
			mission.Cam1 = Make<Camera>("Cam1");
			mission.Cam2 = Make<Camera>("Cam2");
			mission.Canvases = Many("Canvas", 6).Select(o => o.AddComponent<Canvas>()).ToArray();
			mission.Dialogcanvases = Many("Dialog", 10).Select(o => o.AddComponent<Canvas>()).ToArray();
			mission.enemy = Many("Enemy", 24);
			mission.Civilans = Many("Civilian", 10);
			mission.ObjEffects = Many("Effect", 19);
			mission.DialogTrigg = Many("Trigger", 11);
			mission.EnmiesLoc = Many("EnemyLocation", 20);
			mission.arowLoc = Many("PlayerLocation", 10);
			for (int i = 0; i < mission.DialogTrigg.Length; i++)
			{
				mission.DialogTrigg[i].tag = triggerTags[i % triggerTags.Length];
				mission.DialogTrigg[i].AddComponent<Collider>();
			}
			for (int i = 0; i < mission.EnmiesLoc.Length; i++)
			{
				mission.EnmiesLoc[i].transform.position = new Vector3(i + 1, 0, 0);
			}
			for (int i = 0; i < mission.arowLoc.Length; i++)
			{
				mission.arowLoc[i].transform.position = new Vector3(0, 0, i + 1);
			}
		});
		return mission;
	}

	/// <summary>
	/// The player walks into the mission's active trigger with this tag; false when none is active.
	/// </summary>
	public static bool Enter(LevelManager mission, string tag)
	{
		GameObject trigger = mission.DialogTrigg.FirstOrDefault(t => t.activeSelf && t.tag == tag);
		if (trigger == null)
		{
			return false;
		}
		mission.gameObject.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
		return true;
	}

	/// <summary>
	/// The indices of the flags that are on, e.g. "0 2", or "-" for none.
	/// </summary>
	public static string On(IEnumerable<bool> flags)
	{
		string on = string.Join(" ", flags.Select((flag, i) => flag ? i.ToString() : null).Where(i => i != null));
		return on == string.Empty ? "-" : on;
	}

	public static string Active(GameObject[] objects) => On(objects.Select(o => o.activeSelf));
	public static string Enabled(Behaviour[] behaviours) => On(behaviours.Select(b => b.enabled));

	static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	static GameObject[] Many(string name, int count) => Enumerable.Range(0, count).Select(i => new GameObject(name + " " + i)).ToArray();
}
