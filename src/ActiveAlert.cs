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
		CActiveAlertApp* app = (CActiveAlertApp*)bea()->m_pfnCreateObject();
		if (AppInitInstance(app, args.Length > 0 ? args[0] : null))
		{
			CWinAppRun((CWinApp*)app);
		}
		int result = bhf(app);
		bet(app);
		return result;
	}

	/// <summary>
	/// Starts GDI+, reads the config file named on the command line, creates the main dialog
	/// (the app at dialog+208, the dialog in m_mainWindow) and the alert view, then starts.
	/// </summary>
	internal static bool AppInitInstance(CActiveAlertApp* b, string configFile)
	{
		GdiplusStartup(&b->m_gdiplusToken);
		if (configFile != null && AppReadConfig(b, NativeString(configFile)))
		{
			b->m_readConfigCmdLine = 1;
		}
		CActiveAlertDlg* dlg = (CActiveAlertDlg*)GetActiveAlertDlgRuntimeClass()->m_pfnCreateObject();
		*(int*)((nint)dlg + 208) = (int)b;
		b->m_mainWindow = (int)dlg;
		b->m_winApp.m_pMainWnd = (int)dlg;
		b->m_activeAlert = (CActiveAlertView*)@new((uint)sizeof(CActiveAlertView));
		if (DialogCreateFromId((CDialog*)dlg, 102u, null) == 0)
		{
			return false;
		}
		DlgSetFileName(dlg, &b->m_configFile);
		DlgInvokeUpdate(dlg);
		b->m_activeAlertRunning = 1;
		bgk(b);
		return true;
	}

	/// <summary>Reads the config file into m_config; the name is kept only when that succeeds.</summary>
	internal static bool AppReadConfig(CActiveAlertApp* b, sbyte* file)
	{
		if (ae_config_read_file(b->m_config, file) != AE_Status.AE_SUCCESS)
		{
			return false;
		}
		ccq(&b->m_configFile);
		ccm(&b->m_configFile, file);
		return true;
	}

	internal static CActiveAlertApp* bef(CActiveAlertApp* b)
	{
		CWinAppConstruct((CWinApp*)b);
		if (s_appClassTable == 0)
		{
			s_appClassTable = NewClassTable((delegate*<CActiveAlertApp*, AFX_MSGMAP*>)&bed, null, null, null, null);
		}
		*(int*)b = s_appClassTable;
		bes(b);
		return b;
	}

	internal static AFX_MSGMAP* bee()
	{
		if (s_appMessageMap == null)
		{
			s_appMessageMap = BuildMessageMap();
		}
		return s_appMessageMap;
	}

	internal static CRuntimeClass* cfp()
	{
		if (s_appRuntimeClass == null)
		{
			s_appRuntimeClass = NewRuntimeClass("CActiveAlertApp", 752, &bdz);
		}
		return s_appRuntimeClass;
	}

	internal static CRuntimeClass* cci()
	{
		if (s_dlgRuntimeClass == null)
		{
			s_dlgRuntimeClass = NewRuntimeClass("CActiveAlertDlg", 576, &CreateActiveAlertDlg);
		}
		return s_dlgRuntimeClass;
	}

	/// <summary>Saving needs a known file and an unlocked config.</summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bgs(CActiveAlertApp* b)
	{
		return !bzx((CSimpleString*)&b->m_configFile) && b->m_configLocked == 0;
	}

	/// <summary>
	/// Runs m_cmdLineCommand: 2 writes the config to its file, 8 (with the active-zone flag) sets
	/// m_selectedChannel/m_selectedZone as the active zone. False when the command fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool cen(CActiveAlertApp* b)
	{
		switch (b->m_cmdLineCommand)
		{
		case 2:
			return ae_config_write_file(b->m_config, ccn(&b->m_configFile)) == AE_Status.AE_SUCCESS;
		case 8:
			return b->m_setActiveZoneCmdLine != 0 && ae_config_set_active_zone(b->m_config, b->m_selectedChannel, b->m_selectedZone) == AE_Status.AE_SUCCESS;
		default:
			return false;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bhv(uint b)
	{
		return ae_config_has_changes(((CActiveAlertApp*)b)->m_config) == AE_Bool.AE_TRUE;
	}

	/// <summary>Discards the changes: the file is read again (no file: the empty config), then the
	/// pages reload.</summary>
	internal static void cap(uint b)
	{
		CActiveAlertApp* app = (CActiveAlertApp*)b;
		if (bzx((CSimpleString*)&app->m_configFile) || !AppReadConfig(app, ccn(&app->m_configFile)))
		{
			ae_config_reset(app->m_config);
		}
		bgq(app, 0);
	}

	internal static void cap(int b) => cap((uint)b);

	internal static void bft(CActiveAlertApp* b)
	{
		b->m_activeAlertRunning = 1;
		bgq(b, 0);
	}

	internal static void bft(int b) => bft((CActiveAlertApp*)b);

	internal static int bgr(int b) => bgr((CActiveAlertApp*)b);

	/// <summary>
	/// Shows or hides the optional tabs: video setup unless m_hiddenConfigMask, extra unless
	/// m_hiddenExtMask, calibration only with two valid channels or more (it pairs two images).
	/// </summary>
	internal static void caq(CActiveAlertApp* b)
	{
		CActiveAlertDlg* dlg = (CActiveAlertDlg*)b->m_mainWindow;
		if (dlg == null)
		{
			return;
		}
		if (b->m_hiddenConfigMask != 0)
		{
			DlgHideVideoSetupTab(dlg);
		}
		else
		{
			DlgShowVideoSetupTab(dlg);
		}
		if (b->m_hiddenExtMask != 0)
		{
			DlgHideExtraTab(dlg);
		}
		else
		{
			DlgShowExtraTab(dlg);
		}
		if (ae_config_get_num_valid_channels(b->m_config) < 2)
		{
			DlgHideCalibrationTab(dlg);
		}
		else
		{
			DlgShowCalibrationTab(dlg);
		}
	}

	internal static void caq(int b) => caq((CActiveAlertApp*)b);

	/// <summary>Nothing in the program sets the options that lead here; it starts like the other
	/// branch of bgk.</summary>
	internal static void bgl(CActiveAlertApp* b)
	{
		bft(b);
		caq(b);
	}

	internal static void bgn(uint b)
	{
		((CActiveAlertApp*)b)->m_activeAlertRunning = 0;
	}

	// The program shows no work for the next four commands; they stay wired and do nothing.
	internal static void bfu(uint b)
	{
	}

	internal static void bfw(uint b)
	{
	}

	internal static void bfh(uint b)
	{
	}

	internal static void bew(int b)
	{
	}

	/// <summary>Sizes the main window to width x height.</summary>
	internal static void bgb(int b, int width, int height)
	{
		CWnd* dlg = (CWnd*)((CActiveAlertApp*)b)->m_mainWindow;
		if (dlg != null)
		{
			// 6 is SWP_NOMOVE | SWP_NOZORDER.
			SetWindowPos(dlg->_hWnd, 0, 0, 0, width, height, 6u);
		}
	}

	/// <summary>The system config changed: the system setup page reloads.</summary>
	internal static void cdp(CActiveAlertApp* b)
	{
		uint num = (uint)b->m_systemSetupDlg;
		if (num != 0)
		{
			cec(num);
		}
	}

	/// <summary>Hands a security request to the engine; a refusal is shown.</summary>
	internal static void cdw(CActiveAlertApp* b, AE_RequestType type)
	{
		if (ae_config_send_request(b->m_config, type) != AE_Status.AE_SUCCESS)
		{
			AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_REQUEST_FAILED, AE_Bool.AE_FALSE), 0u, 0u);
		}
	}

	// The alert view
	internal static void cew(uint b, [MarshalAs(UnmanagedType.U1)] bool @lock)
	{
		((CActiveAlertView*)b)->m_locked = @lock ? 1 : 0;
	}

	/// <summary>Clears the per-channel zone counts.</summary>
	internal static void cef(uint b, [MarshalAs(UnmanagedType.U1)] bool redraw)
	{
		CActiveAlertView* view = (CActiveAlertView*)b;
		for (int i = 0; i < 32; i++)
		{
			view->m_maxZone[i] = 0;
		}
		if (redraw)
		{
			cea(b, false);
		}
	}

	/// <summary>Repaints the view; there is no screen to paint here.</summary>
	internal static void cea(uint b, [MarshalAs(UnmanagedType.U1)] bool redraw)
	{
	}

	internal static void ceb(CActiveAlertView* b, int pos, int maxZone)
	{
		if (pos >= 0 && pos < 32)
		{
			b->m_maxZone[pos] = maxZone;
		}
	}

	/// <summary>The channel's current frame from the camera, null without one.</summary>
	internal static AE_Image* cdy(uint b, int idx)
	{
		return ae_camera_get_frame(((CActiveAlertApp*)AfxGetApp())->m_config, idx);
	}
}
