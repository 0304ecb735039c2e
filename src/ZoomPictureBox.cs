using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.mivenia.framework
{
	public class ZoomPictureBox : PictureBox
	{
		private const double ZoomStep = 1.1;
		private const long MaxPixelCount = 63000000L;

		private Point lastMousePosition;
		private bool dragging;

		public ZoomPictureBox()
		{
			SizeMode = PictureBoxSizeMode.Zoom;
		}

		/// <summary>
		/// The wheel zooms by ZoomStep, keeping the point under the cursor in place, and never
		/// makes the picture larger than MaxPixelCount pixels.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			double factor = e.Delta > 0 ? ZoomStep : 1 / ZoomStep;
			int width = (int)(Width * factor), height = (int)(Height * factor);
			if ((long)width * height > MaxPixelCount)
				return;
			SetBounds(Left + e.X - (int)(e.X * factor), Top + e.Y - (int)(e.Y * factor), width, height);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragging = e.Button == MouseButtons.Left;
			lastMousePosition = e.Location;
		}

		/// <summary>
		/// Dragging with the left button pans the picture: the point that was grabbed stays under
		/// the cursor.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragging)
				Location = new Point(Left + e.X - lastMousePosition.X, Top + e.Y - lastMousePosition.Y);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragging = false;
		}
	}
}
