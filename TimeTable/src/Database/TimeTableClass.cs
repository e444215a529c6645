/*
 * Builds a weekly school timetable in memory from the OLE DB configuration tables and stores it,
 * and also offers the reads and edits that other screens use on the stored Time_Table and
 * Time_Table_Substitute rows. GenerateTimeTable loads the data and checks it, asking the user
 * through message boxes whether to go on. It then fills one DataTable in fixed passes:
 * constraints, class-teacher periods, shared subjects, normal placement, day filling and a final
 * fill. Each pass looks at the rows added by the passes before it, so the order of the passes
 * decides which lesson gets a contested slot. The static myClassPeriods table is filled by
 * GenerateTimeTable and read by CheckSameSubject, and Insert replaces the stored rows of unlocked
 * classes in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Data;
using System.Windows.Forms;
namespace TimeTable.Database
{
    /// <summary>
    /// Every member is static, and the only state kept between calls is myClassPeriods; the public
    /// readers and writers each open their own connection per call.
    /// </summary>
    class TimeTableClass
    {
        /// <summary>
        /// Period rows of the unlocked classes. It is refilled at the start of each
        /// GenerateTimeTable call and gives CheckSameSubject the order of a class's periods, so
        /// CheckSameSubject reads the data of the latest generation.
        /// </summary>
        private static DataTable myClassPeriods;
        /// <summary>
        /// Returns true only when the placement passes ran and Insert stored the rows. Returns
        /// false when the user answers No at a workload prompt, when required data is missing, when
        /// the user declines to go on with unconfigured subjects, or when an insert fails.
        /// TimeTableForm is only refreshed; nothing is written to it.
        /// </summary>
        public static bool GenerateTimeTable(Form TimeTableForm)
        {
            DataTable ConstraintsTable = new DataTable();
            DataTable Class = new DataTable();
            DataTable Periods = new DataTable();
            DataTable Subjects = new DataTable();
            DataTable Tutors = new DataTable();
            DataTable SchoolInfo = new DataTable();
            myClassPeriods = new DataTable();
            DataTable ClassSubjects = new DataTable();
            DataTable TutorClass = new DataTable();
            DataTable TimeTable = new DataTable();
            // TimeTable starts with the stored rows of locked classes, and these rows stay
            // Unchanged. The tutor-busy checks in the passes below see them, so a tutor who
            // already teaches a locked class in a slot counts as busy in that slot for every
            // unlocked class.
            OleDbDataAdapter da = new OleDbDataAdapter("Select cday, Cls_Id, Period, tutorid as Tutor, subjectid as Subject, RecordType from Time_Table Where Cls_Id in (Select Cls_Id from classids Where locked='Y')", ConnectionClass.GetConnection());
            da.Fill(TimeTable);
            // The column is renamed because every filter string below, and Insert, use the name
            // Day.
            TimeTable.Columns["cday"].ColumnName = "Day";
            da = new OleDbDataAdapter("Select * from School_Info", ConnectionClass.GetConnection());
            da.Fill(SchoolInfo);
            // Class holds only the unlocked classes. These are the only classes that the passes
            // fill, and the only ones whose stored rows Insert deletes.
            da = new OleDbDataAdapter("Select * from classids Where locked='N'", ConnectionClass.GetConnection());
            da.Fill(Class);
            da = new OleDbDataAdapter("Select * from periods", ConnectionClass.GetConnection());
            da.Fill(Periods);
            da = new OleDbDataAdapter("Select * from Subject", ConnectionClass.GetConnection());
            da.Fill(Subjects);
            da = new OleDbDataAdapter("Select * from Tutor", ConnectionClass.GetConnection());
            da.Fill(Tutors);
            da = new OleDbDataAdapter("Select * from ConstraintsTable", ConnectionClass.GetConnection());
            da.Fill(ConstraintsTable);
            // The periods, subjects and tutor assignments are limited to unlocked classes in the
            // same way. Assignments of locked classes therefore play no part in placement,
            // including the class-teacher pass.
            da = new OleDbDataAdapter("Select * from class_periods Where cls_id in (Select cls_id from classids Where locked='N')", ConnectionClass.GetConnection());
            da.Fill(myClassPeriods);
            da = new OleDbDataAdapter("Select * from class_subject Where cls_id in (Select cls_id from classids Where locked='N')", ConnectionClass.GetConnection());
            da.Fill(ClassSubjects);
            da = new OleDbDataAdapter("Select * from tutor_class Where cls_id in (Select cls_id from classids Where locked='N')", ConnectionClass.GetConnection());
            da.Fill(TutorClass);
            // Completed stays null until normal placement picks the assignment. That pass finds
            // each tutor's remaining work with "Completed is null".
            TutorClass.Columns.Add("Completed", typeof(string));
            DataRow TimeTableRow;
            //Check for necessary
            bool DataUnComplete = false;
            // Only the first missing kind of data is reported because of the else-if chain. The
            // flag only blocks the placement passes later, so the subject and workload prompts
            // below are still shown.
            if (Periods.Rows.Count == 0)
            {
                MessageBox.Show("No periods configured", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DataUnComplete = true;
            }
            else if (Class.Rows.Count == 0)
            {
                MessageBox.Show("No classes configured", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DataUnComplete = true;
            }
            else if (Tutors.Rows.Count == 0)
            {
                MessageBox.Show("No tutors configured", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DataUnComplete = true;
            }
            else if (Subjects.Rows.Count == 0)
            {
                MessageBox.Show("No subjects configured", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DataUnComplete = true;
            }
            bool TimeTableStoped = false;
            // Check no of subjects configured? 
            DataRow[] dr;
            string ClassSubjectName = string.Empty;
            DataRow CSRow;
            // Collects one "class - subject name" line for each class subject that has no tutor in
            // tutor_class. The name comes from the first Subject row with that id.
            foreach (DataRow cs in ClassSubjects.Rows)
            {
                // The subject id is converted to an integer and written unquoted, so it is
                // compared as a number. The class id is quoted as text.
                dr = TutorClass.Select("cls_id='" + cs["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(cs["subject"]) + "");
                if (dr.Length == 0)
                {
                    CSRow = Subjects.Select("id=" + Convert.ToInt32(cs["subject"]) + "")[0];
                    ClassSubjectName = ClassSubjectName + cs["cls_id"].ToString() + " - " + CSRow["subject"].ToString() + "\r\n";
                }
            }
            if (ClassSubjectName != string.Empty)
            {
                // Yes leaves DataUnComplete as it was, so data found missing earlier still blocks
                // generation. No sets the flag and blocks generation too, but the workload prompts
                // still appear.
                if (MessageBox.Show("The following Subjects are not configured. Do you want to Continue?\r\n" + ClassSubjectName, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    if (!DataUnComplete) DataUnComplete = false;
                }
                else
                    DataUnComplete = true;
            }
            //Check Work load
            TimeTableStoped = false;
            // Only the first School_Info row is read. The Workingday entries are day codes that
            // are compared as text with cDay values and with the half-day code in every pass.
            string[] WorkingDays = SchoolInfo.Rows[0]["Workingday"].ToString().Split(',');
            // An empty halfday_periods gives no entries, not one empty entry.
            string[] HalfDays = SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Counts the half-day periods that are not in class_periods for any unlocked class.
            // The workload formula subtracts these from the half-day total.
            int HalfDayPeriodCount = 0;
            foreach (string HD in HalfDays)
            {
                // HD is written into the filter unquoted, so each halfday_periods entry is
                // compared as a number.
                if (myClassPeriods.Select("Period=" + HD + "").Length == 0)
                    HalfDayPeriodCount = HalfDayPeriodCount + 1;

            }
            foreach (DataRow Cls in Class.Rows)
            {
                // ClsPeriodsCount is the number of periods the class has in one day. ClsNoPeriods
                // is the weekly total that its subjects ask for through nopweek. The class is
                // skipped when either value is DBNull.
                object ClsPeriodsCount = myClassPeriods.Compute("count(Period)", "cls_id='" + Cls["cls_id"].ToString() + "'");
                object ClsNoPeriods = ClassSubjects.Compute("sum(nopweek)", "cls_id='" + Cls["cls_id"].ToString() + "'");
                if (!((ClsPeriodsCount is DBNull)) & !(ClsNoPeriods is DBNull))
                {
                    // With C daily periods, D working days, H half-day periods and X of them
                    // unused, the result is C×D − (C − (H − X)). Example: C 8, D 6, H 4, X 0 gives
                    // 48 − 4 = 44, which is five full days and a half day. With no half-day
                    // periods the whole C is subtracted, so 8 and 6 give 40.
                    int PossiblePeriods = Convert.ToInt32(ClsPeriodsCount) * WorkingDays.Length - (Convert.ToInt32(ClsPeriodsCount) - (HalfDays.Length - HalfDayPeriodCount));
                    // An exact match goes to the next class. A mismatch asks whether to continue,
                    // and No ends the loop and makes the method return false.
                    if ((PossiblePeriods == Convert.ToInt32(ClsNoPeriods)))
                        continue;
                    else if (PossiblePeriods < Convert.ToInt32(ClsNoPeriods))
                    {
                        if (MessageBox.Show(Cls["cls_id"].ToString() + " work load given more than periods. Do you want to Continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            TimeTableStoped = true;
                            break;
                        }
                    }
                    else if (PossiblePeriods > Convert.ToInt32(ClsNoPeriods))
                    {
                        if (MessageBox.Show(Cls["cls_id"].ToString() + " work load given less than periods. Do you want to Continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            TimeTableStoped = true;
                            break;
                        }
                    }
                }
            }
            if (TimeTableStoped) return false;
            //Check Generation
            TimeTableStoped = false;
            string PreviousPeriod = string.Empty;
            int NOP = Periods.Select("Period_Type='Period'").Length; // No Of Periods
            if (HalfDays.Length == 0)
                NOP = WorkingDays.Length * NOP;
            else
                NOP = (WorkingDays.Length - 1) * NOP + HalfDays.Length;

            if (TimeTableStoped) return false;
            // The placement passes run only when no required data was missing and the user did not
            // decline at the unconfigured-subject prompt.
            if (!DataUnComplete)
            {
                // DoEvents processes pending window messages and Refresh redraws TimeTableForm, so
                // the form repaints after the prompts and before the long passes begin.
                Application.DoEvents();
                TimeTableForm.Refresh();
                //Set Constraints                
                foreach (DataRow cc in ConstraintsTable.Rows)
                {
                    // Constraint rows are placed first, so they take their slots before any other
                    // pass. A row without days or classes is skipped. cDay, cls_id and Tutor all
                    // hold comma lists, and the days come from the constraint, not from
                    // Workingday.
                    if (cc["cDay"] is DBNull | cc["cls_id"] is DBNull) continue;
                    string[] Days = cc["cDay"].ToString().Split(',');
                    string[] ConstClassIds = cc["cls_id"].ToString().Split(',');
                    foreach (string Day in Days)
                    {
                        bool IsProcess = true;
                        // The half day is the day whose code equals the first two characters of
                        // the halfday setting. On that day a constraint is placed only when its
                        // Period appears in halfday_periods. This split keeps empty entries,
                        // unlike the split used for HalfDays.
                        if (Day == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                        {
                            IsProcess = false;
                            foreach (string HD in SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(','))
                                if (HD == cc["Period"].ToString()) IsProcess = true;
                        }
                        if (IsProcess)
                        {
                            // A constraint is all or nothing for a day. If any listed tutor is
                            // busy in that period, or any listed class is already taken, no row is
                            // written for that day.
                            bool AddTutor = true;
                            foreach (string ClsId in ConstClassIds)
                                foreach (string Tu in cc["Tutor"].ToString().Split(','))
                                    if (TimeTable.Select("Day='" + Day + "' and Period=" + Convert.ToInt32(cc["Period"]) + " and Tutor=" + Tu + "").Length > 0)
                                        AddTutor = false;
                            if (AddTutor)
                                foreach (string ClsId in ConstClassIds)
                                    if (TimeTable.Select("Day='" + Day + "' and Period=" + Convert.ToInt32(cc["Period"]) + " and Cls_Id='" + ClsId + "'").Length > 0)
                                        AddTutor = false;
                            // Writes one row for each class and tutor pair. Example: classes
                            // "6A,6B" with tutors "3,5" give four Constraints rows in the same day
                            // and period.
                            if (AddTutor)
                                foreach (string ClsId in ConstClassIds)
                                    foreach (string Tu in cc["Tutor"].ToString().Split(','))
                                    {
                                        TimeTableRow = TimeTable.NewRow();
                                        TimeTableRow["Day"] = Day;
                                        TimeTableRow["Cls_Id"] = ClsId;
                                        TimeTableRow["Period"] = cc["Period"];
                                        TimeTableRow["Subject"] = cc["Subject"];
                                        TimeTableRow["RecordType"] = "Constraints";
                                        TimeTableRow["Tutor"] = Tu;
                                        TimeTable.Rows.Add(TimeTableRow);
                                    }
                        }
                    }
                }

                //Set Classteacher Class Period                
                string[] ClassTeacherDays = SchoolInfo.Rows[0]["Workingday"].ToString().Split(',');
                // Class-teacher pass. Each tutor with a classteacher_for class gets the school's
                // classteacher_period on every working day, when both the class and the tutor are
                // free in it. The half-day rule is not applied in this pass.
                foreach (DataRow t in Tutors.Select("classteacher_for<>''"))
                {
                    string CTperiod = SchoolInfo.Rows[0]["classteacher_period"].ToString();
                    foreach (string Day in ClassTeacherDays)
                    {
                        DataRow[] drTT;
                        // CTperiod and the tutor id are written unquoted, so they must be numeric.
                        // The class slot is checked first and the tutor second.
                        drTT = TimeTable.Select("Day='" + Day + "' and Period=" + CTperiod + " and Cls_Id='" + t["classteacher_for"] + "'");
                        if (drTT.Length == 0)
                        {
                            drTT = TimeTable.Select("Day='" + Day + "' and Period=" + CTperiod + " and Tutor=" + t["id"] + "");
                            if (drTT.Length == 0)
                            {
                                TimeTableRow = TimeTable.NewRow();
                                TimeTableRow["Day"] = Day;
                                TimeTableRow["Cls_Id"] = t["classteacher_for"].ToString();
                                TimeTableRow["Period"] = CTperiod;
                                TimeTableRow["Tutor"] = t["id"];
                                TimeTableRow["RecordType"] = "ClassTeacher";
                                // The subject taught is the one in the tutor's first tutor_class
                                // row for that class. When there is no such row, which is the case
                                // for every class teacher of a locked class, nothing is added.
                                drTT = TutorClass.Select("tutor=" + t["id"] + " and cls_id='" + t["classteacher_for"].ToString() + "'");
                                if (drTT.Length > 0)
                                {
                                    // The row is added only while the class has fewer rows of that
                                    // subject than nopweek. Example: nopweek 5 with 5 rows already
                                    // placed by constraints leaves the period empty.
                                    int maxpW = Convert.ToInt32(ClassSubjects.Select("cls_id='" + t["classteacher_for"] + "' and subject=" + drTT[0]["subject"] + "")[0]["nopweek"]);
                                    if (maxpW > TimeTable.Select("cls_id='" + t["classteacher_for"] + "' and subject=" + drTT[0]["subject"] + "").Length)
                                    {
                                        TimeTableRow["Subject"] = drTT[0]["subject"];
                                        TimeTable.Rows.Add(TimeTableRow);
                                    }
                                }
                            }
                        }
                    }
                }

                //Start Same Time Sharing Subject
                int MaxP = 0;
                int Priority = 0;
                bool TutorBusy = false;
                // Shared-subject pass. A subject with several tutors for a class gets one row per
                // tutor in the same slot, so all of those tutors teach the class together.
                foreach (DataRow CS in ClassSubjects.Rows)
                {
                    DataRow[] drSH;
                    // drSH lists the tutors of this subject for this class. The same list is used
                    // for the busy check and for writing the rows.
                    drSH = TutorClass.Select("cls_id='" + CS["cls_id"].ToString() + "' and subject=" + CS["subject"] + "");
                    // Only subjects with more than one tutor for the class are handled here as
                    // shared lessons. Single-tutor subjects are left for the normal placement.
                    if (drSH.Length > 1)
                    {
                        // MaxP and Priority come from the class_subject row and are reused by the
                        // later passes. Each of those passes sets them again before use.
                        MaxP = Convert.ToInt32(CS["nopweek"]);
                        Priority = Convert.ToInt32(CS["priority"]);
                        //Class Periods
                        DataRow[] LunchRows = Periods.Select("Period_Type='Lunch'");
                        DataRow[] Dperiod = new DataRow[0];

                        // The lunch boundary is the id of the first Lunch row. Priority 1 takes
                        // the periods before it, falling back to every class period when none are
                        // found. Priority 2 takes the periods after it and does not fall back, so
                        // an empty result gives the subject no slot in this pass. Any other
                        // priority uses every class period.
                        if (Priority == 1)
                        {
                            if (LunchRows.Length > 0)
                                Dperiod = myClassPeriods.Select("cls_id='" + CS["cls_id"] + "' and period < " + LunchRows[0]["id"] + "");
                            if (Dperiod.Length == 0)
                                Dperiod = myClassPeriods.Select("cls_id='" + CS["cls_id"] + "'");
                        }
                        else if (Priority == 2)
                        {
                            if (LunchRows.Length > 0)
                                Dperiod = myClassPeriods.Select("cls_id='" + CS["cls_id"] + "' and period > " + LunchRows[0]["id"] + "");
                            else
                                Dperiod = myClassPeriods.Select("cls_id='" + CS["cls_id"] + "'");
                        }
                        else
                        {
                            Dperiod = myClassPeriods.Select("cls_id='" + CS["cls_id"] + "'");
                        }
                        //Working Days
                        foreach (DataRow P in Dperiod)
                        {
                            // Periods form the outer loop and days the inner loop, so a subject
                            // first takes the same period on successive days before it moves on to
                            // a later period.
                            foreach (string Day in WorkingDays)
                            {
                                bool IsProcess = true;
                                // Same half-day rule as the constraint pass: on the half day only
                                // the halfday_periods are used.
                                if (Day == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                                {
                                    IsProcess = false;
                                    foreach (string HD in SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(','))
                                        if (HD == P["period"].ToString()) IsProcess = true;
                                }
                                if (IsProcess)
                                {
                                    // Shared rows count once per tutor, so the rows are divided by
                                    // the number of tutors before comparing with nopweek. Example:
                                    // 3 tutors and nopweek 4 give 6 rows after two slots, and 6/3
                                    // = 2 < 4, so placement goes on until 12 rows, which is four
                                    // slots.
                                    int divisor = TutorClass.Select("cls_id='" + CS["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(CS["subject"]) + "").Length;
                                    if (divisor == 0) divisor = 1;

                                    if ((TimeTable.Select("Cls_Id='" + CS["cls_id"] + "' and Subject=" + CS["subject"] + "").Length / divisor) < MaxP)
                                    {

                                        // The class slot must be empty, and every tutor in drSH
                                        // must be free. A single busy tutor skips the slot for the
                                        // whole group.
                                        if (TimeTable.Select("Day='" + Day + "' and cls_id='" + CS["cls_id"].ToString() + "' and Period=" + P["period"].ToString() + "").Length == 0)
                                        {
                                            TutorBusy = false;
                                            foreach (DataRow drS in drSH)
                                            {
                                                if (TimeTable.Select("Day='" + Day + "' and tutor=" + drS["tutor"] + " and Period=" + P["period"].ToString() + "").Length > 0)
                                                {
                                                    TutorBusy = true;
                                                }
                                            }
                                            if (!TutorBusy)
                                            {
                                                TutorBusy = false;
                                                // CheckSameSubject refuses the slot when the class
                                                // already has this subject in the period just before
                                                // or just after it, in the class's own period order.
                                                if (!(CheckSameSubject(TimeTable, P["period"].ToString(), Day, CS["cls_id"].ToString(), CS["subject"].ToString())))
                                                {
                                                    foreach (DataRow drS in drSH)
                                                    {
                                                        TimeTableRow = TimeTable.NewRow();
                                                        TimeTableRow["Day"] = Day;
                                                        TimeTableRow["Cls_Id"] = CS["cls_id"].ToString();
                                                        TimeTableRow["Period"] = P["period"].ToString();
                                                        TimeTableRow["Subject"] = CS["subject"];
                                                        TimeTableRow["RecordType"] = "Sharing";
                                                        TimeTableRow["Tutor"] = drS["tutor"];
                                                        TimeTable.Rows.Add(TimeTableRow);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //Start Normal Placement
                foreach (DataRow dr1 in TutorClass.Rows) //Tutor Level
                    foreach (DataRow Tutor in Tutors.Rows)
                    {
                        // Normal placement. The outer loop over TutorClass rows only repeats this
                        // pass and never reads its row. In each repeat every tutor takes at most
                        // one remaining assignment, so the repeats are enough for every assignment
                        // to be marked Completed.
                        DataRow[] DSH;
                        DSH = TutorClass.Select("tutor=" + Tutor["id"] + " and Completed is null");
                        int Index = 0;
                        // GetRandomNos(Length − 1) returns an index from 0 to Length − 2, or 0
                        // when only one row remains. Example: three remaining rows give index 0 or
                        // 1, and the third row is picked in a later repeat.
                        if (DSH.Length > 0) Index = GetRandomNos(DSH.Length - 1);
                        foreach (DataRow dr2 in DSH)
                        {
                            DataRow TutorClassRow;
                            TutorClassRow = DSH[Index];
                            // The assignment is marked before any slot is tried. It is therefore
                            // attempted only once, even when none of its periods fit.
                            TutorClassRow["Completed"] = "Y";
                            // An assignment with no matching class_subject row is marked and
                            // skipped.
                            dr = ClassSubjects.Select("cls_id='" + TutorClassRow["cls_id"].ToString() + "' and subject=" + TutorClassRow["subject"] + "");
                            if (dr.Length > 0)
                            {
                                MaxP = Convert.ToInt32(dr[0]["nopweek"]);
                                Priority = Convert.ToInt32(dr[0]["priority"]);
                                //Class Periods
                                DataRow[] LunchRows = Periods.Select("Period_Type='Lunch'");
                                // Period choice by priority is the same as in the shared-subject
                                // pass.
                                DataRow[] Dperiod = new DataRow[0];

                                if (Priority == 1)
                                {
                                    if (LunchRows.Length > 0)
                                        Dperiod = myClassPeriods.Select("cls_id='" + TutorClassRow["cls_id"] + "' and period < " + LunchRows[0]["id"] + "");
                                    if (Dperiod.Length == 0)
                                        Dperiod = myClassPeriods.Select("cls_id='" + TutorClassRow["cls_id"] + "'");
                                }
                                else if (Priority == 2)
                                {
                                    if (LunchRows.Length > 0)
                                        Dperiod = myClassPeriods.Select("cls_id='" + TutorClassRow["cls_id"] + "' and period > " + LunchRows[0]["id"] + "");
                                    else
                                        Dperiod = myClassPeriods.Select("cls_id='" + TutorClassRow["cls_id"] + "'");
                                }
                                else
                                {
                                    Dperiod = myClassPeriods.Select("cls_id='" + TutorClassRow["cls_id"] + "'");
                                }
                                //Working Days
                                foreach (DataRow P in Dperiod)
                                {
                                    // As before, periods are the outer loop and days the inner
                                    // loop, and the half-day rule applies.
                                    foreach (string cDay in WorkingDays)
                                    {
                                        bool IsProcess = true;
                                        if (cDay == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                                        {
                                            IsProcess = false;
                                            foreach (string HD in SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(','))
                                                if (HD == P["period"].ToString()) IsProcess = true;
                                        }
                                        if (IsProcess)
                                        {
                                            DataRow[] FoundRows;
                                            // The class slot must be empty.
                                            FoundRows = TimeTable.Select("Day='" + cDay + "' and Period=" + P["period"] + " and Cls_Id='" + TutorClassRow["cls_id"] + "'");
                                            if (FoundRows.Length == 0)
                                            {
                                                // In this pass a subject gets at most one row per
                                                // day for the class.
                                                FoundRows = TimeTable.Select("Day='" + cDay + "' and Cls_Id='" + TutorClassRow["cls_id"] + "' and Subject=" + TutorClassRow["subject"] + "");
                                                if (FoundRows.Length == 0)
                                                {
                                                    // The tutor must be free in this slot in any class,
                                                    // including locked classes and constraint rows.
                                                    FoundRows = TimeTable.Select("Day='" + cDay + "' and Period=" + P["period"] + " and Tutor=" + Tutor["id"] + "");
                                                    if (FoundRows.Length == 0)
                                                    {
                                                        // This counts every row of the subject for the
                                                        // class, including the per-tutor rows of shared
                                                        // slots, against nopweek.
                                                        FoundRows = TimeTable.Select("Cls_Id='" + TutorClassRow["cls_id"] + "' and Subject=" + TutorClassRow["subject"] + "");
                                                        if (FoundRows.Length < MaxP)
                                                        {
                                                            bool WithinWorkLoad = false;
                                                            // periodsperweek 0 means no limit. Otherwise every
                                                            // row of the tutor already in TimeTable, from any
                                                            // class or pass, counts against the weekly limit.
                                                            if (Convert.ToInt32(Tutor["periodsperweek"]) == 0) WithinWorkLoad = true;
                                                            else
                                                            {
                                                                if (TimeTable.Select("Tutor=" + Tutor["id"] + "").Length < Convert.ToInt32(Tutor["periodsperweek"])) WithinWorkLoad = true;
                                                                else WithinWorkLoad = false;
                                                            }
                                                            if (WithinWorkLoad)
                                                            {
                                                                // CheckContinuePeriod refuses the slot when the
                                                                // tutor already has continuesperiodsday busy periods
                                                                // in a row just before it on that day.
                                                                if (TutorClass.Select("cls_id='" + TutorClassRow["cls_id"].ToString() + "' and subject=" + TutorClassRow["subject"].ToString() + " and tutor=" + Tutor["id"].ToString() + "").Length > 0)
                                                                    if (!CheckContinuePeriod(Convert.ToInt32(Tutor["id"]), Convert.ToInt32(Tutor["continuesperiodsday"]), TimeTable, Periods, cDay, Convert.ToInt32(P["period"])))
                                                                    {
                                                                        TimeTableRow = TimeTable.NewRow();
                                                                        TimeTableRow["Day"] = cDay;
                                                                        TimeTableRow["Cls_Id"] = TutorClassRow["cls_id"].ToString();
                                                                        TimeTableRow["Period"] = P["period"].ToString();
                                                                        TimeTableRow["Subject"] = TutorClassRow["subject"];
                                                                        TimeTableRow["RecordType"] = "Normal";
                                                                        TimeTableRow["Tutor"] = Tutor["id"];
                                                                        TimeTable.Rows.Add(TimeTableRow);
                                                                    }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // This break makes the foreach body run at most once, handling
                            // DSH[Index] rather than dr2.
                            break;
                        }
                    }

                //Start Day Filling
                foreach (string Day in WorkingDays)
                {
                    // Day filling covers the days before "Sa" in Workingday. Reaching "Sa" ends
                    // the loop, so a day listed after it is skipped as well. The half-day rule is
                    // not applied in this pass.
                    if (Day == "Sa") break;
                    // ClassIds holds the quoted ids of the classes already filled on this day,
                    // ready for "in (...)" filters. It starts empty for each day.
                    string ClassIds = "";
                    foreach (DataRow Cls in Class.Rows)
                    {
                        PreviousPeriod = "";
                        // The class's periods are read without a sort, in the order that Select
                        // returns them.
                        DataRow[] Cperiod = myClassPeriods.Select("cls_id='" + Cls["cls_id"] + "'");
                        foreach (DataRow P in Cperiod)
                        {
                            // Only empty class slots are filled. Each subject of the class is
                            // tried in turn against the slot.
                            if (TimeTable.Select("Day='" + Day + "' and Cls_Id='" + Cls["cls_id"].ToString() + "' and Period=" + P["period"] + "").Length == 0)
                            {
                                DataRow[] DCS = ClassSubjects.Select("cls_id='" + Cls["cls_id"].ToString() + "'");
                                foreach (DataRow C in DCS)
                                {
                                    MaxP = Convert.ToInt32(C["nopweek"]);
                                    // A subject is passed over once the class already has two rows
                                    // of it on this day.
                                    if (!(TimeTable.Select("Day='" + Day + "' and Cls_Id='" + Cls["cls_id"].ToString() + "' and Subject=" + C["subject"] + "").Length > 1))
                                    {
                                        // There are three cases. If another class has subject C in
                                        // this slot, its lesson may be moved here. If only classes
                                        // already filled hold it, a swap is searched for. If no
                                        // class has C in this slot, the slot is filled directly.
                                        if (TimeTable.Select("Day='" + Day + "' and Period=" + P["period"] + " and Subject=" + C["subject"] + "").Length > 0)
                                        {
                                            DataRow[] DCS1;
                                            // Classes already filled this day are excluded, so a
                                            // lesson is only taken from a class not yet processed
                                            // on this day.
                                            if (ClassIds == string.Empty)
                                                DCS1 = TimeTable.Select("Day='" + Day + "' and Period=" + P["period"] + " and Subject=" + C["subject"] + "");
                                            else
                                                DCS1 = TimeTable.Select("Day='" + Day + "' and Period=" + P["period"] + " and Subject=" + C["subject"] + " and cls_id not in (" + ClassIds + ")");
                                            if (DCS1.Length > 0)
                                            {
                                                foreach (DataRow d1 in DCS1)
                                                {
                                                    DataRow[] dr2;
                                                    // The lesson's tutor must also teach subject C to
                                                    // this class. This query is filtered on d1's tutor,
                                                    // so dr2[0] is that same tutor and the moved row
                                                    // keeps its tutor.
                                                    dr2 = TutorClass.Select("tutor=" + d1["Tutor"] + " and cls_id='" + Cls["cls_id"] + "' and subject=" + C["subject"] + "");
                                                    if (dr2.Length > 0)
                                                    {
                                                        DataRow[] dr3;
                                                        dr3 = TimeTable.Select("Cls_Id='" + Cls["cls_id"] + "' and Subject=" + C["subject"] + "");
                                                        // The class's total of subject C is compared with
                                                        // nopweek directly, without dividing by the number
                                                        // of tutors.
                                                        if (dr3.Length < MaxP)
                                                        {
                                                            if (!(CheckSameSubject(TimeTable, d1["period"].ToString(), Day, Cls["cls_id"].ToString(), C["subject"].ToString())))
                                                            {

                                                                DataRow[] DrC;
                                                                DrC = TimeTable.Select("cls_id='" + Cls["cls_id"] + "' and Day='" + d1["Day"] + "' and Period=" + d1["Period"] + "");
                                                                // The slot is checked again because an earlier
                                                                // subject in this loop may already have filled it.
                                                                // On success the row is moved to this class as
                                                                // Blank1, and its old class's slot becomes empty for
                                                                // later filling.
                                                                if (DrC.Length == 0)
                                                                {
                                                                    d1["Cls_Id"] = Cls["cls_id"];
                                                                    d1["Tutor"] = dr2[0]["tutor"];
                                                                    d1["RecordType"] = "Blank1";
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Swap search. It looks for another period P1 of
                                                // this class whose lesson could be exchanged so that
                                                // subject C fits. It first scans the periods after P
                                                // and then, in the second run, all periods.
                                                bool IsSearching = false;
                                                bool IsSecondPass = false;
                                                bool IsRowMoved = false;
                                                // This loop runs at most twice. The first run uses
                                                // IsSearching as it was set up, and the second run
                                                // forces it true so every class period is
                                                // considered. The loop ends as soon as a row has
                                                // been moved.
                                                while (true)
                                                {
                                                    DataRow[] dp1 = myClassPeriods.Select("cls_id='" + Cls["cls_id"] + "'");
                                                    foreach (DataRow P1 in dp1)
                                                    {
                                                        if (IsSearching)
                                                        {
                                                            // OldPeriodRows is this class's lesson at P1.
                                                            DataRow[] OldPeriodRows = TimeTable.Select("Day='" + Day + "' and Period=" + P1["period"] + " and Cls_Id='" + Cls["cls_id"] + "'");
                                                            int PrevSubject = 0;
                                                            if (OldPeriodRows.Length > 0)
                                                            {
                                                                PrevSubject = Convert.ToInt32(OldPeriodRows[0]["subject"]);
                                                                DataRow[] SubjectRows = TimeTable.Select("Day='" + Day + "' and Period=" + P1["period"] + " and Subject=" + C["subject"] + "");
                                                                // PrevSubject is cleared when any class already has
                                                                // subject C at P1 on this day. This keeps C out of a
                                                                // period where another class already has it.
                                                                if (SubjectRows.Length > 0)
                                                                    PrevSubject = 0;
                                                                if (PrevSubject > 0)
                                                                {
                                                                    // When this is the first class of the day, ClassIds
                                                                    // is seeded with this class. The drD query then
                                                                    // finds this class's own row at P1, and the branch
                                                                    // below is skipped.
                                                                    if (ClassIds == string.Empty) ClassIds = "'" + Cls["cls_id"].ToString() + "'";
                                                                    // drD checks whether a class in ClassIds has
                                                                    // PrevSubject at P1. If one does, nothing is done
                                                                    // for this P1.
                                                                    DataRow[] drD = TimeTable.Select("Day='" + Day + "' and Period=" + P1["period"] + " and Subject=" + PrevSubject + " and Cls_Id in (" + ClassIds + ")");
                                                                    if (drD.Length == 0)
                                                                    {
                                                                        DataRow[] drD1 = TimeTable.Select("Day='" + Day + "' and Period=" + P1["period"] + " and Subject=" + PrevSubject + " and Cls_Id not in (" + ClassIds + ")");
                                                                        if (drD1.Length > 0)
                                                                        {
                                                                            foreach (DataRow d1 in drD1)
                                                                            {
                                                                                DataRow[] TutorClassRows;
                                                                                TutorClassRows = TutorClass.Select("tutor=" + d1["Tutor"] + " and cls_id='" + Cls["cls_id"] + "'");
                                                                                if (TutorClassRows.Length > 0)
                                                                                {
                                                                                    DataRow[] dp2;
                                                                                    dp2 = TimeTable.Select("Day='" + Day + "' and Period=" + P1["period"] + " and Cls_Id='" + Cls["cls_id"] + "'");
                                                                                    if (dp2.Length > 0)
                                                                                    {
                                                                                        DataRow[] d2;
                                                                                        d2 = TutorClass.Select("subject=" + C["subject"] + " and cls_id='" + Cls["cls_id"] + "'");
                                                                                        if (d2.Length > 0)
                                                                                        {
                                                                                            DataRow[] dp3;
                                                                                            dp3 = TimeTable.Select("Cls_Id='" + Cls["cls_id"] + "' and Subject=" + C["subject"] + "");
                                                                                            if (dp3.Length < MaxP)
                                                                                            {
                                                                                                if (!(CheckSameSubject(TimeTable, dp2[0]["period"].ToString(), Day, Cls["cls_id"].ToString(), C["subject"].ToString())))
                                                                                                {
                                                                                                    DataRow[] TutorSubjectRows;
                                                                                                    TutorSubjectRows = TutorClass.Select("tutor=" + d1["tutor"] + " and cls_id='" + Cls["cls_id"] + "' and subject=" + d1["subject"] + "");
                                                                                                    if (TutorSubjectRows.Length > 0)
                                                                                                    {
                                                                                                        DataRow[] DrC;
                                                                                                        DrC = TimeTable.Select("cls_id='" + Cls["cls_id"] + "' and Day='" + dp2[0]["Day"] + "' and Period=" + dp2[0]["Period"] + "");
                                                                                                        if (DrC.Length == 0)
                                                                                                        {
                                                                                                            d1["Cls_Id"] = Cls["cls_id"];
                                                                                                            dp2[0]["Subject"] = C["subject"];
                                                                                                            dp2[0]["Tutor"] = d2[0]["tutor"];
                                                                                                            dp2[0]["RecordType"] = "Blank2";
                                                                                                            IsRowMoved = true;
                                                                                                            break;
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    // Only the first row of drD1 whose tutor teaches
                                                                                    // this class is tried. The loop ends after it,
                                                                                    // whatever the result.
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // This branch moves PrevSubject from P1 into the
                                                                            // empty period P and puts subject C into P1, within
                                                                            // the same class.
                                                                            DataRow[] P1Rows = TimeTable.Select("Day='" + Day + "' and Period=" + P1["period"] + " and Cls_Id='" + Cls["cls_id"] + "'");
                                                                            if (P1Rows.Length > 0)
                                                                            {
                                                                                DataRow[] PrevSubjectTutors;
                                                                                // Both subject counts are compared with MaxP, which
                                                                                // here is the nopweek of subject C.
                                                                                bool PrevSubjectBelowMax = TimeTable.Select("Cls_Id='" + Cls["cls_id"] + "' and Subject=" + PrevSubject + "").Length < MaxP;
                                                                                bool SubjectBelowMax = TimeTable.Select("Cls_Id='" + Cls["cls_id"] + "' and Subject=" + C["subject"] + "").Length < MaxP;
                                                                                if (PrevSubjectBelowMax & SubjectBelowMax)
                                                                                {
                                                                                    PrevSubjectTutors = TutorClass.Select("cls_id='" + Cls["cls_id"] + "' and subject=" + PrevSubject + "");
                                                                                    DataRow[] SubjectTutors;
                                                                                    SubjectTutors = TutorClass.Select("subject=" + C["subject"] + " and cls_id='" + P1Rows[0]["cls_id"] + "'");
                                                                                    if (PrevSubjectTutors.Length > 0 & SubjectTutors.Length > 0)
                                                                                    {
                                                                                        bool PrevTutorFree;
                                                                                        // Only the first listed tutor of each subject is
                                                                                        // used. PrevSubject's tutor must be free in P, and
                                                                                        // C's tutor must be free in P1.
                                                                                        PrevTutorFree = TimeTable.Select("Day='" + Day + "' and Period=" + P["period"] + " and Tutor=" + PrevSubjectTutors[0]["tutor"] + "").Length == 0;
                                                                                        bool SubjectTutorFree;
                                                                                        SubjectTutorFree = TimeTable.Select("Day='" + Day + "' and Period=" + P1Rows[0]["period"] + " and Tutor=" + SubjectTutors[0]["tutor"] + "").Length == 0;
                                                                                        if (PrevTutorFree & SubjectTutorFree)
                                                                                        {
                                                                                            if (PrevSubject.ToString() != C["subject"].ToString())
                                                                                            {
                                                                                                // Both checks run while PrevSubject still sits at
                                                                                                // P1. When P1 is next to P, PrevSubjectBesideSame is
                                                                                                // true and no swap is made. Example: with P at 3 and
                                                                                                // Maths at 4, Maths is not moved into 3.
                                                                                                bool SubjectBesideSame = CheckSameSubject(TimeTable, P1Rows[0]["period"].ToString(), P1Rows[0]["Day"].ToString(), P1Rows[0]["Cls_Id"].ToString(), C["subject"].ToString());
                                                                                                bool PrevSubjectBesideSame = CheckSameSubject(TimeTable, P["period"].ToString(), Day, Cls["cls_id"].ToString(), PrevSubject.ToString());
                                                                                                if (!PrevSubjectBesideSame & !SubjectBesideSame)
                                                                                                {
                                                                                                    // The Filling Side-1 row, PrevSubject in the empty
                                                                                                    // period P, and the Filling Side-2 row, subject C in
                                                                                                    // P1, are written together as a pair.
                                                                                                    TimeTableRow = TimeTable.NewRow();
                                                                                                    TimeTableRow["Day"] = Day;
                                                                                                    TimeTableRow["Cls_Id"] = Cls["cls_id"].ToString();
                                                                                                    TimeTableRow["Period"] = P["period"].ToString();
                                                                                                    TimeTableRow["Subject"] = PrevSubject;
                                                                                                    TimeTableRow["RecordType"] = "Filling Side-1";
                                                                                                    TimeTableRow["Tutor"] = Convert.ToInt32(PrevSubjectTutors[0]["tutor"]);
                                                                                                    TimeTable.Rows.Add(TimeTableRow);
                                                                                                    // The existing P1 row is edited in place. It was
                                                                                                    // added during this generation, so it stays Added
                                                                                                    // and Insert still writes it.
                                                                                                    P1Rows[0]["Subject"] = C["subject"];
                                                                                                    P1Rows[0]["Tutor"] = SubjectTutors[0]["tutor"];
                                                                                                    P1Rows[0]["RecordType"] = "Filling Side-2";
                                                                                                    IsRowMoved = true;
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            if (IsRowMoved)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (IsRowMoved)
                                                        {
                                                            break;
                                                        }
                                                        // The period is compared after its own check. In the
                                                        // first run the search therefore starts at the
                                                        // period after P.
                                                        if (P1["period"].Equals(P["period"])) IsSearching = true;
                                                    }
                                                    if (IsRowMoved | IsSecondPass)
                                                    {
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        IsSearching = true;
                                                        IsSecondPass = true;
                                                        continue;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Direct fill: the slot is checked again because an
                                            // earlier subject in this loop may have taken it.
                                            DataRow[] DCS1 = TimeTable.Select("Day='" + Day + "' and Period=" + P["period"].ToString() + " and Cls_Id='" + Cls["cls_id"].ToString() + "'");
                                            if (DCS1.Length == 0)
                                            {
                                                // Subject C's total for the class is compared with
                                                // nopweek without dividing by the number of tutors.
                                                if (TimeTable.Select("Cls_Id='" + Cls["cls_id"] + "' and Subject=" + C["subject"] + "").Length < MaxP)
                                                {
                                                    DataRow[] dr2;
                                                    dr2 = TutorClass.Select("cls_id='" + Cls["cls_id"] + "' and subject=" + C["subject"] + "");
                                                    // Each free tutor of the subject gets a row, which
                                                    // gives a shared subject one row per tutor, as in
                                                    // the sharing pass.
                                                    foreach (DataRow dr1 in dr2)
                                                    {
                                                        if (TimeTable.Select("Day='" + Day + "' and Period=" + P["period"].ToString() + " and Tutor=" + dr1["tutor"] + "").Length == 0)
                                                        {
                                                            if (!(CheckSameSubject(TimeTable, P["period"].ToString(), Day, Cls["cls_id"].ToString(), C["subject"].ToString())))
                                                            {

                                                                TimeTableRow = TimeTable.NewRow();
                                                                TimeTableRow["Day"] = Day;
                                                                TimeTableRow["Cls_Id"] = Cls["cls_id"].ToString();
                                                                TimeTableRow["Period"] = P["period"].ToString();
                                                                TimeTableRow["Subject"] = C["subject"];
                                                                TimeTableRow["RecordType"] = "Filling";
                                                                TimeTableRow["Tutor"] = Convert.ToInt32(dr1["tutor"]);
                                                                TimeTable.Rows.Add(TimeTableRow);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            PreviousPeriod = P["period"].ToString();
                        }
                        // The class is added after all of its periods are done, so later classes
                        // on this day do not take lessons from it. If seeding already added it,
                        // the id is listed twice, which an in list accepts.
                        if (ClassIds.Length > 0)
                            ClassIds = ClassIds + ",'" + Cls["cls_id"].ToString() + "'";
                        else
                            ClassIds = "'" + Cls["cls_id"].ToString() + "'";
                    }
                }

                //Start Finalise Method
                foreach (DataRow Cls in Class.Rows)
                {
                    // The final fill covers every working day and applies the half-day rule, which
                    // the day filling does not. It only places subjects that have exactly one tutor.
                    DataRow[] Cperiod = myClassPeriods.Select("cls_id='" + Cls["cls_id"] + "'");
                    // Final fill: periods form the outer loop and days the inner loop. It runs for
                    // every unlocked class and every working day.
                    foreach (DataRow P in Cperiod)
                    {
                        foreach (string Day in WorkingDays)
                        {
                            bool IsProcess = true;
                            // Same half-day rule as the earlier passes: on the half day only the
                            // halfday_periods are filled.
                            if (Day == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                            {
                                IsProcess = false;
                                foreach (string HD in SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(','))
                                    if (HD == P["period"].ToString()) IsProcess = true;
                            }
                            if (IsProcess)
                            {
                                DataRow[] DCS = ClassSubjects.Select("cls_id='" + Cls["cls_id"].ToString() + "'");
                                foreach (DataRow C in DCS)
                                {
                                    // Each subject of the class is tried while the slot is still
                                    // empty. The first subject that passes every check takes it.
                                    if (TimeTable.Select("Day='" + Day + "' and Period=" + P["period"].ToString() + " and Cls_Id='" + Cls["cls_id"] + "'").Length == 0)
                                    {
                                        int divisor = TutorClass.Select("cls_id='" + Cls["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(C["subject"]) + "").Length;
                                        if (divisor == 0) divisor = 1;
                                        // Rows are divided by the tutor count as in the sharing
                                        // pass. Example: one tutor, nopweek 4 and 3 rows placed
                                        // give 3/1 = 3 < 4, so one more row may be added.
                                        if ((TimeTable.Select("Cls_Id='" + Cls["cls_id"].ToString() + "' and Subject=" + Convert.ToInt32(C["subject"]) + "").Length / divisor) < Convert.ToInt32(C["nopweek"]))
                                        {
                                            // With fewer than two existing rows on the day
                                            // allowed, a subject can reach two rows on one day in
                                            // this pass.
                                            if (TimeTable.Select("Day='" + Day + "' and Cls_Id='" + Cls["cls_id"].ToString() + "' and Subject=" + Convert.ToInt32(C["subject"]) + "").Length < 2)
                                            {
                                                DataRow[] dr2;
                                                dr2 = TutorClass.Select("cls_id='" + Cls["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(C["subject"]) + "");
                                                if (dr2.Length > 0)
                                                {
                                                    // Subjects with several tutors are not placed here;
                                                    // only single-tutor subjects are.
                                                    if (dr2.Length == 1)
                                                    {
                                                        if (TimeTable.Select("Day='" + Day + "' and Period=" + P["period"].ToString() + " and Tutor=" + Convert.ToInt32(dr2[0]["tutor"]) + "").Length == 0)
                                                        {
                                                            if (!(CheckSameSubject(TimeTable, P["period"].ToString(), Day, Cls["cls_id"].ToString(), C["subject"].ToString())))
                                                            {
                                                                TimeTableRow = TimeTable.NewRow();
                                                                TimeTableRow["Day"] = Day;
                                                                TimeTableRow["Cls_Id"] = Cls["cls_id"].ToString();
                                                                TimeTableRow["Period"] = P["period"].ToString();
                                                                TimeTableRow["Subject"] = C["subject"];
                                                                TimeTableRow["RecordType"] = "Final";
                                                                TimeTableRow["Tutor"] = Convert.ToInt32(dr2[0]["tutor"]);
                                                                TimeTable.Rows.Add(TimeTableRow);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Insert stores the rows added in memory; the locked-class rows loaded at the
                // start stay as stored. It returns 0 when a row could not be stored.
                return Insert(TimeTable) > 0;
            }
            // Reached when required data was missing or the user declined to continue at the
            // unconfigured-subject prompt.
            return false;
        }
        /// <summary>
        /// Returns true when the class already has Subject on Day in the period just before or just
        /// after CurrentPeriod. Neighbours come from the class's own period list sorted by period.
        /// Example: class periods 1, 2, 3, 5 and CurrentPeriod 3 check periods 2 and 5. A period
        /// missing from the list, or a side with no neighbour, adds nothing for that side. Subject
        /// is written unquoted, so it must be numeric.
        /// </summary>
        private static bool CheckSameSubject(DataTable TimeTable, string CurrentPeriod, string Day, string ClsId, string Subject)
        {
            // This relies on myClassPeriods having been filled by GenerateTimeTable for the class.
            DataRow[] DrP = myClassPeriods.Select("cls_id='" + ClsId + "'", "period");
            string PrevPeriod = "";
            bool ReturnResult = false;
            foreach (DataRow DP in DrP)
            {
                // The previous period is the one seen just before CurrentPeriod in the sorted
                // list. When CurrentPeriod is first in the list, PrevPeriod is still empty and no
                // check is made.
                if (DP["period"].ToString() == CurrentPeriod)
                {
                    if (PrevPeriod != "")
                    {
                        if (TimeTable.Select("Day='" + Day + "' and Cls_Id='" + ClsId + "' and Subject=" + Subject + " and Period=" + PrevPeriod + "").Length > 0)
                            ReturnResult = true;
                        break;
                    }
                }
                PrevPeriod = DP["period"].ToString();
            }
            // The next period is checked only when the previous one did not match.
            if (!ReturnResult)
            {
                for (int i = 0; i < DrP.Length; i++)
                {
                    if (DrP[i]["period"].ToString() == CurrentPeriod)
                    {
                        // The last period in the list has no next period, so the loop goes on
                        // without a result.
                        if (i + 1 > DrP.Length - 1)
                        {
                        }
                        else
                        {
                            if (TimeTable.Select("Day='" + Day + "' and Cls_Id='" + ClsId + "' and Subject=" + Subject + " and Period=" + DrP[i + 1]["period"] + "").Length > 0)
                                ReturnResult = true;
                            break;
                        }
                    }
                }
            }
            return ReturnResult;
        }
        /// <summary>
        /// Returns true when the tutor's run of busy periods, ending just before CurrentPeriod on
        /// Day, has reached ContinuePeriods. Only rows of type Period below CurrentPeriod are
        /// scanned, so lunch and other types do not break a run. Example: limit 2, busy in 3, lunch
        /// 4, busy in 5, current 6 gives 2, so the slot is refused.
        /// </summary>
        private static bool CheckContinuePeriod(int Tutor, int ContinuePeriods, DataTable TimeTable, DataTable Periods, string Day, int CurrentPeriod)
        {
            int Counter = 0;
            // ContinuePeriods 0 means no limit.
            if (ContinuePeriods == 0) return false;
            // Rows are taken in the order Select returns them. Counting a run needs them to be in
            // ascending id order.
            foreach (DataRow Row in Periods.Select("Period_Type='Period' and id<" + CurrentPeriod + ""))
            {
                if (Convert.ToInt32(Row["id"]) == CurrentPeriod) break;
                if (TimeTable.Select("Day='" + Day + "' and Tutor=" + Tutor + " and Period=" + Row["id"] + "").Length > 0)
                    Counter = Counter + 1;
                else
                    Counter = 0;
            }
            // Returns true when the run of busy periods just before CurrentPeriod reaches the
            // limit. Example: limit 2, tutor busy in periods 3 and 4, current period 5 gives 2,
            // so the placement is refused.
            if (Counter >= ContinuePeriods)
                return true; //Yes it is!
            else
                return false;
        }
        /// <summary>
        /// This section describes the functions related to Time Table
        /// </summary>
        private static int Insert(DataTable InsertRecords)
        {
            // Deletes the stored rows of unlocked classes and writes every Added row of
            // InsertRecords with consecutive ids, all in one transaction. Rows loaded from the
            // database stay Unchanged and are skipped. Rows added during generation stay Added
            // even after later passes edit them, so those edits are written. Returns 1 after
            // commit and 0 when an insert throws.
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                // MaxId uses its own connection, so the first id is read outside this transaction.
                int MaxID = MaxId();
                Con.Open();
                OleDbCommand cmd;
                OleDbTransaction myOleDbTransaction = Con.BeginTransaction();
                // With no rows at all the delete is skipped, the stored rows stay, and the commit
                // writes nothing.
                if (InsertRecords.Rows.Count > 0)
                {
                    // The delete runs in the transaction, so it is undone when an insert that
                    // follows fails.
                    cmd = new OleDbCommand("Delete from Time_Table Where Cls_Id in (Select Cls_Id from classids Where locked='N')", Con, myOleDbTransaction);
                    cmd.ExecuteNonQuery();
                }
                foreach (DataRow Row in InsertRecords.Rows)
                {
                    // Only generated rows are inserted; the stored rows of locked classes are not
                    // written again.
                    if (Row.RowState != DataRowState.Added)
                        continue;
                    try
                    {
                        // OLE DB binds parameters by position, not by name, so the AddWithValue
                        // calls must stay in the order of the placeholders.
                        cmd = new OleDbCommand("Insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) values(@id, @day, @cls_id, @period, @tutorid, @subjectid, @RecordType)", Con, myOleDbTransaction);
                        cmd.Parameters.AddWithValue("@id", MaxID);
                        cmd.Parameters.AddWithValue("@day", Row["Day"].ToString());
                        cmd.Parameters.AddWithValue("@cls_id", Row["Cls_Id"].ToString());
                        cmd.Parameters.AddWithValue("@period", Row["Period"].ToString());
                        // A row without a tutor is stored with tutor id 0. GetTimeTable reads such
                        // rows through its second query.
                        if (Row["Tutor"] is DBNull)
                            cmd.Parameters.AddWithValue("@tutorid", 0);
                        else
                            cmd.Parameters.AddWithValue("@tutorid", Row["Tutor"].ToString());
                        cmd.Parameters.AddWithValue("@subjectid", Row["Subject"].ToString());
                        cmd.Parameters.AddWithValue("@RecordType", Row["RecordType"].ToString());
                        cmd.ExecuteNonQuery();
                        // The id advances only after a successful insert, so the stored ids stay
                        // consecutive.
                        MaxID = MaxID + 1;
                    }
                    catch (Exception ex)
                    {
                        // A row that throws is reported, and closing the connection without a
                        // commit undoes the delete and the rows already inserted.
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 0;
                    }
                }
                // The commit is reached only when every Added row was inserted.
                myOleDbTransaction.Commit();
                return 1;
            }
        }
        /// <summary>
        /// Moves one stored row, found by id, to another day, class and period; its tutor and
        /// subject stay. Returns the number of rows changed, 0 when no row has that id. Null
        /// strings are stored as empty text.
        /// </summary>
        public static int Modify(int Id, string ClsId, string Day, int Period)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                // The parameters are added in placeholder order, because OLE DB binds them by
                // position.
                OleDbCommand cmd = new OleDbCommand("Update Time_Table set cday=@day, cls_id=@cls_id, period=@period where id=@id", Con);
                cmd.Parameters.AddWithValue("@day", Day ?? string.Empty);
                cmd.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
                cmd.Parameters.AddWithValue("@period", Period);
                cmd.Parameters.AddWithValue("@id", Id);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Moves every stored row in the old slot of the class to the new slot. This covers each
        /// tutor's row of a shared lesson and rows of any RecordType. Returns the number of rows
        /// moved.
        /// </summary>
        public static int Modify_Sharing(string ClsId, string Day, int Period, string PrevClsId, string PrevDay, int PrevPeriod)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                // The parameter order follows the placeholders: the new values first, then the old
                // slot.
                OleDbCommand cmd = new OleDbCommand("Update Time_Table set cday=@day, cls_id=@cls_id, period=@period where cday=@prevday and cls_id=@prevcls_id and period=@prevperiod", Con);
                cmd.Parameters.AddWithValue("@day", Day ?? string.Empty);
                cmd.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
                cmd.Parameters.AddWithValue("@period", Period);
                cmd.Parameters.AddWithValue("@prevday", PrevDay ?? string.Empty);
                cmd.Parameters.AddWithValue("@prevcls_id", PrevClsId ?? string.Empty);
                cmd.Parameters.AddWithValue("@prevperiod", PrevPeriod);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Removes one stored row by id and returns the number of rows deleted. Id is an int, so it
        /// goes into the text directly.
        /// </summary>
        public static int Delete(int Id)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                OleDbCommand cmd = new OleDbCommand("Delete from Time_Table where id=" + Id + "", Con);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Only rows with RecordType Sharing in that slot are removed, so a constraint or normal
        /// row in the same slot stays.
        /// </summary>
        public static int Delete_Sharing(string ClsId, string cDay, int Period)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                OleDbCommand cmd = new OleDbCommand("Delete from Time_Table where cday=@day and cls_id=@cls_id and period=@period and RecordType='Sharing'", Con);
                cmd.Parameters.AddWithValue("@day", cDay ?? string.Empty);
                cmd.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
                cmd.Parameters.AddWithValue("@period", Period);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Returns one more than the largest stored id, or 1 when the table is empty. Example:
        /// stored ids up to 57 give 58.
        /// </summary>
        public static int MaxId()
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                OleDbCommand cmd = new OleDbCommand("Select max(id) from Time_Table", Con);
                object o = cmd.ExecuteScalar();
                // Max over an empty table returns DBNull, which is why that case gives 1.
                if (o is DBNull)
                    return 1;
                else
                    return Convert.ToInt32(o) + 1;
            }
        }
        /// <summary>
        /// Adds one row entered by hand with RecordType Ins and returns the id given to it.
        /// </summary>
        public static int Insert(string ClsId, string Day, int Period, int Tutor, int Subject)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                // The id is read through a separate connection before this connection opens.
                int MaxID = MaxId();
                Con.Open();
                OleDbCommand cmd = new OleDbCommand("Insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) values(@id, @day, @cls_id, @period, @tutorid, @subjectid, @RecordType)", Con);
                cmd.Parameters.AddWithValue("@id", MaxID);
                cmd.Parameters.AddWithValue("@day", Day);
                cmd.Parameters.AddWithValue("@cls_id", ClsId);
                cmd.Parameters.AddWithValue("@period", Period);
                cmd.Parameters.AddWithValue("@tutorid", Tutor);
                cmd.Parameters.AddWithValue("@subjectid", Subject);
                cmd.Parameters.AddWithValue("@RecordType", "Ins");
                cmd.ExecuteNonQuery();
                return MaxID;
            }
        }
        /// <summary>
        /// Writes one Sharing row for each element of Tutors, using its tutor column, with
        /// consecutive ids. Returns the first id. The inserts run without a transaction, so rows
        /// written before a failing insert remain stored.
        /// </summary>
        public static int Insert_Sharing(string ClsId, string Day, int Period, DataRow[] Tutors, int Subject)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                int MaxID = MaxId();
                Con.Open();
                OleDbCommand cmd;
                // SharingMaxId advances per tutor row, while MaxID keeps the first id for the
                // return value.
                int SharingMaxId = MaxID;
                foreach (DataRow t in Tutors)
                {
                    cmd = new OleDbCommand("Insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) values(@id, @day, @cls_id, @period, @tutorid, @subjectid, @RecordType)", Con);
                    cmd.Parameters.AddWithValue("@id", SharingMaxId);
                    cmd.Parameters.AddWithValue("@day", Day);
                    cmd.Parameters.AddWithValue("@cls_id", ClsId);
                    cmd.Parameters.AddWithValue("@period", Period);
                    cmd.Parameters.AddWithValue("@tutorid", t["tutor"].ToString());
                    cmd.Parameters.AddWithValue("@subjectid", Subject);
                    cmd.Parameters.AddWithValue("@RecordType", "Sharing");
                    cmd.ExecuteNonQuery();
                    SharingMaxId = SharingMaxId + 1;
                }
                return MaxID;
            }
        }
        /// <summary>
        /// Two queries fill one table. The first joins tutor, so it returns only rows with a
        /// matching tutor record. The second adds the rows with tutorid 0, with blank tutor names.
        /// Both inner joins drop rows whose period or subject id has no match.
        /// </summary>
        public static DataTable GetTimeTable()
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("select t.id, t.cDay, t.cls_id, p.period, r.tutor_name, r.sht_name, s.subject, s.shortname, t.subjectid, t.tutorid, t.period as pid, t.RecordType from ((time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id", ConnectionClass.GetConnection());
            da.Fill(dt);
            // This query has no tutorid column. Fill leaves that column empty for the rows it
            // adds.
            da = new OleDbDataAdapter("select t.id, t.cDay, t.cls_id, p.period, '' as tutor_name, '' as sht_name, s.subject, s.shortname, t.subjectid, t.period as pid, t.RecordType from (time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN subject s ON t.subjectid=s.id Where t.tutorid=0", ConnectionClass.GetConnection());
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Reads the substitute rows for today, including tutor, subject and period names.
        /// </summary>
        public static DataTable GetTimeTable_Substitute()
        {
            DataTable dt = new DataTable();
            // Today's date comes from the local clock and is passed to DateValue as year-month-day
            // text.
            OleDbDataAdapter da = new OleDbDataAdapter("select t.id, t.cDay, t.cls_id, p.period, r.tutor_name, r.sht_name, s.subject, s.shortname, t.subjectid, t.tutorid, t.period as pid, t.RecordType from ((Time_Table_Substitute t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id Where tDate=DateValue('" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day + "')", ConnectionClass.GetConnection());
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Same two-part read as GetTimeTable(), limited to one class and with fewer columns.
        /// ClassId is bound as a parameter to both queries.
        /// </summary>
        public static DataTable GetTimeTable(string ClassId)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("select t.cDay, t.cls_id, p.period, r.tutor_name, r.sht_name, s.subject, s.shortname from ((time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id Where t.cls_id=@cls_id", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", ClassId);
            da.Fill(dt);
            da = new OleDbDataAdapter("select t.cDay, t.cls_id, p.period, '' as tutor_name, '' as sht_name, s.subject, s.shortname from (time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN subject s ON t.subjectid=s.id Where t.cls_id=@cls_id and t.tutorid=0", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", ClassId);
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Returns one tutor's stored lessons. periodId carries the period id next to the period
        /// name.
        /// </summary>
        public static DataTable GetTimeTable(int TutorId)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("select t.cDay, t.cls_id, p.period, s.subject, s.shortname, t.subjectid, t.period as periodId from ((time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id Where t.tutorid=@tutorid", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@tutorid", TutorId);
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Lists the tutors in tutor_class, for one class or for every class when ClsId is empty,
        /// who have no Time_Table row with that period id. The day is not filtered, so a lesson on
        /// any day in that period makes the tutor busy. Grouping gives one row per tutor.
        /// </summary>
        public static DataTable GetFreeTutorsByClass(string ClsId, int Period)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da;
            // A null ClsId takes the filtered branch and is bound as empty text.
            if (ClsId == string.Empty)
                da = new OleDbDataAdapter("Select c.tutor, t.tutor_name, t.sht_name from tutor_class c INNER JOIN tutor t ON t.id=c.tutor where c.tutor not in (select tutorid from Time_Table where period=" + Period + ") group by c.tutor, t.tutor_name, t.sht_name", ConnectionClass.GetConnection());
            else
            {
                da = new OleDbDataAdapter("Select c.tutor, t.tutor_name, t.sht_name from tutor_class c INNER JOIN tutor t ON t.id=c.tutor where c.cls_id=@cls_id and c.tutor not in (select tutorid from Time_Table where period=" + Period + ") group by c.tutor, t.tutor_name, t.sht_name", ConnectionClass.GetConnection());
                da.SelectCommand.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
            }
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Same search, also limited to tutors of Subject. The result is then adjusted by the
        /// substitutes already set for tDate in that period. A tutor already substituting this
        /// subject gets the substitute row id and Allotment "Yes", while a tutor substituting
        /// another subject is removed.
        /// </summary>
        public static DataTable GetFreeTutorsByClass(string ClsId, int Period, int Subject, DateTime tDate)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da;
            if (ClsId == string.Empty)
                da = new OleDbDataAdapter("Select c.tutor, t.tutor_name, t.sht_name from tutor_class c INNER JOIN tutor t ON t.id=c.tutor where c.subject=" + Subject + " and c.tutor not in (select tutorid from Time_Table where period=" + Period + ") group by c.tutor, t.tutor_name, t.sht_name", ConnectionClass.GetConnection());
            else
            {
                da = new OleDbDataAdapter("Select c.tutor, t.tutor_name, t.sht_name from tutor_class c INNER JOIN tutor t ON t.id=c.tutor where c.subject=" + Subject + " and c.cls_id=@cls_id and c.tutor not in (select tutorid from Time_Table where period=" + Period + ") group by c.tutor, t.tutor_name, t.sht_name", ConnectionClass.GetConnection());
                da.SelectCommand.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
            }
            da.Fill(dt);

            DataTable dtsubstitute = new DataTable();
            // The date is passed to DateValue as year-month-day text.
            da = new OleDbDataAdapter("Select id, tutorid, subjectid from Time_Table_Substitute where period=" + Period + " and tDate=DateValue('" + tDate.Year + "-" + tDate.Month + "-" + tDate.Day + "')", ConnectionClass.GetConnection());
            da.Fill(dtsubstitute);
            // id and Allotment start empty. They are set only for tutors who already substitute
            // this subject.
            dt.Columns.Add("id", typeof(int));
            dt.Columns.Add("Allotment", typeof(string));
            bool RowRemoved = true;
            // Removing a row inside foreach invalidates the enumeration. The loop therefore breaks
            // after each removal and starts again, until one full pass removes nothing.
            while (RowRemoved)
            {
                RowRemoved = false;
                foreach (DataRow dr in dt.Rows)
                {
                    DataRow[] dr1 = dtsubstitute.Select("tutorid=" + dr["tutor"] + "");
                    if (dr1.Length > 0)
                    {
                        // Only the tutor's first substitute row in that period is compared.
                        // Example: a substitute row for subject 4 keeps the tutor when Subject is
                        // 4 and removes the tutor when Subject is 7.
                        if (Convert.ToInt32(dr1[0]["subjectid"]) == Subject)
                        {
                            dr["Id"] = dr1[0]["id"];
                            dr["Allotment"] = "Yes";
                        }
                        else
                        {
                            dt.Rows.Remove(dr);
                            RowRemoved = true;
                            break;
                        }
                    }                    
                }
            }
            return dt;
        }
        /// <summary>
        /// Returns a value from 0 to MaxNo − 1, and 0 when MaxNo is 0, because Random.Next treats
        /// its upper bound as exclusive.
        /// </summary>
        private static int GetRandomNos(int MaxNo)
        {
            // A new Random is seeded from the current millisecond on every call, so the seed is
            // between 0 and 999.
            Random rn = new Random(DateTime.Now.Millisecond);
            int RanNos;
            do
            {
                RanNos = rn.Next(0, MaxNo);
            } while (RanNos < 0);
            return RanNos;
        }
        /// <summary>
        /// This section describes the functions related to work allotment details
        /// </summary>
        public static DataTable WorkAllotmentDetails(string ClsIds)
        {
            // Builds a report for "All" classes or a comma list of class ids. Each class gets a
            // header row, one row per subject with tutors, weekly periods and allotted count, a
            // total row with "Blank Periods", and an empty separator row.
            DataTable dtD = new DataTable();
            DataTable dtA = new DataTable();
            DataTable dtD_Sub = new DataTable();
            DataTable dtR = new DataTable();
            dtR.Columns.Add("ClassId", typeof(string));
            dtR.Columns.Add("Subject", typeof(string));
            dtR.Columns.Add("Tutors", typeof(string));
            dtR.Columns.Add("Periods", typeof(string));
            dtR.Columns.Add("Alloted", typeof(string));
            DataTable dtClass;
            // The class list decides the report order. A class with no class_subject rows is left
            // out.
            dtClass = Class_InfoClass.GetClassIds();
            DataRow drR, drCls;
            DataRow[] dr;
            OleDbDataAdapter da;
            string Tutors;
            int Periods = 0;
            int Alloted = 0;
            int subPeriods = 0;
            int subAlloted = 0;
            // dtD holds each tutor assignment with the tutor's name and the subject's nopweek.
            if (ClsIds == "All")
                da = new OleDbDataAdapter("Select t.cls_id, t.subject, t.tutor, tt.tutor_name, c.nopweek from ((tutor_class t INNER JOIN class_subject c ON (t.cls_id=c.cls_id and t.subject=c.subject)) INNER JOIN tutor tt ON t.tutor=tt.id) group by t.cls_id, t.subject, t.tutor, tt.tutor_name, c.nopweek", ConnectionClass.GetConnection());
            else
            {
                // The ids become @p parameters built by AddInParameters. These must be added to
                // the same command whose text uses them, so the command is created first and its
                // text is set afterwards.
                da = new OleDbDataAdapter(new OleDbCommand(string.Empty, ConnectionClass.GetConnection()));
                da.SelectCommand.CommandText = "Select t.cls_id, t.subject, t.tutor, tt.tutor_name, c.nopweek from ((tutor_class t INNER JOIN class_subject c ON (t.cls_id=c.cls_id and t.subject=c.subject)) INNER JOIN tutor tt ON t.tutor=tt.id) Where t.cls_id in (" + AddInParameters(da.SelectCommand, ClsIds, false) + ") group by  t.cls_id, t.subject, t.tutor, tt.tutor_name, c.nopweek";
            }
            da.Fill(dtD);
            if (ClsIds == "All")
                da = new OleDbDataAdapter("Select c.cls_id, c.subject as subjectid, s.subject, c.nopweek from class_subject c INNER JOIN Subject s ON c.subject=s.id group by c.cls_id, c.subject, s.subject, c.nopweek", ConnectionClass.GetConnection());
            else
            {
                da = new OleDbDataAdapter(new OleDbCommand(string.Empty, ConnectionClass.GetConnection()));
                da.SelectCommand.CommandText = "Select c.cls_id, c.subject as subjectid, s.subject, c.nopweek from class_subject c INNER JOIN Subject s ON c.subject=s.id Where c.cls_id in (" + AddInParameters(da.SelectCommand, ClsIds, false) + ") group by c.cls_id, c.subject, s.subject, c.nopweek";
            }
            da.Fill(dtA);
            // dtD_Sub counts stored Time_Table rows per class, subject and tutor. Rows with tutor
            // id 0 drop out through the join with tutor.
            if (ClsIds == "All")
                da = new OleDbDataAdapter("Select t.cls_id, t.subjectid, t.tutorid, tt.tutor_name, c.nopweek, count(*) as Alloted from ((Time_Table t INNER JOIN class_subject c ON (t.cls_id=c.cls_id and t.subjectid=c.subject)) INNER JOIN tutor tt ON t.tutorid=tt.id) group by  t.cls_id, t.subjectid, t.tutorid, tt.tutor_name, c.nopweek", ConnectionClass.GetConnection());
            else
            {
                da = new OleDbDataAdapter(new OleDbCommand(string.Empty, ConnectionClass.GetConnection()));
                da.SelectCommand.CommandText = "Select t.cls_id, t.subjectid, t.tutorid, tt.tutor_name, c.nopweek, count(*) as Alloted from ((Time_Table t INNER JOIN class_subject c ON (t.cls_id=c.cls_id and t.subjectid=c.subject)) INNER JOIN tutor tt ON t.tutorid=tt.id) Where t.cls_id in (" + AddInParameters(da.SelectCommand, ClsIds, false) + ") group by  t.cls_id, t.subjectid, t.tutorid, tt.tutor_name, c.nopweek";
            }
            da.Fill(dtD_Sub);
            // Every filter below quotes the class id and converts subject ids to integers.
            foreach (DataRow r in dtClass.Rows)
            {
                dr = dtA.Select("cls_id='" + r["cls_id"].ToString() + "'");
                if (dr.Length > 0)
                {
                    Periods = 0;
                    Alloted = 0;
                    drCls = dtR.NewRow();
                    drCls["ClassId"] = r["cls_id"].ToString();
                    dtR.Rows.Add(drCls);
                    foreach (DataRow r1 in dr)
                    {
                        drR = dtR.NewRow();
                        drR["Subject"] = r1["subject"].ToString();
                        Tutors = "";
                        subPeriods = 0;
                        subAlloted = 0;
                        DataRow[] dr2;
                        dr2 = dtD_Sub.Select("cls_id='" + r["cls_id"].ToString() + "' and subjectid=" + Convert.ToInt32(r1["subjectid"]) + "");
                        // Three sources are used in order: stored lessons with their tutors, then
                        // assigned tutors with 0 allotted, then nopweek alone when the subject has
                        // no tutor.
                        if (dr2.Length > 0)
                        {
                            foreach (DataRow r2 in dr2)
                            {
                                Tutors = Tutors + r2["tutor_name"].ToString() + ", ";
                                subPeriods = Convert.ToInt32(r2["nopweek"]);
                                // subAlloted keeps the count of the last tutor row read. For a
                                // subject with several tutors it shows one tutor's count, not the
                                // sum.
                                subAlloted = Convert.ToInt32(r2["Alloted"]);
                            }
                            // Removes the trailing ", " after the last tutor name.
                            if (Tutors.Length > 1)
                            {
                                Tutors = Tutors.Substring(0, Tutors.Length - 2);
                            }
                            drR["Tutors"] = Tutors;
                            drR["Periods"] = subPeriods;
                            drR["Alloted"] = subAlloted;
                            dtR.Rows.Add(drR);
                        }
                        else
                        {
                            dr2 = dtD.Select("cls_id='" + r["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(r1["subjectid"]) + "");
                            if (dr2.Length > 0)
                            {
                                foreach (DataRow r2 in dr2)
                                {
                                    Tutors = Tutors + r2["tutor_name"].ToString() + ", ";
                                    subPeriods = Convert.ToInt32(r2["nopweek"]);
                                    subAlloted = 0;
                                }
                                if (Tutors.Length > 1)
                                {
                                    Tutors = Tutors.Substring(0, Tutors.Length - 2);
                                }
                                drR["Tutors"] = Tutors;
                                drR["Periods"] = subPeriods;
                                drR["Alloted"] = 0;
                                dtR.Rows.Add(drR);
                            }
                            else
                            {
                                // A subject without tutors still adds its nopweek to the class
                                // total, with nothing allotted.
                                subPeriods = Convert.ToInt32(r1["nopweek"]);
                                drR["Periods"] = subPeriods;
                                drR["Alloted"] = 0;
                                dtR.Rows.Add(drR);
                                subAlloted = 0;
                            }
                        }

                        // The class totals add up each subject's periods and allotted count.
                        Periods = Periods + subPeriods;
                        Alloted = Alloted + subAlloted;
                    }
                    drR = dtR.NewRow();
                    drR["Periods"] = Periods.ToString();
                    drR["Alloted"] = Alloted.ToString();
                    // Example: subjects needing 5 and 4 periods with 5 and 2 allotted give totals
                    // 9 and 7, shown as "Blank Periods: 2".
                    drR["Tutors"] = "Blank Periods: " + (Periods - Alloted);
                    dtR.Rows.Add(drR);
                    drR = dtR.NewRow();
                    // The empty row separates one class block from the next.
                    dtR.Rows.Add(drR);
                }
            }
            return dtR;
        }
        public static DataTable WorkAllotmentEntryDetails(string TutorIds)
        {
            // Builds a report for "All" tutors or a comma list of tutor ids. Each tutor gets a
            // "Tutors:" header, one row per class-subject assignment with nopweek, and the classes
            // or subjects linked to it through constraints, followed by an empty separator row.
            DataTable dt;
            DataTable dtD = new DataTable();
            DataTable dtC = new DataTable();
            DataTable dtR = new DataTable();
            DataTable dtSubs = new DataTable();
            dtR.Columns.Add("ClassId", typeof(string));
            dtR.Columns.Add("Subject", typeof(string));
            dtR.Columns.Add("Periods", typeof(string));
            dtR.Columns.Add("CombinedClass", typeof(string));
            dtR.Columns.Add("CombinedTutor", typeof(string));
            dtSubs = SubjectClass.GetSubjects();
            DataRow drR;
            DataRow[] dr;
            // dtC holds every constraint with its period and subject names. The Combined column
            // groups constraints together.
            OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cDay, c.cls_id, p.period, c.subject as subjectid, s.subject, c.Tutor, c.Combined from ((ConstraintsTable c INNER JOIN periods p ON c.Period=p.id) INNER JOIN Subject s ON c.Subject=s.id)", ConnectionClass.GetConnection());
            da.Fill(dtC);
            // dt is the tutor list from TutorClass.GetTutors. One block is built for each tutor in
            // it that has assignments.
            dt = TutorClass.GetTutors();
            if (TutorIds == "All")
                da = new OleDbDataAdapter("Select t.cls_id, t.subject, t.tutor, c.nopweek, s.subject as subjectName from ((tutor_class t INNER JOIN class_subject c ON (t.cls_id=c.cls_id and t.subject=c.subject)) INNER JOIN subject s ON t.subject=s.id) group by t.cls_id, t.subject, t.tutor, c.nopweek, s.subject", ConnectionClass.GetConnection());
            else
            {
                da = new OleDbDataAdapter(new OleDbCommand(string.Empty, ConnectionClass.GetConnection()));
                da.SelectCommand.CommandText = "Select t.cls_id, t.subject, t.tutor, c.nopweek, s.subject as subjectName from ((tutor_class t INNER JOIN class_subject c ON (t.cls_id=c.cls_id and t.subject=c.subject)) INNER JOIN subject s ON t.subject=s.id) Where t.tutor in (" + AddInParameters(da.SelectCommand, TutorIds, true) + ") group by t.cls_id, t.subject, t.tutor, c.nopweek, s.subject";
            }
            da.Fill(dtD);
            // Tutors without assignments in dtD produce no rows.
            foreach (DataRow r in dt.Rows)
            {
                dr = dtD.Select("tutor=" + Convert.ToInt32(r["id"]) + "");
                if (dr.Length > 0)
                {
                    drR = dtR.NewRow();
                    drR["ClassId"] = "Tutors: " + r["tutor_name"].ToString();
                    dtR.Rows.Add(drR);
                    foreach (DataRow r1 in dr)
                    {
                        //Tutor, Class Subject Name
                        drR = dtR.NewRow();
                        drR["ClassId"] = r1["cls_id"].ToString();
                        drR["Subject"] = r1["subjectName"].ToString();
                        // The period count is the subject's weekly nopweek for that class.
                        drR["Periods"] = Convert.ToInt32(r1["nopweek"]);
                        string ClsIds = "";
                        string tutors = "";
                        //Find Combined Tutors
                        foreach (DataRow r2 in dtC.Select("cls_id like '%" + r1["cls_id"].ToString() + "%' and subjectid=" + Convert.ToInt32(r1["subject"]) + ""))
                        {
                            string[] str;
                            string ConstraintTutors;
                            ConstraintTutors = r2["Tutor"].ToString();
                            foreach (string s in ConstraintTutors.Split(','))
                            {
                                // A constraint counts only when this tutor's id is one of its
                                // listed tutors.
                                if (s==r["id"].ToString())
                                {
                                    // When Combined is not "0", the subject names of every
                                    // constraint in that group are listed under CombinedTutor.
                                    // Otherwise the constraint's other classes are listed under
                                    // CombinedClass.
                                    if (r2["Combined"].ToString() != "0")
                                    {
                                        foreach (DataRow r3 in dtC.Select("Combined='" + r2["Combined"].ToString() + "'"))
                                        {
                                            DataRow[] dr1;
                                            dr1 = dtSubs.Select("id=" + r3["subjectid"].ToString() + "");
                                            if (dr1.Length > 0)
                                                tutors = tutors + dr1[0]["Subject"].ToString() + ", ";
                                        }
                                    }
                                    else
                                    {
                                        //Find combined classes
                                        str = r2["cls_id"].ToString().Split(',');
                                        // The current class is left out, so only the other classes
                                        // sharing the constraint are listed.
                                        foreach (string s1 in str)
                                        {
                                            if (s1 != r1["cls_id"].ToString())
                                                ClsIds = ClsIds + s1 + ", ";
                                        }
                                    }
                                }
                            }
                        }
                        // TrimEnd removes the trailing ", " left by the loops.
                        drR["CombinedClass"] = ClsIds.TrimEnd(',', ' ');
                        drR["CombinedTutor"] = tutors.TrimEnd(',', ' ');
                        dtR.Rows.Add(drR);
                    }
                    // The empty row separates one tutor block from the next.
                    drR = dtR.NewRow();
                    dtR.Rows.Add(drR);
                }
            }
            return dtR;
        }
        private static string AddInParameters(OleDbCommand cmd, string Ids, bool Numeric)
        {
            List<string> names = new List<string>();
            foreach (string part in (Ids ?? string.Empty).Split(','))
            {
                string item = part.Trim();
                // Surrounding single quotes are removed and doubled quotes inside are turned back
                // into single quotes.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                string name = "@p" + names.Count;
                int n;
                // With Numeric set, an item that parses is bound as an int, and any other item
                // stays text.
                if (Numeric && int.TryParse(item, out n))
                    cmd.Parameters.AddWithValue(name, n);
                else
                    cmd.Parameters.AddWithValue(name, item);
                names.Add(name);
            }
            // Placeholder names are unique per call. Binding still follows the order of the
            // parameters.
            return string.Join(", ", names);
        }
        #region Substitute
        /// <summary>
        /// Adds a substitute lesson for tDate unless the tutor already has a substitute row in that
        /// period on that date. Returns the number of rows inserted, or 0 when such a row exists.
        /// </summary>
        public static int Insert_Substitute(string ClsId, string Day, int Period, int Tutor, int Subject, DateTime tDate)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                OleDbCommand cmd;
                object x;
                // ExecuteScalar returns null when the select finds no row. Only that case leads to
                // the insert.
                x = new OleDbCommand("Select id from Time_Table_Substitute Where period=" + Period + " and tutorid=" + Tutor + " and tDate=DateValue('" + tDate.Year + "-" + tDate.Month + "-" + tDate.Day + "')", Con).ExecuteScalar();
                // The date is stored as a parameter value here, while the check above compares it
                // through DateValue text.
                if (x == null)
                {
                    cmd = new OleDbCommand("Insert into Time_Table_Substitute(cday, cls_id, period, tutorid, subjectid, RecordType, tDate) values(@day, @cls_id, @period, @tutorid, @subjectid, @RecordType, @tDate)", Con);
                    cmd.Parameters.AddWithValue("@day", Day);
                    cmd.Parameters.AddWithValue("@cls_id", ClsId);
                    cmd.Parameters.AddWithValue("@period", Period);
                    cmd.Parameters.AddWithValue("@tutorid", Tutor);
                    cmd.Parameters.AddWithValue("@subjectid", Subject);
                    cmd.Parameters.AddWithValue("@RecordType", "Substitute");
                    cmd.Parameters.AddWithValue("@tDate", tDate);
                    return cmd.ExecuteNonQuery();
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// Removes one substitute row by id and returns the number of rows deleted.
        /// </summary>
        public static int Delete_Substitute(int Id)
        {
            using (OleDbConnection Con = ConnectionClass.GetConnection())
            {
                Con.Open();
                OleDbCommand cmd = new OleDbCommand("Delete from Time_Table_Substitute where id=" + Id + "", Con);
                return cmd.ExecuteNonQuery();
            }
        }
        #endregion
    }

}
