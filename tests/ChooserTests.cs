/*
 * Drives the timetable chooser as an admin user over a template database that lists one saved
 * timetable, "Term 0", whose file is a copy of the template. xUnit builds a new instance, and so a
 * new form and fresh files, for each test, and calls Dispose after it. The tests reach the form's
 * private controls by reflection and click its links. Click answers the title dialog and any
 * message box, and returns the messages it collected for the assertions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using XPExplorerBar;

namespace TimeTable.Tests
{
    /// <summary>
    /// The timetable chooser, as the start shows it: the template TimeTable.mdb lists BASIC and
    /// the saved timetables; Create New, Create Copy and Delete work on files beside the program.
    /// </summary>
    public class ChooserTests : IDisposable
    {
        ChooseTimeTableForm form;

        public ChooserTests()
        {
            // Clears timetable files left by earlier runs, so they can't appear in the lists or in
            // the file count that CreateNewRefusesAnEmptyOrListedTitle checks.
            foreach (string f in Directory.GetFiles(Application.StartupPath, "TimeTable_*.mdb"))
                File.Delete(f);
            TestDb.Create("TimeTable", "insert into Subject(subject, shortname) values('Maths', 'M');" +
                "insert into TimeTablesList(title, dbName) values('Term 0', 'TimeTable_Term0');");
            // The saved timetable's file starts as the template, so it also holds the Maths
            // subject that a copy of it must keep.
            File.Copy(TestDb.PathOf("TimeTable"), TestDb.PathOf("TimeTable_Term0"));
            form = new ChooseTimeTableForm();
            form.m_Admin = true;
            form.Show();
        }

        public void Dispose()
        {
            // ToArray takes a snapshot first, because disposing a form removes it from
            // Application.OpenForms while the loop walks it; this also closes any MainScreenForm a
            // test opened.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                f.Dispose();
        }

        T Field<T>(string name)
        {
            // GetField returns null for a wrong name, which makes GetValue throw, so a renamed
            // field fails the test at once.
            return (T)typeof(ChooseTimeTableForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        TaskItem[] Links()
        {
            // Cast throws if the panel holds any control that is not a TaskItem.
            return Field<TableLayoutPanel>("TimeTablesLayoutPanel").Controls.Cast<TaskItem>().ToArray();
        }

        MainScreenForm OpenedMainScreen()
        {
            // Null when no main screen was opened; throws if more than one is open.
            return Application.OpenForms.OfType<MainScreenForm>().SingleOrDefault();
        }

        /// <summary>Clicks a link, answering the title dialog with the given title.</summary>
        DialogAnswers Click(string link, string title)
        {
            // The new file's name is made of the time to the second.
            Thread.Sleep(1100);
            // The dialog gets its single text box filled with the title and is accepted with OK.
            using (DialogAnswers answers = new DialogAnswers(f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = title;
                f.DialogResult = DialogResult.OK;
            }))
            {
                // Every message box is answered Yes, which also confirms a delete.
                answers.MessageResult = DialogResult.Yes;
                TaskItem item = Field<TaskItem>(link);
                item.PerformClick();
                return answers;
            }
        }

        [Fact]
        public void ListsBasicAndSavedTimetablesWithDeleteLinksButForBasic()
        {
            // Delete has no row of its own: BASIC sits alone in row 0, and Term 0 shares row 1
            // with its Delete link, giving 0, 1, 1.
            Assert.Equal(new[] { "BASIC", "Term 0", "Delete" }, Links().Select(l => l.Text));
            Assert.Equal(new[] { 0, 1, 1 }, Links().Select(Field<TableLayoutPanel>("TimeTablesLayoutPanel").GetRow));
        }

        [Fact]
        public void CreateNewRefusesAnEmptyOrListedTitle()
        {
            // A title of one space counts as empty, and "term 0" clashes with "Term 0", so the
            // title check ignores case.
            Assert.Equal(new[] { "Title is required." }, Click("CreateBlankTaskItem", " ").Messages);
            Assert.Equal(new[] { "Title already exists." }, Click("CreateBlankTaskItem", "term 0").Messages);
            Assert.Null(OpenedMainScreen());
            // The pattern leaves out TimeTable_Term0 and counts only files that a create would
            // have made.
            Assert.Empty(Directory.GetFiles(Application.StartupPath, "TimeTable_2*.mdb"));
        }

        [Fact]
        public void CreateNewCopiesTheTemplateEmptiedListsAndOpensIt()
        {
            Assert.Empty(Click("CreateBlankTaskItem", "Term 1").Messages);
            string dbName = (string)TestDb.Scalar("TimeTable", "select dbName from TimeTablesList where title='Term 1'");
            Assert.Equal(0L, TestDb.Scalar(dbName, "select count(*) from Subject"));
            Assert.Equal("Term 1", OpenedMainScreen().TimeTableTitle);
            // Opening the new timetable hides the chooser.
            Assert.False(form.Visible);
        }

        [Fact]
        public void CreateCopyNeedsAChoiceThenCopiesItsData()
        {
            Assert.Equal(new[] { "Please Select Existing Time Table" }, Click("CreateExistingTaskItem", "Term 2").Messages);
            // Selects the second entry of the list.
            Field<ComboBox>("ExistingComboBox").SelectedIndex = 1;
            Assert.Empty(Click("CreateExistingTaskItem", "Term 2").Messages);
            string dbName = (string)TestDb.Scalar("TimeTable", "select dbName from TimeTablesList where title='Term 2'");
            Assert.Equal(1L, TestDb.Scalar(dbName, "select count(*) from Subject"));
            Assert.Equal("Term 2", OpenedMainScreen().TimeTableTitle);
        }

        [Fact]
        public void CreateBlankWithMastersKeepsTheMastersAndClearsTheTimetable()
        {
            // Puts a timetable row into the template so the test can show that it is cleared while
            // Subject is kept.
            TestDb.Execute("TimeTable", "insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid) values(1, 'Mo', 'VI-A', 1, 1, 1);");
            string dbName;
            Assert.Equal(1, Database.TimeTablesListClass.CreateBlankwithMasters("Term 3", out dbName));
            Assert.Equal(1L, TestDb.Scalar(dbName, "select count(*) from Subject"));
            Assert.Equal(0L, TestDb.Scalar(dbName, "select count(*) from Time_Table"));
            Assert.Equal(dbName, TestDb.Scalar("TimeTable", "select dbName from TimeTablesList where title='Term 3'"));
        }

        [Fact]
        public void DeleteRemovesTheRowTheFileAndTheLinks()
        {
            using (DialogAnswers answers = new DialogAnswers())
            {
                answers.MessageResult = DialogResult.Yes;
                // Going by the order that ListsBasicAndSavedTimetablesWithDeleteLinksButForBasic
                // checks, the third link is the Delete link of Term 0.
                Links()[2].PerformClick();
                Assert.Equal(new[] { "Are you sure you want to delete" }, answers.Messages);
            }
            Assert.Equal(0L, TestDb.Scalar("TimeTable", "select count(*) from TimeTablesList where title='Term 0'"));
            Assert.False(File.Exists(TestDb.PathOf("TimeTable_Term0")));
            Assert.Equal(new[] { "BASIC" }, Links().Select(l => l.Text));
            ComboBox existing = Field<ComboBox>("ExistingComboBox");
            Assert.Equal(new[] { "BASIC" }, existing.Items.Cast<object>().Select(existing.GetItemText));
            // The combo box is refilled with BASIC only and left with nothing selected.
            Assert.Equal(-1, existing.SelectedIndex);
        }
    }
}
