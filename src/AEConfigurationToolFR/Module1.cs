/*
 * Connects a native MFC-style multiview calibration dialog and its image displays to managed .NET
 * objects by reading and writing fields at fixed byte offsets inside native structures. Several
 * wrapper types keep a GCHandle, stored as a 32-bit integer, in their first field or at a fixed
 * offset. Construct allocates that handle with a null target, assign retargets it, get reads it,
 * and destruct frees it and zeroes the slot, so construct must run before any other call and
 * destruct must run last. The dialog's own fields hold shared state that the selection handlers,
 * the timer handler and the point-update routine all read and write: the picking and blink flags,
 * the selected list item, the timer id and the highlight colors. The window, menu, device-context
 * and archive helpers take the native handle out of each wrapper and pass it to the matching Win32
 * or archive call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using SelvoVan.AEConfigurationControls;

namespace AEConfigurationToolFR
{
    internal partial class Module1
    {
        /// <summary>
        /// Caps how many elements one read or write call may cover. 268435455 is 0x0FFFFFFF, and
        /// 0x0FFFFFFF times 8 bytes is 2147483640, so the byte count per call still fits in a uint
        /// without overflow.
        /// </summary>
        private const uint MaxElementsPerChunk = 268435455u;

        /// <summary>
        /// Writes or reads nCount 8-byte elements to or from the archive, in chunks. Bit 0 of the
        /// archive flags at offset 24 selects the direction: when the bit is clear the elements are
        /// written, and when it is set they are read. ArchiveIsStoring uses the same test. A count
        /// of zero does nothing, and in that case a null pointer is allowed.
        /// </summary>
        internal static unsafe void SerializeTamperEnabledMapElements(CArchive* ar, CTamperEnabledMap* pElements, int nCount)
        {
            // A nonzero count with no buffer is rejected before any pointer arithmetic happens.
            if (nCount != 0 && pElements == null)
            {
                AfxThrowInvalidArgException();
            }
            // The signed count is reinterpreted as unsigned, so a negative nCount becomes a very
            // large element count.
            uint remaining = (uint)nCount;
            byte* current = (byte*)pElements;
            if ((*(int*)((byte*)ar + 24) & 1) == 0)
            {
                while (remaining > 0u)
                {
                    // For example, 300000000 elements go out as one chunk of 268435455 elements,
                    // then one chunk of 31564545.
                    uint chunk = remaining < MaxElementsPerChunk ? remaining : MaxElementsPerChunk;
                    ArchiveWrite(ar, (void*)current, chunk * 8u);
                    remaining -= chunk;
                    current += chunk * 8u;
                }
            }
            else
            {
                while (remaining > 0u)
                {
                    uint chunk = remaining < MaxElementsPerChunk ? remaining : MaxElementsPerChunk;
                    uint byteCount = chunk * 8u;
                    // A short read means the archive ended early. It raises an archive exception
                    // with code 3 rather than leaving part of the buffer unfilled.
                    if (ArchiveRead(ar, (void*)current, byteCount) != byteCount)
                    {
                        AfxThrowArchiveException(3, 0);
                        return;
                    }
                    remaining -= chunk;
                    current += chunk * 8u;
                }
            }
        }

        /// <summary>
        /// Copies count bytes into a destination of destinationSize bytes and turns the copy's
        /// error code into an MFC exception. Codes 0 and 80 both count as success, 12 raises a
        /// memory exception, and any other code raises an invalid-argument exception.
        /// </summary>
        internal static unsafe void CheckedMemcpy(void* destination, uint destinationSize, void* source, uint count)
        {
            int error = memcpy_s(destination, destinationSize, source, count);
            if (error == 0 || error == 80)
            {
                return;
            }
            if (error == 12)
            {
                AfxThrowMemoryException();
            }
            AfxThrowInvalidArgException();
        }

        /// <summary>
        /// Passes codes 0 and 80 back to the caller unchanged. Every other code leads to an
        /// exception call: 12 to the memory exception, and 22, 34 and unknown codes to the
        /// invalid-argument exception.
        /// </summary>
        internal static int AfxCrtErrorCheck(int error)
        {
            switch (error)
            {
                case 0:
                case 80:
                    return error;
                case 12:
                    AfxThrowMemoryException();
                    AfxThrowInvalidArgException();
                    return error;
                case 22:
                case 34:
                    AfxThrowInvalidArgException();
                    return error;
                default:
                    AfxThrowInvalidArgException();
                    return 0;
            }
        }

        /// <summary>
        /// Reads exactly nCount bytes or throws an archive exception with code 3. The caller never
        /// sees a partial read.
        /// </summary>
        internal static unsafe void ArchiveEnsureRead(CArchive* archive, void* lpBuf, uint nCount)
        {
            if (ArchiveRead(archive, lpBuf, nCount) != nCount)
            {
                AfxThrowArchiveException(3, 0);
            }
        }

        /// <summary>
        /// Returns 1 when bit 0 of the archive flags at offset 24 is clear, and 0 when it is set.
        /// SerializeTamperEnabledMapElements writes in exactly the case where this returns 1.
        /// </summary>
        internal static unsafe int ArchiveIsStoring(CArchive* archive)
        {
            return ~*(int*)((byte*)archive + 24) & 1;
        }

        /// <summary>
        /// Forwards to the global strstr so that calls made inside this class resolve to it.
        /// </summary>
        internal static new unsafe sbyte* strstr(sbyte* _Str, sbyte* _SubStr)
        {
            return global::Module1.strstr(_Str, _SubStr);
        }

        /// <summary>
        /// The native menu handle sits at offset 4 of the menu wrapper. It is read there and passed
        /// straight to InsertMenuA.
        /// </summary>
        internal static unsafe int MenuInsertMenu(CMenu* menu, uint nPosition, uint nFlags, uint nIDNewItem, sbyte* lpszNewItem)
        {
            return InsertMenuA(*(int*)((byte*)menu + 4), nPosition, nFlags, nIDNewItem, lpszNewItem);
        }

        internal static unsafe int MenuDeleteMenu(CMenu* menu, uint nPosition, uint nFlags)
        {
            return DeleteMenu(*(int*)((byte*)menu + 4), nPosition, nFlags);
        }

        /// <summary>
        /// Wraps the submenu handle in a menu object through MenuFromHandle, so callers get a
        /// wrapper rather than a raw handle.
        /// </summary>
        internal static unsafe CMenu* MenuGetSubMenu(CMenu* menu, int nPos)
        {
            return MenuFromHandle(GetSubMenu(*(int*)((byte*)menu + 4), nPos));
        }

        /// <summary>
        /// Does nothing; the object has no state to release here.
        /// </summary>
        internal static unsafe void ObjectDestruct(CObject* obj)
        {
        }

        /// <summary>
        /// Returns the same pointer without touching the memory.
        /// </summary>
        internal static unsafe CObject* ObjectConstruct(CObject* obj)
        {
            return obj;
        }

        /// <summary>
        /// Divides the point's x (offset 0) and y (offset 4) by fFactor and rounds by adding 0.5
        /// before truncating. For example, x = 7 with factor 2 gives 3.5 + 0.5 = 4, and x = -7
        /// gives -3.5 + 0.5 = -3 because truncation moves toward zero.
        /// </summary>
        internal static unsafe void CalibrationPointScaleDown(CCalibrationPoint* point, float fFactor)
        {
            *(int*)point = (int)((double)(float)(*(int*)point) / (double)fFactor + 0.5);
            *(int*)((byte*)point + 4) = (int)((double)(float)(*(int*)((byte*)point + 4)) / (double)fFactor + 0.5);
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        internal static unsafe void DrawDestruct(nsDrawingUtilities.CDraw* draw)
        {
        }

        internal static unsafe AFX_MSGMAP* CalibrationImageDisplayGetMessageMap(CCalibrationImageDisplay* display)
        {
            return CalibrationImageDisplayGetThisMessageMap();
        }

        /// <summary>
        /// The window handle is at offset 32. Its parent window is treated as the calibration
        /// dialog, and while point picking is active the cursor becomes a system cursor loaded with
        /// id 32515. Default processing runs after that in every case.
        /// </summary>
        internal static unsafe void CalibrationImageDisplayOnSetCursor(CCalibrationImageDisplay* display, uint nFlags, CPoint point)
        {
            CDlgMultiviewCalibration* dialog = (CDlgMultiviewCalibration*)WndFromHandle(GetParent(*(int*)((byte*)display + 32)));
            if (dialog != null)
            {
                if (MultiviewCalibrationIsPointPickingActive(dialog))
                {
                    SetCursor(LoadCursorA(0, 32515));
                }
            }
            WndDefault((CWnd*)display);
        }

        /// <summary>
        /// Writes the color into the display field at offset 224. Nothing is repainted here. The
        /// dialog's timer changes colors through CalibrationImageDisplayChangeHighlightColor
        /// instead.
        /// </summary>
        internal static unsafe void CalibrationImageDisplaySetHighlightColor(CCalibrationImageDisplay* display, uint color)
        {
            *(int*)((byte*)display + 224) = (int)color;
        }

        /// <summary>
        /// Returns false when the display has no parent window that maps to a window object.
        /// Otherwise it asks the dialog for its picking flag (byte 896).
        /// </summary>
        internal static unsafe bool CalibrationImageDisplayIsPointPickingActive(CCalibrationImageDisplay* display)
        {
            CDlgMultiviewCalibration* dialog = (CDlgMultiviewCalibration*)WndFromHandle(GetParent(*(int*)((byte*)display + 32)));
            if (dialog != null)
            {
                return MultiviewCalibrationIsPointPickingActive(dialog);
            }
            return false;
        }

        /// <summary>
        /// Same parent lookup as the picking query, but it returns the dialog's editing flag (byte
        /// 899).
        /// </summary>
        internal static unsafe bool CalibrationImageDisplayIsPointEditingActive(CCalibrationImageDisplay* display)
        {
            CDlgMultiviewCalibration* dialog = (CDlgMultiviewCalibration*)WndFromHandle(GetParent(*(int*)((byte*)display + 32)));
            if (dialog != null)
            {
                return MultiviewCalibrationIsPointEditingActive(dialog);
            }
            return false;
        }

        /// <summary>
        /// Returns a pointer to the point embedded at offset 208, not a copy. Writes through this
        /// pointer change the display itself.
        /// </summary>
        internal static unsafe CCalibrationPoint* CalibrationImageDisplayGetCalibrationPoint(CCalibrationImageDisplay* display)
        {
            return (CCalibrationPoint*)((byte*)display + 208);
        }

        /// <summary>
        /// The display keeps a GCHandle at offset 232 that points to the current point list. The
        /// handle is retargeted instead of reallocated, and the whole window is invalidated with
        /// erase so the new points get drawn.
        /// </summary>
        internal static unsafe void CalibrationImageDisplaySetCalibrationPoints(CCalibrationImageDisplay* display, List<Point> calibrationPoints)
        {
            GCHandle pointsHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)display + 232)));
            pointsHandle.Target = calibrationPoints;
            InvalidateRect(*(int*)((byte*)display + 32), null, 1);
        }

        /// <summary>
        /// Stores a newly allocated GCHandle with no target in the root's first 4 bytes. The handle
        /// remains allocated until PointListRootDestruct frees it.
        /// </summary>
        [DebuggerStepThrough]
        internal static unsafe PointListRoot* PointListRootConstruct(PointListRoot* root)
        {
            *(int*)root = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
            return root;
        }

        /// <summary>
        /// Like the parameterless form, but the handle points at points from the start.
        /// </summary>
        internal static unsafe PointListRoot* PointListRootConstruct(PointListRoot* root, List<Point> points)
        {
            *(int*)root = (int)GCHandle.ToIntPtr(GCHandle.Alloc(points));
            return root;
        }

        /// <summary>
        /// Frees the handle and zeroes the slot. Any later get or assign on this root would then
        /// try to recover a handle from zero.
        /// </summary>
        [DebuggerStepThrough]
        internal static unsafe void PointListRootDestruct(PointListRoot* root)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            handle.Free();
            *(int*)root = 0;
        }

        [DebuggerStepThrough]
        internal static unsafe PointListRoot* PointListRootAssign(PointListRoot* root, List<Point> points)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            handle.Target = points;
            return root;
        }

        /// <summary>
        /// Points this root's handle at the same list object as other's. Both roots then share one
        /// list, and each keeps its own handle.
        /// </summary>
        internal static unsafe PointListRoot* PointListRootAssign(PointListRoot* root, PointListRoot* other)
        {
            GCHandle otherHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)other));
            List<Point> points = (List<Point>)otherHandle.Target;
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            handle.Target = points;
            return root;
        }

        /// <summary>
        /// Returns the list the handle currently targets, which is null right after the
        /// parameterless construct.
        /// </summary>
        internal static unsafe List<Point> PointListRootGet(PointListRoot* root)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            return (List<Point>)handle.Target;
        }

        /// <summary>
        /// Same result as PointListRootGet.
        /// </summary>
        internal static unsafe List<Point> PointListRootDereference(PointListRoot* root)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            return (List<Point>)handle.Target;
        }

        /// <summary>
        /// Invalidates the whole client area, using the window handle at offset 32.
        /// </summary>
        internal static unsafe void WndInvalidate(CWnd* wnd, int bErase)
        {
            InvalidateRect(*(int*)((byte*)wnd + 32), null, bErase);
        }

        /// <summary>
        /// Returns the parent as a window object, through MenuFromHandle's window counterpart
        /// WndFromHandle.
        /// </summary>
        internal static unsafe CWnd* WndGetParent(CWnd* wnd)
        {
            return WndFromHandle(GetParent(*(int*)((byte*)wnd + 32)));
        }

        internal static unsafe void RectSetRect(CRect* rect, int x1, int y1, int x2, int y2)
        {
            SetRect((tagRECT*)rect, x1, y1, x2, y2);
        }

        internal static unsafe void RectSetRectEmpty(CRect* rect)
        {
            SetRectEmpty((tagRECT*)rect);
        }

        /// <summary>
        /// A null source device context becomes a null HDC. Otherwise the HDC at offset 4 of the
        /// source wrapper is used, and the destination HDC is read the same way.
        /// </summary>
        internal static unsafe int DcStretchBlt(CDC* dc, int x, int y, int nWidth, int nHeight, CDC* pSrcDC, int xSrc, int ySrc, int nSrcWidth, int nSrcHeight, uint dwRop)
        {
            HDC__* sourceHdc;
            if (pSrcDC == null)
            {
                sourceHdc = null;
            }
            else
            {
                sourceHdc = (HDC__*)*(int*)((byte*)pSrcDC + 4);
            }
            return StretchBlt(*(int*)((byte*)dc + 4), x, y, nWidth, nHeight, sourceHdc, xSrc, ySrc, nSrcWidth, nSrcHeight, dwRop);
        }

        /// <summary>
        /// Passes a null handle when pBitmap is null. The previously selected object comes back and
        /// is cast to a bitmap pointer.
        /// </summary>
        internal static unsafe CBitmap* DcSelectBitmap(CDC* dc, CBitmap* pBitmap)
        {
            void* bitmapHandle;
            if (pBitmap == null)
            {
                bitmapHandle = null;
            }
            else
            {
                bitmapHandle = (void*)*(int*)((byte*)pBitmap + 4);
            }
            return (CBitmap*)DcSelectObject(*(int*)((byte*)dc + 4), bitmapHandle);
        }

        /// <summary>
        /// Creates a device context compatible with pDC's HDC, or with a null HDC when pDC is null,
        /// and attaches it to dc. The return value is DcAttach's result.
        /// </summary>
        internal static unsafe int DcCreateCompatibleDC(CDC* dc, CDC* pDC)
        {
            HDC__* sourceHdc;
            if (pDC == null)
            {
                sourceHdc = null;
            }
            else
            {
                sourceHdc = (HDC__*)*(int*)((byte*)pDC + 4);
            }
            return DcAttach(dc, CreateCompatibleDC(sourceHdc));
        }

        /// <summary>
        /// Mouse handlers with no work of their own; each one passes the message to default
        /// processing.
        /// </summary>
        internal static unsafe void WndOnLButtonDown(CWnd* wnd, uint nFlags, CPoint point)
        {
            WndDefault(wnd);
        }

        internal static unsafe void WndOnLButtonUp(CWnd* wnd, uint nFlags, CPoint point)
        {
            WndDefault(wnd);
        }

        internal static unsafe void WndInvalidateRect(CWnd* wnd, tagRECT* lpRect, int bErase)
        {
            InvalidateRect(*(int*)((byte*)wnd + 32), lpRect, bErase);
        }

        internal static unsafe void WndOnRButtonDown(CWnd* wnd, uint nFlags, CPoint point)
        {
            WndDefault(wnd);
        }

        /// <summary>
        /// Stores left, top, right and bottom at offsets 0, 4, 8 and 12, in that order.
        /// </summary>
        internal static unsafe CRect* RectConstruct(CRect* rect, int l, int t, int r, int b)
        {
            *(int*)rect = l;
            *(int*)((byte*)rect + 4) = t;
            *(int*)((byte*)rect + 8) = r;
            *(int*)((byte*)rect + 12) = b;
            return rect;
        }

        /// <summary>
        /// Stores x at offset 0 and y at offset 4.
        /// </summary>
        internal static unsafe CPoint* PointConstruct(CPoint* point, int initX, int initY)
        {
            *(int*)point = initX;
            *(int*)((byte*)point + 4) = initY;
            return point;
        }

        /// <summary>
        /// The alert dialog pointer is read as a 32-bit value at offset 164 of the application
        /// object.
        /// </summary>
        internal static unsafe CActiveAlertDlg* AppGetAlertDialog(CActiveAlertApp* app)
        {
            return (CActiveAlertDlg*)*(int*)((byte*)app + 164);
        }

        /// <summary>
        /// Retargets the creation info's GCHandle (offset 4) to p and records the handle kind in
        /// the first field. Both must be set before the info is used.
        /// </summary>
        internal static unsafe void CreationInfoExSetHandle(Microsoft.VisualC.MFC.CControlCreationInfoEx* info, object p, CControlCreationInfo.HandleKind hk)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)info + 4)));
            handle.Target = p;
            *(int*)info = (int)hk;
        }

        /// <summary>
        /// The site holds a GCHandle at offset 240 to an events helper, and the helper's m_pControl
        /// is the hosted WinForms control. An invalid-argument exception is raised when either the
        /// helper or the control is null.
        /// </summary>
        internal static unsafe Control ControlSiteGetControl(Microsoft.VisualC.MFC.CWinFormsControlSite* site)
        {
            GCHandle helperHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)site + 240)));
            Control control = ((Microsoft.VisualC.MFC.CWinFormsEventsHelper)helperHandle.Target).m_pControl;
            GCHandle checkHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)site + 240)));
            if (checkHandle.Target == null || control == null)
            {
                AfxThrowInvalidArgException();
            }
            return control;
        }

        /// <summary>
        /// Runs the base constructor first, then puts an empty GCHandle at offset 4.
        /// CreationInfoExSetHandle later retargets that handle.
        /// </summary>
        internal static unsafe Microsoft.VisualC.MFC.CControlCreationInfoEx* CreationInfoExConstruct(Microsoft.VisualC.MFC.CControlCreationInfoEx* info)
        {
            ControlCreationInfoConstruct((CControlCreationInfo*)info);
            *(int*)((byte*)info + 4) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
            return info;
        }

        /// <summary>
        /// Frees the offset-4 handle and zeroes it. The base part gets no separate teardown here.
        /// </summary>
        internal static unsafe void CreationInfoExDestruct(Microsoft.VisualC.MFC.CControlCreationInfoEx* info)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)info + 4)));
            handle.Free();
            *(int*)((byte*)info + 4) = 0;
        }

        internal static unsafe void WinFormsControlDestruct(Microsoft.VisualC.MFC.CWinFormsControl* control)
        {
            WndDestruct((CWnd*)control);
        }

        /// <summary>
        /// Binds the list at offset 284 (id 11001), the control at 200 (id 1462), and the two image
        /// displays at 368 (id 1448) and 608 (id 1447).
        /// </summary>
        internal static unsafe void MultiviewCalibrationDoDataExchange(CDlgMultiviewCalibration* dialog, CDataExchange* pDX)
        {
            DDX_Control(pDX, 1462, (CWnd*)((byte*)dialog + 200));
            DDX_Control(pDX, 11001, (CWnd*)((byte*)dialog + 284));
            DDX_Control(pDX, 1448, (CWnd*)((byte*)dialog + 368));
            DDX_Control(pDX, 1447, (CWnd*)((byte*)dialog + 608));
            // The WinForms control at offset 116 is created lazily with id 2021. Creation happens
            // only when it has no window handle yet and no control interface, so repeated data
            // exchange does not create it twice.
            Microsoft.VisualC.MFC.CWinFormsControl* imageControl = (Microsoft.VisualC.MFC.CWinFormsControl*)((byte*)dialog + 116);
            // If creation returns 0, a not-supported exception is raised.
            if (*(int*)((byte*)imageControl + 32) == 0 && WndGetControlUnknown((CWnd*)imageControl) == null && WinFormsControlCreateManagedControl(imageControl, 0u, 2021, *(int*)((byte*)pDX + 4)) == 0)
            {
                AfxThrowNotSupportedException();
            }
        }

        internal static unsafe AFX_MSGMAP* MultiviewCalibrationGetMessageMap(CDlgMultiviewCalibration* dialog)
        {
            return MultiviewCalibrationGetThisMessageMap();
        }

        /// <summary>
        /// Sends each display the points for the current image pair, then syncs the button with id
        /// 1435 and the list selection with the dialog's picking state. The display at 608 is
        /// treated as left and the one at 368 as right.
        /// </summary>
        internal static unsafe void MultiviewCalibrationUpdateCalibrationPoints(CDlgMultiviewCalibration* dialog)
        {
            byte* fields = (byte*)dialog;
            int leftIndex = CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 608));
            int rightIndex = CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 368));
            // An index below zero means an image is missing. Points are then left untouched, and
            // only the button is disabled, and only when picking is off.
            if (leftIndex >= 0 && rightIndex >= 0)
            {
                GCHandle dataHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(fields + 884)));
                CalibrationData data = (CalibrationData)dataHandle.Target;
                // Each display gets the points for its own image index, together with the pair, so
                // the data can choose the matching side.
                CalibrationImageDisplaySetCalibrationPoints((CCalibrationImageDisplay*)(fields + 608), data.GetCalibrationPoints(leftIndex, leftIndex, rightIndex));
                CalibrationImageDisplaySetCalibrationPoints((CCalibrationImageDisplay*)(fields + 368), data.GetCalibrationPoints(rightIndex, leftIndex, rightIndex));
                if (WndGetDlgItem((CWnd*)dialog, 1435) != null)
                {
                    // While picking (byte 896) is active, the button stays disabled.
                    if (fields[896] == 0)
                    {
                        WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1435), 1);
                    }
                    else
                    {
                        WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1435), 0);
                    }
                }
                // Byte 912 is set while MultiviewCalibrationSelectPoint runs from a list
                // notification. Skipping the reselect at that moment avoids setting list state
                // again from inside that notification.
                if (fields[912] == 0)
                {
                    int selectedItem = *(int*)(fields + 900);
                    if (selectedItem >= 0 && fields[896] == 0)
                    {
                        // Reapplies selection state 2 (mask 2) to the remembered item at offset
                        // 900, but only when an item is remembered and picking is off.
                        ListCtrlSetItemState((CListCtrl*)(fields + 284), selectedItem, 2u, 2u);
                    }
                }
            }
            else if (WndGetDlgItem((CWnd*)dialog, 1435) != null && fields[896] == 0)
            {
                WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1435), 0);
            }
        }

        /// <summary>
        /// Reads both image indices from the hosted image control and switches the dialog to that
        /// pair. It then rebuilds the point list and caches left at 908 and right at 904. The
        /// button is enabled only when neither index is -1. Always returns 1.
        /// </summary>
        internal static unsafe int MultiviewCalibrationOnImageSelectionChanged(CDlgMultiviewCalibration* dialog, uint iChannelIdx, int iSelectedItem)
        {
            Microsoft.VisualC.MFC.CWinFormsControlSite* site = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)dialog + 196);
            Control leftControl = null;
            if (site != null)
            {
                leftControl = ControlSiteGetControl(site);
            }
            int leftIndex = ((MultiviewImageControl)leftControl).LeftImageIndex;
            site = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)dialog + 196);
            Control rightControl = null;
            if (site != null)
            {
                rightControl = ControlSiteGetControl(site);
            }
            int rightIndex = ((MultiviewImageControl)rightControl).RightImageIndex;
            MultiviewCalibrationSetImagePair(dialog, leftIndex, rightIndex);
            MultiviewCalibrationFillPointList(dialog);
            *(int*)((byte*)dialog + 908) = leftIndex;
            *(int*)((byte*)dialog + 904) = rightIndex;
            if (leftIndex != -1 && rightIndex != -1)
            {
                WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1435), 1);
            }
            return 1;
        }

        /// <summary>
        /// The combo-like control at 200 has its handle at 232. It is asked for its current
        /// selection; when the answer is negative, nothing happens.
        /// </summary>
        internal static unsafe void MultiviewCalibrationOnCameraMapSelected(CDlgMultiviewCalibration* dialog)
        {
            int selectedIndex = SendMessageA(*(int*)((byte*)dialog + 232), 392u, 0u, 0);
            if (selectedIndex >= 0)
            {
                // The selected item's data value is turned into a camera map. The same index is
                // then set back as the selection before focus goes to the control.
                CameraMap cameraMap = CameraMap.GetCameraMap(SendMessageA(*(int*)((byte*)dialog + 232), 409u, (uint)selectedIndex, 0));
                MultiviewCalibrationSetCameraMap(dialog, cameraMap);
                SendMessageA(*(int*)((byte*)dialog + 232), 390u, (uint)selectedIndex, 0);
                WndSetFocus((CWnd*)((byte*)dialog + 200));
            }
        }

        internal static unsafe bool MultiviewCalibrationIsPointPickingActive(CDlgMultiviewCalibration* dialog)
        {
            return *((byte*)dialog + 896) != 0;
        }

        internal static unsafe bool MultiviewCalibrationIsPointEditingActive(CDlgMultiviewCalibration* dialog)
        {
            return *((byte*)dialog + 899) != 0;
        }

        /// <summary>
        /// Runs on each tick of the highlight timer. When neither picking (896) nor blinking (897)
        /// is on, it kills the timer stored at 856 and restores both displays to the selected color
        /// at 864.
        /// </summary>
        internal static unsafe void MultiviewCalibrationOnTimer(CDlgMultiviewCalibration* dialog, uint nIDEvent)
        {
            byte* fields = (byte*)dialog;
            if (fields[896] == 0 && fields[897] == 0)
            {
                KillTimer(*(int*)(fields + 32), (uint)(*(int*)(fields + 856)));
                CalibrationImageDisplayChangeHighlightColor((CCalibrationImageDisplay*)(fields + 608), (uint)(*(int*)(fields + 864)));
                CalibrationImageDisplayChangeHighlightColor((CCalibrationImageDisplay*)(fields + 368), (uint)(*(int*)(fields + 864)));
            }
            else
            {
                uint nextColor;
                uint selectedColor = (uint)(*(int*)(fields + 864));
                // Toggles the current color at 860. If it equals the selected color it becomes
                // 16777215, and otherwise it goes back to the selected color. So with selected
                // color C the displays alternate C, 16777215, C, and so on, tick by tick.
                if (*(int*)(fields + 860) == (int)selectedColor)
                {
                    nextColor = 16777215u;
                }
                else
                {
                    nextColor = selectedColor;
                }
                *(int*)(fields + 860) = (int)nextColor;
                CalibrationImageDisplayChangeHighlightColor((CCalibrationImageDisplay*)(fields + 608), nextColor);
                CalibrationImageDisplayChangeHighlightColor((CCalibrationImageDisplay*)(fields + 368), (uint)(*(int*)(fields + 860)));
            }
        }

        /// <summary>
        /// Counts the points for the current image pair, which comes from both displays. The
        /// unsigned cast lets one comparison catch both ends: 0 gives 0xFFFFFFFF &gt; 4, which is
        /// true; 5 gives 4, which is false; 6 gives 5, which is true. So only 1 to 5 points count
        /// as in range.
        /// </summary>
        internal static unsafe bool MultiviewCalibrationIsPointCountOutOfRange(CDlgMultiviewCalibration* dialog)
        {
            GCHandle dataHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)((byte*)dialog + 884)));
            CalibrationData data = (CalibrationData)dataHandle.Target;
            int pointCount = data.GetCalibrationPointCount(CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)((byte*)dialog + 608)), CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)((byte*)dialog + 368)));
            return (uint)(pointCount - 1) > 4u;
        }

        internal static unsafe int MultiviewCalibrationGetSelectedListItem(CDlgMultiviewCalibration* dialog)
        {
            // Asks the list (handle at 316) for the first item with flag 2, starting after index
            // -1. The result is -1 when no item matches.
            int selectedItem = SendMessageA(*(int*)((byte*)dialog + 316), 4108u, uint.MaxValue, 2);
            if (selectedItem != -1)
            {
                SendMessageA(*(int*)((byte*)dialog + 316), 4108u, (uint)selectedItem, 2);
                return selectedItem;
            }
            return -1;
        }

        /// <summary>
        /// Clears byte 852, empties both displays, refreshes points, buttons and the list, and then
        /// resets selections on the hosted image control. The managed reset comes last, after the
        /// native state is cleared.
        /// </summary>
        internal static unsafe void MultiviewCalibrationReset(CDlgMultiviewCalibration* dialog)
        {
            *((byte*)dialog + 852) = 0;
            CalibrationImageDisplayClear((CCalibrationImageDisplay*)((byte*)dialog + 608));
            CalibrationImageDisplayClear((CCalibrationImageDisplay*)((byte*)dialog + 368));
            MultiviewCalibrationUpdateCalibrationPoints(dialog);
            MultiviewCalibrationUpdateButtons(dialog);
            MultiviewCalibrationFillPointList(dialog);
            Microsoft.VisualC.MFC.CWinFormsControlSite* site = (Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)dialog + 196);
            Control imageControl = null;
            if (site != null)
            {
                imageControl = ControlSiteGetControl(site);
            }
            ((MultiviewImageControl)imageControl).ResetSelections();
        }

        /// <summary>
        /// Same empty-handle construction as the other root types; pair it with IterInfoDestruct.
        /// </summary>
        internal static unsafe iterInfo* IterInfoConstruct(iterInfo* info)
        {
            *(int*)info = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
            return info;
        }

        internal static unsafe void IterInfoDestruct(iterInfo* info)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)info));
            handle.Free();
            *(int*)info = 0;
        }

        /// <summary>
        /// Saves the configuration through the application pointer at 848 only if storing the data
        /// succeeds. Alerting starts only if both steps succeed, because &amp;&amp; stops at the
        /// first failure.
        /// </summary>
        internal static unsafe void MultiviewCalibrationSaveAndNotify(CDlgMultiviewCalibration* dialog)
        {
            if (MultiviewCalibrationStoreData(dialog, true) && AppSaveConfig(*(int*)((byte*)dialog + 848)) != 0)
            {
                AppStartAlerting(*(int*)((byte*)dialog + 848));
            }
        }

        /// <summary>
        /// Compares the incoming message with three message ids kept at 872, 880 and 876, and
        /// handles a match directly, returning 1. Any other message goes to the base handler, which
        /// also sets pResult.
        /// </summary>
        internal static unsafe int MultiviewCalibrationOnWndMsg(CDlgMultiviewCalibration* dialog, uint message, uint wParam, int lParam, int* pResult)
        {
            if ((int)message == *(int*)((byte*)dialog + 872))
            {
                MultiviewCalibrationOnValueChanged(dialog, (int)wParam);
                return 1;
            }
            if ((int)message == *(int*)((byte*)dialog + 880))
            {
                MultiviewCalibrationSelectGroup(dialog, (int)wParam);
                return 1;
            }
            if ((int)message == *(int*)((byte*)dialog + 876))
            {
                MultiviewCalibrationOnImageSelectionChanged(dialog, wParam, lParam);
                return 1;
            }
            return WndOnWndMsg((CWnd*)dialog, message, wParam, lParam, pResult);
        }

        /// <summary>
        /// Default processing runs first. The channels are shown and the data reloaded only when
        /// the window is being shown, not when it is hidden.
        /// </summary>
        internal static unsafe void MultiviewCalibrationOnShowWindow(CDlgMultiviewCalibration* dialog, int bShow, uint nStatus)
        {
            WndDefault((CWnd*)dialog);
            if (bShow != 0)
            {
                MultiviewCalibrationShowChannels(dialog);
                MultiviewCalibrationReload(dialog);
            }
        }

        internal static unsafe void MultiviewCalibrationOnGroupSelected(CDlgMultiviewCalibration* dialog, int iGroupId)
        {
            MultiviewCalibrationSelectGroup(dialog, iGroupId);
        }

        /// <summary>
        /// Fills the camera maps before updating the buttons, so the button state reflects the new
        /// maps.
        /// </summary>
        internal static unsafe void MultiviewCalibrationRefresh(CDlgMultiviewCalibration* dialog)
        {
            MultiviewCalibrationFillCameraMaps(dialog);
            MultiviewCalibrationUpdateButtons(dialog);
        }

        /// <summary>
        /// The notification's item is at offset 12 and its new state at offset 20. Bit value 2 in
        /// the new state means the item became selected.
        /// </summary>
        internal static unsafe void MultiviewCalibrationOnPointListItemChanged(CDlgMultiviewCalibration* dialog, tagNMHDR* pNMHDR, int* pResult)
        {
            byte* fields = (byte*)dialog;
            int item = *(int*)((byte*)pNMHDR + 12);
            if ((*(int*)((byte*)pNMHDR + 20) & 2) != 0)
            {
                *(int*)(fields + 900) = item;
                // Byte 912 guards the SelectPoint call so that
                // MultiviewCalibrationUpdateCalibrationPoints does not re-select the list item
                // while this notification is still running. The guard is cleared right after the
                // call.
                fields[912] = 1;
                MultiviewCalibrationSelectPoint(dialog, item);
                fields[912] = 0;
            }
            else
            {
                *(int*)(fields + 900) = -1;
                CalibrationImageDisplaySetHighlightIndex((CCalibrationImageDisplay*)(fields + 608), -1);
                CalibrationImageDisplaySetHighlightIndex((CCalibrationImageDisplay*)(fields + 368), -1);
                fields[897] = 0;
                MultiviewCalibrationUpdateCalibrationPoints(dialog);
            }
            *pResult = 0;
        }

        /// <summary>
        /// With an index of 0 or more, this starts a 250 ms timer, remembers the index at 868, and
        /// sets both displays to highlight that point in its index color, with both current and
        /// selected colors starting equal. Focus then moves to the list. A negative index clears
        /// the highlights and stops the blinking instead.
        /// </summary>
        internal static unsafe void MultiviewCalibrationSelectPoint(CDlgMultiviewCalibration* dialog, int iSelectedIndex)
        {
            byte* fields = (byte*)dialog;
            if (iSelectedIndex >= 0)
            {
                fields[897] = 1;
                *(int*)(fields + 856) = (int)SetTimer(*(int*)(fields + 32), 0u, 250u, 0);
                *(int*)(fields + 868) = iSelectedIndex;
                int color = CalibrationColor.GetColorFromIndex(iSelectedIndex);
                *(int*)(fields + 860) = color;
                *(int*)(fields + 864) = color;
                CCalibrationImageDisplay* leftDisplay = (CCalibrationImageDisplay*)(fields + 608);
                CalibrationImageDisplaySetHighlightIndex(leftDisplay, iSelectedIndex);
                CCalibrationImageDisplay* rightDisplay = (CCalibrationImageDisplay*)(fields + 368);
                CalibrationImageDisplaySetHighlightIndex(rightDisplay, iSelectedIndex);
                CalibrationImageDisplaySetHighlightColor(leftDisplay, (uint)(*(int*)(fields + 864)));
                CalibrationImageDisplaySetHighlightColor(rightDisplay, (uint)(*(int*)(fields + 864)));
                WndSetFocus((CWnd*)(fields + 284));
            }
            else
            {
                CalibrationImageDisplaySetHighlightIndex((CCalibrationImageDisplay*)(fields + 608), -1);
                CalibrationImageDisplaySetHighlightIndex((CCalibrationImageDisplay*)(fields + 368), -1);
                fields[897] = 0;
            }
            MultiviewCalibrationUpdateCalibrationPoints(dialog);
        }

        /// <summary>
        /// Returns the events helper the root's handle targets. EventsHelperRootDereference gives
        /// the same result.
        /// </summary>
        internal static unsafe Microsoft.VisualC.MFC.CWinFormsEventsHelper EventsHelperRootGet(EventsHelperRoot* root)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            return (Microsoft.VisualC.MFC.CWinFormsEventsHelper)handle.Target;
        }

        internal static unsafe Microsoft.VisualC.MFC.CWinFormsEventsHelper EventsHelperRootDereference(EventsHelperRoot* root)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            return (Microsoft.VisualC.MFC.CWinFormsEventsHelper)handle.Target;
        }

        /// <summary>
        /// Stores an empty GCHandle in the root's first field. Construct must run before any get or
        /// assign.
        /// </summary>
        [DebuggerStepThrough]
        internal static unsafe CalibrationDataRoot* CalibrationDataRootConstruct(CalibrationDataRoot* root)
        {
            *(int*)root = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
            return root;
        }

        /// <summary>
        /// Frees the handle and zeroes the slot; the root must not be used after this.
        /// </summary>
        [DebuggerStepThrough]
        internal static unsafe void CalibrationDataRootDestruct(CalibrationDataRoot* root)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            handle.Free();
            *(int*)root = 0;
        }

        [DebuggerStepThrough]
        internal static unsafe CalibrationDataRoot* CalibrationDataRootAssign(CalibrationDataRoot* root, CalibrationData data)
        {
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            handle.Target = data;
            return root;
        }

        /// <summary>
        /// Makes this root's handle target the same CalibrationData object as other's, so both
        /// roots then share that object.
        /// </summary>
        internal static unsafe CalibrationDataRoot* CalibrationDataRootAssign(CalibrationDataRoot* root, CalibrationDataRoot* other)
        {
            GCHandle otherHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)other));
            CalibrationData data = (CalibrationData)otherHandle.Target;
            GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)root));
            handle.Target = data;
            return root;
        }
    }
}
