/*
 * A single tab page: a panel that finds its owning SimpleTabControl only through the
 * SimpleTabPageCollection holding it. Until the page is added, Index, TabControl, ImageList and
 * IsSelected return -1, null or false. Changing Text or ImageIndex asks the owning control to
 * redraw, and FireActivatedEvent raises ActivatedTab or DeactivatedTab depending on its argument.
 * In gradient mode the page paints its own gradient background. Layout properties such as Dock,
 * Anchor, Size and Location still work from code but are hidden from the property grid and editor
 * listings.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Boot.UI
{

	[ToolboxItem(false)]
	public class SimpleTabPage:Panel
	{
		private SimpleTabPageCollection _ParentCollection=null;
		private int _ImageIndex=-1;
		/// <summary>
		/// Keys for the two events in the inherited Events list, each a single instance shared by
		/// all pages.
		/// </summary>
		private static readonly object activatedTab = new object();
		private static readonly object deactivatedTab = new object();

		/// <summary>
		/// Header bounds set by SimpleTabPageCollection.Calculate; Empty while the tab is scrolled
		/// out of view or does not fit.
		/// </summary>
		private Rectangle _TabRectangle=Rectangle.Empty;

		public SimpleTabPage()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | 
				ControlStyles.ResizeRedraw | 
				ControlStyles.UserPaint,true);
		}
		internal void FireActivatedEvent(bool activated)
		{
			if(activated) 
				OnActivatedTab();
			else 
				OnDeactivatedTab();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if(TabControl==null || TabControl.DrawMode==TabDrawMode.Normal)
			{
				base.OnPaintBackground (pevent);
				return;
			}
			// The gradient is sized to the whole tab control's client area, not only the page, and
			// runs vertically from the selected-tab colour to the gradient colour.
			LinearGradientBrush brush=new LinearGradientBrush(TabControl.ClientRectangle,
				TabControl.SelectedTabColor,TabControl.TabGradientColor,LinearGradientMode.Vertical);
			pevent.Graphics.FillRectangle(brush,ClientRectangle);
			brush.Dispose();
		}


		[Browsable(false)]
		public int Index
		{
			get
			{
				if(ParentCollection==null)return -1;
				return ParentCollection.IndexOf(this);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// Assigning the same text returns early, so it triggers no redraw.
				if(value==Text)return;
				base.Text =value;
				if(TabControl!=null)TabControl.DrawControl();
			}
		}
		[Browsable(false)]
		public SimpleTabControl TabControl{
			get
			{
				if(ParentCollection==null)return null;
				return ParentCollection.Parent;
			}
		}
		[Browsable(false)]
		public virtual ImageList ImageList
		{
			get
			{
				if(TabControl!=null)return TabControl.ImageList;
				return null;
			}
		}

		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		internal Rectangle TabRectangle
		{
			get {return _TabRectangle;}
			set {_TabRectangle=value;}
		}



		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
			}
			base.Dispose( disposing );
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal SimpleTabPageCollection ParentCollection{
			get{return _ParentCollection;}
			set{_ParentCollection=value;}
		}

		[Category("Apperance")]
		[Description("Gets or sets the image index")]
		[DefaultValue(-1)]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor", "System.Drawing.Design.UITypeEditor")]
		[TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
		public int ImageIndex
		{
			get{return _ImageIndex;}
			set
			{
				// -1, the default, means no image; Calculate then does not reserve the extra 20
				// pixels it adds for an icon.
				if(_ImageIndex==value)return;
				_ImageIndex=value;
				if(TabControl!=null)TabControl.DrawControl();
			}
		}

		public event EventHandler ActivatedTab{
			add{base.Events.AddHandler(activatedTab,value);}
			remove{base.Events.RemoveHandler(activatedTab,value);}
		}
		protected virtual void OnActivatedTab() 
		{
			// Handlers are read from the Events list when the event is raised, so a page with none
			// attached does nothing.
			EventHandler e=(EventHandler)base.Events[activatedTab];
			if(e!=null)
				e(this,EventArgs.Empty);
		}
		
		public event EventHandler DeactivatedTab{
			add{base.Events.AddHandler(deactivatedTab,value);}
			remove{base.Events.RemoveHandler(deactivatedTab,value);}
		}
		protected virtual void OnDeactivatedTab() 
		{
			EventHandler e=(EventHandler)base.Events[deactivatedTab];
			if(e!=null)
				e(this,EventArgs.Empty);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override AnchorStyles Anchor
		{
			get { return base.Anchor;}
			set{base.Anchor = value;}
		}
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override DockStyle Dock
		{
			get { return base.Dock;}
			set{base.Dock = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override RightToLeft RightToLeft
		{
			get { return base.RightToLeft;}
			set{base.RightToLeft = value;}
		}

		/// <summary>
		/// Size and Location are hidden with new rather than override, so only code that holds the
		/// page as a SimpleTabPage reaches these members.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new Size Size
		{
			get { return base.Size;}
			set{base.Size = value;}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Point Location
		{
			get { return base.Location;}
			set{base.Location = value;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new bool TabStop
		{
			get { return base.TabStop;}
			set{base.TabStop = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new int TabIndex
		{
			get { return base.TabIndex;}
			set{base.TabIndex = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool IsSelected
		{
			get
			{
				// True only when the owning control's SelectedItem is this same instance.
				if(TabControl==null)return false;
				return TabControl.SelectedItem==this;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor;}
			set{base.BackColor = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get { return base.BackgroundImage;}
			set{base.BackgroundImage = value;}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle;}
			set{base.BorderStyle = value;}
		}



	}
}
