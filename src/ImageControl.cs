/*
 * Shows one image file as a scaled thumbnail inside a frame, with a check box underneath that
 * marks the tile as selected. Size, margins and background colour are static, so they are shared
 * by every tile, and changes to them are passed on to LightBox.INSTANCE when it exists. Initialize
 * has to run after construction: it sizes the tile, applies the background colour and links the
 * tile to the LightBox. Until then, selection and hover notifications go nowhere. The thumbnail is
 * read during OnPaint once the tile is visible, and SetImageSize throws it away.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.mivenia.framework
{
    /// <summary>Provides a user control for displaying an image</summary>
    [DefaultEvent("Paint")]
    public sealed partial class ImageControl : UserControl
    {
        public static bool HideCheckBoxes { get; set; }

        /// <summary>
        ///  Sets the key down event
        /// </summary>
        public delegate void KeyDownEvent(KeyEventArgs e);
        /// <summary>
        /// Consumes the key down event of the ImageControl
        /// </summary>
        public event KeyDownEvent ImageKeyDown;

        private IContainer components;
        private Timer timer1;
        private CheckBox checkBoxPhoto;
        private string folder = "";
        private bool visible;
        private bool loaded;
        private readonly ToolTip toolTip1;
        private string tooltip;
        private LightBox parentContainer;
        private static bool placeHolder = false;
        private static Color backgroundColor;
        private static int defaultImageSize = 200;
        public static ImageControl Placeholder { get { ImageControl placeholder = new ImageControl { IsPlaceholder = true }; placeholder.Initialize(); return placeholder; } }
        /// <summary>
        /// Color.Empty is ignored, so the previous background stays; any other colour is stored and
        /// also applied to the current LightBox.
        /// </summary>
        public static Color BackgroundColor { get { return backgroundColor; } set { if (value == Color.Empty) return; backgroundColor = value; if (LightBox.INSTANCE != null) LightBox.INSTANCE.SetBackgroundColor(value); } }
        public static int DefaultImageSize
        {
            get => defaultImageSize; set
            {
                // The LightBox gets the new size at once, but existing tiles only pick it up when
                // SetImageSize is called on them; new tiles read it in Initialize.
                if (LightBox.INSTANCE != null)
                    LightBox.INSTANCE.ImageSize = value;
                defaultImageSize = value;
            }
        }
        public Image Image { get { return image; } set { image = value; } }

        private Image image;
        public bool IsPlaceholder { get { return placeHolder; } set { if (placeHolder != value) { placeHolder = value; if (placeHolder) { this.ImagePath = null; this.Image = null; } } } }
        private bool loading;

        private bool hasBeenRestored;
        /// <summary>
        /// Zero, the field default, in either saved canvas dimension means nothing can be restored.
        /// </summary>
        public bool CanBeRestored { get { return restoreCanvasWidth > 0 && restoreCanvasHeight > 0; } }
        private static int horizontalMargin, verticalMargin;
        public static int HorizontalMargin { get { return horizontalMargin; } set { horizontalMargin = value; } }
        public static int VerticalMargin { get { return verticalMargin; } set { verticalMargin = value; } }
        private int restoreCanvasWidth;
        private int restoreCanvasHeight;
        private int restoreColumn;
        private bool restoreIsSelected;
        private bool restoreIsCompletelyVisible;

        private string underlyingImagePath = "";
        private bool initialized;
        public string ImagePath
        {
            get
            {
                return underlyingImagePath;
            }
            set
            {
                underlyingImagePath = value;
                // The caption comes from ImageFileName, which is set on its own, so ImageFileName
                // should be set before ImagePath.
                this.checkBoxPhoto.Text = ImageFileName;
                // The check box is hidden for placeholders or whenever HideCheckBoxes is set.
                this.checkBoxPhoto.Visible = !(placeHolder || HideCheckBoxes);
                if (placeHolder)
                    this.toolTip1.SetToolTip(this.checkBoxPhoto, null);
                else
                    this.toolTip1.SetToolTip(this.checkBoxPhoto, underlyingImagePath);
                tooltip = underlyingImagePath;
            }
        }
        public bool IsThumbnail { get; set; }
        public string ToolTip { get; set; }
        /// <summary>
        /// Changing Checked raises CheckedChanged, which asks the LightBox to update its selection.
        /// </summary>
        public bool IsSelected { get { return this.checkBoxPhoto.Checked; } set { this.checkBoxPhoto.Checked = value; this.checkBoxPhoto.CheckState = value ? CheckState.Checked : CheckState.Unchecked; } }
        public bool IsActive { get; set; }
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
        public int GridIndex { get; set; }
        public bool IsCompletelyVisible { get; set; }
        public bool IsPartlyVisible { get; set; }
        public bool IsVisible => IsCompletelyVisible || IsPartlyVisible;
        public string ImageFileName { get; set; }
        bool IsHovered { get; set; }

        public ImageControl()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);
            checkBoxPhoto = new CheckBox { Dock = DockStyle.Bottom, AutoEllipsis = true };
            // parentContainer stays null until Initialize, so check box changes before that notify
            // nothing.
            checkBoxPhoto.CheckedChanged += (sender, e) => parentContainer?.UpdateSelection();
            // Forwarding MouseEnter from the check box means hovering over the caption also
            // highlights the tile.
            checkBoxPhoto.MouseEnter += (sender, e) => OnMouseEnter(e);
            Controls.Add(checkBoxPhoto);
            Margin = Padding.Empty;
            DoubleBuffered = true;
        }

        public void Initialize()
        {
            SetImageSize(DefaultImageSize);
            BackColor = BackgroundColor;
            parentContainer = LightBox.INSTANCE;
            initialized = true;
        }

        /// <summary>
        /// Sizes the control for an image of the given size and drops the thumbnail, so that it is
        /// read again at the new size when the control is next painted.
        /// </summary>
        internal void SetImageSize(int size)
        {
            // Example: with a size of 200, margins of 10 and 5 and a check box 24 high, the tile
            // becomes 220 × 234.
            Size = new Size(size + 2 * HorizontalMargin, size + 2 * VerticalMargin + checkBoxPhoto.Height);
            // Dropping the thumbnail and clearing loaded makes the next visible paint read the
            // file again at the new size.
            image?.Dispose();
            image = null;
            loaded = false;
            Invalidate();
        }

        /// <summary>
        /// The thumbnail is read on the first paint while the LightBox counts the control as
        /// visible, so only images that are shown are read.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Example: for a 220 × 234 tile with margins 10 and 5 and a 24-pixel check box, the
            // frame is 195 × 195 at (12, 7). The thumbnail is then fitted to 191 × 191.
            Rectangle frame = new Rectangle(HorizontalMargin + 2, VerticalMargin + 2, Width - 2 * HorizontalMargin - 5, Height - 2 * VerticalMargin - checkBoxPhoto.Height - 5);
            // loading blocks a second read while one is running. loaded is set even when the read
            // fails, so an unreadable file is not retried on every paint.
            if (!loaded && !loading && IsVisible)
                LoadThumbnail(Rectangle.Inflate(frame, -2, -2).Size);
            // The active pen beats the hover pen, which beats plain gray.
            using (Pen pen = IsActive ? new Pen(SystemColors.Highlight, 3) : IsHovered ? new Pen(SystemColors.HotTrack, 3) : new Pen(Color.Gray))
                e.Graphics.DrawRectangle(pen, frame);
            if (image != null)
                e.Graphics.DrawImage(image, frame.X + (frame.Width - image.Width) / 2 + 1, frame.Y + (frame.Height - image.Height) / 2 + 1, image.Width, image.Height);
        }

        private void LoadThumbnail(Size fit)
        {
            loading = true;
            try
            {
                // Disposing the source releases the file, and only the resized Bitmap copy is
                // kept.
                using (Image source = Image.FromFile(ImagePath))
                {
                    // The smaller ratio keeps the aspect ratio, and it can be above 1, so small
                    // images are enlarged. Example: a 400 × 300 source fitted to 200 × 200 gets a
                    // scale of 0.5 and becomes 200 × 150.
                    double scale = Math.Min((double)fit.Width / source.Width, (double)fit.Height / source.Height);
                    // Math.Max keeps very thin images at least one pixel wide and high.
                    image = new Bitmap(source, Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale)));
                }
            }
            catch (Exception)
            {
                // A file that cannot be read leaves an empty frame.
                image = null;
            }
            loading = false;
            loaded = true;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            IsHovered = true;
            Invalidate();
            // Only entering a tile is reported to the LightBox; leaving it just repaints the tile.
            parentContainer?.HoverImage(this);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            IsHovered = false;
            Invalidate();
        }

        /// <summary>
        /// Keys pressed while this control or its check box has the focus go to ImageKeyDown first.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            KeyEventArgs args = new KeyEventArgs(keyData);
            ImageKeyDown?.Invoke(args);
            // When a handler sets Handled, true is returned and normal key processing is skipped.
            return args.Handled || base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                image?.Dispose();
                // components owns the tooltip, so disposing it also disposes toolTip1.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
