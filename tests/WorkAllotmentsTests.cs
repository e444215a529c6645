/*
 * Checks the work-allotment tables built by TimeTableClass and the two forms that show, filter and
 * print them. Every test recreates the same file from the schema plus Data, so each one starts
 * from identical rows. Rows flattens a DataTable into pipe-joined strings, which lets expected
 * tables be written as string arrays such as Class6B. Field reads private form fields by
 * reflection. Choose clicks a form's ChooseButton and answers the chooser dialog inside a
 * DialogAnswers callback, either ticking the given items and pressing OK or cancelling.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TimeTable.Database;
using Xunit;

namespace TimeTable.Tests
{
    public class WorkAllotmentsTests
    {
        // Three classes; 6A Maths has two lessons in the timetable, 6B Science one lesson shared by
        // Mary and John, 7A English no tutor. Constraint 1 puts 6A and 6B together for Ravi's Maths;
        // constraints 2 and 3 are linked (Combined '1'), the first one held by Mary and John.
        const string Data = @"
INSERT INTO School_Info(school_name, Place) VALUES('Hill School', 'Ooty');
INSERT INTO classids(cls_id) VALUES('6A'), ('6B'), ('7A');
INSERT INTO Subject(subject, shortname) VALUES('Maths', 'MAT'), ('English', 'ENG'), ('Science', 'SCI');
INSERT INTO Tutor(tutor_name, sht_name) VALUES('Ravi', 'RAV'), ('Mary', 'MAR'), ('John', 'JOH');
INSERT INTO periods(period, Period_Type) VALUES('1', 'Period'), ('2', 'Period');
INSERT INTO class_subject(cls_id, subject, nopweek) VALUES('6A', 1, 5), ('6A', 2, 4), ('6B', 1, 5), ('6B', 3, 3), ('7A', 2, 4);
INSERT INTO tutor_class(tutor, cls_id, subject) VALUES(1, '6A', 1), (2, '6A', 2), (1, '6B', 1), (2, '6B', 3), (3, '6B', 3);
INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES
 (1, 'Monday', '6A', 1, 1, 1, 'Regular'), (2, 'Tuesday', '6A', 1, 1, 1, 'Regular'),
 (3, 'Monday', '6B', 2, 2, 3, 'Regular'), (4, 'Monday', '6B', 2, 3, 3, 'Regular');
INSERT INTO ConstraintsTable(cDay, cls_id, Period, Subject, Tutor, Combined) VALUES
 ('Monday', '6A,6B', 1, 1, '1', '0'), ('Monday', '6B', 2, 3, '2,3', '1'), ('Monday', '6B', 2, 2, '2', '1');
";

        /// <summary>
        /// Each class gives a heading row, one row per subject (tutors, periods per week, lessons
        /// placed), a Blank Periods row and an empty row. For 6B: Maths 5 plus Science 3 is 8, and
        /// Science's two Time_Table rows for Mary and John count as one placed lesson, so 8 minus 1
        /// gives 7 blank.
        /// </summary>
        static readonly string[] Class6B =
        {
            "6B||||", "|Maths|Ravi|5|0", "|Science|Mary, John|3|1", "||Blank Periods: 7|8|1", "||||",
        };

        /// <summary>
        /// 7A English has no tutor_class row, so the tutor field is empty, and with nothing placed
        /// the blank count equals its 4 periods.
        /// </summary>
        static readonly string[] Class7A =
        {
            "7A||||", "|English||4|0", "||Blank Periods: 4|4|0", "||||",
        };

        /// <summary>
        /// Tutor rows hold class, subject, periods per week, combined classes and linked subjects.
        /// Mary's 6B Science gets "Science, English" because constraints 2 and 3 are both marked
        /// Combined '1', with subjects 3 and 2.
        /// </summary>
        static readonly string[] Mary =
        {
            "Tutors: Mary||||", "6A|English|4||", "6B|Science|3||Science, English", "||||",
        };

        static string[] Rows(DataTable t)
        {
            // string.Join turns a DBNull or empty field into nothing, so "6B||||" is a heading row
            // followed by four empty fields.
            return t.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        static T Field<T>(Form f, string name)
        {
            // The forms keep their controls and tables in private instance fields. A wrong name
            // makes GetField return null, and the call then throws.
            return (T)f.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>Clicks Print on the shown form and returns the document it wrote.</summary>
        static string Print(Form f)
        {
            return TestDb.Printed(Field<Button>(f, "PrintButton"), "WorkAllotments.doc");
        }

        /// <summary>Clicks the chooser on the form; the dialog gets the given ticks, then OK (or Cancel if null).</summary>
        static List<string> Choose(Form f, string list, params string[] ticks)
        {
            // preTicked records what the dialog showed ticked when it opened. The null check keeps
            // the first reading if the callback runs more than once.
            List<string> preTicked = null;
            using (new DialogAnswers(d =>
            {
                CheckedListBox box = Field<CheckedListBox>(d, list);
                if (preTicked == null)
                    preTicked = box.CheckedItems.Cast<object>().Select(i => i.ToString()).ToList();
                // Passing a lone null as the params argument makes ticks itself null, which means
                // cancel: the result is set and nothing is ticked.
                if (ticks == null)
                {
                    d.DialogResult = DialogResult.Cancel;
                    return;
                }
                // After AllCheckBox is cleared, each item is ticked exactly when its text is in
                // ticks; for example, "6B" and "7A" leave 6A unticked.
                Field<CheckBox>(d, "AllCheckBox").Checked = false;
                for (int i = 0; i < box.Items.Count; i++)
                    box.SetItemChecked(i, ticks.Contains(box.Items[i].ToString()));
                Field<Button>(d, "OKButton").PerformClick();
            }))
                Field<Button>(f, "ChooseButton").PerformClick();
            return preTicked;
        }

        [Fact]
        public void WorkAllotmentDetailsListsEveryClassWithHeadingSubjectAndBlankPeriodRows()
        {
            TestDb.Create("WorkAllotmentsTest", Data);

            string[] rows = Rows(TimeTableClass.WorkAllotmentDetails("All"));

            // 6A has Maths 5 plus English 4 for 9 periods, with Maths placed twice from its two
            // Time_Table rows, so 9 minus 2 gives 7 blank.
            string[] class6A = { "6A||||", "|Maths|Ravi|5|2", "|English|Mary|4|0", "||Blank Periods: 7|9|2", "||||" };
            Assert.Equal(class6A.Concat(Class6B).Concat(Class7A), rows);
        }

        [Fact]
        public void WorkAllotmentDetailsListsOnlyTheChosenClasses()
        {
            TestDb.Create("WorkAllotmentsTest", Data);

            // Classes are passed as a quoted, comma-separated id list, the same form the class
            // chooser writes into ClassTextBox.Tag.
            string[] rows = Rows(TimeTableClass.WorkAllotmentDetails("'6B','7A'"));

            Assert.Equal(Class6B.Concat(Class7A), rows);
        }

        [Fact]
        public void WorkAllotmentEntryDetailsListsEveryTutorWithCombinedClassesAndSubjects()
        {
            TestDb.Create("WorkAllotmentsTest", Data);

            string[] rows = Rows(TimeTableClass.WorkAllotmentEntryDetails("All"));

            // Constraint 1 names 6A and 6B, so each of Ravi's Maths rows lists the other class in
            // the combined column. The tutors appear in id order.
            string[] ravi = { "Tutors: Ravi||||", "6A|Maths|5|6B|", "6B|Maths|5|6A|", "||||" };
            string[] john = { "Tutors: John||||", "6B|Science|3||Science, English", "||||" };
            Assert.Equal(ravi.Concat(Mary).Concat(john), rows);
        }

        [Fact]
        public void WorkAllotmentEntryDetailsListsOnlyTheChosenTutor()
        {
            TestDb.Create("WorkAllotmentsTest", Data);

            // A tutor is chosen by id text; "2" is Mary, the same form the tutor chooser writes
            // into TutorTextBox.Tag.
            Assert.Equal(Mary, Rows(TimeTableClass.WorkAllotmentEntryDetails("2")));
        }

        [Fact]
        public void WorkAllotmentsPrintWritesTheTableToTheDocument()
        {
            TestDb.Create("WorkAllotmentsTest", Data);
            using (WorkAllotmentsForm f = new WorkAllotmentsForm())
            {
                f.Show();
                string doc = Print(f);

                Assert.Contains("WORK ALLOTMENTS", doc);
                Assert.Contains("Hill School", doc);
                // Table cells are written as text after a space and before a closing brace, so "
                // 6B}" marks a whole cell.
                Assert.Contains(" 6B}", doc);
                Assert.Contains(" Mary, John}", doc);
                Assert.Contains(" Blank Periods: 7}", doc);
            }
        }

        [Fact]
        public void WorkAllotmentsEntryPrintWritesTheTableToTheDocument()
        {
            TestDb.Create("WorkAllotmentsTest", Data);
            using (WorkAllotmentsEntryDetailsForm f = new WorkAllotmentsEntryDetailsForm())
            {
                f.Show();
                string doc = Print(f);

                Assert.Contains("WORK ALLOTMENTS ENTRY", doc);
                Assert.Contains(" Tutors: John}", doc);
                Assert.Contains(" Science, English}", doc);
            }
        }

        [Fact]
        public void ClassChooserSetsTheQueryAndCancelKeepsIt()
        {
            TestDb.Create("WorkAllotmentsTest", Data);
            using (WorkAllotmentsForm f = new WorkAllotmentsForm())
            {
                f.Show();
                TextBox box = Field<TextBox>(f, "ClassTextBox");

                // On the first opening nothing is pre-ticked. OK writes the names joined by "," to
                // Text and the quoted ids to Tag, and the table is rebuilt for 6B and 7A only.
                Assert.Empty(Choose(f, "ClassListBox", "6B", "7A"));
                Assert.Equal("6B,7A", box.Text);
                Assert.Equal("'6B','7A'", box.Tag);
                Assert.Equal(Class6B.Concat(Class7A), Rows(Field<DataTable>(f, "WorkAllotments")));

                // Cancelling shows that the dialog reopened with the previous choice ticked, and
                // it leaves Text and Tag unchanged.
                Assert.Equal(new[] { "6B", "7A" }, Choose(f, "ClassListBox", null));
                Assert.Equal("6B,7A", box.Text);
                Assert.Equal("'6B','7A'", box.Tag);
            }
        }

        [Fact]
        public void TutorChooserSetsTheQueryAndCancelKeepsIt()
        {
            TestDb.Create("WorkAllotmentsTest", Data);
            using (WorkAllotmentsEntryDetailsForm f = new WorkAllotmentsEntryDetailsForm())
            {
                f.Show();
                TextBox box = Field<TextBox>(f, "TutorTextBox");

                // Tutors are shown by name joined by ", " but kept in Tag by id, so Mary and John
                // become "2,3".
                Choose(f, "TutorListBox", "Mary", "John");
                Assert.Equal("Mary, John", box.Text);
                Assert.Equal("2,3", box.Tag);

                Assert.Equal(new[] { "Mary", "John" }, Choose(f, "TutorListBox", null));
                Assert.Equal("Mary, John", box.Text);
                Assert.Equal("2,3", box.Tag);
            }
        }
    }
}
