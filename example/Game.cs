// The start: does Unity's part. Builds the scene of shared/DESIGN.md ("The scene") with the game's own classes,
// fills the inspector fields with blank placeholders, starts the frames and turns the typed commands
// (tap NAME, wait SECONDS, show, pause, resume; one a line, end of input quits) into touches and frames.
using System;
using System.Globalization;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Builds the scene and starts the frames through Host, so it must run once before any Command.
	/// </summary>
	public static void Build()
	{
		GameObject system = new GameObject("System");
		// Each component gets its own child of System named after its type, which is how Get<T>
		// finds it by the path "System/" plus the type name.
		foreach (Type type in new[] { typeof(MainProcessCode), typeof(ConnectionCode), typeof(ResourceCode), typeof(IntroCode), typeof(PlayCode),
			typeof(Game0Code), typeof(Game1Code), typeof(Game2Code), typeof(Game3Code), typeof(Game4Code), typeof(EndingCode),
			typeof(SoundCode), typeof(InputCode), typeof(Input3DCode), typeof(RemoteSettingsCode) })
			Child(system, type.Name).AddComponent(type);
		foreach (string name in new[] { "AudioBGM", "AudioSE0", "AudioSE1", "AudioSE2", "AudioSE3" })
			Child(system, name).AddComponent<AudioSource>();
		// These plug-in objects sit at the root rather than under System, so Get<T> cannot reach
		// them.
		foreach (Type type in new[] { typeof(AdMobBannerCode), typeof(AdMobSmartBannerCode), typeof(AdMobInterstitialCode),
			typeof(IgaworksAOS), typeof(SimpleAndroidNotificationsCode), typeof(AndroidImageShare) })
			new GameObject(type.Name).AddComponent(type);

		// inspector fields
		MainProcessCode main = Get<MainProcessCode>();
		main.prefabFadeBase = Prefab("prefabFadeBase");
		main.prefabTrapCenterBase = Prefab("prefabTrapCenterBase");
		main.prefabReviewSelectBase = Prefab("prefabReviewSelectBase");
		main.prefabReviewStarBase = Prefab("prefabReviewStarBase");
		// Fill writes into the arrays the components already hold, so each needs at least count
		// slots; spriteItem, for example, gets item0 to item31.
		Fill(main.spriteItem, "item", 32);
		Fill(main.spriteBgItem, "bg_item", 2);
		Get<PlayCode>().prefabModelStage = Prefab("prefabModelStage");
		Game1Code game1 = Get<Game1Code>();
		Fill(game1.spriteFace, "face", 5);
		Fill(game1.spriteEye, "eye", 5);
		Fill(game1.spriteNose, "nose", 5);
		Fill(game1.spriteMouse, "mouse", 5);
		Fill(game1.spriteHair, "hair", 5);
		Fill(Get<Game4Code>().spriteEnemy, "enemy", 8);
		Fill(Get<SoundCode>().bgmClip, "bgm", 3);
		Fill(Get<SoundCode>().seClip, "se", 21);
		// Once cameraUI is set, InputCode.Update stops returning early and starts casting rays for
		// touches.
		Get<InputCode>().cameraUI = new GameObject("UICamera").AddComponent<Camera>();

		Host.Start();
	}

	/// <summary>
	/// Runs one typed line and returns the text to print: the show output, an unknown-command line,
	/// or "" for everything else.
	/// </summary>
	public static string Command(string line)
	{
		// Splitting at most once keeps any further spaces in the tap target. An empty or blank
		// line gives words[0] as "" and reaches the empty case.
		string[] words = line.Trim().Split(' ', 2);
		switch (words[0])
		{
			case "tap" when words.Length == 2: Host.Tap(words[1]); break;
			// The invariant culture reads "1.1" the same on any machine. A tap with no target, or
			// a wait whose number does not parse, fails its when clause and falls to default.
			case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				// Runs one frame per sixtieth of a second, rounded: "wait 1.1" gives 66 frames,
				// while "wait 0.005" or a negative wait gives none.
				for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--) Host.Frame();
				break;
			case "show": return Host.Show();
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); break;
			case "": break;
			default: return "unknown command: " + line + "\n";
		}
		return "";
	}

	static void Main()
	{
		Build();
		// Uses Write rather than WriteLine because the results carry their own line ends. End of
		// input ends the loop and the program.
		for (string line; (line = Console.ReadLine()) != null;) Console.Write(Command(line));
	}

	static T Get<T>() where T : Component => GameObject.Find("System/" + typeof(T).Name).GetComponent<T>();

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject Prefab(string name) => (GameObject)Resources.Load("Prefabs/" + name);

	static void Fill<T>(T[] field, string name, int count) where T : UnityEngine.Object, new()
	{
		for (int i = 0; i < count; i++) field[i] = new T { name = name + i };
	}
}
