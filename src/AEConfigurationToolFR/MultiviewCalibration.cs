/*
 * Runs the multiview calibration page, where two image displays show a chosen pair of camera
 * images and the user adds calibration point pairs by clicking once in each display. The page
 * keeps its state at fixed byte offsets in the dialog: the app at 848, a changed flag at 852, the
 * picking flag at 896, and the CalibrationData, reached through a GCHandle stored at 884. Button
 * 1435 starts picking, OnLButtonDown collects the two clicks and adds the pair, and FillPointList
 * and UpdateButtons refresh the page afterwards. StoreData copies the data into the config and
 * Reload reads it back. Window messages reach these handlers through message maps and class tables
 * that are built on first use and then cached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

using SelvoVan.AEConfigurationControls;

namespace AEConfigurationToolFR
{
    internal unsafe partial class Module1
    {
        /// <summary>
        /// Built on the first construction and then shared by every page, and by both displays of
        /// every page, for the life of the program; zero or null means not built yet.
        /// </summary>
        private static int s_calibrationClassTable;
        private static int s_displayClassTable;
        private static AFX_MSGMAP* s_calibrationMessageMap;
        private static AFX_MSGMAP* s_displayMessageMap;

        /// <summary>
        /// Constructs the page (template 133, its class table, the three registered messages at 872,
        /// 876 and 880, a new CalibrationData at 884, the app at 848, no list item at 900, both
        /// displays) and creates its window.
        /// </summary>
        internal static unsafe CDlgMultiviewCalibration* CreateMultiviewCalibrationDlg(CWnd* parent, CActiveAlertApp* app)
        {
            // The page is raw heap memory, and every field after this is addressed as a byte
            // offset from its start.
            CDlgMultiviewCalibration* dialog = (CDlgMultiviewCalibration*)@new((uint)sizeof(CDlgMultiviewCalibration));
            byte* fields = (byte*)dialog;
            // The base constructor runs first because it writes its own class table at offset 0,
            // and the next steps overwrite that slot with the page's table.
            DialogConstruct((CDialog*)dialog, 133u, parent);
            if (s_calibrationClassTable == 0)
            {
                s_calibrationClassTable = NewClassTable((delegate*<CDlgMultiviewCalibration*, AFX_MSGMAP*>)&MultiviewCalibrationGetMessageMap, (delegate*<CDlgMultiviewCalibration*, CDataExchange*, void>)&MultiviewCalibrationDoDataExchange, (delegate*<CDlgMultiviewCalibration*, int>)&MultiviewCalibrationOnInitDialog, null, (delegate*<CDlgMultiviewCalibration*, uint, uint, int, int*, int>)&MultiviewCalibrationOnWndMsg);
            }
            *(int*)dialog = s_calibrationClassTable;
            *(int*)(fields + 872) = (int)RegisterWindowMessageA(NativeString("AEConfigurationControls.ValueChanged"));
            *(int*)(fields + 876) = (int)RegisterWindowMessageA(NativeString("AEConfigurationControls.ImageSelectionChanged"));
            *(int*)(fields + 880) = (int)RegisterWindowMessageA(NativeString("AEConfigurationControls.GroupSelected"));
            // From here on, other methods read the int at 884 as a GCHandle to reach the
            // CalibrationData.
            CalibrationDataRootAssign(CalibrationDataRootConstruct((CalibrationDataRoot*)(fields + 884)), new CalibrationData());
            *(int*)(fields + 848) = (int)app;
            *(int*)(fields + 900) = -1;
            *(int*)(fields + 904) = -1;
            *(int*)(fields + 908) = -1;
            // The displays are set up before DialogCreateFromId because creating the window sends
            // WM_INITDIALOG. That runs MultiviewCalibrationOnInitDialog, which reads the message
            // id at 876, the control site at 196 and the app at 848.
            CalibrationImageDisplayConstruct((CCalibrationImageDisplay*)(fields + 368));
            CalibrationImageDisplayConstruct((CCalibrationImageDisplay*)(fields + 608));
            // The window is created last. Everything set above, including the app at 848 that the
            // channel count depends on, must be in place before it exists.
            DialogCreateFromId((CDialog*)dialog, 133u, parent);
            return dialog;
        }

        /// <summary>A display: its class table, an empty point list at 232, no image, no highlight,
        /// shown at half the image size.</summary>
        internal static unsafe CCalibrationImageDisplay* CalibrationImageDisplayConstruct(CCalibrationImageDisplay* display)
        {
            // The table is built once and shared by both displays of every page. Only the message
            // map slot is filled, so the display has no data exchange, init or message hook of its
            // own.
            if (s_displayClassTable == 0)
            {
                s_displayClassTable = NewClassTable((delegate*<CCalibrationImageDisplay*, AFX_MSGMAP*>)&CalibrationImageDisplayGetMessageMap, null, null, null, null);
            }
            *(int*)display = s_displayClassTable;
            // The point list is given a fresh list here. CalibrationImageDisplayClear then
            // replaces it with another empty one.
            PointListRootConstruct((PointListRoot*)((byte*)display + 232), new List<Point>());
            *(float*)((byte*)display + 228) = 0.5f;
            // Clear sets the image index, the highlight index and the picked point to -1. It
            // leaves the scale at 228 untouched, so the 0.5 set just above survives.
            CalibrationImageDisplayClear(display);
            return display;
        }

        /// <summary>The data exchange, then the image control's selections reach the page as the
        /// registered message at 876; the camera maps and the images are loaded.</summary>
        internal static unsafe int MultiviewCalibrationOnInitDialog(CDlgMultiviewCalibration* dialog)
        {
            // The base init runs first so that the controls are bound before the control site at
            // 196 is read.
            DialogOnInitDialog((CDialog*)dialog);
            // The window handle and the message id are copied into locals, so the handler sends
            // the values read here rather than reading the dialog memory later.
            int hWnd = *(int*)((byte*)dialog + 32);
            uint message = (uint)*(int*)((byte*)dialog + 876);
            // The slot at 196 holds the WinForms control site, and the control it hosts is taken
            // to be a MultiviewImageControl.
            MultiviewImageControl imageControl = (MultiviewImageControl)ControlSiteGetControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)dialog + 196));
            // SendMessageA is synchronous, so the page handles the selection before the control's
            // event returns.
            imageControl.SelectionChanged += (sender, e) => SendMessageA(hWnd, message, 0u, 0);
            MultiviewCalibrationRefresh(dialog);
            MultiviewCalibrationShowChannels(dialog);
            return 1;
        }

        /// <summary>
        /// Built on the first call and cached. The entries route WM_TIMER, WM_SHOWWINDOW, the point
        /// list notification and the four control commands to the page's handlers.
        /// </summary>
        internal static unsafe AFX_MSGMAP* MultiviewCalibrationGetThisMessageMap()
        {
            if (s_calibrationMessageMap == null)
            {
                s_calibrationMessageMap = BuildMessageMap(
                    Entry(0x113u, 0u, 0u, AfxSig.vw, (delegate*<CDlgMultiviewCalibration*, uint, void>)&MultiviewCalibrationOnTimer),
                    Entry(0x18u, 0u, 0u, AfxSig.vbw, (delegate*<CDlgMultiviewCalibration*, int, uint, void>)&MultiviewCalibrationOnShowWindow),
                    // -101 is LVN_ITEMCHANGED; 1 is CBN_SELCHANGE; 0 is BN_CLICKED.
                    Entry(78u, unchecked((uint)-101), 11001u, AfxSig.notify, (delegate*<CDlgMultiviewCalibration*, tagNMHDR*, int*, void>)&MultiviewCalibrationOnPointListItemChanged),
                    Entry(273u, 1u, 1462u, AfxSig.vv, (delegate*<CDlgMultiviewCalibration*, void>)&MultiviewCalibrationOnCameraMapSelected),
                    Entry(273u, 0u, 1435u, AfxSig.vv, (delegate*<CDlgMultiviewCalibration*, void>)&MultiviewCalibrationStartPointPicking),
                    Entry(273u, 0u, 1436u, AfxSig.vv, (delegate*<CDlgMultiviewCalibration*, void>)&MultiviewCalibrationSaveAndNotify),
                    Entry(273u, 0u, 1437u, AfxSig.vv, (delegate*<CDlgMultiviewCalibration*, void>)&MultiviewCalibrationReload));
            }
            return s_calibrationMessageMap;
        }

        /// <summary>
        /// Cached like the page's map. A display answers only WM_PAINT, WM_SETCURSOR and
        /// WM_LBUTTONDOWN.
        /// </summary>
        internal static unsafe AFX_MSGMAP* CalibrationImageDisplayGetThisMessageMap()
        {
            if (s_displayMessageMap == null)
            {
                s_displayMessageMap = BuildMessageMap(
                    Entry(0x0Fu, 0u, 0u, AfxSig.vv, (delegate*<CCalibrationImageDisplay*, void>)&CalibrationImageDisplayOnPaint),
                    Entry(0x20u, 0u, 0u, AfxSig.vwp, (delegate*<CCalibrationImageDisplay*, uint, CPoint, void>)&CalibrationImageDisplayOnSetCursor),
                    Entry(0x201u, 0u, 0u, AfxSig.vwp, (delegate*<CCalibrationImageDisplay*, uint, CPoint, void>)&CalibrationImageDisplayOnLButtonDown));
            }
            return s_displayMessageMap;
        }

        /// <summary>Button 1435: picking a new point pair starts; both displays wait for a click,
        /// blinking in the new point's colour.</summary>
        internal static unsafe void MultiviewCalibrationStartPointPicking(CDlgMultiviewCalibration* dialog)
        {
            // Setting 896 makes MultiviewCalibrationIsPointPickingActive report true, which turns
            // off the Add, Save and Reset buttons below.
            byte* fields = (byte*)dialog;
            fields[896] = 1;
            // Resetting both picked points to (-1,-1) marks them as unplaced, because
            // CalibrationImageDisplayOnLButtonDown treats a point as placed once its x is 0 or
            // more.
            PointConstruct((CPoint*)CalibrationImageDisplayGetCalibrationPoint((CCalibrationImageDisplay*)(fields + 608)), -1, -1);
            PointConstruct((CPoint*)CalibrationImageDisplayGetCalibrationPoint((CCalibrationImageDisplay*)(fields + 368)), -1, -1);
            GCHandle dataHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(fields + 884)));
            // The colour index is the number of pairs the current image pair already has. For
            // example, with 3 stored pairs the new point gets the colour of index 3, the next free
            // one.
            int color = CalibrationColor.GetColorFromIndex(((CalibrationData)dataHandle.Target).GetCalibrationPointCount(CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 608)), CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 368))));
            *(int*)(fields + 860) = color;
            *(int*)(fields + 864) = color;
            *(int*)(fields + 856) = (int)SetTimer(*(int*)(fields + 32), 0u, 250u, 0);
            // The displays are refreshed before the buttons so that the new colour and the cleared
            // points show while Add, Save and Reset are being disabled.
            MultiviewCalibrationUpdateCalibrationPoints(dialog);
            MultiviewCalibrationUpdateButtons(dialog);
        }

        /// <summary>While picking, a click places the display's point (at 208); once both displays
        /// have one, the pair is added in image coordinates and picking ends.</summary>
        internal static unsafe void CalibrationImageDisplayOnLButtonDown(CCalibrationImageDisplay* display, uint nFlags, CPoint point)
        {
            // A display's parent window is the calibration page, so the parent is read as the
            // page.
            CDlgMultiviewCalibration* dialog = (CDlgMultiviewCalibration*)WndGetParent((CWnd*)display);
            // Clicks outside picking fall through to the base handler unchanged.
            if (CalibrationImageDisplayIsPointPickingActive(display))
            {
                *CalibrationImageDisplayGetCalibrationPoint(display) = new CCalibrationPoint { x = point.x, y = point.y };
                byte* fields = (byte*)dialog;
                CCalibrationPoint* left = CalibrationImageDisplayGetCalibrationPoint((CCalibrationImageDisplay*)(fields + 608));
                CCalibrationPoint* right = CalibrationImageDisplayGetCalibrationPoint((CCalibrationImageDisplay*)(fields + 368));
                // A second click on the same display before the other display is clicked only
                // moves that display's point; the pair is added only once both x values are 0 or
                // more.
                if (left->x >= 0 && right->x >= 0)
                {
                    // Both points are converted by their own display's scale at 228 (0.5 as
                    // constructed) before they are stored, so the data holds image coordinates
                    // rather than display coordinates.
                    CalibrationPointScaleDown(left, *(float*)(fields + 608 + 228));
                    CalibrationPointScaleDown(right, *(float*)(fields + 368 + 228));
                    GCHandle dataHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(fields + 884)));
                    ((CalibrationData)dataHandle.Target).AddCalibrationPointPair(CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 608)), CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 368)), new Point(left->x, left->y), new Point(right->x, right->y));
                    // Setting the changed flag makes MultiviewCalibrationStoreData rewrite the
                    // config. Without it, the new pair would never be saved.
                    fields[852] = 1;
                    // Picking ends before the refresh, so UpdateButtons enables Add, Save and
                    // Reset again.
                    fields[896] = 0;
                    MultiviewCalibrationFillPointList(dialog);
                    MultiviewCalibrationUpdateCalibrationPoints(dialog);
                    MultiviewCalibrationUpdateButtons(dialog);
                }
            }
            // The base handler runs for every click, whether picking is active or not.
            WndOnLButtonDown((CWnd*)display, nFlags, point);
        }

        /// <summary>Draws the display: its image's points, the highlighted one in the highlight colour.</summary>
        internal static unsafe void CalibrationImageDisplayOnPaint(CCalibrationImageDisplay* display)
        {
            // The display is rendered as its window text, not drawn.
            byte* fields = (byte*)display;
            List<Point> points = PointListRootGet((PointListRoot*)(fields + 232));
            List<string> shown = new List<string>();
            // A null list is treated as empty.
            for (int i = 0; points != null && i < points.Count; i++)
            {
                string text = "(" + points[i].X + "," + points[i].Y + ")";
                // The point whose index equals the highlight at 220 is bracketed together with the
                // colour at 224 as six hex digits. For example, with points (5,6) and (7,8),
                // highlight 1 and colour 0xff0000, the text is "(5,6) [(7,8) #ff0000]". A
                // highlight of -1 matches no point.
                shown.Add(i == *(int*)(fields + 220) ? "[" + text + " #" + ((uint)*(int*)(fields + 224)).ToString("x6") + "]" : text);
            }
            // A display with no image, index below 0, shows "no image" whatever points it holds.
            string picture = CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)display) < 0 ? "no image" : "image " + CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)display) + ": " + string.Join(" ", shown);
            SetWindowTextA(*(int*)(fields + 32), NativeString(picture));
        }

        /// <summary>The displays get their images (608 left, 368 right); picking and the point
        /// selection end, and the points and buttons are updated.</summary>
        internal static unsafe void MultiviewCalibrationSetImagePair(CDlgMultiviewCalibration* dialog, int left, int right)
        {
            // The image indexes are written straight into each display's field at 216. Passing -1
            // for both, as Reload and SetCameraMap do, leaves the page with no chosen pair.
            byte* fields = (byte*)dialog;
            *(int*)(fields + 608 + 216) = left;
            *(int*)(fields + 368 + 216) = right;
            *(int*)(fields + 900) = -1;
            // Changing images ends any picking under way and clears the flag at 897, so a
            // half-picked pair is not carried over to the new images.
            fields[896] = 0;
            fields[897] = 0;
            // The highlights are cleared because a highlighted index refers to a point of the old
            // image pair.
            CalibrationImageDisplaySetHighlightIndex((CCalibrationImageDisplay*)(fields + 608), -1);
            CalibrationImageDisplaySetHighlightIndex((CCalibrationImageDisplay*)(fields + 368), -1);
            // The displays are refreshed before the buttons. With no chosen pair, the Add button
            // stays off.
            MultiviewCalibrationUpdateCalibrationPoints(dialog);
            MultiviewCalibrationUpdateButtons(dialog);
        }

        /// <summary>
        /// Both display types keep the image index at offset 216, and -1 means the display has no
        /// image.
        /// </summary>
        internal static unsafe int CalibrationDisplayGetImageIndex(CCalibrationDisplayBase* display)
        {
            return *(int*)((byte*)display + 216);
        }

        /// <summary>Refills the point list 11001 with the current pair's point pairs.</summary>
        internal static unsafe void MultiviewCalibrationFillPointList(CDlgMultiviewCalibration* dialog)
        {
            // The list control object starts at 284 and its window handle sits 32 bytes in, at
            // 316.
            byte* fields = (byte*)dialog;
            // 4105 is LVM_DELETEALLITEMS.
            SendMessageA(*(int*)(fields + 316), 4105u, 0u, 0);
            int left = CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 608));
            int right = CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 368));
            GCHandle dataHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(fields + 884)));
            CalibrationData data = (CalibrationData)dataHandle.Target;
            // Each call returns one image's points within the pair (left, right), and the rows
            // pair the two lists by position.
            List<Point> leftPoints = data.GetCalibrationPoints(left, left, right);
            List<Point> rightPoints = data.GetCalibrationPoints(right, left, right);
            for (int i = 0; i < leftPoints.Count; i++)
            {
                // Rows are numbered from 1, for example "1: (10,20) - (30,40)".
                string row = (i + 1) + ": (" + leftPoints[i].X + "," + leftPoints[i].Y + ") - (" + rightPoints[i].X + "," + rightPoints[i].Y + ")";
                ListCtrlInsertItem((CListCtrl*)(fields + 284), i, NativeString(row));
            }
        }

        /// <summary>Adding a point needs a chosen pair and no picking under way; Save and Reset wait
        /// for picking to end.</summary>
        internal static unsafe void MultiviewCalibrationUpdateButtons(CDlgMultiviewCalibration* dialog)
        {
            // Add, Save and Reset are enabled only when both displays have an image and no picking
            // is under way. For example, with images (0,1) and no picking, all three are enabled;
            // while picking, all three are disabled.
            byte* fields = (byte*)dialog;
            bool picking = MultiviewCalibrationIsPointPickingActive(dialog);
            // A pair exists only when both image indexes are 0 or more.
            bool pair = CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 608)) >= 0 && CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 368)) >= 0;
            WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1435), pair && !picking ? 1 : 0);
            WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1436), picking ? 0 : 1);
            WndEnableWindow(WndGetDlgItem((CWnd*)dialog, 1437), picking ? 0 : 1);
        }

        /// <summary>Fills the camera map list 1462: one map per camera count from 2 to the config's
        /// valid channels, the item data being the count; the largest is selected.</summary>
        internal static unsafe void MultiviewCalibrationFillCameraMaps(CDlgMultiviewCalibration* dialog)
        {
            // The slot at 232 holds the camera map list's window handle.
            int list = *(int*)((byte*)dialog + 232);
            int channels = ae_config_get_num_valid_channels(((CActiveAlertApp*)*(int*)((byte*)dialog + 848))->m_config);
            // 388 resets the content, 384 adds a string, 410 sets an item's data, 390 selects.
            SendMessageA(list, 388u, 0u, 0);
            // For example, with 4 valid channels the items are "2 cameras", "3 cameras" and "4
            // cameras", holding the data 2, 3 and 4.
            for (int count = 2; count <= channels; count++)
            {
                int item = SendMessageA(list, 384u, 0u, (int)NativeString(count + " cameras"));
                SendMessageA(list, 410u, (uint)item, count);
            }
            // Index channels - 2 is the last item added. With 4 channels that is index 2, "4
            // cameras".
            SendMessageA(list, 390u, (uint)(channels - 2), 0);
        }

        /// <summary>The image control shows the config's valid channels.</summary>
        internal static unsafe void MultiviewCalibrationShowChannels(CDlgMultiviewCalibration* dialog)
        {
            // The map is built for the config's count of valid channels, the same count that
            // bounds the largest item in the camera map list.
            int channels = ae_config_get_num_valid_channels(((CActiveAlertApp*)*(int*)((byte*)dialog + 848))->m_config);
            ((MultiviewImageControl)ControlSiteGetControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)dialog + 196))).CameraMap = CameraMap.GetCameraMap(channels);
        }

        /// <summary>Reloads CalibrationData from the config, ends picking and the point selection,
        /// and resets the page (also the Reset button: unsaved pairs are dropped).</summary>
        internal static new unsafe void MultiviewCalibrationReload(CDlgMultiviewCalibration* dialog)
        {
            // The config reached through the app at 848 is the only source, so any pairs that were
            // not stored are lost.
            _ae_config* config = ((CActiveAlertApp*)*(int*)((byte*)dialog + 848))->m_config;
            CalibrationData data = new CalibrationData();
            AE_CalibrationPoint* point = (AE_CalibrationPoint*)@new((uint)sizeof(AE_CalibrationPoint));
            // The loop reuses one AE_CalibrationPoint buffer for every entry read.
            for (int i = 0; i < ae_config_get_num_calibration_points(config); i++)
            {
                ae_config_get_calibration_point(config, i, point);
                data.AddCalibrationPointPair(point->left, point->right, new Point(point->leftX, point->leftY), new Point(point->rightX, point->rightY));
            }
            // The new data replaces the old one through the root at 884, so every later read of
            // that GCHandle sees the reloaded pairs.
            CalibrationDataRootAssign((CalibrationDataRoot*)((byte*)dialog + 884), data);
            // Clearing the image pair ends picking and drops the point selection before the reset.
            MultiviewCalibrationSetImagePair(dialog, -1, -1);
            MultiviewCalibrationReset(dialog);
        }

        /// <summary>
        /// Stores the edited CalibrationData into the config (which marks it changed). Refused, with
        /// a message box when prompting, while picking is unfinished or the chosen pair has a point
        /// count out of range.
        /// </summary>
        internal static new unsafe bool MultiviewCalibrationStoreData(CDlgMultiviewCalibration* dialog, bool prompt)
        {
            // The checks run in order: unfinished picking is reported before an out-of-range point
            // count. The count is checked only when both displays have an image.
            byte* fields = (byte*)dialog;
            AE_GuiMessage refusal;
            if (MultiviewCalibrationIsPointPickingActive(dialog))
            {
                refusal = AE_GuiMessage.AE_GUI_MSG_CALIBRATION_PICKING;
            }
            else if (CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 608)) >= 0 && CalibrationDisplayGetImageIndex((CCalibrationDisplayBase*)(fields + 368)) >= 0 && MultiviewCalibrationIsPointCountOutOfRange(dialog))
            {
                refusal = AE_GuiMessage.AE_GUI_MSG_CALIBRATION_POINT_COUNT;
            }
            else
            {
                // Without the changed flag, the config is left as it is and the call still
                // succeeds.
                if (fields[852] != 0)
                {
                    _ae_config* config = ((CActiveAlertApp*)*(int*)(fields + 848))->m_config;
                    GCHandle dataHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)(fields + 884)));
                    CalibrationData data = (CalibrationData)dataHandle.Target;
                    AE_CalibrationPoint* point = (AE_CalibrationPoint*)@new((uint)sizeof(AE_CalibrationPoint));
                    // The config's points are cleared and every image pair is written back, so the
                    // config ends up holding exactly what CalibrationData holds.
                    ae_config_clear_calibration_points(config);
                    foreach ((int left, int right) in data.ImagePairs)
                    {
                        List<Point> leftPoints = data.GetCalibrationPoints(left, left, right);
                        List<Point> rightPoints = data.GetCalibrationPoints(right, left, right);
                        // Entry i of the left list is paired with entry i of the right list, as in
                        // the point list.
                        for (int i = 0; i < leftPoints.Count; i++)
                        {
                            *point = new AE_CalibrationPoint { left = left, right = right, leftX = leftPoints[i].X, leftY = leftPoints[i].Y, rightX = rightPoints[i].X, rightY = rightPoints[i].Y };
                            ae_config_add_calibration_point(config, point);
                        }
                    }
                    // The flag is cleared only after the write, so a later store with no new pairs
                    // writes nothing.
                    fields[852] = 0;
                }
                return true;
            }
            // When prompt is false, a refusal returns false without showing a message box.
            if (prompt)
            {
                AfxMessageBox(ae_get_gui_message(refusal, AE_Bool.AE_FALSE), 0u, 0u);
            }
            return false;
        }

        /// <summary>The image control shows the chosen camera map; its selection and the displays'
        /// images start again.</summary>
        internal static unsafe void MultiviewCalibrationSetCameraMap(CDlgMultiviewCalibration* dialog, CameraMap cameraMap)
        {
            ((MultiviewImageControl)ControlSiteGetControl((Microsoft.VisualC.MFC.CWinFormsControlSite*)*(int*)((byte*)dialog + 196))).CameraMap = cameraMap;
            // The old image pair may not exist in the new map, so the images are reset before the
            // point list is refilled for the now empty pair.
            MultiviewCalibrationSetImagePair(dialog, -1, -1);
            MultiviewCalibrationFillPointList(dialog);
        }

        // The registered messages at 872 and 880 have no sender in the program.
        internal static unsafe void MultiviewCalibrationOnValueChanged(CDlgMultiviewCalibration* dialog, int value)
        {
        }

        /// <summary>
        /// Takes the group id and changes nothing on the page.
        /// </summary>
        internal static unsafe void MultiviewCalibrationSelectGroup(CDlgMultiviewCalibration* dialog, int iGroupId)
        {
        }

        /// <summary>
        /// Stores the point index to bracket at 220; -1 highlights nothing.
        /// </summary>
        internal static unsafe void CalibrationImageDisplaySetHighlightIndex(CCalibrationImageDisplay* display, int index)
        {
            *(int*)((byte*)display + 220) = index;
            // The invalidation makes WM_PAINT rewrite the display's text with the new highlight.
            WndInvalidate((CWnd*)display, 1);
        }

        /// <summary>
        /// Sets the colour shown beside the highlighted point and repaints so that it appears.
        /// </summary>
        internal static unsafe void CalibrationImageDisplayChangeHighlightColor(CCalibrationImageDisplay* display, uint color)
        {
            CalibrationImageDisplaySetHighlightColor(display, color);
            WndInvalidate((CWnd*)display, 1);
        }

        /// <summary>Clears the display's image index, points, highlight and picked point.</summary>
        internal static unsafe void CalibrationImageDisplayClear(CCalibrationImageDisplay* display)
        {
            *(int*)((byte*)display + 216) = -1;
            *(int*)((byte*)display + 220) = -1;
            // (-1,-1) marks the picked point as unplaced.
            PointConstruct((CPoint*)CalibrationImageDisplayGetCalibrationPoint(display), -1, -1);
            // The display gets a new empty list instead of having its old one emptied.
            PointListRootAssign((PointListRoot*)((byte*)display + 232), new List<Point>());
            WndInvalidate((CWnd*)display, 1);
        }
    }
}

/// <summary>The app and the main dialog reach the calibration page through these.</summary>
internal unsafe partial class Module1
{
    /// <summary>
    /// The global Module1 is the base of the namespaced one, and these wrappers forward to the
    /// namespaced methods that hide them. The U1 marshalling passes each bool as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool MultiviewCalibrationStoreData(CDlgMultiviewCalibration* dialog, [MarshalAs(UnmanagedType.U1)] bool prompt) => AEConfigurationToolFR.Module1.MultiviewCalibrationStoreData(dialog, prompt);

    /// <summary>
    /// Forwards to the namespaced reload, which replaces the page's data with the config's.
    /// </summary>
    internal static void MultiviewCalibrationReload(CDlgMultiviewCalibration* dialog) => AEConfigurationToolFR.Module1.MultiviewCalibrationReload(dialog);
}
