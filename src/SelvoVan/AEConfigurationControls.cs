using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoVan.AEConfigurationControls
{
	public class MultiviewImageControl : Control
	{
		public int LeftImageIndex => throw new System.NotImplementedException();
		public int RightImageIndex => throw new System.NotImplementedException();
		public void ResetSelections() => throw new System.NotImplementedException();
	}

	public class CalibrationData
	{
		public List<Point> GetCalibrationPoints(int image, int left, int right) => throw new System.NotImplementedException();
		public int GetCalibrationPointCount(int left, int right) => throw new System.NotImplementedException();
	}

	public class CameraMap
	{
		public static CameraMap GetCameraMap(int id) => throw new System.NotImplementedException();
	}

	public static class CalibrationColor
	{
		public static int GetColorFromIndex(int i) => throw new System.NotImplementedException();
	}
}
