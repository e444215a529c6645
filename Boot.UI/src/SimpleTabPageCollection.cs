/*
 * Holds a tab control's pages and lays out their header rectangles. Add links each page to this
 * collection and to the control's page container, hides it, and selects it when nothing is
 * selected yet. Removal clears the page's parent and moves the selection. Calculate places tab
 * rectangles left to right from FirstVisible, and ItemFromPoint hit-tests against them.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Boot.UI
{
	public class SimpleTabPageCollection:CollectionBase
	{
		private SimpleTabControl _Parent=null;
		private bool _Calculated=false;
		/// <summary>
		/// Index of the last tab Calculate could fit; 0 when none fit.
		/// </summary>
		internal int LastCalculated=0;
		
		internal SimpleTabPageCollection(SimpleTabControl parent)
		{
			_Parent=parent;
		}


		/// <summary>
		/// Suppresses the Invalidate in OnRemoveComplete; AddRange sets it while adding and then
		/// redraws once.
		/// </summary>
		private bool suspendDraw=false;
		public void AddRange(SimpleTabPage[] items)
		{
			suspendDraw=true;
			for(int n=0;n<items.Length;n++)Add(items[n]);
			suspendDraw=false;
			Parent.DrawControl();

		}
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			SimpleTabPage page=(SimpleTabPage)value;
			page.Parent=null;
			// Selects the tab before the removed one: removing the selected page at index 3
			// selects index 2, and removing the one at index 0 selects the new first page.
			if(Parent.SelectedItem==page && Parent.Tabs.Count>0)
			{
				index--;
				if(index<0)index=0;
				Parent.SetInnerSelected(index);
			}
			if(!suspendDraw)Parent.Invalidate();
		}

		public int Add(SimpleTabPage item) 
		{
			int Index=base.Count;
			item.ParentCollection=this;
			item.Visible=false;
			if(Parent!=null)
			{
				item.Parent=Parent.ItemsParent;
				if(Parent.DrawMode==TabDrawMode.Gradient)
					item.BackColor=Color.Transparent;
				else
					item.BackColor=Parent.SelectedTabColor;
			}
			this.Insert(Index,item);
			if(base.Count >0 && Parent.SelectedItem==null)Parent.SelectedIndex=Index;
			return Index;
		}

		public void Insert(int index,SimpleTabPage item) 
		{
			base.List.Insert(index,item);
		}
		public void Remove(SimpleTabPage item) 
		{
			base.List.Remove(item);
		}
		public bool Contains(SimpleTabPage item) 
		{
			return base.List.Contains(item);
		}
		public int IndexOf(SimpleTabPage item)
		{
			return base.List.IndexOf(item);
		}

		public void CopyTo(SimpleTabPage[] array, int index) 
		{
			base.List.CopyTo(array,index);
		}
		public SimpleTabPage this[int index] 
		{
			get
			{
				return (SimpleTabPage)base.List[index];
			}
		}

		public SimpleTabPage ItemFromPoint(Point pt)
		{
			if(Parent==null)return null;
			// Any point inside the page area maps to the selected page, or to the first page if
			// none is selected.
			if(Parent.PanelArea.Contains(pt))
			{
				if(Parent.SelectedItem==null)
				{
					if(base.Count>0)return this[0];
					return null;
				}
				else
					return Parent.SelectedItem;
			}
			for(int n=0;n<this.Count;n++)
				if(this[n].TabRectangle.Contains(pt))return this[n];
			return null;
		}

		internal void Calculate(Graphics g)
		{
			int start=Parent.TabArea.X+3;
			int top=Parent.TabArea.Y;
			if(Parent.TabsLayout==TabsLayout.Bottom)
				top=Parent.PanelArea.Bottom;
			LastCalculated=0;
			for(int n=0;n<base.Count;n++)
			{
				// Tabs scrolled off to the left get no rectangle and do not advance start, so the
				// first visible tab sits at the left edge.
				if(n<Parent.FirstVisible)
				{
					this[n].TabRectangle=Rectangle.Empty;
					continue;
				}
				int width=0;
				if(Parent.FixTabWidth==0)
				{
					SizeF size=g.MeasureString(this[n].Text,Parent.selectedFont);
					int textWidth=Convert.ToInt32(Math.Ceiling(size.Width));
					// Measured text width plus 30 pixels of padding, and 20 more when there is an
					// icon: text 40 pixels wide with an icon gives a 90-pixel tab.
					int add=20+10;
					if(this[n].ImageIndex!=-1)add+=20;
					width=textWidth+add;
				}
				else
				{
					width=Parent.FixTabWidth;
				}
				// A tab that overflows still advances start, so every tab after it also gets an
				// empty rectangle.
				if(width+start>Parent.OnlyTabsArea.Right)
				{
					this[n].TabRectangle=Rectangle.Empty;
				}
				else
				{
					LastCalculated=n;
					this[n].TabRectangle=new Rectangle(start,top,width,Parent.TabHeight);
				}
				// Each tab starts TabSlant (15 px) before the previous one ends, so neighbours overlap.
				start=start+width-SimpleTabControl.TabSlant;
			}
			Calculated=false;
		}



		internal SimpleTabControl Parent{
			get{return _Parent;}
		}
		internal bool Calculated{
			get{return _Calculated;}
			set{_Calculated=value;}
		}


	}
}
