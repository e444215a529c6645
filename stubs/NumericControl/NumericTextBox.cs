// Stands in for NumericTextBox of the outside NumericControl library, which cannot be had.
// A small replacement written from the program's callers (SchoolInfoForm): only the members they use.
using System.ComponentModel;
using System.Windows.Forms;

namespace NumericControl
{
    /// <summary>
    /// TextBox that takes only the digits 0-9 from the keyboard, and one decimal point when
    /// AllowDecimal is true. Control keys such as backspace still work.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public bool AllowDecimal;

        public NumericTextBox(IContainer container)
        {
            container.Add(this);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (char.IsControl(e.KeyChar) || (e.KeyChar >= '0' && e.KeyChar <= '9'))
                return;
            // A point is taken when there is none yet, or when the one there is selected and so replaced.
            if (AllowDecimal && e.KeyChar == '.' && (Text.IndexOf('.') < 0 || SelectedText.IndexOf('.') >= 0))
                return;
            e.Handled = true;
        }
    }
}
