// The tests' way into the game: a new start of the player, as a new process has it (the game's
// statics fresh) with a PlayerPrefs file of the test's own, then the player's own commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// A new start on the given platform; with keepSave the save of the start before is read back.
	public static void NewStart(bool keepSave = false, RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		if(initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			List<Type> types = new List<Type>(typeof(Common).Assembly.GetTypes()) { typeof(ADBEvent), typeof(StoreKitEventListener), typeof(GameCenterCore) };
			foreach(Type t in types)
				if(!t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
					foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(!f.IsLiteral && !f.IsInitOnly)
							initial[f] = Copy(f.GetValue(null));
		}
		foreach(KeyValuePair<FieldInfo, object> p in initial)
			p.Key.SetValue(null, Copy(p.Value));
		Engine.errors = 0;
		Engine.quit = false;
		Time.timeScale = 1;
		if(!keepSave)
		{
			string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
			PlayerPrefs.path = file;
		}
		else
			PlayerPrefs.path = PlayerPrefs.path;
		UnityEngine.Random.seed = 1;
		Engine.platform = platform;
		Player.Start();
	}

	// The statics as the first start found them.
	static Dictionary<FieldInfo, object> initial;

	static object Copy(object value)
	{
		if(value is Array)
			return ((Array)value).Clone();
		return value is System.Collections.ICollection ? Activator.CreateInstance(value.GetType(), value) : value;
	}

	// What the commands print.
	public static string Output(params string[] lines)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Run(lines);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static void Run(params string[] lines)
	{
		foreach(string line in lines)
			Player.Run(line);
	}

	// Into the game from the main menu (or a start button of scene select), with the tutorial's helps marked as seen.
	public static GameControl ToGame(bool helps = false, string start = "StartGame")
	{
		if(!helps)
		{
			for(int i = 0; i < Common.iHelpFin.Length; i++)
				Common.iHelpFin[i] = true;
			Common.iHelpIndex = Common.iHelpFin.Length;
		}
		Run("press " + start, "wait 0.2");
		Assert.Equal("gameScenes", Application.loadedLevelName);
		return Control;
	}

	public static GameControl Control { get { return GameObject.FindWithTag("GameController").GetComponent<GameControl>(); } }
	public static GameGUI Gui { get { return GameObject.FindWithTag("GameGUI").GetComponent<GameGUI>(); } }

	public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	public static string Label(string name) { return Find<UILabel>(name).text; }
}
