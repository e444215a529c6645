using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Boot.UI
{
	/// <summary>
	/// Layout of the tab strip and page area, and the drawing of the tabs and scroll arrows.
	/// </summary>
	public partial class SimpleTabControl
	{
		/// <summary>
		/// Width of one scroll arrow box. Both boxes sit at the right end of the tab strip.
		/// </summary>
		const int ArrowWidth=18;
		/// <summary>
		/// Horizontal run of a tab's slanted left edge. It is also the width by which
		/// SimpleTabPageCollection.Calculate overlaps neighbouring tabs.
		/// </summary>
		internal const int TabSlant=15;

		/// <summary>
		/// Lays out the tab strip, the arrow boxes and the page area from the control's size,
		/// UpperSpace, TabHeight and TabsLayout, and moves the items panel onto the page area.
		/// </summary>
		void CalculateVariables()
		{
			if(TabsLayout==TabsLayout.Bottom)
			{
				// The tab strip's top line is the page area's bottom border; UpperSpace is left
				// free below the tabs.
				int baseLine=Math.Max(1,Height-UpperSpace-TabHeight-1);
				_PanelArea=new Rectangle(1,1,Math.Max(0,Width-2),baseLine-1);
				_TabArea=new Rectangle(0,baseLine,Width,TabHeight);
				_SelectableArea=new Rectangle(0,baseLine,Width,Math.Max(0,Height-baseLine));
			}
			else
			{
				// The tabs' bottom line (TabArea.Y+TabHeight) is the page area's top border.
				_TabArea=new Rectangle(0,UpperSpace,Width,TabHeight);
				_PanelArea=new Rectangle(1,_TabArea.Bottom+1,Math.Max(0,Width-2),Math.Max(0,Height-_TabArea.Bottom-2));
				_SelectableArea=new Rectangle(0,0,Width,_TabArea.Bottom);
			}
			// The arrow boxes are always kept free, so the tabs never run under them.
			_RightIconRect=new Rectangle(_TabArea.Right-3-ArrowWidth,_TabArea.Y,ArrowWidth,TabHeight);
			_LeftIconRect=new Rectangle(_RightIconRect.X-ArrowWidth,_TabArea.Y,ArrowWidth,TabHeight);
			_OnlyTabsArea=new Rectangle(_TabArea.X,_TabArea.Y,Math.Max(0,_LeftIconRect.X-2-_TabArea.X),TabHeight);
			// Runs from OnResize before the constructor has made the panel.
			if(itemsPanel!=null)
				itemsPanel.Bounds=_PanelArea;
		}

		/// <summary>
		/// Outline of a tab: 0 and 4 lie on the line shared with the page area, 0-1 is the slanted
		/// left edge, 1-2 the outer edge, 2-3 a cut corner and 3-4 the right edge.
		/// </summary>
		Point[] GetTabPath(Rectangle r)
		{
			if(TabsLayout==TabsLayout.Bottom)
				return new Point[]{
									  new Point(r.Left,r.Top),
									  new Point(r.Left+TabSlant,r.Bottom),
									  new Point(r.Right-2,r.Bottom),
									  new Point(r.Right,r.Bottom-2),
									  new Point(r.Right,r.Top)};
			return new Point[]{
								  new Point(r.Left,r.Bottom),
								  new Point(r.Left+TabSlant,r.Top),
								  new Point(r.Right-2,r.Top),
								  new Point(r.Right,r.Top+2),
								  new Point(r.Right,r.Bottom)};
		}

		/// <summary>
		/// Draws one tab at its TabRectangle, or hands it to DrawItem when UserDraw is set. Tabs
		/// scrolled out of view or cut off on the right have an empty rectangle and are skipped.
		/// </summary>
		void DrawTab(Graphics g,SimpleTabPage page)
		{
			Rectangle r=page.TabRectangle;
			if(r.IsEmpty)
				return;
			bool selected=(page==SelectedItem);
			Point[] path=GetTabPath(r);

			// The selected tab uses the page area's brush (solid or gradient, as DrawControl
			// fills it) so the two join without a seam. The other tabs are TabColor.
			Brush brush=null;
			if(!selected)
				brush=new SolidBrush(TabColor);
			else if(DrawMode==TabDrawMode.Normal)
				brush=new SolidBrush(SelectedTabColor);
			else
				brush=new LinearGradientBrush(ClientRectangle,SelectedTabColor,TabGradientColor,LinearGradientMode.Vertical);

			if(UserDraw)
			{
				OnDrawItem(new SimpleTabDrawItemEventArgs(page,brush,path,g));
				brush.Dispose();
				return;
			}

			g.FillPolygon(brush,path);
			Pen borderPen=new Pen(BorderColor);
			g.DrawLine(borderPen,path[0],path[1]);
			g.DrawLine(borderPen,path[1],path[2]);
			g.DrawLine(borderPen,path[2],path[3]);
			g.DrawLine(borderPen,path[3],path[4]);
			if(selected)
			{
				// The selected tab is open to the page area: its base row is painted over, which
				// also hides the base lines of the tabs it overlaps.
				if(path[4].X-path[0].X>1)
					g.FillRectangle(brush,path[0].X+1,path[0].Y,path[4].X-path[0].X-1,1);
			}
			else
				g.DrawLine(borderPen,path[4],path[0]);
			borderPen.Dispose();
			brush.Dispose();

			// Content starts after the slanted edge: the icon in its 20 px, then the text.
			int x=r.Left+TabSlant;
			if(ImageList!=null && page.ImageIndex>=0 && page.ImageIndex<ImageList.Images.Count)
			{
				Rectangle iconRect=new Rectangle(x,r.Top+(r.Height-16)/2+1,16,16);
				StaticPaint.DrawImage(g,ImageList.Images[page.ImageIndex],iconRect,!page.Enabled);
				x+=20;
			}
			Rectangle textRect=new Rectangle(x,r.Top+1,Math.Max(0,r.Right-x-2),r.Height);
			Brush textBrush=new SolidBrush(page.Enabled?ForeColor:SystemColors.GrayText);
			g.DrawString(page.Text,selected?selectedFont:Font,textBrush,textRect,textFormat);
			textBrush.Dispose();
		}

		/// <summary>
		/// Draws the scroll arrows that are needed: left while tabs are scrolled out on the left,
		/// right while tabs are cut off on the right.
		/// </summary>
		void DrawIcons(Graphics g)
		{
			if(Tabs.Count==0)
				return;
			if(NeedLeftIcon)
				DrawArrow(g,LeftIconRect,0,true);
			if(NeedRightIcon)
				DrawArrow(g,RightIconRect,1,false);
		}

		void DrawArrow(Graphics g,Rectangle r,int imageIndex,bool left)
		{
			if(DrawLeftRightBack)
			{
				Brush brush=new SolidBrush(TabColor);
				g.FillRectangle(brush,r);
				brush.Dispose();
				Pen borderPen=new Pen(BorderColor);
				g.DrawRectangle(borderPen,r.X,r.Y,r.Width,r.Height);
				borderPen.Dispose();
			}
			// TabIcons.bmp, when present, holds the left arrow first and the right arrow second.
			if(leftRightImages.Images.Count>imageIndex)
			{
				Rectangle imageRect=new Rectangle(r.X+(r.Width-16)/2,r.Y+(r.Height-16)/2,16,16);
				StaticPaint.DrawImage(g,leftRightImages.Images[imageIndex],imageRect,false);
				return;
			}
			int cx=r.X+r.Width/2;
			int cy=r.Y+r.Height/2;
			Point[] arrow;
			if(left)
				arrow=new Point[]{new Point(cx-3,cy),new Point(cx+2,cy-5),new Point(cx+2,cy+5)};
			else
				arrow=new Point[]{new Point(cx+3,cy),new Point(cx-2,cy-5),new Point(cx-2,cy+5)};
			Brush arrowBrush=new SolidBrush(ForeColor);
			g.FillPolygon(arrowBrush,arrow);
			arrowBrush.Dispose();
		}
	}
}
