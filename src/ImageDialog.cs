/*
 * Shows the provider's images one at a time in a resizable window with previous, next and close
 * buttons. Each navigation asks the provider to move, then ShowCurrent reloads Current and
 * refreshes the title and the button states. The window size of the last closed dialog is kept in
 * static fields and reused by the next one.
 */
using System;
using System.ComponentModel;
using System.IO;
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
		/// These are shared by all instances and stay zero until some dialog has been closed.
		/// </summary>
		private static int savedWidth;
		private static int savedHeight;
		private readonly IProvider provider;
		private Bitmap currentImage;

		private delegate void ThreadResizeDelegate();

		/// <summary>
		/// Shows provider.Current; previous and next go through provider.Navigate.
		/// </summary>
		public ImageDialog(IProvider provider)
		{
			this.provider = provider;
			components = new Container();
			toolTip = new ToolTip(components);
			ClientSize = new Size(800, 600);
			// This is applied after ClientSize, so the buttons below are placed from the restored
			// size.
			if (savedWidth > 0 && savedHeight > 0)
				Size = new Size(savedWidth, savedHeight);
			StartPosition = FormStartPosition.CenterParent;
			pictureBox = new ZoomPictureBox();
			previousButton = AddButton("<", "Previous image", AnchorStyles.Bottom | AnchorStyles.Left, 8);
			nextButton = AddButton(">", "Next image", AnchorStyles.Bottom | AnchorStyles.Left, 92);
			closeButton = AddButton("Close", "Close the viewer", AnchorStyles.Bottom | AnchorStyles.Right, ClientSize.Width - 84);
			previousButton.Click += (sender, e) => Navigate(true);
			nextButton.Click += (sender, e) => Navigate(false);
			closeButton.Click += (sender, e) => Close();
			Controls.Add(pictureBox);
			ShowCurrent();
		}

		private Button AddButton(string text, string tip, AnchorStyles anchor, int left)
		{
			Button button = new Button { Text = text, Anchor = anchor, Bounds = new Rectangle(left, ClientSize.Height - 32, 76, 26) };
			toolTip.SetToolTip(button, tip);
			Controls.Add(button);
			return button;
		}

		private void Navigate(bool previous)
		{
			provider.Navigate(previous);
			ShowCurrent();
		}

		/// <summary>
		/// Shows provider.Current fitted into the window, with the file name as the title.
		/// </summary>
		private void ShowCurrent()
		{
			// The old bitmap is disposed only after the picture box holds the new one, so the box
			// never shows a disposed image.
			Bitmap last = currentImage;
			try
			{
				// Copying into a Bitmap and disposing the loaded image releases the file, which
				// Image.FromFile otherwise keeps open.
				using (Image image = Image.FromFile(provider.Current))
					currentImage = new Bitmap(image);
			}
			catch (Exception)
			{
				// A missing or unreadable file leaves the picture empty instead of throwing.
				currentImage = null;
			}
			pictureBox.Image = currentImage;
			last?.Dispose();
			FitPicture();
			Text = Path.GetFileName(provider.Current);
			previousButton.Enabled = provider.HasPreviousImage;
			nextButton.Enabled = provider.HasNextImage;
		}

		/// <summary>
		/// Puts the picture, unzoomed, into the area above the buttons.
		/// </summary>
		private void FitPicture()
		{
			pictureBox.Bounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height - 40);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Setting ClientSize in the constructor raises a resize before pictureBox exists.
			if (pictureBox != null)
				FitPicture();
		}

		/// <summary>
		/// Enter hands Current over when the provider takes single images; a taken handover closes
		/// the dialog with OK.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData != Keys.Enter || !provider.SingleImage || provider.SingleImageHandedOverHandler == null)
				return base.ProcessCmdKey(ref msg, keyData);
			if (provider.SingleImageHandedOverHandler(provider.Current))
				DialogResult = DialogResult.OK;
			// Enter is consumed even when the handler declines the image.
			return true;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The next dialog's constructor reads these values.
			savedWidth = Width;
			savedHeight = Height;
			base.OnFormClosed(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components.Dispose();
				currentImage?.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
