/*
 * Calls the app's config functions directly on a started app and checks its fields, the return
 * values and the saved file. Reload keeps zone maxima at positions the config doesn't fill, import
 * keeps the change flags, and save refuses while the config is locked. The database and admin
 * parsers report unreadable XML as a message line, and security requests report only the engine's
 * refusals.
 */
using System.IO;
using Xunit;

/// <summary>Reading, reloading and saving the config, and the requests on it.</summary>
public unsafe class ConfigTests
{
	[Fact]
	public void ReloadHandsHighestZonePerPositionAndSkipsInvalid()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		CActiveAlertView* view = app->m_activeAlert;
		// The example config gives maximum zone 7 at position 0 and 2 at position 1.
		Assert.Equal(7, view->m_maxZone[0]);
		Assert.Equal(2, view->m_maxZone[1]);
		view->m_maxZone[2] = 99;
		// Reload with mode 0 returns 1 and clears changes, yet the 99 set by hand at position 2
		// survives it.
		Assert.Equal(1, Module1.AppReloadFromConfig(app, 0));
		Assert.Equal(99, view->m_maxZone[2]);
		Assert.False(Module1.AppHasChanges((uint)app));
	}

	[Fact]
	public void ImportingKeepsChangeFlags()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		app->m_selectedChannel = 1;
		app->m_selectedZone = 5;
		Assert.True(Module1.AppSetActiveZone(app));
		// Mode 1 leaves the change flag set, and selecting zone 6 afterwards returns false.
		Module1.AppReloadFromConfig(app, 1);
		Assert.True(Module1.AppHasChanges((uint)app));
		app->m_selectedZone = 6;
		Assert.False(Module1.AppSetActiveZone(app));
	}

	[Fact]
	public void SaveWritesFileUnlessRefused()
	{
		string file = Program.Config();
		CActiveAlertApp* app = Program.Start(file);
		app->m_selectedChannel = 2;
		app->m_selectedZone = 2;
		Module1.AppSetActiveZone(app);
		app->m_configLocked = 1;
		// While m_configLocked is 1, save returns 0, counts no valid channels and writes no
		// ActiveZone; once unlocked, it counts 2 valid and 1 selected channel and writes channel 2
		// zone 2.
		Assert.Equal(0, Module1.AppSaveConfig(app));
		Assert.Equal(0, app->m_numValidChannels);
		Assert.DoesNotContain("ActiveZone", File.ReadAllText(file));
		app->m_configLocked = 0;
		Assert.Equal(1, Module1.AppSaveConfig(app));
		Assert.Equal(2, app->m_numValidChannels);
		Assert.Equal(1, app->m_numSelectedChannels);
		Assert.Contains("<ActiveZone channel=\"2\" zone=\"2\"", File.ReadAllText(file));
	}

	[Fact]
	public void SystemConfigParsersAndRestore()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		Module1.AppParseDatabaseConfig(app, Module1.NativeString("<DatabaseProperties><Host>db1</Host></DatabaseProperties>"));
		// Restore lists nothing from the parsed database properties; only those parsed into
		// m_initConfigTmp show up, as Port = 5432.
		Module1.AppRestoreSystemConfig(app);
		Assert.Null(Program.Last("list 1020"));
		Module1.AppParseDatabaseConfig(app, Module1.NativeString("<Other/>"));
		Assert.Equal("message: Unable to read the database configuration XML.", Program.Last("message"));
		string init = "<DatabaseProperties><Port>5432</Port></DatabaseProperties>";
		Module1.ae_xml_parse_database_properties(Module1.NativeString(init), init.Length, app->m_initConfigTmp, null, null, null);
		Module1.AppRestoreSystemConfig(app);
		Assert.Equal("list 1020: Port = 5432", Program.Last("list 1020"));
		// Unclosed admin XML is reported and leaves m_hvaServerConfigured at 0; well-formed XML
		// sets it to 1, and an empty string leaves it at 1.
		Module1.AppParseFusionAdminInfo(app, Module1.NativeString("<FusionAdminInfo><User>admin"));
		Assert.Equal("message: Unable to read the fusion admin XML.", Program.Last("message"));
		Assert.Equal(0, app->m_hvaServerConfigured);
		Module1.AppParseFusionAdminInfo(app, Module1.NativeString("<FusionAdminInfo><User>admin</User></FusionAdminInfo>"));
		Assert.Equal(1, app->m_hvaServerConfigured);
		Module1.AppParseFusionAdminInfo(app, Module1.NativeString(""));
		Assert.Equal(1, app->m_hvaServerConfigured);
	}

	[Fact]
	public void SecurityRequestsGoToTheEngine()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		// Shutdown passes silently and clear is refused once; after reboot, clear and shutdown
		// both pass, so exactly one message line is printed.
		Module1.AppRequestSecurityShutdown(app);
		Assert.Null(Program.Last("message"));
		Module1.AppRequestSecurityClear(app);
		Assert.Equal("message: The engine refused the request.", Program.Last("message"));
		Module1.AppRequestSecurityReboot(app);
		Module1.AppRequestSecurityClear(app);
		Module1.AppRequestSecurityShutdown(app);
		Assert.Single(Program.Screen.ToString().Split('\n'), l => l.StartsWith("message"));
	}

	[Fact]
	public void ProductAndVideoInputRulesAndLock()
	{
		CActiveAlertApp* app = Program.Start(Program.Config());
		// With the example config, products 1 and 2 have one channel each, product 2 rejects no
		// video but allows a camera, and only channel 0 has a frame, 640 wide.
		Assert.Equal(1, Module1.AppGetNumChannelsOfProduct(app, 1));
		Assert.Equal(1, Module1.AppGetNumChannelsOfProduct(app, 2));
		Assert.Equal(1, Module1.AppGetDefaultProductType(app));
		Assert.Equal(1, Module1.AppIsVideoInputAllowed(app, 1, AE_VideoInputType.AE_VIDEO_INPUT_JPEGSLIDESHOW));
		Assert.Equal(0, Module1.AppIsVideoInputAllowed(app, 2, AE_VideoInputType.AE_VIDEO_INPUT_NoVideo));
		Assert.Equal(1, Module1.AppIsVideoInputAllowed(app, 2, AE_VideoInputType.AE_VIDEO_INPUT_CAMERA));
		Module1.AppLockAlertView(app, true);
		Assert.Equal(1, app->m_activeAlert->m_locked);
		AE_Image* frame = Module1.AppGetCameraFrame(app, 0);
		Assert.Equal(640, frame->width);
		Assert.True(Module1.AppGetCameraFrame(app, 2) == null);
	}
}
