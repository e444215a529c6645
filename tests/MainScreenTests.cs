/*
 * Each test gets a new MainScreenForm over a fresh "Main" database and sets its permission fields
 * before Show. It then clicks the form's private buttons, fetched by reflection. A DialogAnswers
 * lambda captures each modal screen a button opens and closes it with Cancel. PerformClick then
 * returns, and the captured screen's flags or type can be checked afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TimeTable.Tests
{
    /// <summary>
    /// The main screen of a chosen timetable: its title, and its buttons opening the screens with
    /// the permission flags the chooser handed on.
    /// </summary>
    public class MainScreenTests : IDisposable
    {
        MainScreenForm form = new MainScreenForm();

        public MainScreenTests()
        {
            TestDb.Create("Main");
            form.TimeTableTitle = "Term 1";
        }

        public void Dispose()
        {
            form.Dispose();
        }

        Button Button(string name)
        {
            // The name must match a private field of MainScreenForm exactly. An unknown name makes
            // GetField return null, and the call then throws.
            return (Button)typeof(MainScreenForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void ShowsTheTitleAndEnablesTheButtonsItsFlagsAllow()
        {
            form.m_MastersView = true;
            form.Show();
            Assert.Equal("Term 1", form.Controls["TitleLabel"].Text);
            Assert.True(Button("SchoolInfoButton").Enabled);
            // m_GenerateTimeTable is left false in this test, so the Generate button stays
            // disabled.
            Assert.False(Button("GenerateButton").Enabled);
        }

        [Fact]
        public void GenerateFillsTheTimetableAndSaysSo()
        {
            // Replaces the constructor's empty "Main" database with the generation data before the
            // form is shown.
            TestDb.Create("Main", GenerationTests.School);
            form.m_GenerateTimeTable = true;
            form.Show();
            using (DialogAnswers answers = new DialogAnswers())
            {
                Button("GenerateButton").PerformClick();
                Assert.Equal(new[] { "Time Table generated." }, answers.Messages);
            }
            Assert.NotEqual(0L, TestDb.Scalar("Main", "select count(*) from Time_Table"));
        }

        [Fact]
        public void SchoolInformationOpensTheMastersWithTheFlags()
        {
            form.m_MastersView = true;
            form.Show();
            SchoolInfoForm opened = null;
            // Only m_MastersView was set on the main screen. The masters form it opens must
            // therefore get that flag true and the other two false.
            using (new DialogAnswers(f => { opened = f as SchoolInfoForm; f.DialogResult = DialogResult.Cancel; }))
                Button("SchoolInfoButton").PerformClick();
            Assert.True(opened.m_MastersView);
            Assert.False(opened.m_MastersEntry);
            Assert.False(opened.m_ValidSerialKey);
        }

        [Fact]
        public void TheViewButtonsOpenTheirScreens()
        {
            form.Show();
            List<Type> opened = new List<Type>();
            using (new DialogAnswers(f => { opened.Add(f.GetType()); f.DialogResult = DialogResult.Cancel; }))
            {
                Button("WorkAllotmentsButton").PerformClick();
                Button("WorkAllotmentsEntryButton").PerformClick();
                Button("ClassTimeTableButton").PerformClick();
                Button("TutorTimeTableButton").PerformClick();
            }
            // Each click returns only after its modal screen is closed, so the screen types arrive
            // in click order.
            Assert.Equal(new[] { typeof(WorkAllotmentsForm), typeof(WorkAllotmentsEntryDetailsForm), typeof(ViewTimeTableForm), typeof(ViewTimeTableTutorForm) }, opened);
        }

        [Fact]
        public void SchoolTimeTableOpensWithTheModifyFlag()
        {
            form.m_TimeTableModify = true;
            form.Show();
            ViewTimeTableSchoolForm opened = null;
            using (new DialogAnswers(f => { opened = f as ViewTimeTableSchoolForm; f.DialogResult = DialogResult.Cancel; }))
                Button("SchoolTimeTableButton").PerformClick();
            Assert.True(opened.m_TimeTableModify);
        }
    }
}
