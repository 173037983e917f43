internal partial class Module1
{
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ServerInfoFlagAt8(CHvaServerInfo* self)
    {
        // Reads the single byte at offset 8 and turns any nonzero value into true; the U1 return
        // marshaling gives callers a one-byte bool.
        return *(bool*)((nint)self + 8) != false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool ServerInfoFlagAt33(CHvaServerInfo* self)
    {
        // Does the same one-byte test as ServerInfoFlagAt8, but at offset 33. An odd offset is
        // fine here because a bool needs no alignment.
        return *(bool*)((nint)self + 33) != false;
    }

    /// <summary>
    /// Copies width and then height as two 4-byte floats and returns the destination, so
    /// assignments can be chained.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Gdiplus.SizeF* SizeFAssign(Gdiplus.SizeF* self, Gdiplus.SizeF* size)
    {
        *(float*)self = *(float*)size;
        *(float*)((nint)self + 4) = *(float*)((nint)size + 4);
        return self;
    }

    /// <summary>
    /// Integer version of SizeFAssign: the 4-byte ints at offsets 0 and 4 are copied in order and
    /// the destination pointer is returned.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Gdiplus.Size* SizeAssign(Gdiplus.Size* self, Gdiplus.Size* size)
    {
        *(int*)self = *(int*)size;
        *(int*)((nint)self + 4) = *(int*)((nint)size + 4);
        return self;
    }

    /// <summary>
    /// Copies the X and Y floats in the same order as SizeFAssign and returns self for chaining.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Gdiplus.PointF* PointFAssign(Gdiplus.PointF* self, Gdiplus.PointF* point)
    {
        *(float*)self = *(float*)point;
        *(float*)((nint)self + 4) = *(float*)((nint)point + 4);
        return self;
    }

    /// <summary>
    /// Copies the integer X and Y fields at offsets 0 and 4 and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Gdiplus.Point* PointAssign(Gdiplus.Point* self, Gdiplus.Point* point)
    {
        *(int*)self = *(int*)point;
        *(int*)((nint)self + 4) = *(int*)((nint)point + 4);
        return self;
    }

    /// <summary>
    /// Zeroes the native handle slot at offset 0 first, so it holds a defined value even if cloning
    /// fails. GdipCloneStringFormat then writes the new handle through self, and its status goes
    /// into the last-status field at offset 4, which callers should check before they use the copy.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe Gdiplus.StringFormat* StringFormatCopyConstruct(Gdiplus.StringFormat* self, Gdiplus.StringFormat* source)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = (int)GdipCloneStringFormat(*(int*)source, (Gdiplus.GpStringFormat**)self);
        return self;
    }

    /// <summary>
    /// Overwrites the first 4 bytes with the native path handle. Nothing already held there is
    /// released.
    /// </summary>
    internal static unsafe void GraphicsPathSetNativePath(Gdiplus.GraphicsPath* self, Gdiplus.GpPath* nativePath)
    {
        *(int*)self = (int)nativePath;
    }

    /// <summary>
    /// Records only failures: an Ok status leaves the last-status field at offset 4 unchanged, so
    /// an earlier error stays visible. The status is returned in both cases so calls can be written
    /// inside a return statement.
    /// </summary>
    internal static unsafe Gdiplus.Status GraphicsPathSetStatus(Gdiplus.GraphicsPath* self, Gdiplus.Status status)
    {
        if (status != Gdiplus.Status.Ok)
        {
            *(int*)((nint)self + 4) = (int)status;
            return status;
        }

        return Gdiplus.Status.Ok;
    }

    /// <summary>
    /// Ignores both arguments, so calling it has no effect on the application object.
    /// </summary>
    internal static unsafe void AppSetAutoload(CActiveAlertApp* self, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool doAutoload)
    {
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AppGetDisabledFlag(CActiveAlertApp* self)
    {
        // Returns false whatever the object's state is.
        return false;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AppHasHandleAndFlag(CActiveAlertApp* self)
    {
        // True only when the 4-byte value at offset 240 is nonzero and the byte at 700 is set. The
        // && skips the byte read when the first value is zero.
        return *(int*)((nint)self + 240) != 0 && *(byte*)((nint)self + 700) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AppHasHandleAndOption(CActiveAlertApp* self)
    {
        // Repeats the two-part test from AppHasHandleAndFlag inline instead of calling it.
        bool ready = *(int*)((nint)self + 240) != 0 && *(byte*)((nint)self + 700) != 0;
        // Looks at the byte at 444 only when both earlier conditions hold.
        return ready && *(byte*)((nint)self + 444) != 0;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AppFlagAt469(CActiveAlertApp* self)
    {
        // One-byte flag at offset 469; any nonzero value means true.
        return *(byte*)((nint)self + 469) != 0;
    }

    internal static unsafe int AppGetIntAt648(CActiveAlertApp* self)
    {
        // Plain 4-byte read with no side effects. The fields at 644 and 648 are next to each
        // other.
        return *(int*)((nint)self + 648);
    }

    internal static unsafe int AppGetIntAt644(CActiveAlertApp* self)
    {
        return *(int*)((nint)self + 644);
    }

    internal static unsafe int AppGetIndexedInt(CActiveAlertApp* self, int index)
    {
        // Treats offset 528 as the base of an array of 4-byte ints, with no bounds check. Index 3
        // reads offset 540, and index 10 reads offset 568, the same field AppGetIntAt568 returns.
        return *(int*)((index * 4) + (nint)self + 528);
    }

    internal static unsafe int AppGetIntAt568(CActiveAlertApp* self)
    {
        return *(int*)((nint)self + 568);
    }

    internal static unsafe _ae_config* AppGetConfig(CActiveAlertApp* self)
    {
        // The pointer is stored as a 32-bit int at offset 620 and widened back to a pointer. This
        // round-trips only when pointers are 4 bytes wide, which every offset calculation in this
        // class takes for granted.
        return (_ae_config*)*(int*)((nint)self + 620);
    }

    internal static unsafe void ControlSiteForwardEvent(Microsoft.VisualC.MFC.CWinFormsControlSite* self, object sender, System.EventArgs e)
    {
        // The incoming pointer refers to a sub-object 236 bytes into the control site, so
        // subtracting 236 recovers the start of the whole object before handling. sender and e are
        // not used.
        ControlSiteHandleEvent((Microsoft.VisualC.MFC.CWinFormsControlSite*)((nint)self - 236));
    }

    internal static unsafe void ControlSiteForwardOleEvent(Microsoft.VisualC.MFC.CWinFormsControlSite* self, object sender, System.EventArgs e)
    {
        // Uses the same 236-byte adjustment as ControlSiteForwardEvent, but passes the recovered
        // pointer to the OLE control-site handler.
        OleControlSiteHandleEvent((COleControlSite*)((nint)self - 236));
    }

    internal static unsafe CObject* CreateActiveAlertDlg()
    {
        // Allocates 576 bytes for the dialog. If the allocation returns null, construction is
        // skipped and the method returns null.
        CActiveAlertDlg* memory = (CActiveAlertDlg*)@new(576u);
        bool constructed = false;
        CActiveAlertDlg* dlg;
        try
        {
            if (null != memory)
            {
                dlg = DlgConstruct(memory, 0, 0);
            }
            else
            {
                dlg = null;
            }

            // constructed is set only after DlgConstruct returns, so the finally block can tell a
            // normal exit from an exception thrown inside the constructor.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // If the constructor throws, the raw memory is released through ObjectDelete while
                // unwinding, so a partly built dialog does not leak its storage.
                ___CxxCallUnwindDelDtor((delegate*<void*, void>)&ObjectDelete, (void*)memory);
            }
        }

        // On success the caller owns the dialog and reaches it through its CObject base.
        return (CObject*)dlg;
    }

    internal static unsafe CRuntimeClass* GetActiveAlertDlgRuntimeClass()
    {
        return GetActiveAlertDlgThisClass();
    }

    internal static unsafe void AboutDlgDoDataExchange(CAboutDlg* self, CDataExchange* pDX)
    {
        // Binds control ID 1509 to the window object embedded at offset 116.
        DDX_Control(pDX, 1509, (CWnd*)((nint)self + 116));
    }

    internal static unsafe void DlgDoDataExchange(CActiveAlertDlg* self, CDataExchange* pDX)
    {
        // Binds control ID 1004 to the embedded control at offset 116. The tab helpers below use
        // the same member as a CTabCtrl, and its window handle at 116 + 32 = 148 is what they send
        // messages to.
        DDX_Control(pDX, 1004, (CWnd*)((nint)self + 116));
    }

    internal static unsafe AFX_MSGMAP* DlgGetMessageMap(CActiveAlertDlg* self)
    {
        return DlgGetThisMessageMap();
    }

    internal static unsafe void DlgNoOpA(CActiveAlertDlg* self)
    {
    }

    internal static unsafe void DlgNoOpB(CActiveAlertDlg* self)
    {
    }

    internal static unsafe void DlgForwardToDialog(CActiveAlertDlg* self)
    {
        // Passes the dialog, through its CDialog base, to the cancel handler.
        DialogOnCancel((CDialog*)self);
    }

    internal static unsafe HICON__* DlgGetIcon(CActiveAlertDlg* self)
    {
        // The icon handle is kept as a 32-bit value at offset 200.
        return (HICON__*)*(int*)((nint)self + 200);
    }

    internal static unsafe void DlgInvokeUpdate(CActiveAlertDlg* self)
    {
        DlgUpdateTitle(self);
    }

    internal static unsafe void DlgSelectVideoSetupPage(CActiveAlertDlg* self)
    {
        // Offset 316 holds the video setup page index, or a negative value while that page is
        // hidden. Offset 292 holds the index of the page currently shown.
        int pageIndex = *(int*)((nint)self + 316);
        int currentIndex = *(int*)((nint)self + 292);
        // Switches only for a valid index that differs from the current one. Otherwise the code
        // falls through and only reshows the current page.
        if (pageIndex != currentIndex && pageIndex >= 0)
        {
            // Page objects are kept in an array of 4-byte pointers starting at offset 212, so page
            // n is read at 212 + 4n. ShowWindow code 0 (SW_HIDE) hides the page being left.
            WndShowWindow(*(int*)((currentIndex * 4) + (nint)self + 212), 0u);
            *(int*)((nint)self + 292) = *(int*)((nint)self + 316);
            // 4876 is the message TabSetCurSel sends. The tab is selected from the tab position
            // DlgGetVisibleTabIndex maps for the new current page.
            SendMessageA(*(int*)((nint)self + 148), 4876u, (uint)DlgGetVisibleTabIndex(self), 0);
        }

        // SW_SHOW (5) is applied to whichever page is current after the possible switch.
        WndShowWindow(*(int*)((*(int*)((nint)self + 292) * 4) + (nint)self + 212), 5u);
    }

    internal static unsafe int DlgGetVisibleTabIndex(CActiveAlertDlg* self)
    {
        // Maps a page slot to its tab position by subtracting one for each hidden page in front of
        // it. The hidden flags are the bools at 324 (video setup), 326 (extra) and 325
        // (calibration). For example, current page 4 with video and extra hidden and calibration
        // shown gives 4 − 1 − 1 = 2.
        int currentIndex = *(int*)((nint)self + 292);
        int tabIndex = currentIndex;
        if (*(bool*)((nint)self + 324) != false && currentIndex > 0)
        {
            --tabIndex;
        }

        // The thresholds 0, 2 and 3 are fixed. The result therefore matches the tab control only
        // while the video, extra and calibration pages sit at slots 0, 2 and 3.
        if (*(bool*)((nint)self + 326) != false && currentIndex > 2)
        {
            --tabIndex;
        }

        if (*(bool*)((nint)self + 325) != false && currentIndex > 3)
        {
            --tabIndex;
        }

        return tabIndex;
    }

    internal static unsafe void DlgSetSize(CActiveAlertDlg* self, int width, int height)
    {
        // Stores width at 376 and height at 380, and announces the change, only when at least one
        // value differs, so repeated calls with the same size post nothing.
        if (*(int*)((nint)self + 376) != width
            || *(int*)((nint)self + 380) != height)
        {
            *(int*)((nint)self + 376) = width;
            *(int*)((nint)self + 380) = height;
            // Posts WM_COMMAND (273) with command ID 1187 to the dialog's own window handle at
            // offset 32. Posting lets the current handler finish before that command runs.
            PostMessageA(*(int*)((nint)self + 32), 273u, 1187u, 0);
        }
    }

    /// <summary>
    /// Zeroing both dimensions makes the next DlgSetSize with any nonzero size count as a change
    /// and post again.
    /// </summary>
    internal static unsafe void DlgResetSize(CActiveAlertDlg* self)
    {
        *(int*)((nint)self + 380) = 0;
        *(int*)((nint)self + 376) = 0;
    }

    internal static unsafe void DlgApplySize(CActiveAlertDlg* self)
    {
        // Passes the stored width and height, with the application object kept at offset 208, to
        // AppSizeMainWindow.
        AppSizeMainWindow(*(int*)((nint)self + 208), *(int*)((nint)self + 376), *(int*)((nint)self + 380));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DlgCanLeavePage(CActiveAlertDlg* self, int dlgType)
    {
        // Only dialog type 1 is checked; every other type can always leave.
        if (dlgType != 1)
        {
            return true;
        }

        int pageIndex = *(int*)((nint)self + 316);
        // The check applies only while the video setup page is current and its slot holds a page
        // object. When that index is negative it cannot equal a valid current index.
        if (*(int*)((nint)self + 292) == pageIndex)
        {
            CVideoSetupDlg* page = (CVideoSetupDlg*)*(int*)((pageIndex * 4) + (nint)self + 212);
            if (null != page)
            {
                return VideoSetupCanLeave(page);
            }
        }

        return true;
    }

    internal static unsafe int DlgOnCommand(CActiveAlertDlg* self, uint wParam, int lParam)
    {
        // Only the low word of wParam is the command ID. For command 1171, lParam carries a heap
        // CString pointer or zero.
        if ((ushort)wParam == 1171u)
        {
            if (lParam != 0)
            {
                // Shows the message, then destroys the string and frees its memory here. The
                // sender must therefore allocate it on the heap and must not touch it after
                // sending.
                AfxMessageBox(StringGetString(lParam), 0u, 0u);
                StringDestruct((CString*)lParam);
                delete((void*)lParam);
            }

            // Returns 1 to mark the command handled, even when lParam was 0 and nothing was shown.
            return 1;
        }

        // All other commands go to the default CWnd command routing.
        return WndOnCommand((CWnd*)self, wParam, lParam);
    }

    internal static unsafe void* StringDeletingDestructor(CString* self, uint flags)
    {
        // Bit 0 of flags chooses between destroying in place and destroying plus freeing. The
        // pointer is returned in both cases.
        StringDestruct(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        return (void*)self;
    }

    /// <summary>
    /// Flips the one-byte option at offset 384 on each call.
    /// </summary>
    internal static unsafe void DlgToggleOption(CActiveAlertDlg* self)
    {
        *(bool*)((nint)self + 384) = !*(bool*)((nint)self + 384);
    }

    internal static unsafe void DlgSetFileName(CActiveAlertDlg* self, CString* @file)
    {
        // Copies the given string into the CString member at offset 388; the caller's string is
        // left as it is.
        StringAssign((CString*)((nint)self + 388), @file);
    }

    internal static unsafe void DlgEngineCommandA(CActiveAlertDlg* self)
    {
        // Offset 208 holds the application engine as a 32-bit value. Zero means none is attached,
        // and the command does nothing.
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            bfu(engine);
        }
    }

    internal static unsafe void DlgEngineCommandB(CActiveAlertDlg* self)
    {
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            bfw(engine);
        }
    }

    internal static unsafe void DlgPostStatusText(CActiveAlertDlg* self, CStatusBarEx.enumPane pane, sbyte* msg)
    {
        // Allocates the 4-byte CString that carries the text through the message queue. If its
        // constructor throws, the finally block frees the memory and the exception continues.
        CString* memory = (CString*)@new(4u);
        bool constructed = false;
        CString* text;
        try
        {
            if (null != memory)
            {
                text = StringConstruct(memory, msg);
            }
            else
            {
                text = null;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)memory);
            }
        }

        // Posts message 32769 (WM_APP + 1) with the pane in wParam and the string pointer in
        // lParam, so ownership of the string moves with the message. If allocation failed, lParam
        // is 0.
        PostMessageA(*(int*)((nint)self + 32), 32769u, (uint)pane, (int)text);
    }

    internal static unsafe int DlgOnStatusText(CActiveAlertDlg* self, uint wParam, int lParam)
    {
        // A zero lParam carries no string, so the method returns -1 without touching the status
        // bar.
        if (lParam == 0)
        {
            return -1;
        }

        // The status bar is embedded at offset 424. The text is applied first, and only then is
        // the heap string destroyed and freed, mirroring the allocation in DlgPostStatusText.
        StatusBarExSetPaneText((CStatusBarEx*)((nint)self + 424), (CStatusBarEx.enumPane)(int)wParam, lParam);
        StringDestruct((CString*)lParam);
        delete((void*)lParam);
        return 0;
    }

    internal static unsafe void DlgEngineCommandC(CActiveAlertDlg* self)
    {
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            bfh(engine);
        }
    }

    internal static unsafe void DlgEngineCommandD(CActiveAlertDlg* self)
    {
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            // Stops alerting first, then refreshes the tabs, reading offset 208 again for the
            // second call.
            AppStopAlerting(engine);
            AppUpdateTabs(*(int*)((nint)self + 208));
        }
    }

    /// <summary>
    /// Asks for confirmation only when AppHasChanges reports something to discard. 36 is MB_YESNO |
    /// MB_ICONQUESTION and 6 is IDYES, so answering No leaves the engine untouched.
    /// </summary>
    internal static unsafe void DlgEngineConfirmedCommand(CActiveAlertDlg* self)
    {
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            if (!AppHasChanges(engine)
                || AfxMessageBox(ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_CONFIRM_DISCARD, AE_Bool.AE_FALSE), 36u, 0u) == 6)
            {
                AppDiscardChanges(*(int*)((nint)self + 208));
            }
        }
    }

    internal static unsafe void DlgEngineCommandE(CActiveAlertDlg* self)
    {
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            // Discards changes without asking, unlike DlgEngineConfirmedCommand.
            AppDiscardChanges(engine);
        }
    }

    internal static unsafe void DlgShowVideoSetupTab(CActiveAlertDlg* self)
    {
        // Acts only while the video setup page is hidden (negative index); if it is already shown,
        // nothing happens.
        if (*(int*)((nint)self + 316) < 0)
        {
            sbyte* title = ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_VIDEO_SETUP, AE_Bool.AE_FALSE);
            // Mask 1 (TCIF_TEXT) sets only the text, and the tab goes in at position 0. The page
            // index then becomes 0 and the hidden flag is cleared, so later tab mappings count
            // this tab.
            TabInsertItem((CTabCtrl*)((nint)self + 116), 1u, 0, title, 0, 0);
            *(int*)((nint)self + 316) = 0;
            *(bool*)((nint)self + 324) = false;
            // Hides the previous page, makes the video page current, selects its tab and shows it,
            // so showing the tab also switches to it.
            WndShowWindow(*(int*)((*(int*)((nint)self + 292) * 4) + (nint)self + 212), 0u);
            *(int*)((nint)self + 292) = *(int*)((nint)self + 316);
            SendMessageA(*(int*)((nint)self + 148), 4876u, (uint)DlgGetVisibleTabIndex(self), 0);
            WndShowWindow(*(int*)((*(int*)((nint)self + 292) * 4) + (nint)self + 212), 5u);
        }
    }

    internal static unsafe void DlgHideVideoSetupTab(CActiveAlertDlg* self)
    {
        // Does nothing when the video page is already hidden.
        int pageIndex = *(int*)((nint)self + 316);
        if (pageIndex >= 0)
        {
            int currentIndex = *(int*)((nint)self + 292);
            if (currentIndex == pageIndex)
            {
                // If the video page is the current page, it is hidden and the page index stored at
                // offset 300 becomes current before the tab is removed. This way the dialog is not
                // left on a removed page.
                WndShowWindow(*(int*)((currentIndex * 4) + (nint)self + 212), 0u);
                *(int*)((nint)self + 292) = *(int*)((nint)self + 300);
                SendMessageA(*(int*)((nint)self + 148), 4876u, (uint)DlgGetVisibleTabIndex(self), 0);
                WndShowWindow(*(int*)((*(int*)((nint)self + 292) * 4) + (nint)self + 212), 5u);
            }

            // 4872 is TCM_DELETEITEM, and the tab at the video page index is removed. The index
            // then becomes -1 and the hidden flag at 324 is set, so DlgGetVisibleTabIndex and the
            // insert helpers subtract for it.
            SendMessageA(*(int*)((nint)self + 148), 4872u, (uint)*(int*)((nint)self + 316), 0);
            *(int*)((nint)self + 316) = -1;
            *(bool*)((nint)self + 324) = true;
        }
    }

    /// <summary>
    /// The hidden flag at 326 is cleared whether or not a tab was inserted; an occupied slot means
    /// the tab is already present.
    /// </summary>
    internal static unsafe void DlgShowExtraTab(CActiveAlertDlg* self)
    {
        // Offset 320 holds the extra page's slot. An empty slot at 212 + 4 × slot means its tab is
        // not in the control.
        int pageIndex = *(int*)((nint)self + 320);
        if (*(int*)((pageIndex * 4) + (nint)self + 212) == 0)
        {
            // The tab position drops by one when the video tab is hidden, because that tab would
            // sit in front of it. Slot 2 with video hidden is inserted at tab 1.
            int tabIndex = pageIndex;
            if (*(bool*)((nint)self + 324) != false)
            {
                --tabIndex;
            }

            sbyte* title = ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_EXTRA, AE_Bool.AE_FALSE);
            // After the tab is inserted, the slot is filled from the page pointer kept at offset
            // 332, which marks the tab as present.
            TabInsertItem((CTabCtrl*)((nint)self + 116), 1u, tabIndex, title, 0, 0);
            *(int*)((*(int*)((nint)self + 320) * 4) + (nint)self + 212) = *(int*)((nint)self + 332);
        }

        *(bool*)((nint)self + 326) = false;
    }

    /// <summary>
    /// Mirrors DlgShowExtraTab and sets the hidden flag at 326 at the end whether or not a tab was
    /// removed.
    /// </summary>
    internal static unsafe void DlgHideExtraTab(CActiveAlertDlg* self)
    {
        int pageIndex = *(int*)((nint)self + 320);
        if (*(int*)((pageIndex * 4) + (nint)self + 212) != 0)
        {
            int currentIndex = *(int*)((nint)self + 292);
            if (currentIndex == pageIndex)
            {
                // If the extra page is current, the dialog falls back to page 0 and shows it
                // before the tab is removed.
                WndShowWindow(*(int*)((currentIndex * 4) + (nint)self + 212), 0u);
                *(int*)((nint)self + 292) = 0;
                SendMessageA(*(int*)((nint)self + 148), 4876u, (uint)DlgGetVisibleTabIndex(self), 0);
                WndShowWindow(*(int*)((*(int*)((nint)self + 292) * 4) + (nint)self + 212), 5u);
            }

            // Computes the tab position the same way as on insert. TCM_DELETEITEM then removes it
            // and the slot is cleared, while the page pointer at 332 stays available for a later
            // show.
            int tabIndex = *(int*)((nint)self + 320);
            if (*(bool*)((nint)self + 324) != false)
            {
                --tabIndex;
            }

            SendMessageA(*(int*)((nint)self + 148), 4872u, (uint)tabIndex, 0);
            *(int*)((*(int*)((nint)self + 320) * 4) + (nint)self + 212) = 0;
        }

        *(bool*)((nint)self + 326) = true;
    }

    internal static unsafe void DlgShowCalibrationTab(CActiveAlertDlg* self)
    {
        // The calibration page uses the slot at 344 and the stored page pointer at 328. Its tab
        // position drops by one for each of the video and extra tabs that is hidden, so slot 3
        // with both hidden is inserted at tab 1.
        int pageIndex = *(int*)((nint)self + 344);
        if (*(int*)((pageIndex * 4) + (nint)self + 212) == 0)
        {
            int tabIndex = pageIndex;
            if (*(bool*)((nint)self + 324) != false)
            {
                --tabIndex;
            }

            if (*(bool*)((nint)self + 326) != false)
            {
                --tabIndex;
            }

            sbyte* title = ae_get_gui_message(AE_GuiMessage.AE_GUI_MSG_TAB_MULTIVIEW_CALIBRATION, AE_Bool.AE_FALSE);
            TabInsertItem((CTabCtrl*)((nint)self + 116), 1u, tabIndex, title, 0, 0);
            *(int*)((*(int*)((nint)self + 344) * 4) + (nint)self + 212) = *(int*)((nint)self + 328);
        }

        *(bool*)((nint)self + 325) = false;
    }

    /// <summary>
    /// Mirrors DlgHideExtraTab for the calibration page, falling back to page 0 and setting the
    /// hidden flag at 325 at the end.
    /// </summary>
    internal static unsafe void DlgHideCalibrationTab(CActiveAlertDlg* self)
    {
        int pageIndex = *(int*)((nint)self + 344);
        if (*(int*)((pageIndex * 4) + (nint)self + 212) != 0)
        {
            int currentIndex = *(int*)((nint)self + 292);
            if (currentIndex == pageIndex)
            {
                WndShowWindow(*(int*)((currentIndex * 4) + (nint)self + 212), 0u);
                *(int*)((nint)self + 292) = 0;
                SendMessageA(*(int*)((nint)self + 148), 4876u, (uint)DlgGetVisibleTabIndex(self), 0);
                WndShowWindow(*(int*)((*(int*)((nint)self + 292) * 4) + (nint)self + 212), 5u);
            }

            // Uses the same position calculation as DlgShowCalibrationTab, so the removed tab is
            // the one that was inserted.
            int tabIndex = *(int*)((nint)self + 344);
            if (*(bool*)((nint)self + 324) != false)
            {
                --tabIndex;
            }

            if (*(bool*)((nint)self + 326) != false)
            {
                --tabIndex;
            }

            SendMessageA(*(int*)((nint)self + 148), 4872u, (uint)tabIndex, 0);
            *(int*)((*(int*)((nint)self + 344) * 4) + (nint)self + 212) = 0;
        }

        *(bool*)((nint)self + 325) = true;
    }

    internal static unsafe void DlgEngineCommandF(CActiveAlertDlg* self)
    {
        uint engine = *(uint*)((nint)self + 208);
        if (engine != 0u)
        {
            // Stops alerting without the tab refresh that DlgEngineCommandD adds.
            AppStopAlerting(engine);
        }
    }

    internal static unsafe int DlgOnCreate(CActiveAlertDlg* self, tagCREATESTRUCTA* lpCreateStruct)
    {
        // Runs default processing first; -1 from it aborts window creation, as WM_CREATE expects.
        if (WndDefault((CWnd*)self) == -1)
        {
            return -1;
        }

        // Creates the status bar embedded at 424 as a child of the dialog, returning 1 on success
        // and 0 if creation failed.
        return (!StatusBarExCreate((CStatusBarEx*)((nint)self + 424), (CWnd*)self) ? 0 : 1);
    }

    internal static unsafe void DlgNotifyPages(CActiveAlertDlg* self)
    {
        // Walks all ten page slots, offsets 212 through 248, and asks each existing page to update
        // its controls' UI state with the dialog as the command target. The 0 argument leaves
        // controls without a handler enabled.
        uint remaining = 10u;
        int* slot = (int*)((nint)self + 212);
        do
        {
            uint page = (uint)*slot;
            if (page != 0u)
            {
                WndUpdateDialogControls(page, (CCmdTarget*)self, 0);
            }

            slot++;
            --remaining;
        }
        while (remaining > 0u);
    }

    internal static unsafe void DlgOnSysCommand(CActiveAlertDlg* self, uint nID, int lParam)
    {
        // Hands the system command to default processing. nID and lParam are not read, because
        // Default works from the current message.
        WndDefault((CWnd*)self);
    }

    internal static unsafe void DlgOnTabSelChanging(CActiveAlertDlg* self, tagNMHDR* pNMHDR, int* pResult)
    {
        // Runs while the tab selection is about to change; a nonzero *pResult vetoes the switch,
        // as TCN_SELCHANGING defines.
        int videoIndex = *(int*)((nint)self + 316);
        int blockVideo = 0;
        if (*(int*)((nint)self + 292) == videoIndex)
        {
            CVideoSetupDlg* videoPage = (CVideoSetupDlg*)*(int*)((videoIndex * 4) + (nint)self + 212);
            // The video page vetoes only when it is current, its slot holds a page object, and
            // VideoSetupCanLeave returns false.
            if (videoPage != null && !VideoSetupCanLeave(videoPage))
            {
                blockVideo = 1;
            }
        }

        *pResult = *pResult | blockVideo;

        // The calibration check runs whatever the video result was. MultiviewCalibrationStoreData
        // is called with true, a false result vetoes, and OR-ing keeps any earlier veto in place.
        int calibrationIndex = *(int*)((nint)self + 344);
        int blockCalibration = 0;
        if (*(int*)((nint)self + 292) == calibrationIndex)
        {
            CDlgMultiviewCalibration* calibrationPage = (CDlgMultiviewCalibration*)*(int*)((calibrationIndex * 4) + (nint)self + 212);
            if (calibrationPage != null && !MultiviewCalibrationStoreData(calibrationPage, true))
            {
                blockCalibration = 1;
            }
        }

        *pResult = *pResult | blockCalibration;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DlgCanLeaveCalibration(CActiveAlertDlg* self)
    {
        // Same test as in DlgOnTabSelChanging for the calibration page alone. It returns true when
        // another page is current or the slot is empty.
        int pageIndex = *(int*)((nint)self + 344);
        if (*(int*)((nint)self + 292) == pageIndex)
        {
            CDlgMultiviewCalibration* page = (CDlgMultiviewCalibration*)*(int*)((pageIndex * 4) + (nint)self + 212);
            if (page != null)
            {
                return MultiviewCalibrationStoreData(page, true);
            }
        }

        return true;
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool DlgCanLeaveVideoSetup(CActiveAlertDlg* self)
    {
        // Same test for the video setup page, giving the same answer as DlgCanLeavePage with type
        // 1.
        int pageIndex = *(int*)((nint)self + 316);
        if (*(int*)((nint)self + 292) == pageIndex)
        {
            CVideoSetupDlg* page = (CVideoSetupDlg*)*(int*)((pageIndex * 4) + (nint)self + 212);
            if (page != null)
            {
                return VideoSetupCanLeave(page);
            }
        }

        return true;
    }

    internal static unsafe void DlgOnInitMenuPopup(CActiveAlertDlg* self, CMenu* pPopupMenu, uint nIndex, int bSysMenu)
    {
        // Ignores its arguments and lets default processing handle the popup.
        WndDefault((CWnd*)self);
    }

    internal static unsafe void DlgNoOpC(CActiveAlertDlg* self)
    {
    }

    internal static unsafe void DlgEngineCommandG(CActiveAlertDlg* self)
    {
        // Passes the engine value at 208 straight to bew, including zero.
        bew(*(int*)((nint)self + 208));
    }

    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool StringCompareNonZero(CString* str1, sbyte* psz2)
    {
        // True when the strings differ, because StringCompare returns 0 only for equal text.
        return StringCompare(str1, psz2) != 0;
    }

    /// <summary>
    /// List layout: the head sentinel node from ListBuyHeadNode at offset 4 and the element count
    /// at offset 8, zero for a new list.
    /// </summary>
    internal static unsafe std.StringList* ListConstruct(std.StringList* self)
    {
        *(int*)((nint)self + 4) = ListBuyHeadNode(self);
        *(int*)((nint)self + 8) = 0;
        return self;
    }

    internal static unsafe void ListDestroy(std.StringList* self)
    {
        // Clears every element, then frees the head node and zeroes its pointer so the list no
        // longer refers to freed memory.
        ListClear(self);
        delete((void*)*(int*)((nint)self + 4));
        *(int*)((nint)self + 4) = 0;
    }

    internal static unsafe uint ListSize(std.StringList* self)
    {
        // The count at offset 8 is kept by the list, so reading it takes constant time.
        return *(uint*)((nint)self + 8);
    }

    /// <summary>
    /// The end iterator points at the head sentinel node and records the owning list in its first
    /// field.
    /// </summary>
    internal static unsafe std.StringList.iterator* ListEnd(std.StringList* self, std.StringList.iterator* iterator)
    {
        *(int*)((nint)iterator + 4) = *(int*)((nint)self + 4);
        *(int*)iterator = (int)self;
        return iterator;
    }

    /// <summary>
    /// Runs the same clear, free and zero sequence as ListDestroy.
    /// </summary>
    internal static unsafe void ListTidy(std.StringList* self)
    {
        ListClear(self);
        delete((void*)*(int*)((nint)self + 4));
        *(int*)((nint)self + 4) = 0;
    }

    /// <summary>
    /// The allocator holds no state, so this constructor and the two allocator constructors below
    /// leave the object untouched.
    /// </summary>
    internal static unsafe std.ListVal* ListValConstruct(std.ListVal* self, std.ListAllocator* _Al)
    {
        return self;
    }

    internal static unsafe std.ListAllocator* AllocatorConstruct(std.ListAllocator* self)
    {
        return self;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe std.ListAllocator* AllocatorConstruct(std.ListAllocator* self, std.ListAllocator* other)
    {
        return self;
    }

    internal static unsafe std.ListNodeBase._Node** NodeNextRef(std.ListNodeBase._Node* _Pnode)
    {
        // Node layout: next pointer at offset 0, previous pointer at 4, CString value at 8.
        return (std.ListNodeBase._Node**)_Pnode;
    }

    internal static unsafe std.ListNodeBase._Node** NodePrevRef(std.ListNodeBase._Node* _Pnode)
    {
        // The previous-node link is the second 4-byte field.
        return (std.ListNodeBase._Node**)((nint)_Pnode + 4);
    }

    internal static unsafe std.ListNod* ListNodConstruct(std.ListNod* self, std.ListAllocator* _Al)
    {
        return self;
    }

    internal static unsafe void NodeAllocatorDeallocate(std.ListNodeAllocator* self, std.ListNodeBase._Node* _Ptr, uint count)
    {
        // Frees only the node memory and ignores count. The CString inside must already be
        // destroyed, which NodeAllocatorDestroy does.
        delete((void*)_Ptr);
    }

    internal static unsafe void NodeAllocatorDestroy(std.ListNodeAllocator* self, std.ListNodeBase._Node* _Ptr)
    {
        // Destroys only the CString at offset 8 and leaves the node allocated, so
        // NodeAllocatorDeallocate must follow.
        StringDestruct((CString*)((nint)_Ptr + 8));
    }

    internal static unsafe void NodePtrAllocatorConstruct(std.ListNodePtrAllocator* self, std.ListNodeBase._Node** _Ptr, std.ListNodeBase._Node** _Val)
    {
        // Copies one pointer into uninitialised storage; a null destination is skipped.
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void NodePtrAllocatorDestroy(std.ListNodePtrAllocator* self, std.ListNodeBase._Node** _Ptr)
    {
    }

    /// <summary>
    /// Stores the node at offset 4. A null list calls the invalid-parameter handler, and if that
    /// returns, the list field is still written, as null.
    /// </summary>
    internal static unsafe std.StringList.iterator* IteratorConstruct(std.StringList.iterator* self, std.ListNodeBase._Node* _Pnode, std.StringList* _Plist)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = (int)_Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        *(int*)self = (int)_Plist;
        return self;
    }

    internal static unsafe std.ListNodeBase._Node* ConstIteratorNode(std.StringList.const_iterator* self)
    {
        return (std.ListNodeBase._Node*)*(int*)((nint)self + 4);
    }

    internal static unsafe CString* NodeValueRef(std.ListNodeBase._Node* _Pnode)
    {
        // The value follows the two 4-byte links, at offset 8.
        return (CString*)((nint)_Pnode + 8);
    }

    internal static unsafe uint ListMaxSize(std.StringList* self)
    {
        // Fixed element limit of 2^30 − 1; AllocatorMaxSize returns the same value.
        return 1073741823u;
    }

    internal static unsafe std.ListNodeBase* ListNodeBaseConstruct(std.ListNodeBase* self, std.ListAllocator* _Al)
    {
        return self;
    }

    internal static unsafe void AllocatorConstructValue(std.ListAllocator* self, CString* _Ptr, CString* _Val)
    {
        // Copy-constructs a CString into raw storage; a null destination constructs nothing. On a
        // throw the finally block calls placement delete, which does nothing, so the exception
        // passes on and the storage stays with the caller.
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                StringConstruct(_Ptr, _Val);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, _Ptr);
            }
        }
    }

    internal static unsafe std.StringList.const_iterator* ConstIteratorConstruct(std.StringList.const_iterator* self, std.ListNodeBase._Node* _Pnode, std.StringList* _Plist)
    {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = (int)_Pnode;
        if (_Plist == null)
        {
            _invalid_parameter_noinfo();
        }

        *(int*)self = (int)_Plist;
        return self;
    }

    /// <summary>
    /// Zeroes the first field so the container starts with no tracked iterators.
    /// </summary>
    internal static unsafe std.ContainerBase* ContainerBaseConstruct(std.ContainerBase* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe uint AllocatorMaxSize(std.ListAllocator* self)
    {
        return 1073741823u;
    }

    internal static unsafe std.ListNodePtrAllocator* NodePtrAllocatorCopy(std.ListNodePtrAllocator* self, std.ListAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Destroys the node's value in place without freeing the node.
    /// </summary>
    internal static unsafe void DestroyNodeValue(std.ListNodeBase._Node* _Ptr)
    {
        StringDestruct((CString*)((nint)_Ptr + 8));
    }

    internal static unsafe void ConstructNodePtr(std.ListNodeBase._Node** _Ptr, std.ListNodeBase._Node** _Val)
    {
        if (_Ptr != null)
        {
            *(int*)_Ptr = *(int*)_Val;
        }
    }

    internal static unsafe void DestroyNodePtr(std.ListNodeBase._Node** _Ptr)
    {
    }

    internal static unsafe std.ListNodeAllocator* NodeAllocatorCopy(std.ListNodeAllocator* self, std.ListAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Same guarded copy construction as AllocatorConstructValue, without an allocator argument.
    /// </summary>
    internal static unsafe void ConstructString(CString* _Ptr, CString* _Val)
    {
        bool constructed = false;
        try
        {
            if (_Ptr != null)
            {
                StringConstruct(_Ptr, _Val);
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(_Ptr, _Ptr);
            }
        }
    }

    internal static unsafe void* NodeDeletingDestructor(std.ListNodeBase._Node* self, uint flags)
    {
        // Destroys the node's CString; bit 0 of flags also frees the node.
        StringDestruct((CString*)((nint)self + 8));
        if ((flags & 1u) != 0u)
        {
            delete((void*)self);
        }

        return (void*)self;
    }

    internal static unsafe void NodeDestructor(std.ListNodeBase._Node* self)
    {
        StringDestruct((CString*)((nint)self + 8));
    }

    internal static unsafe int DialogCreateFromId(CDialog* self, uint nIDTemplate, CWnd* pParentWnd)
    {
        // Truncates the resource ID to 16 bits and passes it as a pointer-sized name, the Win32
        // way of naming a template by integer instead of by string.
        return DialogCreate(self, (sbyte*)(ushort)nIDTemplate, pParentWnd);
    }

    internal static unsafe void WndEnable(CWnd* self)
    {
        // Uses the window handle at offset 32; 1 enables the window and WndDisable passes 0 to
        // disable it.
        EnableWindow(*(int*)((nint)self + 32), 1);
    }

    internal static unsafe void WndDisable(CWnd* self)
    {
        EnableWindow(*(int*)((nint)self + 32), 0);
    }

    /// <summary>
    /// Empty override, like AssertValid and Serialize below, so calling it does nothing.
    /// </summary>
    internal static unsafe void ObjectDump(CObject* self, CDumpContext* dc)
    {
    }

    internal static unsafe void ObjectAssertValid(CObject* self)
    {
    }

    internal static unsafe void ObjectSerialize(CObject* self, CArchive* ar)
    {
    }

    internal static unsafe std._Iterator_base* IteratorBaseConstruct(std._Iterator_base* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Placement delete does nothing; it pairs with placement new and runs only when construction
    /// in place throws.
    /// </summary>
    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    internal static unsafe void* @new(uint size, void* _Where)
    {
        // Placement new returns the given storage without allocating, and size is ignored.
        return _Where;
    }

    internal static unsafe sbyte* LogicErrorWhat(std.logic_error* self)
    {
        // The message text is kept as a basic_string at offset 12; RuntimeErrorWhat reads the same
        // offset.
        return BasicStringCStr((std.basic_string*)((nint)self + 12));
    }

    internal static unsafe sbyte* RuntimeErrorWhat(std.runtime_error* self)
    {
        return BasicStringCStr((std.basic_string*)((nint)self + 12));
    }

    internal static unsafe void WndOnInitMenuPopup(CWnd* self, CMenu* pPopupMenu, uint nIndex, int bSysMenu)
    {
        WndDefault(self);
    }

    internal static unsafe int WndRedrawWindow(CWnd* self, tagRECT* lpRectUpdate, CRgn* prgnUpdate, uint flags)
    {
        void* region;
        if (prgnUpdate == null)
        {
            region = null;
        }
        else
        {
            // A CRgn keeps its HRGN at offset 4, the field GdiObjectGetSafeHandle reads. A null
            // region passes a null HRGN to RedrawWindow.
            region = (void*)*(int*)((nint)prgnUpdate + 4);
        }

        return RedrawWindow(*(int*)((nint)self + 32), lpRectUpdate, (HRGN__*)region, flags);
    }

    internal static unsafe void* GdiObjectGetSafeHandle(CGdiObject* self)
    {
        // A null object gives a null handle instead of a read through null.
        if (self == null)
        {
            return null;
        }

        return (void*)*(int*)((nint)self + 4);
    }

    internal static unsafe void WndOnSysCommand(CWnd* self, uint nID, int lParam)
    {
        WndDefault(self);
    }

    internal static unsafe int WndOnCreate(CWnd* self, tagCREATESTRUCTA* lpCreateStruct)
    {
        return WndDefault(self);
    }

    internal static unsafe HICON__* WndGetIcon(CWnd* self, int bBigIcon)
    {
        // 127 is WM_GETICON; bBigIcon in wParam selects which icon size is returned.
        return (HICON__*)SendMessageA(*(int*)((nint)self + 32), 127u, (uint)bBigIcon, 0);
    }

    internal static unsafe int SendMessage(HWND__* hWnd, uint Msg, uint wParam, int lParam)
    {
        return SendMessageA(hWnd, Msg, wParam, lParam);
    }

    internal static unsafe HINSTANCE__* AfxGetInstanceHandle()
    {
        // The instance handle is read from offset 8 of the current module state.
        return (HINSTANCE__*)*(int*)((nint)AfxGetModuleState() + 8);
    }

    internal static unsafe void WndOnSize(CWnd* self, uint nType, int cx, int cy)
    {
        WndDefault(self);
    }

    internal static unsafe void WndOnMenuSelect(CWnd* self, uint nItemID, uint nFlags, HMENU__* hSysMenu)
    {
        WndDefault(self);
    }

    internal static unsafe uint MenuEnableItem(CMenu* self, uint nIDEnableItem, uint nEnable)
    {
        // EnableMenuItem returns the previous state, or -1 if the item does not exist, which the
        // uint cast turns into 0xFFFFFFFF.
        return (uint)EnableMenuItem(*(int*)((nint)self + 4), nIDEnableItem, nEnable);
    }

    internal static unsafe int MenuRemoveItem(CMenu* self, uint nPosition, uint nFlags)
    {
        // The menu handle is kept at offset 4.
        return RemoveMenu(*(int*)((nint)self + 4), nPosition, nFlags);
    }

    internal static unsafe int TabGetCurSel(CTabCtrl* self)
    {
        // 4875 is TCM_GETCURSEL, which returns -1 when no tab is selected.
        return SendMessageA(*(int*)((nint)self + 32), 4875u, 0u, 0);
    }

    internal static unsafe void WndShowScrollBar(CWnd* self, uint nBar, int bShow)
    {
        ShowScrollBar(*(int*)((nint)self + 32), (int)nBar, bShow);
    }

    internal static unsafe HWND__* WndGetSafeHwnd(CWnd* self)
    {
        if (self == null)
        {
            return null;
        }

        return (HWND__*)*(int*)((nint)self + 32);
    }

    internal static unsafe int DcDrawIcon(CDC* self, int x, int y, HICON__* hIcon)
    {
        return DrawIcon(*(int*)((nint)self + 4), x, y, hIcon);
    }

    internal static unsafe void WndGetClientRect(CWnd* self, tagRECT* lpRect)
    {
        GetClientRect(*(int*)((nint)self + 32), lpRect);
    }

    internal static unsafe int WndSendMessage(CWnd* self, uint message, uint wParam, int lParam)
    {
        return SendMessageA(*(int*)((nint)self + 32), message, wParam, lParam);
    }

    internal static unsafe int WndSendMessageEx(CWnd* self, uint message, uint wParam, int lParam)
    {
        // Sends exactly the same call as WndSendMessage.
        return SendMessageA(*(int*)((nint)self + 32), message, wParam, lParam);
    }

    internal static unsafe int WndIsIconic(CWnd* self)
    {
        return IsIconic(*(int*)((nint)self + 32));
    }

    internal static unsafe int WndPostMessage(CWnd* self, uint message, uint wParam, int lParam)
    {
        return PostMessageA(*(int*)((nint)self + 32), message, wParam, lParam);
    }

    internal static unsafe int TabSetCurSel(CTabCtrl* self, int nItem)
    {
        // Sends the selection message used by the tab-switching code above.
        return SendMessageA(*(int*)((nint)self + 32), 4876u, (uint)nItem, 0);
    }

    internal static unsafe int TabGetItemCount(CTabCtrl* self)
    {
        // 4868 is TCM_GETITEMCOUNT.
        return SendMessageA(*(int*)((nint)self + 32), 4868u, 0u, 0);
    }

    internal static unsafe int RectHeight(CRect* self)
    {
        // Bottom (offset 12) minus top (offset 4): a rect of left 10, top 20, right 110, bottom 70
        // gives height 50 and width 100.
        return *(int*)((nint)self + 12) - *(int*)((nint)self + 4);
    }

    internal static unsafe int RectWidth(CRect* self)
    {
        return *(int*)((nint)self + 8) - *(int*)self;
    }

    internal static unsafe tagRECT* RectToTagRect(CRect* self)
    {
        // CRect has the same layout as tagRECT, so the pointer is reinterpreted without a copy.
        return (tagRECT*)self;
    }

    internal static unsafe void WndGetWindowRect(CWnd* self, tagRECT* lpRect)
    {
        // GetWindowRect fills lpRect in screen coordinates, unlike WndGetClientRect.
        GetWindowRect(*(int*)((nint)self + 32), lpRect);
    }
}
