// Stand-in for the game's Android notification plug-in (the device's side: toasts, media scanner,
// mobile network codes). It is not that plug-in's code: it prints what the device would show and
// reads the network codes from settings.
#nullable disable
using System;
using System.IO;

public static class Notif
{
	/// <summary>Shows a short message; printed as "toast: &lt;text&gt;".</summary>
	public static void ShowToast(string text)
	{
		UnityEngine.Engine.Print("toast: " + text);
	}

	/// <summary>Asks the device to index a saved file; printed as "media scan: &lt;full path&gt;".</summary>
	public static void ScanMedia(string path)
	{
		UnityEngine.Engine.Print("media scan: " + Path.GetFullPath(path));
	}

	/// <summary>Mobile country code of the SIM: DEVICE_MCC, "510" when unset.</summary>
	public static string GetMCC()
	{
		return Environment.GetEnvironmentVariable("DEVICE_MCC") ?? "510";
	}

	/// <summary>Mobile network code of the SIM: DEVICE_MNC, "10" when unset.</summary>
	public static string GetMNC()
	{
		return Environment.GetEnvironmentVariable("DEVICE_MNC") ?? "10";
	}
}
