/*
 * Tests walking through images with Navigate and the ImageDialog buttons, zooming and panning in
 * ZoomPictureBox, and handing the current image over from the dialog or through DoHandover. Filled
 * adds red, green and blue images one at a time and returns their paths in name order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using com.mivenia.framework;
using Xunit;

public class ViewerTests
{
    static (LightBox box, string[] files) Filled()
    {
        LightBox box = Helpers.Box();
        string[] files = Helpers.Images(Helpers.Folder(Color.Red, Color.Green, Color.Blue));
        foreach (string file in files)
            box.AddImage(file);
        return (box, files);
    }

    [Fact]
    public void NavigateMovesCurrentAndTheActiveImageAndStopsAtTheEnds()
    {
        var (box, files) = Filled();
        box.Current = files[1];
        // Navigate(true) steps back. The active thumbnail follows Current, and at the first image
        // the step leaves it unchanged.
        box.Navigate(true);
        Assert.Equal(files[0], box.Current);
        Assert.Equal(files[0], box.ActiveImageControl.ImagePath);
        Assert.False(box.HasPreviousImage);
        box.Navigate(true);
        Assert.Equal(files[0], box.Current);
        box.Navigate(false);
        box.Navigate(false);
        box.Navigate(false);
        Assert.Equal(files[2], box.Current);
        Assert.True(box.HasPreviousImage);
        Assert.False(box.HasNextImage);
        box.FindForm().Dispose();
    }

    [Fact]
    public void DialogShowsCurrentWalksWithItsButtonsAndKeepsItsSizeForTheNextOne()
    {
        var (box, files) = Filled();
        box.Current = files[1];
        using (ImageDialog dialog = new ImageDialog(box))
        {
            dialog.Show();
            // buttons[0] steps back and buttons[1] forward; each is disabled at its end.
            // buttons[2] ends the dialog, and the size it had is reused by the next ImageDialog.
            Button[] buttons = dialog.Controls.OfType<Button>().ToArray();
            Assert.Equal("02.png", dialog.Text);
            buttons[1].PerformClick();
            Assert.Equal("03.png", dialog.Text);
            Assert.Equal(files[2], box.ActiveImageControl.ImagePath);
            Assert.False(buttons[1].Enabled);
            buttons[0].PerformClick();
            buttons[0].PerformClick();
            Assert.Equal("01.png", dialog.Text);
            Assert.False(buttons[0].Enabled);
            Assert.True(buttons[1].Enabled);
            dialog.Size = new Size(500, 400);
            buttons[2].PerformClick();
        }
        using (ImageDialog dialog = new ImageDialog(box))
            Assert.Equal(new Size(500, 400), dialog.Size);
        box.FindForm().Dispose();
    }

    [Fact]
    public void WheelZoomsAboutTheCursorUpToThePixelLimitAndDraggingPans()
    {
        ZoomPictureBox picture = new ZoomPictureBox { Bounds = new Rectangle(0, 0, 200, 100) };
        // One wheel notch at the centre (100, 50) grows the box by 10% to 220x110. Shifting it by
        // (-10, -5) keeps the point under the cursor fixed.
        Helpers.Raise(picture, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 100, 50, 120));
        Assert.Equal(new Rectangle(-10, -5, 220, 110), picture.Bounds);
        // Zooming out about (0, 0) restores 200x100 and leaves the location at (-10, -5).
        Helpers.Raise(picture, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
        Assert.Equal(new Rectangle(-10, -5, 200, 100), picture.Bounds);
        // Dragging from (10, 10) to (30, 25) pans by (20, 15), so -10 + 20 and -5 + 15 give (10,
        // 10). Moving after the button is up does not pan.
        Helpers.Raise(picture, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
        Helpers.Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0));
        Helpers.Raise(picture, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 30, 25, 0));
        Helpers.Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 90, 90, 0));
        Assert.Equal(new Point(10, 10), picture.Location);
        // From 7900 pixels a further zoom step is refused, so the size stays.
        picture.Size = new Size(7900, 7900);
        Helpers.Raise(picture, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
        Assert.Equal(new Size(7900, 7900), picture.Size);
    }

    [Fact]
    public void EnterInTheDialogHandsCurrentOverAndATakenHandoverAsksTheQuery()
    {
        var (box, files) = Filled();
        box.Current = files[0];
        // Without a handover handler, DoHandover returns false.
        Assert.False(box.DoHandover());
        bool answer = false;
        List<string> calls = new List<string>();
        box.SingleImageHandedOverHandler = file => { calls.Add("handover " + file); return answer; };
        box.QueryHandedOverHandler = single => { calls.Add("query " + single); return false; };
        box.RequestClose += () => calls.Add("close");
        // Idle keeps firing in the modal loop. The first Enter is refused because answer is still
        // false, so the dialog stays open; the second is taken. The query then gets true, and
        // close follows although the query returned false.
        EventHandler enter = (sender, e) =>
        {
            foreach (ImageDialog dialog in Application.OpenForms.OfType<ImageDialog>().ToList())
            {
                Helpers.Key(dialog.Controls.OfType<Button>().First(), Keys.Enter);
                answer = true;
            }
        };
        Application.Idle += enter;
        Helpers.Raise(Helpers.Thumbnails(box)[1], "OnDoubleClick", EventArgs.Empty);
        Application.Idle -= enter;
        Assert.Equal(new[] { "handover " + files[1], "handover " + files[1], "query True", "close" }, calls);

        calls.Clear();
        // The double-click made files[1] Current, so DoHandover repeats the taken sequence and
        // returns true.
        Assert.True(box.DoHandover());
        Assert.Equal(new[] { "handover " + files[1], "query True", "close" }, calls);
        box.FindForm().Dispose();
    }
}
