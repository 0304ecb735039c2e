/*
 * Drives a LightBox full of red thumbnails with simulated input and checks the resulting events,
 * active image, selection, accept callbacks and provider calls. Protected mouse handlers are
 * raised by reflection through Helpers.Raise, and keys go through Helpers.Key as key-down
 * messages. Each test disposes its form at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.mivenia.framework;
using Xunit;

public class InteractionTests
{
    /// <summary>
    /// Builds a 420x300 box with 100-pixel thumbnails and adds the files one at a time, outside any
    /// AddImageScope. It returns the thumbnails in grid order, so images[i] shows files[i].
    /// </summary>
    static (LightBox box, string[] files, ImageControl[] images) Filled(int count)
    {
        LightBox box = Helpers.Box(420, 300, 100);
        string[] files = Helpers.Images(Helpers.Folder(Enumerable.Repeat(Color.Red, count).ToArray()));
        foreach (string file in files)
            box.AddImage(file);
        return (box, files, Helpers.Thumbnails(box));
    }

    [Fact]
    public void HoverMakesTheActiveImageAndShowsTheConvertedTooltipUnlessDisabled()
    {
        var (box, files, images) = Filled(2);
        List<string> events = new List<string>();
        box.ActiveImageChanged += number => events.Add("active " + number);
        box.ControlHovered += text => events.Add("hovered " + text);
        // The tooltip component is a private field, so it is read by reflection to check the text
        // attached to each thumbnail.
        ToolTip toolTip = (ToolTip)typeof(LightBox).GetField("toolTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        // Entering the second thumbnail makes it active, reported with the 1-based number 2. The
        // hover is reported afterwards with the full path, which also becomes the tooltip.
        Helpers.Raise(images[1], "OnMouseEnter", EventArgs.Empty);
        Assert.Equal(new[] { "active 2", "hovered " + files[1] }, events);
        Assert.True(images[1].IsActive);
        Assert.Equal(files[1], toolTip.GetToolTip(images[1]));

        // The converter changes the hover text even with tooltips disabled ("#01.png"). Disabling
        // leaves the new thumbnail without a tooltip, and the earlier active thumbnail loses
        // IsActive.
        box.ImageTooltipConverter = path => "#" + Path.GetFileName(path);
        box.DisableTooltips = true;
        Helpers.Raise(images[0], "OnMouseEnter", EventArgs.Empty);
        Assert.Equal(new[] { "active 1", "hovered #01.png" }, events.Skip(2));
        Assert.False(images[1].IsActive);
        Assert.True(string.IsNullOrEmpty(toolTip.GetToolTip(images[0])));
        box.FindForm().Dispose();
    }

    [Fact]
    public void KeysMoveTheActiveImageWrapAtRowEndsAndStopAtTheEnds()
    {
        var (box, files, images) = Filled(10);
        // With 10 thumbnails in 420x300, 4 columns fit and two complete rows show, so a page holds
        // 8 images: row one is indexes 0-3, row two 4-7, row three 8-9.
        Assert.Equal(8, box.CountImagesPerPage);
        List<int> active = new List<int>();
        box.ActiveImageChanged += number => active.Add(number);
        // A key that does not navigate activates nothing.
        Helpers.Key(images[0], Keys.A);
        Assert.Null(box.ActiveImageControl);
        // Trace of GridIndex: the first Right activates image 1 and moves on, giving two events
        // (1, 2). End goes to 9; Right stays there; Left twice gives 7. Down stays at 7 because
        // index 11 does not exist. Right from a row end wraps to 8, and Up goes to 4. Home goes to
        // 0, where Left stays. PageDown moves 8 to index 8, and PageUp returns to 0.
        Keys[] keys = { Keys.Right, Keys.End, Keys.Right, Keys.Left, Keys.Left, Keys.Down, Keys.Right, Keys.Up, Keys.Down, Keys.Home, Keys.Left, Keys.PageDown, Keys.PageUp };
        List<int> positions = new List<int>();
        foreach (Keys key in keys)
        {
            Helpers.Key(images[0], key);
            positions.Add(box.ActiveImageControl.GridIndex);
        }
        Assert.Equal(new[] { 1, 9, 9, 8, 7, 7, 8, 4, 8, 0, 0, 8, 0 }, positions);
        // Keys that leave the position unchanged raise no ActiveImageChanged, so 13 keys give 11
        // events.
        Assert.Equal(new[] { 1, 2, 10, 9, 8, 9, 5, 9, 1, 9, 1 }, active);
        // End also scrolls the last thumbnail fully into view.
        Helpers.Key(images[0], Keys.End);
        Assert.True(images[9].IsCompletelyVisible);
        box.FindForm().Dispose();
    }

    [Fact]
    public void CheckBoxesAndTheRubberBandSelectWithCtrlKeepingTheEarlierSelection()
    {
        var (box, files, images) = Filled(8);
        List<int> counts = new List<int>();
        box.CountSelectedImagesChanged += count => counts.Add(count);
        // Setting IsSelected on a thumbnail directly still raises the selection-count event.
        images[5].IsSelected = true;
        Assert.Equal(new[] { 1 }, counts);

        // The grid is the child of the scroll panel that holds the thumbnails, the same path
        // Helpers.Thumbnails uses.
        Control grid = box.Controls[0].Controls[0];
        // Points 10 pixels inside the second and third thumbnails, in grid coordinates, give the
        // rubber band's corners.
        Point from = images[1].Location + new Size(10, 10), to = images[2].Location + new Size(10, 10);
        Helpers.Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
        Helpers.Raise(grid, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
        Helpers.Raise(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        // A plain drag replaces the earlier selection, so the count goes to 2 and images[5] is no
        // longer selected.
        Assert.Equal(new[] { 1, 2 }, counts);
        Assert.Equal(new[] { files[1], files[2] }, box.SelectedImageFileNames);

        // With true, the rectangle's image is added to the existing selection, giving 3.
        box.SelectRectangle(images[7].Bounds, true);
        Assert.Equal(new[] { 1, 2, 3 }, counts);
        Assert.Equal(new[] { files[1], files[2], files[7] }, box.SelectedImageFileNames);
        box.FindForm().Dispose();
    }

    [Fact]
    public void AcceptTakesTheFirstModeThatApplies()
    {
        var (box, files, images) = Filled(3);
        List<string> calls = new List<string>();
        box.RequestClose += () => calls.Add("close");
        // Hovering makes images[1] active. Enter on it then accepts that image unless a selection
        // applies.
        Helpers.Raise(images[1], "OnMouseEnter", EventArgs.Empty);
        void Accept(params string[] expected)
        {
            calls.Clear();
            Helpers.Key(images[1], Keys.Enter);
            Assert.Equal(expected, calls);
        }

        // With only the select handler set, SingleImage is true. Enter calls the handler and also
        // requests close, although CloseOnAccept is false.
        box.OneImageSelectedHandler = file => calls.Add("selected " + file);
        Assert.True(box.SingleImage);
        Accept("selected " + files[1], "close");
        box.OneImageSelectedHandler = null;

        box.AcceptMultipleImages = box.AcceptSingleImages = true;
        box.ManyImageAcceptedHandler = list => calls.Add("many " + string.Join(" ", list));
        box.OneImageAcceptedHandler = file => calls.Add("one " + file);
        // In accept mode with nothing selected, the active image goes to the single handler and no
        // close follows.
        Accept("one " + files[1]);
        // Once a selection exists, the many handler gets the selected files (files[2]), not the
        // active image. Close follows only after CloseOnAccept is set.
        images[2].IsSelected = true;
        Accept("many " + files[2]);
        box.CloseOnAccept = true;
        Accept("many " + files[2], "close");

        box.AcceptMultipleImages = box.AcceptSingleImages = false;
        string title = null;
        // ShowDialog blocks, so the dialog is closed from an Idle handler that runs inside its
        // modal loop. Its title is captured there.
        EventHandler closer = (sender, e) =>
        {
            foreach (ImageDialog dialog in Application.OpenForms.OfType<ImageDialog>().ToList())
            {
                title = dialog.Text;
                dialog.Close();
            }
        };
        Application.Idle += closer;
        // With no accept mode, a double-click opens the viewer titled with the file name and makes
        // that file Current.
        Helpers.Raise(images[0], "OnDoubleClick", EventArgs.Empty);
        Application.Idle -= closer;
        Assert.Equal("01.png", title);
        Assert.Equal(files[0], box.Current);
        box.FindForm().Dispose();
    }

    [Fact]
    public void ImageProviderIsAskedForAWindowWhenTheLastLoadedRowShowsAndNeverTwiceAtOnce()
    {
        LightBox box = Helpers.Box(420, 300, 100);
        string[] files = Helpers.Images(Helpers.Folder(Enumerable.Repeat(Color.Red, 20).ToArray()));
        List<string> calls = new List<string>();
        int depth = 0;
        // Records each request's count and 1-based start, and marks any request made while another
        // is still running. Skip(start - 1) turns start 9 into files[8] onward.
        box.ImageProvider = (count, start) =>
        {
            calls.Add(count + " " + start + (depth++ > 0 ? " nested" : ""));
            foreach (string file in files.Skip(start - 1).Take(count))
                box.AddImage(file);
            depth--;
        };
        // Setting the provider at once asks for two windows of 8 (1-8 and 9-16) and marks the box
        // as attached.
        Assert.True(box.IsAttachedToQuery);
        Assert.Equal(new[] { "8 1", "8 9" }, calls);
        ScrollableControl panel = (ScrollableControl)box.Controls[0];
        // Scrolling to the bottom twice produces only one further request, from 17. It yields the
        // last 4 of 20 files, and no request is ever nested.
        for (int i = 0; i < 2; i++)
        {
            panel.AutoScrollPosition = new Point(0, 10000);
            Helpers.Raise(panel, "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, 0));
        }
        Assert.Equal(new[] { "8 1", "8 9", "8 17" }, calls);
        Assert.Equal(20, box.CountLoadedImages);
        box.FindForm().Dispose();
    }
}
