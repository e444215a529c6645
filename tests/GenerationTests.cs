/*
 * Each test builds a small school in its own database with TestDb.Create, runs timetable
 * generation on a shown form and then checks Time_Table with SQL counts. School is the base
 * script, and LockedB, BalaOverRunLimit or inline SQL is appended to it to change one condition.
 * Generate chooses between the control's method and the TimeTableClass copy, so each Theory runs
 * the same data through both. Where generation may open a message box, a DialogAnswers exists
 * before the call: the box is modal, and the call returns only after the timer has closed it.
 */
using System;
using System.Windows.Forms;
using TimeTable.Database;
using Xunit;

namespace TimeTable.Tests
{
    /// <summary>
    /// Generating the timetable: ProgressControl.GenerateTimeTable, the way the main screen hosts it
    /// on a form, and its separate copy TimeTableClass.GenerateTimeTable(Form).
    /// </summary>
    public class GenerationTests
    {
        // Two classes of standard VI, three subjects with one tutor each, five periods and a lunch
        // on five days. School_Info is saved as the General tab saves "no half day": halfday is the
        // filler "Saturday" and every period is a half-day period. 9+8+8 lessons fill the
        // 5 x 5 class periods, so no workload question is asked.
        internal const string School = @"
INSERT INTO School_Info(school_name, Workingday, halfday, halfday_periods, classteacher_period, halfdaySel)
    VALUES('Test School', 'Mo,Tu,We,Th,Fr', 'Saturday', '1,2,3,4,5,6', '1', 'No');
INSERT INTO class_info(Class, sec) VALUES('VI', 2);
INSERT INTO classids(cls_id, locked) VALUES('VI-A', 'N'), ('VI-B', 'N');
INSERT INTO periods(period, st_time, end_time, Period_Type) VALUES
    ('I', '09:00', '09:45', 'Period'), ('II', '09:45', '10:30', 'Period'), ('III', '10:30', '11:15', 'Period'),
    ('Lunch', '11:15', '12:00', 'Lunch'), ('IV', '12:00', '12:45', 'Period'), ('V', '12:45', '13:30', 'Period');
INSERT INTO Subject(subject, shortname) VALUES('Maths', 'MAT'), ('English', 'ENG'), ('Science', 'SCI');
INSERT INTO Tutor(tutor_name, sht_name, periodsperweek, classteacher_for, continuesperiodsday) VALUES
    ('Anand', 'AN', 0, 'VI-A', 0), ('Bala', 'BA', 0, '', 0), ('Chitra', 'CH', 0, '', 0);
INSERT INTO class_periods(cls_id, period) VALUES
    ('VI-A', 1), ('VI-A', 2), ('VI-A', 3), ('VI-A', 5), ('VI-A', 6),
    ('VI-B', 1), ('VI-B', 2), ('VI-B', 3), ('VI-B', 5), ('VI-B', 6);
INSERT INTO class_subject(cls_id, subject, nopweek, priority) VALUES
    ('VI-A', 1, 9, 0), ('VI-A', 2, 8, 0), ('VI-A', 3, 8, 0),
    ('VI-B', 1, 9, 0), ('VI-B', 2, 8, 0), ('VI-B', 3, 8, 0);
INSERT INTO tutor_class(tutor, cls_id, subject) VALUES
    (1, 'VI-A', 1), (2, 'VI-A', 2), (3, 'VI-A', 3), (1, 'VI-B', 1), (2, 'VI-B', 2), (3, 'VI-B', 3);
INSERT INTO ConstraintsTable(cDay, cls_id, Period, Subject, Tutor, Combined) VALUES('We', 'VI-B', 5, 3, '3', '0');
";

        // VI-B locked with three lessons already stored, none in the constraint's slot.
        const string LockedB = @"
UPDATE classids SET locked='Y' WHERE cls_id='VI-B';
DELETE FROM ConstraintsTable;
INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES
    (1, 'Mo', 'VI-B', 1, 2, 2, 'Normal'), (2, 'Tu', 'VI-B', 1, 3, 3, 'Normal'), (3, 'We', 'VI-B', 1, 2, 2, 'Normal');
";

        /// <summary>
        /// Appends the raw SQL condition to the query, so callers quote string values themselves.
        /// The unboxing cast needs the scalar to be a boxed long; any other numeric type would
        /// throw InvalidCastException.
        /// </summary>
        static long Count(string title, string where)
        {
            return (long)TestDb.Scalar(title, "SELECT count(*) FROM Time_Table WHERE " + where);
        }

        // Bala may teach two periods in a row and is fixed in VI-A's first three on Monday.
        const string BalaOverRunLimit = @"
UPDATE classids SET locked='Y' WHERE cls_id='VI-B';
UPDATE Tutor SET continuesperiodsday=2 WHERE id=2;
DELETE FROM ConstraintsTable;
INSERT INTO ConstraintsTable(cDay, cls_id, Period, Subject, Tutor, Combined) VALUES
    ('Mo', 'VI-A', 1, 1, '2', '0'), ('Mo', 'VI-A', 2, 1, '2', '0'), ('Mo', 'VI-A', 3, 1, '2', '0');
";

        /// <summary>Runs ProgressControl.GenerateTimeTable, or with copy its copy TimeTableClass.GenerateTimeTable(Form).</summary>
        static bool Generate(bool copy = false)
        {
            using (Form form = new Form())
            {
                ProgressControl progress = new ProgressControl();
                form.Controls.Add(progress);
                form.Show();
                return copy ? TimeTableClass.GenerateTimeTable(form) : progress.GenerateTimeTable();
            }
        }

        /// <summary>Every given class has every subject, at most nopweek times, and no tutor is booked twice in a slot.</summary>
        static void AssertPlaced(string title, params string[] classes)
        {
            // Indexed by subject id, matching School's class_subject rows: Maths 9, English 8,
            // Science 8. Element 0 is never read.
            int[] nopweek = { 0, 9, 8, 8 };
            foreach (string cls in classes)
                for (int subject = 1; subject <= 3; subject++)
                    Assert.InRange(Count(title, "cls_id='" + cls + "' AND subjectid=" + subject), 1, nopweek[subject]);
            // Groups every Time_Table row by day, period and tutor, locked rows included. A group
            // with two rows means a tutor is in two classes at once, so there must be no such
            // groups.
            Assert.Equal(0L, TestDb.Scalar(title, "SELECT count(*) FROM (SELECT 1 FROM Time_Table GROUP BY cday, period, tutorid HAVING count(*) > 1)"));
        }

        [Fact]
        public void GenerateFromTheControlPlacesEveryLessonWithTheFixedOnes()
        {
            TestDb.Create("GenTT", School);

            Assert.True(Generate());

            AssertPlaced("GenTT", "VI-A", "VI-B");
            // The one Wednesday constraint (VI-B, period 5, Science with Chitra) must be stored
            // exactly once and marked Constraints.
            Assert.Equal(1L, Count("GenTT", "cday='We' AND period=5 AND cls_id='VI-B' AND subjectid=3 AND tutorid=3 AND RecordType='Constraints'"));
            // Anand is class teacher of VI-A and classteacher_period is 1. Each of the five
            // working days therefore gives one ClassTeacher Maths row in VI-A's period 1, making 5
            // rows.
            Assert.Equal(5L, Count("GenTT", "period=1 AND cls_id='VI-A' AND tutorid=1 AND subjectid=1 AND RecordType='ClassTeacher'"));
        }

        [Fact]
        public void GenerateKeepsALockedClassesRowsOnce()
        {
            TestDb.Create("GenLockTT", School + LockedB);

            Assert.True(Generate());

            // The three stored VI-B rows are kept: none is dropped or doubled, and no new row is
            // added.
            Assert.Equal(3L, Count("GenLockTT", "cls_id='VI-B'"));
            // VI-B is left out here because its stored rows hold only English and Science. Its
            // Maths count of 0 would fail the 1-to-nopweek range, but its rows still enter the
            // tutor clash check.
            AssertPlaced("GenLockTT", "VI-A");
        }

        [Fact]
        public void GenerateWithNoPeriodsStopsWithoutWriting()
        {
            TestDb.Create("GenNoPeriodsTT", School + "DELETE FROM periods;");

            bool generated;
            using (DialogAnswers d = new DialogAnswers())
            {
                generated = Generate();
                Assert.Equal(new[] { "No periods configured" }, d.Messages);
            }

            Assert.False(generated);
            // The condition 1=1 counts every row, so nothing at all may have been written.
            Assert.Equal(0L, Count("GenNoPeriodsTT", "1=1"));
        }

        [Fact]
        public void TimeTableClassCopyGeneratesAndKeepsLockedRowsOnce()
        {
            TestDb.Create("GenClassTT", School + LockedB);

            using (Form form = new Form())
            {
                form.Show();
                Assert.True(TimeTableClass.GenerateTimeTable(form));
            }

            Assert.Equal(3L, Count("GenClassTT", "cls_id='VI-B'"));
            AssertPlaced("GenClassTT", "VI-A");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GenerateWithEmptyHalfDayPeriodsPlacesTheLessons(bool copy)
        {
            TestDb.Create("GenNoHalfTT", School + "UPDATE School_Info SET halfday_periods='';");

            bool generated;
            // The initializer sets MessageResult after the constructor has started the timer. No
            // tick can run before Generate pumps messages on this thread. Any question is then
            // answered Yes, and the test does not check whether one is asked.
            using (DialogAnswers d = new DialogAnswers { MessageResult = DialogResult.Yes })
                generated = Generate(copy);

            Assert.True(generated);
            AssertPlaced("GenNoHalfTT", "VI-A", "VI-B");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GenerateGivesATutorOverTheRunLimitNoFurtherPeriod(bool copy)
        {
            TestDb.Create("GenRunTT", School + BalaOverRunLimit);

            // BalaOverRunLimit locks VI-B and allows Bala two periods in a row. It also fixes him
            // in VI-A's periods 1 to 3 on Monday, which is one more than that limit.
            Assert.True(Generate(copy));

            Assert.Equal(3L, Count("GenRunTT", "cday='Mo' AND tutorid=2 AND period<4"));
            // Period 5 is IV, the first period after Lunch, and Bala must get no lesson there on
            // Monday.
            Assert.Equal(0L, Count("GenRunTT", "cday='Mo' AND tutorid=2 AND period=5"));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GenerateThatCannotStoreARowReportsItAndKeepsTheOldRows(bool copy)
        {
            // The trigger aborts every insert for Friday, so generation cannot store a whole week.
            // The one Monday row inserted beforehand is the old timetable.
            TestDb.Create("GenRefusedTT", School + @"
INSERT INTO Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) VALUES(1, 'Mo', 'VI-A', 1, 1, 1, 'Normal');
CREATE TRIGGER Refuse BEFORE INSERT ON Time_Table WHEN NEW.cday='Fr' BEGIN SELECT RAISE(ABORT, 'Friday refused'); END;");

            bool generated;
            using (DialogAnswers d = new DialogAnswers())
            {
                generated = Generate(copy);
                // Assert.Single fails unless exactly one message box appeared, and its text must
                // carry the trigger's error text.
                Assert.Contains("Friday refused", Assert.Single(d.Messages));
            }

            Assert.False(generated);
            // Only the old Monday row remains; none of the rows generated for the other days was
            // kept.
            Assert.Equal(1L, Count("GenRefusedTT", "1=1"));
        }
    }
}
