/*
 * Declares fixed-size, explicit-layout structs whose fields sit at the byte offsets that the rest
 * of the code reads through raw pointers, so blocks allocated with @new can be used as the objects
 * they describe. Pointer members are stored as 32-bit int slots and exposed through properties
 * that cast both ways, so every pointer kept here must fit in 32 bits. The Size values feed sizeof
 * in CreatePage and AppInitInstance, and NewRuntimeClass repeats 752 and 576 for the app and the
 * main dialog, so a changed size or offset must be matched at those call sites.
 */
using System.Runtime.InteropServices;
using std;

/// <summary>
/// The app object, 752 bytes. The CWinApp part comes first; the raw offsets that the code reads
/// (164, 196, 240, 444, 469, 528, 568, 620 to 628, 644, 648, 700) are kept.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 752)]
internal unsafe struct CActiveAlertApp
{
	/// <summary>
	/// Main and AppInitInstance cast the app pointer straight to CWinApp*, and AppConstruct writes
	/// its class table into the first int, so this part must stay at offset 0.
	/// </summary>
	[FieldOffset(0)] public CWinApp m_winApp;
	[FieldOffset(96)] public int _activeAlert;
	[FieldOffset(100)] public int _activeCalDlg;
	[FieldOffset(104)] public int _stitchDlg;
	[FieldOffset(108)] public int _mpIPAddress;
	[FieldOffset(112)] public int _lalIPAddress;
	[FieldOffset(116)] public int m_hNamedMutex;
	[FieldOffset(120)] public int _hViewThread;
	[FieldOffset(124)] public int m_viewThreadID;
	[FieldOffset(128)] public int m_loadCnt;
	[FieldOffset(132)] public int m_loadResult;
	/// <summary>
	/// m_selectedChannel and the next field m_selectedZone are the channel and zone that
	/// AppRunCmdLineCommand passes to ae_config_set_active_zone for command 8.
	/// </summary>
	[FieldOffset(136)] public int m_selectedChannel;
	[FieldOffset(140)] public int m_selectedZone;
	/// <summary>
	/// Command 2 writes the config to m_configFile, command 8 sets the active zone, and any other
	/// value makes AppRunCmdLineCommand return false.
	/// </summary>
	[FieldOffset(144)] public int m_cmdLineCommand;
	[FieldOffset(148)] public int m_numValidChannels;
	[FieldOffset(152)] public int m_numSelectedChannels;
	[FieldOffset(156)] public int m_appLang;
	[FieldOffset(160)] public int m_appMode;
	/// <summary>
	/// Holds the main dialog as an int; AppUpdateTabs and AppSizeMainWindow cast it back and do
	/// nothing while it is 0.
	/// </summary>
	[FieldOffset(164)] public int m_mainWindow;
	[FieldOffset(168)] public int _videoSetupDlg;
	/// <summary>
	/// Raw slot behind m_systemSetupDlg; while it is 0, AppOnSystemConfigChanged skips the reload.
	/// </summary>
	[FieldOffset(172)] public int _systemSetupDlg;
	[FieldOffset(176)] public int _multiviewCalibrationDlg;
	/// <summary>
	/// AppInitInstance passes the address of this field to GdiplusStartup, which writes the token
	/// here.
	/// </summary>
	[FieldOffset(180)] public uint m_gdiplusToken;
	[FieldOffset(184)] public CString m_ErrorRelayIP;
	[FieldOffset(188)] public CString m_selectProduct;
	[FieldOffset(192)] public CString m_factoryCalPath;
	[FieldOffset(240)] public int m_loadConfigUsed;
	[FieldOffset(244)] public BCMap m_multiviewBCMap;
	/// <summary>
	/// Empty means no file. AppCanSaveConfig then refuses to save, and AppDiscardChanges falls back
	/// to ae_config_reset.
	/// </summary>
	[FieldOffset(256)] public CString m_configFile;
	[FieldOffset(260)] public int m_hiddenControlMask;
	[FieldOffset(264)] public int m_hiddenButtonMask;
	[FieldOffset(268)] public int m_hiddenFunctionMask;
	[FieldOffset(272)] public int m_hiddenAlarmMask;
	[FieldOffset(276)] public int m_hiddenAddressMask;
	/// <summary>
	/// Only zero against nonzero matters: AppUpdateTabs hides the video setup tab for any nonzero
	/// value, and does the same with m_hiddenExtMask for the extra tab.
	/// </summary>
	[FieldOffset(280)] public int m_hiddenConfigMask;
	[FieldOffset(284)] public int m_hiddenMenuMask;
	[FieldOffset(288)] public int m_hiddenExtMask;
	[FieldOffset(292)] public int m_hiddenShortcutMask;
	/// <summary>
	/// AppInitInstance and AppStartAlerting set this to 1, and AppStopAlerting sets it to 0.
	/// </summary>
	[FieldOffset(296)] public int m_activeAlertRunning;
	[FieldOffset(300)] public int m_initFlag;
	[FieldOffset(304)] public int m_hvaServerConfigured;
	[FieldOffset(308)] public int m_stitchMaximized;
	[FieldOffset(312)] public int m_activeCalMaximized;
	/// <summary>
	/// Set to 1 only when the config named on the command line was read successfully.
	/// </summary>
	[FieldOffset(316)] public int m_readConfigCmdLine;
	/// <summary>
	/// Must be nonzero for command 8 to reach the engine at all.
	/// </summary>
	[FieldOffset(320)] public int m_setActiveZoneCmdLine;
	[FieldOffset(324)] public int m_useFusion;
	[FieldOffset(328)] public int m_useActiveCal;
	[FieldOffset(444)] public byte m_viewCreated;
	[FieldOffset(620)] public int _config;
	[FieldOffset(624)] public int _configTmp;
	[FieldOffset(628)] public int _initConfigTmp;
	/// <summary>
	/// A single byte; any nonzero value makes AppCanSaveConfig return false.
	/// </summary>
	[FieldOffset(700)] public byte m_configLocked;

	/// <summary>
	/// Each property casts between its int slot and a typed pointer, so reading or writing through
	/// either name touches the same four bytes.
	/// </summary>
	public CActiveAlertView* m_activeAlert { get => (CActiveAlertView*)_activeAlert; set => _activeAlert = (int)value; }
	public CActiveCalDlg* m_activeCalDlg { get => (CActiveCalDlg*)_activeCalDlg; set => _activeCalDlg = (int)value; }
	public void* m_stitchDlg { get => (void*)_stitchDlg; set => _stitchDlg = (int)value; }
	public sbyte* m_mpIPAddress { get => (sbyte*)_mpIPAddress; set => _mpIPAddress = (int)value; }
	public sbyte* m_lalIPAddress { get => (sbyte*)_lalIPAddress; set => _lalIPAddress = (int)value; }
	public void* m_hViewThread { get => (void*)_hViewThread; set => _hViewThread = (int)value; }
	public CVideoSetupDlg* m_videoSetupDlg { get => (CVideoSetupDlg*)_videoSetupDlg; set => _videoSetupDlg = (int)value; }
	public CSystemSetupDlg* m_systemSetupDlg { get => (CSystemSetupDlg*)_systemSetupDlg; set => _systemSetupDlg = (int)value; }
	public CDlgMultiviewCalibration* m_multiviewCalibrationDlg { get => (CDlgMultiviewCalibration*)_multiviewCalibrationDlg; set => _multiviewCalibrationDlg = (int)value; }
	/// <summary>
	/// The engine handle that AppReadConfig, AppRunCmdLineCommand, AppUpdateTabs and
	/// AlertViewGetFrame pass to the ae_config calls.
	/// </summary>
	public _ae_config* m_config { get => (_ae_config*)_config; set => _config = (int)value; }
	/// <summary>
	/// SystemSetupReload fills the property list from this system config.
	/// </summary>
	public _ae_system_config* m_configTmp { get => (_ae_system_config*)_configTmp; set => _configTmp = (int)value; }
	public _ae_system_config* m_initConfigTmp { get => (_ae_system_config*)_initConfigTmp; set => _initConfigTmp = (int)value; }
}

/// <summary>
/// The main dialog, 576 bytes: CDialog, the tab control at 116, the icon at 200, the app at 208,
/// ten page slots from 212, the current slot at 292, the status bar at 424.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 576)]
internal struct CActiveAlertDlg
{
	/// <summary>
	/// At offset 0 so that the dialog pointer can be cast to CDialog* or CWnd*, as AppInitInstance
	/// and AppSizeMainWindow do.
	/// </summary>
	[FieldOffset(0)] public CDialog m_dialog;
	[FieldOffset(116)] public CTabCtrl m_tabCtrl;
	[FieldOffset(385)] public bool m_bExt6;
	[FieldOffset(386)] public bool m_bExt7;
	[FieldOffset(424)] public CStatusBarEx m_statusBar;
}

/// <summary>The status bar: a CWnd whose panes the window stand-in keeps.</summary>
[StructLayout(LayoutKind.Explicit, Size = 152)]
internal struct CStatusBarEx
{
	/// <summary>
	/// PANE_COUNT follows the last pane, so its value, 3, is the number of panes.
	/// </summary>
	internal enum enumPane { PANE_MESSAGE, PANE_FILE, PANE_STATE, PANE_COUNT }
	[FieldOffset(0)] public CWnd m_wnd;
}

/// <summary>A tab page: CDialog, then its own fields.</summary>
[StructLayout(LayoutKind.Explicit, Size = 216)]
internal unsafe struct CVideoSetupDlg
{
	/// <summary>
	/// CDialog at 0 lets CreatePage treat the new block as a CDialog before casting it back.
	/// </summary>
	[FieldOffset(0)] public CDialog m_dialog;
	[FieldOffset(116)] public int _settingDlg;
	[FieldOffset(120)] public int _groupDlg;
	/// <summary>
	/// Nonzero means unsaved edits: VideoSetupCanLeave asks before leaving, while VideoSetupReload
	/// and VideoSetupApply clear it.
	/// </summary>
	[FieldOffset(124)] public int m_needToSave;
	/// <summary>
	/// Must stay at 132: VideoSetupDoDataExchange and VideoSetupReload reach the list through self
	/// + 132 rather than through this field.
	/// </summary>
	[FieldOffset(132)] public CListCtrl m_channelList;
	public CSettingDlg* m_pSettingDlg { get => (CSettingDlg*)_settingDlg; set => _settingDlg = (int)value; }
	public CCameraGroupDlg* m_pGroupDlg { get => (CCameraGroupDlg*)_groupDlg; set => _groupDlg = (int)value; }
}

[StructLayout(LayoutKind.Explicit, Size = 204)]
internal struct CSystemSetupDlg
{
	[FieldOffset(0)] public CDialog m_dialog;
	/// <summary>
	/// SystemSetupReload sets this to the property count and uses it as its loop bound.
	/// </summary>
	[FieldOffset(116)] public int m_numProperties;
	/// <summary>
	/// Must stay at 120, because SystemSetupDoDataExchange and SystemSetupReload use self + 120.
	/// </summary>
	[FieldOffset(120)] public CListCtrl m_propertyList;
}

/// <summary>The extra page: a plain CDialog.</summary>
[StructLayout(LayoutKind.Explicit, Size = 116)]
internal struct CExtraDlg { [FieldOffset(0)] public CDialog m_dialog; }

/// <summary>
/// These three use default sequential layout, so their size is whatever CDialog's is; the app and
/// the pages hold them only through pointers.
/// </summary>
internal struct CSettingDlg { public CDialog m_dialog; }
internal struct CCameraGroupDlg { public CDialog m_dialog; }
internal struct CActiveCalDlg { public CDialog m_dialog; }

[StructLayout(LayoutKind.Explicit, Size = 200)]
internal struct CAboutDlg { [FieldOffset(0)] public CDialog m_dialog; }

/// <summary>The alert view: the lock and, per channel position, the highest zone id.</summary>
internal unsafe struct CActiveAlertView
{
	/// <summary>
	/// AlertViewSetLock stores 1 for true and 0 for false.
	/// </summary>
	public int m_locked;
	public fixed int m_maxZone[32];
}

/// <summary>The multiview calibration page, 916 bytes (offsets as the calibration file reads them).</summary>
[StructLayout(LayoutKind.Explicit, Size = 916)]
internal struct CDlgMultiviewCalibration
{
	[FieldOffset(0)] public CDialog m_dialog;
	[FieldOffset(116)] public Microsoft.VisualC.MFC.CWinFormsControl m_imageControl;
	[FieldOffset(200)] public CWnd m_cameraMapCombo;
	[FieldOffset(284)] public CListCtrl m_pointList;
	/// <summary>
	/// Each display is 240 bytes, so the right one at 368 ends exactly where the left one at 608
	/// begins, and the left one ends at 848, where m_pApp starts.
	/// </summary>
	[FieldOffset(368)] public CCalibrationImageDisplay m_rightDisplay;
	[FieldOffset(608)] public CCalibrationImageDisplay m_leftDisplay;
	[FieldOffset(848)] public int m_pApp;
	[FieldOffset(884)] public CalibrationDataRoot m_calibrationData;
}

/// <summary>An image display, 240 bytes: the picked point at 208, the image index at 216, the
/// highlighted point at 220, the highlight colour at 224, the zoom at 228, the points' root at 232.</summary>
[StructLayout(LayoutKind.Explicit, Size = 240)]
internal struct CCalibrationImageDisplay
{
	[FieldOffset(0)] public CWnd m_wnd;
	/// <summary>
	/// Two ints, 8 bytes, so the point ends at 216, where m_imageIndex starts.
	/// </summary>
	[FieldOffset(208)] public CCalibrationPoint m_point;
	[FieldOffset(216)] public int m_imageIndex;
	[FieldOffset(220)] public int m_highlightIndex;
	[FieldOffset(224)] public int m_highlightColor;
	[FieldOffset(228)] public float m_zoom;
	[FieldOffset(232)] public PointListRoot m_points;
}

/// <summary>
/// Same size as CCalibrationImageDisplay, with m_imageIndex at the same offset 216, so a pointer to
/// either struct reads the same image index.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 240)]
internal struct CCalibrationDisplayBase
{
	[FieldOffset(216)] public int m_imageIndex;
}

internal struct CCalibrationPoint { public int x, y; }

/// <summary>gcroot&lt;List&lt;Point&gt;&gt;, gcroot&lt;CalibrationData&gt; and an iterator's root.</summary>
internal struct PointListRoot { public int handle; }
internal struct CalibrationDataRoot { public int handle; }
internal struct iterInfo { public int handle; }

internal struct CTamperEnabledMap { public int m_nChannel, m_nMask; }

/// <summary>CArray of tamper-enabled maps: data at 4, size at 8, capacity at 12, growth at 16.</summary>
[StructLayout(LayoutKind.Explicit, Size = 20)]
internal unsafe struct CTamperEnabledMaps
{
	[FieldOffset(0)] public int vtbl;
	[FieldOffset(4)] public int _pMap;
	[FieldOffset(8)] public int m_nNumMaps;
	[FieldOffset(12)] public int m_nMaxSize;
	[FieldOffset(16)] public int m_nGrowBy;
	/// <summary>
	/// Casts the int slot at offset 4 to and from the array pointer; m_nNumMaps is the used count
	/// and m_nMaxSize the allocated count.
	/// </summary>
	public CTamperEnabledMap* m_pMap { get => (CTamperEnabledMap*)_pMap; set => _pMap = (int)value; }
}

[StructLayout(LayoutKind.Explicit, Size = 64)]
internal struct CHvaServerInfo
{
	[FieldOffset(0)] public int mServerIdx;
	[FieldOffset(4)] public int mPortNum;
	[FieldOffset(8)] public byte mUseMultiview;
	/// <summary>
	/// mNumCameras sits at 12, not 9: bytes 9 to 11 are unused, as are 21 to 23 before mName.
	/// </summary>
	[FieldOffset(12)] public int mNumCameras;
	[FieldOffset(16)] public byte mUseDhcp;
	[FieldOffset(17)] public byte mDHCPIPOption;
	[FieldOffset(18)] public byte mSelected;
	[FieldOffset(19)] public byte mUseStreamName;
	[FieldOffset(20)] public byte mUseMulticast;
	[FieldOffset(24)] public AE_String mName;
	[FieldOffset(32)] public byte mHasVideoPackets;
	[FieldOffset(33)] public byte mHasAudioPackets;
}

internal struct CProcessingStatus { public CString m_text; }
