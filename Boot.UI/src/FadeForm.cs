/*
 * A borderless, topmost window kept out of the taskbar, which SimpleTabControl lays over its page
 * panel during a fade transition. Show displays it through a native ShowWindow call with the
 * no-activate command, so focus stays where it was. The background is the form's own back color in
 * Normal mode, or the client area filled with the supplied Brush in any other mode.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Boot.UI
{
	/// <summary>
	/// The Win32 ShowWindow command FadeForm passes (SW_SHOWNOACTIVATE).
	/// </summary>
	internal enum ShowWindowCommands
	{
		ShowNoActivate=4
	}

	internal class FadeForm : System.Windows.Forms.Form
	{
		TabDrawMode drawMode=TabDrawMode.Normal;
		LinearGradientBrush _Brush=null;
		public FadeForm()
		{
			SetStyle(ControlStyles.DoubleBuffer,true);
			TopLevel=true;
			TopMost=true;
			ShowInTaskbar=false;
			FormBorderStyle=FormBorderStyle.None;
			Visible=false;
		}
		
		public void Show()
		{
			StaticPaint.ShowWindow(this.Handle,(int)ShowWindowCommands.ShowNoActivate);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Any mode other than Normal needs Brush set before painting, because FillRectangle
			// throws on a null brush.
			if(drawMode==TabDrawMode.Normal)
				base.OnPaintBackground(pevent);
			else
				pevent.Graphics.FillRectangle(this.Brush,this.ClientRectangle);
		}
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}

		public TabDrawMode DrawMode 
		{ 
			get{return drawMode;}
			set{drawMode=value;}
		}

		public LinearGradientBrush Brush
		{
			get{return _Brush;}
			set{_Brush=value;}
		}
	}
}
