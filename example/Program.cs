// LightBoxDemo FOLDER [--select|--accept-single|--accept-multiple|--handover|--query]
//   [--close-on-accept] [--size N] [--color NAME]
// A form with a LightBox docked; every LightBox event and handler call is written to standard
// output, one line each. Ctrl+G asks for a number with DlgEnterNumber.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.mivenia.framework;

static class Program
{
    static void Print(string name, params object[] args) => Console.WriteLine(name + " " + string.Join(" ", args));

    [STAThread]
    static void Main(string[] args)
    {
        // The folder is always the first argument. Flags may follow in any order, because has
        // matches exact strings anywhere in args.
        string folder = args[0];
        Func<string, bool> has = flag => args.Contains(flag);
        // KeyPreview lets the form's KeyDown see Ctrl+G before the focused thumbnail does.
        Form form = new Form { Text = "LightBoxDemo", Size = new Size(900, 600), KeyPreview = true };
        LightBox box = new LightBox { Dock = DockStyle.Fill };
        form.Controls.Add(box);
        box.AddImageSetFinished += () => Print("AddImageSetFinished");
        box.CountImagesChanged += (images, rows, pages, perPage) => Print("CountImagesChanged", images, rows, pages, perPage);
        box.PagesChanged += (pages, page) => Print("PagesChanged", pages, page.Description);
        box.ActiveImageChanged += number => Print("ActiveImageChanged", number);
        box.ControlHovered += text => Print("ControlHovered", text);
        box.CountSelectedImagesChanged += count => Print("CountSelectedImagesChanged", count);
        box.ImageSizeChanged += size => Print("ImageSizeChanged", size);
        // Closing the form here ends Application.Run and so the program.
        box.RequestClose += () => { Print("RequestClose"); form.Close(); };
        // Index 0 is the folder, so only a later match counts, and the value is the next argument.
        // Both settings are static and apply to every ImageControl.
        int option = Array.IndexOf(args, "--size");
        if (option > 0)
            ImageControl.DefaultImageSize = int.Parse(args[option + 1]);
        option = Array.IndexOf(args, "--color");
        if (option > 0)
            ImageControl.BackgroundColor = Color.FromName(args[option + 1]);
        box.CloseOnAccept = has("--close-on-accept");
        // Each flag installs a handler that prints its call. The handover handlers return true, so
        // a handover is always taken.
        if (has("--select"))
            box.OneImageSelectedHandler = file => Print("OneImageSelectedHandler", file);
        if (has("--accept-single"))
        {
            box.AcceptSingleImages = true;
            box.OneImageAcceptedHandler = file => Print("OneImageAcceptedHandler", file);
        }
        if (has("--accept-multiple"))
        {
            box.AcceptMultipleImages = true;
            box.ManyImageAcceptedHandler = files => Print("ManyImageAcceptedHandler", string.Join(" ", files));
        }
        if (has("--handover"))
        {
            box.SingleImageHandedOverHandler = file => { Print("SingleImageHandedOverHandler", file); return true; };
            box.QueryHandedOverHandler = single => { Print("QueryHandedOverHandler", single); return true; };
        }
        form.KeyDown += (sender, e) =>
        {
            // KeyData must equal Ctrl+G exactly, so Ctrl+Shift+G is ignored.
            if (e.KeyData != (Keys.Control | Keys.G))
                return;
            // The dialog accepts 1 to the current image count. The number is printed only when it
            // closes with OK.
            using (DlgEnterNumber dialog = new DlgEnterNumber(1, box.CountImages))
                if (dialog.ShowDialog(form) == DialogResult.OK)
                    Print("DlgEnterNumber", dialog.Number);
        };
        // Loading starts once the form is first shown. Without --query the whole folder is loaded
        // as a set.
        form.Shown += (sender, e) =>
        {
            if (!has("--query"))
            {
                box.AddImageSet(folder);
                return;
            }
            // Only image extensions are kept, compared lower-cased, and files are sorted
            // case-insensitively so provider windows follow name order.
            string[] files = Directory.GetFiles(folder).Where(file => new[] { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" }.Contains(Path.GetExtension(file).ToLowerInvariant())).OrderBy(file => file, StringComparer.OrdinalIgnoreCase).ToArray();
            // The provider gets a count and a 1-based start. For count 8 and start 9,
            // Skip(8).Take(8) adds files[8] to files[15], or fewer at the end of the folder.
            box.ImageProvider = (count, start) =>
            {
                Print("ImageProvider", count, start);
                foreach (string file in files.Skip(start - 1).Take(count))
                    box.AddImage(file);
            };
        };
        Application.Run(form);
    }
}
