/*
 * Switches tabs with typed select actions and checks which page shows, the refusals, and how
 * hidden tabs shift positions. The dialog's int at offset 292 follows the page slot, which differs
 * from the visible index when an earlier tab is hidden; DlgGetVisibleTabIndex turns the slot into
 * that index.
 */
using Xunit;

/// <summary>Switching tabs, the vetoes and the visibility rules.</summary>
public unsafe class TabTests
{
	[Fact]
	public void SelectSwitchesPage()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		string screen = Program.Run(app, "select 1004 1\n");
		Assert.Equal(1, Program.At(Program.Dlg(app), 292));
		Assert.Contains("hide Video Setup", screen);
		Assert.Contains("show System Setup", screen);
	}

	[Fact]
	public void VideoSetupWithUnsavedEditsVetoesUnlessDiscarded()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		app->m_videoSetupDlg->m_needToSave = 1;
		// With unsaved video setup edits, no refuses the switch and keeps slot 0, while yes clears
		// m_needToSave and switches.
		string screen = Program.Run(app, "select 1004 1\nno\n");
		Assert.Contains("tab 1004: change refused", screen);
		Assert.Equal(0, Program.At(Program.Dlg(app), 292));
		app = Program.Start(Program.Config());
		app->m_videoSetupDlg->m_needToSave = 1;
		Program.Run(app, "select 1004 1\nyes\n");
		Assert.Equal(1, Program.At(Program.Dlg(app), 292));
		Assert.Equal(0, app->m_videoSetupDlg->m_needToSave);
	}

	[Fact]
	public void CalibrationPickingVetoesLeaving()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		// Once picking has started, selecting the same tab is allowed, but leaving prints one
		// message and stays on slot 3.
		string screen = Program.Run(app, "select 1004 2\npick 2021 10 10\nrpick 2021 400 10\nclick 1435\nselect 1004 2\nselect 1004 0\n");
		Assert.Contains("message: Finish picking the calibration point first.", screen);
		Assert.Single(screen.Split('\n'), l => l.StartsWith("message"));
		Assert.Equal(3, Program.At(Program.Dlg(app), 292));
	}

	[Fact]
	public void VisibilityRulesHideTabsAndKeepPositions()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CActiveAlertDlg* dlg = Program.Dlg(app);
		// Hiding config and showing Extra lists System Setup | Extra | Multiview Calibration: the
		// first visible tab is slot 1 and visible 2 is slot 3, and hiding Extra again turns slot 3
		// into visible 1.
		app->m_hiddenConfigMask = 1;
		app->m_hiddenExtMask = 0;
		Module1.AppUpdateTabs(app);
		Assert.Contains("tab 1004: [System Setup] | Extra | Multiview Calibration", Program.Screen.ToString());
		Assert.Equal(1, Program.At(dlg, 292));
		Program.Run(app, "select 1004 2\n");
		Assert.Equal(3, Program.At(dlg, 292));
		Assert.Equal(2, Module1.DlgGetVisibleTabIndex(dlg));
		app->m_hiddenExtMask = 1;
		Module1.AppUpdateTabs(app);
		Assert.Equal(1, Module1.DlgGetVisibleTabIndex(dlg));

		// With only one valid channel, the calibration tab is left out.
		app = Program.Start(Program.Config("<ActiveAlertConfig><Channel id=\"1\"/><Channel id=\"2\" valid=\"0\"/></ActiveAlertConfig>"));
		Assert.Equal("tab 1004: [Video Setup] | System Setup", Program.Last("tab 1004"));
	}

	[Fact]
	public void VisibleTabIndexSkipsHiddenTabsBeforeTheSlot()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CActiveAlertDlg* dlg = Program.Dlg(app);
		byte* b = (byte*)dlg;
		b[324] = 1;
		b[325] = 1;
		b[326] = 1;
		*(int*)(b + 292) = 0;
		// With these flags set, slot 0 gives 0, and slots 2, 3 and 4 all give 1, because only one
		// visible tab comes before each of them.
		Assert.Equal(0, Module1.DlgGetVisibleTabIndex(dlg));
		*(int*)(b + 292) = 2;
		Assert.Equal(1, Module1.DlgGetVisibleTabIndex(dlg));
		*(int*)(b + 292) = 3;
		Assert.Equal(1, Module1.DlgGetVisibleTabIndex(dlg));
		*(int*)(b + 292) = 4;
		Assert.Equal(1, Module1.DlgGetVisibleTabIndex(dlg));
	}
}
