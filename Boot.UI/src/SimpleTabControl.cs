/*
 * A tab control that draws its own tab strip, border and scroll icons, and hosts the selected
 * SimpleTabPage inside an inner panel. Tab rectangles are worked out lazily: resize, scroll and
 * layout setters only clear Tabs.Calculated, and DrawControl recomputes them with the Graphics it
 * paints on. A selection made by mouse, SelectedIndex or SelectedItem goes through
 * SetInnerSelected, which raises no event itself. It swaps page visibility either at once or with
 * a blocking slide or fade animation on the UI thread. EndInit places the selected page again with
 * animation switched off.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Drawing2D;

namespace Boot.UI
{
	[ToolboxBitmap(typeof(Boot.UI.SimpleTabControl),"Resources.ToolboxIcon.bmp")]
	[DefaultProperty("DrawMode"),DefaultEvent("ActiveTabChanged")]
	[Designer(typeof(SimpleTabControlDesigner),typeof(IDesigner))]
	public partial class SimpleTabControl : System.Windows.Forms.Control,ISupportInitialize
    {

		/// <summary>
		/// Keys into the inherited Events list, one static object per event, so each instance
		/// stores its handlers there and needs no delegate field of its own.
		/// </summary>
		static readonly object selectedIndexChanged=new object();
		static readonly object drawItem=new object();

		Color _BorderColor=Color.FromArgb(153,153,153);
		Color _SelectedTabColor=Color.Cornsilk;
		Color _TabColor=Color.Silver;
		Color _TabsBackColor=Color.Aquamarine;

		ImageList _ImageList=null;
		int _TabHeight=20;
		int _UpperSpace=5;
		SimpleTabPageCollection _Tabs=null;
		/// <summary>
		/// -1 means no selection, and SelectedItem also reads as null for any index at or past
		/// Tabs.Count.
		/// </summary>
		int _SelectedIndex=-1;
		internal Font selectedFont=null;
		internal StringFormat textFormat=null;
		/// <summary>
		/// Index of the first tab shown when the tabs are scrolled. The left and right scroll icons
		/// change it, and the FirstVisible setter clamps it at 0.
		/// </summary>
		int _FirstVisible=0;
		int _FixTabWidth=0;
		bool _ShowTabsArea=false;
		TabDrawMode _DrawMode=TabDrawMode.Normal;
		Color _TabGradientColor=Color.Bisque;
		bool _DrawLeftRightBack=true;
		bool _UserDraw=false;
		AnimationMode _AnimationMode=AnimationMode.None;
		private System.ComponentModel.Container components = null;
		ImageList leftRightImages=null;
		Panel itemsPanel=null;
		/// <summary>
		/// A single overlay reused by every fade transition, and disposed along with the control.
		/// </summary>
		FadeForm fadeForm=null;
		TabsLayout _TabsLayout=TabsLayout.Top;

		Rectangle _TabArea=Rectangle.Empty;
		Rectangle _OnlyTabsArea=Rectangle.Empty;
		Rectangle _LeftIconRect=Rectangle.Empty;
		Rectangle _RightIconRect=Rectangle.Empty;
		Rectangle _PanelArea=Rectangle.Empty;
		Rectangle _SelectableArea=Rectangle.Empty;

		bool initing=false;
		public SimpleTabControl()
		{
			// UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and
			// ResizeRedraw repaints on every size change so the border follows the new size.
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.ResizeRedraw |  ControlStyles.AllPaintingInWmPaint ,true);
			SetStyle(ControlStyles.DoubleBuffer,true);
			_Tabs=new SimpleTabPageCollection(this);
			InitializeComponent();
			// Font is set before selectedFont is derived from it, so the bold selected-tab font
			// starts with the same face and size.
			Font=new Font("Tahoma",8.0f);
			this.TabStop=true;
			selectedFont=new Font(this.Font,FontStyle.Bold);
			// Caption layout shared by the tabs: a single line, vertically centred, and cut with
			// an ellipsis when a tab is too narrow.
			textFormat=new StringFormat(StringFormatFlags.NoWrap);
			textFormat.Alignment=StringAlignment.Near;
			textFormat.LineAlignment=StringAlignment.Center;
			textFormat.Trimming=StringTrimming.EllipsisCharacter;
			BackColor=Color.Transparent;

			leftRightImages=new ImageList();
			System.IO.Stream s=this.GetType().Assembly.GetManifestResourceStream("Boot.UI.Resources.TabIcons.bmp");
			// If the embedded strip is missing, the scroll icon list stays empty.
			if(s!=null)
			{
				// White is made transparent before AddStrip cuts the strip into images as wide as
				// the list's ImageSize.
				Image  strip=Image.FromStream(s);
				((Bitmap)strip).MakeTransparent(Color.White);
				leftRightImages.Images.AddStrip(strip);
				// The list copies the strip only when its handle is made, so the handle is made
				// before the bitmap is disposed.
				IntPtr handle=leftRightImages.Handle;
				strip.Dispose();
				s.Close();
				s=null;
			}
			// The pages' container: the selected page is parented here at (0,0) with PanelArea's
			// size, while the strip and border are drawn on the control itself.
			itemsPanel=new Panel();
			this.itemsPanel.BackColor=Color.Transparent;
			this.Controls.Add(this.itemsPanel);

			fadeForm=new FadeForm();
			CalculateVariables();
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			DrawControl(e.Graphics);
		}
		/// <summary>
		/// Paints outside a paint cycle onto a freshly created Graphics, which is disposed
		/// afterwards.
		/// </summary>
		internal void DrawControl()
		{
			if(!Visible)
				return;
			using(Graphics g=CreateGraphics())
			{
				DrawControl(g);
			}
		}
		internal void DrawControl(Graphics g)
		{
			if(!Visible)
				return;
			// Measuring text needs a Graphics, so tab rectangles are computed here at paint time.
			if(!Tabs.Calculated)
				Tabs.Calculate(g);
		
			Brush brush=null;
			if(ShowTabsArea)
			{
				brush=new SolidBrush(this.TabsBackColor);
				// The strip background starts at (1,1) inside the border and is
				// UpperSpace+TabHeight tall, which is 5+20=25 pixels with the defaults.
				Rectangle r=new Rectangle(1,1,this.Width-2,UpperSpace+TabHeight);
				g.FillRectangle(brush,r);
				brush.Dispose();
			}
			if(DrawMode==TabDrawMode.Normal)
				brush=new SolidBrush(SelectedTabColor);
			else
				brush=new LinearGradientBrush(ClientRectangle,SelectedTabColor,TabGradientColor,LinearGradientMode.Vertical);
			
			g.FillRectangle(brush,PanelArea);
			brush.Dispose();
			
			// The selected tab is skipped here and drawn last, so it lies over its neighbours.
			for(int i=0;i<Tabs.Count;i++)
			{
				if(i==SelectedIndex)
					continue;
				DrawTab(g,Tabs[i]);
			}
			
			if(SelectedItem!=null)
				DrawTab(g,SelectedItem);

			Pen borderPen=new Pen(this.BorderColor);
			
			// When tabs exist, the baseline is drawn only to the left of the strip and to the
			// right of the tab at Tabs.LastCalculated, leaving the gap under the tabs open. With
			// no tabs, a single full-width line is drawn.
			if(Tabs.Count>0)
				if(this.TabsLayout==TabsLayout.Top)
			{
				g.DrawLine(borderPen,0,TabArea.Y+TabHeight,TabArea.X+3,TabArea.Y+TabHeight);
				g.DrawLine(borderPen,Tabs[Tabs.LastCalculated].TabRectangle.Right,Tabs[Tabs.LastCalculated].TabRectangle.Bottom,
					Width,Tabs[Tabs.LastCalculated].TabRectangle.Bottom);
				
			}
			else
			{
				g.DrawLine(borderPen,0,PanelArea.Bottom,TabArea.X+3,PanelArea.Bottom);
				g.DrawLine(borderPen,Tabs[Tabs.LastCalculated].TabRectangle.Right,Tabs[Tabs.LastCalculated].TabRectangle.Top,
					Width,Tabs[Tabs.LastCalculated].TabRectangle.Top);
			}

			else
				if(this.TabsLayout==TabsLayout.Top)
				g.DrawLine(borderPen,0,TabArea.Y+TabHeight,Width,TabArea.Y+TabHeight);
			else
				g.DrawLine(borderPen,0,PanelArea.Bottom+1,Width,PanelArea.Bottom+1);

			// With ShowTabsArea the whole control is boxed. Otherwise only the three sides of the
			// page area away from the strip are drawn.
			if(ShowTabsArea)
				g.DrawRectangle(borderPen,0,0,Width-1,Height-1);
			else
				if(this.TabsLayout==TabsLayout.Top)
			{
				g.DrawLine(borderPen,0,TabArea.Y+TabHeight,0,Height);
				g.DrawLine(borderPen,0,Height-1,Width,Height-1);
				g.DrawLine(borderPen,Width-1,Height,Width-1,TabArea.Y+TabHeight);
			}
			else
			{
				g.DrawLine(borderPen,0,0,0,PanelArea.Bottom);
				g.DrawLine(borderPen,0,0,Width,0);
				g.DrawLine(borderPen,Width-1,PanelArea.Bottom,Width-1,0);
			}
			borderPen.Dispose();
			DrawIcons(g);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if(Tabs!=null)
				Tabs.Calculated=false;
			CalculateVariables();
		}

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(e.Button!=MouseButtons.Left)
				return;
			// A click inside the strip selects the first tab whose rectangle holds the point.
			// Outside it, a click on a visible scroll icon moves FirstVisible by one. The early
			// return after the left icon keeps a single click from scrolling both ways.
			if(OnlyTabsArea.Contains(e.X,e.Y))
			{
				for(int i=0;i<Tabs.Count;i++)			
					if(Tabs[i].TabRectangle.Contains(e.X,e.Y))
				{
					this.SelectedIndex=i;
					break;
				}
			}
			else
			{
				if(NeedLeftIcon)
					if(LeftIconRect.Contains(e.X,e.Y))
				{
					FirstVisible-=1;
					return;
				}
				if(NeedRightIcon)
					if(RightIconRect.Contains(e.X,e.Y))
					FirstVisible+=1;
			}
		}

		
		/// <summary>
		/// Changes the selection without raising SelectedIndexChanged: SelectedIndex raises it
		/// afterwards, and EndInit calls this directly. With no animation, or in the designer, the
		/// old page is hidden and deactivated before the index moves. The new page is then sized to
		/// the panel, parented, shown and activated.
		/// </summary>
		internal void SetInnerSelected(int index)
		{
			if(this.AnimationMode==AnimationMode.None || DesignMode)
			{
				
				if(SelectedItem!=null)
				{
					SelectedItem.Visible=false;
					SelectedItem.FireActivatedEvent(false);
					
				}
				this._SelectedIndex=index;
				if(SelectedItem!=null)
				{
					SelectedItem.Bounds=new Rectangle(new Point(0,0),PanelArea.Size);
					if(DrawMode==TabDrawMode.Normal)
						SelectedItem.BackColor=this.SelectedTabColor;
					else
						SelectedItem.BackColor=Color.Transparent;
					SelectedItem.Anchor=AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					SelectedItem.Parent=this.ItemsParent;
					SelectedItem.Visible=true;
					SelectedItem.FireActivatedEvent(true);
				}
				this.Invalidate();
			}
			else if(this.AnimationMode==AnimationMode.Slide )
			{
				if(!base.DesignMode)
				{
					SimpleTabPage oldSelected=SelectedItem;
					this._SelectedIndex=index;
					SlideAnimation(oldSelected,SelectedItem);
				}
			}
			else if(this.AnimationMode==AnimationMode.Fade && !base.DesignMode)
			{
				LinearGradientBrush brush=null;
				fadeForm.DrawMode=this.DrawMode;
				if(DrawMode==TabDrawMode.Gradient)
				{
					brush=new LinearGradientBrush(ClientRectangle,SelectedTabColor,TabGradientColor,LinearGradientMode.Vertical);
					fadeForm.Brush=brush;
				}
				else
					fadeForm.BackColor=SelectedTabColor;
				SimpleTabPage oldSelected=SelectedItem;
				this._SelectedIndex=index;
				FadeAnimation(oldSelected,SelectedItem);
				// The brush is disposed only once FadeAnimation has returned, because the overlay
				// paints with it while the fade runs.
				if(brush!=null)
					brush.Dispose();
			}
		}

		/// <summary>
		/// Slides the new page down from above the panel, blocking the UI thread. The step grows by
		/// 1 every 50 ms, so for a 300-pixel panel the top edge goes -300, -299, -297, -294 and so
		/// on. It reaches 0 on the 25th pass after 24 sleeps, about 1.2 s, and then the page is
		/// snapped exactly into place.
		/// </summary>
		void SlideAnimation(SimpleTabPage oldSelected,SimpleTabPage newSelected)
		{
			if(newSelected!=null)
			{
				// Brought to front so it covers the old page, which stays visible underneath until
				// the slide ends and is only then hidden.
				newSelected.BringToFront();
				newSelected.Bounds=new Rectangle(new Point(0,0),PanelArea.Size);
				if(DrawMode==TabDrawMode.Normal)
					newSelected.BackColor=this.SelectedTabColor;
				else
					newSelected.BackColor=Color.Transparent;
				newSelected.Anchor=AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				newSelected.Parent=this.ItemsParent;
				int height=-1 * this.ItemsParent.Height;
				newSelected.Bounds=new Rectangle(0,height,this.ItemsParent.Width,this.ItemsParent.Height);
				newSelected.Visible=true;
				int speed=0;
				while(true)
				{
					height+=speed;
					if(height>=0)
						break;
					newSelected.Bounds=new Rectangle(0,height,this.ItemsParent.Width,this.ItemsParent.Height);
					speed++;
					Thread.Sleep(50);
				}

				newSelected.Bounds=new Rectangle(new Point(0,0),PanelArea.Size);
				newSelected.FireActivatedEvent(true);
			}
			if(oldSelected!=null)
			{
				oldSelected.Visible=false;
				oldSelected.FireActivatedEvent(false);
			}
			this.Invalidate(false);
		}

		/// <summary>
		/// Fades the overlay in over the panel, hides the old page beneath it, shows the new page,
		/// then hides the overlay, so the change looks like a fade to the selected color followed
		/// by a cut. When there is no old page, no fade-in runs and this call never shows the
		/// overlay.
		/// </summary>
		void FadeAnimation(SimpleTabPage oldSelected,SimpleTabPage newSelected)
		{
			double opacity=0;
			if(oldSelected!=null)
			{
				fadeForm.Opacity=opacity;
				// The overlay is a top-level window, so the panel's location is turned into screen
				// coordinates through this control.
				Point p=base.PointToScreen(this.ItemsParent.Location);
				fadeForm.Bounds=new Rectangle(p.X,p.Y,this.ItemsParent.Width,this.ItemsParent.Height);
				fadeForm.Show();
				// Raises opacity by 0.02 per step, so it takes about 50 steps of 10 ms to cover
				// the old page fully. The check inside the loop stops before 1, and the line after
				// the loop sets 1.
				while(opacity<1)
				{
					opacity+=0.02;

					if(opacity>=1 || opacity<0)
						break;
					fadeForm.Opacity=opacity;
					Thread.Sleep(10);
				}
			
				oldSelected.Visible=false;		
				oldSelected.FireActivatedEvent(false);

			}
			fadeForm.Opacity=1;
			if(newSelected!=null)
			{
				opacity=1;
				newSelected.Bounds=new Rectangle(new Point(0,0),PanelArea.Size);
				if(DrawMode==TabDrawMode.Normal)
					newSelected.BackColor=this.SelectedTabColor;
				else
					newSelected.BackColor=Color.Transparent;
				newSelected.Anchor=AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				newSelected.Parent=this.ItemsParent;
				newSelected.Visible=true;
				if(newSelected!=null)
					newSelected.FireActivatedEvent(true);
				
			}
			// Hiding the overlay reveals the new page at once, with no fade-out.
			fadeForm.Visible=false;
			this.Invalidate(false);
		}


		internal Panel ItemsParent
		{
			get{return itemsPanel;}
		}
		internal Rectangle SelectableArea
		{
			get{return _SelectableArea;}
		}

		internal Rectangle TabArea
		{
			get{return _TabArea;}
		}
		internal Rectangle OnlyTabsArea
		{
			get{return _OnlyTabsArea;}
		}
		internal Rectangle LeftIconRect
		{
			get{return _LeftIconRect;}
		}
		

		internal Rectangle PanelArea 
		{
			get{return _PanelArea;}
		}

		internal Rectangle RightIconRect
		{
			get{return _RightIconRect;}
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				this.selectedFont.Dispose();
				this.textFormat.Dispose();
				this.leftRightImages.Dispose();
				// The fade overlay is a separate top-level form outside Controls, so it is
				// disposed here explicitly.
				this.fadeForm.Dispose();
				System.GC.SuppressFinalize(this);
			}
			base.Dispose( disposing );
		}

		
		[DefaultValue(null),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		public SimpleTabPage SelectedItem
		{
			get
			{
				// The range check means a stale index left after tabs are removed gives null
				// instead of throwing.
				if(_SelectedIndex<0 || _SelectedIndex>=Tabs.Count)
					return null;
				else
					return Tabs[SelectedIndex];
			}
			set
			{
				// Setting a page goes through SelectedIndex using its Index, so the same animation
				// and event apply.
				if(value==null)
					SelectedIndex=-1;
				else
					SelectedIndex=value.Index;
			}
		}

		public event EventHandler SelectedIndexChanged 
		{
			add{Events.AddHandler(selectedIndexChanged,value);}
			remove{Events.RemoveHandler(selectedIndexChanged,value);}
		}
		protected virtual void OnSelectedIndexChanged()
		{
			EventHandler eh=Events[selectedIndexChanged] as EventHandler;
			if(eh!=null)
				eh(this,EventArgs.Empty);
		}

		public event SimpleTabDrawItemEventHandler DrawItem
		{
			add{Events.AddHandler(drawItem,value);}
			remove{Events.RemoveHandler(drawItem,value);}
		}
		protected virtual void OnDrawItem(SimpleTabDrawItemEventArgs e)
		{
			SimpleTabDrawItemEventHandler eh=Events[drawItem] as SimpleTabDrawItemEventHandler;
			if(eh!=null)
				eh(this,e);
		}


		[DefaultValue(-1),Browsable(true)]
		public int SelectedIndex
		{
			get{return _SelectedIndex;}
			set
			{
				// Assigning the current index does nothing and raises no event. Values outside
				// 0..Count-1 are still accepted, and SelectedItem then reads as null.
				if(_SelectedIndex==value)
				{
					return;
				}
				SetInnerSelected(value);
				OnSelectedIndexChanged();
			}
		}

		private void InitializeComponent()
		{
			this.Name = "SimpleTabControl";
			this.Size = new System.Drawing.Size(568, 368);
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),Browsable(false)]
		public SimpleTabPageCollection Tabs
		{
			get{return _Tabs;}
		}


		[Browsable(true),DefaultValue(null)]
		public ImageList ImageList 
		{
			get{return _ImageList;}
			set
			{
				_ImageList=value;
				Invalidate();
			}
		}
		[Browsable(true),Category("Apperance"),DefaultValue(5)]
		public int UpperSpace
		{
			get{return _UpperSpace;}
			set
			{
				if(_UpperSpace==value)
					return;
				_UpperSpace=value;
				Invalidate();
			}
		}
		[Browsable(true),Category("Apperance"),DefaultValue(20)]
		public int TabHeight 
		{
			get{return _TabHeight;}
			set
			{
				if(_TabHeight==value)
					return;
				
				// The strip height feeds the layout, so the layout rectangles and tab rectangles
				// are both rebuilt.
				_TabHeight=value;
				CalculateVariables();
				Tabs.Calculated=false;
				Invalidate();
			}
		}
		

		public Color BorderColor
		{
			get{return _BorderColor;}
			set
			{
				if(_BorderColor==value)
					return;
				_BorderColor=value;
				Invalidate();
			}
		}
		
		public Color SelectedTabColor
		{
			get{return _SelectedTabColor;}
			set
			{
				if(_SelectedTabColor==value)
					return;
				_SelectedTabColor=value;
				// Pages take the color only in Normal mode and stay transparent otherwise.
				// Invalidate(true) repaints the child pages as well.
				if(DrawMode==TabDrawMode.Normal)
					foreach(SimpleTabPage p in Tabs)
						p.BackColor=value;
				Invalidate(true);
			}
		}
		public Color TabColor
		{
			get{return _TabColor;}
			set
			{
				if(_TabColor==value)
					return;
				_TabColor=value;
				Invalidate();
			}
		}
		[Description("Back color of the tabs area")]
		public Color TabsBackColor
		{
			get{return _TabsBackColor;}
			set
			{
				if(_TabsBackColor==value)
					return;
				_TabsBackColor=value;
				Invalidate();
			}
		}

		internal int FirstVisible
		{
			get{return _FirstVisible;}
			set
			{
				// The equality check runs before the clamp, so setting -1 while at 0 still clears
				// Calculated and repaints.
				if(_FirstVisible==value)
					return;
				_FirstVisible=value;
				if(_FirstVisible<0)
					_FirstVisible=0;
				Tabs.Calculated=false;
				Invalidate();
			}
		}
		internal bool NeedLeftIcon
		{
			get{return FirstVisible>0;}
		}
		internal bool NeedRightIcon
		{
			get
			{
				// True whenever Tabs.LastCalculated differs from the last index, Count-1.
				return (Tabs.LastCalculated!=Tabs.Count-1);
			}
		}

		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public override Color BackColor 
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor=value;
			}
		}

		[Category("Appearance")]
		[DefaultValue(false),Description("Indicates whether the tabs area will draw or not ?")]
		public bool ShowTabsArea 
		{
			get{return _ShowTabsArea;}
			set
			{
				if(_ShowTabsArea==value)
					return;
				_ShowTabsArea=value;
				Invalidate();
			}
		}
		[Category("Appearance"),
		Description("Indicates a specific width for all tabs. If this value is 0 than all tabs will be calculated according to their texts")]

		[DefaultValue(0)]
		public int FixTabWidth
		{
			get
			{
				return _FixTabWidth;
			}
			set
			{
				if(_FixTabWidth==value)
					return;
				_FixTabWidth=value;
				Tabs.Calculated=false;
				Invalidate();
			}

		}
		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage; 
			}
			set
			{
				base.BackgroundImage=value;
			}
		}
		

		[Category("Appearance"),Description("Indicates the draw mode for tabs")]
		[DefaultValue(TabDrawMode.Normal)]
		public TabDrawMode DrawMode
		{
			get{return _DrawMode;}
			set
			{
				if(_DrawMode==value)
					return;
				_DrawMode=value;
				// Pages get the selected color in Normal mode and become transparent in Gradient
				// mode, matching what SetInnerSelected assigns.
				Color c=SelectedTabColor;
				if(value==TabDrawMode.Gradient)
					c=Color.Transparent;
				foreach(SimpleTabPage s in Tabs)
					s.BackColor=c;
				Invalidate(true);
			}
		}
		[Category("Apparance"),Description("Indicates the gradient color for tabs. This will be only used when DrawMode is set to TabDrawMode.Gradient")]
		public Color TabGradientColor
		{
			get{return _TabGradientColor;}
			set
			{
				if(_TabGradientColor==value)
					return;
				_TabGradientColor=value;
				Invalidate();
			}
		}

		[Category("Appearance"),Description("Selected tabs font")]
		public Font SelectedTabFont 
		{
			get{return selectedFont;}
			set
			{
				selectedFont=value;
				Invalidate();
			}
		}

		[Category("Appearance"),DefaultValue(true),Description("Indicates that is background of left right icons will be draw as tab or not")]
		public bool DrawLeftRightBack
		{
			get{return _DrawLeftRightBack;}
			set
			{
				if(_DrawLeftRightBack==value)
					return;
				_DrawLeftRightBack=value;
				Invalidate();
			}
		}
		[DefaultValue(false),Description("Indicates that drawig will be done by user"),Category("Appearance"),]
		public bool UserDraw
		{
			get{return _UserDraw;}
			set
			{
				if(_UserDraw==value)
					return;
				_UserDraw=value;
				Invalidate();
			}
		}

		[Category("Appearance"),DefaultValue(AnimationMode.None),Description("Animation mode for selected tab change")]
		public AnimationMode AnimationMode
		{
			get{return _AnimationMode;}
			set
			{
				if(_AnimationMode==value)
					return;
				// Only stored, since SetInnerSelected reads it on the next selection change and
				// nothing needs repainting now.
				_AnimationMode=value;
			}
		}

		public TabsLayout TabsLayout
		{
			get{return _TabsLayout;}
			set
			{
				if(value==_TabsLayout)
					return;
				// DrawControl handles Top and draws every other layout as Bottom, so Left and
				// Right are refused with an exception and the layout stays unchanged.
				if(value==TabsLayout.Left ||
					value==TabsLayout.Right)
					throw new Exception("This TabsLayout mode is not supported");
				_TabsLayout=value;
				CalculateVariables();
				Tabs.Calculated=false;
				Invalidate();
			}
		}

		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Initing
		{
			get{return initing;}
		}

		public void BeginInit()
		{
			initing=true;
		}
		public void EndInit()
		{
			initing=false;
			CalculateVariables();
			if(SelectedItem!=null)
			{
				// The page is placed again with animation switched off, so loading never plays a
				// transition, and the chosen mode is restored afterwards.
				AnimationMode mode=this.AnimationMode;
				this.AnimationMode=AnimationMode.None;
				this.SetInnerSelected(SelectedIndex);
				this.AnimationMode=mode;
			}
			else
				Invalidate();
		}
	}
}
