/*
 * Runs one sniper level scene. Start reads the level number from the scene name, finds and sizes
 * the GUI pieces, freezes time and shows the task briefing. Update checks each left click against
 * the buttons' screen rects to start, pause or resume, retry, go on or go home. It also watches
 * the static TargetFinished counter, and once that reaches LevelTarget it calls FinishLevel after
 * 4 seconds, which saves money and unlocked levels in PlayerPrefs. Failure methods, reached
 * through SendMessage such as from Hit_Bomb, hide the HUD and show the fail screen after half a
 * second. LevelCompleted and LevelFailed block each other, so only the first outcome counts.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	
	public GUITexture Task ,Restart,ShootBtn,PauseBtn,ZoomBG, StartGame,TargetPic,MCNext,MFRetry
	,LevelCompledScreen,LevelFailedScreen;
	public GUITexture MGamesFinal,HomeFinal, UpgradeFinal;
	public GameObject ZoomSlider,zoomparent;
	public int LevelTarget;
	/// <summary>
	/// Static, so it keeps its value across scene loads; Start sets it back to 0 for each level.
	/// </summary>
	public static int TargetFinished;
	public bool LevelCompleted,LevelFailed;
	public GUIText TaskTitle,TaskText;
	public GUIText MFMsg;
	public GUIText Money,Bonus,TotalReward;
	public GameObject Player;
	public GameObject PauseScreen;
	
	public bool FirstShoot;
	public bool FinalTarget;	
	
	public AS_ActionCamera ActionCam;
	
	int CurrentLevel;
	
	public int[] LevelReward;
	
	/// <summary>
	/// Design resolution that GuiTextureSizer scales every texture from.
	/// </summary>
	float buildTexPageWidth = 1280f;
	float buildTexPageHeight = 800f;
	public int HeadshotBonus;
	
	/// <summary>
	/// The zoom slider's raised y, written by each HideHud.
	/// </summary>
	public float SliderYPosition;
	
	/// <summary>
	/// Slider position saved by HideHud and put back by ShowHud.
	/// </summary>
	Vector3 pos;
	// Use this for initialization
	void Start ()
	{
	
		//play sound;
		AudioSource.PlayClipAtPoint(Resources.Load("B4PLAY") as AudioClip,GameObject.Find("Player").transform.position);
		// Indexed by CurrentLevel-1, so Level1 pays 4000 and Level11 pays 30000.
		LevelReward=new int[11] {4000,5000,8000,12000,15000,18000,20000,22000,25000,28000,30000};  
		
		// Scene names must be "Level" plus a number: "Level7" gives 7 and "Level10" gives 10. Any
		// other name throws when parsed.
		CurrentLevel = int.Parse(Application.loadedLevelName.Substring(5));
		
		
		Debug.Log("Cur level"+CurrentLevel);
		FinalTarget=false;
		
		ActionCam=GameObject.Find("AS_ActionCamera").GetComponent<AS_ActionCamera>();
		
		LevelFailed=false;
		LevelCompleted=false;
		TargetFinished=0;
		HeadshotBonus=0;
		FirstShoot=false;
		
		StartGame=GameObject.Find("StartGame").GetComponent<GUITexture>();
		TargetPic=GameObject.Find("TargetPic").GetComponent<GUITexture>();
		Task =GameObject.Find("TaskBG").GetComponent<GUITexture>();
		MGamesFinal =GameObject.Find("mGamesFinal").GetComponent<GUITexture>();
		HomeFinal =GameObject.Find("HomeFinal").GetComponent<GUITexture>();
		UpgradeFinal =GameObject.Find("UpgradeFinal").GetComponent<GUITexture>();
		MCNext=GameObject.Find("MC-Next").GetComponent<GUITexture>();
		MFRetry=GameObject.Find("MF-Retry").GetComponent<GUITexture>();
		PauseScreen=GameObject.Find("PauseScreen").gameObject;
		ShootBtn =GameObject.Find("Shoot").GetComponent<GUITexture>();
		PauseBtn =GameObject.Find("PauseBtn").GetComponent<GUITexture>();
		ZoomBG =GameObject.Find("ZoomBG").GetComponent<GUITexture>();
		ZoomSlider=GameObject.Find("ZoomSlider").gameObject;
		PauseScreen=GameObject.Find("PauseScreen").gameObject;

		
		zoomparent =GameObject.Find("zoomsliderParent").gameObject;
		TaskTitle=GameObject.Find("TaskTitle").GetComponent<GUIText>();
		TaskText=GameObject.Find("TaskText").GetComponent<GUIText>();
		MFMsg=GameObject.Find("MFMsg").GetComponent<GUIText>();
		
		Money=GameObject.Find("RewardMoney").GetComponent<GUIText>();
		Bonus=GameObject.Find("RewardBonus").GetComponent<GUIText>();
		TotalReward=GameObject.Find("TotalBonus").GetComponent<GUIText>();
		
		GuiTextureSizer(Task,buildTexPageWidth,buildTexPageHeight);
		GuiTextureSizer(StartGame,510,110);
		GuiTextureSizer(TargetPic,332,353);
		GuiTextureSizer(PauseBtn,50,50);
		
		// LevelCompledScreen and LevelFailedScreen are not looked up with Find, so they use the
		// values set on the component.
		GuiTextureSizer(LevelCompledScreen,buildTexPageWidth,buildTexPageHeight);
		GuiTextureSizer(MCNext,510,108);
		GuiTextureSizer(LevelFailedScreen,buildTexPageWidth,buildTexPageHeight);
		GuiTextureSizer(MFRetry,510,108);
		GuiTextureSizer(MGamesFinal,422,108);
		GuiTextureSizer(HomeFinal,422,108);
		GuiTextureSizer(UpgradeFinal,422,108);
		
		// Font sizes follow screen width: at 1280 pixels wide, 0.025 gives 32.
		TaskText.fontSize=Mathf.RoundToInt(Screen.width*0.025f);
		TaskTitle.fontSize=Mathf.RoundToInt(Screen.width*0.032f);
		TaskTitle.fontSize=Mathf.RoundToInt(Screen.width*0.032f);
		MFMsg.fontSize=Mathf.RoundToInt(Screen.width*0.025f);
		Money.fontSize=Mathf.RoundToInt(Screen.width*0.03f);
		Bonus.fontSize=Mathf.RoundToInt(Screen.width*0.03f);
		TotalReward.fontSize=Mathf.RoundToInt(Screen.width*0.032f);
		
		MFMsg.gameObject.SetActive(false);
		Money.gameObject.SetActive(false);
		Bonus.gameObject.SetActive(false);
		TotalReward.gameObject.SetActive(false);
		MGamesFinal.gameObject.SetActive(false);
		HomeFinal.gameObject.SetActive(false);
		UpgradeFinal.gameObject.SetActive(false);		
		
		// Time stays frozen during the briefing until ShowHud sets it back to 1.
		Time.timeScale = 0;
		
		HidePauseScreen();
		LevelCompledScreen.gameObject.SetActive(false);
		LevelFailedScreen.gameObject.SetActive(false);
		MFRetry.gameObject.SetActive(false);
		MCNext.gameObject.SetActive(false);

		
		AssignTask();
		HideHud();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Every button is tested on the same click, in this order, so overlapping rects can fire
		// more than one.
		if(Input.GetMouseButtonDown(0))
		{
			if(StartGame.GetScreenRect().Contains(Input.mousePosition)&&StartGame.gameObject.activeInHierarchy)
			{
				RemoveTask();
				ShowHud();
			}
			if(MCNext.GetScreenRect().Contains(Input.mousePosition)&&MCNext.gameObject.activeInHierarchy)
			{
				// Next, Retry and Home act only while time runs at normal speed, which is what the
				// level end sets.
				if(Time.timeScale==1)
				{
					   GameConfigs.mee.ShowAd();
				ActionCam.ClearTarget();
					ActionCam.SlowmotionNow(1,0);
					Application.LoadLevel("UpgradeWeapon");
				}
			}	
			if(MGamesFinal.GetScreenRect().Contains(Input.mousePosition)&&MGamesFinal.gameObject.active)
			{
				
				GameConfigs.mee.ShowMoreGames();
				Debug.Log("More Gmaes");
			}
			
			if(MFRetry.GetScreenRect().Contains(Input.mousePosition)&&MFRetry.gameObject.activeInHierarchy)
			{
				if(Time.timeScale==1)
				{
					     GameConfigs.mee.ShowAd();
				ActionCam.ClearTarget();
					ActionCam.SlowmotionNow(1,0);
					// Reloads the current scene to retry the level.
					Application.LoadLevel (Application.loadedLevelName);
				}
			}
			
			if(HomeFinal.GetScreenRect().Contains(Input.mousePosition)&&HomeFinal.gameObject.activeInHierarchy)
			{
				if(Time.timeScale==1)
				{
					GameConfigs.mee.ShowUnityAd();
				ActionCam.ClearTarget();
					ActionCam.SlowmotionNow(1,0);
					Application.LoadLevel ("Menu");
				}
			}
			
			
			if(PauseBtn.GetScreenRect().Contains(Input.mousePosition)&&PauseBtn.gameObject.activeInHierarchy)
			{
				// Pausing is refused while time is already stopped or the action camera is busy.
				if(Time.timeScale>0 && !ActionCam.InAction)
				{
					GameConfigs.mee.ShowAd();
					Time.timeScale = 0;
					HideHud();
					ShowPauseScreen();
				}
			}
			// A tap on the shown pause screen resumes. Else-if, so the same tap can't pause again.
			else if(PauseScreen.activeInHierarchy&&PauseScreen.GetComponent<GUITexture>().GetScreenRect().Contains(Input.mousePosition))
			{
				HidePauseScreen();
				ShowHud();
			}
			
			
			// Unlike Next, this goes to the upgrade scene with no time check and no camera reset.
			if(UpgradeFinal.GetScreenRect().Contains(Input.mousePosition)&&UpgradeFinal.gameObject.active)
			{
				GameConfigs.mee.ShowAd();
				Application.LoadLevel ("UpgradeWeapon");
			}
		}
		// One target left sets FinalTarget; with LevelTarget 3 this happens after the second kill.
		// Nothing here sets it back to false.
		if(TargetFinished==LevelTarget-1)
		{
			FinalTarget=true;
		}
		// Time is set to 1 first because Invoke delays use scaled time and would never run while
		// frozen. A LevelTarget of 0 completes on the first frame.
		if(TargetFinished>=LevelTarget &&!LevelFailed && !LevelCompleted)
		{
			Time.timeScale=1;
			LevelCompleted=true;
			HideHud();
			Invoke("FinishLevel",4f);
		}		
	
	}
	
	/// <summary>
	/// Raises the zoom slider by 50 and saves where it was. ShowHud restores that saved spot, so
	/// two HideHud calls in a row leave the slider 50 higher after ShowHud.
	/// </summary>
	void HideHud()
	{
		ShootBtn.enabled=false;
		
		
		pos=ZoomSlider.GetComponent<GUITexture>().gameObject.transform.position;
		ZoomSlider.GetComponent<GUITexture>().gameObject.transform.position=new Vector3(pos.x,pos.y+50,pos.z);
		SliderYPosition=ZoomSlider.gameObject.transform.position.y;
		ZoomBG.gameObject.SetActive(false);
		PauseBtn.gameObject.SetActive(false);
		Hide(Player,false);
	}
	
	void HidePauseScreen()
	{
		PauseScreen.gameObject.SetActive(false);
	}
	void ShowPauseScreen()
	{
		PauseScreen.gameObject.SetActive(true);
	}
	/// <summary>
	/// Also unfreezes time, which is how both starting and resuming get the game running.
	/// </summary>
	void ShowHud()
	{
		Time.timeScale = 1;
		ShootBtn.enabled=true;
		PauseBtn.gameObject.SetActive(true);
		
		ZoomSlider.GetComponent<GUITexture>().gameObject.transform.position=new Vector3(pos.x,pos.y,pos.z);
		ZoomBG.gameObject.SetActive(true);
		
		Hide(Player,true);
	}
	
	void RemoveTask()
	{
		TaskText.text=string.Empty;
		TaskTitle.text=string.Empty;
		Task.gameObject.SetActive(false);
		StartGame.gameObject.SetActive(false);
		TargetPic.gameObject.SetActive(false);
		
		
	}
	/// <summary>
	/// Sets totals and reward texts, then shows the completion screen and its buttons.
	/// </summary>
	public void FinishLevel()
	{
		AudioSource.PlayClipAtPoint(Resources.Load("LFinish") as AudioClip,GameObject.Find("AS_ActionCamera").transform.position);
		if(CurrentLevel<7)
		{
			// Counts clears of levels 1 to 6 only.
			PlayerPrefs.SetInt("PDummyCounter",PlayerPrefs.GetInt("PDummyCounter")+1);
		}
		LevelCompleted=true;
 
		// Unlocks only from the highest unlocked level, and never beyond 11. Level1 is unlocked from the start.
		int unlockedBefore=PlayerPrefs.GetInt("UnlockedLevels",1);
		if(CurrentLevel==unlockedBefore&&CurrentLevel<11)
		{
			PlayerPrefs.SetInt("UnlockedLevels",CurrentLevel+1);

		}
		
		// A replay of a level passed before pays half.
		if(unlockedBefore>CurrentLevel)
		{
			// Halved after adding: a level 2 reward of 5000 with a bonus of 300 adds 2650. It
			// shows 2500 and 150, both rounded down by integer division.
			PlayerPrefs.SetInt("TotalMoney",PlayerPrefs.GetInt("TotalMoney")+(LevelReward[CurrentLevel-1]+HeadshotBonus)/2);
			
			Money.text="Money      : "+LevelReward[CurrentLevel-1]/2;
			Bonus.text="HeadShot : "+HeadshotBonus/2;
			TotalReward.text="Total Reward: "+(LevelReward[CurrentLevel-1]+HeadshotBonus)/2;
		}
		else
		{
			
			// First clear pays the full level reward plus the headshot bonus.
			PlayerPrefs.SetInt("TotalMoney",PlayerPrefs.GetInt("TotalMoney")+LevelReward[CurrentLevel-1]+HeadshotBonus);
			
				
			Money.text="Money      : "+LevelReward[CurrentLevel-1];
			Bonus.text="HeadShot : "+HeadshotBonus;
			TotalReward.text="Total Reward: "+(LevelReward[CurrentLevel-1]+HeadshotBonus);
		
		}
		
		Debug.Log("TotalMoney"+PlayerPrefs.GetInt("TotalMoney"));
		Money.gameObject.SetActive(true);
		Bonus.gameObject.SetActive(true);
		TotalReward.gameObject.SetActive(true);
		
		
		LevelCompledScreen.gameObject.SetActive(true);
		MCNext.gameObject.SetActive(true);
		MGamesFinal.gameObject.SetActive(true);
		HomeFinal.gameObject.SetActive(true);
		UpgradeFinal.gameObject.SetActive(true);
		
	}
	
	/// <summary>
	/// Each failure method does nothing once the level has ended, so a later hit can't change the
	/// message.
	/// </summary>
	public void KilledInnocent()
	{
		if(!LevelCompleted && !LevelFailed)
		{
			MFMsg.text="You Killed  an innocent\nTake closer look";
			LevelFailed=true;
			HideHud();
			Invoke("YouFailed",0.5f);
		}
	}
	public void TargetRanAway()
	{
		if(!LevelCompleted && !LevelFailed)
		{
			MFMsg.text="Be Fast \n Target Ran away";
			LevelFailed=true;
			HideHud();
			Invoke("YouFailed",0.5f);
		}
	}
	public void HitHeadOnly()
	{
		if(!LevelCompleted && !LevelFailed)
		{
			MFMsg.text="Hit Head Only";
			LevelFailed=true;
			HideHud();
			Invoke("YouFailed",0.5f);
		}
	}
	public void HitHimBefore()
	{
		if(!LevelCompleted && !LevelFailed)
		{
			MFMsg.text="Hit him before he exploded";
			LevelFailed=true;
			HideHud();
			Invoke("YouFailed",0.5f);
		}
	}
	public void TheyCantLookBack()
	{
		if(!LevelCompleted && !LevelFailed)
		{
			// On levels other than 9 and 10, MFMsg keeps the text it had before.
			if(CurrentLevel==10)
			{
				MFMsg.text="People can't  Look Back";
			}
			if(CurrentLevel==9)
			{
				MFMsg.text="Kill him before he find you";
			}
			LevelFailed=true;
			HideHud();
			Invoke("YouFailed",0.5f);
		}
	}
	/// <summary>
	/// Plays the fail sound and shows the fail screen, message and buttons. Time is left as it is.
	/// </summary>
	void YouFailed()
	{
		AudioSource.PlayClipAtPoint(Resources.Load("LFail") as AudioClip,GameObject.Find("AS_ActionCamera").transform.position);
		LevelFailedScreen.gameObject.SetActive(true);
		MFMsg.gameObject.SetActive(true);
		MFRetry.gameObject.SetActive(true);
		MGamesFinal.gameObject.SetActive(true);
		HomeFinal.gameObject.SetActive(true);
		UpgradeFinal.gameObject.SetActive(true);

	}
	/// <summary>
	/// Matches the exact scene name; a name not listed leaves the task texts as they are.
	/// </summary>
	void AssignTask()
	{
		
		if(Application.loadedLevelName=="Level1")
		{
			TaskTitle.text="FIRST SHOOT";
			TaskText.text="Shoot the guy  wearing\nYELLOW SHIRT";
		}
		if(Application.loadedLevelName=="Level2")
		{
			TaskTitle.text="MOST WANTED";
			TaskText.text="Shoot the guy  wearing\nRED CAP";
		}
		if(Application.loadedLevelName=="Level3")
		{
			TaskTitle.text="MOST WANTED";
			TaskText.text="KILL HIM!";
		}
		if(Application.loadedLevelName=="Level4")
		{
			TaskTitle.text="MEETING POINT";
			TaskText.text="Eliminate Both of them!";
		}
		if(Application.loadedLevelName=="Level5")
		{
			TaskTitle.text="SHARP SHOOTER";
			TaskText.text="Kill the terrorist hiding \nin the Building";
		}
		if(Application.loadedLevelName=="Level6")
		{
			TaskTitle.text="AIM&SHOOT";
			TaskText.text="Shoot to kill all (3) terrorist,\n no mercy!";
		}
		if(Application.loadedLevelName=="Level7")
		{
			TaskTitle.text="CATCH THE CRIMINAL";
			TaskText.text="Shoot the driver before he vanishes";
		}
		if(Application.loadedLevelName=="Level8")
		{
			TaskTitle.text="HUMAN BOMB SQUAD";
			TaskText.text="Eliminate those human bomb squads ";
		}
		if(Application.loadedLevelName=="Level9")
		{
			TaskTitle.text="HIGH ALERT";
			TaskText.text="Aim to kill the guy on terrace ";
		}

		if(Application.loadedLevelName=="Level10")
		{
			TaskTitle.text="TOP SNIPERS";
			TaskText.text="kill all the gun men";
		}
		if(Application.loadedLevelName=="Level11")
		{
			TaskTitle.text="STOP THEM OR LOSE";
			TaskText.text="Don't let them escape";
		}
		
		
		
	}
	/// <summary>
	/// Turns every Renderer on or off, on the object itself and on all of its children. The
	/// parameter hides the component's own gameObject property.
	/// </summary>
	void Hide(GameObject gameObject,bool show)
	{
		Renderer[] childRenderers = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in childRenderers)
		{
			renderer.enabled=show;
		}
	}
	void GuiTextureSizer(GUITexture guiTexture, float textureWidth, float textureHeight)
	{
		// Scales from the 1280x800 design. On a 1920x1080 screen, 510x110 becomes 765 by 148.5,
		// with the inset starting at the transform's anchor.
		guiTexture.pixelInset = new Rect(0f, 0f, Screen.width * (textureWidth/buildTexPageWidth),Screen.height * (textureHeight/buildTexPageHeight));
 
	}
}
