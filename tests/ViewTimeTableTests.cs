/*
 * Checks the class and tutor timetable views against small weeks written into a fresh database
 * file per test, made from the schema plus Week or SundayWeek. Each test opens a view form, picks
 * a class or tutor in its combo box, clicks Show and then Print, and checks both the on-screen
 * grid and the written document. Cell reads the grid by position: the rows follow the Workingday
 * order starting at 1, and the asserted columns put Week's period '3', whose periods id is 4 and
 * which comes after the break, in column 3. PrintedInRow checks that a printed lesson falls
 * between its day's label and the next day's label.
 */
using System.Windows.Forms;
using Xunit;

namespace TimeTable.Tests
{
    public class ViewTimeTableTests
    {
        // Mon to Fri; periods 1, 2, a break, 3. 7A: Mon 1 MAT/ALS, Wed 3 ENG/BOJ. Alice (ALS)
        // also teaches 7B on Tue 2, and 7A and 7B together on Thu 1.
        const string Week =
            "INSERT INTO School_Info(school_name, Place, Workingday) VALUES('Hill School', 'Rivertown', 'Mo,Tu,We,Th,Fr');" +
            "INSERT INTO periods(id, period, st_time, end_time, Period_Type) VALUES(1, '1', '09:00', '09:45', 'Period'), (2, '2', '09:45', '10:30', 'Period'), (3, 'B', '10:30', '10:45', 'Break'), (4, '3', '10:45', '11:30', 'Period');" +
            "INSERT INTO classids(cls_id) VALUES('7A'), ('7B');" +
            "INSERT INTO Subject(id, subject, shortname) VALUES(1, 'Mathematics', 'MAT'), (2, 'English', 'ENG');" +
            "INSERT INTO Tutor(id, tutor_name, sht_name) VALUES(1, 'Alice Smith', 'ALS'), (2, 'Bob Jones', 'BOJ');" +
            "INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES" +
            "(1, 'Mo', '7A', 1, 1, 1, 'Normal'), (2, 'We', '7A', 4, 2, 2, 'Normal'), (3, 'Tu', '7B', 2, 1, 1, 'Normal')," +
            "(4, 'Th', '7A', 1, 1, 1, 'Normal'), (5, 'Th', '7B', 1, 1, 1, 'Normal');";

        // Sunday to Thursday; periods 1, 2. Alice (ALS) teaches class 12 MAT on Sun 1, and
        // classes 12 and 2 together ENG on Mon 2.
        const string SundayWeek =
            "INSERT INTO School_Info(school_name, Place, Workingday) VALUES('Hill School', 'Rivertown', 'Su,Mo,Tu,We,Th');" +
            "INSERT INTO periods(id, period, st_time, end_time, Period_Type) VALUES(1, '1', '09:00', '09:45', 'Period'), (2, '2', '09:45', '10:30', 'Period');" +
            "INSERT INTO classids(cls_id) VALUES('12'), ('2');" +
            "INSERT INTO Subject(id, subject, shortname) VALUES(1, 'Mathematics', 'MAT'), (2, 'English', 'ENG');" +
            "INSERT INTO Tutor(id, tutor_name, sht_name) VALUES(1, 'Alice Smith', 'ALS');" +
            "INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES" +
            "(1, 'Su', '12', 1, 1, 1, 'Normal'), (2, 'Mo', '12', 2, 1, 2, 'Normal'), (3, 'Mo', '2', 2, 1, 2, 'Normal');";

        /// <summary>The two label texts of the grid cell at (row, col), or null when it is empty.</summary>
        static string Cell(Form f, int row, int col)
        {
            // Find searches nested controls and the first match is taken. GetControlFromPosition
            // takes the column first, hence (col, row). A filled cell holds two labels, subject
            // then tutor (or class in the tutor view), so the result looks like "MAT/ALS".
            TableLayoutPanel grid = (TableLayoutPanel)f.Controls.Find("TimeTableLayoutPanel", true)[0];
            Control c = grid.GetControlFromPosition(col, row);
            return c == null ? null : c.Controls[0].Text + "/" + c.Controls[1].Text;
        }

        /// <summary>Clicks Show then Print; returns the document Print wrote beside the program.</summary>
        static string ShowAndPrint(Form f, string doc)
        {
            ((Button)f.Controls.Find("ShowPeriodButton", true)[0]).PerformClick();
            // Show is clicked first so Print has a filled grid. Printed deletes any old file,
            // expects the open of the written .doc to throw, and reads the file back.
            return TestDb.Printed((Button)f.Controls.Find("PrintButton", true)[0], doc);
        }

        /// <summary>Asserts that the printed text lies in the table row of day, before the row of nextDay.</summary>
        static void PrintedInRow(string doc, string day, string nextDay, string text)
        {
            // Only first occurrences are compared. For example, with "Sun" at 500, "Mon" at 900
            // and the text at 700, the check passes. A missing text gives -1 and fails the first
            // comparison.
            int at = doc.IndexOf(text);
            Assert.True(doc.IndexOf(day) < at && at < doc.IndexOf(nextDay), text + " not in the " + day + " row");
        }

        [Fact]
        public void ClassViewShowsAndPrintsTheClassWeek()
        {
            TestDb.Create("ViewClassTest", Week);
            using (ViewTimeTableForm f = new ViewTimeTableForm())
            {
                f.Show();
                ((ComboBox)f.Controls.Find("ClassComboBox", true)[0]).SelectedValue = "7A";
                string doc = ShowAndPrint(f, "ClassTimeTable.doc");

                // Week gives 7A MAT/ALS on Monday period 1 and ENG/BOJ on Wednesday period '3'.
                // Tuesday period 2 belongs only to 7B, so 7A's cell at row 2, column 2 stays
                // empty.
                Assert.Equal("MAT/ALS", Cell(f, 1, 1));
                Assert.Equal("ENG/BOJ", Cell(f, 3, 3));
                Assert.Null(Cell(f, 2, 2));
                Assert.Contains("CLASS: 7A", doc);
                // In the document a cell's two lines are joined by the \line control word instead
                // of a slash.
                Assert.Contains("MAT\\line ALS", doc);
                Assert.Contains("ENG\\line BOJ", doc);
            }
        }

        [Fact]
        public void TutorViewShowsAndPrintsTheTutorWeekAndWorkLoad()
        {
            TestDb.Create("ViewTutorTest", Week);
            using (ViewTimeTableTutorForm f = new ViewTimeTableTutorForm())
            {
                // Index 0 is the first tutor in the combo box list, which the later assertions
                // show is Alice Smith.
                f.Show();
                ((ComboBox)f.Controls.Find("TutorComboBox", true)[0]).SelectedIndex = 0;
                string doc = ShowAndPrint(f, "TutorTimeTable.doc");

                Assert.Equal("MAT/7A", Cell(f, 1, 1));
                Assert.Equal("MAT/7B", Cell(f, 2, 2));
                // Two classes in one slot share a cell and count once.
                Assert.Equal("MAT/7A,7B", Cell(f, 4, 1));
                // Wednesday period '3' is Bob's lesson, so Alice's cell is empty.
                Assert.Null(Cell(f, 3, 3));
                // Alice has four Time_Table rows (Mon 1, Tue 2, and Thu 1 for both 7A and 7B). The
                // shared Thursday slot counts once, giving 3.
                Assert.Equal("Work Load: 3", f.Controls.Find("WorkLoadLabel", true)[0].Text);
                Assert.Contains("TUTOR: Alice Smith", doc);
                Assert.Contains("MAT\\line 7B", doc);
                Assert.Contains("MAT\\line 7A,7B", doc);
                Assert.Contains("Work Load: 3", doc);
            }
        }

        [Fact]
        public void ClassViewPutsEachDayInItsOwnRowForASundayFirstWeek()
        {
            // SundayWeek starts with Su, so row 1 is Sunday and row 2 is Monday, and the printed
            // rows must follow that order too.
            TestDb.Create("ViewClassSundayTest", SundayWeek);
            using (ViewTimeTableForm f = new ViewTimeTableForm())
            {
                f.Show();
                ((ComboBox)f.Controls.Find("ClassComboBox", true)[0]).SelectedValue = "12";
                string doc = ShowAndPrint(f, "ClassTimeTable.doc");

                Assert.Equal("MAT/ALS", Cell(f, 1, 1));
                Assert.Equal("ENG/ALS", Cell(f, 2, 2));
                // Sunday's MAT must print between "Sun" and "Mon", and Monday's ENG between "Mon"
                // and "Tue".
                PrintedInRow(doc, "Sun", "Mon", "MAT\\line ALS");
                PrintedInRow(doc, "Mon", "Tue", "ENG\\line ALS");
            }
        }

        [Fact]
        public void TutorViewPutsEachDayInItsOwnRowAndPrintsClassesEndingInAnother()
        {
            TestDb.Create("ViewTutorSundayTest", SundayWeek);
            using (ViewTimeTableTutorForm f = new ViewTimeTableTutorForm())
            {
                f.Show();
                ((ComboBox)f.Controls.Find("TutorComboBox", true)[0]).SelectedIndex = 0;
                string doc = ShowAndPrint(f, "TutorTimeTable.doc");

                Assert.Equal("MAT/12", Cell(f, 1, 1));
                // Classes 12 and 2 share Monday period 2, so one cell lists both as "12,2", and
                // the printed text must also stay in the Monday row.
                Assert.Equal("ENG/12,2", Cell(f, 2, 2));
                PrintedInRow(doc, "Sun", "Mon", "MAT\\line 12");
                PrintedInRow(doc, "Mon", "Tue", "ENG\\line 12,2");
            }
        }
    }
}
