/*
 * Each test works on a new "Db" database seeded with periods 1 and 2 (I, II), subjects 1 and 2,
 * tutors 3 and 7, and a class_subject row giving VI-A subject 1 five periods a week. The tests
 * call the static classes of TimeTable.Database directly. They read results back through what
 * those calls return, or through TestDb.Scalar on the tables.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using TimeTable.Database;
using Xunit;

namespace TimeTable.Tests
{
    /// <summary>
    /// The database calls no screen uses yet, against the shipped schema, and the Jet behaviour
    /// they rest on: positional parameters, case-insensitive text, mid/instr and DateValue.
    /// </summary>
    public class DatabaseTests
    {
        public DatabaseTests()
        {
            TestDb.Create("Db", "insert into periods(id, period, Period_Type) values(1, 'I', 'Period'), (2, 'II', 'Period');" +
                "insert into Subject(id, subject, shortname) values(1, 'Maths', 'M'), (2, 'Science', 'S');" +
                "insert into Tutor(id, tutor_name, sht_name) values(3, 'Anu Rao', 'AR'), (7, 'Binu Das', 'BD');" +
                "insert into class_subject(cls_id, subject, nopweek) values('VI-A', 1, 5);");
        }

        [Fact]
        public void AMissingTimetableFileFailsToOpenAndIsNotMade()
        {
            // No file has this title, so the next call must fail, and the test checks afterwards
            // that the failed open did not create the file.
            ConnectionClass.SetDBTitle("Missing");
            Assert.ThrowsAny<Exception>(() => SubjectClass.GetSubjects());
            Assert.False(File.Exists(TestDb.PathOf("Missing")));
        }

        [Fact]
        public void ClassPeriodsAreReplacedListedByStandardAndKeptWhileAConstraintUsesThem()
        {
            Class_PeriodsClass.Insert(new Class_PeriodsClass_Properties { cls_id = "VI-A", period = new[] { "2" } });
            // A second insert for VI-A replaces the first one rather than adding to it. Otherwise
            // the periods listed below would be I, II, II instead of I, II.
            Class_PeriodsClass.Insert(new Class_PeriodsClass_Properties { cls_id = "VI-A", period = new[] { "1", "2" } });
            Class_PeriodsClass.Insert(new Class_PeriodsClass_Properties { cls_id = "VI-B", period = new[] { "1" } });
            Class_PeriodsClass.Insert(new Class_PeriodsClass_Properties { cls_id = "VII-A", period = new[] { "2" } });
            // Rows are grouped by the part of the class id before the hyphen. VI-A and VI-B give
            // VI once, and VII-A gives VII.
            Assert.Equal(new[] { "VI", "VII" }, Class_PeriodsClass.GetClassPeriodsOnly().Rows.Cast<DataRow>().Select(r => r["Cls_Id"].ToString()).OrderBy(s => s));
            Assert.Equal(new[] { "I", "II" }, Class_PeriodsClass.GetClassPeriodsByClass("vi-a").Rows.Cast<DataRow>().Select(r => r["period"].ToString()).OrderBy(s => s));

            ConstraintsClass.Insert_Modify(new ConstraintsClass_Properties { cDay = "Mo", cls_id = "VI-A", Period = 2, Subject = 1, Tutor = "3,7", Combined = "0" });
            // Delete returns -1 and keeps the rows while a constraint names the class. VI-B has no
            // constraint, so it returns 1.
            Assert.Equal(-1, Class_PeriodsClass.Delete("VI-A"));
            Assert.Equal(1, Class_PeriodsClass.Delete("VI-B"));
        }

        [Fact]
        public void ConstraintsAreFoundByDayClassPeriodAndEachTutorOfTheirList()
        {
            // The tutor list "3,7" makes the lesson count for tutor 3 and for tutor 7, as the
            // checks below show.
            ConstraintsClass.Insert_Modify(new ConstraintsClass_Properties { cDay = "Mo", cls_id = "VI-A", Period = 2, Subject = 1, Tutor = "3,7", Combined = "0" });
            Assert.True(ConstraintsClass.DataExists("Mo", "VI-A", 2));
            Assert.False(ConstraintsClass.DataExists("Tu", "VI-A", 2));
            Assert.True(ConstraintsClass.DataExists_Tutor("Mo", "3", 2));
            Assert.True(ConstraintsClass.DataExists_Tutor("Mo", "7", 2));
            Assert.False(ConstraintsClass.DataExists_Tutor("Mo", "5", 2));

            int id = Convert.ToInt32(TestDb.Scalar("Db", "select id from ConstraintsTable"));
            // Passing the id of the existing row changes that row, so the count stays at one.
            ConstraintsClass.Insert_Modify(new ConstraintsClass_Properties { id = id, cDay = "Tu", cls_id = "VI-A", Period = 1, Subject = 1, Tutor = "3", Combined = "0" });
            Assert.True(ConstraintsClass.DataExists("Tu", "VI-A", 1));
            Assert.Equal(1L, TestDb.Scalar("Db", "select count(*) from ConstraintsTable"));
        }

        [Fact]
        public void AClassOrTutorIsFreeWhenOnlyALongerIdContainingItIsConstrained()
        {
            // The lists are matched item by item, not as text. "7-A" is inside "17-A" and "3" is
            // inside "13" and "31", yet both stay free, while 7-B, 5 and 31 are found.
            ConstraintsClass.Insert_Modify(new ConstraintsClass_Properties { cDay = "Mo", cls_id = "17-A,7-B", Period = 2, Subject = 1, Tutor = "13,5,31", Combined = "0" });
            Assert.False(ConstraintsClass.DataExists("Mo", "7-A", 2));
            Assert.True(ConstraintsClass.DataExists("Mo", "7-B", 2));
            Assert.False(ConstraintsClass.DataExists_Tutor("Mo", "3", 2));
            Assert.True(ConstraintsClass.DataExists_Tutor("Mo", "5", 2));
            Assert.True(ConstraintsClass.DataExists_Tutor("Mo", "31", 2));

            Class_PeriodsClass.Insert(new Class_PeriodsClass_Properties { cls_id = "7-A", period = new[] { "2" } });
            // 7-A is used by no constraint, so it can be deleted.
            Assert.Equal(1, Class_PeriodsClass.Delete("7-A"));
        }

        [Fact]
        public void ACombinedLessonListsEveryClassAndTutorOfItsGroup()
        {
            // Tutor 13 has to exist for its name to show in the combined row.
            TestDb.Execute("Db", "insert into Tutor(id, tutor_name, sht_name) values(13, 'Cini Paul', 'CP');");
            ConstraintsClass.Insert_Modify(new ConstraintsClass_Properties { cDay = "Mo", cls_id = "17-A", Period = 2, Subject = 1, Tutor = "13", Combined = "1" });
            ConstraintsClass.Insert_Modify(new ConstraintsClass_Properties { cDay = "Mo", cls_id = "7-A", Period = 2, Subject = 1, Tutor = "3", Combined = "1" });
            // The two lessons share a day and period and are both marked Combined, so they come
            // back merged into one row. That row holds both classes, the subject name and both
            // tutor names.
            DataRow combined = ConstraintsClass.CombinedSubjectData().Rows[0];
            Assert.Equal("17-A,7-A Maths Anu Rao, Cini Paul", string.Join(" ", combined["cls_id"], combined["subject"], combined["TutorName"]));
        }

        [Fact]
        public void TutorClassesListOnlyTheClassSubjectsOfTheTutor()
        {
            Tutor_Class.Insert(3, "VI-A", 1);
            Tutor_Class.Insert(7, "VI-A", 1);
            // Tutors 3 and 7 both teach Maths in VI-A, but only tutor 3's row comes back. It is
            // joined to the subject name and to the five periods a week from class_subject.
            DataTable classes = Tutor_Class.GetClassSubjectsByTutor("3");
            Assert.Equal("VI-A Maths 5", string.Join(" ", classes.Rows[0]["cls_id"], classes.Rows[0]["subject"], classes.Rows[0]["nopweek"]));
            Assert.Equal(1, Tutor_Class.Delete(3));
            Assert.Equal(0, Tutor_Class.GetClassSubjectsByTutor("3").Rows.Count);
        }

        [Fact]
        public void ASubstituteIsBookedOncePerTutorPeriodAndDateAndMarksTheFreeTutors()
        {
            Tutor_Class.Insert(3, "VI-A", 1);
            Tutor_Class.Insert(7, "VI-A", 1);
            DateTime day = new DateTime(2026, 12, 4);
            Assert.Equal(1, TimeTableClass.Insert_Substitute("VI-A", "Fr", 1, 3, 1, day));
            // Refused because tutor 3 is already booked for period 1 on this date, even though the
            // class is different.
            Assert.Equal(0, TimeTableClass.Insert_Substitute("VI-B", "Fr", 1, 3, 1, day));
            // Tutor 7 in period 2 is a different tutor and period, so it is booked.
            Assert.Equal(1, TimeTableClass.Insert_Substitute("VI-B", "Fr", 1, 7, 2, day));

            DataTable free = TimeTableClass.GetFreeTutorsByClass("VI-A", 1, 1, day);
            Assert.Equal("3 Yes", string.Join(" ", free.Rows.Cast<DataRow>().Select(r => r["tutor"] + " " + r["Allotment"])));
            // The day after has no bookings, so both tutors of VI-A are listed.
            Assert.Equal(2, TimeTableClass.GetFreeTutorsByClass("VI-A", 1, 1, day.AddDays(1)).Rows.Count);
        }
    }
}
