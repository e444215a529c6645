// Stands in for Expando of the outside XPExplorerBar control library, which cannot be had.
// A small replacement written from the program's callers (ChooseTimeTableForm): only the members they use.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPExplorerBar
{
    /// <summary>
    /// Group with a title bar (TitleImage and Text) over its Items. A click on the title bar
    /// collapses the group to the bar or expands it to ExpandedHeight. With AutoLayout the Items
    /// are stacked below the title bar at the group's width; without it they keep their own
    /// Locations. Animate is kept but the change is immediate.
    /// </summary>
    public class Expando : Control, ISupportInitialize
    {
        private const int HeaderHeight = 32;
        private const int Pad = 12;
        private bool collapsed;
        private int expandedHeight = 100;

        public bool Animate;
        public bool AutoLayout;
        public bool SpecialGroup;
        public Image TitleImage;

        public Expando()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.FromArgb(239, 243, 255);
        }

        public ControlCollection Items
        {
            get { return Controls; }
        }

        public int ExpandedHeight
        {
            get { return expandedHeight; }
            set
            {
                expandedHeight = value;
                if (!collapsed)
                    Height = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || e.Y >= HeaderHeight)
                return;
            collapsed = !collapsed;
            foreach (Control control in Controls)
                control.Visible = !collapsed;
            Height = collapsed ? HeaderHeight : expandedHeight;
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (AutoLayout)
            {
                int y = HeaderHeight + Pad;
                foreach (Control control in Controls)
                {
                    control.SetBounds(Pad, y, Width - 2 * Pad, control.Height);
                    y += control.Height + 4;
                }
            }
            base.OnLayout(levent);
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle header = new Rectangle(0, 0, Width, HeaderHeight);
            Color headerColor = SpecialGroup ? Color.FromArgb(33, 93, 198) : Color.FromArgb(198, 211, 247);
            Color titleColor = SpecialGroup ? Color.White : Color.FromArgb(33, 93, 198);
            using (SolidBrush brush = new SolidBrush(headerColor))
                g.FillRectangle(brush, header);
            int textLeft = 8;
            if (TitleImage != null)
            {
                g.DrawImage(TitleImage, new Rectangle(6, 4, 24, 24));
                textLeft = 36;
            }
            using (Font titleFont = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(g, Text, titleFont, new Rectangle(textLeft, 0, Width - textLeft - 24, HeaderHeight), titleColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);

            // A small arrow at the right of the title bar: up when expanded, down when collapsed.
            int cx = Width - 14, cy = HeaderHeight / 2;
            Point[] arrow = collapsed
                ? new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) }
                : new Point[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 2) };
            using (SolidBrush brush = new SolidBrush(titleColor))
                g.FillPolygon(brush, arrow);

            using (Pen pen = new Pen(headerColor))
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }
    }
}
