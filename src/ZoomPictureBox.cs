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
	}
}
