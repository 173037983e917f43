/*
 * Checks the main dialog's menu commands, the discard prompt, and which window messages end the
 * dialog. Changed makes a pending edit by setting channel 1 zone 7 active, so that discard and
 * reload have something to act on.
 */
using Xunit;

/// <summary>The main dialog's commands.</summary>
public unsafe class CommandTests
{
	private static string Changed(CActiveAlertApp* app)
	{
		app->m_selectedChannel = 1;
		app->m_selectedZone = 7;
		Assert.True(Module1.AppSetActiveZone(app));
		return Program.Screen.ToString();
	}

	[Fact]
	public void DiscardAsksOnlyWithChangesAndNoKeepsThem()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		// With nothing changed, menu 32778 asks no question; with changes, answering no keeps them
		// and yes clears them.
		Assert.DoesNotContain("message", Program.Run(app, "menu 32778\n"));
		app = Program.Start(Program.Config());
		Changed(app);
		string screen = Program.Run(app, "menu 32778\nno\n");
		Assert.Contains("message: Discard the changes to the configuration? [yes/no]", screen);
		Assert.True(Module1.AppHasChanges((uint)app));
		Program.Run(app, "menu 32778\nyes\n");
		Assert.False(Module1.AppHasChanges((uint)app));
	}

	[Fact]
	public void ToggleStopAndReloadCommands()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CActiveAlertDlg* dlg = Program.Dlg(app);
		Program.Run(app, "menu 32779\n");
		// menu 32779 toggles the byte at offset 384 of the dialog; 32775 reloads and clears the
		// change, and 32774 clears m_activeAlertRunning.
		Assert.Equal(1, ((byte*)dlg)[384]);
		Changed(app);
		Program.Run(app, "menu 32775\nmenu 32779\nmenu 32774\n");
		Assert.False(Module1.AppHasChanges((uint)app));
		Assert.Equal(0, ((byte*)dlg)[384]);
		Assert.Equal(0, app->m_activeAlertRunning);
	}

	[Fact]
	public void EnterAndEscapeDoNotCloseButCloseDoes()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CActiveAlertDlg* dlg = Program.Dlg(app);
		int hWnd = dlg->m_dialog.wnd._hWnd;
		// WM_COMMAND with ids 1 and 2 must not end the dialog, and message 0x37 returns the int at
		// offset 200.
		Module1.SendMessageA(hWnd, 273u, 1u, 0);
		Module1.SendMessageA(hWnd, 273u, 2u, 0);
		Assert.Equal(Program.At(dlg, 200), Module1.SendMessageA(hWnd, 0x37u, 0u, 0));
		Assert.Equal(0, dlg->m_dialog.m_bEnded);
		// close hides and ends the dialog, so the menu action after it is not handled.
		string screen = Program.Run(app, "close\nmenu 32779\n");
		Assert.Contains("hide ActiveAlert", screen);
		Assert.DoesNotContain("menu", screen);
		Assert.Equal(1, dlg->m_dialog.m_bEnded);
	}
}
