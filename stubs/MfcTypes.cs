// Stand-in: the MFC, Win32, COM and GDI+ types the program uses, in their 32-bit layouts
// (explicit offsets). Pointer members are 4-byte slots; the window stand-in works on them.
global using CString = ATL.CStringT;
using System.Runtime.InteropServices;

internal struct HWND__ { }
internal struct HICON__ { }
internal struct HDC__ { }
internal struct HMENU__ { }
internal struct HINSTANCE__ { }
internal struct HRGN__ { }
internal struct HCURSOR__ { }
internal struct tagVARIANT { public long a, b; }
internal struct tagCREATESTRUCTA { }
internal struct CDumpContext { }
internal struct COleControlSite { }
internal struct CBitmap { public int vtbl, m_hObject; }
internal struct CGdiObject { public int vtbl, m_hObject; }
internal struct CRgn { public int vtbl, m_hObject; }
internal struct tagRECT { public int left, top, right, bottom; }
internal struct CRect { public int left, top, right, bottom; }
internal struct CPoint { public int x, y; }
internal struct CSize { public int cx, cy; }
internal struct tagNMHDR { public int hwndFrom, idFrom, code; }
internal struct tagNMLISTVIEW { public tagNMHDR hdr; public int iItem, iSubItem, uNewState, uOldState, uChanged; }
internal struct CObject { public int vtbl; }
internal struct CCmdTarget { public int vtbl; }
internal struct CDataExchange { public int m_bSaveAndValidate; public int m_pDlgWnd; }
internal struct CControlCreationInfo
{
	public enum HandleKind { ReflectionType, ControlInstance }
	public int m_hk, m_nHandle;
}

internal unsafe struct CDC
{
	public int vtbl, _hDC;
	public HDC__* m_hDC => (HDC__*)_hDC;
}

internal unsafe struct CMenu
{
	public int vtbl, _hMenu;
	public HMENU__* m_hMenu => (HMENU__*)_hMenu;
}

/// <summary>CWnd: class table at 0, window handle at 32, control site at 80.</summary>
[StructLayout(LayoutKind.Explicit, Size = 84)]
internal unsafe struct CWnd
{
	[FieldOffset(0)] public int vtbl;
	[FieldOffset(32)] public int _hWnd;
	[FieldOffset(80)] public int m_pCtrlSite;
	public HWND__* m_hWnd => (HWND__*)_hWnd;
}

[StructLayout(LayoutKind.Explicit, Size = 84)]
internal unsafe struct CTabCtrl
{
	[FieldOffset(0)] public CWnd wnd;
	public HWND__* m_hWnd => (HWND__*)wnd._hWnd;
}

[StructLayout(LayoutKind.Explicit, Size = 84)]
internal struct CListCtrl { [FieldOffset(0)] public CWnd wnd; }

/// <summary>CDialog: CWnd, then the template id at 84 and the parent at 88.</summary>
[StructLayout(LayoutKind.Explicit, Size = 116)]
internal struct CDialog
{
	[FieldOffset(0)] public CWnd wnd;
	[FieldOffset(84)] public int m_nIDHelp;
	[FieldOffset(88)] public int m_pParentWnd;
	[FieldOffset(92)] public int m_bEnded;
}

/// <summary>CWinApp: class table at 0, the GDI+ token a derived app keeps elsewhere.</summary>
[StructLayout(LayoutKind.Explicit, Size = 96)]
internal struct CWinApp
{
	[FieldOffset(0)] public int vtbl;
	[FieldOffset(32)] public int m_pMainWnd;
}

internal unsafe struct CRuntimeClass
{
	public sbyte* m_lpszClassName;
	public int m_nObjectSize;
	public void* _pfnCreateObject;
	public delegate*<CObject*> m_pfnCreateObject => (delegate*<CObject*>)_pfnCreateObject;
}

[StructLayout(LayoutKind.Explicit, Size = 12)]
internal unsafe struct AFX_MODULE_STATE
{
	[FieldOffset(0)] public int _currentWinApp;
	[FieldOffset(8)] public int m_hCurrentInstanceHandle;
	public CWinApp* m_pCurrentWinApp => (CWinApp*)_currentWinApp;
}

/// <summary>One message map entry: message, notify code, control id, signature, handler.</summary>
internal unsafe struct AFX_MSGMAP_ENTRY
{
	public uint nMessage, nCode, nID;
	public int nSig;
	public void* pfn;
}

internal unsafe struct AFX_MSGMAP
{
	public AFX_MSGMAP* pBaseMap;
	public AFX_MSGMAP_ENTRY* lpEntries;
	public int nCount;
}

/// <summary>CArchive over a managed stream (handle at 28); bit 0 of the mode at 24 marks loading.</summary>
[StructLayout(LayoutKind.Explicit, Size = 32)]
internal struct CArchive
{
	[FieldOffset(24)] public int m_nMode;
	[FieldOffset(28)] public int m_hStream;
}

internal unsafe struct CRecentFileList
{
	public int vtbl, m_nSize, _arrNames;
	public CString* m_arrNames => (CString*)_arrNames;
}

namespace Microsoft.VisualC.MFC
{
	/// <summary>CWinFormsControl&lt;T&gt;: a CWnd whose control site (at 80) hosts the control.</summary>
	[StructLayout(LayoutKind.Explicit, Size = 84)]
	internal struct CWinFormsControl { [FieldOffset(0)] public global::CWnd wnd; }

	/// <summary>The control site; the events helper handle at 240.</summary>
	[StructLayout(LayoutKind.Explicit, Size = 244)]
	internal struct CWinFormsControlSite { [FieldOffset(240)] public int m_gcEventHelper; }

	internal struct CControlCreationInfoEx { public int m_hk, m_nHandle; }

	internal class CWinFormsEventsHelper
	{
		public System.Windows.Forms.Control m_pControl;
	}
}

/// <summary>gcroot of the events helper.</summary>
internal struct EventsHelperRoot { public int handle; }

namespace Gdiplus
{
	internal enum Status { Ok, GenericError, InvalidParameter }
	internal struct GpPath { }
	internal struct GpStringFormat { }
	internal struct GraphicsPath { public int nativePath, lastResult; }
	internal struct StringFormat { public int nativeFormat, lastError; }
	internal struct Point { public int X, Y; }
	internal struct PointF { public float X, Y; }
	internal struct Size { public int Width, Height; }
	internal struct SizeF { public float Width, Height; }
}

namespace nsDrawingUtilities
{
	internal struct CDraw { public int vtbl; }
}

internal unsafe struct _bstr_t
{
	internal struct Data_t { public int m_wstr, m_str, m_RefCount; }
	public int _Data;
	public Data_t* m_Data { get => (Data_t*)_Data; set => _Data = (int)value; }
}

internal struct _variant_t { public tagVARIANT v; }
