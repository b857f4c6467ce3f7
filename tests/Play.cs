using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes on typed commands, the way a player drives them.</summary>
static class Play
{
	/// <summary>A fresh data folder (prefs, pictures) for one player's device.</summary>
	public static string NewDevice()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_DATA", dir);
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Environment.SetEnvironmentVariable("RANDOM_SEED", "1");
		UnityEngine.Engine.Reset();
		return dir;
	}

	/// <summary>Runs a scene on the commands (one a line) on the current device; the printed lines.</summary>
	public static List<string> Run(string scene, string commands)
	{
		UnityEngine.Engine.Echo = false;
		return Example.Host.Run(scene, commands);
	}

	/// <summary>Runs a scene on a fresh device.</summary>
	public static List<string> Fresh(string scene, string commands)
	{
		NewDevice();
		return Run(scene, commands);
	}

	/// <summary>
	/// Runs the example as its own program under Debian's faketime, for jobs that hang on the
	/// device's date or hour; the printed lines.
	/// </summary>
	public static List<string> At(string date, string scene, string commands, params string[] env)
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "example.dll");
		var start = new ProcessStartInfo("faketime") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		start.ArgumentList.Add(date);
		start.ArgumentList.Add("dotnet");
		start.ArgumentList.Add(dll);
		start.ArgumentList.Add(scene);
		start.Environment["GAME_DATA"] = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		start.Environment["LANG"] = "en_US.UTF-8";
		for (int i = 0; i + 1 < env.Length; i += 2) start.Environment[env[i]] = env[i + 1];
		using (Process p = Process.Start(start))
		{
			p.StandardInput.Write(commands);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
		}
	}

	/// <summary>The lines of a `show` that name the object.</summary>
	public static string Shown(List<string> lines, string name)
	{
		return lines.LastOrDefault(l => l.StartsWith("  " + name + " at "));
	}
}
