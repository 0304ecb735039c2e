/*
 * Checks DlgEnterNumber's Enter and Escape handling and the order of Suspension's two callbacks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using com.mivenia.framework;
using Xunit;

public class SmallPartsTests
{
    [Fact]
    public void EnterAcceptsOnlyAWholeNumberInRangeAndEscapeCancels()
    {
        using (DlgEnterNumber dialog = new DlgEnterNumber(1, 12))
        {
            dialog.Show();
            TextBox text = dialog.Controls.OfType<TextBox>().Single();
            Label label = dialog.Controls.OfType<Label>().Single();
            // The label states the allowed range.
            Assert.Contains("1 to 12", label.Text);
            // Empty, non-numeric and out-of-range input all leave the result None, and the label
            // does not gain the error text.
            foreach (string wrong in new[] { "", "abc", "13" })
            {
                text.Text = wrong;
                Helpers.Key(text, Keys.Enter);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                Assert.DoesNotContain("Enter a whole number", label.Text);
            }
            // A whole number inside 1 to 12 closes with OK and is exposed as Number.
            text.Text = "7";
            Helpers.Key(text, Keys.Enter);
            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            Assert.Equal(7, dialog.Number);
        }
        using (DlgEnterNumber dialog = new DlgEnterNumber(1, 12))
        {
            dialog.Show();
            Helpers.Key(dialog.Controls.OfType<TextBox>().Single(), Keys.Escape);
            Assert.Equal(DialogResult.Cancel, dialog.DialogResult);
        }
    }

    [Fact]
    public void SuspensionSuspendsAtOnceAndResumesOnDispose()
    {
        List<string> calls = new List<string>();
        // The suspend callback runs in the constructor, and resume runs only on Dispose, with
        // true.
        using (new Suspension(() => calls.Add("suspend"), layout => calls.Add("resume " + layout)))
            Assert.Equal(new[] { "suspend" }, calls);
        Assert.Equal(new[] { "suspend", "resume True" }, calls);
    }
}
