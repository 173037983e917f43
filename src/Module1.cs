/*
 * Thin wrappers around MFC, Win32 and COM calls read and set fields of the app, dialog and
 * server-info objects. Alongside them sit the lifecycle and configuration logic of CActiveAlertApp
 * and low-level helpers for a tree-based map and an array of tamper maps. App state is set up by
 * AppInit, which clears the dialog pointers, creates three config holders and resets them.
 * AppStart, the reload and save paths, and then AppExitInstance and AppFinish act on that state in
 * turn. Many app methods act only when a dialog or view pointer is non-null, so the AppSet setters
 * decide which views get reloaded. The map helpers reach tree nodes through fixed byte offsets, so
 * they depend on one node layout.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using std;

internal unsafe partial class Module1
{
	internal static int TabDeleteItem(CTabCtrl* self, int nItem)
	{
		// Sends a fixed tab-control message with the item index as wParam and 0 as lParam, and
		// returns SendMessageA's result unchanged.
		return SendMessageA(self->m_hWnd, 4872u, (uint)nItem, 0);
	}

	internal static int TabInsertItem(CTabCtrl* self, int nItem, sbyte* lpszItem)
	{
		// Forwards to the wider overload with 1 as its first argument and 0 for the last two, so
		// only the index and text vary.
		return TabInsertItem(self, 1u, nItem, lpszItem, 0, 0);
	}

	internal static HICON__* WndSetIcon(CWnd* self, HICON__* hIcon, int bBigIcon)
	{
		// bBigIcon goes as wParam and the icon handle as lParam. The result is whatever handle the
		// window sends back.
		return SendMessageA(self->m_hWnd, 128u, (uint)bBigIcon, hIcon);
	}

	internal static int MenuAppendMenu(CMenu* self, uint nFlags, uint nIDNewItem, sbyte* lpszNewItem)
	{
		return AppendMenuA(self->m_hMenu, nFlags, nIDNewItem, lpszNewItem);
	}

	internal static CMenu* WndGetSystemMenu(CWnd* self, int bRevert)
	{
		// The raw handle from GetSystemMenu is wrapped through MenuFromHandle, and bRevert is
		// passed through unchanged.
		return MenuFromHandle(GetSystemMenu(self->m_hWnd, bRevert));
	}

	internal static CWinApp* AfxGetApp()
	{
		return AfxGetModuleState()->m_pCurrentWinApp;
	}

	internal static HICON__* WinAppLoadIcon(CWinApp* self, uint nIDResource)
	{
		// The resource ID is cut to 16 bits and used both to find the module and as the icon ID,
		// so 0x10065 would load icon 0x65.
		ushort id = (ushort)nIDResource;
		return LoadIconA(AfxFindResourceHandle(id, 14), id);
	}

	/// <summary>
	/// Does nothing, so any data exchange has to come from the caller's own code.
	/// </summary>
	internal static void WndDoDataExchange(CWnd* self, CDataExchange* pDX)
	{
	}

	/// <summary>
	/// ObjectNew and ObjectDelete wrap the native allocator. CreateActiveAlertApp hands
	/// ObjectDelete's address to the unwind helper.
	/// </summary>
	internal static void* ObjectNew(uint nSize)
	{
		return @new(nSize);
	}

	/// <summary>
	/// PointConstruct leaves the coordinates unset, as do the default SizeConstruct and
	/// RectConstruct, so callers must assign them before reading.
	/// </summary>
	internal static CPoint* PointConstruct(CPoint* self)
	{
		return self;
	}

	internal static void ObjectDelete(void* p)
	{
		delete(p);
	}

	internal static HDC__* DcGetSafeHdc(CDC* self)
	{
		// A null DC object yields a null handle instead of a dereference, so callers may pass a
		// missing DC.
		if (self == null)
		{
			return null;
		}
		return self->m_hDC;
	}

	internal static CSize* SizeConstruct(CSize* self)
	{
		return self;
	}

	internal static CRect* RectConstruct(CRect* self)
	{
		return self;
	}

	internal static CSize* SizeConstruct(CSize* self, int initCX, int initCY)
	{
		// For example, SizeConstruct(s, 640, 480) leaves cx 640 and cy 480 and returns s for
		// chaining.
		self->cx = initCX;
		self->cy = initCY;
		return self;
	}

	internal static int RecentFileListGetSize(CRecentFileList* self)
	{
		return self->m_nSize;
	}

	internal static CString* RecentFileListGetAt(CRecentFileList* self, int nIndex)
	{
		// The valid range is 0 to m_nSize - 1. With m_nSize 4, index 3 is returned and index 4 or
		// -1 throws.
		if (nIndex < 0 || nIndex >= self->m_nSize)
		{
			AfxThrowInvalidArgException();
		}
		// Returns the address inside the array, so the caller works on the stored string itself.
		return &self->m_arrNames[nIndex];
	}

	internal static uint ServerInfoGetPortNum(CHvaServerInfo* self)
	{
		// mPortNum is cast to uint, so a stored -1 would read as 4294967295.
		return (uint)self->mPortNum;
	}

	internal static int ServerInfoGetServerIdx(CHvaServerInfo* self)
	{
		return self->mServerIdx;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoUseMultiview(CHvaServerInfo* self)
	{
		// These flags are stored as integers, and any nonzero value counts as true.
		return self->mUseMultiview != 0;
	}

	internal static int ServerInfoGetNumCameras(CHvaServerInfo* self)
	{
		return self->mNumCameras;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoUseDhcp(CHvaServerInfo* self)
	{
		return self->mUseDhcp != 0;
	}

	internal static sbyte* ServerInfoGetName(CHvaServerInfo* self)
	{
		// The name is an AE_String at byte offset 24 of the server info, so this offset must match
		// that struct's layout.
		return ae_string_get_charptr((AE_String*)((int)self + 24));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoUseDHCPIPOption(CHvaServerInfo* self)
	{
		return self->mDHCPIPOption != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoIsSelected(CHvaServerInfo* self)
	{
		return self->mSelected != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoUseStreamName(CHvaServerInfo* self)
	{
		return self->mUseStreamName != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoUseMulticast(CHvaServerInfo* self)
	{
		return self->mUseMulticast != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoHasVideoPackets(CHvaServerInfo* self)
	{
		return self->mHasVideoPackets != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoHasAudioPackets(CHvaServerInfo* self)
	{
		return self->mHasAudioPackets != 0;
	}

	/// <summary>
	/// True when cameraIdx is a valid camera index, from 0 to mNumCameras - 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ServerInfoIsCameraIndex(CHvaServerInfo* self, int cameraIdx)
	{
		// With mNumCameras 4, indexes 0 to 3 are true and -1 or 4 are false. With mNumCameras 0,
		// every index is false.
		if (cameraIdx >= 0 && cameraIdx < self->mNumCameras)
		{
			return true;
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppIsViewCreatedWithLockedConfig(CActiveAlertApp* self)
	{
		// All three flags must be nonzero. If any one is zero, the result is false.
		return self->m_loadConfigUsed != 0 && self->m_configLocked != 0 && self->m_viewCreated != 0;
	}

	internal static uint AppGetViewThreadID(CActiveAlertApp* self)
	{
		// The stored signed thread ID is returned as uint without any check.
		return (uint)self->m_viewThreadID;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppUseFusion(CActiveAlertApp* self)
	{
		return self->m_useFusion != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppUseActiveCal(CActiveAlertApp* self)
	{
		return self->m_useActiveCal != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppHasReadConfigFromCmdLine(CActiveAlertApp* self)
	{
		return self->m_readConfigCmdLine != 0;
	}

	internal static int AppGetLanguage(CActiveAlertApp* self)
	{
		return self->m_appLang;
	}

	internal static CString* AppGetErrorRelayIP(CActiveAlertApp* self)
	{
		// Returns a pointer into the app object, so writes through it change the field that
		// AppStart tests for emptiness.
		return &self->m_ErrorRelayIP;
	}

	internal static void DlgSetExt6(CActiveAlertDlg* self, [MarshalAs(UnmanagedType.U1)] bool enable)
	{
		// Only the flag is stored here, and nothing refreshes the dialog.
		self->m_bExt6 = enable;
	}

	internal static void DlgSetExt7(CActiveAlertDlg* self, [MarshalAs(UnmanagedType.U1)] bool enable)
	{
		self->m_bExt7 = enable;
	}

	internal static void VideoSetupSetSettingDlg(CVideoSetupDlg* self, CSettingDlg* pSettingDlg)
	{
		// Only the pointer is stored. The dialog is neither created nor released here.
		self->m_pSettingDlg = pSettingDlg;
	}

	internal static void VideoSetupSetGroupDlg(CVideoSetupDlg* self, CCameraGroupDlg* pGroupDlg)
	{
		self->m_pGroupDlg = pGroupDlg;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool VideoSetupNeedToSave(CVideoSetupDlg* self)
	{
		return self->m_needToSave != 0;
	}

	internal static void ComCheckError(int hr)
	{
		// Negative HRESULTs are failures. 0 and 1 return normally, while any value with the top
		// bit set goes to _com_issue_error.
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
	}

	[SpecialName]
	internal static _bstr_t* BstrCopyConstruct(_bstr_t* self, _bstr_t* s)
	{
		// The new wrapper shares the source's data block instead of duplicating the string. The
		// count at byte offset 8 is raised with an interlocked increment so both wrappers hold a
		// reference.
		_bstr_t.Data_t* data = s->m_Data;
		self->m_Data = data;
		// A null source gives an empty wrapper and leaves all counts unchanged.
		if (data != null)
		{
			InterlockedIncrement((int*)((byte*)data + 8));
		}
		return self;
	}

	internal static void BstrAddRef(_bstr_t* self)
	{
		_bstr_t.Data_t* data = self->m_Data;
		if (data != null)
		{
			InterlockedIncrement((int*)((int)data + 8));
		}
	}

	internal static uint BstrDataAddRef(_bstr_t.Data_t* self)
	{
		// Uses the same count at offset 8. The value is read after the increment, so a count of 1
		// returns 2.
		int* value = (int*)((int)self + 8);
		InterlockedIncrement(value);
		return (uint)(*value);
	}

	[SpecialName]
	internal static _variant_t* VariantCopyConstruct(_variant_t* self, _variant_t* varSrc)
	{
		// VariantInit runs first because VariantCopy clears its destination before copying, and an
		// uninitialized destination would be cleared as garbage.
		VariantInit((tagVARIANT*)self);
		int hr = VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc);
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
		return self;
	}

	/// <summary>
	/// Factory for the dynamic creation of the app object. If the constructor throws, the finally
	/// block frees the 752-byte allocation through ObjectDelete, so no memory leaks.
	/// </summary>
	internal static CObject* CreateActiveAlertApp()
	{
		CActiveAlertApp* memory = (CActiveAlertApp*)@new(752u);
		bool constructed = false;
		CActiveAlertApp* app;
		try
		{
			if (memory != null)
			{
				app = AppConstruct(memory);
				constructed = true;
			}
			else
			{
				app = null;
				// A failed allocation gives a null app but still marks the step done, so the
				// finally block never hands null to the deleter.
				constructed = true;
			}
		}
		finally
		{
			if (!constructed)
			{
				// Reached only when AppConstruct throws, and it frees the raw memory through
				// ObjectDelete.
				___CxxCallUnwindDelDtor(&ObjectDelete, memory);
			}
		}
		return (CObject*)app;
	}

	internal static CRuntimeClass* GetActiveAlertAppRuntimeClass()
	{
		// self plays no part: every instance gets the same class-wide runtime class.
		return GetActiveAlertAppThisClass();
	}

	internal static AFX_MSGMAP* AppGetMessageMap(CActiveAlertApp* self)
	{
		// self is unused, and all instances share the one message map.
		return AppGetThisMessageMap();
	}

	internal static CProcessingStatus* ProcessingStatusConstruct(CProcessingStatus* self)
	{
		// The status object is treated as beginning with a CString, so construction and
		// destruction touch only that string and must be paired.
		StringConstruct((CString*)self);
		return self;
	}

	internal static void ProcessingStatusDestruct(CProcessingStatus* self)
	{
		StringDestruct((CString*)self);
	}

	/// <summary>
	/// Puts the app into a known state: pointers that other members test against null are cleared
	/// first, then the config objects are created, then AppReset resets them. Selection fields use -1
	/// for "nothing selected", not 0.
	/// </summary>
	internal static AE_Status AppInit(CActiveAlertApp* self)
	{
		self->m_activeAlert = null;
		self->m_activeCalDlg = null;
		self->m_stitchDlg = null;
		self->m_mpIPAddress = null;
		self->m_lalIPAddress = null;
		self->m_hNamedMutex = 0;
		self->m_hViewThread = null;
		// The config holders sit at fixed byte offsets 620, 624 and 628 inside the app object. AppFinish
		// releases the same three offsets, so both methods must change together if the layout
		// changes.
		ae_config_init((_ae_config**)((int)self + 620), AE_Bool.AE_FALSE, AE_Bool.AE_TRUE, AE_Bool.AE_FALSE);
		ae_system_config_init((_ae_system_config**)((int)self + 624));
		ae_system_config_init((_ae_system_config**)((int)self + 628));
		AppReset(self);
		self->m_loadCnt = 0;
		self->m_loadResult = 0;
		self->m_selectedChannel = -1;
		self->m_selectedZone = -1;
		AppSetDefaultHiddenMasks(self);
		return AE_Status.AE_SUCCESS;
	}

	/// <summary>
	/// Teardown for what AppInit created. The error logger is unregistered before its storage at offset
	/// 196 is finished, so nothing writes to a logger that is being finished.
	/// </summary>
	internal static void AppFinish(CActiveAlertApp* self)
	{
		ae_config_finish((_ae_config**)((int)self + 620));
		ae_system_config_finish((_ae_system_config**)((int)self + 624));
		ae_system_config_finish((_ae_system_config**)((int)self + 628));
		ae_register_error_logger(null);
		ae_error_logger_finish((AE_ErrorLogger*)((int)self + 196));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bey(CActiveAlertApp* self)
	{
		// Ignores self and returns true in every case. bez below does the same.
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bez(CActiveAlertApp* self)
	{
		return true;
	}

	internal static void AppParseDatabaseConfig(CActiveAlertApp* self, sbyte* configStr)
	{
		sbyte* end = configStr;
		// This scan does what strlen does: "abc" gives length 3, and an empty string gives 0 and
		// is still passed to the parser.
		if (0 != *configStr)
		{
			do
			{
				end++;
			}
			while (0 != *end);
		}
		uint length = (uint)(end - configStr);
		// Parsed properties are written into m_configTmp. Any nonzero result shows the localized
		// error text in a message box.
		if (ae_xml_parse_database_properties(configStr, (int)length, self->m_configTmp, null, null, null) != 0)
		{
			AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_UNABLE_READ_XML_DB_CONFIG, AE_Bool.AE_FALSE), 0u, 0u);
		}
	}

	/// <summary>
	/// Same length scan as AppParseDatabaseConfig. Only a successful parse of the admin info sets
	/// m_hvaServerConfigured to 1. A failure never clears it.
	/// </summary>
	internal static void AppParseFusionAdminInfo(CActiveAlertApp* self, sbyte* configStr)
	{
		sbyte* end = configStr;
		if (0 != *configStr)
		{
			do
			{
				end++;
			}
			while (0 != *end);
		}
		uint length = (uint)(end - configStr);
		if (ae_xml_parse_fusion_admin_info(configStr, (int)length, self->m_configTmp, null, null) != 0)
		{
			AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_UNABLE_READ_XML_FUSION_ADMIN, AE_Bool.AE_FALSE), 0u, 0u);
		}
		else
		{
			self->m_hvaServerConfigured = 1;
		}
	}

	/// <summary>
	/// Default visibility masks, where 1 means hidden for that group. This also runs at the end of
	/// AppInit, so every reset restores these values.
	/// </summary>
	internal static void AppSetDefaultHiddenMasks(CActiveAlertApp* self)
	{
		// With these values the control, function, alarm, menu and ext groups start hidden, and
		// the button, address, config and shortcut groups start shown.
		self->m_hiddenControlMask = 1;
		self->m_hiddenButtonMask = 0;
		self->m_hiddenFunctionMask = 1;
		self->m_hiddenAlarmMask = 1;
		self->m_hiddenAddressMask = 0;
		self->m_hiddenConfigMask = 0;
		self->m_hiddenMenuMask = 1;
		self->m_hiddenExtMask = 1;
		self->m_hiddenShortcutMask = 0;
	}

	internal static void AppSetSystemSetupDlg(CActiveAlertApp* self, CSystemSetupDlg* SystemSetupDlg)
	{
		// AppReloadFromConfig returns 0 until the video setup dialog is registered, and it also
		// reloads the system setup dialog stored here.
		self->m_systemSetupDlg = SystemSetupDlg;
	}

	internal static void AppSetVideoSetupDlg(CActiveAlertApp* self, CVideoSetupDlg* pVideoSetupDlg)
	{
		self->m_videoSetupDlg = pVideoSetupDlg;
	}

	internal static void AppSetMultiviewCalibrationDlg(CActiveAlertApp* self, CDlgMultiviewCalibration* pDlgMultiviewCalibration)
	{
		// AppReset, AppReloadFromConfig, AppReloadMultiviewCalibration and
		// AppStoreMultiviewCalibration act on this dialog only once it is set.
		self->m_multiviewCalibrationDlg = pDlgMultiviewCalibration;
	}

	internal static void AppReloadMultiviewCalibration(CActiveAlertApp* self)
	{
		// Without a registered dialog the call does nothing.
		if (self->m_multiviewCalibrationDlg != null)
		{
			MultiviewCalibrationReload(self->m_multiviewCalibrationDlg);
		}
	}

	internal static void AppLockAlertView(CActiveAlertApp* self, [MarshalAs(UnmanagedType.U1)] bool @lock)
	{
		// A lock request is dropped when no alert view exists.
		if (self->m_activeAlert != null)
		{
			AlertViewSetLock(self->m_activeAlert, @lock);
		}
	}

	internal static void AppResetWindowSize(CActiveAlertApp* self)
	{
		// m_mainWindow is tested as an integer value. The two maximized flags are cleared whether
		// or not a window exists.
		if (self->m_mainWindow != 0)
		{
			DlgResetSize(self->m_mainWindow);
		}
		self->m_stitchMaximized = 0;
		self->m_activeCalMaximized = 0;
	}

	internal static void AppSetWindowSize(CActiveAlertApp* self, int width, int height)
	{
		DlgSetSize(self->m_mainWindow, width, height);
	}

	/// <summary>
	/// When any of the three strings is non-empty, the else branch (AppStartWithOptions) runs. The
	/// first branch runs only when the error relay IP, the product selection and the factory
	/// calibration path are all empty.
	/// </summary>
	internal static void AppStart(CActiveAlertApp* self)
	{
		if (SimpleStringIsEmpty((CSimpleString*)&self->m_ErrorRelayIP) && SimpleStringIsEmpty((CSimpleString*)&self->m_selectProduct) && SimpleStringIsEmpty((CSimpleString*)&self->m_factoryCalPath))
		{
			AppStartAlerting(self);
			AppUpdateTabs(self);
		}
		else
		{
			AppStartWithOptions(self);
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool bgo(CActiveAlertApp* self)
	{
		// bgo is true only when m_appMode equals 4.
		return self->m_appMode == 4;
	}

	internal static void AppReset(CActiveAlertApp* self)
	{
		// The init flag is set to 1 on every reset, before any view or config work.
		self->m_initFlag = 1;
		if (self->m_mainWindow != 0)
		{
			DlgResetSize(self->m_mainWindow);
		}
		self->m_stitchMaximized = 0;
		self->m_activeCalMaximized = 0;
		if (self->m_activeAlert != null)
		{
			// Zones are cleared before ae_config_reset, and both calibration dialogs reload after
			// it, so they read the reset config.
			AlertViewClearZones(self->m_activeAlert, false);
		}
		ae_config_reset(self->m_config);
		if (self->m_activeCalDlg != null)
		{
			ActiveCalReload(self->m_activeCalDlg);
		}
		if (self->m_multiviewCalibrationDlg != null)
		{
			MultiviewCalibrationReload(self->m_multiviewCalibrationDlg);
		}
	}

	internal static int AppReloadFromConfig(CActiveAlertApp* self, int importing)
	{
		// Both the video setup dialog and the alert view are required. Otherwise the method
		// returns 0 and changes nothing.
		if (self->m_videoSetupDlg != null && self->m_activeAlert != null)
		{
			// When importing is nonzero the change flags are kept, so the imported values still
			// count as changed.
			if (importing == 0)
			{
				ae_config_clear_change_flags(self->m_config);
			}
			// The multiview map is emptied before any dialog reloads.
			MapClear(&self->m_multiviewBCMap);
			if (self->m_videoSetupDlg != null)
			{
				VideoSetupReload(self->m_videoSetupDlg, 1);
			}
			if (self->m_systemSetupDlg != null)
			{
				SystemSetupReload(self->m_systemSetupDlg);
			}
			// The loop index is the channel position passed to AlertViewSetMaxZone. The channel id is used only
			// for looking up zones. Positions that map to -1 are skipped, so AlertViewSetMaxZone is never called
			// for them.
			for (int i = 0; i < ae_config_get_num_channels(self->m_config); i++)
			{
				int channelId = ae_config_map_index_to_channelId(self->m_config, i);
				if (channelId != -1)
				{
					// maxZone starts at 0, so a channel with no zones, or with only zone IDs of 0
					// or below, reports 0.
					int maxZone = 0;
					int numZones = ae_config_get_num_zones(self->m_config, channelId);
					int j = 0;
					if (0 < numZones)
					{
						do
						{
							_ae_Zone* zone = ae_config_get_at_zone(self->m_config, channelId, j);
							// Null zones are skipped. For zone IDs 2, 9 and 4 the running maximum
							// goes 2, 9, 9, so 9 is passed for that position.
							if (zone != null && maxZone < ae_zone_get_id(zone))
							{
								maxZone = ae_zone_get_id(zone);
							}
							j++;
						}
						while (j < numZones);
					}
					AlertViewSetMaxZone(self->m_activeAlert, i, maxZone);
				}
			}
			if (self->m_activeAlert != null)
			{
				// The view is redrawn once, after every position's maximum zone has been set.
				AlertViewRedraw(self->m_activeAlert, false);
			}
			if (self->m_activeCalDlg != null)
			{
				ActiveCalReload(self->m_activeCalDlg);
			}
			if (self->m_multiviewCalibrationDlg != null)
			{
				MultiviewCalibrationReload(self->m_multiviewCalibrationDlg);
			}
			// A return of 1 means the full reload ran.
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns 0 without touching the channel counts if AppCanSaveConfig fails. Otherwise the command
	/// code is set to 2 and the valid and selected channel counts are cached before
	/// AppRunCmdLineCommand runs.
	/// </summary>
	internal static int AppSaveConfig(CActiveAlertApp* self)
	{
		if (!AppCanSaveConfig(self))
		{
			return 0;
		}
		self->m_cmdLineCommand = 2;
		self->m_numValidChannels = ae_config_get_num_valid_channels(self->m_config);
		self->m_numSelectedChannels = ae_config_get_num_selected_channels(self->m_config);
		return AppRunCmdLineCommand(self) ? 1 : 0;
	}

	internal static int AppApplyVideoSetup(CActiveAlertApp* self)
	{
		if (self->m_videoSetupDlg == null)
		{
			// A return of 0 means no video setup dialog is registered, so nothing was applied.
			return 0;
		}
		VideoSetupApply(self->m_videoSetupDlg);
		return 1;
	}

	internal static AE_Image* AppGetCameraFrame(CActiveAlertApp* self, int cameraIdx)
	{
		if (self->m_activeAlert != null)
		{
			// The result is null when there is no alert view to supply a frame.
			return AlertViewGetFrame(self->m_activeAlert, cameraIdx);
		}
		return null;
	}

	internal static void AppShowErrorText(CActiveAlertApp* self, sbyte* mbcsMsg)
	{
		// Error text is dropped silently when alerting is stopped or there is no main window.
		// Otherwise it is posted, never set directly.
		if (self->m_activeAlertRunning != 0)
		{
			if (self->m_mainWindow != 0)
			{
				DlgPostErrorText(self->m_mainWindow, mbcsMsg);
			}
		}
	}

	/// <summary>
	/// Status text is dropped silently when alerting has stopped or there is no main window. direct
	/// chooses between DlgSetStatusText and DlgPostStatusText.
	/// </summary>
	internal static void AppShowStatusText(CActiveAlertApp* self, CStatusBarEx.enumPane pane, sbyte* msg, [MarshalAs(UnmanagedType.U1)] bool direct)
	{
		if (self->m_activeAlertRunning != 0)
		{
			if (self->m_mainWindow != 0)
			{
				if (direct)
				{
					DlgSetStatusText(self->m_mainWindow, pane, msg);
				}
				else
				{
					DlgPostStatusText(self->m_mainWindow, pane, msg);
				}
			}
		}
	}

	internal static void AppRequestSecurityShutdown(CActiveAlertApp* self)
	{
		// This method and the two after it only choose the request type handed to
		// AppSendSecurityRequest.
		AppSendSecurityRequest(self, AE_RequestType.AE_REQTYPE_SECURITY_SHUTDOWN);
	}

	internal static void AppRequestSecurityReboot(CActiveAlertApp* self)
	{
		AppSendSecurityRequest(self, AE_RequestType.AE_REQTYPE_SECURITY_REBOOT);
	}

	internal static void AppRequestSecurityClear(CActiveAlertApp* self)
	{
		AppSendSecurityRequest(self, AE_RequestType.AE_REQTYPE_SECURITY_CLEAR);
	}

	/// <summary>
	/// Clearing m_activeAlertRunning makes AppShowErrorText and AppShowStatusText stop using the main
	/// window. The 250 ms sleep gives work in progress time to see the flag before the window and
	/// dialog pointers are cleared. GDI+ is shut down last, just before the base exit handler runs.
	/// </summary>
	internal static int AppExitInstance(CActiveAlertApp* self)
	{
		if (self->m_activeAlertRunning != 0)
		{
			self->m_activeAlertRunning = 0;
			ae_sleep(250);
		}
		// These pointers are cleared even when the running flag was already 0, so the
		// null-checking helpers above do nothing after exit.
		self->m_mainWindow = 0;
		self->m_videoSetupDlg = null;
		self->m_activeAlert = null;
		self->m_activeCalDlg = null;
		GdiplusShutdown(self->m_gdiplusToken);
		return WinAppExitInstance((CWinApp*)self);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppStoreMultiviewCalibration(CActiveAlertApp* self)
	{
		// A missing dialog counts as success. Otherwise the dialog's store result is returned,
		// with true passed as its second argument.
		if (self->m_multiviewCalibrationDlg != null)
		{
			return MultiviewCalibrationStoreData(self->m_multiviewCalibrationDlg, true);
		}
		return true;
	}

	/// <summary>
	/// Restores the working system config from the initial copy, then calls AppOnSystemConfigChanged.
	/// </summary>
	internal static void AppRestoreSystemConfig(CActiveAlertApp* self)
	{
		ae_system_config_copy(self->m_configTmp, self->m_initConfigTmp);
		AppOnSystemConfigChanged(self);
	}

	/// <summary>
	/// Command code 8, combined with the active-zone flag, asks AppRunCmdLineCommand to set the active
	/// zone.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AppSetActiveZone(CActiveAlertApp* self)
	{
		self->m_cmdLineCommand = 8;
		self->m_setActiveZoneCmdLine = 1;
		return AppRunCmdLineCommand(self);
	}

	internal static int AppGetNumChannelsOfProduct(CActiveAlertApp* self, int productType)
	{
		if (self->m_videoSetupDlg != null)
		{
			// Returns 0 when no video setup dialog is registered.
			return VideoSetupGetNumChannelsOfProduct(self->m_videoSetupDlg, productType);
		}
		return 0;
	}

	internal static int AppGetDefaultProductType(CActiveAlertApp* self)
	{
		if (self->m_config != null)
		{
			// Returns 0 when no config object exists.
			return ae_config_get_default_product_type(self->m_config);
		}
		return 0;
	}

	internal static int AppIsVideoInputAllowed(CActiveAlertApp* self, int productType, AE_VideoInputType vtype)
	{
		// File, slideshow, simulated and no-video inputs depend on the product's permission for
		// simulated live video. Every other input type returns 1.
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
	internal static bool StringEquals(CString* str1, sbyte* psz2)
	{
		// Returns true only when StringCompare reports 0, meaning an exact match.
		return StringCompare(str1, psz2) == 0;
	}

	internal static Allocator* AllocatorConstruct(Allocator* self)
	{
		return self;
	}

	internal static sbyte* TreeNodeIsnilRef(TreeVal._Node* _Pnode)
	{
		// The node layout used here is left link at 0, parent at 4, right at 8, color byte at 16
		// and nil byte at 17.
		return (sbyte*)((byte*)_Pnode + 17);
	}

	internal static TreeVal._Node** TreeNodeLeftRef(TreeVal._Node* _Pnode)
	{
		return (TreeVal._Node**)_Pnode;
	}

	internal static TreeVal._Node** TreeNodeRightRef(TreeVal._Node* _Pnode)
	{
		return (TreeVal._Node**)((byte*)_Pnode + 8);
	}

	internal static void MapErase(BCMap* self, TreeVal._Node* _Rootnode)
	{
		TreeVal._Node* _Right = _Rootnode;
		// Right subtrees are erased by recursion and left chains by the loop, stopping at a node
		// whose nil byte is nonzero. For root R with only a left child L, R is freed, then L, then
		// the loop stops at nil, which is never freed.
		if (0 == *((byte*)_Rootnode + 17))
		{
			do
			{
				MapErase(self, _Rootnode->_Right);
				_Right = _Rootnode->_Left;
				delete(_Rootnode);
				_Rootnode = _Right;
			}
			while (0 == *((byte*)_Right + 17));
		}
	}

	internal static TreeVal._Node** MapLeftmostRef(BCMap* self)
	{
		// The head node's left, parent and right links hold the leftmost node, the root and the
		// rightmost node, as these three helpers read them.
		return (TreeVal._Node**)self->_Myhead;
	}

	internal static TreeVal._Node** MapRightmostRef(BCMap* self)
	{
		return (TreeVal._Node**)((byte*)self->_Myhead + 8);
	}

	internal static TreeVal._Node** MapRootRef(BCMap* self)
	{
		return (TreeVal._Node**)((byte*)self->_Myhead + 4);
	}

	internal static BCMap.iterator* MapIteratorConstruct(BCMap.iterator* self, TreeVal._Node* _Pnode, BCMap* _Plist)
	{
		// _Mycont is cleared first. A null _Plist calls the invalid-parameter handler, and the
		// container is then stored either way.
		self->_Mycont = null;
		self->_Ptr = _Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		self->_Mycont = _Plist;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool MapIteratorEquals(BCMap.const_iterator* self, BCMap.const_iterator* _Right)
	{
		int mycont = (int)self->_Mycont;
		// Both iterators must belong to the same non-null container before their node addresses
		// are compared.
		if (mycont == 0 || mycont != (int)_Right->_Mycont)
		{
			_invalid_parameter_noinfo();
		}
		return self->_Ptr == _Right->_Ptr;
	}

	internal static TreeVal._Node* MapIteratorNode(BCMap.const_iterator* self)
	{
		return self->_Ptr;
	}

	[SpecialName]
	internal static Allocator* AllocatorConstruct(Allocator* self, Allocator* other)
	{
		return self;
	}

	internal static sbyte* TreeNodeColorRef(TreeVal._Node* _Pnode)
	{
		return (sbyte*)((byte*)_Pnode + 16);
	}

	internal static TreeVal._Node** TreeNodeParentRef(TreeVal._Node* _Pnode)
	{
		return (TreeVal._Node**)((byte*)_Pnode + 4);
	}

	internal static BCMap.iterator* MapEnd(BCMap* self, BCMap.iterator* it)
	{
		// The end iterator points at the head node itself.
		it->_Ptr = self->_Myhead;
		it->_Mycont = self;
		return it;
	}

	internal static TreeNod* TreeNodConstruct(TreeNod* self, ContainerAlloc* _Parg, Allocator* _Al)
	{
		return self;
	}

	internal static void NodeAllocatorDeallocate(NodeAllocator* self, TreeVal._Node* _Ptr, uint _Count)
	{
		// _Count is ignored, and exactly one node is freed.
		delete(_Ptr);
	}

	internal static void NodeAllocatorDestroy(NodeAllocator* self, TreeVal._Node* _Ptr)
	{
	}

	internal static void NodePtrAllocatorDestroy(NodePtrAllocator* self, TreeVal._Node** _Ptr)
	{
	}

	internal static BCMap.const_iterator* MapConstIteratorConstruct(BCMap.const_iterator* self, TreeVal._Node* _Pnode, BCMap* _Plist)
	{
		self->_Mycont = null;
		self->_Ptr = _Pnode;
		if (_Plist == null)
		{
			_invalid_parameter_noinfo();
		}
		self->_Mycont = _Plist;
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool MapIteratorNotEquals(BCMap.const_iterator* self, BCMap.const_iterator* _Right)
	{
		int mycont = (int)self->_Mycont;
		if (mycont == 0 || mycont != (int)_Right->_Mycont)
		{
			_invalid_parameter_noinfo();
		}
		return self->_Ptr != _Right->_Ptr;
	}

	internal static TreeComp* TreeCompConstruct(TreeComp* self)
	{
		// The comparison object holds a single pointer, which starts as null.
		self->m_compare = null;
		return self;
	}

	internal static TreePtr* TreePtrConstruct(TreePtr* self, ContainerAlloc* _Parg, Allocator* _Al)
	{
		return self;
	}

	internal static BCMap.iterator* MapIteratorIncrement(BCMap.iterator* self)
	{
		// The iterator is advanced through the const iterator's step by a cast, so both iterator
		// types must share one layout.
		MapConstIteratorInc((BCMap.const_iterator*)self);
		return self;
	}

	internal static TreeVal* TreeValConstruct(TreeVal* self, ContainerAlloc* _Parg, Allocator* _Al)
	{
		return self;
	}

	internal static void NodePtrAllocatorConstruct(NodePtrAllocator* self, TreeVal._Node** _Ptr, TreeVal._Node** _Val)
	{
		// Copies the 4-byte node pointer into the target slot, and a null destination is skipped.
		// ConstructTreeNodePtr does the same.
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static BCMap.const_iterator* MapConstIteratorIncrement(BCMap.const_iterator* self)
	{
		MapConstIteratorInc(self);
		return self;
	}

	internal static ProxyAllocator* ProxyAllocatorConstruct(ProxyAllocator* self, ContainerAlloc _Parg)
	{
		return self;
	}

	internal static int TamperEnabledMapsGetSize(CTamperEnabledMaps* self)
	{
		return self->m_nNumMaps;
	}

	internal static CTamperEnabledMap* TamperEnabledMapsGetAt(CTamperEnabledMaps* self, int nIndex)
	{
		// GetAt, ElementAt and Index share this same bounds check. AfxThrowInvalidArgException
		// throws, so callers get either a valid element pointer or an exception.
		if (nIndex >= 0 && nIndex < self->m_nNumMaps)
		{
			return self->m_pMap + nIndex;
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal static CTamperEnabledMap* TamperEnabledMapsElementAt(CTamperEnabledMaps* self, int nIndex)
	{
		if (nIndex >= 0 && nIndex < self->m_nNumMaps)
		{
			return self->m_pMap + nIndex;
		}
		AfxThrowInvalidArgException();
		return null;
	}

	internal static void TamperEnabledMapsSerialize(CTamperEnabledMaps* self, CArchive* ar)
	{
		// When bit 0 of m_nMode is clear, the count is written. Otherwise it is read and the array
		// is resized before any element is handled.
		if ((ar->m_nMode & 1) == 0)
		{
			ArchiveWriteCount(ar, (uint)self->m_nNumMaps);
		}
		else
		{
			TamperEnabledMapsSetSize(self, (int)ArchiveReadCount(ar), -1);
		}
		// Elements are serialized after the count in both directions, using m_nNumMaps as updated
		// by the resize when loading.
		AEConfigurationToolFR.Module1.SerializeTamperEnabledMapElements(ar, self->m_pMap, self->m_nNumMaps);
	}

	internal static void Swap(sbyte* _Left, sbyte* _Right)
	{
		// Exchanges a single byte between the two locations.
		sbyte temp = *_Left;
		*_Left = *_Right;
		*_Right = temp;
	}

	internal static void DestroyTreeNode(TreeVal._Node* _Ptr)
	{
	}

	internal static void DestroyTreeNodePtr(TreeVal._Node** _Ptr)
	{
	}

	internal static NodePtrAllocator* NodePtrAllocatorCopy(NodePtrAllocator* self, Allocator* _Al)
	{
		// Returns self unchanged, and nothing is taken from _Al. NodeAllocatorCopy behaves the
		// same way.
		return self;
	}

	internal static NodeAllocator* NodeAllocatorCopy(NodeAllocator* self, Allocator* _Al)
	{
		return self;
	}

	internal static void ConstructTreeNodePtr(TreeVal._Node** _Ptr, TreeVal._Node** _Val)
	{
		if (_Ptr != null)
		{
			*(int*)_Ptr = *(int*)_Val;
		}
	}

	internal static CTamperEnabledMap* TamperEnabledMapsIndex(CTamperEnabledMaps* self, int nIndex)
	{
		// Same check and result as TamperEnabledMapsGetAt. For m_nNumMaps 3, index 2 returns
		// m_pMap + 2, and index 3 throws.
		if (nIndex >= 0 && nIndex < self->m_nNumMaps)
		{
			return self->m_pMap + nIndex;
		}
		AfxThrowInvalidArgException();
		return null;
	}
}
