using System.Drawing;
using com.mivenia.framework;
using Xunit;

public class ViewerTests
{
    [Fact]
    public void NavigateMovesCurrentAndTheActiveImageAndStopsAtTheEnds()
    {
        LightBox box = Helpers.Box();
        string[] files = Helpers.Images(Helpers.Folder(Color.Red, Color.Green, Color.Blue));
        foreach (string file in files)
            box.AddImage(file);
        box.Current = files[1];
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
}
