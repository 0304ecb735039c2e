/*
 * Covers how images enter a LightBox and how layout follows. AddImageSet loads a folder in the
 * background, so tests pump messages until AddImageSetFinished has fired the expected number of
 * times. AddImage reports either at once or, inside AddImageScope, when the outermost scope ends.
 * Other tests check lazy thumbnail reading, columns and pages against width and scroll, and the
 * static ImageControl defaults. Each Helpers folder also contains notes.txt, which set loading
 * skips.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using com.mivenia.framework;
using Xunit;

public class LoadingTests
{
    [Fact]
    public void AddImageSetAddsImageFilesInNameOrderReportsOnceAndCancelsOrAppends()
    {
        LightBox box = Helpers.Box();
        string folder = Helpers.Folder(Color.Red, Color.Green, Color.Blue);
        // Renaming 01.png to 04.png makes name order differ from creation order. The result 02,
        // 03, 04 shows sorting by name, and notes.txt is left out.
        File.Move(Path.Combine(folder, "01.png"), Path.Combine(folder, "04.png"));
        int finished = 0;
        List<int> counts = new List<int>();
        box.AddImageSetFinished += () => finished++;
        box.CountImagesChanged += (images, rows, pages, perPage) => counts.Add(images);
        box.AddImageSet(folder);
        Helpers.Pump(() => finished == 1);
        Assert.Equal(new[] { "02.png", "03.png", "04.png" }, Helpers.Thumbnails(box).Select(image => image.ImageFileName));
        // The set is reported once, as a single count of 3, not once per file.
        Assert.Equal(new[] { 3 }, counts);

        string other = Helpers.Folder(Color.Black);
        // Both back-to-back sets raise AddImageSetFinished, yet only the second folder's 01.png
        // remains.
        box.AddImageSet(folder);
        box.AddImageSet(other);
        Helpers.Pump(() => finished == 3);
        Assert.Equal(new[] { "01.png" }, Helpers.Thumbnails(box).Select(image => image.ImageFileName));

        // The append flag is static, so it is reset in finally for later tests. With it set, the
        // folder's three files follow the existing 01.png instead of replacing it.
        LightBox.AddImageScope.AddAtEndSetting = true;
        try
        {
            box.AddImageSet(folder);
            Helpers.Pump(() => finished == 4);
        }
        finally
        {
            LightBox.AddImageScope.AddAtEndSetting = false;
        }
        Assert.Equal(new[] { "01.png", "02.png", "03.png", "04.png" }, Helpers.Thumbnails(box).Select(image => image.ImageFileName));
        Assert.Equal(4, box.CountImages);
        box.FindForm().Dispose();
    }

    [Fact]
    public void AddImageReportsAtOnceFromAnyThreadAndNestedScopesReportOnce()
    {
        LightBox box = Helpers.Box();
        string[] files = Helpers.Images(Helpers.Folder(Color.Red, Color.Green, Color.Blue));
        int finished = 0;
        List<int> counts = new List<int>();
        box.AddImageSetFinished += () => finished++;
        box.CountImagesChanged += (images, rows, pages, perPage) => counts.Add(images);
        // Outside any scope, one AddImage is reported at once.
        box.AddImage(files[0]);
        Assert.Equal(new[] { 1 }, counts);
        // Nested scopes with true defer reporting until the outermost one is disposed. That gives
        // a single count change to 3 and one finished event.
        using (new LightBox.AddImageScope(box, true))
        {
            using (new LightBox.AddImageScope(box, true))
                box.AddImage(files[1]);
            // An AddImage from a worker thread is deferred too. Pump keeps the message loop
            // running while the task completes.
            Task other = Task.Run(() => box.AddImage(files[2]));
            Helpers.Pump(() => other.IsCompleted);
            Assert.Equal(new[] { 1 }, counts);
            Assert.Equal(0, finished);
        }
        Assert.Equal(new[] { 1, 3 }, counts);
        Assert.Equal(1, finished);
        // Navigating back from files[2] lands on files[1], so the thread-added file sits after the
        // others.
        box.Current = files[2];
        box.Navigate(true);
        Assert.Equal(files[1], box.Current);
        box.FindForm().Dispose();
    }

    [Fact]
    public void ThumbnailsAreReadWhenFirstShownAndAnUnreadableFileLeavesAnEmptyFrame()
    {
        LightBox box = Helpers.Box(420, 300, 100);
        string folder = Helpers.Folder(Enumerable.Repeat(Color.Red, 16).ToArray());
        // Overwriting 02.png with text makes that thumbnail unreadable.
        File.WriteAllText(Path.Combine(folder, "02.png"), "not an image");
        using (new LightBox.AddImageScope(box, true))
            foreach (string file in Helpers.Images(folder))
                box.AddImage(file);
        // After pumping, the first thumbnail shown has its bitmap. images[15] is outside the two
        // visible rows and stays unread, and the unreadable file stays null.
        Helpers.Pump();
        ImageControl[] images = Helpers.Thumbnails(box);
        Assert.Equal("01.png", images[0].Controls.OfType<CheckBox>().Single().Text);
        Assert.NotNull(images[0].Image);
        Assert.Null(images[1].Image);
        Assert.Null(images[15].Image);
        using (Bitmap shot = new Bitmap(images[0].Width, images[0].Height))
        {
            images[0].DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
            // Pixel (50, 50) is the centre of a 100-pixel thumbnail. It is red where the bitmap
            // loaded and not red in the empty frame.
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(50, 50).ToArgb());
            images[1].DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
            Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(50, 50).ToArgb());
        }
        box.FindForm().Dispose();
    }

    [Fact]
    public void LayoutAndPagesFollowTheWidthAndTheScrollPosition()
    {
        LightBox box = Helpers.Box(420, 300, 100);
        List<string> pages = new List<string>();
        box.PagesChanged += (count, page) => pages.Add(count + " " + page.Description);
        using (new LightBox.AddImageScope(box, true))
            foreach (string file in Helpers.Images(Helpers.Folder(Enumerable.Repeat(Color.Red, 12).ToArray())))
                box.AddImage(file);
        // Visible rows are derived from the measured row height. If two rows fit, a page holds 8
        // images, pages are (12 + 7) / 8 = 2, and the description is "Page 1 (1-8)".
        int rowHeight = Helpers.Thumbnails(box)[0].Height, visibleRows = 300 / rowHeight;
        Assert.Equal(4, box.CountColumns);
        Assert.Equal(3, box.CountRows);
        Assert.Equal(visibleRows, box.CountRowsCompletelyVisible);
        Assert.Equal(visibleRows * 4, box.CountImagesPerPage);
        Assert.Equal((12 + visibleRows * 4 - 1) / (visibleRows * 4), box.CountPages);
        Assert.Equal($"Page 1 (1-{visibleRows * 4})", box.CurrentPage.Description);

        pages.Clear();
        // Narrowing to 220 leaves 2 columns and 6 rows, and raises PagesChanged exactly once with
        // the new page count.
        box.FindForm().ClientSize = new Size(220, 300);
        Helpers.Pump();
        Assert.Equal(2, box.CountColumns);
        Assert.Equal(6, box.CountRows);
        Assert.Equal(new[] { $"{(12 + visibleRows * 2 - 1) / (visibleRows * 2)} Page 1 (1-{visibleRows * 2})" }, pages);

        ScrollableControl panel = (ScrollableControl)box.Controls[0];
        // Scrolling down six rows reaches the last page, which ends at image 12. It raises one
        // more PagesChanged.
        panel.AutoScrollPosition = new Point(0, 6 * rowHeight);
        Helpers.Raise(panel, "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, 0));
        Assert.Equal(box.CountPages, box.CurrentPage.Number);
        Assert.Equal(12, box.CurrentPageNumberMax);
        Assert.Equal(2, pages.Count);
        box.FindForm().Dispose();
    }

    [Fact]
    public void DefaultImageSizeAndBackgroundColorReachTheLightBox()
    {
        LightBox box = Helpers.Box(420, 300, 100);
        foreach (string file in Helpers.Images(Helpers.Folder(Color.Red, Color.Green, Color.Blue)))
            box.AddImage(file);
        Helpers.Pump();
        ImageControl first = Helpers.Thumbnails(box)[0];
        Assert.NotNull(first.Image);
        List<int> sizes = new List<int>();
        box.ImageSizeChanged += size => sizes.Add(size);
        try
        {
            // DefaultImageSize is static, yet each change raises ImageSizeChanged on this existing
            // box. Restoring it in finally gives the second event, 100.
            ImageControl.DefaultImageSize = 190;
        }
        finally
        {
            ImageControl.DefaultImageSize = 100;
        }
        Assert.Equal(new[] { 190, 100 }, sizes);
        // Resizing to 190 widens each thumbnail and drops its loaded bitmap, and 420 pixels then
        // fit only 2 columns.
        box.ImageSize = 190;
        Assert.Equal(190, first.Width);
        Assert.Null(first.Image);
        Assert.Equal(2, box.CountColumns);

        // The static background colour reaches the box and every existing thumbnail.
        ImageControl.BackgroundColor = Color.Navy;
        Assert.Equal(Color.Navy, box.BackgroundColor);
        Assert.All(Helpers.Thumbnails(box), image => Assert.Equal(Color.Navy, image.BackColor));
        box.FindForm().Dispose();
    }
}
