using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.mivenia.framework
{
	public class ImageDialog : Form
	{
		private IContainer components;
		private ZoomPictureBox pictureBox;
		private Button previousButton;
		private Button nextButton;
		private Button closeButton;
		private readonly ToolTip toolTip;
		/// <summary>
		/// Static, so every dialog shares one saved size and it outlasts any single dialog
		/// instance.
		/// </summary>
		private static int savedWidth;
		private static int savedHeight;
		private readonly IProvider provider;
		private Bitmap currentImage;

		private delegate void ThreadResizeDelegate();
	}
}
