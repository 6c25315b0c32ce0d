/*
 * Runs the game from typed commands. Main registers both scenes, loads Menu, then reads one
 * command per line until input ends, a line reads "quit" or Engine.quit is set. Run carries out
 * each command: it steps frames, queues input, messages objects found by path, or prints the
 * visible state. An exception from a command is printed and the loop continues.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: registers the Menu and Game scenes, loads Menu, then runs typed commands from
/// standard input in fixed 1/30 s frames until quit.
/// </summary>
public static class Program
{
	const float Frame = 1f / 30;

	public static void Main()
	{
		// With the invariant culture, float.Parse and ToString("0.00") use a dot as the decimal
		// separator on any machine.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.RegisterScene("Menu", Scenes.Menu);
		Engine.RegisterScene("Game", Scenes.Game);
		Engine.LoadLevel("Menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			// A count of 3 keeps the rest of the line, spaces included, in w[2]. So "type path
			// some text" submits the whole text.
			string[] words = line.Trim().Split(' ', 3);
			try
			{
				Run(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.GetBaseException().Message);
			}
		}
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "load":
				Engine.LoadLevel(w[1]);
				break;
			case "wait":
				// Seconds are rounded to whole frames: "wait 1" runs 30 steps and "wait 0.01" (0.3
				// frames) runs none. Stepping stops early if the game quits.
				for (int i = (int)Math.Round(float.Parse(w[1]) / Frame); i > 0 && !Engine.quit; i--)
					Engine.Step(Frame);
				break;
			case "button":
				Input.PressButton(w[1]);
				break;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(w[1]));
				break;
			case "touch":
				// Words from index 2 are rejoined and split again into position x, y and delta x,
				// y. Fewer than four numbers throws, and Main reports it as an error.
				float[] v = string.Join(" ", w.Skip(2)).Split(' ').Select(float.Parse).ToArray();
				Input.AddTouch(new Touch { phase = Enum.Parse<TouchPhase>(w[1]), position = new Vector2(v[0], v[1]), deltaPosition = new Vector2(v[2], v[3]), deltaTime = Frame });
				break;
			case "click":
				Touch(w[1], "OnClick", null);
				break;
			case "press":
				Touch(w[1], "OnPress", true);
				break;
			case "check":
				// Only the word "on" sends true; any other word sends false.
				Find(w[1]).SendMessage("OnActivate", w[2] == "on", SendMessageOptions.DontRequireReceiver);
				break;
			case "slide":
				Find(w[1]).GetComponent<UISlider>().sliderValue = float.Parse(w[2]);
				break;
			case "type":
				var input = Find(w[1]);
				input.GetComponent<UIInput>().text = w.Length > 2 ? w[2] : "";
				input.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
				break;
			case "push":
				Prime31.GoogleCloudMessaging.Push(string.Join(" ", w.Skip(1)));
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("error: unknown command " + w[0]);
				break;
		}
	}

	static GameObject Find(string path)
	{
		// A null from GameObject.Find becomes an error naming the path, which Main prints, instead
		// of failing later on a null object.
		return GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);
	}

	/// <summary>
	/// A touch on an object; a button the scripts disabled takes none, as in NGUI.
	/// </summary>
	static void Touch(string path, string message, object value)
	{
		var target = Find(path);
		var button = target.GetComponent<UIButton>();
		if (button == null || button.isEnabled)
			target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}

	static string Path(Transform t)
	{
		// Joins names from the root down with slashes: a child Play of Panel under root UI gives
		// "UI/Panel/Play".
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// What a player would see: active labels, sprites, playing sounds and GUI text, then a status line.
	/// </summary>
	static void Show()
	{
		foreach (var g in Engine.Objects)
		{
			foreach (var label in g.GetComponents<UILabel>())
				if (label.text != "")
					Console.WriteLine("label " + Path(g.transform) + ": " + label.text);
			foreach (var sprite in g.GetComponents<UISprite>())
				Console.WriteLine("sprite " + Path(g.transform) + ": " + sprite.spriteName);
			foreach (var texture in g.GetComponents<UITexture>())
				if (texture.mainTexture != null)
					Console.WriteLine("texture " + Path(g.transform) + ": " + texture.mainTexture.name);
			foreach (var audio in g.GetComponents<AudioSource>())
				if (audio.isPlaying)
					Console.WriteLine("audio " + Path(g.transform) + ": volume " + audio.volume.ToString("0.00"));
		}
		foreach (string text in Engine.gui)
			Console.WriteLine(text);
		var holder = GameObject.Find("Static");
		var main = holder == null ? null : holder.GetComponent<MainScript>();
		// weapon is a non-public instance field, so it is read by reflection. With no "Static"
		// object holding a MainScript, form and weapon both show "-".
		object weapon = main == null ? "-" : typeof(MainScript).GetField("weapon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
		Console.WriteLine("status scene={0} meters={1} gems={2} state={3} form={4} weapon={5} balance={6}",
			Application.loadedLevelName, GameStats.currentMeters, GameStats.coins, GameStats.state,
			main == null ? "-" : main.GetPlayerType(), weapon, LocalStoreInfo.CurrencyBalance);
	}
}
