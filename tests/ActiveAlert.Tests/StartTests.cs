/*
 * Starts the program through Main and through Program.Start and checks the first screen and the
 * state read from the config. Exit then finish must run in that order: AppExitInstance clears the
 * running flag, the main window and the view, then AppFinish clears the config.
 */
using System;
using System.IO;
using Xunit;

/// <summary>Start and close.</summary>
public unsafe class StartTests
{
	[Fact]
	public void StartShowsTabsAndCloseEnds()
	{
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		Console.SetIn(new StringReader("close\n"));
		Assert.Equal(0, Module1.Main(new[] { Program.Config() }));
		Assert.Contains("tab 1004: [Video Setup] | System Setup | Multiview Calibration", screen.ToString());
		Assert.Contains("show Video Setup", screen.ToString());
	}

	[Fact]
	public void StartReadsConfigAndExitClearsState()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		Assert.Equal(1, app->m_readConfigCmdLine);
		Assert.Equal(1, app->m_activeAlertRunning);
		Assert.Equal(-1, app->m_selectedChannel);
		Assert.Equal(1, app->m_hiddenExtMask);
		// The int at offset 208 of the dialog equals the app's address.
		Assert.Equal((int)app, Program.At(Program.Dlg(app), 208));
		// Empty input ends the loop, which closes the main window.
		Program.Run(app, "");
		Assert.Equal(1, Program.Dlg(app)->m_dialog.m_bEnded);
		Module1.AppExitInstance(app);
		Assert.Equal(0, app->m_activeAlertRunning);
		Assert.Equal(0, app->m_mainWindow);
		Assert.True(app->m_activeAlert == null);
		Module1.AppFinish(app);
		Assert.True(app->m_config == null);
	}
}
