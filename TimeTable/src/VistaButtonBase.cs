/*
 * Tracks a Button's hover and press look in a field that subclasses read when painting, and builds
 * the shapes they draw with. Mouse enter, leave, down and up move the state through SetState,
 * which repaints only on a real change, while GetPath and getAlignment are helpers for the
 * painter.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TimeTable
{
    /// <summary>
    /// Base of VistaButton: tracks the mouse state that OnPaint chooses its colours by, and gives
    /// the rounded border path and the caption's StringFormat.
    /// </summary>
    public class VistaButtonBase : Button
    {
        public enum States
        {
            Normal,
            MouseOver,
            Pushed
        }

        protected States state = States.Normal;

        /// <summary>
        /// Comparing first avoids a repaint for each repeated event that leaves the state as it
        /// was.
        /// </summary>
        void SetState(States newState)
        {
            if (state != newState)
            {
                state = newState;
                Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            SetState(States.MouseOver);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            SetState(States.Normal);
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the left button shows the pushed look; other buttons leave the state alone.
            if (e.Button == MouseButtons.Left)
                SetState(States.Pushed);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing over the button returns to the hover look, while releasing after dragging
            // off goes to Normal.
            SetState(ClientRectangle.Contains(e.Location) ? States.MouseOver : States.Normal);
            base.OnMouseUp(e);
        }

        /// <summary>
        /// The border of a button width x height with corners rounded by 3 pixels.
        /// </summary>
        protected GraphicsPath GetPath(int width, int height)
        {
            // d is the arcs' bounding square, a diameter of 6 for the 3-pixel radius; the arcs run
            // clockwise from the top left, so for width 75 the right-hand arcs start at x = 69.
            int d = 6;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(width - d, 0, d, d, 270, 90);
            path.AddArc(width - d, height - d, d, d, 0, 90);
            path.AddArc(0, height - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// TextAlign as a StringFormat.
        /// </summary>
        protected StringFormat getAlignment()
        {
            StringFormat sf = new StringFormat();
            int align = (int)TextAlign;
            // Each ContentAlignment value is one bit: 0x111 takes the three Left ones, 0x222 the
            // three Center ones, and the rest are Right. Example: MiddleCenter (0x20) gives Center
            // both ways.
            if ((align & 0x111) != 0)
                sf.Alignment = StringAlignment.Near;
            else if ((align & 0x222) != 0)
                sf.Alignment = StringAlignment.Center;
            else
                sf.Alignment = StringAlignment.Far;
            // Values below 0x010 are the Top row and values below 0x100 the Middle row.
            if (align < 0x010)
                sf.LineAlignment = StringAlignment.Near;
            else if (align < 0x100)
                sf.LineAlignment = StringAlignment.Center;
            else
                sf.LineAlignment = StringAlignment.Far;
            return sf;
        }
    }
}
