using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using std;

internal unsafe partial class Module1
{
	internal static int baz(CTabCtrl* b, int nItem)
	{
		return SendMessageA(b->m_hWnd, 4872u, (uint)nItem, 0);
	}

	internal static int bba(CTabCtrl* b, int nItem, sbyte* lpszItem)
	{
		return bba(b, 1u, nItem, lpszItem, 0, 0);
	}

	internal static HICON__* bbb(CWnd* b, HICON__* hIcon, int bBigIcon)
	{
		return SendMessageA(b->m_hWnd, 128u, (uint)bBigIcon, hIcon);
	}

	internal static int bbc(CMenu* b, uint nFlags, uint nIDNewItem, sbyte* lpszNewItem)
	{
		return AppendMenuA(b->m_hMenu, nFlags, nIDNewItem, lpszNewItem);
	}

	internal static CMenu* bbd(CWnd* b, int bRevert)
	{
		return cay(GetSystemMenu(b->m_hWnd, bRevert));
	}

	internal static CWinApp* AfxGetApp()
	{
		return AfxGetModuleState()->m_pCurrentWinApp;
	}

	internal static HICON__* bbe(CWinApp* b, uint nIDResource)
	{
		ushort num = (ushort)nIDResource;
		return LoadIconA(AfxFindResourceHandle(num, 14), num);
	}

	internal static void bbh(CWnd* b, CDataExchange* pDX)
	{
	}

	internal static void* bbi(uint nSize)
	{
		return @new(nSize);
	}

	internal static CPoint* bbj(CPoint* b)
	{
		return b;
	}

	internal static void bbk(void* p)
	{
		delete(p);
	}

	internal static HDC__* bbl(CDC* b)
	{
		if (b == null)
		{
			return null;
		}
		return b->m_hDC;
	}

	internal static CSize* bbm(CSize* b)
	{
		return b;
	}

	internal static CRect* bbn(CRect* b)
	{
		return b;
	}

	internal static CSize* bbm(CSize* b, int initCX, int initCY)
	{
		b->cx = initCX;
		b->cy = initCY;
		return b;
	}

	internal static int bbo(CRecentFileList* b)
	{
		return b->m_nSize;
	}

	/// <summary>
	/// Indexes at or beyond m_nSize throw, even if the name array has more room.
	/// </summary>
	internal static CString* bbp(CRecentFileList* b, int nIndex)
	{
		if (nIndex < 0 || nIndex >= b->m_nSize)
		{
			AfxThrowInvalidArgException();
		}
		return &b->m_arrNames[nIndex];
	}

	internal static uint bcq(CHvaServerInfo* b)
	{
		return (uint)b->mPortNum;
	}

	internal static int bcr(CHvaServerInfo* b)
	{
		return b->mServerIdx;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bcs(CHvaServerInfo* b)
	{
		return b->mUseMultiview != 0;
	}

	internal static int bct(CHvaServerInfo* b)
	{
		return b->mNumCameras;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bcu(CHvaServerInfo* b)
	{
		return b->mUseDhcp != 0;
	}

	internal static sbyte* bcv(CHvaServerInfo* b)
	{
		return ae_string_get_charptr((AE_String*)((int)b + 24));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bcw(CHvaServerInfo* b)
	{
		return b->mDHCPIPOption != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bcx(CHvaServerInfo* b)
	{
		return b->mSelected != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bcy(CHvaServerInfo* b)
	{
		return b->mUseStreamName != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bcz(CHvaServerInfo* b)
	{
		return b->mUseMulticast != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bda(CHvaServerInfo* b)
	{
		return b->mHasVideoPackets != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdb(CHvaServerInfo* b)
	{
		return b->mHasAudioPackets != 0;
	}

	/// <summary>
	/// True when prodIdx is a valid camera index, from 0 to mNumCameras - 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdc(CHvaServerInfo* b, int prodIdx)
	{
		if (prodIdx >= 0 && prodIdx < b->mNumCameras)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdf(CActiveAlertApp* b)
	{
		bool num;
		if (b->m_loadConfigUsed != 0 && b->m_configLocked != 0)
		{
			num = true;
		}
		else
		{
			num = false;
		}
		bool result;
		if (num && b->m_viewCreated != 0)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	internal static uint bdg(CActiveAlertApp* b)
	{
		return (uint)b->m_viewThreadID;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdh(CActiveAlertApp* b)
	{
		return b->m_useFusion != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdi(CActiveAlertApp* b)
	{
		return b->m_useActiveCal != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdj(CActiveAlertApp* b)
	{
		return b->m_readConfigCmdLine != 0;
	}

	internal static int bdk(CActiveAlertApp* b)
	{
		return b->m_appLang;
	}

	internal static CString* bdl(CActiveAlertApp* b)
	{
		return &b->m_ErrorRelayIP;
	}

	internal static void bdm(CActiveAlertDlg* b, [MarshalAs(UnmanagedType.U1)] bool enable)
	{
		b->m_bExt6 = enable;
	}

	internal static void bdn(CActiveAlertDlg* b, [MarshalAs(UnmanagedType.U1)] bool enable)
	{
		b->m_bExt7 = enable;
	}

	internal static void bdo(CVideoSetupDlg* b, CSettingDlg* pSettingDlg)
	{
		b->m_pSettingDlg = pSettingDlg;
	}

	internal static void bdp(CVideoSetupDlg* b, CCameraGroupDlg* pGroupDlg)
	{
		b->m_pGroupDlg = pGroupDlg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bdq(CVideoSetupDlg* b)
	{
		return b->m_needToSave != 0;
	}

	/// <summary>
	/// Negative HRESULTs are failures and raise a COM error. Zero and positive values, including
	/// S_FALSE, pass through.
	/// </summary>
	internal static void bdr(int hr)
	{
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
	}

	/// <summary>
	/// Copies a _bstr_t by sharing its data block and incrementing the reference count at byte
	/// offset 8. A null source yields a null copy and no increment.
	/// </summary>
	[SpecialName]
	internal static _bstr_t* bds(_bstr_t* b, _bstr_t* s)
	{
		uint num = (uint)s->m_Data;
		b->m_Data = (_bstr_t.Data_t*)num;
		if (num != 0)
		{
			InterlockedIncrement((int*)((byte*)num + 8));
		}
		return b;
	}

	internal static void bdt(_bstr_t* b)
	{
		_bstr_t.Data_t* data = b->m_Data;
		if (data != null)
		{
			InterlockedIncrement((int*)((int)data + 8));
		}
	}

	/// <summary>
	/// Increments the shared count and returns the value it reads back afterward. That read is
	/// separate from the atomic increment.
	/// </summary>
	internal static uint bdu(_bstr_t.Data_t* b)
	{
		int* value = (int*)((int)b + 8);
		InterlockedIncrement(value);
		return (uint)(*value);
	}

	/// <summary>
	/// VariantInit must come before VariantCopy, because VariantCopy clears the destination first.
	/// A failed copy raises a COM error through _com_issue_error.
	/// </summary>
	[SpecialName]
	internal static _variant_t* bdv(_variant_t* b, _variant_t* varSrc)
	{
		VariantInit((tagVARIANT*)b);
		int num = (int)VariantCopy((tagVARIANT*)b, (tagVARIANT*)varSrc);
		if (num < 0)
		{
			_com_issue_error(num);
		}
		return b;
	}

	/// <summary>
	/// Factory for the dynamic creation of the app object. If the constructor throws, the finally
	/// block frees the 752-byte allocation through bbk, so no memory leaks.
	/// </summary>
	internal static CObject* bdz()
	{
		CActiveAlertApp* ptr = (CActiveAlertApp*)@new(752u);
		bool flag = false;
		CActiveAlertApp* result;
		try
		{
			if (ptr != null)
			{
				result = bef(ptr);
				flag = true;
			}
			else
			{
				result = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				___CxxCallUnwindDelDtor(&bbk, ptr);
			}
		}
		return (CObject*)result;
	}

	internal static CRuntimeClass* bea()
	{
		return cfp();
	}

	internal static AFX_MSGMAP* bed(CActiveAlertApp* b)
	{
		return bee();
	}

	internal static CProcessingStatus* beh(CProcessingStatus* b)
	{
		ccm((CString*)b);
		return b;
	}

	internal static void bei(CProcessingStatus* b)
	{
		ccq((CString*)b);
	}

	/// <summary>
	/// Puts the app into a known state: pointers that other members test against null are cleared
	/// first, then the config objects are created, then bgp resets them. Selection fields use -1
	/// for "nothing selected", not 0.
	/// </summary>
	internal static AE_Status bes(CActiveAlertApp* b)
	{
		b->m_activeAlert = null;
		b->m_activeCalDlg = null;
		b->m_stitchDlg = null;
		b->m_mpIPAddress = null;
		b->m_lalIPAddress = null;
		b->m_hNamedMutex = 0;
		b->m_hViewThread = null;
		// The config holders sit at fixed byte offsets 620, 624 and 628 inside the app object. bet
		// releases the same three offsets, so both methods must change together if the layout
		// changes.
		ae_config_init((_ae_config**)((int)b + 620), AE_Bool.AE_FALSE, AE_Bool.AE_TRUE, AE_Bool.AE_FALSE);
		ae_system_config_init((_ae_system_config**)((int)b + 624));
		ae_system_config_init((_ae_system_config**)((int)b + 628));
		bgp(b);
		b->m_loadCnt = 0;
		b->m_loadResult = 0;
		b->m_selectedChannel = -1;
		b->m_selectedZone = -1;
		bfl(b);
		return AE_Status.AE_SUCCESS;
	}

	/// <summary>
	/// Teardown for what bes created. The error logger is unregistered before its storage at offset
	/// 196 is finished, so nothing writes to a logger that is being finished.
	/// </summary>
	internal static void bet(CActiveAlertApp* b)
	{
		ae_config_finish((_ae_config**)((int)b + 620));
		ae_system_config_finish((_ae_system_config**)((int)b + 624));
		ae_system_config_finish((_ae_system_config**)((int)b + 628));
		ae_register_error_logger(null);
		ae_error_logger_finish((AE_ErrorLogger*)((int)b + 196));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bey(CActiveAlertApp* b)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bez(CActiveAlertApp* b)
	{
		return true;
	}

	/// <summary>
	/// Measures the NUL-terminated length by hand and passes it to the parser. An empty string
	/// gives length 0. Parse failure shows a message box and leaves m_hvaServerConfigured as it
	/// was.
	/// </summary>
	internal static void bfi(CActiveAlertApp* b, sbyte* configStr)
	{
		sbyte* ptr = configStr;
		if (0 != *configStr)
		{
			do
			{
				ptr++;
			}
			while (0 != *ptr);
		}
		uint length = (uint)(int)((byte*)ptr - (byte*)configStr);
		if (ae_xml_parse_database_properties(configStr, (int)length, b->m_configTmp, null, null, null) != 0)
		{
			AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_UNABLE_READ_XML_DB_CONFIG, 0), 0u, 0u);
		}
	}

	/// <summary>
	/// Same length scan as bfi. Only a successful parse of the admin info sets
	/// m_hvaServerConfigured to 1. A failure never clears it.
	/// </summary>
	internal static void bfj(CActiveAlertApp* b, sbyte* configStr)
	{
		sbyte* ptr = configStr;
		if (0 != *configStr)
		{
			do
			{
				ptr++;
			}
			while (0 != *ptr);
		}
		uint length = (uint)(int)((byte*)ptr - (byte*)configStr);
		if (ae_xml_parse_fusion_admin_info(configStr, (int)length, b->m_configTmp, null, null) != 0)
		{
			AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_UNABLE_READ_XML_FUSION_ADMIN, 0), 0u, 0u);
		}
		else
		{
			b->m_hvaServerConfigured = 1;
		}
	}

	/// <summary>
	/// Default visibility masks, where 1 means hidden for that group. This also runs at the end of
	/// bes, so every reset restores these values.
	/// </summary>
	internal static void bfl(CActiveAlertApp* b)
	{
		b->m_hiddenControlMask = 1;
		b->m_hiddenButtonMask = 0;
		b->m_hiddenFunctionMask = 1;
		b->m_hiddenAlarmMask = 1;
		b->m_hiddenAddressMask = 0;
		b->m_hiddenConfigMask = 0;
		b->m_hiddenMenuMask = 1;
		b->m_hiddenExtMask = 1;
		b->m_hiddenShortcutMask = 0;
	}

	internal static void bfo(CActiveAlertApp* b, CSystemSetupDlg* SystemSetupDlg)
	{
		b->m_systemSetupDlg = SystemSetupDlg;
	}

	internal static void bfp(CActiveAlertApp* b, CVideoSetupDlg* pVideoSetupDlg)
	{
		b->m_videoSetupDlg = pVideoSetupDlg;
	}

	internal static void bfq(CActiveAlertApp* b, CDlgMultiviewCalibration* pDlgMultiviewCalibration)
	{
		b->m_multiviewCalibrationDlg = pDlgMultiviewCalibration;
	}

	internal static void bfr(CActiveAlertApp* b)
	{
		uint num = (uint)b->m_multiviewCalibrationDlg;
		if (num != 0)
		{
			bqm(num);
		}
	}

	internal static void bfs(CActiveAlertApp* b, [MarshalAs(UnmanagedType.U1)] bool @lock)
	{
		uint num = (uint)b->m_activeAlert;
		if (num != 0)
		{
			cew(num, @lock);
		}
	}

	internal static void bfy(CActiveAlertApp* b)
	{
		uint num = (uint)b->m_mainWindow;
		if (num != 0)
		{
			avd(num);
		}
		b->m_stitchMaximized = 0;
		b->m_activeCalMaximized = 0;
	}

	internal static void bga(CActiveAlertApp* b, int width, int height)
	{
		avc(b->m_mainWindow, width, height);
	}

	/// <summary>
	/// When any of the three strings is non-empty, the else branch (bgl) runs. The first branch
	/// runs only when the error relay IP, the product selection and the factory calibration path
	/// are all empty.
	/// </summary>
	internal static void bgk(CActiveAlertApp* b)
	{
		if (bzx((CSimpleString*)&b->m_ErrorRelayIP) && bzx((CSimpleString*)&b->m_selectProduct) && bzx((CSimpleString*)&b->m_factoryCalPath))
		{
			bft(b);
			caq(b);
		}
		else
		{
			bgl(b);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bgo(CActiveAlertApp* b)
	{
		return (b->m_appMode == 4) ? true : false;
	}

	/// <summary>
	/// Resets the window state, the alert view and the config, then refreshes the calibration
	/// dialogs. Setting m_initFlag first marks the reset as in progress before anything else
	/// changes.
	/// </summary>
	internal static void bgp(CActiveAlertApp* b)
	{
		b->m_initFlag = 1;
		uint num = (uint)b->m_mainWindow;
		if (num != 0)
		{
			avd(num);
		}
		b->m_stitchMaximized = 0;
		b->m_activeCalMaximized = 0;
		uint num2 = (uint)b->m_activeAlert;
		if (num2 != 0)
		{
			cef(num2, false);
		}
		ae_config_reset(b->m_config);
		uint num3 = (uint)b->m_activeCalDlg;
		if (num3 != 0)
		{
			cee(num3);
		}
		uint num4 = (uint)b->m_multiviewCalibrationDlg;
		if (num4 != 0)
		{
			bqm(num4);
		}
	}

	/// <summary>
	/// Reloads the open dialogs and the alert view from m_config. Returns 0 and does nothing unless
	/// the video setup dialog and the alert object both exist. A nonzero importing keeps the change
	/// flags, so imported edits still count as unsaved.
	/// </summary>
	internal static int bgq(CActiveAlertApp* b, int importing)
	{
		if (b->m_videoSetupDlg != null && b->m_activeAlert != null)
		{
			if (importing == 0)
			{
				ae_config_clear_change_flags(b->m_config);
			}
			bil(&b->m_multiviewBCMap);
			uint num = (uint)b->m_videoSetupDlg;
			if (num != 0)
			{
				ced(num, 1);
			}
			uint num2 = (uint)b->m_systemSetupDlg;
			if (num2 != 0)
			{
				cec(num2);
			}
			// The loop index is the channel position passed to ceb. The channel id is used only
			// for looking up zones. Positions that map to -1 are skipped, so ceb is never called
			// for them.
			for (int i = 0; i < ae_config_get_num_channels(b->m_config); i++)
			{
				int prodIdx = ae_config_map_index_to_channelId(b->m_config, i);
				if (prodIdx != -1)
				{
					// Finds the highest zone id on this channel, with 0 as the floor. A channel
					// with no zones, or with only null zones, reports 0. For example, zone ids 3,
					// 7 and 5 report 7.
					int num3 = 0;
					int num5 = ae_config_get_num_zones(b->m_config, prodIdx);
					int j = 0;
					if (0 < num5)
					{
						do
						{
							_ae_Zone* zx = ae_config_get_at_zone(b->m_config, prodIdx, j);
							if (zx != null && num3 < ae_zone_get_id(zx))
							{
								num3 = ae_zone_get_id(zx);
							}
							j++;
						}
						while (j < num5);
					}
					ceb(b->m_activeAlert, i, num3);
				}
			}
			uint num6 = (uint)b->m_activeAlert;
			if (num6 != 0)
			{
				cea(num6, false);
			}
			uint num7 = (uint)b->m_activeCalDlg;
			if (num7 != 0)
			{
				cee(num7);
			}
			uint num8 = (uint)b->m_multiviewCalibrationDlg;
			if (num8 != 0)
			{
				bqm(num8);
			}
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns 0 without touching the channel counts if bgs fails. Otherwise the command code is
	/// set to 2 and the valid and selected channel counts are cached before cen runs.
	/// </summary>
	internal static int bgr(CActiveAlertApp* b)
	{
		if (!bgs(b))
		{
			return 0;
		}
		b->m_cmdLineCommand = 2;
		b->m_numValidChannels = ae_config_get_num_valid_channels(b->m_config);
		b->m_numSelectedChannels = ae_config_get_num_selected_channels(b->m_config);
		int result;
		if (cen(b))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal static int bgt(CActiveAlertApp* b)
	{
		uint num = (uint)b->m_videoSetupDlg;
		if (num == 0)
		{
			return 0;
		}
		cdz(num);
		return 1;
	}

	internal static AE_Image* bgu(CActiveAlertApp* b, int cameraIdx)
	{
		uint num = (uint)b->m_activeAlert;
		if (num != 0)
		{
			return cdy(num, cameraIdx);
		}
		return null;
	}

	internal static void bgz(CActiveAlertApp* b, sbyte* mbcsMsg)
	{
		if (b->m_activeAlertRunning != 0)
		{
			uint num = (uint)b->m_mainWindow;
			if (num != 0)
			{
				awd(num, mbcsMsg);
			}
		}
	}

	/// <summary>
	/// Status text is dropped silently when alerting has stopped or there is no main window. direct
	/// chooses between awh and awf.
	/// </summary>
	internal static void bha(CActiveAlertApp* b, CStatusBarEx.enumPane pane, sbyte* msg, [MarshalAs(UnmanagedType.U1)] bool direct)
	{
		if (b->m_activeAlertRunning != 0)
		{
			uint num = (uint)b->m_mainWindow;
			if (num != 0)
			{
				if (direct)
				{
					awh(num, pane, msg);
				}
				else
				{
					awf(num, pane, msg);
				}
			}
		}
	}

	internal static void bhb(CActiveAlertApp* b)
	{
		cdw(b, AE_RequestType.AE_REQTYPE_SECURITY_SHUTDOWN);
	}

	internal static void bhc(CActiveAlertApp* b)
	{
		cdw(b, AE_RequestType.AE_REQTYPE_SECURITY_REBOOT);
	}

	internal static void bhd(CActiveAlertApp* b)
	{
		cdw(b, AE_RequestType.AE_REQTYPE_SECURITY_CLEAR);
	}

	/// <summary>
	/// Clearing m_activeAlertRunning makes bgz and bha stop using the main window. The 250 ms sleep
	/// gives work in progress time to see the flag before the window and dialog pointers are
	/// cleared. GDI+ is shut down last, just before the base exit handler runs.
	/// </summary>
	internal static int bhf(CActiveAlertApp* b)
	{
		if (b->m_activeAlertRunning != 0)
		{
			b->m_activeAlertRunning = 0;
			ae_sleep(250);
		}
		b->m_mainWindow = 0;
		b->m_videoSetupDlg = null;
		b->m_activeAlert = null;
		b->m_activeCalDlg = null;
		GdiplusShutdown(b->m_gdiplusToken);
		return cdo((CWinApp*)b);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bhg(CActiveAlertApp* b)
	{
		uint num = (uint)b->m_multiviewCalibrationDlg;
		if (num != 0)
		{
			return bqk(num, true);
		}
		return true;
	}

	/// <summary>
	/// Restores the working system config from the initial copy, then calls cdp.
	/// </summary>
	internal static void bhm(CActiveAlertApp* b)
	{
		ae_system_config_copy(b->m_configTmp, b->m_initConfigTmp);
		cdp(b);
	}

	/// <summary>
	/// Command code 8, combined with the active-zone flag, asks cen to set the active zone.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bid(CActiveAlertApp* b)
	{
		b->m_cmdLineCommand = 8;
		b->m_setActiveZoneCmdLine = 1;
		return cen(b);
	}

	internal static int bie(CActiveAlertApp* b, int productType)
	{
		uint num = (uint)b->m_videoSetupDlg;
		if (num != 0)
		{
			return cdg(num, productType);
		}
		return 0;
	}

	internal static int bif(CActiveAlertApp* b)
	{
		uint num = (uint)b->m_config;
		if (num != 0)
		{
			return ae_config_get_default_product_type(num);
		}
		return 0;
	}

	/// <summary>
	/// File, slideshow and no-video inputs are allowed only if the product permits simulated live
	/// video from a file. Every other input type is always allowed.
	/// </summary>
	internal static int big(CActiveAlertApp* b, int productType, AE_VideoInputType vtype)
	{
		switch (vtype)
		{
		default:
			return 1;
		case AE_VideoInputType.AE_VIDEO_INPUT_FILE:
		case AE_VideoInputType.AE_VIDEO_INPUT_SIMULATE_LIVE_FILE:
		case AE_VideoInputType.AE_VIDEO_INPUT_JPEGSLIDESHOW:
		case AE_VideoInputType.AE_VIDEO_INPUT_SIMULATE_JPEGSLIDESHOW:
		case AE_VideoInputType.AE_VIDEO_INPUT_PNGSLIDESHOW:
		case AE_VideoInputType.AE_VIDEO_INPUT_SIMULATE_PNGSLIDESHOW:
		case AE_VideoInputType.AE_VIDEO_INPUT_NoVideo:
			return (int)ae_is_simulate_live_video_from_file_allowed_for_product(productType);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bii(CString* str1, sbyte* psz2)
	{
		return (bzy(str1, psz2) == 0) ? true : false;
	}

	internal static Allocator* bim(Allocator* b)
	{
		return b;
	}

	internal static sbyte* bin(TreeVal._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 17);
	}

	internal static TreeVal._Node** bio(TreeVal._Node* _Pnode)
	{
		return (TreeVal._Node**)_Pnode;
	}

	internal static TreeVal._Node** bip(TreeVal._Node* _Pnode)
	{
		return (TreeVal._Node**)((byte*)_Pnode + 8);
	}

	/// <summary>
	/// Frees a subtree. Each node's right subtree is handled by recursion, and the loop walks left.
	/// The byte at offset 17 is nonzero on the sentinel head, which ends the walk.
	/// </summary>
	internal static void bit(BCMap* b, TreeVal._Node* _Rootnode)
	{
		TreeVal._Node* _Right = _Rootnode;
		if (0 == *((byte*)_Rootnode + 17))
		{
			do
			{
				bit(b, _Rootnode->_Right);
				_Right = _Rootnode->_Left;
				delete(_Rootnode);
				_Rootnode = _Right;
			}
			while (0 == *((byte*)_Right + 17));
		}
	}

	internal static TreeVal._Node** biu(BCMap* b)
	{
		return (TreeVal._Node**)b->_Myhead;
	}

	internal static TreeVal._Node** biv(BCMap* b)
	{
		return (TreeVal._Node**)((byte*)b->_Myhead + 8);
	}

	internal static TreeVal._Node** biw(BCMap* b)
	{
		return (TreeVal._Node**)((byte*)b->_Myhead + 4);
	}

	internal static BCMap.iterator* biy(BCMap.iterator* b, TreeVal._Node* _Pnode, BCMap* _Plist)
	{
		b->_Mycont = null;
		b->_Ptr = _Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		b->_Mycont = _Plist;
		return b;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool biz(BCMap.const_iterator* b, BCMap.const_iterator* _Right)
	{
		int mycont = (int)b->_Mycont;
		if (mycont == 0 || mycont != (int)_Right->_Mycont)
		{
			_invalid_parameter_noinfo();
		}
		return (b->_Ptr == _Right->_Ptr) ? true : false;
	}

	internal static TreeVal._Node* bja(BCMap.const_iterator* b)
	{
		return b->_Ptr;
	}

	[SpecialName]
	internal static Allocator* bim(Allocator* b, Allocator* other)
	{
		return b;
	}

	internal static sbyte* bjb(TreeVal._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 16);
	}

	internal static TreeVal._Node** bjc(TreeVal._Node* _Pnode)
	{
		return (TreeVal._Node**)((byte*)_Pnode + 4);
	}

	internal static BCMap.iterator* bjd(BCMap* b, BCMap.iterator* it)
	{
		it->_Ptr = b->_Myhead;
		it->_Mycont = b;
		return it;
	}

	internal static TreeNod* bjh(TreeNod* b, ContainerAlloc* _Parg, Allocator* _Al)
	{
		return b;
	}

	internal static void bji(NodeAllocator* b, TreeVal._Node* _Ptr, uint _Count)
	{
		delete(_Ptr);
	}

	internal static void bjj(NodeAllocator* b, TreeVal._Node* _Ptr)
	{
	}

	internal static void bjk(NodePtrAllocator* b, TreeVal._Node** _Ptr)
	{
	}

	internal static BCMap.const_iterator* bjm(BCMap.const_iterator* b, TreeVal._Node* _Pnode, BCMap* _Plist)
	{
		b->_Mycont = null;
		b->_Ptr = _Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		b->_Mycont = _Plist;
		return b;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bjn(BCMap.const_iterator* b, BCMap.const_iterator* _Right)
	{
		int mycont = (int)b->_Mycont;
		if (mycont == 0 || mycont != (int)_Right->_Mycont)
		{
			_invalid_parameter_noinfo();
		}
		return b->_Ptr != _Right->_Ptr;
	}

	internal static TreeComp* bjo(TreeComp* b)
	{
		b->m_compare = null;
		return b;
	}

	internal static TreePtr* bjs(TreePtr* b, ContainerAlloc* _Parg, Allocator* _Al)
	{
		return b;
	}

	internal static BCMap.iterator* bjl(BCMap.iterator* b)
	{
		bjy((BCMap.const_iterator*)b);
		return b;
	}

	internal static TreeVal* bju(TreeVal* b, ContainerAlloc* _Parg, Allocator* _Al)
	{
		return b;
	}

	internal static void bjv(NodePtrAllocator* b, TreeVal._Node** _Ptr, TreeVal._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static BCMap.const_iterator* bjw(BCMap.const_iterator* b)
	{
		bjy(b);
		return b;
	}

	internal static ProxyAllocator* bjx(ProxyAllocator* b, ContainerAlloc _Parg)
	{
		return b;
	}

	internal static int bka(CTamperEnabledMaps* b)
	{
		return b->m_nNumMaps;
	}

	/// <summary>
	/// Valid indexes run from 0 to m_nNumMaps - 1. Anything outside that range throws an MFC
	/// invalid argument exception, and the null return is never reached.
	/// </summary>
	internal static CTamperEnabledMap* bkc(CTamperEnabledMaps* b, int nIndex)
	{
		if (nIndex >= 0 && nIndex < b->m_nNumMaps)
		{
			return b->m_pMap + nIndex;
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal static CTamperEnabledMap* bkd(CTamperEnabledMaps* b, int nIndex)
	{
		if (nIndex >= 0 && nIndex < b->m_nNumMaps)
		{
			return b->m_pMap + nIndex;
		}
		AfxThrowInvalidArgException();
		return null;
	}

	/// <summary>
	/// Bit 1 of m_nMode marks loading. When storing, the count is written first. When loading, the
	/// count is read and the array resized before the elements are serialized. Both paths then
	/// handle m_nNumMaps entries.
	/// </summary>
	internal static void bkf(CTamperEnabledMaps* b, CArchive* ar)
	{
		if ((ar->m_nMode & 1) == 0)
		{
			cdc(ar, (uint)b->m_nNumMaps);
		}
		else
		{
			uint num = cdb(ar);
			bkb(b, (int)num, -1);
		}
		AEConfigurationToolFR.Module1.SerializeTamperEnabledMapElements(ar, b->m_pMap, b->m_nNumMaps);
	}

	internal static void bkg(sbyte* _Left, sbyte* _Right)
	{
		sbyte b = *_Left;
		*_Left = *_Right;
		*_Right = b;
	}

	internal static void bkh(TreeVal._Node* _Ptr)
	{
	}

	internal static void bki(TreeVal._Node** _Ptr)
	{
	}

	internal static NodePtrAllocator* bkj(NodePtrAllocator* b, Allocator* _Al)
	{
		return b;
	}

	internal static NodeAllocator* bkl(NodeAllocator* b, Allocator* _Al)
	{
		return b;
	}

	internal static void bkm(TreeVal._Node** _Ptr, TreeVal._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static CTamperEnabledMap* bko(CTamperEnabledMaps* b, int nIndex)
	{
		if (nIndex >= 0 && nIndex < b->m_nNumMaps)
		{
			return b->m_pMap + nIndex;
		}
		AfxThrowInvalidArgException();
		return null;
	}
}
