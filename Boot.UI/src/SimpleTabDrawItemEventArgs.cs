/*
 * Carries one tab's page, bounds, brush, outline polygon and Graphics to a custom tab drawing
 * handler, and offers helpers to fill and outline that polygon.
 */
using System;
using System.Drawing;
namespace Boot.UI
{

	public delegate void SimpleTabDrawItemEventHandler(object sender,SimpleTabDrawItemEventArgs e);

	public class SimpleTabDrawItemEventArgs:EventArgs
	{
		private SimpleTabPage _Item=null;
		private Rectangle _TabBounds=Rectangle.Empty;
		private Brush _BackBrush=null;
		private Point[] _TabPath=null;
		private Color _TextColor=Color.Empty;
		private Graphics _Graphics=null;

		internal SimpleTabDrawItemEventArgs(SimpleTabPage item, 
			Brush backBrush, 
			Point[] tabPath, Graphics graphics)
		{
			_Item=item;
			// Rectangle is a value type, so the bounds are taken from the page once, and later
			// changes to TabRectangle do not show here.
			_TabBounds=item.TabRectangle;
			_BackBrush=backBrush;
			_TabPath=tabPath;
			_Graphics=graphics;
		}

		public SimpleTabPage Item{
			get{return _Item;}
		}

		public Rectangle TabBounds
		{
			get {return _TabBounds;}
		}
		public Brush BackBrush
		{
			get {return _BackBrush;}
		}
		public Point[] TabPath
		{
			get {return _TabPath;}
		}
		public Graphics Graphics
		{
			get {return _Graphics;}
		}

		public void DrawbackGround()
		{
			Graphics.FillPolygon(BackBrush,TabPath);
		}

		public void DrawBroders()
		{
			if(Item.TabControl==null)throw new InvalidOperationException("Operation must need a SimpleTabControl");
			Pen myPen=new Pen(Item.TabControl.BorderColor);
			// A selected tab gets its whole outline in the border colour; other tabs draw edges
			// 0-1 through 3-4 in the border colour and the closing edge 4-0 in the selected-tab
			// colour, so TabPath needs at least five points.
			if(Item.IsSelected)
			{
				Graphics.DrawPolygon(myPen,TabPath);
			}
			else
			{
				Graphics.DrawLine(myPen,TabPath[0],TabPath[1]);
				Graphics.DrawLine(myPen,TabPath[1],TabPath[2]);
				Graphics.DrawLine(myPen,TabPath[2],TabPath[3]);
				Graphics.DrawLine(myPen,TabPath[3],TabPath[4]);
				Pen selectedPen=new Pen(Item.TabControl.SelectedTabColor);
				Graphics.DrawLine(selectedPen,TabPath[4],TabPath[0]);
				selectedPen.Dispose();
			}
			myPen.Dispose();

		}

	}
}
