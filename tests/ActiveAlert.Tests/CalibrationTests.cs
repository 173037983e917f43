/*
 * Drives the multiview calibration page with typed actions and checks three things: the printed
 * screen, the saved config file and the dialog's raw memory. Each test starts a fresh app on a
 * temporary copy of the example config. Pair opens tab 2 of control 1004 and picks two images on
 * control 2021, which leaves the page with a listed point pair to edit, reset or save. Data
 * reaches the dialog's CalibrationData object so that point counts can be checked apart from the
 * screen.
 */
using System.IO;
using System.Runtime.InteropServices;
using SelvoVan.AEConfigurationControls;
using Xunit;

/// <summary>The multiview calibration page.</summary>
public unsafe class CalibrationTests
{
	/// <summary>
	/// The first pick is at x=10 and the second at x=400; swapping these x values gives a map that
	/// MultiviewCalibrationStoreData refuses.
	/// </summary>
	private const string Pair = "select 1004 2\npick 2021 10 10\nrpick 2021 400 10\n";

	/// <summary>
	/// Treats the int at offset 884 of the dialog as a GCHandle and casts its target to
	/// CalibrationData.
	/// </summary>
	private static CalibrationData Data(CDlgMultiviewCalibration* dlg) => (CalibrationData)GCHandle.FromIntPtr(new System.IntPtr(Program.At(dlg, 884))).Target;

	[Fact]
	public void PickingAddsPointPairAndSaveWritesIt()
	{
		string file = Program.Config();
		CActiveAlertApp* app = Program.Start(file);
		// click 1435 starts a new pair, the picks on 1447 and 1448 place its two points, and click
		// 1436 saves; each coordinate is listed and written doubled, so pick (40,60) becomes
		// (80,120) and (100,120) becomes (200,240).
		string screen = Program.Run(app, Pair + "click 1435\npick 1447 40 60\npick 1448 100 120\nclick 1436\n");
		Assert.Contains("static 1447: image 0: (100,80)", screen);
		Assert.Contains("button 1435 enabled", screen);
		Assert.Contains("cursor: cross", screen);
		Assert.Contains("list 11001: 1: (100,80) - (120,90) | 2: (80,120) - (200,240)", screen);
		Assert.Contains("leftX=\"80\" leftY=\"120\" rightX=\"200\" rightY=\"240\"", File.ReadAllText(file));
		Assert.False(Module1.AppHasChanges((uint)app));
	}

	[Fact]
	public void SelectedPointBlinksUntilDeselected()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CDlgMultiviewCalibration* dlg = app->m_multiviewCalibrationDlg;
		// Selecting row 0 starts the blink, and 600 ms is long enough for the point on 1448 to
		// print in both colours, while the bracketed selected row prints once.
		string screen = Program.Run(app, Pair + "select 11001 0\nwait 600\n");
		Assert.Contains("static 1448: image 1: [(120,90) #0000ff]", screen);
		Assert.Contains("static 1448: image 1: [(120,90) #ffffff]", screen);
		Assert.Single(screen.Split('\n'), l => l.StartsWith("list 11001: [1"));
		Assert.Equal(0, ((byte*)dlg)[912]);
		// Clearing state bit 2 of row 0 through the list control deselects it without a typed
		// action, and the int at offset 900 drops to -1.
		Module1.ListCtrlSetItemState(&dlg->m_pointList, 0, 0u, 2u);
		Assert.Equal(-1, Program.At(dlg, 900));
		Program.Run(app, "wait 300\n");
		Assert.Equal("static 1447: image 0: (100,80)", Program.Last("static 1447"));
		// After deselection, the plain point comes back on 1447 and a further 1000 ms prints no
		// static line, so the blink has stopped.
		Assert.DoesNotContain("static", Program.Run(app, "wait 1000\n"));
	}

	[Fact]
	public void CameraMapResetAndOutOfRangeCount()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CDlgMultiviewCalibration* dlg = app->m_multiviewCalibrationDlg;
		Program.Run(app, "select 1004 2\npick 2021 400 10\nrpick 2021 10 10\n");
		Assert.False(Module1.MultiviewCalibrationStoreData(dlg, false));
		// The value 3 at offset 292 is the calibration page's slot, not its visible tab index 2.
		Assert.Equal(3, Program.At(Program.Dlg(app), 292));
		// click 1437 clears the camera map: the display at offset 608 has image index -1, and the
		// store that failed before now succeeds.
		Program.Run(app, "click 1437\n");
		Assert.Equal(-1, AEConfigurationToolFR.Module1.CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)((byte*)dlg + 608)));
		Assert.True(Module1.MultiviewCalibrationStoreData(dlg, false));
		Program.Run(app, Pair + "select 1462 0\n");
		Assert.Equal(-1, AEConfigurationToolFR.Module1.CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)((byte*)dlg + 368)));
	}

	[Fact]
	public void ResetDropsUnsavedPairsAndEndsTheBlink()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CDlgMultiviewCalibration* dlg = app->m_multiviewCalibrationDlg;
		Program.Run(app, Pair + "click 1435\npick 1447 40 60\npick 1448 100 120\nselect 11001 0\nclick 1437\nwait 300\n");
		// Resetting while a new pair is unsaved and a row is selected ends the blink as well.
		Assert.DoesNotContain("static", Program.Run(app, "wait 1000\n"));
		Program.Run(app, Pair);
		// Reopening the page shows only the pair from the config, so the reset dropped the unsaved
		// one.
		Assert.Equal(1, Data(dlg).GetCalibrationPointCount(0, 1));
		Assert.Equal("list 11001: 1: (100,80) - (120,90)", Program.Last("list 11001"));
	}

	[Fact]
	public void HiddenPageAndPairChangesAddNoPointAndOneImageIsNoPair()
	{
		string file = Program.Config();
		string text = File.ReadAllText(file);
		CActiveAlertApp* app = Program.Start(file);
		CDlgMultiviewCalibration* dlg = app->m_multiviewCalibrationDlg;
		Program.Run(app, "click 1436\n");
		// Saving while the page has not been shown leaves the file unchanged.
		Assert.Equal(text, File.ReadAllText(file));
		// Changing the pair with select 1462 or reloading with menu 32775 in the middle of picking
		// writes no -1 coordinate, and the save button is enabled again afterwards.
		Program.Run(app, Pair + "click 1435\nselect 1462 0\npick 1447 40 60\npick 1448 100 120\nclick 1436\n");
		Assert.DoesNotContain("\"-1\"", File.ReadAllText(file));
		Assert.Equal("button 1436 enabled", Program.Last("button 1436"));
		Program.Run(app, Pair + "click 1435\nmenu 32775\npick 1447 40 60\npick 1448 100 120\nclick 1436\n");
		Assert.DoesNotContain("\"-1\"", File.ReadAllText(file));
		// Picking the same x for both images makes no pair, leaving display 608 at -1; a single
		// pick leaves display 368 at -1.
		Program.Run(app, "pick 2021 10 10\nrpick 2021 10 10\n");
		Assert.Equal(-1, AEConfigurationToolFR.Module1.CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)((byte*)dlg + 608)));
		Program.Run(app, "pick 2021 10 10\n");
		Assert.Equal(-1, AEConfigurationToolFR.Module1.CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)((byte*)dlg + 368)));
	}

	[Fact]
	public void RegisteredMessagesAndShowReload()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CDlgMultiviewCalibration* dlg = app->m_multiviewCalibrationDlg;
		int hWnd = dlg->m_dialog.wnd._hWnd;
		Program.Run(app, Pair);
		*(int*)((byte*)dlg + 908) = 5;
		// The int at offset 876 is used as a message id: id+7 returns 0 and leaves 908 at 5, while
		// the id itself sets 908 to 0 and 904 to 1.
		Assert.Equal(0, Module1.SendMessageA(hWnd, (uint)Program.At(dlg, 876) + 7u, 0u, 0));
		Assert.Equal(5, Program.At(dlg, 908));
		Module1.SendMessageA(hWnd, (uint)Program.At(dlg, 876), 0u, 0);
		Assert.Equal(0, Program.At(dlg, 908));
		Assert.Equal(1, Program.At(dlg, 904));
		// Clearing the points in the config does not change the page data until the page is
		// selected again, after which the count is 0.
		Module1.ae_config_clear_calibration_points(app->m_config);
		Assert.Equal(1, Data(dlg).GetCalibrationPointCount(0, 1));
		Program.Run(app, "select 1004 0\nselect 1004 2\n");
		Assert.Equal(0, Data(dlg).GetCalibrationPointCount(0, 1));
	}
}
