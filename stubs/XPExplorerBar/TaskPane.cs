// Stands in for TaskPane of the outside XPExplorerBar control library, which cannot be had.
// A small replacement written from the program's callers (ChooseTimeTableForm): only the members they use.
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace XPExplorerBar
{
    /// <summary>
    /// Scrolling panel that stacks its Expandos one below the other, 12 pixels apart, over a
    /// vertical gradient from CustomSettings.GradientStartColor (top) to GradientEndColor (bottom).
    /// </summary>
    public class TaskPane : Panel, ISupportInitialize
    {
        private const int Gap = 12;
        private TaskPaneSettings customSettings = new TaskPaneSettings();

        public TaskPane()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public TaskPaneSettings CustomSettings
        {
            get { return customSettings; }
        }

        public ControlCollection Expandos
        {
            get { return Controls; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // An Expando that collapses, expands or gets a new ExpandedHeight changes its height,
            // which lays the pane out again, so the groups below it move. The base layout (scroll
            // bars, anchors) runs first; DisplayRectangle then holds the scroll offset and the
            // width left beside the scroll bar.
            base.OnLayout(levent);
            Rectangle area = DisplayRectangle;
            int y = area.Y + Gap;
            foreach (Control control in Controls)
            {
                if (control is Expando && control.Visible)
                {
                    control.SetBounds(area.X + Gap, y, area.Width - 2 * Gap, control.Height);
                    y += control.Height + Gap;
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, customSettings.GradientStartColor, customSettings.GradientEndColor, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate(true);
        }
    }

    /// <summary>
    /// The pane colours the program sets.
    /// </summary>
    public class TaskPaneSettings
    {
        public Color GradientStartColor = Color.White;
        public Color GradientEndColor = Color.White;
    }
}
