/*
 * Builds and drives the main ActiveAlert dialog, which hosts the configuration pages behind a tab
 * control. The constructor fills the page slots, the cached message map routes window messages and
 * commands, and OnInitDialog creates the four pages, inserts their tabs and hands the pages to the
 * app. Tab changes swap the shown page, and the title and status bar helpers write text into the
 * window. Like the pages, the dialog keeps its state at fixed byte offsets: the app at 208, the
 * page slots from 212, the current slot at 292 and the status bar at 424.
 */
using System;

internal unsafe partial class Module1
{
	/// <summary>
	/// Built on first use and then shared by every main dialog; zero or null means not built yet.
	/// </summary>
	private static int s_dlgClassTable;
	private static AFX_MSGMAP* s_dlgMessageMap;

	/// <summary>
	/// The main dialog's constructor: the main template, the class table, the icon, empty page
	/// slots with the video setup, extra and calibration pages at slots 0, 2 and 3, and slot 1
	/// (system setup) as the fallback page.
	/// </summary>
	internal static CActiveAlertDlg* DlgConstruct(CActiveAlertDlg* self, int pParent, int unused)
	{
		// The base constructor runs first because it writes its own class table at offset 0, which
		// the next step replaces.
		DialogConstruct((CDialog*)self, 102u, (CWnd*)pParent);
		if (s_dlgClassTable == 0)
		{
			s_dlgClassTable = NewClassTable((delegate*<CActiveAlertDlg*, AFX_MSGMAP*>)&DlgGetMessageMap, (delegate*<CActiveAlertDlg*, CDataExchange*, void>)&DlgDoDataExchange, (delegate*<CActiveAlertDlg*, int>)&DlgOnInitDialog, (delegate*<CActiveAlertDlg*, uint, int, int>)&DlgOnCommand, null);
		}
		*(int*)self = s_dlgClassTable;
		*(int*)((nint)self + 200) = (int)WinAppLoadIcon(AfxGetApp(), 128u);
		// Ten page slots, at 212 through 248, start empty. A slot holding 0 is skipped when tabs
		// change.
		for (int slot = 0; slot < 10; slot++)
		{
			*(int*)((slot * 4) + (nint)self + 212) = 0;
		}
		*(int*)((nint)self + 292) = 0;
		*(int*)((nint)self + 300) = 1;
		*(int*)((nint)self + 316) = 0;
		*(int*)((nint)self + 320) = 2;
		*(int*)((nint)self + 344) = 3;
		// The string at 388 holds the config file name that DlgUpdateTitle shows.
		StringConstruct((CString*)((nint)self + 388));
		return self;
	}

	/// <summary>
	/// Built on the first call and cached. Commands 1 and 2 (OK and Cancel) go to handlers that do
	/// nothing, and the tab control's notifications go to the two tab handlers.
	/// </summary>
	internal static AFX_MSGMAP* DlgGetThisMessageMap()
	{
		if (s_dlgMessageMap == null)
		{
			s_dlgMessageMap = BuildMessageMap(
				Entry(1u, 0u, 0u, AfxSig.iCreate, (delegate*<CActiveAlertDlg*, tagCREATESTRUCTA*, int>)&DlgOnCreate),
				Entry(16u, 0u, 0u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgForwardToDialog),
				Entry(0x37u, 0u, 0u, AfxSig.hv, (delegate*<CActiveAlertDlg*, HICON__*>)&DlgGetIcon),
				Entry(0x112u, 0u, 0u, AfxSig.vwl, (delegate*<CActiveAlertDlg*, uint, int, void>)&DlgOnSysCommand),
				Entry(0x117u, 0u, 0u, AfxSig.vMenuPopup, (delegate*<CActiveAlertDlg*, CMenu*, uint, int, void>)&DlgOnInitMenuPopup),
				Entry(0x36Au, 0u, 0u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgNotifyPages),
				Entry(32769u, 0u, 0u, AfxSig.lwl, (delegate*<CActiveAlertDlg*, uint, int, int>)&DlgOnStatusText),
				Entry(273u, 0u, 1u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgNoOpA),
				Entry(273u, 0u, 2u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgNoOpB),
				Entry(273u, 0u, 1187u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgApplySize),
				Entry(273u, 0u, 32771u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandA),
				Entry(273u, 0u, 32772u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandB),
				Entry(273u, 0u, 32773u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandC),
				Entry(273u, 0u, 32774u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandD),
				Entry(273u, 0u, 32775u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandE),
				Entry(273u, 0u, 32776u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandF),
				Entry(273u, 0u, 32777u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineCommandG),
				Entry(273u, 0u, 32778u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgEngineConfirmedCommand),
				Entry(273u, 0u, 32779u, AfxSig.vv, (delegate*<CActiveAlertDlg*, void>)&DlgToggleOption),
				// -552 is TCN_SELCHANGING and -551 TCN_SELCHANGE of the tab control 1004.
				Entry(78u, unchecked((uint)-552), 1004u, AfxSig.notify, (delegate*<CActiveAlertDlg*, tagNMHDR*, int*, void>)&DlgOnTabSelChanging),
				Entry(78u, unchecked((uint)-551), 1004u, AfxSig.notify, (delegate*<CActiveAlertDlg*, tagNMHDR*, int*, void>)&DlgOnTabSelChange));
		}
		return s_dlgMessageMap;
	}

	/// <summary>
	/// Binds the tab control, sets the icon, creates the four pages into their slots, inserts
	/// their tabs, registers them with the app and shows the first.
	/// </summary>
	internal static int DlgOnInitDialog(CActiveAlertDlg* self)
	{
		// The base init runs first so that the tab control at 116 is bound before tabs are
		// inserted.
		DialogOnInitDialog((CDialog*)self);
		HICON__* icon = (HICON__*)*(int*)((nint)self + 200);
		// The same icon is set as both the large and the small icon.
		WndSetIcon((CWnd*)self, icon, 1);
		WndSetIcon((CWnd*)self, icon, 0);
		// The app was stored at 208 by AppInitInstance before the window was created.
		CActiveAlertApp* app = (CActiveAlertApp*)*(int*)((nint)self + 208);
		int video = (int)CreateVideoSetupDlg((CWnd*)self);
		int system = (int)CreateSystemSetupDlg((CWnd*)self);
		int extra = (int)CreateExtraDlg((CWnd*)self);
		// Only the calibration page takes the app, because it reads the config through it.
		int calibration = (int)AEConfigurationToolFR.Module1.CreateMultiviewCalibrationDlg((CWnd*)self, app);
		*(int*)((nint)self + 212) = video;
		*(int*)((nint)self + 216) = system;
		*(int*)((nint)self + 220) = extra;
		*(int*)((nint)self + 224) = calibration;
		*(int*)((nint)self + 328) = calibration;
		*(int*)((nint)self + 332) = extra;
		// The tab control object starts at 116 in the dialog.
		CTabCtrl* tab = (CTabCtrl*)((nint)self + 116);
		// Tab positions 0 to 3 follow the slot order: video setup, system setup, extra,
		// calibration.
		TabInsertItem(tab, 0, ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_VIDEO_SETUP, AE_Bool.AE_FALSE));
		TabInsertItem(tab, 1, ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_SYSTEM_SETUP, AE_Bool.AE_FALSE));
		TabInsertItem(tab, 2, ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_EXTRA, AE_Bool.AE_FALSE));
		TabInsertItem(tab, 3, ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_MULTIVIEW_CALIBRATION, AE_Bool.AE_FALSE));
		AppSetVideoSetupDlg(app, (CVideoSetupDlg*)video);
		AppSetSystemSetupDlg(app, (CSystemSetupDlg*)system);
		AppSetMultiviewCalibrationDlg(app, (CDlgMultiviewCalibration*)calibration);
		// Only the first page is shown (5 is SW_SHOW), and the other pages stay hidden until their
		// tab is chosen.
		TabSetCurSel(tab, 0);
		WndShowWindow(video, 5u);
		return 1;
	}

	/// <summary>
	/// The tab control changed its selection: the page of the chosen tab position (hidden tabs
	/// skipped, as DlgGetVisibleTabIndex counts them) replaces the current one.
	/// </summary>
	internal static void DlgOnTabSelChange(CActiveAlertDlg* self, tagNMHDR* pNMHDR, int* pResult)
	{
		// The slot at 292 holds the page shown now, and it is restored if no slot matches.
		int tabIndex = TabGetCurSel((CTabCtrl*)((nint)self + 116));
		int currentIndex = *(int*)((nint)self + 292);
		// Each filled slot is tried in turn by storing it at 292 and asking DlgGetVisibleTabIndex
		// which tab position it takes. The first slot whose position equals the chosen tab wins.
		for (int slot = 0; slot < 10; slot++)
		{
			int page = *(int*)((slot * 4) + (nint)self + 212);
			// Empty slots, and slot 0 while the flag at 324 is set, are never chosen.
			if (page == 0 || slot == 0 && *(bool*)((nint)self + 324) != false)
			{
				continue;
			}
			*(int*)((nint)self + 292) = slot;
			if (DlgGetVisibleTabIndex(self) == tabIndex)
			{
				// Choosing the tab that is already shown changes nothing. Otherwise the old page
				// is hidden (0 is SW_HIDE) before the new one is shown.
				if (slot != currentIndex)
				{
					WndShowWindow(*(int*)((currentIndex * 4) + (nint)self + 212), 0u);
					WndShowWindow(page, 5u);
				}
				*pResult = 0;
				// Slot 292 keeps the matching slot, so it becomes the current page.
				return;
			}
		}
		*(int*)((nint)self + 292) = currentIndex;
		*pResult = 0;
	}

	/// <summary>The window title shows the config file's name.</summary>
	internal static void DlgUpdateTitle(CActiveAlertDlg* self)
	{
		// An empty file name gives the title "ActiveAlert"; otherwise the title is "ActiveAlert -
		// " followed by the name.
		string file = ManagedString(StringGetString((CString*)((nint)self + 388)));
		SetWindowTextA(*(int*)((nint)self + 32), NativeString(file.Length == 0 ? "ActiveAlert" : "ActiveAlert - " + file));
	}

	/// <summary>
	/// The int overloads cast the handle to the dialog and forward.
	/// </summary>
	internal static void DlgSetSize(int self, int width, int height) => DlgSetSize((CActiveAlertDlg*)self, width, height);

	internal static void DlgResetSize(int self) => DlgResetSize((CActiveAlertDlg*)self);

	internal static void DlgPostStatusText(int self, CStatusBarEx.enumPane pane, sbyte* msg) => DlgPostStatusText((CActiveAlertDlg*)self, pane, msg);

	/// <summary>Sets the pane's text now, from this thread.</summary>
	internal static void DlgSetStatusText(int self, CStatusBarEx.enumPane pane, sbyte* msg)
	{
		// The pane text is set synchronously, so the heap copy is destroyed and freed right after
		// the call.
		CString* text = StringConstruct((CString*)@new(4u), msg);
		StatusBarExSetPaneText((CStatusBarEx*)((nint)self + 424), pane, (int)text);
		StringDestruct(text);
		delete((void*)text);
	}

	/// <summary>Posts command 1171 with a heap copy of the text, which DlgOnCommand shows and frees.</summary>
	internal static void DlgPostErrorText(int self, sbyte* msg)
	{
		// The copy is not freed here because PostMessageA returns before the command is handled.
		// It travels as lParam of command 1171.
		CString* text = StringConstruct((CString*)@new(4u), msg);
		PostMessageA(*(int*)((nint)self + 32), 273u, 1171u, (int)text);
	}

	/// <summary>Creates the status bar window with one pane per enumPane value.</summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static bool StatusBarExCreate(CStatusBarEx* self, CWnd* pParentWnd)
	{
		// The pane count comes from PANE_COUNT, so adding an enumPane value before it adds a pane.
		return StatusBarCreate((CWnd*)self, pParentWnd, (int)CStatusBarEx.enumPane.PANE_COUNT) != 0;
	}

	internal static void StatusBarExSetPaneText(CStatusBarEx* self, CStatusBarEx.enumPane pane, int text)
	{
		// The text argument is passed on as the int handle of a CString, and its text is read when
		// it is set.
		StatusBarSetPaneText((CWnd*)self, (int)pane, StringGetString(text));
	}
}
