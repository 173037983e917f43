using System;
using SelvoVan.AEConfigurationControls;

internal static class Resources
{
	internal static readonly DialogTemplate[] Dialogs = new DialogTemplate[0];
	internal static readonly MenuTemplate[] Menus = new MenuTemplate[0];
	internal static readonly int[] Icons = new int[0];
}

internal unsafe partial class Module1
{
	internal static CActiveAlertApp* bef(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static AFX_MSGMAP* bee() => throw new NotImplementedException();
	internal static CRuntimeClass* cfp() => throw new NotImplementedException();
	internal static CRuntimeClass* cci() => throw new NotImplementedException();
	internal static bool bgs(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static bool cen(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static bool bhv(uint b) => throw new NotImplementedException();
	internal static void cap(int b) => throw new NotImplementedException();
	internal static void cap(uint b) => throw new NotImplementedException();
	internal static void bft(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static void bft(int b) => throw new NotImplementedException();
	internal static void caq(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static void caq(int b) => throw new NotImplementedException();
	internal static void bgl(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static void bgn(uint b) => throw new NotImplementedException();
	internal static void bfu(uint b) => throw new NotImplementedException();
	internal static void bfw(uint b) => throw new NotImplementedException();
	internal static void bfh(uint b) => throw new NotImplementedException();
	internal static void bew(int b) => throw new NotImplementedException();
	internal static void bgb(int b, int w, int h) => throw new NotImplementedException();
	internal static void cdp(CActiveAlertApp* b) => throw new NotImplementedException();
	internal static void cdw(CActiveAlertApp* b, AE_RequestType t) => throw new NotImplementedException();
	internal static void cew(uint b, bool l) => throw new NotImplementedException();
	internal static void cef(uint b, bool r) => throw new NotImplementedException();
	internal static void cea(uint b, bool r) => throw new NotImplementedException();
	internal static void ceb(CActiveAlertView* b, int pos, int z) => throw new NotImplementedException();
	internal static AE_Image* cdy(uint b, int idx) => throw new NotImplementedException();
	internal static CActiveAlertDlg* auj(CActiveAlertDlg* b, int parent, int x) => throw new NotImplementedException();
	internal static AFX_MSGMAP* auo() => throw new NotImplementedException();
	internal static void avb(CActiveAlertDlg* b) => throw new NotImplementedException();
	internal static void avc(int b, int w, int h) => throw new NotImplementedException();
	internal static void avd(uint b) => throw new NotImplementedException();
	internal static void awf(uint b, CStatusBarEx.enumPane p, sbyte* m) => throw new NotImplementedException();
	internal static void awh(uint b, CStatusBarEx.enumPane p, sbyte* m) => throw new NotImplementedException();
	internal static void awd(uint b, sbyte* m) => throw new NotImplementedException();
	internal static bool cal(CStatusBarEx* b, CWnd* p) => throw new NotImplementedException();
	internal static void car(CStatusBarEx* b, CStatusBarEx.enumPane p, int s) => throw new NotImplementedException();
	internal static void ced(uint b, int r) => throw new NotImplementedException();
	internal static void cdz(uint b) => throw new NotImplementedException();
	internal static int cdg(uint b, int p) => throw new NotImplementedException();
	internal static bool caj(CVideoSetupDlg* b) => throw new NotImplementedException();
	internal static void cec(uint b) => throw new NotImplementedException();
	internal static void cee(uint b) => throw new NotImplementedException();
	internal static void bqm(uint b) => throw new NotImplementedException();
	internal static bool bqk(uint b, bool p) => throw new NotImplementedException();
	internal static bool bqk(CDlgMultiviewCalibration* b, bool p) => throw new NotImplementedException();
	internal static void bqm(CDlgMultiviewCalibration* b) => throw new NotImplementedException();
	internal static AFX_MSGMAP* bmi() => throw new NotImplementedException();
	internal static AFX_MSGMAP* bpc() => throw new NotImplementedException();
	internal static void bmo(CCalibrationImageDisplay* b, uint c) => throw new NotImplementedException();
	internal static void bmu(CCalibrationImageDisplay* b, int i) => throw new NotImplementedException();
	internal static void bmv(CCalibrationImageDisplay* b) => throw new NotImplementedException();
	internal static void bpe(CDlgMultiviewCalibration* b, int v) => throw new NotImplementedException();
	internal static void bqy(CDlgMultiviewCalibration* b, int v) => throw new NotImplementedException();
	internal static void bph(CDlgMultiviewCalibration* b, int l, int r) => throw new NotImplementedException();
	internal static void bpj(CDlgMultiviewCalibration* b, CameraMap m) => throw new NotImplementedException();
	internal static void bpz(CDlgMultiviewCalibration* b) => throw new NotImplementedException();
	internal static void bqa(CDlgMultiviewCalibration* b) => throw new NotImplementedException();
	internal static void bqh(CDlgMultiviewCalibration* b) => throw new NotImplementedException();
	internal static void bqs(CDlgMultiviewCalibration* b) => throw new NotImplementedException();
	internal static int cgo(CCalibrationDisplayBase* b) => throw new NotImplementedException();
	internal static void cgn(CListCtrl* b, int i, uint s, uint m) => throw new NotImplementedException();
	internal static int bba(CTabCtrl* b, uint mask, int nItem, sbyte* text, int image, int lParam) => throw new NotImplementedException();
	internal static int bgr(int b) => bgr((CActiveAlertApp*)b);
	internal static void Main(string[] args) => throw new NotImplementedException();
}
