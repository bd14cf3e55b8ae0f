/*
 * Draws an immediate-mode menu whose `page` field switches between the main buttons (0), a saved
 * level list (1) and credits (2). Awake copies UniSaveCode into the static unisc, which
 * LevelManager.Start reads and page 1 uses as the prefix of its PlayerPrefs key. On page 0, which
 * buttons appear depends on EnableSaves, EnableLevelChoice and EnableCredits, and each shown
 * button takes the next slot 75 pixels below the previous one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{	
	public GUISkin guiSkin;
	//type save code below, e.g. UniSave_CityAdventure
	public string UniSaveCode = "APK3D_1";
	//if true - you can load last saved level
	public bool EnableSaves = false;
	//if true - you can choose level to play
	public bool EnableLevelChoice = false;
	//if true - player can click "Credits" and will be brought to special page. From there player can go back or exit
	public bool EnableCredits = false;
	public string Credits;
	//if Credits consist of several lines and EnableLines = true, simbol "$" works as "go to new line"
	public bool EnableLines = false;
	
	/// <summary>
	/// Current page: 0 main, 1 level choice, 2 credits. Return buttons set it back to 0.
	/// </summary>
	private int page = 0;
	private Vector2 scrollPosition = Vector2.zero;
	public static string unisc;
	
	/// <summary>
	/// Awake runs before any OnGUI, so unisc is set before page 1 builds its key.
	/// </summary>
	void Awake()
	{
		unisc = UniSaveCode;
	}
	
	/// <summary>
	/// OnGUI can run several times per frame for layout and input events, and GUI.Button returns
	/// true only on the event of the click itself.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = guiSkin;
		GUI.Label(new Rect(Screen.width/2 - 130, Screen.height/4 - 100, 400, 100), "Main Menu", "MainMenu");
		if (page == 0)
		{
			// Loads the scene at the next build index after the current one.
			if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f - 30, Screen.width/3, 100), "Play", "MButton"))
			{
				Application.LoadLevel(Application.loadedLevel+1);
			}
			// Slot offsets from Screen.height/2.5 are -30, 45, 120, 195 and 270. For example, with
			// saves and credits on but level choice off, Load sits at 45, Credits at 120 and Exit
			// at 195.
			if (EnableSaves)
			{
				if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 45, Screen.width/3, 100), "Load", "MButton"))
				{
					// Loads the scene name stored under UniSaveCode, or "Level 1" if nothing is
					// stored.
					Application.LoadLevel(PlayerPrefs.GetString(UniSaveCode, "Level 1"));
				}
				if (EnableLevelChoice)
				{
					if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 120, Screen.width/3, 100), "Choose Level", "MButton"))
					{
						page = 1;
					}
					if (EnableCredits)
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 195, Screen.width/3, 100), "Credits", "MButton"))
						{
							page = 2;
						}
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 270, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
					else
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 195, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
				}
				else
				{
					if (EnableCredits)
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 120, Screen.width/3, 100), "Credits", "MButton"))
						{
							page = 2;
						}
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 195, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
					else
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 120, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
				}
			}
			else
			{
				if (EnableLevelChoice)
				{
					if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 45, Screen.width/3, 100), "Choose Level", "MButton"))
					{
						page = 1;
					}
					if (EnableCredits)
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 120, Screen.width/3, 100), "Credits", "MButton"))
						{
							page = 2;
						}
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 195, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
					else
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 120, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
				}
				else
				{
					if (EnableCredits)
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 45, Screen.width/3, 100), "Credits", "MButton"))
						{
							page = 2;
						}
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 120, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
					else
					{
						if (GUI.Button(new Rect(Screen.width/3, Screen.height/2.5f + 45, Screen.width/3, 100), "Exit", "MButton"))
						{
							Application.Quit();
						}
					}
				}
			}
		}		
		else if (page == 1)
		{
			GUILayout.BeginArea(new Rect(Screen.width/3, Screen.height/2.5f - 30, Screen.width/3, Screen.height/2));
			scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.height/2 - 100));
			// The list is a ';'-separated string of scene names. Empty pieces are skipped, so
			// "Level 1;Level 2;" gives two buttons.
			string levels = PlayerPrefs.GetString(unisc + "_lvls", string.Empty);
			if (levels.Length > 0)
			{
				string[] listOfLevels = levels.Split(';');
				foreach (string s in listOfLevels)
				{
					if (s != string.Empty)
					{
						if (GUILayout.Button(s, "MButton"))
						{
							Application.LoadLevel(s);
						}
					}
				}
			}
			GUILayout.EndScrollView();
			if (GUILayout.Button("Return", "MButton"))
			{
				page = 0;
			}
			GUILayout.EndArea();
		}
		else if (page == 2)
		{
			GUILayout.BeginArea(new Rect(Screen.width/3, Screen.height/2.5f - 30, Screen.width/3, Screen.height/2));
			if (EnableLines)
			{
				// Each '$' becomes a line break, with one more line break added at the end. For
				// example, "A$B" shows as "A\nB\n".
				string[] split = Credits.Split('$');
				string newCredits = string.Empty;
				foreach (string s in split)
				{
					newCredits += s + "\n";
				}
				GUILayout.TextArea(newCredits);
			}
			else
			{
				GUILayout.TextArea(Credits);
			}
			if (GUILayout.Button("Return", "MButton"))
			{
				page = 0;
			}
			GUILayout.EndArea();
		}
	}
}
