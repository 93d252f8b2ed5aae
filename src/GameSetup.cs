/*
 * Runs the pause, game-over, quit and sound-setting flow and keeps score for the loaded scene,
 * with persistent state in the XML save file. Start reads the sound flags, the mode's best score
 * and the tutorial counters. Cube calls ShowScore and GameOver during play, and WriteScore saves a
 * score that beats the stored best. Several steps also call Java ad methods on the Android
 * activity.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;


using System;


using cn.sharesdk.unity3d;


public class GameSetup : MonoBehaviour 
{
	string xmlFileName;//XML存储的位置

	/// <summary>
	/// The common tip panel appears in every mode scene and the others only in their own mode, each
	/// while its stored counter is above zero.
	/// </summary>
	public dfPanel tipCommonPanel;
	public dfPanel tipMode1Panel;
	public dfPanel tipMode2Panel;
	public dfPanel tipMode3Panel;
	public dfPanel pausePanel,gameOverPanel,setupPanel,quitPanel;
	public dfLabel score,histroyScore;

	public Transform MainMenuBox;

	public AudioClip scoreAudio;

	private GameWorld theGameWorld;

	[HideInInspector] public string score01,score02,score03;

	//背景音乐[0-1]
	[Range(0, 1)] public static int musicVolume;   
	//音效大小[0-1]
	[Range(0, 1)] public static int audioVolume;

	public dfButton musicBtn;

	public dfButton audioBtn;

	//Android 插屏广告调用
	private AndroidJavaClass jc;
	
	private AndroidJavaObject jo;
	
	private string LOCATION_TOP = "isTop";

	private string MOGO_ID = "YOUR_MOGO_APP_ID";

	void Start () 
	{
		//设置数据储存的地址
		xmlFileName = Application.persistentDataPath + "/" + "GameDateXML" + ".xml";

		InitSound();

		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

		//部分变量初始化
		try
		{
			theGameWorld = GameObject.FindGameObjectWithTag("gameWorld").GetComponent<GameWorld>();
			
			pausePanel.IsVisible = false;
			gameOverPanel.IsVisible = false;
			quitPanel.IsVisible = false;
			
			score.Text = "0";
			
			// The empty catch swallows any exception from these lookups, so the tip, score and ad
			// setup below still runs in scenes where some of these references are absent.
			histroyScore.Text = XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/mode1/score").InnerText;
		}
		catch{}

		if(Application.loadedLevelName == "Mode1" || Application.loadedLevelName == "Mode2" || Application.loadedLevelName == "Mode3")
		{
			// Each tip counter starts at 3 and drops by one on each load that shows it: 3 shows
			// the panel and stores 2, then 2 and 1 do the same, and at 0 the panel stays hidden.
			int tipnum04 = int.Parse(XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/teaching/num04").InnerText);
			
			if(tipnum04 > 0)
			{
				tipCommonPanel.IsVisible = true;
				
				tipnum04 -= 1;
				
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num04", tipnum04.ToString()); 
			}
			else
			{
				tipCommonPanel.IsVisible = false;
			}
		}

		switch(Application.loadedLevelName)
		{
			case "Mode1":
			// This replaces the mode1 best read in the try block, so the label holds the loaded
			// mode's own best, which WriteScore later compares against.
			histroyScore.Text = XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/mode1/score").InnerText;
			score01 = histroyScore.Text;

			//取出提示画面显示数量
			int tipnum01 = int.Parse(XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/teaching/num01").InnerText);
			
			if(tipnum01 > 0)
			{
				tipMode1Panel.IsVisible = true;
				
				tipnum01 -= 1;
				
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num01", tipnum01.ToString()); 
			}
			else
			{
				tipMode1Panel.IsVisible = false;
			}
			break;

			case "Mode2":
			histroyScore.Text = XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/mode2/score").InnerText;
			score02 = histroyScore.Text;

			//取出提示画面显示数量
			int tipnum02 = int.Parse(XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/teaching/num02").InnerText);
			
			if(tipnum02 > 0)
			{
				tipMode2Panel.IsVisible = true;
				
				tipnum02 -= 1;
				
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num02", tipnum02.ToString()); 
			}
			else
			{
				tipMode2Panel.IsVisible = false;
			}
			break;

			case "Mode3":
			histroyScore.Text = XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/mode3/score").InnerText;
			score03 = histroyScore.Text;

			//取出提示画面显示数量
			int tipnum03 = int.Parse(XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/teaching/num03").InnerText);
			
			if(tipnum03 > 0)
			{
				tipMode3Panel.IsVisible = true;
				
				tipnum03 -= 1;
				
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num03", tipnum03.ToString()); 
			}
			else
			{
				tipMode3Panel.IsVisible = false;
			}
			break;
		}

		//初始化插屏
		jo.Call("initInterstitialAd",MOGO_ID);
	}

	void Update ()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// GetKeyDown holds on the first frame only, so one press acts once.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				switch(Application.loadedLevelName)
				{
					case "Main":
					quitPanel.IsVisible = true;
					MainMenuBox.GetComponent<Animator>().SetInteger("Clip",1);
					break;
					
					case "Mode1":
					pausePanel.IsVisible = true;
					// A time scale of zero freezes physics and scaled timers until Continue,
					// Return or ReStart sets it back to 1.
					Time.timeScale = 0;
					break;
					
					case "Mode2":
					pausePanel.IsVisible = true;
					Time.timeScale = 0;
					break;
					
					case "Mode3":
					pausePanel.IsVisible = true;
					Time.timeScale = 0;
					break;
					
					case "Credits":
					Application.LoadLevel("Main");
					break;
					
					case "Setup":
					MainMenuBox.GetComponent<Animator>().SetInteger("Clip",1);
					setupPanel.IsVisible = true;
					setupPanel.GetComponentInChildren<dfTweenVector2>().Play();
					break;
					
					default:
					break;
				}
			}
		}
	}

	public void Return()
	{
		// Time.timeScale is global and survives a scene load, so it is reset here first or the
		// next scene would start frozen after a pause.
		Time.timeScale = 1;

		WriteScore();

		//每次CALL返回，取消插屏告示
		jo.Call("cancelInterstitialAd");

		Application.LoadLevel("Main");
	}

	public void ReStart()
	{
		Time.timeScale = 1;

		WriteScore();

		//每次CALL返回，取消插屏告示
		jo.Call("cancelInterstitialAd");

		Application.LoadLevel(Application.loadedLevel);
	}

	public void Pause()
	{
		Time.timeScale = 0;

		pausePanel.IsVisible = true;

		GC.Collect();
	}

	public void Continue()
	{
		Time.timeScale = 1;

		pausePanel.IsVisible = false;
	}

	public void QuitDialog()
	{
		MainMenuBox.GetComponent<Animator>().SetInteger("Clip",1);
		
		quitPanel.IsVisible = true;
	}

	public void QuitApplication()
	{
		//关闭Sharesdk
		ShareSDK.close ();

		//关闭插屏广告，停止广告RefreshTime
		jo.Call("removeInterstitial");

		Application.Quit();
	}

	public void CancelQuit()
	{
		quitPanel.IsVisible = false;
		MainMenuBox.GetComponent<Animator>().SetInteger("Clip",2);
	}

	public void ShowScore()
	{
		// The running score lives only in the label text: it is parsed, raised by one and written
		// back, so "4" becomes "5".
		int num = int.Parse(score.Text);

		num++;        

		score.Text = num.ToString();

		Camera.main.audio.PlayOneShot(scoreAudio,audioVolume);
	}

	public void GameOver()
	{
		// A repeat call with the same score writes nothing, because the best label already equals
		// it after the first save.
		WriteScore();

		StartCoroutine(WaitGameOver());

		//显示插屏广告
		jo.Call("showInterstitialAd");
	}

	IEnumerator WaitGameOver()
	{
		// WaitForSeconds runs on scaled time, so the panel shows one second after the end unless
		// time is paused.
		yield return new WaitForSeconds(1);

		gameOverPanel.IsVisible = true;
	}

	void WriteScore()
	{
		// Compares against the best label, not the file. For example, best 5 with score 7 stores
		// "7" and shows 7, while score 5 changes nothing. Scenes other than the three modes write
		// nothing.
		int bestScore = int.Parse(histroyScore.Text);

		int nowScore = int.Parse(score.Text);

		switch(Application.loadedLevelName)
		{
			case "Mode1":
			if(nowScore > bestScore)
			{
				//存储分数
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/mode1", "score", nowScore.ToString());

				score01 = score.Text;

				//更新显示分数
				histroyScore.Text = nowScore.ToString();
			}
			break;

			case "Mode2":
			if(nowScore > bestScore)
			{
				//存储分数
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/mode2", "score", nowScore.ToString());

				score02 = score.Text;

				//更新显示分数
				histroyScore.Text = nowScore.ToString();
			}
			break;

			case "Mode3":
			if(nowScore > bestScore)
			{
				//存储分数
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/mode3", "score", nowScore.ToString());

				score03 = score.Text;

				//更新显示分数
				histroyScore.Text = nowScore.ToString();
			}
			break;
		}
	}

	//游戏音乐开关
	public void MusicSwitch()
	{
		// Writes the flag opposite to the current static value, then InitSound reads the file back
		// so the static and the button sprite follow what was stored.
		switch(musicVolume)
		{
		case 0:
			musicBtn.BackgroundSprite = "music_on";
			
			XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/music", "volume", "1");
			break;
				
		case 1:
			musicBtn.BackgroundSprite = "music_off";
				
			XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/music", "volume", "0");
			break;
		}

		InitSound();
	}

	//游戏音效开关
	public void AudioSwitch()
	{
		switch(audioVolume)
		{
		case 0:
			audioBtn.BackgroundSprite = "audio_on";
			
			XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/audio", "volume", "1");
			break;
				
		case 1:
			audioBtn.BackgroundSprite = "audio_off";
				
			XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/audio", "volume", "0");
			break;
		}

		InitSound();
	}

	//实时响应音乐开关
	void InitSound()
	{
		// Each flag is read as the text "0" or "1", and any other text leaves the static and the
		// sprite unchanged. The statics are shared, so every GameSetup sees the last value read.
		switch(XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/music/volume").InnerText)
		{
		case "0":
			musicVolume = 0;
			musicBtn.BackgroundSprite = "music_off";
			break;
		
		case "1":
			musicVolume = 1;
			musicBtn.BackgroundSprite = "music_on";
			break;
		}

		switch(XMLHelper.GetXmlNodeByXpath(xmlFileName,"/GameDate/audio/volume").InnerText)
		{
		case "0":
			audioVolume = 0;
			audioBtn.BackgroundSprite = "audio_off";
			break;

		case "1":
			audioVolume = 1;
			audioBtn.BackgroundSprite = "audio_on";
			break;
		}
	}
}
