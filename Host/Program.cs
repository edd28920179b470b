// The start: stands in for the game's Unity scene and player. It creates the scene's root objects
// with the game's managers, points the game at its server, then drives frames, input and a text screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>Seconds of game time each command runs after its input.</summary>
	const float COMMAND_SECONDS = 0.5f;

	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Boot();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Run(line, Console.Out))
				break;
			Console.Out.Flush();
		}
		return 0;
	}

	/// <summary>Creates the scene: the root objects and their managers, in script execution order.</summary>
	public static void Boot()
	{
		// PlayerInfo sets its instance in Start, MainPanel (created in LevelManager.Start) reads it: it comes first.
		GameObject root = new GameObject("GameRoot");
		root.AddComponent<PlayerInfo>();
		root.AddComponent<DataManager>();
		root.AddComponent<GameSettingManager>();
		root.AddComponent<BaseDataManager>();
		root.AddComponent<TaskManager>();
		root.AddComponent<BagManager>();
		root.AddComponent<TranscriptManager>();
		root.AddComponent<TranscriptLogManager>();
		root.AddComponent<LinkManager>();
		root.AddComponent<MoleManager>();
		root.AddComponent<BalluteManager>();
		root.AddComponent<BuyTimeManager>();
		root.AddComponent<MatchRemainTimeManager>();
		root.AddComponent<ShareManager>();
		root.AddComponent<CaptureScreen>();
		root.AddComponent<PicDownloadTool>();
		root.AddComponent<TipHelper>();
		root.AddComponent<CryptKeys>();
		root.AddComponent<BtnGoBackCtrler>();
		// The scene's GameManager lists the picture sets (Resources/AssetBundle/<name>.unity3d) it loads in Awake.
		GameObject manager = new GameObject("GameManager");
		manager.SetActive(false);
		manager.AddComponent<GameManager>().paths = new[] { "idiom_set_1" };
		manager.SetActive(true);
		root.AddComponent<LoadPersonDataManager>();
		SocketManager socket = root.AddComponent<SocketManager>();
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(server))
			server = "http://127.0.0.1:8082";
		socket.SetLoadServerAddress(server);
		socket.SetGameServerAddress(server);

		// The SDK callbacks reach the object whose name QQSDKHelper hands to the SDK.
		GameObject sdk = new GameObject("SDKCallback");
		sdk.AddComponent<SDKCallbackContr>();
		sdk.AddComponent<QQSDKHelper>();
		sdk.AddComponent<AdSDKHelper>();
		sdk.AddComponent<AdmobHelper>();
		new GameObject(APaymentSDK.SelfObject).AddComponent<APaymentSDK>();

		GameObject audio = new GameObject("AudioManager");
		GameObject music = new GameObject("Music");
		music.transform.parent = audio.transform;
		audio.AddComponent<AudioSource>();
		music.AddComponent<AudioSource>();
		audio.AddComponent<AudioManager>();

		GameObject ui = new GameObject("UIRoot");
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = ui.transform;
		camera.AddComponent<Camera>();
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.parent = ui.transform;
		anchor.AddComponent<AdjustScreen>();
		ui.AddComponent<UIManager>();

		GameObject background = new GameObject("DefaultBG");
		background.tag = "DefaultBG";

		root.AddComponent<LevelManager>();
		Wait(3f);
	}

	/// <summary>Runs one command line; false when the player quits.</summary>
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		switch (words[0])
		{
		case "quit":
			return false;
		case "show":
			Show(output);
			Engine.Frame();
			return true;
		case "wait":
			Wait(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : COMMAND_SECONDS);
			return true;
		}
		GameObject target = words.Length > 1 ? Find(words[1], output) : null;
		Collider collider = target != null ? target.GetComponent<Collider>() : null;
		if (collider != null && !collider.enabled)
		{
			output.WriteLine("takes no touch: " + words[1]);
			target = null;
		}
		if (target == null)
		{
			if (words.Length < 2)
				output.WriteLine("unknown command: " + line);
			Engine.Frame();
			return true;
		}
		switch (words[0])
		{
		case "click":
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "press":
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			break;
		case "drag":
			string[] delta = (words.Length > 2 ? words[2] : "0 0").Split(' ');
			Vector2 d = new Vector2(float.Parse(delta[0], CultureInfo.InvariantCulture), float.Parse(delta[1], CultureInfo.InvariantCulture));
			UICamera.currentTouch = new UICamera.MouseOrTouch { delta = d };
			target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnDrag", d, SendMessageOptions.DontRequireReceiver);
			target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			break;
		case "type":
			UIInput input = target.GetComponent<UIInput>();
			if (input == null)
				output.WriteLine("no input at: " + words[1]);
			else
				input.value = words.Length > 2 ? words[2] : string.Empty;
			break;
		default:
			output.WriteLine("unknown command: " + line);
			break;
		}
		Wait(COMMAND_SECONDS);
		return true;
	}

	/// <summary>Runs the frames of that much unscaled time (at least one): a paused game still runs its frames.</summary>
	static void Wait(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30));
		for (int i = 0; i < frames && !Engine.QuitRequested; i++)
			Engine.Frame();
	}

	static string Name(GameObject go)
	{
		return go.name.Replace("(Clone)", string.Empty);
	}

	static string PathOf(GameObject go)
	{
		Transform parent = go.transform.parent;
		return parent == null ? Name(go) : PathOf(parent.gameObject) + "/" + Name(go);
	}

	static IEnumerable<GameObject> Active(GameObject go)
	{
		if (!go.activeSelf)
			yield break;
		yield return go;
		for (int i = 0; i < go.transform.childCount; i++)
			foreach (GameObject child in Active(go.transform.GetChild(i).gameObject))
				yield return child;
	}

	/// <summary>The active object whose path is PATH or ends with "/PATH": the newest one when several match,
	/// or with PATH@N the N-th of them in the order show prints them.</summary>
	static GameObject Find(string path, TextWriter output)
	{
		int at = path.LastIndexOf('@');
		int n = 0;
		if (at > 0)
			int.TryParse(path.Substring(at + 1), out n);
		string name = n > 0 ? path.Substring(0, at) : path;
		List<GameObject> found = Engine.Roots.SelectMany(Active)
			.Where(go => { string p = PathOf(go); return p == name || p.EndsWith("/" + name); }).ToList();
		GameObject target = n > 0 ? found.ElementAtOrDefault(n - 1) : found.LastOrDefault();
		if (target == null)
			output.WriteLine("no active object: " + path);
		return target;
	}

	/// <summary>The text screen: the active hierarchy, one object a line, with each widget's state.</summary>
	public static void Show(TextWriter output)
	{
		foreach (GameObject root in Engine.Roots)
			Show(root, 0, output);
	}

	static void Show(GameObject go, int depth, TextWriter output)
	{
		if (!go.activeSelf)
			return;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(Name(go));
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled)
			line.Append(" [label \"").Append(label.text).Append("\"]");
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			line.Append(" [sprite ").Append(sprite.spriteName).Append(']');
		UIInput input = go.GetComponent<UIInput>();
		if (input != null)
			line.Append(" [input \"").Append(input.value).Append("\"]");
		UIToggle toggle = go.GetComponent<UIToggle>();
		if (toggle != null)
			line.Append(" [toggle ").Append(toggle.value ? "on" : "off").Append(']');
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null)
			line.Append(" [slider ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
		UIButton button = go.GetComponent<UIButton>();
		if (button != null)
			line.Append(button.isEnabled ? " [button]" : " [button disabled]");
		output.WriteLine(line);
		for (int i = 0; i < go.transform.childCount; i++)
			Show(go.transform.GetChild(i).gameObject, depth + 1, output);
	}
}
