// Stand-in: user32/gdi32 and MFC's window classes, without Windows. It draws nothing: a window is a
// record in a handle table (the HWND is its index), control messages are answered from the record,
// messages to a window bound to a CWnd go through its class table and message map as in MFC, and
// what a user would see is printed one line per change. Typed actions on standard input stand in
// for the mouse and keyboard (README).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal sealed class WinItem
{
	public string Text;
	public int Data, State;
}

internal sealed class WinRecord
{
	public int Handle, Id, Parent, Cwnd, Menu, Icon0, Icon1, Sel = -1;
	public string Kind, Text = "";
	public bool Shown, Enabled = true, Dirty;
	public List<WinItem> Items = new List<WinItem>();
	public string[] Panes;
	public Control Control;
	public tagRECT Rect;
}

internal sealed class ControlTemplate
{
	public string Kind, Text;
	public int Id;
	public ControlTemplate(string kind, int id, string text = "") { Kind = kind; Id = id; Text = text; }
}

internal sealed class DialogTemplate
{
	public int Id, Menu, Width, Height;
	public string Caption;
	public bool Visible;
	public ControlTemplate[] Controls;
}

internal sealed class MenuTemplate
{
	public int Id;
	public KeyValuePair<int, string>[] Items;
}

/// <summary>Handler signatures of the message map entries.</summary>
internal enum AfxSig { vv, lwl, vwl, vw, vbw, vwp, hv, iCreate, vMenuPopup, notify }

/// <summary>The overrides a CWnd-derived class's table (at offset 0 of the object) may hold.</summary>
internal unsafe struct AFX_CLASSTABLE
{
	public void* GetMessageMap, DoDataExchange, OnInitDialog, OnCommand, OnWndMsg;
}

internal unsafe partial class Module1
{
	private static readonly List<WinRecord> s_windows = new List<WinRecord> { null };
	private static readonly Queue<int[]> s_posted = new Queue<int[]>();
	private static readonly List<int[]> s_timers = new List<int[]>();
	private static readonly Dictionary<string, uint> s_registered = new Dictionary<string, uint>();
	private static AFX_MODULE_STATE* s_moduleState;
	private static long s_now;
	private static readonly Dictionary<int, int> s_selected = new Dictionary<int, int>();
	private static int s_cursor = 32512, s_quit = -1, s_dcs, s_focus;
	private static bool s_cursorSet;

	internal static void Screen(string line)
	{
		Console.WriteLine(line);
	}

	internal static WinRecord Rec(int hwnd)
	{
		return hwnd > 0 && hwnd < s_windows.Count ? s_windows[hwnd] : null;
	}

	private static string Name(WinRecord r)
	{
		return r.Kind == "dialog" ? r.Text : r.Kind + " " + r.Id;
	}

	internal static int NewWindow(string kind, int parent, int id, string text)
	{
		WinRecord r = new WinRecord { Handle = s_windows.Count, Kind = kind, Parent = parent, Id = id, Text = text ?? "" };
		s_windows.Add(r);
		return r.Handle;
	}

	private static void Bind(int hwnd, CWnd* wnd)
	{
		wnd->_hWnd = hwnd;
		Rec(hwnd).Cwnd = (int)wnd;
	}

	internal static AFX_MODULE_STATE* AfxGetModuleState()
	{
		if (s_moduleState == null)
		{
			s_moduleState = (AFX_MODULE_STATE*)@new((uint)sizeof(AFX_MODULE_STATE));
			// The instance handle is a fixed value here, whereas MFC records the handle the module
			// was actually loaded at.
			s_moduleState->m_hCurrentInstanceHandle = 0x400000;
		}
		return s_moduleState;
	}

	internal static HINSTANCE__* AfxFindResourceHandle(uint id, int type)
	{
		// The id and type are ignored and the current instance handle is always returned, whereas
		// MFC searches its resource modules for the one that holds the resource.
		return (HINSTANCE__*)AfxGetModuleState()->m_hCurrentInstanceHandle;
	}

	/// <summary>CWinApp's constructor: the app becomes the module's current app.</summary>
	internal static CWinApp* CWinAppConstruct(CWinApp* app)
	{
		AfxGetModuleState()->_currentWinApp = (int)app;
		s_posted.Clear();
		s_timers.Clear();
		return app;
	}

	internal static int WinAppExitInstance(CWinApp* app)
	{
		return 0;
	}

	internal static CRuntimeClass* NewRuntimeClass(string name, int size, delegate*<CObject*> create)
	{
		CRuntimeClass* c = (CRuntimeClass*)@new((uint)sizeof(CRuntimeClass));
		c->m_lpszClassName = NativeString(name);
		c->m_nObjectSize = size;
		c->_pfnCreateObject = create;
		return c;
	}

	// Class tables and message maps
	internal static int NewClassTable(void* getMessageMap, void* doDataExchange, void* onInitDialog, void* onCommand, void* onWndMsg)
	{
		AFX_CLASSTABLE* t = (AFX_CLASSTABLE*)@new((uint)sizeof(AFX_CLASSTABLE));
		t->GetMessageMap = getMessageMap;
		t->DoDataExchange = doDataExchange;
		t->OnInitDialog = onInitDialog;
		t->OnCommand = onCommand;
		t->OnWndMsg = onWndMsg;
		return (int)t;
	}

	internal static AFX_MSGMAP_ENTRY Entry(uint message, uint code, uint id, AfxSig sig, void* pfn)
	{
		return new AFX_MSGMAP_ENTRY { nMessage = message, nCode = code, nID = id, nSig = (int)sig, pfn = pfn };
	}

	internal static AFX_MSGMAP* BuildMessageMap(params AFX_MSGMAP_ENTRY[] entries)
	{
		AFX_MSGMAP* map = (AFX_MSGMAP*)@new((uint)sizeof(AFX_MSGMAP));
		map->lpEntries = (AFX_MSGMAP_ENTRY*)@new((uint)(sizeof(AFX_MSGMAP_ENTRY) * Math.Max(1, entries.Length)));
		map->nCount = entries.Length;
		for (int i = 0; i < entries.Length; i++)
		{
			map->lpEntries[i] = entries[i];
		}
		return map;
	}

	private static AFX_MSGMAP_ENTRY* FindEntry(CWnd* w, uint message, uint code, uint id)
	{
		AFX_CLASSTABLE* t = (AFX_CLASSTABLE*)w->vtbl;
		if (t == null || t->GetMessageMap == null)
		{
			return null;
		}
		for (AFX_MSGMAP* map = ((delegate*<CWnd*, AFX_MSGMAP*>)t->GetMessageMap)(w); map != null; map = map->pBaseMap)
		{
			for (int i = 0; i < map->nCount; i++)
			{
				AFX_MSGMAP_ENTRY* e = map->lpEntries + i;
				if (e->nMessage == message && (message != 273u && message != 78u || e->nCode == code && e->nID == id))
				{
					return e;
				}
			}
		}
		return null;
	}

	private static int CallEntry(AFX_MSGMAP_ENTRY* e, CWnd* w, uint wp, int lp)
	{
		void* f = e->pfn;
		switch ((AfxSig)e->nSig)
		{
		case AfxSig.lwl:
			return ((delegate*<CWnd*, uint, int, int>)f)(w, wp, lp);
		case AfxSig.vwl:
			((delegate*<CWnd*, uint, int, void>)f)(w, wp, lp);
			return 0;
		case AfxSig.vw:
			((delegate*<CWnd*, uint, void>)f)(w, wp);
			return 0;
		case AfxSig.vbw:
			((delegate*<CWnd*, int, uint, void>)f)(w, (int)wp, (uint)lp);
			return 0;
		case AfxSig.vwp:
			((delegate*<CWnd*, uint, CPoint, void>)f)(w, wp, new CPoint { x = (short)lp, y = (short)(lp >> 16) });
			return 0;
		case AfxSig.hv:
			return (int)((delegate*<CWnd*, HICON__*>)f)(w);
		case AfxSig.iCreate:
			return ((delegate*<CWnd*, tagCREATESTRUCTA*, int>)f)(w, (tagCREATESTRUCTA*)lp);
		case AfxSig.vMenuPopup:
			((delegate*<CWnd*, CMenu*, uint, int, void>)f)(w, MenuFromHandle((HMENU__*)wp), (uint)(lp & 0xFFFF), lp >> 16);
			return 0;
		default:
			((delegate*<CWnd*, void>)f)(w);
			return 0;
		}
	}

	/// <summary>CWnd::OnWndMsg: commands through OnCommand, notifications and other messages
	/// through the message map. Returns 0 when nothing handles the message.</summary>
	internal static int WndOnWndMsg(CWnd* w, uint message, uint wParam, int lParam, int* pResult)
	{
		AFX_CLASSTABLE* t = (AFX_CLASSTABLE*)w->vtbl;
		if (message == 273u)
		{
			*pResult = 0;
			return t != null && t->OnCommand != null ? ((delegate*<CWnd*, uint, int, int>)t->OnCommand)(w, wParam, lParam) : WndOnCommand(w, wParam, lParam);
		}
		if (message == 0x110u)
		{
			*pResult = t != null && t->OnInitDialog != null ? ((delegate*<CWnd*, int>)t->OnInitDialog)(w) : DialogOnInitDialog((CDialog*)w);
			return 1;
		}
		if (message == 78u)
		{
			tagNMHDR* hdr = (tagNMHDR*)lParam;
			AFX_MSGMAP_ENTRY* n = FindEntry(w, 78u, (uint)hdr->code, (uint)hdr->idFrom);
			if (n == null)
			{
				return 0;
			}
			*pResult = 0;
			((delegate*<CWnd*, tagNMHDR*, int*, void>)n->pfn)(w, hdr, pResult);
			return 1;
		}
		AFX_MSGMAP_ENTRY* e = FindEntry(w, message, 0u, 0u);
		if (e == null)
		{
			return 0;
		}
		*pResult = CallEntry(e, w, wParam, lParam);
		return 1;
	}

	/// <summary>CWnd::OnCommand: the map entry for the id and notification code.</summary>
	internal static int WndOnCommand(CWnd* w, uint wParam, int lParam)
	{
		AFX_MSGMAP_ENTRY* e = FindEntry(w, 273u, wParam >> 16, wParam & 0xFFFFu);
		if (e == null)
		{
			return 0;
		}
		CallEntry(e, w, wParam, lParam);
		return 1;
	}

	/// <summary>CWnd::Default: the default window procedure has nothing to do here.</summary>
	internal static int WndDefault(CWnd* w)
	{
		return 0;
	}

	private static int WindowProc(CWnd* w, uint message, uint wParam, int lParam)
	{
		int result = 0;
		AFX_CLASSTABLE* t = (AFX_CLASSTABLE*)w->vtbl;
		int handled = t != null && t->OnWndMsg != null
			? ((delegate*<CWnd*, uint, uint, int, int*, int>)t->OnWndMsg)(w, message, wParam, lParam, &result)
			: WndOnWndMsg(w, message, wParam, lParam, &result);
		return handled != 0 ? result : WndDefault(w);
	}

	// Messages
	internal static int SendMessageA(HWND__* hWnd, uint msg, uint wParam, int lParam) => SendMessageA((int)hWnd, msg, wParam, lParam);

	internal static HICON__* SendMessageA(HWND__* hWnd, uint msg, uint wParam, HICON__* lParam) => (HICON__*)SendMessageA((int)hWnd, msg, wParam, (int)lParam);

	internal static int SendMessageA(int hWnd, uint msg, uint wParam, int lParam)
	{
		WinRecord r = Rec(hWnd);
		if (r == null)
		{
			return 0;
		}
		int index = (int)wParam, old;
		switch (msg)
		{
		case 12u:
			r.Text = ManagedString((sbyte*)lParam);
			Screen((r.Kind == "dialog" ? "title" : Name(r)) + ": " + r.Text);
			return 1;
		case 127u:
			return wParam != 0 ? r.Icon1 : r.Icon0;
		case 128u:
			old = wParam != 0 ? r.Icon1 : r.Icon0;
			if (wParam != 0) r.Icon1 = lParam; else r.Icon0 = lParam;
			return old;
		}
		if (r.Kind == "tab")
		{
			switch (msg)
			{
			case 4868u:
				return r.Items.Count;
			case 4871u:
				index = Math.Min(Math.Max(index, 0), r.Items.Count);
				r.Items.Insert(index, new WinItem { Text = ManagedString((sbyte*)*(int*)((byte*)lParam + 12)) });
				if (r.Sel >= index) r.Sel++;
				PrintItems(r);
				return index;
			case 4872u:
				if (index < 0 || index >= r.Items.Count) return 0;
				r.Items.RemoveAt(index);
				if (r.Sel > index || r.Sel >= r.Items.Count) r.Sel--;
				PrintItems(r);
				return 1;
			case 4875u:
				return r.Sel;
			case 4876u:
				old = r.Sel;
				r.Sel = index < r.Items.Count ? index : -1;
				PrintItems(r);
				return old;
			}
		}
		else if (r.Kind == "list")
		{
			switch (msg)
			{
			case 4100u:
				return r.Items.Count;
			case 4103u:
				index = Math.Min(Math.Max(*(int*)((byte*)lParam + 4), 0), r.Items.Count);
				r.Items.Insert(index, new WinItem { Text = ManagedString((sbyte*)*(int*)((byte*)lParam + 20)) });
				PrintItems(r);
				return index;
			case 4105u:
				if (r.Items.Count > 0)
				{
					r.Items.Clear();
					r.Sel = -1;
					PrintItems(r);
				}
				return 1;
			case 4108u:
				// The flags are tested against the item state bits, so LVNI_ALL (0) finds nothing
				// here, while Windows returns the next item whatever its state.
				for (int i = index == -1 ? 0 : index + 1; i < r.Items.Count; i++)
				{
					if ((r.Items[i].State & lParam) != 0) return i;
				}
				return -1;
			case 4139u:
				ListSetItemState(r, index, *(int*)((byte*)lParam + 12), *(int*)((byte*)lParam + 16));
				return 1;
			}
		}
		else if (r.Kind == "listbox")
		{
			switch (msg)
			{
			case 384u:
				r.Items.Add(new WinItem { Text = ManagedString((sbyte*)lParam) });
				PrintItems(r);
				return r.Items.Count - 1;
			case 388u:
				if (r.Items.Count > 0)
				{
					r.Items.Clear();
					r.Sel = -1;
					PrintItems(r);
				}
				return 0;
			case 390u:
				r.Sel = index < r.Items.Count ? index : -1;
				PrintItems(r);
				return r.Sel;
			case 392u:
				return r.Sel;
			case 395u:
				return r.Items.Count;
			case 409u:
				return index >= 0 && index < r.Items.Count ? r.Items[index].Data : -1;
			case 410u:
				if (index < 0 || index >= r.Items.Count) return -1;
				r.Items[index].Data = lParam;
				return 0;
			}
		}
		return r.Cwnd != 0 ? WindowProc((CWnd*)r.Cwnd, msg, wParam, lParam) : 0;
	}

	/// <summary>LVM_SETITEMSTATE on one item (-1: all); a single-selection list deselects the others
	/// first. Each item whose state changes sends LVN_ITEMCHANGED to the parent.</summary>
	private static void ListSetItemState(WinRecord r, int item, int state, int mask)
	{
		// Setting the selected bit clears it on every other item of any list, which Windows does
		// only for a list with the LVS_SINGLESEL style.
		if ((state & mask & 2) != 0)
		{
			for (int i = 0; i < r.Items.Count; i++)
			{
				if (i != item) ListSetItemState(r, i, 0, 2);
			}
		}
		for (int i = item == -1 ? 0 : item; i < r.Items.Count && (item == -1 || i == item); i++)
		{
			int old = r.Items[i].State;
			r.Items[i].State = old & ~mask | state & mask;
			if (old != r.Items[i].State)
			{
				r.Sel = (r.Items[i].State & 2) != 0 ? i : r.Sel == i ? -1 : r.Sel;
				PrintItems(r);
				tagNMLISTVIEW* nm = (tagNMLISTVIEW*)@new((uint)sizeof(tagNMLISTVIEW));
				nm->iItem = i;
				nm->uNewState = r.Items[i].State;
				nm->uOldState = old;
				nm->uChanged = 8;
				// Only LVN_ITEMCHANGED is sent; Windows first sends LVN_ITEMCHANGING, whose
				// nonzero result stops the change.
				Notify(r, -101, (tagNMHDR*)nm);
			}
		}
	}

	private static int Notify(WinRecord r, int code, tagNMHDR* hdr = null)
	{
		if (hdr == null)
		{
			hdr = (tagNMHDR*)@new((uint)sizeof(tagNMHDR));
		}
		hdr->hwndFrom = r.Handle;
		hdr->idFrom = r.Id;
		hdr->code = code;
		return SendMessageA(r.Parent, 78u, (uint)r.Id, (int)hdr);
	}

	private static void PrintItems(WinRecord r)
	{
		List<string> texts = new List<string>();
		for (int i = 0; i < r.Items.Count; i++)
		{
			texts.Add(i == r.Sel ? "[" + r.Items[i].Text + "]" : r.Items[i].Text);
		}
		Screen(Name(r) + ": " + string.Join(" | ", texts));
	}

	internal static int PostMessageA(int hWnd, uint msg, uint wParam, int lParam)
	{
		// This always reports success, even for a handle that names no window, where Windows
		// fails; such a message is dropped later, when SendMessageA delivers it.
		s_posted.Enqueue(new[] { hWnd, (int)msg, (int)wParam, lParam });
		return 1;
	}

	internal static uint RegisterWindowMessageA(sbyte* name)
	{
		string key = ManagedString(name);
		if (!s_registered.TryGetValue(key, out uint id))
		{
			// Names are matched case-sensitively and ids are handed out from 0xC000 in order of
			// first registration; Windows compares these names without regard to case.
			s_registered[key] = id = 0xC000u + (uint)s_registered.Count;
		}
		return id;
	}

	// Windows
	internal static int GetParent(int hWnd)
	{
		WinRecord r = Rec(hWnd);
		return r == null ? 0 : r.Parent;
	}

	/// <summary>CWnd::FromHandle: the bound CWnd, or a temporary wrapper.</summary>
	internal static CWnd* WndFromHandle(int hWnd)
	{
		WinRecord r = Rec(hWnd);
		if (r == null)
		{
			return null;
		}
		if (r.Cwnd != 0)
		{
			return (CWnd*)r.Cwnd;
		}
		CWnd* w = (CWnd*)@new((uint)sizeof(CWnd));
		w->_hWnd = hWnd;
		return w;
	}

	private static WinRecord Child(int parent, int id)
	{
		foreach (WinRecord r in s_windows)
		{
			if (r != null && r.Parent == parent && r.Id == id)
			{
				return r;
			}
		}
		return null;
	}

	/// <summary>CWnd::GetDlgItem.</summary>
	internal static CWnd* WndGetDlgItem(CWnd* w, int id)
	{
		WinRecord r = Child(w->_hWnd, id);
		return r == null ? null : WndFromHandle(r.Handle);
	}

	internal static int ShowWindow(int hWnd, int nCmdShow)
	{
		WinRecord r = Rec(hWnd);
		if (r == null)
		{
			return 0;
		}
		bool was = r.Shown;
		r.Shown = nCmdShow != 0;
		if (was != r.Shown)
		{
			if (r.Kind == "dialog") Screen((r.Shown ? "show " : "hide ") + r.Text);
			SendMessageA(hWnd, 0x18u, r.Shown ? 1u : 0u, 0);
		}
		return was ? 1 : 0;
	}

	/// <summary>CWnd::ShowWindow on the object whose address is given as an integer.</summary>
	internal static int WndShowWindow(int wnd, uint nCmdShow)
	{
		return wnd == 0 ? 0 : ShowWindow(((CWnd*)wnd)->_hWnd, (int)nCmdShow);
	}

	internal static int EnableWindow(int hWnd, int bEnable)
	{
		WinRecord r = Rec(hWnd);
		if (r == null)
		{
			return 0;
		}
		bool was = r.Enabled;
		r.Enabled = bEnable != 0;
		if (was != r.Enabled)
		{
			Screen(Name(r) + (r.Enabled ? " enabled" : " disabled"));
		}
		return was ? 0 : 1;
	}

	internal static int WndEnableWindow(CWnd* w, int bEnable) => EnableWindow(w->_hWnd, bEnable);

	/// <summary>CWnd::SetFocus: the window that had the focus.</summary>
	internal static CWnd* WndSetFocus(CWnd* w)
	{
		int old = s_focus;
		// Only the focus record changes: unlike Windows, no WM_KILLFOCUS or WM_SETFOCUS is sent,
		// and the handle is not checked.
		s_focus = w->_hWnd;
		return WndFromHandle(old);
	}

	internal static int SetWindowTextA(int hWnd, sbyte* text) => SendMessageA(hWnd, 12u, 0u, (int)text);

	internal static int SetWindowPos(int hWnd, int after, int x, int y, int cx, int cy, uint flags)
	{
		WinRecord r = Rec(hWnd);
		if (r == null)
		{
			return 0;
		}
		// The insert-after handle and the flags are ignored, so SWP_NOMOVE and SWP_NOSIZE do not
		// keep the old position or size as they do in Windows, and no WM_SIZE is sent.
		r.Rect = new tagRECT { left = x, top = y, right = x + cx, bottom = y + cy };
		Screen("size " + Name(r) + ": " + cx + " x " + cy);
		return 1;
	}

	internal static int GetClientRect(int hWnd, tagRECT* rect)
	{
		WinRecord r = Rec(hWnd);
		*rect = r == null ? default : new tagRECT { right = r.Rect.right - r.Rect.left, bottom = r.Rect.bottom - r.Rect.top };
		return r == null ? 0 : 1;
	}

	internal static int GetWindowRect(int hWnd, tagRECT* rect)
	{
		WinRecord r = Rec(hWnd);
		*rect = r == null ? default : r.Rect;
		return r == null ? 0 : 1;
	}

	internal static int IsIconic(int hWnd) => 0;

	internal static int ShowScrollBar(int hWnd, int bar, int show) => Rec(hWnd) == null ? 0 : 1;

	internal static int InvalidateRect(int hWnd, tagRECT* rect, int erase)
	{
		WinRecord r = Rec(hWnd);
		if (r != null) r.Dirty = true;
		return r == null ? 0 : 1;
	}

	internal static int RedrawWindow(int hWnd, tagRECT* rect, HRGN__* region, uint flags) => InvalidateRect(hWnd, rect, 1);

	internal static int DestroyWindow(int hWnd)
	{
		WinRecord r = Rec(hWnd);
		if (r == null)
		{
			return 0;
		}
		// Only this record is removed: its child windows stay in the table and no WM_DESTROY is
		// sent, whereas Windows destroys the children as well and sends WM_DESTROY.
		ShowWindow(hWnd, 0);
		s_windows[hWnd] = null;
		return 1;
	}

	/// <summary>~CWnd: the window goes with its object.</summary>
	internal static void WndDestruct(CWnd* w)
	{
		DestroyWindow(w->_hWnd);
		w->_hWnd = 0;
	}

	// Dialogs
	internal static CDialog* DialogConstruct(CDialog* dlg, uint nIDTemplate, CWnd* parent)
	{
		dlg->m_nIDHelp = (int)nIDTemplate;
		dlg->m_pParentWnd = (int)parent;
		return dlg;
	}

	/// <summary>CDialog::Create: the window and the template's controls, then WM_CREATE and
	/// WM_INITDIALOG; a template marked visible is shown.</summary>
	internal static int DialogCreate(CDialog* dlg, sbyte* lpszTemplateName, CWnd* parent)
	{
		DialogTemplate t = Array.Find(Resources.Dialogs, d => d.Id == (int)lpszTemplateName);
		if (t == null)
		{
			return 0;
		}
		int hWnd = NewWindow("dialog", parent == null ? 0 : parent->_hWnd, 0, t.Caption);
		Bind(hWnd, (CWnd*)dlg);
		Rec(hWnd).Rect = new tagRECT { right = t.Width, bottom = t.Height };
		if (t.Menu != 0)
		{
			Rec(hWnd).Menu = LoadMenu(t.Menu);
		}
		foreach (ControlTemplate c in t.Controls)
		{
			NewWindow(c.Kind, hWnd, c.Id, c.Text);
		}
		if (SendMessageA(hWnd, 1u, 0u, 0) == -1)
		{
			DestroyWindow(hWnd);
			return 0;
		}
		SendMessageA(hWnd, 0x110u, 0u, 0);
		if (t.Visible)
		{
			ShowWindow(hWnd, 5);
		}
		return 1;
	}

	/// <summary>CDialog::OnInitDialog: the data exchange into the controls.</summary>
	internal static int DialogOnInitDialog(CDialog* dlg)
	{
		AFX_CLASSTABLE* t = (AFX_CLASSTABLE*)dlg->wnd.vtbl;
		if (t != null && t->DoDataExchange != null)
		{
			CDataExchange* pDX = (CDataExchange*)@new((uint)sizeof(CDataExchange));
			pDX->m_pDlgWnd = (int)dlg;
			((delegate*<CWnd*, CDataExchange*, void>)t->DoDataExchange)((CWnd*)dlg, pDX);
		}
		return 1;
	}

	/// <summary>DDX_Control: binds the template's control with that id to the CWnd member.</summary>
	internal static void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
	{
		if (rControl->_hWnd != 0)
		{
			return;
		}
		WinRecord r = Child(((CWnd*)pDX->m_pDlgWnd)->_hWnd, nIDC);
		if (r == null)
		{
			AfxThrowNotSupportedException();
		}
		Bind(r.Handle, rControl);
	}

	/// <summary>CDialog::OnCancel: ends the dialog; the app's main window ending ends the loop.</summary>
	internal static void DialogOnCancel(CDialog* dlg)
	{
		dlg->m_bEnded = 1;
		ShowWindow(dlg->wnd._hWnd, 0);
		CWinApp* app = AfxGetModuleState()->m_pCurrentWinApp;
		if (app != null && app->m_pMainWnd == (int)dlg)
		{
			// The loop ends here as soon as the main window's dialog is cancelled; in MFC the loop
			// runs until WM_QUIT, which the main window posts when it is destroyed.
			s_quit = 0;
		}
	}

	/// <summary>CWnd::UpdateDialogControls: the program has no update handlers, so no control
	/// changes state.</summary>
	internal static void WndUpdateDialogControls(uint page, CCmdTarget* target, int bDisableIfNoHndler)
	{
	}

	internal static int AfxMessageBox(sbyte* text, uint nType, uint nIDHelp)
	{
		// Only MB_YESNO waits for an answer, and every other type, MB_OKCANCEL and MB_YESNOCANCEL
		// included, returns IDOK at once, where Windows lets the user pick a button.
		bool yesNo = (nType & 0xFu) == 4u;
		Screen("message: " + ManagedString(text) + (yesNo ? " [yes/no]" : ""));
		if (!yesNo)
		{
			return 1;
		}
		string answer = Console.In.ReadLine();
		return answer != null && answer.Trim() == "yes" ? 6 : 7;
	}

	// Timers, cursors, icons
	internal static uint SetTimer(int hWnd, uint id, uint elapse, int proc)
	{
		uint timerId = id == 0u ? 1u : id;
		KillTimer(hWnd, timerId);
		// The timer procedure is ignored, so a due timer always arrives as WM_TIMER, while Windows
		// calls a non-null TimerProc instead; time moves only through Wait, not with the clock.
		s_timers.Add(new[] { hWnd, (int)timerId, (int)elapse, (int)(s_now + elapse) });
		return timerId;
	}

	internal static int KillTimer(int hWnd, uint id)
	{
		return s_timers.RemoveAll(t => t[0] == hWnd && t[1] == (int)id);
	}

	internal static HCURSOR__* LoadCursorA(int instance, int id) => (HCURSOR__*)id;

	internal static HCURSOR__* SetCursor(HCURSOR__* cursor)
	{
		int old = s_cursor;
		s_cursorSet = true;
		if (old != (int)cursor)
		{
			s_cursor = (int)cursor;
			Screen("cursor: " + (s_cursor == 32515 ? "cross" : "arrow"));
		}
		return (HCURSOR__*)old;
	}

	internal static HICON__* LoadIconA(HINSTANCE__* instance, uint id)
	{
		return Array.IndexOf(Resources.Icons, (int)id) >= 0 ? (HICON__*)(0x10000 + id) : null;
	}

	internal static int DrawIcon(int hDC, int x, int y, HICON__* icon) => icon == null ? 0 : 1;

	// Menus: records whose items are the menu items; an item's data is its submenu.
	internal static int LoadMenu(int id)
	{
		// For an id with no template, m is null and the loop throws, where LoadMenu in Windows
		// returns NULL; no popup submenus are built, so every item's data stays 0.
		MenuTemplate m = Array.Find(Resources.Menus, x => x.Id == id);
		int hMenu = NewWindow("menu", 0, id, "");
		foreach (KeyValuePair<int, string> item in m.Items)
		{
			Rec(hMenu).Items.Add(new WinItem { Text = item.Value, State = item.Key });
		}
		return hMenu;
	}

	private static int MenuFind(WinRecord m, uint item, uint flags)
	{
		// A lookup by command searches only this menu's own items, while Windows also searches its
		// popup submenus.
		return (flags & 0x400u) != 0 ? ((int)item < m.Items.Count ? (int)item : -1) : m.Items.FindIndex(i => i.State == (int)item);
	}

	internal static CMenu* MenuFromHandle(HMENU__* hMenu)
	{
		if (hMenu == null)
		{
			return null;
		}
		CMenu* m = (CMenu*)@new((uint)sizeof(CMenu));
		m->_hMenu = (int)hMenu;
		return m;
	}

	internal static HMENU__* GetSystemMenu(HWND__* hWnd, int bRevert)
	{
		WinRecord r = Rec((int)hWnd);
		if (r == null)
		{
			return null;
		}
		if (r.Menu == 0 || bRevert != 0)
		{
			// The system menu shares the slot of the window's menu, so a dialog whose template
			// names a menu gets that menu; with bRevert set, Windows resets the system menu and
			// returns NULL, while here a new empty menu is made and returned.
			r.Menu = NewWindow("menu", 0, 0, "");
		}
		return (HMENU__*)r.Menu;
	}

	internal static HMENU__* GetSubMenu(int hMenu, int nPos)
	{
		WinRecord m = Rec(hMenu);
		return m == null || nPos < 0 || nPos >= m.Items.Count ? null : (HMENU__*)m.Items[nPos].Data;
	}

	internal static int InsertMenuA(int hMenu, uint position, uint flags, uint idNewItem, sbyte* text)
	{
		WinRecord m = Rec(hMenu);
		if (m == null)
		{
			return 0;
		}
		int at = MenuFind(m, position, flags);
		m.Items.Insert(at < 0 ? m.Items.Count : at, new WinItem { Text = (flags & 0x800u) != 0 ? "-" : ManagedString(text), State = (int)idNewItem });
		return 1;
	}

	internal static int AppendMenuA(HMENU__* hMenu, uint flags, uint idNewItem, sbyte* text) => InsertMenuA((int)hMenu, uint.MaxValue, flags | 0x400u, idNewItem, text);

	internal static int RemoveMenu(int hMenu, uint position, uint flags)
	{
		WinRecord m = Rec(hMenu);
		int at = m == null ? -1 : MenuFind(m, position, flags);
		if (at < 0)
		{
			return 0;
		}
		m.Items.RemoveAt(at);
		return 1;
	}

	internal static int DeleteMenu(int hMenu, uint position, uint flags) => RemoveMenu(hMenu, position, flags);

	/// <summary>Returns the item's previous state (MF_GRAYED 1, MF_DISABLED 2), -1 when missing.</summary>
	internal static int EnableMenuItem(int hMenu, uint item, uint enable)
	{
		WinRecord m = Rec(hMenu);
		int at = m == null ? -1 : MenuFind(m, item, enable);
		if (at < 0)
		{
			return -1;
		}
		int old = m.Items[at].Data & 3;
		m.Items[at].Data = (int)(enable & 3u);
		return old;
	}

	// Device contexts and rectangles
	internal static HDC__* CreateCompatibleDC(HDC__* hdc) => (HDC__*)(0x20000 + ++s_dcs);

	internal static int DcAttach(CDC* dc, HDC__* hdc)
	{
		dc->_hDC = (int)hdc;
		return hdc == null ? 0 : 1;
	}

	/// <summary>CDC::SelectObject: the previously selected object as a temporary wrapper.</summary>
	internal static CGdiObject* DcSelectObject(int hDC, void* obj)
	{
		s_selected.TryGetValue(hDC, out int old);
		// One object per DC is remembered whatever its kind, so selecting a brush returns a pen
		// selected before it; Windows keeps a separate selection for each kind of object.
		s_selected[hDC] = (int)obj;
		if (old == 0)
		{
			return null;
		}
		CGdiObject* wrapper = (CGdiObject*)@new((uint)sizeof(CGdiObject));
		wrapper->m_hObject = old;
		return wrapper;
	}

	internal static int StretchBlt(int hdc, int x, int y, int w, int h, HDC__* src, int xs, int ys, int ws, int hs, uint rop) => hdc == 0 ? 0 : 1;

	internal static int SetRect(tagRECT* r, int left, int top, int right, int bottom)
	{
		*r = new tagRECT { left = left, top = top, right = right, bottom = bottom };
		return 1;
	}

	internal static int SetRectEmpty(tagRECT* r) => SetRect(r, 0, 0, 0, 0);

	// MFC's WinForms hosting
	internal static void* WndGetControlUnknown(CWnd* w) => (void*)w->m_pCtrlSite;

	internal static CControlCreationInfo* ControlCreationInfoConstruct(CControlCreationInfo* info)
	{
		*info = default;
		return info;
	}

	/// <summary>CWinFormsControl::CreateManagedControl: the control, its site (events helper handle
	/// at 240) at 80 of the host, and a window bound to the host.</summary>
	internal static int WinFormsControlCreateManagedControl(Microsoft.VisualC.MFC.CWinFormsControl* host, uint style, int nID, int parent)
	{
		SelvoVan.AEConfigurationControls.MultiviewImageControl control = new SelvoVan.AEConfigurationControls.MultiviewImageControl();
		Microsoft.VisualC.MFC.CWinFormsControlSite* site = (Microsoft.VisualC.MFC.CWinFormsControlSite*)@new((uint)sizeof(Microsoft.VisualC.MFC.CWinFormsControlSite));
		site->m_gcEventHelper = (int)GCHandle.ToIntPtr(GCHandle.Alloc(new Microsoft.VisualC.MFC.CWinFormsEventsHelper { m_pControl = control }));
		host->wnd.m_pCtrlSite = (int)site;
		int hWnd = NewWindow("managed", ((CWnd*)parent)->_hWnd, nID, "");
		Rec(hWnd).Control = control;
		Rec(hWnd).Shown = true;
		Bind(hWnd, (CWnd*)host);
		return 1;
	}

	/// <summary>The control site's event sinks: the program registers no delegate map, so there is
	/// nothing to forward to.</summary>
	internal static void ControlSiteHandleEvent(Microsoft.VisualC.MFC.CWinFormsControlSite* site)
	{
	}

	internal static void OleControlSiteHandleEvent(COleControlSite* site)
	{
	}

	// The loop
	/// <summary>The main window's visible control with that id: a user reaches no control of a
	/// hidden page.</summary>
	private static WinRecord FindControl(int main, int id)
	{
		for (int i = s_windows.Count - 1; i > 0; i--)
		{
			WinRecord r = s_windows[i];
			WinRecord top = r;
			while (top != null && top.Parent != 0)
			{
				top = Rec(top.Parent);
			}
			if (r != null && r.Id == id && top != null && top.Handle == main && IsVisible(r))
			{
				return r;
			}
		}
		return null;
	}

	/// <summary>No page between the control and the main window is hidden.</summary>
	private static bool IsVisible(WinRecord r)
	{
		for (; r != null && r.Parent != 0; r = Rec(r.Parent))
		{
			if (!r.Shown && r.Kind == "dialog") return false;
		}
		return true;
	}

	private static void DeliverPosted()
	{
		while (s_posted.Count > 0 && s_quit < 0)
		{
			int[] m = s_posted.Dequeue();
			SendMessageA(m[0], (uint)m[1], (uint)m[2], m[3]);
		}
		foreach (WinRecord r in s_windows.ToArray())
		{
			if (r != null && r.Dirty)
			{
				r.Dirty = false;
				SendMessageA(r.Handle, 15u, 0u, 0);
			}
		}
	}

	/// <summary>Advances the clock by ms, delivering each due WM_TIMER in order.</summary>
	private static void Wait(long ms)
	{
		long end = s_now + ms;
		while (s_quit < 0)
		{
			int[] next = null;
			foreach (int[] t in s_timers)
			{
				if (t[3] <= end && (next == null || t[3] < next[3])) next = t;
			}
			if (next == null) break;
			s_now = next[3];
			next[3] += next[2];
			SendMessageA(next[0], 0x113u, (uint)next[1], 0);
			DeliverPosted();
		}
		s_now = end;
	}

	/// <summary>One typed action (README); false when it is not understood.</summary>
	private static bool Act(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
		{
			return true;
		}
		CWinApp* app = AfxGetModuleState()->m_pCurrentWinApp;
		int main = app == null || app->m_pMainWnd == 0 ? 0 : ((CWnd*)app->m_pMainWnd)->_hWnd;
		int id = a.Length > 1 && int.TryParse(a[1], out int n1) ? n1 : -1;
		WinRecord r = FindControl(main, id);
		switch (a[0])
		{
		case "close":
			SendMessageA(main, 16u, 0u, 0);
			return true;
		case "wait":
			Wait(id);
			return true;
		case "menu":
			WinRecord m = Rec(Rec(main)?.Menu ?? 0);
			WinItem item = m?.Items.Find(i => i.State == id);
			if (item == null) return false;
			Screen("menu " + item.Text);
			SendMessageA(main, 273u, (uint)id, 0);
			return true;
		}
		if (r == null)
		{
			return false;
		}
		if (!r.Enabled)
		{
			Screen(Name(r) + " is disabled");
			return true;
		}
		if (a[0] == "click" && a.Length == 2)
		{
			SendMessageA(r.Parent, 273u, (uint)r.Id, r.Handle);
			return true;
		}
		if (a.Length == 3 && a[0] == "select" && int.TryParse(a[2], out int n))
		{
			if (n < 0 || n >= r.Items.Count) return false;
			if (r.Kind == "tab")
			{
				// A tab control sends nothing when its current tab is chosen again.
				if (n == r.Sel) return true;
				if (Notify(r, -552) != 0)
				{
					Screen(Name(r) + ": change refused");
					return true;
				}
				r.Sel = n;
				PrintItems(r);
				Notify(r, -551);
			}
			else if (r.Kind == "list")
			{
				ListSetItemState(r, n, 2, 2);
			}
			else
			{
				r.Sel = n;
				PrintItems(r);
				SendMessageA(r.Parent, 273u, (uint)r.Id | 1u << 16, r.Handle);
			}
			return true;
		}
		if (a.Length == 4 && (a[0] == "pick" || a[0] == "rpick") && int.TryParse(a[2], out int x) && int.TryParse(a[3], out int y))
		{
			if (r.Control != null)
			{
				MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
				down.Invoke(r.Control, new object[] { new MouseEventArgs(a[0] == "pick" ? MouseButtons.Left : MouseButtons.Right, 1, x, y, 0) });
				return true;
			}
			s_cursorSet = false;
			SendMessageA(r.Handle, 0x20u, (uint)r.Handle, 513 << 16 | 1);
			if (!s_cursorSet)
			{
				SetCursor((HCURSOR__*)32512);
			}
			SendMessageA(r.Handle, a[0] == "pick" ? 0x201u : 0x204u, 1u, y << 16 | x & 0xFFFF);
			return true;
		}
		return false;
	}

	/// <summary>CWinApp::Run: delivers posted messages, paints and timers, then reads the next
	/// action; the end of input closes the main window. Ends at WM_QUIT.</summary>
	internal static int CWinAppRun(CWinApp* app)
	{
		s_quit = -1;
		bool closing = false;
		while (true)
		{
			DeliverPosted();
			if (s_quit >= 0)
			{
				// The exit code is returned as it stands, while MFC's Run returns the result of
				// ExitInstance when WM_QUIT arrives.
				return s_quit;
			}
			if (app->m_pMainWnd != 0)
			{
				SendMessageA(((CWnd*)app->m_pMainWnd)->_hWnd, 0x36Au, 0u, 0);
				DeliverPosted();
			}
			string line = closing ? null : Console.In.ReadLine();
			if (line == null)
			{
				if (closing || app->m_pMainWnd == 0)
				{
					return 0;
				}
				closing = true;
				line = "close";
			}
			if (!Act(line))
			{
				Screen("? " + line);
			}
		}
	}
}

internal unsafe partial class Module1
{
	/// <summary>CTabCtrl::InsertItem: a TCITEMA (text at 12) sent as TCM_INSERTITEMA.</summary>
	internal static int TabInsertItem(CTabCtrl* self, uint nMask, int nItem, sbyte* lpszItem, int nImage, int lParam)
	{
		int* item = (int*)@new(28u);
		item[0] = (int)nMask;
		item[3] = (int)lpszItem;
		item[5] = nImage;
		item[6] = lParam;
		return SendMessageA(self->wnd._hWnd, 4871u, (uint)nItem, (int)item);
	}

	/// <summary>CListCtrl::SetItemState: an LVITEMA (state at 12, mask at 16) sent as LVM_SETITEMSTATE.</summary>
	internal static int ListCtrlSetItemState(CListCtrl* self, int nItem, uint nState, uint nMask)
	{
		int* item = (int*)@new(40u);
		item[3] = (int)nState;
		item[4] = (int)nMask;
		return SendMessageA(self->wnd._hWnd, 4139u, (uint)nItem, (int)item);
	}

	/// <summary>CListCtrl::InsertItem: an LVITEMA (index at 4, text at 20) sent as LVM_INSERTITEMA.</summary>
	internal static int ListCtrlInsertItem(CListCtrl* self, int nItem, sbyte* text)
	{
		int* item = (int*)@new(40u);
		item[0] = 1;
		item[1] = nItem;
		item[5] = (int)text;
		return SendMessageA(self->wnd._hWnd, 4103u, 0u, (int)item);
	}

	/// <summary>CStatusBar::Create with nPanes empty panes.</summary>
	internal static int StatusBarCreate(CWnd* bar, CWnd* parent, int nPanes)
	{
		int hWnd = NewWindow("status", parent->_hWnd, 59393, "");
		Rec(hWnd).Panes = new string[nPanes];
		Rec(hWnd).Shown = true;
		Bind(hWnd, bar);
		return 1;
	}

	internal static int StatusBarSetPaneText(CWnd* bar, int nIndex, sbyte* text)
	{
		WinRecord r = Rec(bar->_hWnd);
		if (r == null || nIndex < 0 || nIndex >= r.Panes.Length)
		{
			return 0;
		}
		string value = ManagedString(text);
		if (r.Panes[nIndex] != value)
		{
			r.Panes[nIndex] = value;
			Screen("status " + nIndex + ": " + value);
		}
		return 1;
	}
}
