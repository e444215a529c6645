// Stands in for SkinForm of the outside SkinLibrary, which cannot be had.
// A small replacement written from the program's callers (ChooseTimeTableForm): only the members they use.
using System.Windows.Forms;

namespace SkinLibrary
{
    /// <summary>
    /// A plain Form. SkinPassword is kept and nothing checks it.
    /// </summary>
    public class SkinForm : Form
    {
        private string skinPassword;

        public string SkinPassword
        {
            get { return skinPassword; }
            set { skinPassword = value; }
        }
    }
}
