using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as its Main does, with typed actions on standard input.</summary>
internal static unsafe class Program
{
	internal static StringWriter Screen;

	/// <summary>A fresh copy of the example config, so that saving tests don't change it.</summary>
	internal static string Config(string xml = null)
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, xml ?? File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example-config.xml")));
		return path;
	}

	internal static CActiveAlertApp* Start(string config)
	{
		Screen = new StringWriter();
		Console.SetOut(Screen);
		CActiveAlertApp* app = (CActiveAlertApp*)Module1.GetActiveAlertAppRuntimeClass()->m_pfnCreateObject();
		Assert.True(Module1.AppInitInstance(app, config));
		return app;
	}

	/// <summary>Runs the loop over the typed actions; the end of input closes the main window.</summary>
	internal static string Run(CActiveAlertApp* app, string actions)
	{
		int seen = Screen.ToString().Length;
		Console.SetIn(new StringReader(actions));
		Module1.CWinAppRun((CWinApp*)app);
		return Screen.ToString().Substring(seen);
	}

	/// <summary>The last line printed that starts with prefix.</summary>
	internal static string Last(string prefix)
	{
		string[] lines = Screen.ToString().Replace("\r", "").Split('\n');
		return Array.FindLast(lines, l => l.StartsWith(prefix, StringComparison.Ordinal));
	}

	internal static CActiveAlertDlg* Dlg(CActiveAlertApp* app) => (CActiveAlertDlg*)app->m_mainWindow;

	internal static int At(void* p, int offset) => *(int*)((byte*)p + offset);
}
