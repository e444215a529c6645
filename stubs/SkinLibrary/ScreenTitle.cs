// Stands in for ScreenTitle of the outside SkinLibrary, which cannot be had.
// A small replacement written from the program's callers (ChooseTimeTableForm): only the members they use.
using System.ComponentModel;
using System.Windows.Forms;

namespace SkinLibrary
{
    /// <summary>
    /// A plain Label for a screen's title, sized to its text.
    /// </summary>
    public class ScreenTitle : Label
    {
        public ScreenTitle(IContainer container)
        {
            container.Add(this);
            AutoSize = true;
        }
    }
}
