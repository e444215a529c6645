/*
 * Paints a glossy button whose look comes from one of three colour sets, picked by the current
 * mouse state. The constructor fills the normal, hover and pressed sets, and OnPaint reads the
 * chosen set on each paint. Layers are painted in order, each over the last: a translucent base
 * gradient, a border, an opaque top half, a glowing bottom half, the caption and, when focused, a
 * focus rectangle.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace TimeTable
    {
    public class VistaButton : VistaButtonBase
        {

        /// <summary>
        /// Colour sets for each state; changing these fields affects only later paints.
        /// </summary>
        public ButtonColors NormalColors;
        public ButtonColors HoverColors;
        public ButtonColors PressedColors;


        public VistaButton()
            {

            NormalColors.BorderColor1 = Color.FromArgb(142, 143, 143);
            NormalColors.BorderColor2 = Color.FromArgb(142, 143, 143);
            NormalColors.FillColor1 = Color.FromArgb(255, 254, 227);
            NormalColors.FillColor2 = Color.FromArgb(255, 231, 151);
            NormalColors.FillColor3 = Color.FromArgb(254, 214, 101);
            NormalColors.FillColor4 = Color.FromArgb(255, 239, 179);

            // Hover and pressed start as copies of the normal set, and each of their six colours
            // is then assigned again.
            HoverColors = NormalColors;
            PressedColors = NormalColors;

            HoverColors.BorderColor1 = Color.FromArgb(142, 143, 143);
            HoverColors.BorderColor2 = Color.FromArgb(142, 143, 143);
            HoverColors.FillColor1 = Color.FromArgb(240, 240, 240);
            HoverColors.FillColor2 = Color.FromArgb(235, 235, 235);
            HoverColors.FillColor3 = Color.FromArgb(224, 224, 224);
            HoverColors.FillColor4 = Color.FromArgb(215, 215, 215);

            PressedColors.BorderColor1 = Color.FromArgb(60, 127, 177);
            PressedColors.BorderColor2 = Color.FromArgb(60, 127, 177);
            PressedColors.FillColor1 = Color.FromArgb(221, 242, 252);
            PressedColors.FillColor2 = Color.FromArgb(215, 239, 252);
            PressedColors.FillColor3 = Color.FromArgb(189, 228, 250);
            PressedColors.FillColor4 = Color.FromArgb(171, 221, 248);
            }

        protected override void OnPaint(PaintEventArgs pevent)
            {

            Graphics g = pevent.Graphics;
            ButtonColors colors = NormalColors;

            // Any state other than mouse-over or pushed paints with the normal set.
            if (state == States.MouseOver)
                colors = HoverColors;

            if (state == States.Pushed)
                colors = PressedColors;

            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            Rectangle r = rect;

            LinearGradientBrush fillBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), Color.White, Color.White);
            ColorBlend cb = new ColorBlend();

            int alpha = 220;
            cb.Colors = new Color[4] {Color.FromArgb(alpha, colors.FillColor1)
                    , Color.FromArgb(alpha, colors.FillColor2), Color.FromArgb(alpha, colors.FillColor3)
                    , Color.FromArgb(alpha, colors.FillColor4)};
            // The repeated 0.5 makes a hard step at mid-height: the top fades FillColor1 to
            // FillColor2, the bottom fades FillColor3 to FillColor4, all at alpha 220.
            cb.Positions = new float[4] {0f, 0.5f, 0.5f, 1f};
            fillBrush.InterpolationColors = cb;
            pevent.Graphics.FillRectangle(fillBrush, r);

            fillBrush.Dispose();

            // draw border
            LinearGradientBrush b = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), colors.BorderColor1,
                    colors.BorderColor2);
            Pen p = new Pen(b);

            // Width-1 and Height-1 keep the pen's right and bottom edges inside the control, where
            // they stay visible.
            pevent.Graphics.DrawPath(p, GetPath(this.Width - 1, this.Height - 1));
            p.Dispose();
            b.Dispose();

            // For a 100x30 button, r becomes (2,2,96,13) and is the top half inside the border.
            r.Inflate(-2, -2);
            r.Height = r.Height / 2;

            // upper half
            LinearGradientBrush upperBrush = new LinearGradientBrush(r, colors.FillColor1, colors.FillColor2, LinearGradientMode.Vertical);
            pevent.Graphics.FillRectangle(upperBrush, r);
            upperBrush.Dispose();

            Rectangle lowerRect = new Rectangle(0, this.Height, this.Width, this.Height / 2);
            // The ellipse diameter is the diagonal of a half-height box below the button. For
            // 100x30: lowerRect is 100x15, the size is 101, and the ellipse starts at (-1,-13), so
            // its centre sits below the bottom edge and the glow rises upward.
            int ellipseSize = (int)Math.Sqrt(lowerRect.Width * lowerRect.Width + lowerRect.Height * lowerRect.Height);

            GraphicsPath lowerEllipsePath = new GraphicsPath();
            lowerEllipsePath.AddEllipse(lowerRect.X - (ellipseSize - lowerRect.Width), lowerRect.Y - (ellipseSize - lowerRect.Height) / 2,
                    ellipseSize, ellipseSize);

            // lower ellipse
            SolidBrush lowerBeckgroundBrush = new SolidBrush(colors.FillColor3);
            // r moves down to the bottom half, (2,15,96,13) in the example. The solid fill covers
            // any pixels the path brush leaves unpainted outside the ellipse.
            r.Y += r.Height;

            pevent.Graphics.FillRectangle(lowerBeckgroundBrush, r);
            lowerBeckgroundBrush.Dispose();

            PathGradientBrush lowerBrush = new PathGradientBrush(lowerEllipsePath);
            // The centre colour fills the inner 20 percent of the ellipse before blending out to
            // FillColor3.
            lowerBrush.FocusScales = new PointF(0.2f, 0.2f);
            lowerBrush.CenterColor = colors.FillColor4;
            lowerBrush.SurroundColors = new Color[1] {colors.FillColor3};

            pevent.Graphics.FillRectangle(lowerBrush, r);

            lowerBrush.Dispose();
            lowerEllipsePath.Dispose();

            // caption
            StringFormat sf = getAlignment();
            sf.Trimming = StringTrimming.EllipsisCharacter;
            // Shows an underline for the character after an ampersand in Text.
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

            RectangleF textRect = rect;
            textRect.Inflate(-4, -4);

            SolidBrush textBrush = new SolidBrush(this.ForeColor);
            pevent.Graphics.DrawString(this.Text, this.Font, textBrush, textRect, sf);
            textBrush.Dispose();

            if (this.Focused)
                {
                Rectangle focusRect = rect;
                // Inset by 3 so the focus rectangle sits inside the 1-pixel border.
                focusRect.Inflate(-3, -3);

                ControlPaint.DrawFocusRectangle(pevent.Graphics, focusRect);
                }
            }
        }
    }
