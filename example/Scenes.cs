// Builds the game's scenes with the objects and fields the scripts expect, as the engine's editor
// would have saved them. Art and sounds are blank placeholders: named textures, clips with a length.
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// The texture arrays in Build follow this order, so the same index in Cube_texture and
	/// Sock_textures names the same colour.
	/// </summary>
	static readonly string[] colors = { "red", "green", "yellow", "blue", "purple" };
	/// <summary>
	/// Each name becomes an object with a click sound and a dfButton. Host's click command then
	/// calls the GameSetup method with that name.
	/// </summary>
	static readonly string[] buttons = { "Pause", "Continue", "Return", "ReStart", "QuitDialog", "QuitApplication", "CancelQuit", "MusicSwitch", "AudioSwitch" };
	/// <summary>
	/// Set early in each Build and copied into every PlaySound that Sound makes, so the Sound
	/// template must exist before any Sound call.
	/// </summary>
	static Transform soundObject;

	/// <summary>
	/// Engine.Load calls this after clearing the old scene and runs every Awake only once it
	/// returns, so all fields set here are in place before any script starts. Objects that every
	/// level shares come first, then the level's own.
	/// </summary>
	public static void Build(string level)
	{
		// The MainCamera tag is what Camera.main looks up; its AudioSource is the one reached
		// through Camera.main.audio.
		GameObject camera = Obj("Main Camera", "MainCamera", 0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();

		// This template is kept out of the scene; its copies appear as "Sound(Clone)".
		GameObject sound = Prefab("Sound");
		sound.AddComponent<AudioSource>();
		sound.AddComponent<VolumeControl>();
		sound.AddComponent<DestroySoundObject>();
		soundObject = sound.transform;

		GameObject setupObject = Obj("GameSetup", "gameSetup");
		setupObject.AddComponent<GameDateXML>();
		GameSetup setup = setupObject.AddComponent<GameSetup>();
		setup.tipCommonPanel = Panel("tipCommon");
		setup.tipMode1Panel = Panel("tipMode1");
		setup.tipMode2Panel = Panel("tipMode2");
		setup.tipMode3Panel = Panel("tipMode3");
		setup.pausePanel = Panel("pause");
		setup.gameOverPanel = Panel("gameOver");
		setup.setupPanel = Panel("setup");
		setup.quitPanel = Panel("quit");
		// The tween becomes a child of the setup panel's transform.
		Obj("setupTween").AddComponent<dfTweenVector2>().transform.parent = setup.setupPanel.transform;
		setup.score = Obj("score").AddComponent<dfLabel>();
		setup.histroyScore = Obj("best").AddComponent<dfLabel>();
		setup.MainMenuBox = Obj("MainMenuBox").AddComponent<Animator>().transform;
		// Clip lengths are seconds; AudioSource.isPlaying compares elapsed unscaled time against
		// them.
		setup.scoreAudio = new AudioClip { name = "score", length = 0.5f };
		foreach (string name in buttons)
		{
			Sound(Obj(name), PlaySound.Trigger.OnClick, "click", 0.2f).gameObject.AddComponent<dfButton>();
		}
		// These lookups work only after the loop above has created the buttons.
		setup.musicBtn = Find("MusicSwitch").GetComponent<dfButton>();
		setup.audioBtn = Find("AudioSwitch").GetComponent<dfButton>();
		Sound(setup.gameOverPanel.gameObject, PlaySound.Trigger.OnShow, "gameover", 1.5f);
		// A 120-second clip with Isloop set and the Music category.
		PlaySound music = Sound(Obj("Music"), PlaySound.Trigger.OnStart, "music", 120);
		music.category = PlaySound.Category.Music;
		music.Isloop = true;

		switch (level)
		{
			case "Main":
				string[] menu = { "Mode1", "Mode2", "Mode3", "Credits", "Setup" };
				for (int i = 0; i < menu.Length; i++)
				{
					// Items sit at x = -200, -100, 0, 100, 200 and y = 100, each 80 wide and 40
					// tall. A touch at an item's position lands inside its collider box, and
					// neighbouring boxes are 20 apart.
					Obj(menu[i], "Untagged", i * 100 - 200, 100).AddComponent<Collider>().transform.localScale = new Vector3(80, 40, 1);
				}
				Obj("MainLoad").AddComponent<MainLoad>();
				// The template that MainUIBox receives as theBox.
				GameObject box = Prefab("Box");
				box.AddComponent<Renderer>();
				box.AddComponent<UIBox>().speed = new Vector2(10, 30);
				MainUIBox boxes = Obj("MainUIBox").AddComponent<MainUIBox>();
				boxes.LenghtXYZ = new Vector3(5, 5, 5);
				boxes.boxNum = 6;
				boxes.boxSize = 1;
				boxes.theBox = box.transform;
				break;

			case "Mode1":
			case "Mode2":
			case "Mode3":
				GameWorld world = Obj("GameWorld", "gameWorld").AddComponent<GameWorld>();
				world.UFO = Obj("UFO", "Untagged", 0, 10).AddComponent<Animator>().transform;
				Obj("ufo_color", "Untagged", 0, 10).AddComponent<Renderer>().transform.parent = world.UFO;
				GameObject cube = Prefab("Cube");
				cube.AddComponent<Renderer>();
				cube.AddComponent<Rigidbody>();
				cube.AddComponent<Collider>();
				cube.AddComponent<Cube>();
				world.Cube = cube.transform;
				world.Cube_texture = colors.Select(c => new Texture2D { name = "cube_" + c }).ToArray();
				world.vfx_explosion = Effect("explosion");
				world.vfx_explosion02 = Effect("explosion02");
				world.vfx_smoke = Effect("smoke");
				world.vfx_smoke02 = Effect("smoke02");
				Obj("ground", "ground").AddComponent<Collider>().transform.localScale = new Vector3(20, 1, 20);
				// Because it is a trigger, Engine.Contact sends OnTriggerEnter for a contact with
				// it rather than OnCollisionEnter.
				Obj("deadLine", "deadLine", 0, -10).AddComponent<Collider>().isTrigger = true;
				if (level == "Mode3")
				{
					// Only Mode3 gets socks, at x = -3 and x = 3 with y = 1. The other modes leave
					// Socks and Sock_textures unset.
					world.Socks = new[] { Sock("sock1", -3), Sock("sock2", 3) };
					world.Sock_textures = colors.Select(c => new Texture2D { name = "socks_" + c }).ToArray();
				}
				break;
		}
	}

	public static GameObject Find(string name)
	{
		// Returns null when no object in the scene has the name. Templates removed by Prefab are
		// never found.
		return Engine.Objects.FirstOrDefault(o => o.name == name);
	}

	static GameObject Obj(string name, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
	{
		GameObject obj = new GameObject(name) { tag = tag };
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}

	// A prefab lives outside the scene.
	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		// The GameObject constructor has already added the object to the scene. Removing it keeps
		// it out of frames, raycasts, show and Find, while its Instantiate copies are built as new
		// GameObjects and so do join the scene.
		Engine.Objects.Remove(prefab);
		return prefab;
	}

	static dfPanel Panel(string name)
	{
		dfPanel panel = Obj(name).AddComponent<dfPanel>();
		// Going from the default true to false already sends OnIsVisibleChanged, while dfPanel is
		// still the panel's only component.
		panel.IsVisible = false;
		return panel;
	}

	static PlaySound Sound(GameObject obj, PlaySound.Trigger trigger, string clip, float length)
	{
		PlaySound sound = obj.AddComponent<PlaySound>();
		sound.trigger = trigger;
		sound.Sounds = new[] { new AudioClip { name = clip, length = length } };
		sound.soundObject = soundObject;
		return sound;
	}

	static Transform Effect(string name)
	{
		GameObject effect = Prefab(name);
		// Each effect template carries a SkillDestroy with time 1.
		effect.AddComponent<SkillDestroy>().time = 1;
		return effect.transform;
	}

	static Transform Sock(string name, float x)
	{
		GameObject sock = Obj(name, "Untagged", x, 1);
		sock.AddComponent<Renderer>();
		sock.AddComponent<Collider>();
		return sock.transform;
	}
}
