/*
 * Each test opens a SchoolInfoForm over a "Masters" database seeded in the constructor. It drives
 * the form through private fields read by reflection and checks both the controls and the stored
 * rows. Tab switches pages through SelectedIndex, Type sets text boxes, and Commit raises a combo
 * box's committed selection. Click presses a button or a grid row's menu item, answering message
 * boxes with Yes. Open may run twice in one test, so Dispose closes every open form, not only the
 * last.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Boot.UI;
using Xunit;

namespace TimeTable.Tests
{
    /// <summary>
    /// The masters form (SchoolInfoForm) as the main screen opens it: tabs Periods, General,
    /// Classes, Subjects and Tutors, each loaded when its tab is clicked and saved by its button.
    /// A successful save or delete on the last three reloads the tab, which empties the message
    /// line, so those are checked in the file. Only these tests set m_ValidSerialKey true.
    /// </summary>
    public class MastersTests : IDisposable
    {
        /// <summary>
        /// Positions of the pages in simpleTabControl1. They serve both as SelectedIndex values and
        /// as indexes into the saves array.
        /// </summary>
        const int PeriodsTab = 0, GeneralTab = 1, ClassesTab = 2, SubjectsTab = 3, TutorsTab = 4;
        SchoolInfoForm form;

        public MastersTests()
        {
            // Seeds two periods, two subjects, two tutors, and classes VI and VII with one section
            // each. Only VII-A is in use: it takes subject 1, Physics, taught by tutor 2, Carl
            // Dunn. So VII, Physics and Carl Dunn are refused on delete, while VI, Chemistry and
            // Anna Bell can be deleted.
            TestDb.Create("Masters", "insert into periods(period, st_time, end_time, Period_Type) values('Per1', '9:00', '9:45', 'Period');" +
                "insert into periods(period, st_time, end_time, Period_Type) values('Per2', '9:45', '10:30', 'Period');" +
                "insert into Subject(subject, shortname) values('Physics', 'Phy');" +
                "insert into Subject(subject, shortname) values('Chemistry', 'Che');" +
                "insert into class_info(Class, sec) values('VI', 1);" +
                "insert into classids(cls_id, locked) values('VI-A', 'N');" +
                "insert into class_info(Class, sec) values('VII', 1);" +
                "insert into classids(cls_id, locked) values('VII-A', 'N');" +
                "insert into class_subject(cls_id, subject, nopweek, priority) values('VII-A', 1, 5, 1);" +
                "insert into Tutor(tutor_name, sht_name, periodsperweek, classteacher_for, continuesperiodsday) values('Anna Bell', 'AB', 0, '', 2);" +
                "insert into Tutor(tutor_name, sht_name, periodsperweek, classteacher_for, continuesperiodsday) values('Carl Dunn', 'CD', 0, '', 2);" +
                "insert into tutor_class(tutor, cls_id, subject) values(2, 'VII-A', 1);");
        }

        public void Dispose()
        {
            // ToArray copies the list first. Disposing a form removes it from
            // Application.OpenForms, which would change the live collection during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                f.Dispose();
        }

        void Open(bool validSerialKey = true, bool entry = true)
        {
            form = new SchoolInfoForm();
            form.m_MastersEntry = entry;
            form.m_MastersView = true;
            form.m_ValidSerialKey = validSerialKey;
            form.Show();
            // Handles the messages queued by Show before the test reads any field.
            Application.DoEvents();
        }

        T Field<T>(string name)
        {
            // Reads a private field by its exact name. Field<object> is used where the item may be
            // either a Button or a ToolStripMenuItem.
            return (T)typeof(SchoolInfoForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        void Tab(int index)
        {
            // Setting SelectedIndex is used in place of clicking the tab;
            // ClickingATabSelectsItAndShowsItsPage covers a real mouse press.
            Field<SimpleTabControl>("simpleTabControl1").SelectedIndex = index;
        }

        void Type(string box, string text)
        {
            // Setting Text raises TextChanged as typing does, so boxes derived from it, such as
            // short names and class ids, update at once.
            Field<TextBox>(box).Text = text;
        }

        string Message()
        {
            return Field<Label>("MessageLabel").Text;
        }

        /// <summary>
        /// Clicks a button, or a grid's menu item on the given row, answering message boxes with
        /// Yes; returns their texts.
        /// </summary>
        string[] Click(string name, string grid = null, int row = 0)
        {
            // Makes the given row current, so the grid's menu item acts on that row.
            if (grid != null)
                Field<DataGridView>(grid).CurrentCell = Field<DataGridView>(grid).Rows[row].Cells[0];
            using (DialogAnswers answers = new DialogAnswers())
            {
                // Set after the constructor has started the timer. No tick can run before this
                // point, because ticks come only while a message loop runs on this thread.
                answers.MessageResult = DialogResult.Yes;
                object item = Field<object>(name);
                if (item is Button)
                    ((Button)item).PerformClick();
                else
                    ((ToolStripMenuItem)item).PerformClick();
                return answers.Messages.ToArray();
            }
        }

        void Commit(ComboBox combo, string text)
        {
            combo.SelectedItem = text;
            // Setting SelectedItem from code does not raise SelectionChangeCommitted, which
            // Windows Forms raises only on a user's choice. The protected
            // OnSelectionChangeCommitted is therefore invoked so the form's handler runs.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
        }

        object Db(string sql)
        {
            return TestDb.Scalar("Masters", sql);
        }

        [Fact]
        public void GeneralSaveInsertsOnceThenModifiesTheSameRowAndReloadsIt()
        {
            Open();
            Tab(GeneralTab);
            Type("SchoolNameTextBox", "Green Valley");
            Commit(Field<ComboBox>("HalfDayComboBox"), "Saturday");
            // Only the second half-day period, Per2, is checked; it is stored as 2 in
            // halfday_periods.
            Field<ListView>("HalfDayPeriodsListView").Items[1].Checked = true;
            Field<ComboBox>("ClassTeacherPeriodComboBox").SelectedIndex = 0;
            Click("SaveButton");
            Assert.Equal("Data Saved", Message());
            Type("SchoolNameTextBox", "Green Valley High");
            Click("SaveButton");
            Assert.Equal("Data Modified", Message());
            // The second save updates the first row rather than adding one, as the row count of 1
            // shows.
            Assert.Equal(1L, Db("select count(*) from School_Info"));
            // Workingday lists the six checked days. Half-day period 2 is Per2 and class-teacher
            // period 1 is Per1. The trailing bar shows that halfdaySel was saved empty.
            Assert.Equal("Green Valley High|Mo,Tu,We,Th,Fr,Sa|Saturday|2|1|", Db("select school_name||'|'||Workingday||'|'||halfday||'|'||halfday_periods||'|'||classteacher_period||'|'||halfdaySel from School_Info"));

            // A new form is opened, so the General tab loads the stored row rather than keeping
            // its old controls' values.
            form.Dispose();
            Open();
            Tab(GeneralTab);
            Assert.Equal("Green Valley High", Field<TextBox>("SchoolNameTextBox").Text);
            Assert.Equal("Saturday", Field<ComboBox>("HalfDayComboBox").Text);
            Assert.Equal(new[] { false, true }, Field<ListView>("HalfDayPeriodsListView").Items.Cast<ListViewItem>().Select(i => i.Checked));
            Assert.Equal("Per1", Field<ComboBox>("ClassTeacherPeriodComboBox").Text);
            Assert.Equal(6, Field<CheckedListBox>("WorkingDaysListBox").CheckedItems.Count);
        }

        [Fact]
        public void EachSaveShowsItsLastFailingRuleAndWritesNothing()
        {
            Open();
            Tab(GeneralTab);
            // ToArray copies the indices, because unchecking an item changes CheckedIndices during
            // the loop.
            foreach (int i in Field<CheckedListBox>("WorkingDaysListBox").CheckedIndices.Cast<int>().ToArray())
                Field<CheckedListBox>("WorkingDaysListBox").SetItemChecked(i, false);
            Click("SaveButton");
            Assert.Equal("Working Days is required.", Message());
            Tab(ClassesTab);
            Type("ClassNameTextBox", "VIII");
            Click("SaveClassButton");
            // The class name is filled in but the section count is empty, so the section rule is
            // the one that fails.
            Assert.Equal("No of Sections is required.", Message());
            Tab(SubjectsTab);
            Type("SubjectTextBox", "");
            Click("SaveSubjectButton");
            // Both the subject and short name boxes are empty here, yet only the short name's
            // message remains, the later of the two rules.
            Assert.Equal("Short Name is required.", Message());
            Tab(TutorsTab);
            Type("TutorNameTextBox", "Eve Fox");
            Click("SaveTutorButton");
            // The tutor name is given and the count of continuous periods is left empty.
            Assert.Equal("No of Continues Periods is required.", Message());
            Assert.Equal(0L, Db("select count(*) from School_Info"));
            // 8 is the seeded 2 classes, 2 subjects, 2 tutors and 2 class ids, so none of the four
            // saves wrote a row.
            Assert.Equal(8L, Db("select (select count(*) from class_info) + (select count(*) from Subject) + (select count(*) from Tutor) + (select count(*) from classids)"));
        }

        [Fact]
        public void ClassesAddSectionsRefuseADuplicateAndDeleteOnlyWhenUnused()
        {
            Open();
            Tab(ClassesTab);
            Type("ClassNameTextBox", "VIII");
            Type("NoofSecsTextBox", "3");
            // Typing 3 sections lists VIII-A to VIII-C before anything is saved.
            Assert.Equal(new[] { "VIII-A", "VIII-B", "VIII-C" }, Field<ListView>("ClassIdsListView").Items.Cast<ListViewItem>().Select(i => i.Text));
            Click("SaveClassButton");
            Assert.Equal("VIII-A N,VIII-B N,VIII-C N", Db("select group_concat(cls_id||' '||locked) from classids where cls_id like 'VIII-%'"));
            // The grid shows one row per class: VI, VII and VIII.
            Assert.Equal(3, Field<DataGridView>("ExistingClassesDataGridView").Rows.Count);

            Type("ClassNameTextBox", "VIII");
            Type("NoofSecsTextBox", "2");
            Click("SaveClassButton");
            // The same class name is refused again, even with a different section count.
            Assert.Equal("Class already exists", Message());

            // Row 1 is VII, whose section VII-A has subject and tutor rows. The confirmation is
            // shown once and answered Yes, and the delete is still refused.
            Assert.Equal(new[] { "Are you sure you want to delete" }, Click("deleteClassToolStripMenuItem", "ExistingClassesDataGridView", 1));
            Assert.Equal("Class Data already exists", Message());
            // Row 0 is VI, which nothing uses.
            Click("deleteClassToolStripMenuItem", "ExistingClassesDataGridView", 0);
            Assert.Equal("Selected Class Deleted", Message());
            Assert.Equal("VII,VIII", Db("select group_concat(Class) from class_info"));
            // Deleting the class also removes its section VI-A from classids.
            Assert.Equal(0L, Db("select count(*) from classids where cls_id='VI-A'"));
            Assert.Equal(2, Field<DataGridView>("ExistingClassesDataGridView").Rows.Count);
        }

        [Fact]
        public void SubjectsAddWithFirstLettersEditAndDeleteOnlyWhenUnused()
        {
            Open();
            Tab(SubjectsTab);
            Type("SubjectTextBox", "Mathematics");
            // The short name is the subject's first three letters, as typed.
            Assert.Equal("Mat", Field<TextBox>("ShortNameTextBox").Text);
            Click("SaveSubjectButton");
            // Mathematics joins Physics and Chemistry as grid row 2, stored with id 3.
            Assert.Equal(3, Field<DataGridView>("SubjectsDataGridView").Rows.Count);

            Click("editSubjectToolStripMenuItem", "SubjectsDataGridView", 2);
            Assert.Equal("&Modify", Field<Button>("SaveSubjectButton").Text);
            Type("ShortNameTextBox", "Maths");
            Click("SaveSubjectButton");
            Assert.Equal("Mathematics Maths", Db("select subject||' '||shortname from Subject where id=3"));

            Click("deleteSubjectToolStripMenuItem", "SubjectsDataGridView", 0);
            // Physics, on row 0, is used by VII-A and stays.
            Assert.Equal("Subject Data already exists", Message());
            Click("deleteSubjectToolStripMenuItem", "SubjectsDataGridView", 2);
            Assert.Equal("Physics,Chemistry", Db("select group_concat(subject) from Subject"));
        }

        [Fact]
        public void TutorsAddWithInitialsEditAndDeleteOnlyWithoutClasses()
        {
            Open();
            Tab(TutorsTab);
            Type("TutorNameTextBox", "Head  of Science");
            // The initials come from each word of the name with case kept, so Head, of, Science
            // give HoS. The double space adds no letter.
            Assert.Equal("HoS", Field<TextBox>("TutorShortNameTextBox").Text);
            Field<ComboBox>("ClassTeacherForComboBox").SelectedValue = "VII-A";
            Type("ContPeriodsTextBox", "3");
            Click("SaveTutorButton");
            Assert.Equal("Head  of Science HoS 0 VII-A 3", Db("select tutor_name||' '||sht_name||' '||periodsperweek||' '||classteacher_for||' '||continuesperiodsday from Tutor where id=3"));

            Click("editTutorToolStripMenuItem", "TutorsDataGridView", 2);
            // Editing row 2 loads the class-teacher class back into the combo box.
            Assert.Equal("VII-A", Field<ComboBox>("ClassTeacherForComboBox").SelectedValue);
            Type("ContPeriodsTextBox", "4");
            Click("SaveTutorButton");
            Assert.Equal(4L, Db("select continuesperiodsday from Tutor where id=3"));

            Click("deleteTutorToolStripMenuItem", "TutorsDataGridView", 1);
            // Row 1, Carl Dunn, teaches VII-A, so his delete is refused; row 0, Anna Bell, is
            // deleted.
            Assert.Equal("Tutor Data already exists", Message());
            Click("deleteTutorToolStripMenuItem", "TutorsDataGridView", 0);
            Assert.Equal("Carl Dunn,Head  of Science", Db("select group_concat(tutor_name) from Tutor"));
        }

        [Fact]
        public void PeriodsSaveTheGridEditsEvenAfterTheGeneralTabWasOpened()
        {
            Open();
            Tab(PeriodsTab);
            Type("NoofPeriodsTextBox", "3");
            DataGridView grid = Field<DataGridView>("PeriodsDataGridView");
            // The placeholder new row is skipped. Column 1 holds the period names, and the added
            // third row is named Per3.
            Assert.Equal(new[] { "Per1", "Per2", "Per3" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[1].Value));
            grid.CurrentCell = grid.Rows[0].Cells[1];
            grid.BeginEdit(false);
            grid.EditingControl.Text = "First";
            grid.EndEdit();
            // Enter moves to the next row, which ends the row's edit.
            grid.CurrentCell = grid.Rows[1].Cells[1];
            Tab(GeneralTab);
            // Leaving the Periods tab and coming back must keep the edited name rather than reload
            // the grid from the table.
            Tab(PeriodsTab);
            Click("PeriodsSaveButton");
            Assert.Equal("Data Saved", Message());
            // All three rows are stored with Period_Type Period; ifnull would show a dash for a
            // missing type.
            Assert.Equal("First Period,Per2 Period,Per3 Period", Db("select group_concat(period||' '||ifnull(Period_Type, '-')) from periods"));
        }

        [Fact]
        public void TrialVersionRefusesSaveAndDeleteAndWritesNothing()
        {
            Open(validSerialKey: false);
            Tab(SubjectsTab);
            Type("SubjectTextBox", "Biology");
            // Both refusals arrive as message boxes in the program's own spelling. Chemistry, on
            // row 1, is not deleted.
            Assert.Equal(new[] { "You can not save trail version." }, Click("SaveSubjectButton"));
            Assert.Equal(new[] { "You can not delete trail version." }, Click("deleteSubjectToolStripMenuItem", "SubjectsDataGridView", 1));
            Assert.Equal("Physics,Chemistry", Db("select group_concat(subject) from Subject"));
        }

        [Fact]
        public void ViewOnlyHidesTheSaveButtonsAndTheGridMenusAndSavesNoPeriods()
        {
            Open(entry: false);
            string[] saves = { "PeriodsSaveButton", "SaveButton", "SaveClassButton", "SaveSubjectButton", "SaveTutorButton" };
            for (int tab = PeriodsTab; tab <= TutorsTab; tab++)
            {
                Tab(tab);
                Assert.False(Field<Button>(saves[tab]).Visible);
            }
            Assert.Empty(Field<ContextMenuStrip>("SubjectsContextMenuStrip").Items);
            Assert.True(Field<DataGridView>("PeriodsDataGridView").ReadOnly);
            Tab(PeriodsTab);
            Type("NoofPeriodsTextBox", "3");
            // The periods save button is hidden in this mode, and the two seeded periods must
            // remain after the click.
            Click("PeriodsSaveButton");
            Assert.Equal(2L, Db("select count(*) from periods"));
        }

        [Fact]
        public void ClickingATabSelectsItAndShowsItsPage()
        {
            Open();
            SimpleTabControl tabs = Field<SimpleTabControl>("simpleTabControl1");
            // Forces a synchronous repaint before the tab's rectangle is read.
            tabs.Refresh();
            SimpleTabPage classes = tabs.Tabs[ClassesTab];
            Rectangle r = (Rectangle)typeof(SimpleTabPage).GetProperty("TabRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(classes);
            // Sends a left-button press at the centre of the Classes tab through the protected
            // OnMouseDown.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tabs,
                new object[] { new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0) });
            Assert.Equal(ClassesTab, tabs.SelectedIndex);
            Assert.True(classes.Visible);
            Assert.False(tabs.Tabs[PeriodsTab].Visible);
            // The click also loaded the Classes page, which shows rows VI and VII.
            Assert.Equal(2, Field<DataGridView>("ExistingClassesDataGridView").Rows.Count);
        }
    }
}
