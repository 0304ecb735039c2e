/*
 * Asks for a whole number within an inclusive range fixed at construction. Keys are handled in
 * ProcessCmdKey: Enter checks the trimmed text and either explains the problem in the label or
 * stores the value and ends the dialog with OK, while Escape ends it with Cancel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace com.mivenia.framework
{
    public class DlgEnterNumber : Form
    {
        private readonly int maxNumber;
        private readonly int minNumber;
        /// <summary>
        /// Stays 0 until Enter accepts a valid value, so read Number only after DialogResult.OK.
        /// </summary>
        private int number;
        private Label label1;
        private IContainer components = null;
        private TextBox txtBoxNr;

        public int Number
        {
            get { return number; }
        }

        public DlgEnterNumber(int minNumber, int maxNumber)
        {
            this.minNumber = minNumber;
            this.maxNumber = maxNumber;
            label1 = new Label { Location = new Point(12, 12), Size = new Size(300, 40), Text = $"Enter a whole number from {minNumber} to {maxNumber}." };
            txtBoxNr = new TextBox { Location = new Point(12, 56), Width = 300 };
            ClientSize = new Size(324, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Text = "Enter number";
            Controls.Add(label1);
            Controls.Add(txtBoxNr);
        }

        /// <summary>
        /// Enter accepts the number in txtBoxNr when it is a whole number within the range, and
        /// otherwise says in label1 why not; Escape cancels.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // With range 1 to 10, Enter on " 12 " parses 12 and leaves the dialog open with "12 is
            // not from 1 to 10."
            if (keyData == Keys.Escape)
                DialogResult = DialogResult.Cancel;
            else if (keyData != Keys.Enter)
                return base.ProcessCmdKey(ref msg, keyData);
            else if (!int.TryParse(txtBoxNr.Text.Trim(), out int value))
                label1.Text = txtBoxNr.Text.Trim().Length == 0 ? "Please enter a number." : $"\"{txtBoxNr.Text}\" is not a whole number.";
            else if (value < minNumber || value > maxNumber)
                label1.Text = $"{value} is not from {minNumber} to {maxNumber}.";
            else
            {
                number = value;
                DialogResult = DialogResult.OK;
            }
            // True for Escape and for every Enter, even rejected, so the key goes no further.
            return true;
        }
    }
}
