// Stands in for TaskItem of the outside XPExplorerBar control library, which cannot be had.
// A small replacement written from the program's callers (ChooseTimeTableForm): only the members they use.
using System.Drawing;
using System.Windows.Forms;

namespace XPExplorerBar
{
    /// <summary>
    /// Link-style button: no border, blue text after its Image, a hand cursor.
    /// </summary>
    public class TaskItem : Button
    {
        public TaskItem()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.MouseOverBackColor = Color.Transparent;
            FlatAppearance.MouseDownBackColor = Color.Transparent;
            BackColor = Color.Transparent;
            ForeColor = Color.FromArgb(33, 93, 198);
            ImageAlign = ContentAlignment.MiddleLeft;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            TextAlign = ContentAlignment.MiddleLeft;
            Cursor = Cursors.Hand;
        }
    }
}
