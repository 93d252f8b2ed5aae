// The program's start: a console host that does the engine's part. It builds the scenes, runs
// frames and turns typed commands into touches, clicks, key presses and physics contacts.
using System;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Frame length in seconds: 1/32 = 0.03125, so 32 frames make one second. Each frame adds this
	/// times Time.timeScale to game time, so while the time scale is 0 the frames advance only
	/// unscaled time.
	/// </summary>
	public const float Step = 1 / 32f;

	public static void Main()
	{
		Start();
		string line;
		// Reading stops when input runs out or when a frame has set Engine.Quit, so any lines
		// typed after a quit are never read.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Console.Write(Run(line));
			}
			catch (Exception e)
			{
				// A failing command, such as an unknown name or a missing word, prints its message
				// and the loop reads the next line.
				Console.WriteLine(e.Message);
			}
		}
	}

	public static void Start()
	{
		Engine.Levels = new[] { "Main", "Mode1", "Mode2", "Mode3", "Credits" };
		Engine.Build = Scenes.Build;
		Engine.Load("Main");
	}

	// Runs one command; each ends with a frame, which show reports on.
	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string output = "";
		switch (words.FirstOrDefault())
		{
			case "tap":
				// The touch begins over the first named object and ends over the last, each in its
				// own frame. One name taps that object. No name puts both touches at (-1000,
				// -1000), away from every collider.
				Touch(TouchPhase.Began, words.Length > 1 ? Find(words[1]) : null);
				Touch(TouchPhase.Ended, words.Length > 1 ? Find(words.Last()) : null);
				break;
			case "click":
				GameObject button = Find(words[1]);
				button.SendMessage("OnClick");
				// After the button's own OnClick receivers, the public GameSetup method with the
				// button's exact name is invoked, so each clickable name must match one.
				typeof(GameSetup).GetMethod(button.name).Invoke(GameObject.FindGameObjectWithTag("gameSetup").GetComponent<GameSetup>(), null);
				break;
			case "back":
				// Held steps are 0, 1/32, 2/32 and 3/32 (0.09375 < 0.1), which gives four frames
				// with Escape down. GetKeyDown is true only in the first of them.
				for (float held = 0; held < 0.1f; held += Step)
				{
					Input.key = KeyCode.Escape;
					Engine.Frame(Step);
				}
				break;
			case "hit":
				Engine.Contact(Find(words[1]), Find(words[2]));
				break;
			case "move":
				Find(words[1]).transform.position.y = float.Parse(words[2]);
				break;
			case "wait":
				// The limit is parsed again on every pass. "wait 1" runs 32 frames and "wait 0.8"
				// runs 26 (25.6 rounded up), each followed by the closing frame below.
				for (float waited = 0; waited < float.Parse(words[1]); waited += Step)
				{
					Engine.Frame(Step);
				}
				break;
			case "show":
				break;
			default:
				output = "commands: tap [A [B]], click NAME, back, hit A B, move A Y, wait S, show\n";
				break;
		}
		// This closing frame also performs any level change a command requested, because
		// Engine.Frame loads the pending level at its end.
		Engine.Frame(Step);
		return words.FirstOrDefault() == "show" ? Show() : output;
	}

	// An object by its number in show's list, or by name.
	static GameObject Find(string name)
	{
		// A number indexes Engine.Objects directly and is only valid while that list is unchanged.
		// A name matches the first object in the scene with that name.
		return int.TryParse(name, out int i) ? Engine.Objects[i] : Scenes.Find(name) ?? throw new ArgumentException("no object " + name);
	}

	static void Touch(TouchPhase phase, GameObject target)
	{
		Input.touchCount = 1;
		Input.touch = new Touch { phase = phase };
		Input.mousePosition = target == null ? new Vector3(-1000, -1000, 0) : target.transform.position;
		Engine.Frame(Step);
	}

	static string Show()
	{
		return $"level {Application.loadedLevelName}, time scale {Time.timeScale}\n"
			+ $"labels: {Describe<dfLabel>(l => l.name + " " + l.Text)}\n"
			+ $"panels shown: {Describe<dfPanel>(p => p.IsVisible ? p.name : null)}\n"
			+ $"buttons: {Describe<dfButton>(b => b.BackgroundSprite == null ? null : b.name + " " + b.BackgroundSprite)}\n"
			+ $"volumes: music {GameSetup.musicVolume}, effects {GameSetup.audioVolume}\n"
			+ $"sounds: {Describe<AudioSource>(a => a.isPlaying ? $"{a.clip.name} {a.GetComponent<VolumeControl>()?.category} {a.volume}" : null)}"
			+ $" {Describe<AudioSource>(a => a.oneShotPlaying ? $"{a.oneShot.name} one-shot {a.oneShotVolume}" : null)}\n"
			+ $"ad calls: {string.Join(", ", AndroidJavaObject.calls)}\n"
			+ string.Concat(Engine.Objects.Select((o, i) => $"{i} {o.name} [{o.tag}] {o.transform.position}\n"));
	}

	static string Describe<T>(Func<T, string> describe)
	{
		// Objects without a T, and items that describe returns null for, are left out.
		return string.Join(", ", Engine.Objects.Select(o => o.GetComponent<T>()).Where(c => c != null).Select(describe).Where(s => s != null));
	}
}
