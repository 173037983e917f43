using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	private static int s_appClassTable;
	private static AFX_MSGMAP* s_appMessageMap;
	private static CRuntimeClass* s_appRuntimeClass;
	private static CRuntimeClass* s_dlgRuntimeClass;

	/// <summary>
	/// What MFC's WinMain does for this app: the app through its runtime class, InitInstance, the
	/// message loop, then ExitInstance and the teardown.
	/// </summary>
	[STAThread]
	internal static int Main(string[] args)
	{
		CActiveAlertApp* app = (CActiveAlertApp*)GetActiveAlertAppRuntimeClass()->m_pfnCreateObject();
		if (AppInitInstance(app, args.Length > 0 ? args[0] : null))
		{
			CWinAppRun((CWinApp*)app);
		}
		int result = AppExitInstance(app);
		AppFinish(app);
		return result;
	}

	/// <summary>
	/// Starts GDI+, reads the config file named on the command line, creates the main dialog
	/// (the app at dialog+208, the dialog in m_mainWindow) and the alert view, then starts.
	/// </summary>
	internal static bool AppInitInstance(CActiveAlertApp* self, string configFile)
	{
		GdiplusStartup(&self->m_gdiplusToken);
		if (configFile != null && AppReadConfig(self, NativeString(configFile)))
		{
			self->m_readConfigCmdLine = 1;
		}
		CActiveAlertDlg* dlg = (CActiveAlertDlg*)GetActiveAlertDlgRuntimeClass()->m_pfnCreateObject();
		*(int*)((nint)dlg + 208) = (int)self;
		self->m_mainWindow = (int)dlg;
		self->m_winApp.m_pMainWnd = (int)dlg;
		self->m_activeAlert = (CActiveAlertView*)@new((uint)sizeof(CActiveAlertView));
		if (DialogCreateFromId((CDialog*)dlg, 102u, null) == 0)
		{
			return false;
		}
		DlgSetFileName(dlg, &self->m_configFile);
		DlgInvokeUpdate(dlg);
		self->m_activeAlertRunning = 1;
		AppStart(self);
		return true;
	}

	/// <summary>Reads the config file into m_config; the name is kept only when that succeeds.</summary>
	internal static bool AppReadConfig(CActiveAlertApp* self, sbyte* file)
	{
		if (ae_config_read_file(self->m_config, file) != AE_Status.AE_SUCCESS)
		{
			return false;
		}
		StringDestruct(&self->m_configFile);
		StringConstruct(&self->m_configFile, file);
		return true;
	}

	internal static CActiveAlertApp* AppConstruct(CActiveAlertApp* self)
	{
		CWinAppConstruct((CWinApp*)self);
		if (s_appClassTable == 0)
		{
			s_appClassTable = NewClassTable((delegate*<CActiveAlertApp*, AFX_MSGMAP*>)&AppGetMessageMap, null, null, null, null);
		}
		*(int*)self = s_appClassTable;
		AppInit(self);
		return self;
	}

	internal static AFX_MSGMAP* AppGetThisMessageMap()
	{
		if (s_appMessageMap == null)
		{
			s_appMessageMap = BuildMessageMap();
		}
		return s_appMessageMap;
	}

	internal static CRuntimeClass* GetActiveAlertAppThisClass()
	{
		if (s_appRuntimeClass == null)
		{
			s_appRuntimeClass = NewRuntimeClass("CActiveAlertApp", 752, &CreateActiveAlertApp);
		}
		return s_appRuntimeClass;
	}

	internal static CRuntimeClass* GetActiveAlertDlgThisClass()
	{
		if (s_dlgRuntimeClass == null)
		{
			s_dlgRuntimeClass = NewRuntimeClass("CActiveAlertDlg", 576, &CreateActiveAlertDlg);
		}
		return s_dlgRuntimeClass;
	}

	/// <summary>Saving needs a known file and an unlocked config.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppCanSaveConfig(CActiveAlertApp* self)
	{
		return !SimpleStringIsEmpty((CSimpleString*)&self->m_configFile) && self->m_configLocked == 0;
	}

	/// <summary>
	/// Runs m_cmdLineCommand: 2 writes the config to its file, 8 (with the active-zone flag) sets
	/// m_selectedChannel/m_selectedZone as the active zone. False when the command fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppRunCmdLineCommand(CActiveAlertApp* self)
	{
		switch (self->m_cmdLineCommand)
		{
		case 2:
			return ae_config_write_file(self->m_config, StringGetString(&self->m_configFile)) == AE_Status.AE_SUCCESS;
		case 8:
			return self->m_setActiveZoneCmdLine != 0 && ae_config_set_active_zone(self->m_config, self->m_selectedChannel, self->m_selectedZone) == AE_Status.AE_SUCCESS;
		default:
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppHasChanges(uint self)
	{
		return ae_config_has_changes(((CActiveAlertApp*)self)->m_config) == AE_Bool.AE_TRUE;
	}

	/// <summary>Discards the changes: the file is read again (no file: the empty config), then the
	/// pages reload.</summary>
	internal static void AppDiscardChanges(uint self)
	{
		CActiveAlertApp* app = (CActiveAlertApp*)self;
		if (SimpleStringIsEmpty((CSimpleString*)&app->m_configFile) || !AppReadConfig(app, StringGetString(&app->m_configFile)))
		{
			ae_config_reset(app->m_config);
		}
		AppReloadFromConfig(app, 0);
	}

	internal static void AppDiscardChanges(int self) => AppDiscardChanges((uint)self);

	internal static void AppStartAlerting(CActiveAlertApp* self)
	{
		self->m_activeAlertRunning = 1;
		AppReloadFromConfig(self, 0);
	}

	internal static void AppStartAlerting(int self) => AppStartAlerting((CActiveAlertApp*)self);

	internal static int AppSaveConfig(int self) => AppSaveConfig((CActiveAlertApp*)self);

	/// <summary>
	/// Shows or hides the optional tabs: video setup unless m_hiddenConfigMask, extra unless
	/// m_hiddenExtMask, calibration only with two valid channels or more (it pairs two images).
	/// </summary>
	internal static void AppUpdateTabs(CActiveAlertApp* self)
	{
		CActiveAlertDlg* dlg = (CActiveAlertDlg*)self->m_mainWindow;
		if (dlg == null)
		{
			return;
		}
		if (self->m_hiddenConfigMask != 0)
		{
			DlgHideVideoSetupTab(dlg);
		}
		else
		{
			DlgShowVideoSetupTab(dlg);
		}
		if (self->m_hiddenExtMask != 0)
		{
			DlgHideExtraTab(dlg);
		}
		else
		{
			DlgShowExtraTab(dlg);
		}
		if (ae_config_get_num_valid_channels(self->m_config) < 2)
		{
			DlgHideCalibrationTab(dlg);
		}
		else
		{
			DlgShowCalibrationTab(dlg);
		}
	}

	internal static void AppUpdateTabs(int self) => AppUpdateTabs((CActiveAlertApp*)self);

	/// <summary>Nothing in the program sets the options that lead here; it starts like the other
	/// branch of AppStart.</summary>
	internal static void AppStartWithOptions(CActiveAlertApp* self)
	{
		AppStartAlerting(self);
		AppUpdateTabs(self);
	}

	internal static void AppStopAlerting(uint self)
	{
		((CActiveAlertApp*)self)->m_activeAlertRunning = 0;
	}

	// The program shows no work for the next four commands; they stay wired and do nothing.
	internal static void bfu(uint self)
	{
	}

	internal static void bfw(uint self)
	{
	}

	internal static void bfh(uint self)
	{
	}

	internal static void bew(int self)
	{
	}

	/// <summary>Sizes the main window to width x height.</summary>
	internal static void AppSizeMainWindow(int self, int width, int height)
	{
		CWnd* dlg = (CWnd*)((CActiveAlertApp*)self)->m_mainWindow;
		if (dlg != null)
		{
			// 6 is SWP_NOMOVE | SWP_NOZORDER.
			SetWindowPos(dlg->_hWnd, 0, 0, 0, width, height, 6u);
		}
	}

	/// <summary>The system config changed: the system setup page reloads.</summary>
	internal static void AppOnSystemConfigChanged(CActiveAlertApp* self)
	{
		if (self->m_systemSetupDlg != null)
		{
			SystemSetupReload(self->m_systemSetupDlg);
		}
	}

	/// <summary>Hands a security request to the engine; a refusal is shown.</summary>
	internal static void AppSendSecurityRequest(CActiveAlertApp* self, AE_RequestType type)
	{
		if (ae_config_send_request(self->m_config, type) != AE_Status.AE_SUCCESS)
		{
			AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_REQUEST_FAILED, AE_Bool.AE_FALSE), 0u, 0u);
		}
	}

	// The alert view
	internal static void AlertViewSetLock(CActiveAlertView* self, [MarshalAs(UnmanagedType.U1)] bool @lock)
	{
		self->m_locked = @lock ? 1 : 0;
	}

	/// <summary>Clears the per-channel zone counts.</summary>
	internal static void AlertViewClearZones(CActiveAlertView* self, [MarshalAs(UnmanagedType.U1)] bool redraw)
	{
		for (int i = 0; i < 32; i++)
		{
			self->m_maxZone[i] = 0;
		}
		if (redraw)
		{
			AlertViewRedraw(self, false);
		}
	}

	/// <summary>Repaints the view; there is no screen to paint here.</summary>
	internal static void AlertViewRedraw(CActiveAlertView* self, [MarshalAs(UnmanagedType.U1)] bool redraw)
	{
	}

	internal static void AlertViewSetMaxZone(CActiveAlertView* self, int pos, int maxZone)
	{
		if (pos >= 0 && pos < 32)
		{
			self->m_maxZone[pos] = maxZone;
		}
	}

	/// <summary>The channel's current frame from the camera, null without one.</summary>
	internal static AE_Image* AlertViewGetFrame(CActiveAlertView* self, int idx)
	{
		return ae_camera_get_frame(((CActiveAlertApp*)AfxGetApp())->m_config, idx);
	}
}
