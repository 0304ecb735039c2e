using System.ComponentModel;
using System.Windows.Forms;

namespace com.mivenia.framework
{
    /// <summary>
    /// Dialog that asks the user for a single whole number; the caller reads Number once the dialog
    /// has closed.
    /// </summary>
    public class DlgEnterNumber : Form
    {
        private readonly int maxNumber;
        private readonly int minNumber;
        private int number;
        private Label label1;
        private IContainer components = null;
        private TextBox txtBoxNr;

        /// <summary>
        /// Holds the last value stored in number, and 0 if nothing has been stored yet.
        /// </summary>
        public int Number
        {
            get { return number; }
        }
    }
}
