/*
 * Drives Boot.UI's SimpleTabControl inside a shown form and checks scrolling, selection, user
 * drawing, TabHeight serialization and the design-time verbs. ShowTabs builds a five-page control
 * of a chosen width and layout, shows it and refreshes it before any test reads its rectangles.
 * Click sends a left mouse-down at the centre of a rectangle into the control's protected
 * OnMouseDown, then refreshes again so the next reads see the new state. The designer test hosts
 * the control on a DesignSurface and runs its verbs with DialogAnswers in scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Boot.UI;
using Xunit;

namespace TimeTable.Tests
{
    /// <summary>
    /// Boot.UI's SimpleTabControl: tabs that do not fit are reached through the arrow areas, and
    /// user-drawn tabs are drawn by the DrawItem handler; at design time its verbs edit the pages.
    /// </summary>
    public class TabControlTests
    {
        /// <summary>
        /// The pages are added between BeginInit and EndInit and the height is fixed at 120, so
        /// only the width decides how many of the five tabs fit: 200 leaves some hidden, while at
        /// 600 the drawing test expects both the first and the last tab to be drawn.
        /// </summary>
        static SimpleTabControl ShowTabs(Form form, int width, TabsLayout layout)
        {
            SimpleTabControl tabs = new SimpleTabControl();
            tabs.BeginInit();
            tabs.Size = new Size(width, 120);
            tabs.TabsLayout = layout;
            for (int i = 0; i < 5; i++)
                tabs.Tabs.Add(new SimpleTabPage { Text = "Page " + i });
            tabs.EndInit();
            form.Controls.Add(tabs);
            form.Show();
            tabs.Refresh();
            return tabs;
        }

        /// <summary>
        /// OnMouseDown is protected on Control, so it is reached by reflection. The point is the
        /// centre of r; for example, a rectangle at (150, 90) sized 20 by 20 gives (160, 100).
        /// </summary>
        static void Click(SimpleTabControl tabs, Rectangle r)
        {
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tabs,
                new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
            tabs.Refresh();
        }

        [Fact]
        public void TheArrowsScrollTabsThatDoNotFitAndAClickSelectsAShownTab()
        {
            using (Form form = new Form())
            {
                SimpleTabControl tabs = ShowTabs(form, 200, TabsLayout.Bottom);
                // At width 200 the five tabs overflow, so only the right arrow is needed, and with
                // the Bottom layout the first tab lies below the panel's top edge.
                Assert.True(tabs.NeedRightIcon);
                Assert.False(tabs.NeedLeftIcon);
                Assert.True(tabs.Tabs[0].TabRectangle.Top > tabs.PanelArea.Top);

                // A click on the right arrow scrolls by one tab, and once the first tab is
                // scrolled out the left arrow is needed too.
                Click(tabs, tabs.RightIconRect);
                Assert.Equal(1, tabs.FirstVisible);
                Assert.True(tabs.NeedLeftIcon);

                // With FirstVisible at 1, clicking the third tab selects it, keeps it shown and
                // leaves page 0 scrolled out.
                Click(tabs, tabs.Tabs[2].TabRectangle);
                Assert.Equal(2, tabs.SelectedIndex);
                Assert.True(tabs.Tabs[2].Visible);
                Assert.False(tabs.Tabs[0].Visible);

                // The left arrow scrolls back by one, to the first tab.
                Click(tabs, tabs.LeftIconRect);
                Assert.Equal(0, tabs.FirstVisible);
            }
        }

        [Fact]
        public void UserDrawnTabsAreDrawnByTheDrawItemHandler()
        {
            using (Form form = new Form())
            {
                SimpleTabControl tabs = ShowTabs(form, 600, TabsLayout.Top);
                List<string> drawn = new List<string>();
                // ShowTabs has already painted before UserDraw is set and the handler attached, so
                // only the Refresh below fills the list, and both ends of the tab row must reach
                // the handler.
                tabs.UserDraw = true;
                tabs.DrawItem += (s, e) => drawn.Add(e.Item.Text);
                tabs.Refresh();
                Assert.Contains("Page 0", drawn);
                Assert.Contains("Page 4", drawn);
            }
        }
    
        [Fact]
        public void ATabHeightOf25IsSavedAndResetGivesTheStartHeight()
        {
            using (SimpleTabControl tabs = new SimpleTabControl())
            {
                // The PropertyDescriptor goes through the same ShouldSerialize and Reset paths the
                // designer uses, and the start value is read first so the test holds whatever the
                // default is.
                PropertyDescriptor height = TypeDescriptor.GetProperties(tabs)["TabHeight"];
                int start = tabs.TabHeight;
                tabs.TabHeight = 25;
                Assert.True(height.ShouldSerializeValue(tabs));
                height.ResetValue(tabs);
                Assert.Equal(start, tabs.TabHeight);
            }
        }

        [Fact]
        public void TheRemoveVerbTakesThePageOutOfTheDesignedForm()
        {
            using (DialogAnswers answers = new DialogAnswers())
            using (DesignSurface surface = new DesignSurface(typeof(Form)))
            {
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                SimpleTabControl tabs = (SimpleTabControl)host.CreateComponent(typeof(SimpleTabControl));
                DesignerVerbCollection verbs = host.GetDesigner(tabs).Verbs;
                // The first verb adds a page, which becomes SelectedItem and is registered in the
                // designer host's container.
                verbs[0].Invoke();
                SimpleTabPage page = tabs.SelectedItem;
                Assert.Contains(page, host.Container.Components.Cast<IComponent>());

                // The second verb removes that page, leaving no tabs and taking it out of the
                // container; no message may have been recorded in answers.
                verbs[1].Invoke();
                Assert.Empty(tabs.Tabs);
                Assert.DoesNotContain(page, host.Container.Components.Cast<IComponent>());
                Assert.Empty(answers.Messages);
            }
        }
    }
}
