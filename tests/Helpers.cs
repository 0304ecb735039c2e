using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using com.mivenia.framework;
using Xunit;

// The controls share static state (LightBox.INSTANCE, the AddImageScope depth) and one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    /// <summary>A folder with one PNG a colour, named 01.png, 02.png ..., and a text file.</summary>
    public static string Folder(params Color[] colors)
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        for (int i = 0; i < colors.Length; i++)
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(colors[i]);
                bitmap.Save(Path.Combine(folder, $"{i + 1:00}.png"), ImageFormat.Png);
            }
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "not an image");
        return folder;
    }

    public static string[] Images(string folder) => Directory.GetFiles(folder, "*.png").OrderBy(file => file).ToArray();

    /// <summary>A shown form of the given client size with a LightBox docked in it.</summary>
    public static LightBox Box(int width = 420, int height = 300, int imageSize = 100)
    {
        Form form = new Form { ClientSize = new Size(width, height) };
        LightBox box = new LightBox { Dock = DockStyle.Fill };
        form.Controls.Add(box);
        form.Show();
        box.ImageSize = imageSize;
        Pump();
        return box;
    }

    public static void Pump(Func<bool> until = null)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        do
            Application.DoEvents();
        while (until != null && !until() && DateTime.Now < end);
    }

    public static void Raise(Control control, string method, EventArgs e) =>
        control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

    /// <summary>Sends a key as the message loop does for the focused control.</summary>
    public static void Key(Control control, Keys key)
    {
        Message message = Message.Create(control.Handle, 0x100, (IntPtr)(int)key, IntPtr.Zero);
        control.PreProcessMessage(ref message);
    }

    public static ImageControl[] Thumbnails(LightBox box) => box.Controls[0].Controls[0].Controls.Cast<ImageControl>().ToArray();
}
