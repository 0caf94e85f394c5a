// The start: registers the scenes, opens mainMenu and runs frames from typed commands, one a line,
// read from standard input or from the file named on the command line; --android first runs the
// phone's paths (touches, the back key).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Scripted lines run until end of input or until Engine.quit is set. A bad line is reported as
	/// "? line: message" and the run goes on. Only format, argument and index errors are caught
	/// this way, so any other exception ends the program. The exit code is always 0.
	/// </summary>
	static int Main(string[] args)
	{
		if(args.Length > 0 && args[0] == "--android")
		{
			Engine.platform = RuntimePlatform.Android;
			// Drops the flag so that a script file name, if given, is again args[0].
			args = args[1..];
		}
		// Runs before any input is read, so the first command already acts on mainMenu.
		Start();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while(!Engine.quit && (line = input.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch(Exception e) when(e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line + ": " + e.Message);
			}
		}
		return 0;
	}

	public static void Start()
	{
		Scenes.Register();
		Engine.LoadScene("mainMenu");
	}

	public static void Frames(float seconds)
	{
		// The frame count is the seconds divided by the frame time, rounded. With a 0.02 s frame
		// time, "wait 0.5" runs 25 frames. Math.Round rounds halves to even, so exactly half a
		// frame gives 0 frames, and a negative time runs none.
		for(int i = (int)Math.Round(seconds / Engine.frameTime); i > 0; i--)
			Engine.Frame();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any system locale. Bad text throws
	/// FormatException, which Main reports.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Run(string line)
	{
		// A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty words
		// left by repeated spaces. A command missing its arguments then throws
		// IndexOutOfRangeException at w[1] or w[2].
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped.
		if(w.Length == 0 || w[0].StartsWith("#"))
			return;
		switch(w[0])
		{
		case "wait":
			Frames(Number(w[1]));
			break;
		case "click":
			// Press and release fall in separate frames, so scripts see a down frame and then an
			// up frame at the same point.
			Engine.MouseDown(Number(w[1]), Number(w[2]));
			Engine.Frame();
			Engine.MouseUp(Number(w[1]), Number(w[2]));
			Engine.Frame();
			break;
		case "key":
			// An unknown key name makes Enum.Parse throw ArgumentException. Only a key-down is
			// sent; no key-up follows.
			Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			Engine.Frame();
			break;
		case "press":
			Press(w[1]);
			Engine.Frame();
			break;
		case "show":
			Console.WriteLine(Status());
			break;
		default:
			// Thrown as FormatException so that Main's filter reports it and goes on.
			throw new FormatException("unknown command");
		}
	}

	// An NGUI click: OnClick goes to the active object of that name, unless its button is disabled.
	static void Press(string name)
	{
		GameObject go = GameObject.Find(name);
		// An object with no UIButton is still sent OnClick, because only a found button can block
		// it.
		UIButton button = go ? go.GetComponent<UIButton>() : null;
		if(!go)
			Console.WriteLine("no active button " + name);
		else if(button && !button.isEnabled)
			Console.WriteLine(name + " is disabled");
		else
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The first line summarizes money, level and energy, plus game state when a GameController
	/// object exists. Then come pets (dragons in the ground) and garden icons with their screen
	/// positions, then every UILabel's text. Dragons not in the ground are only counted.
	/// </summary>
	public static string Status()
	{
		List<string> lines = new List<string>();
		string s = Application.loadedLevelName + " money=" + Common.GetMoney() + " level=" + Common.GetGameLevel() + " energy=" + Common.GetEnergy();
		GameObject control = GameObject.FindWithTag("GameController");
		if(control)
		{
			GameControl gc = control.GetComponent<GameControl>();
			GardenData garden = Common.GetGardenData();
			int dragons = 0;
			foreach(Dragon d in UnityEngine.Object.FindObjectsOfType<Dragon>())
			{
				if(d.GetState() != Dragon.DRAGON_STATE.IN_GROUND)
					dragons++;
				else
					lines.Add("pet " + d.GetIndex() + " at " + Screen(d.transform.position));
			}
			foreach(GardenIconBtn icon in UnityEngine.Object.FindObjectsOfType<GardenIconBtn>())
				lines.Add((icon.CompareTag("MoneyBtn") ? "bonus" : "hungry") + " icon of pet " + icon.GetIndex() + " at " + Screen(icon.transform.position));
			s += " state=" + gc.GetGameState() + " gun=" + gc.GetGun().GetGunType() + " bullets=" + gc.GetBulletListCount() + " dragons=" + dragons
				+ " pets=" + garden.GetDragonCount() + " eggs=" + garden.GetEggCount() + " garden=" + garden.GetLevel();
		}
		foreach(UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			lines.Add(label.name + ": " + label.text);
		// Inserted last so the summary heads the output, even though pets and icons were added
		// while it was still being built.
		lines.Insert(0, s);
		return string.Join(Environment.NewLine, lines);
	}

	static string Screen(Vector3 world)
	{
		// Relies on a camera tagged MainCamera. The coordinates are truncated to whole pixels so
		// they can be pasted into a click command.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return (int)p.x + " " + (int)p.y;
	}
}
