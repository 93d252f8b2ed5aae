/*
 * Plays the game through Host.Run commands and checks the scene, the save file and the records the
 * ad and share SDKs keep. State that the game shares across tests is all static: time scale, quit
 * flag, ShareSDK.closed, the ad call list and, in one test, Console. The constructor resets it,
 * and parallel test runs are turned off. Object numbers from N are taken just before each command
 * that uses them, because every spawn or removal shifts them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using cn.sharesdk.unity3d;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host in its own save folder and types commands as a player would.
public class GameTests
{
	/// <summary>
	/// This must keep Scenes' colour order. Job04 finds the saucer colour's index in GameWorld's
	/// ufoColors and expects the cube tag and texture name at that same index here.
	/// </summary>
	static readonly string[] colors = { "red", "green", "yellow", "blue", "purple" };
	readonly string file;

	public GameTests()
	{
		string save = Directory.CreateTempSubdirectory("game").FullName;
		// This has to come before Host.Start, because persistentDataPath reads the variable on
		// every access.
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", save);
		file = Path.Combine(save, "GameDateXML.xml");
		// A test that ends paused leaves timeScale at 0, and the next test's frames would then add
		// no game time.
		Time.timeScale = 1;
		Engine.Quit = false;
		ShareSDK.closed = false;
		AndroidJavaObject.calls.Clear();
		Host.Start();
		// Loading runs only Awake; this frame runs every Start, so each test begins with the
		// menu's scripts started.
		Run("show");
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Host.Run(line);
		}
	}

	static T Get<T>(string name)
	{
		return Scenes.Find(name).GetComponent<T>();
	}

	static bool Shown(string panel)
	{
		return Get<dfPanel>(panel).IsVisible;
	}

	static string Score()
	{
		return Get<dfLabel>("score").Text;
	}

	static string Best()
	{
		return Get<dfLabel>("best").Text;
	}

	static List<GameObject> Named(string name)
	{
		return Engine.Objects.Where(o => o.name == name).ToList();
	}

	static string N(GameObject obj)
	{
		// This is the numeric form that Host's Find accepts. It is valid only until the object
		// list changes.
		return Engine.Objects.IndexOf(obj).ToString();
	}

	static (string, string) Sprites()
	{
		return (Get<dfButton>("MusicSwitch").BackgroundSprite, Get<dfButton>("AudioSwitch").BackgroundSprite);
	}

	string Xml(string xpath)
	{
		// A path that matches no node throws here.
		return XMLHelper.GetXmlNodeByXpath(file, xpath).InnerText;
	}

	// Mode2: a dropped cube lands on the ground and stays three seconds: one point.
	static GameObject LandInMode2()
	{
		Run("tap");
		GameObject cube = Named("Cube(Clone)").Last();
		// "wait 3" runs 96 frames plus the closing one, just over the three seconds of landing
		// needed.
		Run("hit " + N(cube) + " ground", "wait 3");
		return cube;
	}

	[Fact]
	public void Job01_FirstRunWritesTheDefaults()
	{
		Assert.Equal("1", Xml("/GameDate/music/volume"));
		Assert.Equal("1", Xml("/GameDate/audio/volume"));
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal("0", Xml($"/GameDate/mode{i}/score")));
		Assert.All(new[] { 1, 2, 3, 4 }, i => Assert.Equal("3", Xml($"/GameDate/teaching/num0{i}")));
	}

	[Fact]
	public void Job01_AnExistingFileIsKept()
	{
		// The file changes before leaving the menu scene, and the bytes must come through the
		// Credits load unchanged.
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/mode1", "score", "42");
		byte[] before = File.ReadAllBytes(file);
		Run("tap Credits");
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.Equal(before, File.ReadAllBytes(file));
	}

	[Fact]
	public void Job02_MenuTapsLoadTheirScenesAndAPressDraggedOffDoesNothing()
	{
		// "tap Mode1 Mode2" starts on one item and ends on another, and "tap" touches nothing.
		// None of these should load a scene or open the setup panel.
		Run("tap Mode1 Mode2", "tap Setup Credits", "tap");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.False(Shown("setup"));
		Run("tap Setup");
		Assert.True(Shown("setup"));
		foreach (string level in new[] { "Mode1", "Mode2", "Mode3" })
		{
			Run("tap " + level);
			Assert.Equal(level, Application.loadedLevelName);
			// Returning to Main lets the next loop pass tap the next mode.
			Run("click Return");
		}
		Run("tap Credits");
		Assert.Equal("Credits", Application.loadedLevelName);
	}

	[Fact]
	public void Job03_MenuBoxesArePlacedSizedColouredAndOrbit()
	{
		MainUIBox menu = Get<MainUIBox>("MainUIBox");
		List<GameObject> boxes = Named("Box(Clone)");
		Assert.Equal(menu.boxNum, boxes.Count);
		Assert.All(boxes, b => Assert.InRange(b.transform.localScale.x, 0.01f, menu.boxSize));
		Assert.Equal(boxes.Count, boxes.Select(b => b.transform.position.ToString()).Distinct().Count());
		Assert.Equal(boxes.Count, boxes.Select(b => b.GetComponent<Renderer>().material.color).Distinct().Count());
		Vector3 before = boxes[0].transform.position;
		Run("wait 1");
		Assert.NotEqual(before.ToString(), boxes[0].transform.position.ToString());
		// The box moves but keeps its distance from the world origin to three decimal places.
		Assert.Equal(before.magnitude, boxes[0].transform.position.magnitude, 3);
	}

	[Fact]
	public void Job04_ATapDropsOneCubeOfTheSaucersColour()
	{
		foreach (string level in new[] { "Mode1", "Mode2", "Mode3" })
		{
			Run("tap " + level);
			GameWorld world = Get<GameWorld>("GameWorld");
			// ufoColors is private, so it is read by reflection.
			Color[] ufoColors = (Color[])typeof(GameWorld).GetField("ufoColors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world);
			Material saucer = Get<Renderer>("ufo_color").material;
			for (int i = 1; i <= 2; i++)
			{
				// The colour showing on the saucer before a tap decides the colour of the cube
				// that tap drops.
				int shown = Array.IndexOf(ufoColors, saucer.GetColor("_TintColor"));
				Run("tap");
				Assert.Equal(i, Named("Cube(Clone)").Count);
				GameObject cube = Named("Cube(Clone)").Last();
				Assert.Equal(colors[shown], cube.tag);
				Assert.Equal("cube_" + colors[shown], cube.GetComponent<Renderer>().material.mainTexture.name);
			}
			// After two drops, the UFO animator in Mode1 and Mode3 has sped up to 1.01; Mode2
			// stays at 1.
			Assert.Equal(level == "Mode2" ? 1 : 1.01f, world.UFO.GetComponent<Animator>().speed, 4);
			Run("click Return");
		}
	}

	[Fact]
	public void Job05_Mode1SameColoursPairOtherContactsOnlySmoke()
	{
		Run("tap Mode1", "tap", "tap", "tap", "tap", "tap", "tap");
		// Six cubes in five colours means at least two share a tag, so First always finds a pair.
		List<GameObject> pair = Named("Cube(Clone)").GroupBy(c => c.tag).First(g => g.Count() > 1).Take(2).ToList();
		Run($"hit {N(pair[0])} {N(pair[1])}");
		// Six cubes minus the matched pair leaves four.
		Assert.Equal(4, Named("Cube(Clone)").Count);
		Assert.Single(Named("explosion02(Clone)"));
		Assert.Equal("1", Score());
		Run($"hit {N(Named("Cube(Clone)")[0])} ground");
		Assert.Equal(4, Named("Cube(Clone)").Count);
		Assert.Single(Named("explosion02(Clone)"));
		Assert.Equal(3, Named("smoke(Clone)").Count);
		Assert.Equal("1", Score());
	}

	[Fact]
	public void Job06_Mode2CubeStayingScoresFallingEndsTheGameOnce()
	{
		Run("tap Mode2");
		GameObject cube = LandInMode2();
		Assert.Equal("1", Score());
		// A cube that has landed is retagged "ground".
		Assert.Equal("ground", cube.tag);
		Run("move " + N(cube) + " -1", "wait 3");
		Assert.True(Shown("gameOver"));
		// Exactly one ad call, so a cube that stays fallen ends the game only once.
		Assert.Single(AndroidJavaObject.calls, "showInterstitialAd");
	}

	[Fact]
	public void Job07_Mode3CubeOnItsOwnSockScoresOnAnotherEndsTheGame()
	{
		Run("tap Mode3");
		Transform[] socks = Get<GameWorld>("GameWorld").Socks;
		Assert.NotEqual(socks[0].tag, socks[1].tag);
		Assert.All(socks, s => Assert.Equal("socks_" + s.tag, s.GetComponent<Renderer>().material.mainTexture.name));
		// Taps continue, up to 60, until there is a cube of sock1's colour and a cube matching
		// neither sock.
		for (int tap = 0; tap < 60 && (!Named("Cube(Clone)").Any(c => c.tag == socks[0].tag) || !Named("Cube(Clone)").Any(c => c.tag != socks[0].tag && c.tag != socks[1].tag)); tap++)
		{
			Run("tap");
		}
		Run($"hit {N(Named("Cube(Clone)").First(c => c.tag == socks[0].tag))} sock1");
		Assert.Equal("1", Score());
		Assert.Single(Named("explosion(Clone)"));
		GameObject wrong = Named("Cube(Clone)").First(c => c.tag != socks[0].tag && c.tag != socks[1].tag);
		Run($"hit {N(wrong)} sock2");
		// The hit's closing frame has already removed the wrong cube.
		Assert.DoesNotContain(wrong, Engine.Objects);
		Assert.Single(Named("smoke02(Clone)"));
		Run("wait 1");
		Assert.True(Shown("gameOver"));
	}

	[Fact]
	public void Job08_ACubeEnteringTheDeadLineEndsTheGame()
	{
		Run("tap Mode1", "tap");
		Run($"hit {N(Named("Cube(Clone)")[0])} deadLine");
		Assert.Contains("showInterstitialAd", AndroidJavaObject.calls);
	}

	[Fact]
	public void Job09_ScoreSoundsEachModesBestAndSavingOnGameOver()
	{
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/mode1", "score", "5");
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/mode3", "score", "9");
		Run("tap Mode1");
		Assert.Equal("5", Best());
		Run("click Return", "tap Mode3");
		Assert.Equal("9", Best());
		Run("click Return", "tap Mode2");
		Assert.Equal("0", Best());
		Run("click AudioSwitch");
		LandInMode2();
		Assert.Equal("1", Score());
		AudioSource camera = Camera.main.audio;
		Assert.Equal("score", camera.oneShot.name);
		Assert.Equal(0, camera.oneShotVolume);
		Run($"hit {N(Named("Cube(Clone)")[0])} deadLine");
		Assert.Equal("1", Xml("/GameDate/mode2/score"));
		Assert.Equal("1", Best());
	}

	[Fact]
	public void Job10_GameOverPanelComesASecondLaterWithItsSoundAndAnAd()
	{
		Run("tap Mode1", "tap");
		Run($"hit {N(Named("Cube(Clone)")[0])} deadLine");
		Assert.Equal("showInterstitialAd", AndroidJavaObject.calls.Last());
		// The contact's frame plus 27 frames from this wait give 28 frames, 0.875 s, which is
		// under a second. The next wait adds 11 frames for 39, about 1.22 s, by which time the
		// panel shows.
		Run("wait 0.8");
		Assert.False(Shown("gameOver"));
		Run("wait 0.3");
		Assert.True(Shown("gameOver"));
		Assert.Contains(Named("Sound(Clone)"), s => s.GetComponent<AudioSource>().clip.name == "gameover");
	}

	[Fact]
	public void Job11_PauseAndContinueByButtonAndBackKey()
	{
		Run("tap Mode2", "tap");
		Run($"hit {N(Named("Cube(Clone)")[0])} ground", "click Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("pause"));
		// With the time scale at 0, four seconds add no game time, so the landed cube never
		// completes its three-second stay.
		Run("wait 4");
		Assert.Equal("0", Score());
		Run("click Continue");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("pause"));
		Run("wait 3");
		Assert.Equal("1", Score());
		// Escape is held for four frames but counts as one press.
		Run("back");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("pause"));
	}

	[Fact]
	public void Job12_ReturnAndRestartRestoreTimeSaveTheScoreAndCancelTheAd()
	{
		Run("tap Mode2");
		LandInMode2();
		// ReStart loads the scene at the end of its frame; the frame from "show" then runs the new
		// scene's Start before the score is read.
		Run("click Pause", "click ReStart", "show");
		Assert.Equal("Mode2", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("0", Score());
		Assert.Equal("1", Best());
		Assert.Contains("cancelInterstitialAd", AndroidJavaObject.calls);
		LandInMode2();
		LandInMode2();
		Run("click Pause", "click Return");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		// Two landings after the restart give a score of 2, which Return saves.
		Assert.Equal("2", Xml("/GameDate/mode2/score"));
	}

	[Fact]
	public void Job13_QuitDialogCancelAndQuit()
	{
		Run("click QuitDialog");
		Assert.True(Shown("quit"));
		// The Clip value is 1 while the quit dialog opens and 2 after it is cancelled.
		Assert.Equal(1, Get<Animator>("MainMenuBox").GetInteger("Clip"));
		Run("click CancelQuit");
		Assert.False(Shown("quit"));
		Assert.Equal(2, Get<Animator>("MainMenuBox").GetInteger("Clip"));
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetIn(new StringReader("click QuitDialog\nclick QuitApplication\nshow\n"));
		Console.SetOut(output);
		// Main calls Start again, which reloads Main. QuitApplication sets Engine.Quit, so the
		// "show" line is never read and no level report is printed.
		Host.Main();
		Console.SetOut(console);
		Assert.True(ShareSDK.closed);
		Assert.Equal("removeInterstitial", AndroidJavaObject.calls.Last());
		Assert.DoesNotContain("level", output.ToString());
	}

	[Fact]
	public void Job14_HintsShowOnTheFirstThreeLoadsAndTheCountStopsAtZero()
	{
		Run("tap Mode1");
		for (int load = 1; load <= 4; load++)
		{
			Assert.Equal(load <= 3, Shown("tipCommon"));
			Assert.Equal(load <= 3, Shown("tipMode1"));
			Run("click ReStart", "show");
		}
		// After the fourth load these counters sit at 0 rather than going below it. num02 is not
		// touched by Mode1.
		Assert.Equal("0", Xml("/GameDate/teaching/num01"));
		Assert.Equal("0", Xml("/GameDate/teaching/num04"));
		Assert.Equal("3", Xml("/GameDate/teaching/num02"));
	}

	[Fact]
	public void Job15_SwitchesFlipTheSettingTheSpritesAndPlayingVolumes()
	{
		Run("tap Mode1", "wait 0.1");
		// A tenth of a second after the load, only the music's Sound copy exists.
		AudioSource music = Named("Sound(Clone)").Single().GetComponent<AudioSource>();
		Run("click MusicSwitch");
		Assert.Equal("0", Xml("/GameDate/music/volume"));
		Assert.Equal(("music_off", "audio_on"), Sprites());
		Assert.Equal(0, music.volume);
		Run("click AudioSwitch");
		Assert.Equal("0", Xml("/GameDate/audio/volume"));
		Assert.Equal(("music_off", "audio_off"), Sprites());
		Run("click MusicSwitch", "click AudioSwitch");
		Assert.Equal(("music_on", "audio_on"), Sprites());
		Assert.Equal(1, music.volume);
		// A volume that cannot be read as a number leaves the music button with no sprite, while
		// the audio switch still works.
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/music", "volume", "unset");
		Run("click ReStart", "show", "click AudioSwitch");
		Assert.Equal((null, "audio_off"), Sprites());
	}

	[Fact]
	public void Job16_SoundsSpawnUnderTheCameraAndGoWhenTheyEnd()
	{
		Run("tap Mode1", "wait 0.1", "click Pause");
		Transform camera = Camera.main.transform;
		List<AudioSource> sounds = Named("Sound(Clone)").Select(s => s.GetComponent<AudioSource>()).ToList();
		// Each Sound copy hangs under the camera. The click sound from Pause is still present
		// while the game is paused.
		Assert.All(sounds, s => Assert.Equal(camera, s.transform.parent));
		Assert.Equal(new[] { "music Music True", "click Audio False" }, sounds.Select(s => $"{s.clip.name} {s.GetComponent<VolumeControl>().category} {s.loop}"));
		Run("click Continue", "tap");
		Run($"hit {N(Named("Cube(Clone)")[0])} ground", "wait 1");
		Assert.Equal("music", Named("Sound(Clone)").Single().GetComponent<AudioSource>().clip.name);
		// One second after the contact, the smoke effect and the click sound are both gone, and
		// only the looping music remains.
		Assert.Empty(Named("smoke(Clone)"));
	}

	[Fact]
	public void Job17_BackKeyActsOncePerPress()
	{
		Run("back");
		Assert.True(Shown("quit"));
		Assert.Equal(1, Get<Animator>("MainMenuBox").GetInteger("Clip"));
		// In Credits, Escape goes back to Main without opening the quit dialog there.
		Run("click CancelQuit", "tap Credits", "back");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.False(Shown("quit"));
	}

	[Fact]
	public void Job18_EachGuiEventDelegateCarriesItsCategory()
	{
		Type[] handlers = { typeof(ChildControlEventHandler), typeof(ControlCallbackHandler), typeof(ControlMultiTouchEventHandler), typeof(DragEventHandler), typeof(FocusEventHandler) };
		Assert.Equal(new[] { "Child Controls", "General", "Mouse Input", "Drag and Drop", "Focus" }, handlers.Select(h => h.GetCustomAttribute<dfEventCategoryAttribute>().Category));
	}

	[Fact]
	public void XmlHelperUpdatesAddsAndAnswersNullForAMissingPath()
	{
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/mode1", "score", "7");
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/mode1", "time", "12");
		// InnerText joins the children's text: "7" + "12" = "712". The second score write replaced
		// the first instead of adding a second score element, and time was appended.
		Assert.Equal("712", Xml("/GameDate/mode1"));
		Assert.Null(XMLHelper.GetXmlNodeByXpath(file, "/GameDate/mode4/score"));
	}

	[Fact]
	public void WriteScoreKeepsTheBestOnALowerScoreAndATie()
	{
		// With a stored best of "2", the new score of 1 is lower; with "1" it is a tie. Either way
		// the stored best must stay.
		foreach (string best in new[] { "2", "1" })
		{
			XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/mode2", "score", best);
			Run("tap Mode2");
			LandInMode2();
			Run("click Return");
			Assert.Equal(best, Xml("/GameDate/mode2/score"));
		}
	}

	[Fact]
	public void MainStillReadsTheSoundSettingsWithoutAGameWorld()
	{
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/music", "volume", "0");
		XMLHelper.CreateOrUpdateXmlNodeByXPath(file, "/GameDate/audio", "volume", "0");
		// Reloading Main makes the scripts read the changed file again in a scene that has no
		// GameWorld.
		Host.Start();
		Run("show");
		Assert.Equal((0, 0), (GameSetup.musicVolume, GameSetup.audioVolume));
		Assert.Equal("music_off", Get<dfButton>("MusicSwitch").BackgroundSprite);
	}
}
