/*
 * Runs one timed mission. Start reads MadLevelManager.MadLevel.arguments ("M1" to "M10") to pick
 * which enemies, civilians and dialog triggers to switch on, where to place them and the player,
 * the time limit and the target count. Update counts timeRemaining down, redraws the health bar
 * and score texts, and ends the mission only once: zero targets wins with a time bonus, while
 * health at or below zero or time running out loses. Other code lowers the counters through
 * UpdateTarget, Updatehealth and UpdateScr. Touching tagged trigger objects plays short
 * dialog-and-effect coroutines. The running score is loaded from and saved to PlayerPrefs
 * "TotalScore".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set true when a win or loss sequence starts. Every ending branch in Update requires it to be
	/// false, so only one ending can start per mission.
	/// </summary>
	public bool isBusy = false;

	public Text scoretext;
	public Text Levelscore;
	public Text LevelscorePause;
	public Text Totalscoretext;
	public Text prevscoretext;
	public static int score = 0;
	public Alignment scoreAlignment;
	public bool EnableScoreText = false;
	public float rightOffset;
	public float bottomOffset;
	public bool EnableBonuses = false;
	public static int bonuses = 0;
	
	public bool EnableBonusesPicture = false;
	public Texture2D BonusesPicture;
	public string BonusesName = "Coins";
	public Alignment bonusesAlignment;
	
	public bool EnableTransferToNextLevelByScore = false;
	public int NecessaryScore;
	public bool ShowNecessaryScore = false;
	public bool DeleteScoreAfterLevel = false;
	
	public bool EnableTransferToNextLevelByBonuses = false;
	public int NecessaryAmountOfBonuses;
	public bool ShowNecessaryAmountOfBonuses = false;
	public bool DeleteBonusesAfterLevel = false;
	private bool completed = false;
	
	public bool EnableLives = true;
	public int StartAmountOfLives = 3;
	public static int lives = 3;	
	public bool IncludeZeroLife = false;
	public bool EachLevelTheSameAmountOfLives = false;
	public bool ShowAmountOfLives;
	public Alignment LivesAlignment;
	
	public bool EnableLifePicture = false;
	public Texture2D LifePicture;

	public Text timetext;
    /// <summary>
    /// Seconds left. Start sets it per mission, Update lowers it by Time.deltaTime, and its value
    /// at the moment of winning picks the bonus tier.
    /// </summary>
    private float timeRemaining;
	public float totalTime;
	public GameObject[] EnmiesLoc;
	float timeConsumed;
	public float slowtimeallowed;
	
	public bool EnableHealthPictures = false;
	public Texture2D HealthPicture;
	public Vector2 HealthPictureSize;
	
	public AudioClip CollectingBonusSound;
	
	public bool EnableGameObjectInActiveCheckPoint = false;
	public string GameObjectName;
	public GameObject[] enemy;
	
	public string MenuScene;
	public string[] LevelScenes;
	public string GameOverScene;

	public int scorePoints = 0;
	public int prevScore = 0;
	public int levelScore = 0;
	/// <summary>
	/// Health read by the death check in Update. Start sets it from PlayerStartHealth, and reaching
	/// zero or below starts the loss sequence.
	/// </summary>
	public static int playerH;
	public static int playerMH;
	public int PlayerStartHealth = 100;
	public int PlayerMaxHealth = 100;

    public static Transform last_CP;
	
	public static bool enableGOinCP = false;
	public static string GOinCPName;
    string LevelName = string.Empty;

	public GameObject OurPlayer;
	public static string main_menu;
	public GameObject [] arowLoc;
	
	/// <summary>
	/// Targets still to clear. Start sets it per mission and UpdateTarget lowers it. Only an exact
	/// value of 0 counts as a win in Update.
	/// </summary>
	private int targets;
	public int totaltargets;

	
	/// <summary>
	/// Feeds the fuel scrollbar as PlayerHealth / 100, so a value of 100 fills the bar.
	/// </summary>
	public float PlayerHealth;
	public GameObject blodParticles;
	public GameObject BloodParticle;
	public GameObject bones;
	public GameObject bonesbackground;
	public Camera Cam1, Cam2;
	public Transform target;
	public Canvas[] Canvases;
	public Canvas[] Dialogcanvases;
	public GameObject[] ObjEffects;
	public GameObject[] Civilans;
	Rect scoreR, bonusesR, livesR;
	public Scrollbar fuel;
	public GameObject[] DialogTrigg;
	string scoreT;
	
	bool onceLoad = false;
	public float timebomb = 10.0f;
	public static string unisc;
	/// <summary>
	/// Points earned in this level only. It is reset in Start and shown in Levelscore, while
	/// prevScore carries the saved total.
	/// </summary>
	public int z = 0;
	
	void Awake()
	{
	}
	
	/// <summary>
	/// Nothing clamps the result. For example, M4 starts at 3, and three calls with 1 bring it to
	/// 0, which lets Update complete the mission.
	/// </summary>
	public void UpdateTarget(int targt)
	{
		targets = targets - targt;
	}
	
	/// <summary>
	/// Lowers PlayerHealth and resizes the bar. For example, 100 - 25 gives a size of 0.75. The
	/// death check in Update reads playerH, not this field.
	/// </summary>
	public void Updatehealth(float helth)
	{
		PlayerHealth = PlayerHealth - helth;
		fuel.size = PlayerHealth / 100;
		
	}
	
	/// <summary>
	/// The loops first switch off fixed counts of objects (24 enemies, 6 canvases, 10 dialog
	/// canvases, 10 civilians, 19 effects, 11 triggers), so each array needs at least that many
	/// entries or Start throws. The mission block then switches on only its own subset.
	/// </summary>
	void Start()
	{
		z=0;
		fuel.size = PlayerHealth;
		SetHealth();
		Cam1.enabled = true;
		Cam2.enabled = false;
		Setscore();
		Setscore2();
		unisc = MainMenu.unisc;
		playerH = PlayerStartHealth;
		playerMH = PlayerMaxHealth;
		lives = StartAmountOfLives;
		// GetInt returns 0 when the key was never saved, so a first run starts the total at 0.
		prevScore = PlayerPrefs.GetInt("TotalScore");
		SetTimerText();
		for (int i = 0; i < 24; i++)
		{
			enemy[i].SetActive(false);
		}
		for (int i = 0; i < 6; i++)
		{
			Canvases[i].enabled = false;
		}
		for (int i = 0; i < 10; i++)
		{
			Dialogcanvases[i].enabled = false;
		}
		for (int i = 0; i < 10; i++)
		{
			Civilans[i].SetActive(false);
		}
		for (int i = 0; i < 19; i++)
		{
			ObjEffects[i].SetActive(false);
		}
		for (int i = 0; i < 11; i++)
		{
			DialogTrigg[i].SetActive(false);
		}
		
		// Canvases index use: 3 is shown at start, 1 by the loss sequence, 2 by the win sequence,
		// 4 by the score popup and 5 by the time warning.
		Canvases[3].enabled = true;
		// If no mission string matches, timeRemaining and targets stay 0. On the first Update the
		// last win branch then fires with no bonus, so the level completes at once.
		if (MadLevelManager.MadLevel.arguments == "M1")
		{
			enemy[0].SetActive(true);
			enemy[1].SetActive(true);
			enemy[2].SetActive(true);
			Civilans[0].SetActive(true);
			Civilans[1].SetActive(true);
			Civilans[2].SetActive(true);
			DialogTrigg[0].SetActive(true);
			// Enemies are moved onto marker objects in EnmiesLoc. For missions that don't move an
			// enemy, it keeps its scene position.
			enemy[0].transform.position = EnmiesLoc[0].transform.position;
			enemy[1].transform.position = EnmiesLoc[1].transform.position;
			enemy[2].transform.position = EnmiesLoc[2].transform.position;
			timeRemaining = 75;	
			targets = 3;
		}
		
		if (MadLevelManager.MadLevel.arguments == "M2")
		{
			enemy[1].SetActive(true);
			enemy[3].SetActive(true);
			enemy[1].transform.position = EnmiesLoc[3].transform.position;
			enemy[3].transform.position = EnmiesLoc[4].transform.position;
			timeRemaining = 75;	
			targets = 2;
			OurPlayer.transform.position = arowLoc[1].transform.position;
			DialogTrigg[1].SetActive(true);
		}
		
		if (MadLevelManager.MadLevel.arguments == "M3")
		{
			timeRemaining = 75;
			enemy[0].SetActive(true);
			enemy[4].SetActive(true);
			enemy[4].transform.position = EnmiesLoc[5].transform.position;
			enemy[0].transform.position = EnmiesLoc[6].transform.position;
			OurPlayer.transform.position = arowLoc[2].transform.position;
			Civilans[4].SetActive(true);
			Civilans[3].SetActive(true);
			targets = 2;
			DialogTrigg[2].SetActive(true);
		}
		
		if (MadLevelManager.MadLevel.arguments == "M4")
		{
			timeRemaining = 90;
			enemy[2].SetActive(true);
			enemy[1].SetActive(true);
			enemy[5].SetActive(true);
			enemy[1].transform.position = EnmiesLoc[7].transform.position;
			enemy[5].transform.position = EnmiesLoc[8].transform.position;
			enemy[2].transform.position = EnmiesLoc[9].transform.position;
			OurPlayer.transform.position = arowLoc[3].transform.position;
			Civilans[5].SetActive(true);
			targets = 3;
			DialogTrigg[3].SetActive(true);
			DialogTrigg[4].SetActive(true);
			DialogTrigg[5].SetActive(true);
		}
		
		if (MadLevelManager.MadLevel.arguments == "M5")
		{
			timeRemaining = 90;
			targets = 4;
			OurPlayer.transform.position = arowLoc[4].transform.position;
			enemy[1].SetActive(true);
			enemy[10].SetActive(true);
			enemy[9].SetActive(true);
			enemy[0].SetActive(true);
			Civilans[6].SetActive(true);
			Civilans[7].SetActive(true);
			DialogTrigg[6].SetActive(true);
			DialogTrigg[7].SetActive(true);
		}	
		
		if (MadLevelManager.MadLevel.arguments == "M6")
		{
			// Update also hides this dialog once timeRemaining drops below 65, which is 5 s after
			// the 70 s start and so before the coroutine's own 7 s wait ends.
			StartCoroutine(YellowHammer());
			OurPlayer.transform.position = arowLoc[5].transform.position;
			timeRemaining = 70;	
			targets = 4;
			enemy[6].SetActive(true);
			enemy[7].SetActive(true);
			enemy[8].SetActive(true);
			enemy[11].SetActive(true);
			enemy[6].transform.position = EnmiesLoc[14].transform.position;
			enemy[7].transform.position = EnmiesLoc[15].transform.position;
			enemy[8].transform.position = EnmiesLoc[16].transform.position;
			enemy[11].transform.position = EnmiesLoc[17].transform.position;
		}
				
		if (MadLevelManager.MadLevel.arguments == "M7")
		{
			timeRemaining = 100;	
			targets = 4;	
			OurPlayer.transform.position = arowLoc[6].transform.position;
			enemy[12].SetActive(true);
			enemy[0].SetActive(true);
			enemy[2].SetActive(true);
			enemy[0].transform.position = EnmiesLoc[19].transform.position;
			enemy[23].SetActive(true);
			Civilans[9].SetActive(true);
			Civilans[8].SetActive(true);
			DialogTrigg[8].SetActive(true);
			DialogTrigg[9].SetActive(true);
			DialogTrigg[10].SetActive(true);		
		}
		
		if (MadLevelManager.MadLevel.arguments == "M8")
		{
			// Update hides Dialogcanvases[8] below 175 s, 5 s into the 180 s limit, ahead of
			// lvl89's 7 s wait.
			StartCoroutine(lvl89());	
			timeRemaining = 180;
			targets = 5;
			OurPlayer.transform.position = arowLoc[7].transform.position;
			enemy[13].SetActive(true);
			enemy[14].SetActive(true);
			enemy[15].SetActive(true);
			enemy[16].SetActive(true);
			enemy[17].SetActive(true);
		}
		
		if (MadLevelManager.MadLevel.arguments == "M9")
		{
			timeRemaining = 180;
			targets = 5;	
			StartCoroutine(lvl89());	
			OurPlayer.transform.position = arowLoc[8].transform.position;
			enemy[18].SetActive(true);
			enemy[19].SetActive(true);
			enemy[20].SetActive(true);
			enemy[21].SetActive(true);
			enemy[22].SetActive(true);
			
		}
		
		if (MadLevelManager.MadLevel.arguments == "M10")
		{
			// Update hides Dialogcanvases[9] below 115 s, 5 s into the 120 s limit.
			StartCoroutine(Last());
			enemy[11].SetActive(true);
			enemy[6].SetActive(true);
			enemy[13].SetActive(true);
			enemy[18].SetActive(true);
			enemy[9].SetActive(true);
			enemy[22].SetActive(true);
			enemy[20].SetActive(true);
			enemy[4].SetActive(true);
			enemy[15].SetActive(true);
			timeRemaining = 120;	
			targets = 9;	
			OurPlayer.transform.position = arowLoc[9].transform.position;
			
		}
		
		// Snapshots the starting values. totalTime feeds timeConsumed in Update.
		totaltargets = targets;
		totalTime = timeRemaining;
    }
	
	/// <summary>
	/// Each tag deactivates the touched object before starting its coroutine, so one object
	/// triggers its event only once.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{ 
		if(other.gameObject.tag == "PetrolPump")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(PetrolPump());
		}	
		
		if(other.gameObject.tag == "RedCar")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(RedCar());
		}	
		
		if(other.gameObject.tag == "BurningHouse")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(BurningHouse());
		}	
		
		if(other.gameObject.tag == "Truck")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(Truck());
		}	
		
		if(other.gameObject.tag == "Child")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(Child());
		}	
		
		if(other.gameObject.tag == "Civilan")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(Civilan());
		}	
		
		if(other.gameObject.tag == "Farm")
		{
			other.gameObject.SetActive(false);
			StartCoroutine(Farm());
		}	
		
    }
	
	public void SetTimerText()
    {
        timetext.text = timeRemaining.ToString("f0");
    }
	
	/// <summary>
	/// Called every frame from Update, so these three texts always show the running total
	/// prevScore.
	/// </summary>
	public void Setscore()
	{ 
		scoretext.text = prevScore.ToString();
		prevscoretext.text = prevScore.ToString();
		Totalscoretext.text = prevScore.ToString();
    }
	
	public void Setscore2()
	{ 
		LevelscorePause.text = scorePoints.ToString();
    }
	
	public void SetHealth()
	{
		fuel.size = PlayerHealth / 100;
    }
	
	/// <summary>
	/// Saves the running total, prevScore, as TotalScore.
	/// </summary>
	void MarkLevelCompleted()
	{
		MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
		
		PlayerPrefs.SetInt("TotalScore", prevScore);
		completed = true;
	}
	
	/// <summary>
	/// Adds to both the level score and the running total. For example, with prevScore 500 and z 0,
	/// UpdateScr(300) gives z 300, prevScore 800, scorePoints 800 and shows "300". Each call starts
	/// another score popup.
	/// </summary>
	public void UpdateScr(int scr)
	{
		z = z + scr;
		prevScore = prevScore + scr;
		scorePoints = prevScore;
		Levelscore.text = z.ToString();
		StartCoroutine(YouGotScore());
    }
	
	/// <summary>
	/// Loss sequence: switch to Cam2, show Canvases[1] after 3 s, then freeze scaled time 2 s
	/// later. Setting timeScale last lets both scaled-time waits finish.
	/// </summary>
	IEnumerator WaitThreeSeconds(){
		
		Cam1.enabled = false;
		Cam2.enabled = true;
		
        yield return new WaitForSeconds(3f);
		Canvases[1].enabled = true;
		
		yield return new WaitForSeconds(2f);
		Time.timeScale = 0;
		
    }
	
	/// <summary>
	/// Win sequence, same as the loss sequence but with a 2 s wait and Canvases[2].
	/// </summary>
	IEnumerator WaitTwoSeconds(){
		
		Cam1.enabled = false;
		Cam2.enabled = true;
		
        yield return new WaitForSeconds( 2f);
		
		Canvases[2].enabled = true;
		
		yield return new WaitForSeconds(2f);
		Time.timeScale = 0;
		
    }	
	
	/// <summary>
	/// Event coroutines share one pattern: show a dialog canvas, switch on effect objects, and hide
	/// the dialog after 5 s.
	/// </summary>
	IEnumerator PetrolPump()
	{
		Dialogcanvases[0].enabled = true;
		ObjEffects[0].SetActive(true);
		ObjEffects[1].SetActive(true);
		ObjEffects[18].SetActive(true);
		yield return new WaitForSeconds(5);
		Dialogcanvases[0].enabled = false;
	}
	
	IEnumerator RedCar()
	{
		Dialogcanvases[1].enabled = true;
		ObjEffects[2].SetActive(true);	
		yield return new WaitForSeconds(5);
		Dialogcanvases[1].enabled = false;
	}
	
	IEnumerator BurningHouse()
	{
		Dialogcanvases[2].enabled = true;
		ObjEffects[3].SetActive(true);
		ObjEffects[4].SetActive(true);
		ObjEffects[5].SetActive(true);
		yield return new WaitForSeconds(5);
		Dialogcanvases[2].enabled = false;
	}
	
	IEnumerator Truck()
	{
		Dialogcanvases[3].enabled = true;
		ObjEffects[6].SetActive(true);
		ObjEffects[7].SetActive(true);
		ObjEffects[8].SetActive(true);
		yield return new WaitForSeconds(5);
		Dialogcanvases[3].enabled = false;
		
	}
	
	/// <summary>
	/// Here the effect appears only after the dialog closes.
	/// </summary>
	IEnumerator Child()
	{
		Dialogcanvases[4].enabled = true;
		yield return new WaitForSeconds(5);
		Dialogcanvases[4].enabled = false;
		ObjEffects[17].SetActive(true);
		
	}
	
	IEnumerator Civilan()
	{
		Dialogcanvases[6].enabled = true;
		yield return new WaitForSeconds(5);
		Dialogcanvases[6].enabled = false;
		ObjEffects[9].SetActive(true);
		ObjEffects[10].SetActive(true);
		
	}
	
	IEnumerator Farm()
	{
		Dialogcanvases[7].enabled = true;
		ObjEffects[13].SetActive(true);
		ObjEffects[14].SetActive(true);
		ObjEffects[15].SetActive(true);
		ObjEffects[16].SetActive(true);
		yield return new WaitForSeconds(5);
		Dialogcanvases[7].enabled = false;
		
	}
	
	IEnumerator YellowHammer()
	{
		Dialogcanvases[5].enabled = true;		
		ObjEffects[11].SetActive(true);			
		ObjEffects[12].SetActive(true);
		yield return new WaitForSeconds(7);
		Dialogcanvases[5].enabled = false;
		
	}
	IEnumerator lvl89()
	{
		Dialogcanvases[8].enabled = true;
		yield return new WaitForSeconds(7);
		Dialogcanvases[8].enabled = false;
	}
	
	IEnumerator Last()
	{
		Dialogcanvases[9].enabled = true;
		yield return new WaitForSeconds(7);
		Dialogcanvases[9].enabled = false;
	}
	
	/// <summary>
	/// Update starts this on every frame while between 6 and 10 s remain, so copies overlap. The
	/// canvas is hidden by whichever copy finishes first, and later copies can show it again, until
	/// about 3 s after time passes 6 s.
	/// </summary>
	IEnumerator TimeRunningOut(){
		Canvases[5].enabled = true;
        yield return new WaitForSeconds(3);
		Canvases[5].enabled = false;
	}
	
	/// <summary>
	/// Overlapping calls are not tracked, so an earlier copy can hide the canvas while a later
	/// popup is still within its 3 s.
	/// </summary>
	IEnumerator YouGotScore(){
		Canvases[4].enabled = true;
        yield return new WaitForSeconds(3);
		Canvases[4].enabled = false;
    }
	
	/// <summary>
	/// Per frame: refresh the UI, check for death, tick the timer, check for a win, then check for
	/// timeout. The win checks come before the timeout check, so clearing the last target on the
	/// frame time runs out still wins.
	/// </summary>
	void Update()
	{
		
		SetHealth();
		fuel.size = PlayerHealth / 100;
		Setscore();
		Setscore2();
		if (playerH <= 0 && isBusy == false)
		{
			// FindGameObjectWithTag returns null if no object is tagged "Player", and the call
			// then throws.
			GameObject.FindGameObjectWithTag("Player").SendMessage("Die");
			StartCoroutine(WaitThreeSeconds());
			isBusy = true;
		}
		if (timeRemaining > 0)
		{
            timeRemaining -= Time.deltaTime;
            SetTimerText();
		}
			
			// Bonus tiers by time left: above 50 → 300, above 30 → 200, above 10 → 100, otherwise
			// 0. For example, M1 (75 s) cleared with 60 s left earns 300.
			if (timeRemaining > 50 && targets == 0 && isBusy == false)
		{
			UpdateScr(300);
			StartCoroutine(WaitTwoSeconds());
			MarkLevelCompleted();
			isBusy = true;
		}			
		
		else if (timeRemaining <= 50 && timeRemaining > 30 && targets == 0 && isBusy == false)
		{
			UpdateScr(200);
			StartCoroutine(WaitTwoSeconds());
			MarkLevelCompleted();
			isBusy = true;
		}		
		
		else if (timeRemaining <= 30 && timeRemaining > 10 && targets == 0 && isBusy == false)
		{
			UpdateScr(100);
			StartCoroutine(WaitTwoSeconds());
			MarkLevelCompleted();
			isBusy = true;
		}
		
		else if (targets == 0 && isBusy == false)
		{
			StartCoroutine(WaitTwoSeconds());
			MarkLevelCompleted();
			isBusy = true;
		}
		
		if (timebomb > 0)
		{
			timebomb -= Time.deltaTime;
		}
		
		
		// Elapsed mission time. For example, 90 s total with 40 s left gives 50.
		timeConsumed = totalTime - timeRemaining;         
		if (timeRemaining < 10 && timeRemaining > 6)
		{
			StartCoroutine(TimeRunningOut());
		}
		// Once time is up, starts the lose sequence unless the mission is already won or lost.
		if (timeRemaining <= 0 && isBusy == false)
		{
			StartCoroutine(WaitThreeSeconds());
			isBusy = true;
		}
		
		// Hides the opening dialogs on a timer, independent of the coroutines that opened them.
		if(MadLevelManager.MadLevel.arguments == "M6" && timeRemaining < 65)
        {
			Dialogcanvases[5].enabled = false;
        }
		if((MadLevelManager.MadLevel.arguments == "M8" || MadLevelManager.MadLevel.arguments == "M9") && timeRemaining < 175 )
        {
				Dialogcanvases[8].enabled = false;
        }
		if(MadLevelManager.MadLevel.arguments == "M10" && timeRemaining < 115)
        {
				Dialogcanvases[9].enabled = false;
        }
	}	
	
	/// <summary>
	/// Needs an AudioSource on the same GameObject. Each call replaces its clip and restarts
	/// playback.
	/// </summary>
	public void BonusCollected()
	{
		GetComponent<AudioSource>().clip = CollectingBonusSound;
		GetComponent<AudioSource>().Play();
	}
}
