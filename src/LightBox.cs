using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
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
        /// Backing fields. The auto-properties with the same names have their own storage, so a
        /// write to one side does not show up on the other.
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
        public bool DisableTooltips { get; set; }

        /// <summary>
        /// Auto-property with its own storage, separate from the isReactivating field.
        /// </summary>
        private bool IsReactivating { get; set; }

        /// <summary>
        /// When jumping from page to page using CheckPages, sometimes the destination row is placed somewhere in the middle (in theory it could be in the last row), like in the middle
        /// of the visible range, in order for the user to make it seem as if they didn't leave the LightBox. The number of rows between the destination row and the top is what we call
        /// the RowOffset.
        /// </summary>
        public int RowOffset { get; set; }

        /// <summary>
        /// The number of images already loaded into the ImageBox.
        /// </summary>
        public int CountLoadedImages { get; }

        /// <summary>
        /// The number of images displaced given a certain Query Result.
        /// </summary>
        public int CountImagesInFlowLayoutPanel { get; }

        /// <summary>
        /// This LightBox is used for certain Forms, without being attached to a Query. Examples are ApplyTemplate, ApplyColorProfile, MultipleImageSelect, AddReferenceImageSet.
        /// </summary>
        public bool IsAttachedToQuery { get; }

        /// <summary>
        /// When the scrollbar has been pushed to a spot where it has to load images that are not loaded yet, it calls the method indirectly loadImageBoxRows to ask
        /// the query for more images
        /// </summary>
        public ProvideImageHandler ImageProvider { get; set; }

        private Mode ImageMode { get; set; }

        /// <summary>
        /// WHen the parent-query is executed this indicates how many images we expect from the parent
        /// </summary>
        private int CountImagesExpectedFromQuery { get; set; }

        /// <summary>
        /// Get-only auto-property with no initializer, so it keeps its default of 0 unless the
        /// constructor sets it.
        /// </summary>
        public int VirtualImageWindowSize { get; }

        /// <summary>
        /// Any image that is presently selected
        /// </summary>
        public IEnumerable<string> SelectedImageFileNames { get; }

        private Panel LightBoxPanel { get; }

        public int ImageSize { get; set; }

        /// <summary>
        /// The number of rows of images in the LightBox
        /// </summary>
        public int CountRows { get; set; }

        /// <summary>
        /// The number of columns of images in the LightBox
        /// </summary>
        public int CountColumns { get; set; }

        /// <summary>
        /// The number of PageMarks calculated from the current size and location of the LightBox
        /// </summary>
        public int CountPages { get; private set; }

        /// <summary>
        /// the total of all images loaded into the underlying grid.
        /// </summary>
        public int CountImages { get; set; }

        public int CountRowsCompletelyVisible { get; set; }

        public int CountRowsPartlyVisible { get; set; }

        public int CountRowsVisible { get; }

        /// <summary>
        /// Private setter; the value is reported to clients together with the other counts in
        /// CountImagesChanged.
        /// </summary>
        public int CountImagesPerPage { get; private set; }

        public int CountRowsPerPage { get; }

        public int MaxLoadedRowIndex { get; }

        /// <summary>
        /// The lowest pagenumber of any image in the ActiveImageRow
        /// </summary>
        public int CurrentPageNumberMin { get; }

        /// <summary>
        /// The highest pagenumber of any image in the ActiveImageRow
        /// </summary>
        public int CurrentPageNumberMax { get; }

        public Page CurrentPage { get; }

        /// <summary>
        /// Number of Selected images. Usually this value is, of course, placed for better access into a local int.
        /// </summary>
        public int CountSelectedImages { get; set; }

        public int CountVisibleImages { get; }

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
        private IEnumerable<ImageControl> Images { get; }

        /// <summary>
        /// All images in the grid in reverse order
        /// </summary>
        private IEnumerable<ImageControl> ImagesReverse { get; }

        /// <summary>
        /// All selected images in the grid
        /// </summary>
        private IEnumerable<ImageControl> SelectedImages { get; }

        /// <summary>
        /// By definition the top left corner of the grid.
        /// </summary>
        private ImageControl FirstImage { get; }

        /// <summary>
        /// The first image in the Grid that is completely shown, as opposed to the first image image in Grid.
        /// </summary>
        private ImageControl FirstCompletelyVisibleImage { get; }

        /// <summary>
        /// As opposed to FirstImage, we want IsVisible to be True
        /// </summary>
        private ImageControl FirstVisibleImage { get; }

        /// <summary>
        /// All visible images in the grid in reverse order
        /// </summary>
        private IEnumerable<ImageControl> VisibleImagesReverse { get; }

        private ImageControl LastVisibleImage { get; }

        private ImageControl LastImage { get; }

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
        private bool ActiveImageHasLeftImage { get; }

        private ImageControl ActiveImageLeftImage { get; }

        private bool ActiveImageHasRightImage { get; }

        private ImageControl ActiveImageRightImage { get; }

        private bool ActiveImageHasTopImage { get; }

        private ImageControl ActiveImageTopImage { get; }

        /// <summary>
        /// The image reached by wrapping from the active image into the row above it.
        /// </summary>
        private ImageControl ActiveImageTopContinuationImage { get; }

        /// <summary>
        /// The image reached by wrapping from the active image into the row below it.
        /// </summary>
        private ImageControl ActiveImageBottomContinuationImage { get; }

        /// <summary>
        /// True when the image above the active image exists but is scrolled out of view.
        /// </summary>
        private bool ActiveImageHasInvisibleTopImage { get; }

        /// <summary>
        /// Active image has a bottom image
        /// </summary>
        private bool ActiveImageHasBottomImage { get; }

        private ImageControl ActiveImageBottomImage { get; }

        private bool ActiveImageHasInvisibleBottomImage { get; }

        public int CurrentRowIndex { get; }

        public int CurrentColumnIndex { get; }

        /// <summary>
        /// The Active image is the one hovered by the user (If there is no hover, this value will be set to the first visible image, upon the first redraw).
        /// The active image is the immediate subject for all moving and detail activity)
        /// </summary>
        public ImageControl ActiveImageControl { get; set; }

        /// <summary>
        /// Sometimes you want the Tooltip not to display the Image Name, as such as Page Marks, where you assign a page for Page Calculation, and such.
        /// </summary>
        public ConvertImageToolTip ImageTooltipConverter { get; set; }

        /// <summary>
        /// Null if the LightBox isn't opened in DetailBehavior.ImageSelect-mode .
        /// </summary>
        public SingleImageSelectedHandler OneImageSelectedHandler { get; set; }

        /// <summary>
        /// Null if the LightBox isn't opened in single image QHO mode. A boolean is returned, where true means there are images yet
        /// to be ingested, or begin ingested from the query handed over. In QHO mode you typically want to have the button that
        /// represents this specific control disabled if there are no more images to be QHO'ed
        /// </summary>
        public QueryHandoverHandler QueryHandedOverHandler { get; set; }

        /// <summary>
        /// We usually want to fire this event when in QueryHandedOverHandler and the user presses the button that represents this
        /// DetailBehavior.SingleImageHandOver-mode. Note that unlike OneImageSelectedHandler, the username can't pass itself as the ReturnValue, but expects
        /// CurrentImageFileName to be set true and called before DoHandover
        /// </summary>
        public SingleImageHandoverHandler SingleImageHandedOverHandler { get; set; }

        /// <summary>
        /// The LightBox, if opened in image-accept mode, will will call back with the selected Image and trigger this event. When in page-accept-mode ManyImageAcceptedHandler must accompany this delegate.
        /// </summary>
        public SingleImageAcceptedHandler OneImageAcceptedHandler { get; set; }

        /// <summary>
        /// The LightBox, if opened in page-accept-mode, will will call back with the selected Images and trigger this event.
        /// </summary>
        public MultipleImagesAcceptedHandler ManyImageAcceptedHandler { get; set; }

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
        public bool CloseOnAccept { get; set; }

        /// <summary>
        /// If the user settles temporarily on an image in QHO mode, while the round trip between client and server isn't complete. Here we can a Filename, so that if
        /// the user accepts, that will be the chosen one.
        /// </summary>
        public string Current { get; set; }

        /// <summary>
        /// Either QH-one-image, or Image Select Mode
        /// </summary>
        public bool SingleImage { get; }

        /// <summary>
        /// Get-only with no initializer, so it stays false unless the constructor sets it.
        /// </summary>
        public bool HasPreviousImage { get; }

        public bool HasNextImage { get; }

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

            public string Description { get; }

            /// <summary>
            /// Get-only auto-property, separate from the number field, so a value written to the
            /// field does not show up here.
            /// </summary>
            public int Number { get; }

            public int NumberMin { get; }

            public int NumberMax { get; }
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
            private readonly bool opCoverUp;

            /// <summary>
            /// The LightBox this scope covers while images are being added.
            /// </summary>
            private readonly LightBox opParent;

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
            public int CountRows { get; }

            /// <summary>
            /// Images currently loaded. For performance, we keep these as counters and don't traverse the Grid all the time.
            /// </summary>
            public int CountLoadedImages { get; }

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
                get { foreach (LightBoxRow temp in rows) yield return temp; }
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
            private static readonly object syncRoot;

            public event AddImageSetStartEvent AddImageSetStarted;

            public event AddImageSetAddImageEvent AddImageSetImageAdded;

            /// <summary>
            /// Ends in 2 to keep it apart from the LightBox event AddImageSetFinished.
            /// </summary>
            public event AddImageSetFinishedEvent AddImageSetFinished2;

            /// <summary>
            /// If this is true the background thread terminates ASAP, leaving the queue even. The background thread watches The lock object before it reads the next image,
            /// and as such the issue is taken care of. It uses this property of the lock object to check up on the Cancel-flag.
            /// </summary>
            public bool CancelScanning { private get; set; }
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
            public bool IsComplete { get; }

            /// <summary>
            /// The LightBox knows how big it is on the screen, so it settles this value. LightBoxRows don't know this.
            /// </summary>
            public bool IsCompletelyVisible { get; set; }

            public bool IsPartlyVisible { get; set; }

            /// <summary>
            /// Check if the row's first image is visible. This doesn't guarantee that images in the rear are also visible, if the LightBox has been scrolled partly off to the left.
            /// </summary>
            public bool IsVisible { get; }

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
            internal ImageControl LastImage { get; }

            internal ImageControl FirstImage { get; }
        }
    }
}
