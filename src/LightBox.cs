using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using com.mivenia.framework.Properties;
using Timer = System.Windows.Forms.Timer;

namespace com.mivenia.framework
{
    public partial class LightBox : UserControl, IProvider
    {
        /// <summary>
        /// The number is a running count from 1 to n, not an identifier from the query.
        /// </summary>
        public delegate void ActiveImageChangedEvent(int number);

        public delegate void AddImageDelegate(string imageFileName);

        public delegate void AddImageSetAddImageEvent(string imageFileName);

        public delegate void AddImageSetFinishedEvent();

        public delegate void AddImageSetStartEvent();

        public delegate void ControlHoveredEvent(string tooltip);

        /// <summary>
        /// Converts the hovered Image's filename to what the Tooltip should be
        /// </summary>
        /// <param name="imageFileName">Full path to the image</param>
        /// <returns>What should be shown as the tooltip</returns>
        public delegate string ConvertImageToolTip(string imageFileName);

        /// <summary>
        /// All four counts are reported together, so a handler gets rows, pages and images per page
        /// that belong to the same layout.
        /// </summary>
        public delegate void CountImagesChangedEvent(int countImages, int countRows, int countPages, int countImagesPerPage);

        public delegate void CountSelectedImagesChangedEvent(int countSelected);

        /// <summary>
        /// Takes the same argument list as the method it calls, so a call made off the UI thread
        /// can be passed to Invoke as-is.
        /// </summary>
        private delegate void DelegateAddImage(string imageFileName, bool doResync);

        private delegate void DelegateAddImageControl(ImageControl newControl, bool doResync);

        public delegate void ImageSizeEvent(int newSize);

        public delegate void MultipleImagesAcceptedHandler(List<string> imageFileNames);

        /// <summary>
        /// Fires when the LightBox is resized for any reason (window resize or autoresize) or scrolled vertically (that is moving the visible area a row at a time). At that
        /// moment we know how big each page is and can tell the client.
        /// </summary>
        public delegate void PagesChangedEvent(int countPagesNew, Page page);

        public delegate void ProvideImageHandler(int countImages, int startNr);

        /// <summary>
        /// Is there a query with images behind this LightBox?
        /// </summary>
        public delegate bool QueryHandoverHandler(bool single);

        public delegate void RequestCloseEvent();

        /// <summary>
        /// The bool result is passed back to the LightBox so it can react to whether the handover
        /// was taken.
        /// </summary>
        public delegate bool SingleImageHandoverHandler(string imageFileName);

        public delegate void SingleImageAcceptedHandler(string imageFileName);

        public delegate void SingleImageSelectedHandler(string imageFileName);

        /// <summary>
        /// Two display modes kept in mode and ImageMode; Normal is 0, so a new instance starts in
        /// Normal.
        /// </summary>
        private enum Mode
        {
            Normal = 0,
            Alternate = 1,
        }

        private delegate void VoidMethodDelegate();

        /// <summary>
        /// Delay in milliseconds used with the Windows Forms Timer imported at the top.
        /// </summary>
        private const int DefaultDelay = 300;
        private bool isInitialized;
        /// <summary>
        /// Background threads. Any control they touch has to be reached through Invoke, because
        /// Windows Forms controls belong to the thread that created them.
        /// </summary>
        private Thread addImageThread;
        private Thread viewThread;
        /// <summary>
        /// Guard flags that stop resize, scroll and load handling from running again while one of
        /// them is already in progress.
        /// </summary>
        private bool isResizing;
        private bool isScrolling;
        private bool isLoading;
        private readonly ToolTip toolTip;
        private Panel lightBoxPanel;
        /// <summary>
        /// Two maps that turn a file name into its index and back; they have to be kept in step, or
        /// a lookup one way will not match the other way.
        /// </summary>
        private readonly Dictionary<string, int> indexByFileName;
        private readonly Dictionary<int, string> fileNameByIndex;
        private Mode mode;
        private readonly List<ImageControl> imageControls;
        private int currentIndex;
        private ImageDialog imageDialog;
        private ImageControl activeImageControl;
        private readonly FolderScanner folderScanner;
        private LightBoxGrid grid;
        /// <summary>
        /// State for rubber-band selection: where the mouse went down, where it is now, and the
        /// rectangle between the two points.
        /// </summary>
        private bool isSelecting;
        private Size lastSize;
        private int lastRowIndex;
        private int lastColumnIndex;
        private bool isMouseDown;
        private bool isDragging;
        private bool isMultiSelecting;
        private Point mouseDownLocation;
        private Point mouseLocation;
        private Rectangle selectionRectangle;
        private readonly List<string> fileNames;
        private bool isAddingImages;
        private bool isPaging;
        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel;
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private Button button6;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripSeparator toolStripSeparator1;
        private Panel panel1;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private Button button7;
        private Button button8;
        private Button button9;
        private Button button10;
        private Button button11;
        private Button button12;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Button button13;
        private Button button14;
        /// <summary>
        /// Backing fields of the properties with the same names.
        /// </summary>
        private bool disableTooltips;
        private bool isReactivating;
        private int rowOffset;
        private ProvideImageHandler imageProvider;
        private int countImagesExpectedFromQuery;
        private int imageSize;
        private int countRows;
        private int countColumns;
        private int countImages;
        private int countRowsCompletelyVisible;
        private int countRowsPartlyVisible;
        private int countSelectedImages;
        private ConvertImageToolTip imageTooltipConverter;
        private SingleImageSelectedHandler oneImageSelectedHandler;
        private QueryHandoverHandler queryHandedOverHandler;
        private SingleImageHandoverHandler singleImageHandedOverHandler;
        private SingleImageAcceptedHandler oneImageAcceptedHandler;
        private MultipleImagesAcceptedHandler manyImageAcceptedHandler;
        private bool closeOnAccept;
        private string current;

        public event ControlHoveredEvent ControlHovered;

        /// <summary>
        /// Fires when the LightBox is resized for any reason (window resize or autoresize) or scrolled vertically (that is moving the visible area a row at a time). At that
        /// moment we know how big each page is and can tell the client.
        /// </summary>
        public event PagesChangedEvent PagesChanged;

        /// <summary>
        /// When in single mode, double-clicking or pressing ENTER converts this into an event on the client side.
        /// </summary>
        public event RequestCloseEvent RequestClose;

        /// <summary>
        /// We don't know how many images there will actually be after ImageManager is done working, so this event tells the client (typically also the provider).
        /// </summary>
        public event CountImagesChangedEvent CountImagesChanged;

        /// <summary>
        /// Lets the client know about which image is now hovered. The number given is not the qtnr (that would be too expensive), but a consecutive number from 1 to n.
        /// </summary>
        public event ActiveImageChangedEvent ActiveImageChanged;

        /// <summary>
        /// We want to tell the client when the number of selected images changes. Then, for example, the button that accepts the page can be switched off.
        /// </summary>
        public event CountSelectedImagesChangedEvent CountSelectedImagesChanged;

        /// <summary>
        /// As we empirically know now about the size of the images, we can cache it. In the next session we will be able to use the attribute in order to pre-size the LightBox
        /// </summary>
        public event ImageSizeEvent ImageSizeChanged;

        /// <summary>
        /// We want to tell the client when we are finished adding an image set. This way the user can query the LightBox for its images as part of an AddImageSetFinishedEvent.
        /// </summary>
        public event AddImageSetFinishedEvent AddImageSetFinished;

        /// <summary>
        /// The color of the background area will be set back to this color after drag and drop operations.
        /// </summary>
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// In some situations showing the tooltips does not make sense. For example in TileBuilder where there is no Query, we don't want to show tooltips. Another example is
        /// during Mark Maintenance
        /// </summary>
        public bool DisableTooltips { get => disableTooltips; set => disableTooltips = value; }

        /// <summary>
        /// Backed by the isReactivating field.
        /// </summary>
        private bool IsReactivating { get => isReactivating; set => isReactivating = value; }

        /// <summary>
        /// When jumping from page to page using CheckPages, sometimes the destination row is placed somewhere in the middle (in theory it could be in the last row), like in the middle
        /// of the visible range, in order for the user to make it seem as if they didn't leave the LightBox. The number of rows between the destination row and the top is what we call
        /// the RowOffset.
        /// </summary>
        public int RowOffset { get => rowOffset; set => rowOffset = value; }

        /// <summary>
        /// The number of images already loaded into the ImageBox.
        /// </summary>
        public int CountLoadedImages => grid.CountLoadedImages;

        /// <summary>
        /// The number of images displaced given a certain Query Result.
        /// </summary>
        public int CountImagesInFlowLayoutPanel => flowLayoutPanel.Controls.Count;

        /// <summary>
        /// This LightBox is used for certain Forms, without being attached to a Query. Examples are ApplyTemplate, ApplyColorProfile, MultipleImageSelect, AddReferenceImageSet.
        /// </summary>
        public bool IsAttachedToQuery => imageProvider != null;

        /// <summary>
        /// When the scrollbar has been pushed to a spot where it has to load images that are not loaded yet, it calls the method indirectly LoadImageBoxRows to ask
        /// the query for more images
        /// </summary>
        public ProvideImageHandler ImageProvider
        {
            get => imageProvider;
            set
            {
                imageProvider = value;
                countImagesExpectedFromQuery = 0;
                LoadImageBoxRows();
            }
        }

        private Mode ImageMode { get; set; }

        /// <summary>
        /// WHen the parent-query is executed this indicates how many images we expect from the parent
        /// </summary>
        private int CountImagesExpectedFromQuery { get => countImagesExpectedFromQuery; set => countImagesExpectedFromQuery = value; }

        /// <summary>
        /// How many images one call of ImageProvider asks for; set by the constructor.
        /// </summary>
        public int VirtualImageWindowSize { get; }

        /// <summary>
        /// Any image that is presently selected
        /// </summary>
        public IEnumerable<string> SelectedImageFileNames => SelectedImages.Select(image => image.ImagePath);

        private Panel LightBoxPanel { get; }

        public int ImageSize
        {
            get => imageSize;
            set
            {
                if (value == imageSize)
                    return;
                imageSize = value;
                using (new Suspension(flowLayoutPanel.SuspendLayout, flowLayoutPanel.ResumeLayout))
                    foreach (ImageControl image in imageControls)
                        image.SetImageSize(value);
                CheckPages();
                ImageSizeChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// The number of rows of images in the LightBox
        /// </summary>
        public int CountRows { get => countRows; set => countRows = value; }

        /// <summary>
        /// The number of columns of images in the LightBox
        /// </summary>
        public int CountColumns { get => countColumns; set => countColumns = value; }

        /// <summary>
        /// The number of PageMarks calculated from the current size and location of the LightBox
        /// </summary>
        public int CountPages { get; private set; }

        /// <summary>
        /// the total of all images loaded into the underlying grid.
        /// </summary>
        public int CountImages { get => countImages; set => countImages = value; }

        public int CountRowsCompletelyVisible { get => countRowsCompletelyVisible; set => countRowsCompletelyVisible = value; }

        public int CountRowsPartlyVisible { get => countRowsPartlyVisible; set => countRowsPartlyVisible = value; }

        public int CountRowsVisible => countRowsCompletelyVisible + countRowsPartlyVisible;

        /// <summary>
        /// Private setter; the value is reported to clients together with the other counts in
        /// CountImagesChanged.
        /// </summary>
        public int CountImagesPerPage { get; private set; }

        public int CountRowsPerPage => Math.Max(1, countRowsCompletelyVisible);

        public int MaxLoadedRowIndex => grid.CountRows - 1;

        /// <summary>
        /// The lowest pagenumber of any image in the ActiveImageRow
        /// </summary>
        public int CurrentPageNumberMin => CurrentPage.NumberMin;

        /// <summary>
        /// The highest pagenumber of any image in the ActiveImageRow
        /// </summary>
        public int CurrentPageNumberMax => CurrentPage.NumberMax;

        /// <summary>
        /// The page of the first completely visible image, or the last page once the last image is
        /// completely visible.
        /// </summary>
        public Page CurrentPage => new Page(countImages == 0 ? 0 : LastImage.IsCompletelyVisible ? CountPages : (FirstCompletelyVisibleImage ?? FirstImage).GridIndex / CountImagesPerPage + 1, CountImagesPerPage, countImages);

        /// <summary>
        /// Number of Selected images. Usually this value is, of course, placed for better access into a local int.
        /// </summary>
        public int CountSelectedImages
        {
            get => countSelectedImages;
            set
            {
                if (value == countSelectedImages)
                    return;
                countSelectedImages = value;
                CountSelectedImagesChanged?.Invoke(value);
            }
        }

        public int CountVisibleImages => Images.Count(image => image.IsVisible);

        /// <summary>
        /// When the first few positions of the grid do not form a complete row, the have to be leftwardned
        /// </summary>
        private int CountLeadingPlaceholders { get; }

        /// <summary>
        /// When the last few positions of the grid do not form a complete row, the have to be rightwardned
        /// </summary>
        private int CountTrailingPlaceholders { get; }

        /// <summary>
        /// When the last few positions of the grid do not form a complete row, the have to be rightwardned, when even early on the number of images is less than
        /// the grid capacity, also then do we place placeholders
        /// </summary>
        private int CountPlaceholders { get; }

        /// <summary>
        /// Get-only with no initializer, so it stays false unless the constructor sets it.
        /// </summary>
        private bool HasPlaceholders { get; }

        /// <summary>
        /// All images in the grid
        /// </summary>
        private IEnumerable<ImageControl> Images => imageControls;

        /// <summary>
        /// All images in the grid in reverse order
        /// </summary>
        private IEnumerable<ImageControl> ImagesReverse { get; }

        /// <summary>
        /// All selected images in the grid
        /// </summary>
        private IEnumerable<ImageControl> SelectedImages => Images.Where(image => image.IsSelected);

        /// <summary>
        /// By definition the top left corner of the grid.
        /// </summary>
        private ImageControl FirstImage => imageControls.FirstOrDefault();

        /// <summary>
        /// The first image in the Grid that is completely shown, as opposed to the first image image in Grid.
        /// </summary>
        private ImageControl FirstCompletelyVisibleImage => Images.FirstOrDefault(image => image.IsCompletelyVisible);

        /// <summary>
        /// As opposed to FirstImage, we want IsVisible to be True
        /// </summary>
        private ImageControl FirstVisibleImage => Images.FirstOrDefault(image => image.IsVisible);

        /// <summary>
        /// All visible images in the grid in reverse order
        /// </summary>
        private IEnumerable<ImageControl> VisibleImagesReverse { get; }

        private ImageControl LastVisibleImage { get; }

        private ImageControl LastImage => imageControls.LastOrDefault();

        private IEnumerable<ImageControl> CompletelyVisibleImages { get; }

        /// <summary>
        /// When the active image is indeed visible, VisibleUnselectedImages, VisibleSelectedImages VisibleImages are the union of the two. If the active image
        /// is invisible, in some of the cases it is highlighted in a light-blue color. Only images after the active image are counted as not yet visible
        /// because images before are considered already shown by the client. As such the active image, as long as it loaded into the ImageBox, is always considered included
        /// in the value returned.
        /// </summary>
        private IEnumerable<ImageControl> VisibleImages { get; }

        /// <summary>
        /// Whether or not the Image that is presently highlighted has an image to its left at all.
        /// </summary>
        private bool ActiveImageHasLeftImage => activeImageControl != null && activeImageControl.ColumnIndex > 1;

        private ImageControl ActiveImageLeftImage => ActiveImageHasLeftImage ? grid[activeImageControl.RowIndex, activeImageControl.ColumnIndex - 1] : null;

        private bool ActiveImageHasRightImage => activeImageControl != null && activeImageControl != grid[activeImageControl.RowIndex].LastImage;

        private ImageControl ActiveImageRightImage => ActiveImageHasRightImage ? grid[activeImageControl.RowIndex, activeImageControl.ColumnIndex + 1] : null;

        private bool ActiveImageHasTopImage => activeImageControl != null && activeImageControl.RowIndex > 0;

        private ImageControl ActiveImageTopImage => ActiveImageHasTopImage ? grid[activeImageControl.RowIndex - 1, activeImageControl.ColumnIndex] : null;

        /// <summary>
        /// The image reached by wrapping from the active image into the row above it.
        /// </summary>
        private ImageControl ActiveImageTopContinuationImage => ActiveImageHasTopImage ? grid[activeImageControl.RowIndex - 1].LastImage : null;

        /// <summary>
        /// The image reached by wrapping from the active image into the row below it.
        /// </summary>
        private ImageControl ActiveImageBottomContinuationImage => activeImageControl != null && activeImageControl.RowIndex < MaxLoadedRowIndex ? grid[activeImageControl.RowIndex + 1].FirstImage : null;

        /// <summary>
        /// True when the image above the active image exists but is scrolled out of view.
        /// </summary>
        private bool ActiveImageHasInvisibleTopImage { get; }

        /// <summary>
        /// Active image has a bottom image
        /// </summary>
        private bool ActiveImageHasBottomImage => activeImageControl != null && activeImageControl.RowIndex < MaxLoadedRowIndex && grid[activeImageControl.RowIndex + 1].LastImage.ColumnIndex >= activeImageControl.ColumnIndex;

        private ImageControl ActiveImageBottomImage => ActiveImageHasBottomImage ? grid[activeImageControl.RowIndex + 1, activeImageControl.ColumnIndex] : null;

        private bool ActiveImageHasInvisibleBottomImage { get; }

        public int CurrentRowIndex => activeImageControl?.RowIndex ?? 0;

        public int CurrentColumnIndex => activeImageControl?.ColumnIndex ?? 0;

        /// <summary>
        /// The Active image is the one hovered by the user (If there is no hover, this value will be set to the first visible image, upon the first redraw).
        /// The active image is the immediate subject for all moving and detail activity)
        /// </summary>
        public ImageControl ActiveImageControl
        {
            get => activeImageControl;
            set
            {
                if (value == activeImageControl)
                    return;
                if (activeImageControl != null)
                {
                    activeImageControl.IsActive = false;
                    activeImageControl.Invalidate();
                }
                activeImageControl = value;
                if (value == null)
                    return;
                value.IsActive = true;
                value.Invalidate();
                ActiveImageChanged?.Invoke(value.GridIndex + 1);
            }
        }

        /// <summary>
        /// Sometimes you want the Tooltip not to display the Image Name, as such as Page Marks, where you assign a page for Page Calculation, and such.
        /// </summary>
        public ConvertImageToolTip ImageTooltipConverter { get => imageTooltipConverter; set => imageTooltipConverter = value; }

        /// <summary>
        /// Null if the LightBox isn't opened in DetailBehavior.ImageSelect-mode .
        /// </summary>
        public SingleImageSelectedHandler OneImageSelectedHandler { get => oneImageSelectedHandler; set => oneImageSelectedHandler = value; }

        /// <summary>
        /// Null if the LightBox isn't opened in single image QHO mode. A boolean is returned, where true means there are images yet
        /// to be ingested, or begin ingested from the query handed over. In QHO mode you typically want to have the button that
        /// represents this specific control disabled if there are no more images to be QHO'ed
        /// </summary>
        public QueryHandoverHandler QueryHandedOverHandler { get => queryHandedOverHandler; set => queryHandedOverHandler = value; }

        /// <summary>
        /// We usually want to fire this event when in QueryHandedOverHandler and the user presses the button that represents this
        /// DetailBehavior.SingleImageHandOver-mode. Note that unlike OneImageSelectedHandler, the username can't pass itself as the ReturnValue, but expects
        /// CurrentImageFileName to be set true and called before DoHandover
        /// </summary>
        public SingleImageHandoverHandler SingleImageHandedOverHandler { get => singleImageHandedOverHandler; set => singleImageHandedOverHandler = value; }

        /// <summary>
        /// The LightBox, if opened in image-accept mode, will will call back with the selected Image and trigger this event. When in page-accept-mode ManyImageAcceptedHandler must accompany this delegate.
        /// </summary>
        public SingleImageAcceptedHandler OneImageAcceptedHandler { get => oneImageAcceptedHandler; set => oneImageAcceptedHandler = value; }

        /// <summary>
        /// The LightBox, if opened in page-accept-mode, will will call back with the selected Images and trigger this event.
        /// </summary>
        public MultipleImagesAcceptedHandler ManyImageAcceptedHandler { get => manyImageAcceptedHandler; set => manyImageAcceptedHandler = value; }

        /// <summary>
        /// Defaults to false
        /// </summary>
        public bool AcceptSingleImages { get; set; }

        /// <summary>
        /// Defaults to false
        /// </summary>
        public bool AcceptMultipleImages { get; set; }

        /// <summary>
        /// Clearly some LightBoxes are used for selecting one image, and some are for selecting several images. But also in some cases
        /// the LightBox has to be kept alive even after a single image has been selected (Template Building). Here you send it a
        /// signal that it may close even if it has been launched with the option CloseOnAccept = false.
        /// </summary>
        public bool CloseOnAccept { get => closeOnAccept; set => closeOnAccept = value; }

        /// <summary>
        /// If the user settles temporarily on an image in QHO mode, while the round trip between client and server isn't complete. Here we can a Filename, so that if
        /// the user accepts, that will be the chosen one.
        /// </summary>
        public string Current
        {
            get => current;
            set
            {
                current = value;
                if (value != null && indexByFileName.TryGetValue(value, out int index))
                    currentIndex = index;
            }
        }

        /// <summary>
        /// Either QH-one-image, or Image Select Mode
        /// </summary>
        public bool SingleImage => oneImageSelectedHandler != null || singleImageHandedOverHandler != null;

        /// <summary>
        /// Whether Navigate can move from Current to the image before it.
        /// </summary>
        public bool HasPreviousImage => currentIndex > 0;

        public bool HasNextImage => currentIndex < imageControls.Count - 1;

        /// <summary>
        /// The LightBox created last; ImageControl reaches its LightBox through it.
        /// </summary>
        public static LightBox INSTANCE { get; private set; }

        /// <summary>
        /// The AddImageScope that covers the image set the FolderScanner is adding.
        /// </summary>
        private AddImageScope addImageSetScope;

        /// <summary>
        /// The page number last reported by PagesChanged.
        /// </summary>
        private int lastPageNumber;

        public LightBox()
        {
            INSTANCE = this;
            indexByFileName = new Dictionary<string, int>();
            fileNameByIndex = new Dictionary<int, string>();
            imageControls = new List<ImageControl>();
            fileNames = new List<string>();
            imageSize = ImageControl.DefaultImageSize;
            countColumns = 1;
            grid = new LightBoxGrid(this, countColumns);
            VirtualImageWindowSize = 8;
            components = new Container();
            toolTip = new ToolTip(components);
            // The panel scrolls; the flow layout panel inside it is sized by CheckPages to the
            // columns and rows of the grid, so that it wraps exactly where the grid does.
            lightBoxPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            flowLayoutPanel = new FlowLayoutPanel { Margin = Padding.Empty };
            lightBoxPanel.Resize += (sender, e) =>
            {
                if (isResizing)
                    return;
                isResizing = true;
                CheckPages();
                isResizing = false;
            };
            lightBoxPanel.Scroll += (sender, e) => OnScrolled();
            lightBoxPanel.MouseWheel += (sender, e) => OnScrolled();
            ListenForRubberBand(lightBoxPanel);
            ListenForRubberBand(flowLayoutPanel);
            lightBoxPanel.Controls.Add(flowLayoutPanel);
            Controls.Add(lightBoxPanel);
            folderScanner = new FolderScanner(this);
            folderScanner.AddImageSetStarted += () => Invoke(new VoidMethodDelegate(() => addImageSetScope = new AddImageScope(this, true)));
            folderScanner.AddImageSetImageAdded += imageFileName => Invoke(new DelegateAddImage(AddImage), imageFileName, false);
            folderScanner.AddImageSetFinished += () => Invoke(new VoidMethodDelegate(() => addImageSetScope.Dispose()));
        }

        /// <summary>
        /// Adds the image files of a folder in name order on a background thread. A scan that is
        /// still running is cancelled; the images shown are replaced unless
        /// AddImageScope.AddAtEndSetting is set.
        /// </summary>
        public void AddImageSet(string folder)
        {
            folderScanner.Cancel();
            if (!AddImageScope.AddAtEndSetting)
                ClearImages();
            folderScanner.Start(folder);
        }

        /// <summary>
        /// Adds one image and updates the layout and counts at once; callable from any thread.
        /// </summary>
        public void AddImage(string imageFileName)
        {
            AddImage(imageFileName, true);
        }

        private void AddImage(string imageFileName, bool doResync)
        {
            if (InvokeRequired)
            {
                Invoke(new DelegateAddImage(AddImage), imageFileName, doResync);
                return;
            }
            ImageControl image = new ImageControl { ImageFileName = Path.GetFileName(imageFileName) };
            image.ImagePath = imageFileName;
            image.Initialize();
            AddImageControl(image, doResync);
        }

        private void AddImageControl(ImageControl image, bool doResync)
        {
            image.SetImageSize(imageSize);
            ListenForRubberBand(image);
            image.DoubleClick += (sender, e) => Accept(image);
            image.ImageKeyDown += e => e.Handled = HandleKey(e.KeyData);
            int index = imageControls.Count;
            imageControls.Add(image);
            fileNames.Add(image.ImagePath);
            indexByFileName[image.ImagePath] = index;
            fileNameByIndex[index] = image.ImagePath;
            flowLayoutPanel.Controls.Add(image);
            grid.Add(image);
            if (doResync)
                CheckPages();
        }

        private void ClearImages()
        {
            using (new Suspension(flowLayoutPanel.SuspendLayout, flowLayoutPanel.ResumeLayout))
                flowLayoutPanel.Controls.Clear();
            grid.Dispose();
            grid = new LightBoxGrid(this, countColumns);
            imageControls.Clear();
            fileNames.Clear();
            indexByFileName.Clear();
            fileNameByIndex.Clear();
            activeImageControl = null;
            currentIndex = 0;
            current = null;
            CountSelectedImages = 0;
        }

        /// <summary>
        /// Stores the colour and paints the background and the thumbnails in it.
        /// </summary>
        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            BackColor = lightBoxPanel.BackColor = flowLayoutPanel.BackColor = color;
            foreach (ImageControl image in imageControls)
                image.BackColor = color;
        }

        private void OnScrolled()
        {
            if (isScrolling)
                return;
            isScrolling = true;
            CheckPages();
            isScrolling = false;
        }

        /// <summary>
        /// Works out the columns from the width, the visible rows and the pages, raises PagesChanged
        /// when the page count or the current page changed and CountImagesChanged when the counts
        /// changed (or always with reportCounts), and asks ImageProvider for more images when the
        /// last loaded row is visible.
        /// </summary>
        private void CheckPages(bool reportCounts = false)
        {
            if (isAddingImages)
                return;
            int width = imageSize + 2 * ImageControl.HorizontalMargin;
            int columns = Math.Max(1, (lightBoxPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / width);
            if (columns != countColumns)
            {
                countColumns = columns;
                grid = new LightBoxGrid(this, columns);
                foreach (ImageControl image in imageControls)
                    grid.Add(image);
            }
            flowLayoutPanel.Size = new Size(columns * width, grid.CountRows * (FirstImage?.Height ?? 0));
            int completely = 0, partly = 0, height = lightBoxPanel.ClientSize.Height;
            foreach (LightBoxRow row in grid.Rows)
            {
                int top = flowLayoutPanel.Top + row.FirstImage.Top, bottom = top + row.FirstImage.Height;
                row.IsCompletelyVisible = top >= 0 && bottom <= height;
                row.IsPartlyVisible = !row.IsCompletelyVisible && bottom > 0 && top < height;
                foreach (ImageControl image in row.Images)
                {
                    image.IsCompletelyVisible = row.IsCompletelyVisible;
                    image.IsPartlyVisible = row.IsPartlyVisible;
                    if (image.IsVisible && image.Image == null)
                        image.Invalidate();
                }
                completely += row.IsCompletelyVisible ? 1 : 0;
                partly += row.IsPartlyVisible ? 1 : 0;
            }
            countRowsCompletelyVisible = completely;
            countRowsPartlyVisible = partly;
            int perPage = CountRowsPerPage * columns, pages = (imageControls.Count + perPage - 1) / perPage;
            reportCounts |= imageControls.Count != countImages || grid.CountRows != countRows || pages != CountPages || perPage != CountImagesPerPage;
            bool pagesChanged = pages != CountPages;
            countImages = imageControls.Count;
            countRows = grid.CountRows;
            CountPages = pages;
            CountImagesPerPage = perPage;
            Page page = CurrentPage;
            if (pagesChanged || page.Number != lastPageNumber)
            {
                lastPageNumber = page.Number;
                PagesChanged?.Invoke(pages, page);
            }
            if (reportCounts)
                CountImagesChanged?.Invoke(countImages, countRows, pages, perPage);
            if (grid.CountRows > 0 && grid[MaxLoadedRowIndex].IsVisible)
                LoadImageBoxRows();
        }

        /// <summary>
        /// Asks ImageProvider for the next VirtualImageWindowSize images, once at a time and only
        /// while the previous window came in full.
        /// </summary>
        private void LoadImageBoxRows()
        {
            if (isLoading || imageProvider == null || CountLoadedImages < countImagesExpectedFromQuery)
                return;
            isLoading = true;
            countImagesExpectedFromQuery = CountLoadedImages + VirtualImageWindowSize;
            try
            {
                imageProvider(VirtualImageWindowSize, CountLoadedImages + 1);
            }
            finally
            {
                isLoading = false;
            }
            CheckPages();
        }

        internal void HoverImage(ImageControl image)
        {
            ActiveImageControl = image;
            string text = imageTooltipConverter != null ? imageTooltipConverter(image.ImagePath) : image.ImagePath;
            if (!disableTooltips)
                toolTip.SetToolTip(image, text);
            ControlHovered?.Invoke(text);
        }

        internal void UpdateSelection()
        {
            if (!isMultiSelecting)
                CountSelectedImages = SelectedImages.Count();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return HandleKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Arrows, PageUp/PageDown, Home/End move the active image; Enter accepts it.
        /// </summary>
        private bool HandleKey(Keys keyData)
        {
            if (imageControls.Count == 0)
                return false;
            if (keyData == Keys.Enter)
            {
                Accept(activeImageControl);
                return true;
            }
            if (Array.IndexOf(new[] { Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.PageUp, Keys.PageDown, Keys.Home, Keys.End }, keyData) < 0)
                return false;
            ImageControl active = ActiveImageControl = activeImageControl ?? FirstVisibleImage ?? FirstImage;
            ImageControl target;
            switch (keyData)
            {
                case Keys.Left: target = ActiveImageLeftImage ?? ActiveImageTopContinuationImage; break;
                case Keys.Right: target = ActiveImageRightImage ?? ActiveImageBottomContinuationImage; break;
                case Keys.Up: target = ActiveImageTopImage; break;
                case Keys.Down: target = ActiveImageBottomImage; break;
                case Keys.PageUp: target = imageControls[Math.Max(0, active.GridIndex - CountImagesPerPage)]; break;
                case Keys.PageDown: target = imageControls[Math.Min(imageControls.Count - 1, active.GridIndex + CountImagesPerPage)]; break;
                case Keys.Home: target = FirstImage; break;
                default: target = LastImage; break;
            }
            MoveActiveImage(target ?? active, keyData == Keys.PageUp || keyData == Keys.PageDown);
            return true;
        }

        /// <summary>
        /// Makes the image active and scrolls it into view; a page jump puts its row RowOffset rows
        /// below the top.
        /// </summary>
        private void MoveActiveImage(ImageControl image, bool pageJump)
        {
            ActiveImageControl = image;
            int scrolled = -lightBoxPanel.AutoScrollPosition.Y, height = lightBoxPanel.ClientSize.Height;
            if (pageJump)
                lightBoxPanel.AutoScrollPosition = new Point(0, image.Top - rowOffset * image.Height);
            else if (image.Top < scrolled)
                lightBoxPanel.AutoScrollPosition = new Point(0, image.Top);
            else if (image.Bottom > scrolled + height)
                lightBoxPanel.AutoScrollPosition = new Point(0, image.Bottom - height);
            OnScrolled();
        }

        private Point SelectionPoint(object sender, MouseEventArgs e)
        {
            return flowLayoutPanel.PointToClient(((Control)sender).PointToScreen(e.Location));
        }

        /// <summary>
        /// A rubber band can start on the background or on a thumbnail.
        /// </summary>
        private void ListenForRubberBand(Control control)
        {
            control.MouseDown += OnSelectionMouseDown;
            control.MouseMove += OnSelectionMouseMove;
            control.MouseUp += OnSelectionMouseUp;
        }

        private void OnSelectionMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            isMouseDown = true;
            mouseDownLocation = SelectionPoint(sender, e);
        }

        private void OnSelectionMouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseDown)
                return;
            if (isSelecting)
                ControlPaint.DrawReversibleFrame(flowLayoutPanel.RectangleToScreen(selectionRectangle), BackColor, FrameStyle.Dashed);
            mouseLocation = SelectionPoint(sender, e);
            selectionRectangle = Rectangle.FromLTRB(Math.Min(mouseDownLocation.X, mouseLocation.X), Math.Min(mouseDownLocation.Y, mouseLocation.Y), Math.Max(mouseDownLocation.X, mouseLocation.X), Math.Max(mouseDownLocation.Y, mouseLocation.Y));
            isSelecting |= selectionRectangle.Width > SystemInformation.DragSize.Width || selectionRectangle.Height > SystemInformation.DragSize.Height;
            if (isSelecting)
                ControlPaint.DrawReversibleFrame(flowLayoutPanel.RectangleToScreen(selectionRectangle), BackColor, FrameStyle.Dashed);
        }

        private void OnSelectionMouseUp(object sender, MouseEventArgs e)
        {
            if (isSelecting)
            {
                ControlPaint.DrawReversibleFrame(flowLayoutPanel.RectangleToScreen(selectionRectangle), BackColor, FrameStyle.Dashed);
                SelectRectangle(selectionRectangle, (ModifierKeys & Keys.Control) != 0);
            }
            isMouseDown = isSelecting = false;
        }

        /// <summary>
        /// Selects the images that the rubber band touches; the earlier selection is kept with Ctrl
        /// and replaced without it.
        /// </summary>
        internal void SelectRectangle(Rectangle rectangle, bool keepSelection)
        {
            isMultiSelecting = true;
            foreach (ImageControl image in imageControls)
                if (rectangle.IntersectsWith(image.Bounds) || !keepSelection)
                    image.IsSelected = rectangle.IntersectsWith(image.Bounds);
            isMultiSelecting = false;
            UpdateSelection();
        }

        /// <summary>
        /// What a double-click or Enter on an image does, in this order: select, accept many,
        /// accept one, else view.
        /// </summary>
        private void Accept(ImageControl image)
        {
            if (image == null)
                return;
            if (oneImageSelectedHandler != null)
            {
                oneImageSelectedHandler(image.ImagePath);
                RequestClose?.Invoke();
            }
            else if (AcceptMultipleImages && manyImageAcceptedHandler != null && SelectedImages.Any())
            {
                manyImageAcceptedHandler(SelectedImageFileNames.ToList());
                if (closeOnAccept)
                    RequestClose?.Invoke();
            }
            else if (AcceptSingleImages && oneImageAcceptedHandler != null)
            {
                oneImageAcceptedHandler(image.ImagePath);
                if (closeOnAccept)
                    RequestClose?.Invoke();
            }
            else
                View(image);
        }

        private void View(ImageControl image)
        {
            Current = image.ImagePath;
            using (imageDialog = new ImageDialog(this))
                if (imageDialog.ShowDialog(FindForm()) == DialogResult.OK)
                    AfterHandover();
        }

        /// <summary>
        /// Hands Current over to SingleImageHandedOverHandler; returns whether it was taken.
        /// </summary>
        public bool DoHandover()
        {
            if (singleImageHandedOverHandler == null || !singleImageHandedOverHandler(current))
                return false;
            AfterHandover();
            return true;
        }

        private void AfterHandover()
        {
            if (queryHandedOverHandler != null && !queryHandedOverHandler(true))
                RequestClose?.Invoke();
        }

        public void Navigate(bool previous)
        {
            if (previous ? !HasPreviousImage : !HasNextImage)
                return;
            Current = fileNameByIndex[currentIndex + (previous ? -1 : 1)];
            MoveActiveImage(imageControls[currentIndex], false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// A page's worth of images in the LightBox
        /// </summary>
        public class Page
        {
            /// <summary>
            /// Static and readonly, shared by all pages; it stays null unless a static initializer
            /// assigns it.
            /// </summary>
            private static readonly Page empty;
            private int number;
            private int size;

            /// <summary>
            /// Min and Max bound the image numbers on the page; NumberMin and NumberMax are the
            /// read-only view of them for callers.
            /// </summary>
            private int Min { get; set; }

            private int Max { get; set; }

            public string Description => $"Page {Number} ({NumberMin}-{NumberMax})";

            /// <summary>
            /// The 1-based page number, 0 when there are no images.
            /// </summary>
            public int Number => number;

            public int NumberMin => Min;

            public int NumberMax => Max;

            internal Page(int number, int size, int countImages)
            {
                this.number = number;
                this.size = size;
                Max = Math.Min(number * size, countImages);
                Min = number == 0 ? 0 : (number - 1) * size + 1;
            }
        }

        /// <summary>
        /// Covers the screen when adding an image set. The reason for covering up first is that the images are moving around anyway. Better have them at the right position in the first place before the GUI gets updated...
        /// </summary>
        public partial class AddImageScope : IDisposable
        {
            /// <summary>
            /// Static, so the nesting depth is shared by every LightBox in the process and not kept
            /// per control.
            /// </summary>
            private static int AddImageDepth;
            private AddImageScope opInstance;
            private static AddImageDelegate opIntro;
            private static bool opOutro;
            private readonly bool coverUp;

            /// <summary>
            /// The LightBox this scope covers while images are being added.
            /// </summary>
            private readonly LightBox parent;

            /// <summary>
            /// Static as well, so two LightBoxes that add images at the same time share this
            /// delegate.
            /// </summary>
            internal static AddImageDelegate AddImageDelegate { get; set; }

            internal static int QueryIndex { get; set; }

            /// <summary>
            /// We don't like to expose internal classes to external scopes, but there has to be a way weir the information in this class could be
            /// communicated between other classes. This is why we have created this static public property AddAtEndSetting.
            /// 
            /// Initially the class was called LightBoxState, but for this new purpose we needed something more generic
            /// </summary>
            public static bool AddAtEndSetting { get; set; }

            /// <summary>
            /// Scopes nest; only the outermost one hides the grid (when coverUp) and suspends its
            /// layout, and its Dispose shows it again and reports the counts once.
            /// </summary>
            public AddImageScope(LightBox parent, bool coverUp)
            {
                this.parent = parent;
                this.coverUp = coverUp;
                if (AddImageDepth++ > 0)
                    return;
                parent.isAddingImages = true;
                parent.flowLayoutPanel.SuspendLayout();
                if (coverUp)
                    parent.flowLayoutPanel.Visible = false;
            }

            public void Dispose()
            {
                if (--AddImageDepth > 0)
                    return;
                parent.flowLayoutPanel.ResumeLayout(true);
                if (coverUp)
                    parent.flowLayoutPanel.Visible = true;
                parent.isAddingImages = false;
                parent.CheckPages(true);
                parent.AddImageSetFinished?.Invoke();
            }
        }

        /// <summary>
        /// A container to manage a page's worth of LightBoxRows
        /// </summary>
        private partial class LightBoxGrid : IDisposable
        {
            /// <summary>
            /// Six slots numbered 0 to 5, which are also the values of the enum members.
            /// </summary>
            private enum GridPosition
            {
                Slot0 = 0,
                Slot1 = 1,
                Slot2 = 2,
                Slot3 = 3,
                Slot4 = 4,
                Slot5 = 5,
            }

            private readonly LightBox owner;

            /// <summary>
            /// Normally there is a reference to the images held in ImageList or inside the cells of a LightBoxRow, but if rows are removed there might be
            /// no links back to the images yet still they must be disposed. The reason for having them in a Dictionary is one of performance.
            /// </summary>
            private readonly Dictionary<int, ImageControl> imagesByIndex;

            /// <summary>
            /// Maps each image to the row that holds it, so the row of an image can be found
            /// without scanning every row.
            /// </summary>
            private readonly Dictionary<ImageControl, LightBoxRow> rowsByImage;
            private LightBoxRow currentRow;
            /// <summary>
            /// Fixed when the grid is made, so a change in the column count means building a new
            /// grid.
            /// </summary>
            private readonly int countColumns;
            private readonly List<LightBoxRow> rows;
            /// <summary>
            /// Set once disposal has happened, so that a second Dispose call does nothing.
            /// </summary>
            private bool isDisposed;

            /// <summary>
            /// Rows currently loaded
            /// </summary>
            public int CountRows => rows.Count;

            /// <summary>
            /// Images currently loaded. For performance, we keep these as counters and don't traverse the Grid all the time.
            /// </summary>
            public int CountLoadedImages => imagesByIndex.Count;

            private int LastQueryIndex { get; }

            /// <summary>
            /// Convenient dirct access to any image in the Grid
            /// </summary>
            /// <param name="row">Row in Grid coordinates (as opposed to ImageBox)</param>
            /// <param name="column">Column in Grid coordinates (as opposed to ImageBox)</param>
            /// <returns></returns>
            public ImageControl this[int row, int column] => rows[row][column];

            /// <summary>
            /// Convenient access to any row in ImageBox
            /// </summary>
            /// <param name="index">Index of the row relative to the ImageList</param>
            /// <returns></returns>
            public LightBoxRow this[int index] => rows[index];

            public IEnumerable<LightBoxRow> Rows
            {
                // Yields rows one at a time over the live list, so adding or removing rows while a
                // caller is still enumerating makes the enumerator throw.
                get { foreach (LightBoxRow row in rows) yield return row; }
            }

            public LightBoxGrid(LightBox owner, int countColumns)
            {
                this.owner = owner;
                this.countColumns = countColumns;
                imagesByIndex = new Dictionary<int, ImageControl>();
                rows = new List<LightBoxRow>();
            }

            /// <summary>
            /// Appends the image, starting a new row when the current one is complete, and sets
            /// its GridIndex, RowIndex and ColumnIndex.
            /// </summary>
            public void Add(ImageControl image)
            {
                if (currentRow == null || currentRow.IsComplete)
                {
                    currentRow = new LightBoxRow(owner, countColumns) { RowIndex = rows.Count };
                    rows.Add(currentRow);
                }
                image.GridIndex = imagesByIndex.Count;
                image.RowIndex = currentRow.RowIndex;
                imagesByIndex[image.GridIndex] = image;
                currentRow.Add(image);
            }

            public void Dispose()
            {
                if (isDisposed)
                    return;
                isDisposed = true;
                foreach (LightBoxRow row in rows)
                    row.Dispose();
                foreach (ImageControl image in imagesByIndex.Values)
                    image.Dispose();
                rows.Clear();
                imagesByIndex.Clear();
            }
        }

        /// <summary>
        /// Helper class, mainly to define the lifespan of LightBoxRows as outlined in AddImageScope, but also to do the background thread handling of the AddImageSet.
        /// </summary>
        private class FolderScanner
        {
            private bool isScanning;
            private readonly LightBox owner;
            /// <summary>
            /// Static, so every FolderScanner instance locks on the same object.
            /// </summary>
            private static readonly object syncRoot = new object();

            public event AddImageSetStartEvent AddImageSetStarted;

            public event AddImageSetAddImageEvent AddImageSetImageAdded;

            public event AddImageSetFinishedEvent AddImageSetFinished;

            /// <summary>
            /// If this is true the background thread terminates ASAP, leaving the queue even. The background thread watches The lock object before it reads the next image,
            /// and as such the issue is taken care of. It uses this property of the lock object to check up on the Cancel-flag.
            /// </summary>
            public bool CancelScanning { private get; set; }

            public FolderScanner(LightBox owner)
            {
                this.owner = owner;
            }

            public void Start(string folder)
            {
                CancelScanning = false;
                owner.addImageThread = new Thread(() => Scan(folder)) { IsBackground = true };
                owner.addImageThread.Start();
            }

            /// <summary>
            /// Cancels a scan that is still running and waits for it, handling the calls it makes
            /// through Invoke meanwhile.
            /// </summary>
            public void Cancel()
            {
                CancelScanning = true;
                while (owner.addImageThread != null && !owner.addImageThread.Join(10))
                    Application.DoEvents();
            }

            private void Scan(string folder)
            {
                AddImageSetStarted?.Invoke();
                try
                {
                    foreach (string file in Directory.GetFiles(folder).Where(IsImageFile).OrderBy(file => file, StringComparer.OrdinalIgnoreCase))
                    {
                        lock (syncRoot)
                            if (CancelScanning)
                                break;
                        AddImageSetImageAdded?.Invoke(file);
                    }
                }
                finally
                {
                    AddImageSetFinished?.Invoke();
                }
            }

            private static bool IsImageFile(string file)
            {
                return new[] { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" }.Contains(Path.GetExtension(file).ToLowerInvariant());
            }
        }

        /// <summary>
        /// To improve performance
        /// </summary>
        private partial class LightBoxRow : IDisposable
        {
            /// <summary>
            /// The most images a row can hold, fixed for the life of the row.
            /// </summary>
            private readonly int capacity;
            private readonly LightBox owner;
            private readonly List<ImageControl> images;
            /// <summary>
            /// Kept as a counter so callers get the count without walking the list.
            /// </summary>
            private int countImages;

            /// <summary>
            /// Indexer. Please note that unlike the Grid where both row and column number are zero-based, the columns in a LightBoxRow are 1-based
            /// because we use 0 to indicate that we search the Column number
            /// </summary>
            /// <param name="column">1-indexed column number (1..CountColumns)</param>
            /// <returns></returns>
            public ImageControl this[int column] => images[column - 1];

            public int RowIndex { get; set; }

            /// <summary>
            /// True when the row holds as many images as its capacity.
            /// </summary>
            public bool IsComplete => countImages == capacity;

            /// <summary>
            /// The LightBox knows how big it is on the screen, so it settles this value. LightBoxRows don't know this.
            /// </summary>
            public bool IsCompletelyVisible { get; set; }

            public bool IsPartlyVisible { get; set; }

            /// <summary>
            /// Check if the row's first image is visible. This doesn't guarantee that images in the rear are also visible, if the LightBox has been scrolled partly off to the left.
            /// </summary>
            public bool IsVisible => FirstImage != null && FirstImage.IsVisible;

            public IEnumerable<ImageControl> Images
            {
                get
                {
                    // Iterates the live list, so the row must not gain or lose images while a
                    // caller is still enumerating.
                    foreach (ImageControl image in images)
                    {
                        yield return image;
                    }
                }
            }

            /// <summary>
            /// The eventual ImageSize after the LightBox has been resized etc ... scales the rows
            /// </summary>
            public int Dimension { get; }

            /// <summary>
            /// Read from the row's own list, so an empty row has no last image.
            /// </summary>
            internal ImageControl LastImage => countImages == 0 ? null : images[countImages - 1];

            internal ImageControl FirstImage => images.FirstOrDefault();

            public LightBoxRow(LightBox owner, int capacity)
            {
                this.owner = owner;
                this.capacity = capacity;
                images = new List<ImageControl>();
            }

            /// <summary>
            /// Appends the image and gives it the next 1-based column.
            /// </summary>
            public void Add(ImageControl image)
            {
                images.Add(image);
                image.ColumnIndex = ++countImages;
            }

            public void Dispose()
            {
                images.Clear();
                countImages = 0;
            }
        }
    }
}
