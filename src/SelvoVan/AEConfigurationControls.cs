using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoVan.AEConfigurationControls
{
	/// <summary>
	/// Shows the images of the current camera map as a mosaic. A left click selects the left image
	/// of a calibration pair, a right click the right one; each selection raises SelectionChanged.
	/// </summary>
	public class MultiviewImageControl : Control
	{
		private CameraMap m_cameraMap;

		public MultiviewImageControl()
		{
			Size = new Size(640, 480);
			LeftImageIndex = -1;
			RightImageIndex = -1;
		}

		public event EventHandler SelectionChanged;

		public int LeftImageIndex { get; private set; }

		public int RightImageIndex { get; private set; }

		public CameraMap CameraMap
		{
			get { return m_cameraMap; }
			set
			{
				m_cameraMap = value;
				ResetSelections();
			}
		}

		public void ResetSelections()
		{
			LeftImageIndex = -1;
			RightImageIndex = -1;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int index = m_cameraMap == null ? -1 : m_cameraMap.HitTest(e.Location, ClientSize);
			if (index < 0 || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right))
			{
				return;
			}
			// A pair is two images: a side that takes the other side's image leaves that side empty.
			if (e.Button == MouseButtons.Left)
			{
				LeftImageIndex = index;
				RightImageIndex = RightImageIndex == index ? -1 : RightImageIndex;
			}
			else
			{
				RightImageIndex = index;
				LeftImageIndex = LeftImageIndex == index ? -1 : LeftImageIndex;
			}
			Invalidate();
			SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; m_cameraMap != null && i < m_cameraMap.Count; i++)
			{
				Rectangle region = m_cameraMap.GetRegion(i, ClientSize);
				Color color = i == LeftImageIndex ? Color.Red : i == RightImageIndex ? Color.Blue : Color.Gray;
				using (Pen pen = new Pen(color, 2f))
				{
					e.Graphics.DrawRectangle(pen, region);
				}
				e.Graphics.DrawString((i + 1).ToString(), Font, Brushes.White, region.Location);
			}
		}
	}

	/// <summary>A multiview layout of Count cameras: a grid of equal regions of the mosaic.</summary>
	public class CameraMap
	{
		private CameraMap(int count)
		{
			Count = count;
		}

		public int Count { get; }

		public static CameraMap GetCameraMap(int id)
		{
			return id > 0 ? new CameraMap(id) : null;
		}

		public Rectangle GetRegion(int index, Size size)
		{
			int columns = (int)Math.Ceiling(Math.Sqrt(Count));
			int rows = (Count + columns - 1) / columns;
			int width = size.Width / columns, height = size.Height / rows;
			return new Rectangle(index % columns * width, index / columns * height, width, height);
		}

		/// <summary>The index of the region under the point, or -1.</summary>
		public int HitTest(Point point, Size size)
		{
			for (int i = 0; i < Count; i++)
			{
				if (GetRegion(i, size).Contains(point))
				{
					return i;
				}
			}
			return -1;
		}
	}

	/// <summary>The calibration points of each image pair, as pairs of a left and a right point.</summary>
	public class CalibrationData
	{
		private readonly Dictionary<(int Left, int Right), List<Point[]>> m_points = new Dictionary<(int Left, int Right), List<Point[]>>();

		public IEnumerable<(int Left, int Right)> ImagePairs => m_points.Keys;

		/// <summary>The points of one side of the pair: the left image's when image is left.</summary>
		public List<Point> GetCalibrationPoints(int image, int left, int right)
		{
			List<Point> points = new List<Point>();
			if (m_points.TryGetValue((left, right), out List<Point[]> pairs))
			{
				foreach (Point[] pair in pairs)
				{
					points.Add(image == left ? pair[0] : pair[1]);
				}
			}
			return points;
		}

		public int GetCalibrationPointCount(int left, int right)
		{
			return m_points.TryGetValue((left, right), out List<Point[]> pairs) ? pairs.Count : 0;
		}

		public void AddCalibrationPointPair(int left, int right, Point leftPoint, Point rightPoint)
		{
			if (!m_points.TryGetValue((left, right), out List<Point[]> pairs))
			{
				m_points[(left, right)] = pairs = new List<Point[]>();
			}
			pairs.Add(new[] { leftPoint, rightPoint });
		}
	}

	public static class CalibrationColor
	{
		/// <summary>COLORREF values (0x00BBGGRR): red, green, blue, yellow, magenta, cyan.</summary>
		private static readonly int[] s_palette = { 0x0000FF, 0x00FF00, 0xFF0000, 0x00FFFF, 0xFF00FF, 0xFFFF00 };

		public static int GetColorFromIndex(int i)
		{
			return s_palette[(i % s_palette.Length + s_palette.Length) % s_palette.Length];
		}
	}
}
