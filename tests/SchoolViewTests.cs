using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TimeTable.Tests
{
    public class SchoolViewTests
    {
        // Mo and Tu; periods 1, 2, a break, 4, so each day has three grid columns: class 6-A is grid
        // row 2, 6-B row 3, and Mo 1 is column 1, Tu 1 column 4. Placed: 6-A Mo 1 MAT/AB (id 1),
        // 6-A Mo 2 ENG/CD, 6-B Mo 2 MAT/AB (id 3), 6-B Tu 2 ENG/CD. Still to place (nopweek minus
        // placed): 6-A two MAT and one ENG, 6-B one MAT and one ENG.
        const string Week = @"
INSERT INTO School_Info(school_name, Place, Workingday, halfday, halfday_periods) VALUES('Hill School', 'Town', 'Mo,Tu', 'Sa', '');
INSERT INTO periods(id, period, Period_Type) VALUES(1, '1', 'Period'), (2, '2', 'Period'), (3, '3', 'Break'), (4, '4', 'Period');
INSERT INTO classids(cls_id, locked) VALUES('6-A', 'N'), ('6-B', 'N');
INSERT INTO Subject(id, subject, shortname) VALUES(1, 'Maths', 'MAT'), (2, 'English', 'ENG');
INSERT INTO Tutor(id, tutor_name, sht_name, periodsperweek) VALUES(1, 'Anna Bell', 'AB', 20), (2, 'Carl Dunn', 'CD', 20);
INSERT INTO tutor_class(tutor, cls_id, subject) VALUES(1, '6-A', 1), (2, '6-A', 2), (1, '6-B', 1), (2, '6-B', 2);
INSERT INTO class_subject(cls_id, subject, nopweek) VALUES('6-A', 1, 3), ('6-A', 2, 2), ('6-B', 1, 2), ('6-B', 2, 2);
INSERT INTO class_periods(cls_id, period) VALUES('6-A', 1), ('6-A', 2), ('6-A', 4), ('6-B', 1), ('6-B', 2), ('6-B', 4);
INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES
 (1, 'Mo', '6-A', 1, 1, 1, 'Ins'), (2, 'Mo', '6-A', 2, 2, 2, 'Ins'), (3, 'Mo', '6-B', 2, 1, 1, 'Ins'), (4, 'Tu', '6-B', 2, 2, 2, 'Ins');
";
        const string Db = "SchoolViewTest";

        /// <summary>Opens the school view on the week above as the program does: shown, then activated.</summary>
        static ViewTimeTableSchoolForm Open()
        {
            TestDb.Create(Db, Week);
            ViewTimeTableSchoolForm f = new ViewTimeTableSchoolForm();
            f.m_TimeTableModify = true;
            f.Show();
            // Xvfb has no window manager to activate the form, so its activation is raised here.
            Raise(f, "OnActivated", EventArgs.Empty);
            return f;
        }

        /// <summary>Raises a control event (OnMouseClick, OnMouseEnter, ...) as the user's action does.</summary>
        static void Raise(Control c, string on, EventArgs e)
        {
            c.GetType().GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        static void Click(Control c, MouseButtons button = MouseButtons.Left)
        {
            Raise(c, "OnMouseClick", new MouseEventArgs(button, 1, 0, 0, 0));
        }

        /// <summary>Right-clicks a control: its context menu opens on the WM_CONTEXTMENU message.</summary>
        static void RightClick(Control c)
        {
            object[] message = { Message.Create(c.Handle, 0x7B, c.Handle, IntPtr.Zero) };
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, message);
        }

        static T Get<T>(Form f, string name)
        {
            return (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        static Control Cell(Form f, int row, int col)
        {
            return Get<TableLayoutPanel>(f, "TimeTableLayoutPanel").GetControlFromPosition(col, row);
        }

        static string Text(Control cell)
        {
            return cell.Controls[0].Text + "/" + cell.Controls[1].Text;
        }

        static Control[] Tray(Form f)
        {
            return Get<FlowLayoutPanel>(f, "FreeTutorsPanel").Controls.Cast<Control>().ToArray();
        }

        /// <summary>The tray tile for a class and subject id (tag class_day_period_subject_tutor).</summary>
        static Control Tile(Form f, string cls, int subject)
        {
            return Tray(f).First(t => t.Visible && t.Tag.ToString().StartsWith(cls + "_") && t.Tag.ToString().Split('_')[3] == subject.ToString());
        }

        /// <summary>Hovers the cell and returns the Details box as class|subject|tutor.</summary>
        static string Details(Form f, Control cell)
        {
            Raise(cell.Controls[0], "OnMouseEnter", EventArgs.Empty);
            Assert.True(Get<Panel>(f, "InformationPanel").Visible);
            return Get<Label>(f, "ClassLabel").Text + "|" + Get<Label>(f, "SubjectLabel").Text + "|" + Get<Label>(f, "TutorLabel").Text;
        }

        static string Slot(int id)
        {
            return Convert.ToString(TestDb.Scalar(Db, "SELECT cls_id || ' ' || cday || ' ' || period FROM Time_Table WHERE id=" + id));
        }

        [Fact]
        public void TheGridShowsEveryClassDayAndPeriodAndTheTrayTheLessonsToPlace()
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                for (int row = 2; row <= 3; row++)
                    for (int col = 1; col <= 6; col++)
                        Assert.Equal(2, Cell(f, row, col).Controls.Count);
                Assert.Equal("MAT/AB", Text(Cell(f, 2, 1)));
                Assert.Equal("ENG/CD", Text(Cell(f, 2, 2)));
                Assert.Equal("MAT/AB", Text(Cell(f, 3, 2)));
                Assert.Equal("ENG/CD", Text(Cell(f, 3, 5)));
                Assert.Equal("/", Text(Cell(f, 2, 6)));

                string[] tray = Tray(f).Select(t => t.Tag.ToString().Split('_')[0] + " " + Text(t)).OrderBy(s => s).ToArray();
                Assert.Equal(new[] { "6-A ENG/CD", "6-A MAT/AB", "6-A MAT/AB", "6-B ENG/CD", "6-B MAT/AB" }, tray);
            }
        }

        [Fact]
        public void HoverHighlightsTheHeadersAndShowsTheDetails()
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                // Tu 2 is inside the Tu header's column span.
                Control cell = Cell(f, 3, 5), day = Cell(f, 0, 4), period = Cell(f, 1, 5), cls = Cell(f, 3, 0);
                Assert.Equal("6-B|English|Carl Dunn", Details(f, cell));
                Assert.All(new[] { day, period, cls }, h => Assert.Equal(Color.Yellow, h.BackColor));

                Raise(cell.Controls[0], "OnMouseLeave", EventArgs.Empty);
                Assert.All(new[] { day, period, cls }, h => Assert.Equal(ColorTranslator.FromHtml("#CECED3"), h.BackColor));
            }
        }

        [Fact]
        public void AnActivationWhileTheGridLoadsDoesNotBuildItAgain()
        {
            TestDb.Create(Db, Week);
            using (ViewTimeTableSchoolForm f = new ViewTimeTableSchoolForm())
            {
                f.Show();
                // The form is activated again while the load pumps messages.
                int steps = 0;
                Get<Label>(f, "ProgressLabel").TextChanged += (s, e) => { if (steps++ == 0) Raise(f, "OnActivated", EventArgs.Empty); };
                Raise(f, "OnActivated", EventArgs.Empty);
                Assert.Equal(5, Tray(f).Length);
                Assert.Equal("MAT/AB", Text(Cell(f, 2, 1)));
            }
        }

        [Fact]
        public void MovingALessonWritesItsNewSlotAndARefusedMoveWritesNothing()
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                // 6-A Mo 1 to the empty Tu 1.
                Click(Cell(f, 2, 1).Controls[0]);
                Assert.False(Cell(f, 2, 1).Visible);
                Click(Cell(f, 2, 4));
                Assert.Equal("6-A Tu 1", Slot(1));
                Assert.Equal("MAT/AB", Text(Cell(f, 2, 4)));
                Assert.Equal("/", Text(Cell(f, 2, 1)));
                Assert.Equal("6-A|Maths|Anna Bell", Details(f, Cell(f, 2, 4)));

                // A lesson lifted, then a tray tile picked, which shows the lesson again: a click
                // on the lesson cancels, and the tile goes back to the tray.
                Control tile = Tile(f, "6-B", 1);
                Click(Cell(f, 3, 2));
                Click(tile);
                Assert.True(Cell(f, 3, 2).Visible);
                Assert.False(tile.Visible);
                Click(Cell(f, 3, 2));
                Assert.True(tile.Visible);

                // A lesson lifted, then a click on empty tray space: the lesson shows again.
                Click(Cell(f, 3, 2));
                Click(Get<FlowLayoutPanel>(f, "FreeTutorsPanel"));
                Assert.True(Cell(f, 3, 2).Visible);

                // 6-B Mo 2 to Tu 1, where its tutor now teaches 6-A.
                Click(Cell(f, 3, 2));
                Click(Cell(f, 3, 4));
                Assert.Equal("Tutor not available", Get<Label>(f, "MessageLabel").Text);
                Assert.Equal("6-B Mo 2", Slot(3));

                // A second 6-A lesson of that tutor, placed at Mo 1, to 6-B Tu 1, where the tutor
                // teaches 6-A's other lesson.
                Click(Tile(f, "6-A", 1));
                Click(Cell(f, 2, 1));
                Click(Cell(f, 2, 1));
                Click(Cell(f, 3, 4));
                Assert.Equal("Tutor not available", Get<Label>(f, "MessageLabel").Text);
                Assert.Equal("/", Text(Cell(f, 3, 4)));
            }
        }

        [Fact]
        public void ATrayLessonIsPlacedAndRemoveReturnsItToTheTray()
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                const string Placed = "SELECT count(*) FROM Time_Table WHERE cls_id='6-B' AND cday='Tu' AND period=4 AND tutorid=2 AND subjectid=2";
                Click(Tile(f, "6-B", 2).Controls[1]);
                Click(Cell(f, 3, 6));
                Assert.Equal(1L, TestDb.Scalar(Db, Placed));
                Assert.Equal("ENG/CD", Text(Cell(f, 3, 6)));
                Assert.Equal(4, Tray(f).Length);
                Assert.Equal("6-B|English|Carl Dunn", Details(f, Cell(f, 3, 6)));

                ContextMenuStrip menu = Get<ContextMenuStrip>(f, "contextMenuStrip1");
                RightClick(Cell(f, 3, 6));
                using (DialogAnswers answers = new DialogAnswers())
                {
                    answers.MessageResult = DialogResult.Yes;
                    Get<ToolStripMenuItem>(f, "removeToolStripMenuItem").PerformClick();
                    Assert.Equal(new[] { "Are you sure you want to delete" }, answers.Messages);
                }
                menu.Close();
                Assert.Equal(0L, TestDb.Scalar(Db, Placed));
                Assert.Equal("/", Text(Cell(f, 3, 6)));
                Assert.Equal(5, Tray(f).Length);

                // The emptied cell takes the returned tile through a click on its text.
                Click(Tray(f).Last());
                Click(Cell(f, 3, 6).Controls[0]);
                Assert.Equal(1L, TestDb.Scalar(Db, Placed));
            }
        }

        [Fact]
        public void LockingAndUnlockingAClassWritesClassIds()
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                ContextMenuStrip menu = Get<ContextMenuStrip>(f, "ClassContextMenuStrip");
                ToolStripMenuItem item = Get<ToolStripMenuItem>(f, "lockToolStripMenuItem");
                foreach (string locked in new[] { "Y", "N" })
                {
                    RightClick(Cell(f, 2, 0));
                    item.PerformClick();
                    menu.Close();
                    Assert.Equal(locked, TestDb.Scalar(Db, "SELECT locked FROM classids WHERE cls_id='6-A'"));
                    Assert.Equal(locked == "N", Cell(f, 2, 1).Enabled);
                    Assert.Equal(locked == "Y" ? "6-A class locked" : "6-A class unlocked", Get<Label>(f, "MessageLabel").Text);
                }
            }
        }

        [Fact]
        public void StatisticsOpenOnTheClickedClassOrTheFirstClass()
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                string shown = null;
                using (new DialogAnswers(d =>
                {
                    ComboBox classes = (ComboBox)d.Controls.Find("ClassComboBox", true)[0];
                    DataGridView grid = (DataGridView)d.Controls.Find("StatisticsDataGridView", true)[0];
                    shown = classes.Text + ": " + string.Join(", ", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value + "/" + r.Cells[2].Value).OrderBy(s => s));
                    d.DialogResult = DialogResult.Cancel;
                }))
                {
                    Click(Cell(f, 3, 0).Controls[0]);
                    Assert.Equal("6-B: English 2/1, Maths 2/1", shown);
                    ((Button)f.Controls.Find("StatisticsButton", true)[0]).PerformClick();
                    Assert.Equal("6-A: English 2/1, Maths 3/1", shown);

                    // Maths of 6-A now also placed with another tutor: both lessons count.
                    TestDb.Execute(Db, "INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES(5, 'Tu', '6-A', 4, 2, 1, 'Ins')");
                    ((Button)f.Controls.Find("StatisticsButton", true)[0]).PerformClick();
                    Assert.Equal("6-A: English 2/1, Maths 3/2", shown);
                }
            }
        }

        [Theory]
        [InlineData("PrintButton", "MAT\\line \\line AB")]
        [InlineData("Print2Button", "MAT-MON-AB")]
        public void EachExportWritesTheLessonsToSchoolTimeTableDoc(string button, string lesson)
        {
            using (ViewTimeTableSchoolForm f = Open())
            {
                string doc = TestDb.Printed((Button)f.Controls.Find(button, true)[0], "SchoolTimeTable.doc");
                Assert.Contains("SCHOOL TIME TABLE", doc);
                Assert.Contains("6-B", doc);
                Assert.Contains(lesson, doc);
            }
        }
    }
}
