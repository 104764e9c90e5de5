using System;
using System.IO;
using System.Runtime.CompilerServices;

// The settings every test starts from, unless the test sets its own: save files and paired devices in a fresh
// folder, and the studio's servers sent to the stand-in server's folder (stubs/Server), so no test leaves this machine.
static class Settings
{
	[ModuleInitializer]
	internal static void Init()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
		Default("UNITY_PERSISTENT_DATA_PATH", dir);
		Default("WIFI_DIRECT_DIR", Path.Combine(dir, "wifi"));
		Default("UNITY_HOST_MAP", "functions.studio.example=" + Server + ";functions.example=" + Server + ";www.studio.example=" + Server);
	}

	public static readonly string Server = Folder();

	static string Folder([CallerFilePath] string here = "")
	{
		return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "Server"));
	}

	static void Default(string name, string value)
	{
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name)))
			Environment.SetEnvironmentVariable(name, value);
	}
}
