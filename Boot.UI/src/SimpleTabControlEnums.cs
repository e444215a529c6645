/*
 * Option values for tab placement, page animation and tab drawing style.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;



namespace Boot.UI
{
	public enum TabsLayout
	{
		Top=0, Bottom=1,Left=2,Right=3
	}
	public enum AnimationMode{
		None,
		Slide,
		Fade
	}
	public enum TabDrawMode{
		Normal,
		Gradient,
		TextAndIcons
	}
}
