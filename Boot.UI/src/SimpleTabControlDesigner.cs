/*
 * Gives the tab control its design-time behaviour. Initialize hooks selection changes and
 * registers the Add Tab and Remove Selected Tab verbs, whose handlers edit the Tabs collection
 * inside designer transactions. Mouse clicks on the control in the designer go through WndProc to
 * SelectObject, which either scrolls the tab strip or makes the clicked page both the control's
 * selected item and the designer's selected component. The selection handler repaints the control,
 * and Dispose unhooks it. Each handler catches its own exceptions and shows them in a message box.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;

namespace Boot.UI
{
	public class SimpleTabControlDesigner : ControlDesigner
	{
		private SimpleTabControl tabControl=null;
		private DesignerVerbCollection verbs=null;
		/// <summary>
		/// Whether a tab page was in the designer selection at the last selection change, so a flip
		/// in that state triggers a repaint.
		/// </summary>
		private bool pageWasSelected=false;
		public SimpleTabControlDesigner()
		{
			verbs=new DesignerVerbCollection();
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize(component);
			// The selection handler is hooked before the cast, so it stays attached even if the
			// cast fails and no verbs get added.
			try
			{
				ISelectionService service=(ISelectionService)GetService(typeof(ISelectionService));
				service.SelectionChanged+=new EventHandler(this.OnServiceSelectionChange);
				tabControl=(SimpleTabControl)component;
				verbs.Add(new DesignerVerb("&Add Tab",new EventHandler(OnAddCommand)));
				verbs.Add(new DesignerVerb("&Remove Selected Tab",new EventHandler(OnRemoveCommand)));
			}
			catch(Exception ex)
			{
				MessageBox.Show("Could not Initialize Simple Tab Control Designer.\r\n"+StaticPaint.ToErrorString(ex),"Error in Tab Control Designer",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				ISelectionService service=(ISelectionService)GetService(typeof(ISelectionService));
				if(service!=null)
					service.SelectionChanged-=new EventHandler(this.OnServiceSelectionChange);
			}
			base.Dispose(disposing);
		}
		private void OnServiceSelectionChange(object sender, EventArgs e)
		{
			try
			{
				ISelectionService selService=(ISelectionService)GetService(typeof(ISelectionService));
				bool pageSelected=false;
				if(selService==null)return;
				foreach(SimpleTabPage p in tabControl.Tabs)
				{
					if(selService.GetComponentSelected(p))
					{
						pageSelected=true;
						break;
					}
				}
				// Repaints when a page starts or stops being selected, and on every change while
				// one stays selected, since which page is selected may have changed.
				if(pageSelected!=pageWasSelected || pageSelected)
				{
					pageWasSelected=pageSelected;
					tabControl.Invalidate();
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Could not run Selection Cahnge service.\r\n"+StaticPaint.ToErrorString(ex),"Error in Tab Control Designer",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		internal void OnAddCommand(object sender, EventArgs e)
		{
			try
			{
				IDesignerHost designerHost=(IDesignerHost)GetService(typeof(IDesignerHost));
				IComponentChangeService ccService=(IComponentChangeService)GetService(typeof(IComponentChangeService));
				// The changing and changed notifications and the new component all fall inside
				// this transaction, so the designer treats the add as one undoable step.
				DesignerTransaction transaction=designerHost.CreateTransaction("Add Item");
				ccService.OnComponentChanging(tabControl,null);
				SimpleTabPage newPage=(SimpleTabPage)designerHost.CreateComponent(typeof(SimpleTabPage));
				string baseText="New Tab Item ";
				int n=1;
				while(ContainsTab(baseText+n.ToString()))n++;
				newPage.Text=baseText+n.ToString();
				tabControl.Tabs.Add(newPage);
				ccService.OnComponentChanged(this.tabControl,null,null,null);
				transaction.Commit();
				this.tabControl.Invalidate(true);

			}
			catch(Exception ex)
			{
				MessageBox.Show("Could not Add new Tab item.\r\n"+StaticPaint.ToErrorString(ex),"Error in Tab Control Designer",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		private bool ContainsTab(string name)
		{
			if(tabControl==null)return false;
			foreach(SimpleTabPage p in tabControl.Tabs)
			{
				if(p.Text==name)return true;
			}
			return false;
		}

		internal void OnRemoveCommand(object sender, EventArgs e)
		{
			try
			{
				IDesignerHost designerHost=(IDesignerHost)GetService(typeof(IDesignerHost));
				IComponentChangeService ccService=(IComponentChangeService)GetService(typeof(IComponentChangeService));
				ISelectionService selService=(ISelectionService)GetService(typeof(ISelectionService));
				SimpleTabPage selectedPage=tabControl.SelectedItem;
				// With no selected page the command returns before any transaction is opened.
				if(selectedPage==null)return;
                DesignerTransaction transaction = designerHost.CreateTransaction("Delete Item");
				ccService.OnComponentChanging(tabControl,null);
				// The page is first removed from the collection under the change notifications,
				// then destroyed as a component, all in the same transaction.
				tabControl.Tabs.Remove(selectedPage);
				ccService.OnComponentChanged(tabControl,null,null,null);
				designerHost.DestroyComponent(selectedPage);
				transaction.Commit();

			}
			catch(Exception ex)
			{
				MessageBox.Show("Could not remove Tab item.\r\n"+StaticPaint.ToErrorString(ex),"Error in Tab Control Designer",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		
		protected override void WndProc(ref Message m)
		{
			// Left-button down is consumed here and never reaches the base designer; left-button
			// up is passed on first, and SelectObject runs for both messages.
			if(m.Msg==StaticPaint.WM_LBUTTONDOWN)
				SelectObject();
			else if(m.Msg==StaticPaint.WM_LBUTTONUP)
			{
				base.WndProc (ref m);
				SelectObject();
			}
			else
				base.WndProc (ref m);
		}
		private void SelectObject()
		{
			System.Drawing.Point pt=tabControl.PointToClient(Cursor.Position);
			// Clicks on a scroll arrow move FirstVisible by one and select no page.
			if(tabControl.NeedLeftIcon && tabControl.LeftIconRect.Contains(pt))
			{
				tabControl.FirstVisible--;
				return;
			}
			if(tabControl.NeedRightIcon && tabControl.RightIconRect.Contains(pt))
			{
				tabControl.FirstVisible++;
				return;
			}
			SimpleTabPage page=tabControl.Tabs.ItemFromPoint(pt);
			if(page!=null)
			{
				ISelectionService selService=(ISelectionService)GetService(typeof(ISelectionService));
				tabControl.SelectedItem=page;
				object [] objs=new object[]{page};
				selService.SetSelectedComponents(objs);
				tabControl.Invalidate(true);
			}
		}

		protected override void OnPaintAdornments(PaintEventArgs pe)
		{
			base.OnPaintAdornments (pe);
		}

		/// <summary>
		/// Lists the pages as associated components, so the designer handles them together with the
		/// control.
		/// </summary>
		public override System.Collections.ICollection AssociatedComponents
		{
			get
			{
				return tabControl.Tabs;
			}
		}

		[System.Runtime.InteropServices.ComVisible(true)]
		public override DesignerVerbCollection Verbs
		{
			get
			{
				return verbs;
			}
		}

	}
}
