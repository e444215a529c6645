/*
 * Builds a school timetable from an OleDb database while showing each placement on a small
 * progress panel, and offers static helpers that read, add, move and delete Time_Table rows.
 * GenerateTimeTable loads the configuration tables, checks them with the user through message
 * boxes, then fills an in-memory DataTable in several passes. Each placed row is echoed through
 * SetProgressValue, and Insert then replaces the stored rows with the new ones in one transaction.
 * GenerateTimeTable fills myPeriods, mySubjects, myTutors and the static myClassPeriods, and
 * SetProgressValue and CheckSameSubject read them, so those two work only after that load.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using TimeTable.Database;

namespace TimeTable
{
    /// <summary>
    /// The control is both the on-screen progress panel and the home of the generator and the
    /// Time_Table data helpers. The public static members can be called without creating the
    /// control. CheckSameSubject, being static too, reads the static myClassPeriods rather than
    /// instance state.
    /// </summary>
    public class ProgressControl : UserControl
    {
        /// <summary>
        /// Shows the counter during StartProgress and the "TimeTable Loading..." message just
        /// before the generated rows are saved.
        /// </summary>
        Label ProgressLabel;
        /// <summary>
        /// SetProgressValue uses this bar as a repeating four-step activity indicator, and
        /// StartProgress uses it as a 1 to 500 counter. Each of them sets Maximum to the value it
        /// needs.
        /// </summary>
        ProgressBar TTProgressBar;
        /// <summary>
        /// Frame around the four detail labels that describe the slot most recently placed.
        /// </summary>
        GroupBox groupBox1;
        
        /// <summary>
        /// Receives the expanded day name and the period name of the latest placement, for example
        /// "Monday, First".
        /// </summary>
        Label DayPeriodLabel;
        /// <summary>
        /// The four detail labels are overwritten on every SetProgressValue call, so they always
        /// show the latest placement and keep no history.
        /// </summary>
        Label SubjectLabel;
        Label TutorLabel;
        Label ClassLabel;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only assigned null in this class, so this branch runs only if
            // something else fills the container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call must run in every case so the child controls built in
            // InitializeComponent are released.
            base.Dispose(disposing);
        }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.TTProgressBar = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.DayPeriodLabel = new System.Windows.Forms.Label();
            this.SubjectLabel = new System.Windows.Forms.Label();
            this.TutorLabel = new System.Windows.Forms.Label();
            this.ClassLabel = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Location = new System.Drawing.Point(1, 5);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(0, 15);
            this.ProgressLabel.TabIndex = 0;
            // 
            // TTProgressBar
            // 
            this.TTProgressBar.Location = new System.Drawing.Point(3, 23);
            this.TTProgressBar.Name = "TTProgressBar";
            this.TTProgressBar.Size = new System.Drawing.Size(254, 28);
            this.TTProgressBar.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TutorLabel);
            this.groupBox1.Controls.Add(this.ClassLabel);
            this.groupBox1.Controls.Add(this.SubjectLabel);
            this.groupBox1.Controls.Add(this.DayPeriodLabel);
            this.groupBox1.Location = new System.Drawing.Point(5, 54);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(252, 99);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // DayPeriodLabel
            // 
            this.DayPeriodLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DayPeriodLabel.Location = new System.Drawing.Point(7, 12);
            this.DayPeriodLabel.Name = "DayPeriodLabel";
            this.DayPeriodLabel.Size = new System.Drawing.Size(238, 17);
            this.DayPeriodLabel.TabIndex = 0;
            this.DayPeriodLabel.Text = "Day:";
            this.DayPeriodLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SubjectLabel
            // 
            this.SubjectLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SubjectLabel.Location = new System.Drawing.Point(7, 29);
            this.SubjectLabel.Name = "SubjectLabel";
            this.SubjectLabel.Size = new System.Drawing.Size(238, 20);
            this.SubjectLabel.TabIndex = 2;
            this.SubjectLabel.Text = "Subject:";
            this.SubjectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TutorLabel
            // 
            this.TutorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TutorLabel.Location = new System.Drawing.Point(7, 72);
            this.TutorLabel.Name = "TutorLabel";
            this.TutorLabel.Size = new System.Drawing.Size(238, 20);
            this.TutorLabel.TabIndex = 4;
            this.TutorLabel.Text = "Tutor:";
            this.TutorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ClassLabel
            // 
            this.ClassLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ClassLabel.Location = new System.Drawing.Point(7, 51);
            this.ClassLabel.Name = "ClassLabel";
            this.ClassLabel.Size = new System.Drawing.Size(238, 20);
            this.ClassLabel.TabIndex = 3;
            this.ClassLabel.Text = "Class:";
            this.ClassLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TTProgressBar);
            this.Controls.Add(this.ProgressLabel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ProgressControl";
            this.Size = new System.Drawing.Size(262, 159);
            this.Load += new System.EventHandler(this.ProgressControl_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Container for designer components, released in Dispose. Nothing in this class adds to
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Lookup tables for turning period, subject and tutor ids into display names.
        /// GenerateTimeTable replaces them with fresh tables at the start of every run, so
        /// SetProgressValue shows names from the latest load.
        /// </summary>
        DataTable myPeriods = new DataTable();
        DataTable mySubjects = new DataTable();
        DataTable myTutors = new DataTable();
        /// <summary>
        /// Static so the static CheckSameSubject can read it. The field is shared by every
        /// instance, so the most recent GenerateTimeTable on any instance decides which class
        /// periods the check sees. It holds class_periods rows of unlocked classes only.
        /// </summary>
        static DataTable myClassPeriods;

        /// <summary>
        /// Building the child controls here means the labels and the bar exist before Load or any
        /// generation method touches them.
        /// </summary>
        public ProgressControl()
        {
            //
            // This call is required by the Windows.Forms Designer.
            //
            InitializeComponent();
        }
        private void ProgressControl_Load(object sender, EventArgs e)
        {
            // Sets the four-step range that SetProgressValue expects. Its wrap test compares the
            // value against 4 directly and does not read Maximum.
            TTProgressBar.Maximum = 4;
        }
        /// <summary>
        /// Shows one placed timetable row on the panel and moves the bar one step. The ids are
        /// looked up in the tables GenerateTimeTable loaded. Day is expected as a two-letter code
        /// from the Workingday setting.
        /// </summary>
        void SetProgressValue(int Period,string Day,int Subject,int Tutor,string ClassId)
        {
            // Going back to 0 before the increment makes the bar cycle 1, 2, 3, 4, 1, 2 and so on.
            // Without it the fifth increment would push Value past a Maximum of 4, and the
            // ProgressBar would throw.
            if (TTProgressBar.Value == 4)
                TTProgressBar.Value = 0;

            // Select returns the rows whose id matches, and [0] takes the first. If a row refers
            // to a period, subject or tutor id that is missing from its table, the array is empty
            // and these lookups throw IndexOutOfRangeException, which stops the whole generation
            // run.
            string PeriodName = myPeriods.Select("id=" + Period + "")[0]["period"].ToString();
            string SubjectName = mySubjects.Select("id=" + Subject + "")[0]["subject"].ToString();
            string TutorName = myTutors.Select("id=" + Tutor + "")[0]["tutor_name"].ToString();
            // A day code that matches none of the seven two-letter codes is shown exactly as it
            // was given.
            string DayName = Day;
            if (Day == "Mo")
                DayName = "Monday";
            else if (Day == "Tu")
                DayName = "Tuesday";
            else if (Day == "We")
                DayName = "Wednesday";
            else if (Day == "Th")
                DayName = "Thrusday";
            else if (Day == "Fr")
                DayName = "Friday";
            else if (Day == "Sa")
                DayName = "Saturday";
            else if (Day == "Su")
                DayName = "Sunday";
            // The period name comes from the "period" column of the periods table, not from the
            // numeric id held in the row.
            DayPeriodLabel.Text = DayName + ", " + PeriodName;
            SubjectLabel.Text = SubjectName;
            ClassLabel.Text = ClassId;
            TutorLabel.Text = TutorName;
            // The increment comes after the labels change, so the bar and the text move together
            // in a single repaint.
            TTProgressBar.Value += 1;
            // The whole generation runs on the UI thread. Pumping the message queue here lets the
            // new label text and bar position actually paint between placements.
            Application.DoEvents();
        }
        /// <summary>
        /// Runs the bar from 1 to 500 in one synchronous loop. Setting Maximum first keeps Value =
        /// 500 within range. The loop has no pause or message pumping, so its length does not
        /// depend on any real work.
        /// </summary>
        public void StartProgress()
        {
            TTProgressBar.Maximum = 500;
            for(int i=1;i<=500;i++)
            {
                ProgressLabel.Text = "Progress: " + i.ToString();
                TTProgressBar.Value = i;
            }
        }
        /// <summary>
        /// Builds the timetable for all unlocked classes in a local DataTable and writes it to
        /// Time_Table only at the end, through Insert. The passes run in a fixed order: fixed
        /// constraints, class teachers, simultaneous sharing, per-tutor normal placement,
        /// day-by-day filling, then finalise. Each later pass treats rows added by earlier passes
        /// as occupied, so reordering the passes changes the result. Returns false if a check or
        /// question stops the run or Insert cannot store a row, and true otherwise.
        /// </summary>
        public bool GenerateTimeTable()
        {
            // The working tables are all local, except the three lookup tables and myClassPeriods.
            // Those are reassigned here so the progress display and CheckSameSubject see this
            // run's data.
            DataTable Constraints = new DataTable();
            DataTable Classes = new DataTable();
            myPeriods = new DataTable();
            mySubjects = new DataTable();
            myTutors = new DataTable();
            DataTable SchoolInfo = new DataTable();            
            myClassPeriods = new DataTable();
            DataTable ClassSubject = new DataTable();
            DataTable TutorClass = new DataTable();
            DataTable TimeTable = new DataTable();

            // Only rows of locked classes are loaded. The passes then treat those slots and tutors
            // as already taken, while unlocked classes are rebuilt from nothing. After Fill these
            // rows are in the Unchanged state, so Insert does not write them again, and its delete
            // does not touch them.
            string SQL = "Select cday, Cls_Id, Period, tutorid as Tutor, subjectid as Subject, RecordType from Time_Table Where Cls_Id in (Select Cls_Id from classids Where locked='Y')";
            OleDbDataAdapter da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(TimeTable);
            // Renaming cday to Day lets every later filter and every new row use "Day". Insert
            // maps Day back to the cday column when it stores the rows.
            TimeTable.Columns["cday"].ColumnName = "Day";

            SQL = "Select * from School_Info";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            // Only Rows[0] of School_Info is read below, for Workingday, halfday, halfday_periods
            // and classteacher_period. An empty School_Info table makes those reads throw.
            da.Fill(SchoolInfo);

            // These unlocked classes are the ones the passes fill. The emptiness check below
            // treats an empty result as "No classes configured", even when locked classes exist.
            SQL = "Select * from classids Where locked='N'";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(Classes);            

            SQL = "Select * from periods";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(myPeriods);

            SQL = "Select * from Subject";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(mySubjects);

            SQL = "Select * from Tutor";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(myTutors);

            SQL = "Select * from ConstraintsTable";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(Constraints);
                        
            // class_periods, class_subject and tutor_class are narrowed to unlocked classes with
            // the same subquery, so every per-class lookup in the passes sees only classes that
            // are being regenerated.
            SQL = "Select * from class_periods Where cls_id IN(Select cls_id From classids Where locked='N')";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(myClassPeriods);
            
            SQL = "Select * from class_subject Where cls_id IN(Select cls_id From classids Where locked='N')";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(ClassSubject);
            
            SQL = "Select * from tutor_class Where cls_id IN(Select cls_id From classids Where locked='N')";
            da = new OleDbDataAdapter(SQL, ConnectionClass.GetConnection());
            da.Fill(TutorClass);
            // The new Completed column starts null in every row. The normal placement pass sets it
            // to "Y" when it takes a tutor_class row, and selects with "Completed is null" so each
            // row is handled once.
            TutorClass.Columns.Add("Completed", typeof(string));
            
            DataRow dr;
            bool blnIncomplete = false;
            // A failed check sets blnIncomplete instead of returning, so the later questions are
            // still asked. Only the first missing table is reported. With blnIncomplete set, no
            // placement runs and the method returns false.
            if (myPeriods.Rows.Count == 0)
            {
                MessageBox.Show("No periods configured", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                blnIncomplete = true;
            }
            else if (Classes.Rows.Count == 0)
            {
                MessageBox.Show("No classes configured", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                blnIncomplete = true;
            }
            else if (myTutors.Rows.Count == 0)
            {
                MessageBox.Show("No tutors configured", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                blnIncomplete = true;
            }
            else if (mySubjects.Rows.Count == 0)
            {
                MessageBox.Show("No subjects configured", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                blnIncomplete = true;
            }

            bool blnAbort = false;
            DataRow[] myrow;
            string ClassSubjectName = string.Empty;            
            foreach (DataRow dr1 in ClassSubject.Rows)
            {
                // A class-subject pair is reported when no tutor_class row links any tutor to it.
                // Such a pair can still be placed later by the constraint pass, but none of the
                // tutor-based passes can place it.
                myrow = TutorClass.Select("cls_id='" + dr1["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(dr1["subject"]) + "");
                if (myrow.Length == 0)
                {
                    // Each missing pair adds one line such as "6A - Maths" followed by CR LF. The
                    // subject name lookup throws if class_subject names a subject id that is
                    // missing from Subject.
                    ClassSubjectName = ClassSubjectName + dr1["cls_id"].ToString() + " - " + mySubjects.Select("id=" + Convert.ToInt32(dr1["subject"]) + "")[0]["subject"].ToString() + "\r\n";
                }
            }
            // Answering No stops generation through blnIncomplete. Answering Yes keeps whatever the
            // earlier checks decided.
            if(ClassSubjectName != string.Empty)
            {
                if (MessageBox.Show("The following Subjects are not configured. Do you want to Continue?\r\n" + ClassSubjectName, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    if (!blnIncomplete)
                        blnIncomplete = false;
                }
                else
                    blnIncomplete = true;
            }

            blnAbort = false;
            // Workingday is a comma list of two-letter codes, for example "Mo,Tu,We,Th,Fr,Sa",
            // which gives six days. The codes are used as the Day value of every new row and are
            // not trimmed, so a space after a comma would become part of the code.
            string[] workingday = SchoolInfo.Rows[0]["Workingday"].ToString().Split(',');
            // An empty halfday_periods gives no entries, not one empty entry.
            string[] HalfDayPeriods = SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Counts the half-day periods that no unlocked class has in class_periods. Subtracting
            // it in the workload formula below leaves only the half-day periods that some class
            // actually uses.
            int WeekHalfPeriods = 0;
            foreach(string strPeriod in HalfDayPeriods)
            {
                if (myClassPeriods.Select("Period=" + strPeriod + "").Length == 0)
                    WeekHalfPeriods++;
            }
            foreach (DataRow dr1 in Classes.Rows)
            {
                object FullPeriods = myClassPeriods.Compute("count(Period)", "cls_id='" + dr1["cls_id"].ToString() + "'");    //Get number of periods for that particular Class.
                object ClassWorkLoad = ClassSubject.Compute("sum(nopweek)", "cls_id='" + dr1["cls_id"].ToString() + "'");  //Get sum of workloads assigned for that class ID.
                
                // Compute returns DBNull when a class has no class_periods rows or no
                // class_subject rows. Such a class skips the workload comparison. The single &
                // evaluates both tests, which is harmless here.
                if (!(FullPeriods is DBNull) & !(ClassWorkLoad is DBNull))
                {
                    // Example: 6 periods, 6 working days, and half-day periods "1,2,3", all used,
                    // so WeekHalfPeriods is 0. That gives 6*6 - (6-3) = 33, which is every period
                    // on five days plus the three on the half day. With no half-day periods the
                    // whole FullPeriods is subtracted, so 6 periods and 5 days give 24.
                    int NoOfPeriods = Convert.ToInt32(FullPeriods) * workingday.Length - (Convert.ToInt32(FullPeriods) - (HalfDayPeriods.Length - WeekHalfPeriods));

                    
                    // Equal totals pass without a prompt. On a mismatch, answering No sets
                    // blnAbort and breaks out of the loop, so the classes after it are not checked
                    // and generation returns false just below.
                    if (NoOfPeriods != Convert.ToInt32(ClassWorkLoad))
                    {
                        if (NoOfPeriods < Convert.ToInt32(ClassWorkLoad))
                        {
                            if (MessageBox.Show(dr1["cls_id"].ToString() + " work load given more than periods. Do you want to Continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                blnAbort = true;
                                break;
                            }
                        }
                        else if (NoOfPeriods > Convert.ToInt32(ClassWorkLoad))
                        {
                            if (MessageBox.Show(dr1["cls_id"].ToString() + " work load given less than periods. Do you want to Continue?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                            {
                                blnAbort = true;
                                break;
                            }
                        }
                    }
                }
            }
            // This return comes before the placement block, so an answer of No to a workload
            // question ends the run even when blnIncomplete is false.
            if (blnAbort)
                return false;

            blnAbort = false;
            // Counts the rows whose Period_Type is 'Period', leaving out breaks such as Lunch.
            // Example: 7 teaching periods, 6 days and 4 half-day periods give (6-1)*7 + 4 = 39.
            // With no half day, the same 7 periods give 42.
            int AllowedPeriod = myPeriods.Select("Period_Type='Period'").Length;
            if (HalfDayPeriods.Length == 0)
                AllowedPeriod = AllowedPeriod * workingday.Length;
            else
                AllowedPeriod = ((workingday.Length - 1) * AllowedPeriod) + HalfDayPeriods.Length;
            if (blnAbort == true)
                return false;
            // Placement runs only when no check or answer has set blnIncomplete.
            if (blnIncomplete == false)
            {       //Enter fixed ones
                // Each ConstraintsTable row holds comma lists of days, class ids and tutor ids,
                // plus one period and one subject. It is placed on every listed day where the
                // checks below allow it. Earlier constraint rows take precedence over later ones
                // for the same slot.
                foreach (DataRow dr1 in Constraints.Rows)
                {
                    // A constraint without days or classes is skipped silently. Its Tutor, Period
                    // and Subject columns are read without any null check.
                    if (dr1["cDay"] is DBNull | dr1["cls_id"] is DBNull)
                    {

                    }
                    else
                    {
                        string[] strDays = dr1["cDay"].ToString().Split(',');    //Splitting up Days Selected
                        string[] ClsIds = dr1["cls_id"].ToString().Split(',');     //Splitting up Class Ids Selected

                        foreach (string strDay in strDays)
                        {
                            bool blnPeriodFound = true;

                            // The half day is matched by the first two letters of the halfday
                            // setting, so "Saturday" matches "Sa". On that day the constraint's
                            // period must appear in halfday_periods, and other days accept any
                            // period. A halfday value shorter than two characters makes Substring
                            // throw.
                            if (strDay == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                            {
                                blnPeriodFound = false;
                                string[] HalfDays = SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(',');
                                foreach(string strHalf in HalfDays)
                                {
                                    if (strHalf == dr1["Period"].ToString())
                                        blnPeriodFound = true;
                                }
                            }

                            if (blnPeriodFound)
                            {
                                // A single busy tutor sets the flag to false for the whole row on
                                // that day. None of the listed classes then get the lesson, even
                                // classes whose own slot is free.
                                bool blnTutorsFree = true;              //Checks whether Tutor is already used for another class at same time
                                foreach (string strClass in ClsIds)
                                {
                                    foreach (string Tutor in dr1["Tutor"].ToString().Split(','))
                                    {
                                        if (TimeTable.Select("Day='" + strDay + "' and Period=" + Convert.ToInt32(dr1["Period"]) + " and Tutor=" + Tutor + "").Length > 0)
                                            blnTutorsFree = false;
                                    }
                                }
                                // Starting from blnTutorsFree means a true value here passes both
                                // checks. When a tutor is busy, the class check is skipped and the
                                // flag is already false.
                                bool blnClassesFree = blnTutorsFree;              //Checks whether the selected classes already have that period filled
                                if (blnTutorsFree)
                                {
                                    foreach (string strClass in ClsIds)
                                    {
                                        if (TimeTable.Select("Day='" + strDay + "' and Period=" + Convert.ToInt32(dr1["Period"]) + " and Cls_Id='" + strClass + "'").Length > 0)
                                            blnClassesFree = false;
                                    }
                                }
                                if (blnClassesFree)
                                {
                                    // Adds one row for every class and tutor pair. For example,
                                    // two classes and two tutors at period 3 give four rows in
                                    // that single slot, all marked RecordType "Constraints".
                                    foreach (string strClass in ClsIds)
                                    {
                                        foreach (string Tutor in dr1["Tutor"].ToString().Split(','))
                                        {
                                            dr = TimeTable.NewRow();
                                            dr["Day"] = strDay;
                                            dr["Cls_Id"] = strClass;
                                            dr["Period"] = dr1["Period"];
                                            dr["Subject"] = dr1["Subject"];
                                            dr["RecordType"] = "Constraints";
                                            dr["Tutor"] = Tutor;
                                            TimeTable.Rows.Add(dr);
                                            // SetProgressValue looks up the period, subject and
                                            // tutor ids in the loaded tables. A constraint that
                                            // names an unknown id therefore throws at this point.
                                            SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //For Class Teachers
                string[] ClassDaysTeacher = SchoolInfo.Rows[0]["Workingday"].ToString().Split(',');
                // Each tutor whose classteacher_for names a class gets that class at the school's
                // class-teacher period on every working day where both the slot and the tutor are
                // free. The half day gets no halfday_periods check here.
                foreach (DataRow dr1 in myTutors.Select("classteacher_for<>''"))
                {
                    // classteacher_period is inserted into the filter text as it is, so it must be
                    // a bare period id that the filter can compare with Period.
                    string ClassPeriod = SchoolInfo.Rows[0]["classteacher_period"].ToString();
                    foreach (string strDay in ClassDaysTeacher)
                    {
                        DataRow[] ClsRow = TimeTable.Select("Day='" + strDay + "' and Period=" + ClassPeriod + " and Cls_Id='" + dr1["classteacher_for"] + "'");
                        if (ClsRow.Length == 0)
                        {
                            DataRow[] tutorrow = TimeTable.Select("Day='" + strDay + "' and Period=" + ClassPeriod + " and Tutor=" + dr1["id"] + "");
                            if (tutorrow.Length == 0)
                            {
                                dr = TimeTable.NewRow();
                                dr["Day"] = strDay;
                                dr["Cls_Id"] = dr1["classteacher_for"].ToString();
                                dr["Period"] = ClassPeriod;
                                dr["Tutor"] = dr1["id"];
                                dr["RecordType"] = "ClassTeacher";
                                // The subject comes from the first tutor_class row that links this
                                // tutor to the class. Without such a row, the new DataRow is built
                                // but never added, and that day stays empty for this pass.
                                DataRow[] TutorClassRow = TutorClass.Select("tutor=" + dr1["id"] + " and cls_id='" + dr1["classteacher_for"].ToString() + "'");
                                if (TutorClassRow.Length > 0)
                                {
                                    // Requires a class_subject row for that class and subject, or
                                    // the [0] throws. The count below has no Day filter, so it
                                    // counts the whole week. With nopweek 4, the tutor's class
                                    // period is placed on the first four free days only.
                                    int ClassWorkLoad = Convert.ToInt32(ClassSubject.Select("cls_id='" + dr1["classteacher_for"] + "' and subject=" + TutorClassRow[0]["subject"] + "")[0]["nopweek"]);
                                    if (ClassWorkLoad > TimeTable.Select("cls_id='" + dr1["classteacher_for"] + "' and subject=" + TutorClassRow[0]["subject"] + "").Length)
                                    {
                                        dr["Subject"] = TutorClassRow[0]["subject"];
                                        TimeTable.Rows.Add(dr);
                                        SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                //End for class Teachers

                //Start Same Time Sharing Subject
                int MaxP = 0, Priority = 0;
                // A class subject taught by more than one tutor is placed with all its tutors in
                // the same slot. This runs before normal placement so the shared slots are found
                // while tutors are still mostly free.
                foreach (DataRow dr1 in ClassSubject.Rows)
                {
                    DataRow[] SharingRows = TutorClass.Select("cls_id='" + dr1["cls_id"].ToString() + "' and subject=" + dr1["subject"] + "");
                    if (SharingRows.Length > 1)
                    {
                        MaxP = Convert.ToInt32(dr1["nopweek"]);
                        Priority = Convert.ToInt32(dr1["priority"]);
                        // Only the first Lunch row's id is used to split the day. Class period ids
                        // lower than it count as the first half, and higher ones count as the
                        // second half.
                        DataRow[] CheckLunch = myPeriods.Select("Period_Type='Lunch'");
                        DataRow[] CheckPeriod = new DataRow[0];
                        // Priority 1 uses the periods before lunch, and falls back to all class
                        // periods when there are none. Priority 2 uses the periods after lunch,
                        // and when a lunch period exists it has no fallback, so an empty second
                        // half means no sharing placement. Any other priority uses every class
                        // period.
                        if (Priority == 1)          //First Half
                        {
                            if (CheckLunch.Length > 0)
                            {
                                CheckPeriod = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "' and period < " + CheckLunch[0]["id"] + "");
                            }
                            if (CheckPeriod.Length == 0)
                            {
                                CheckPeriod = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "'");
                            }
                        }
                        else if (Priority == 2)   //Second Half
                        {
                            if (CheckLunch.Length > 0)
                            {
                                CheckPeriod = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "' and period > " + CheckLunch[0]["id"] + "");
                            }
                            else
                                CheckPeriod = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "'");
                        }
                        else
                        {
                            CheckPeriod = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "'");
                        }
                        // Periods are the outer loop and days the inner one, so a subject first
                        // takes the same period across successive days before moving on to the
                        // next period.
                        foreach (DataRow dr2 in CheckPeriod)
                        {
                            foreach (string strDay in ClassDaysTeacher)
                            {
                                bool blnPeriodFound = true;
                                // Same half-day rule as the constraint pass: on the half day only
                                // periods listed in halfday_periods are used.
                                if (strDay == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                                {
                                    blnPeriodFound = false;
                                    string[] HalfDays = SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(',');
                                    foreach (string strHalf in HalfDays)
                                    {
                                        if (strHalf == dr2["period"].ToString())
                                            blnPeriodFound = true;
                                    }
                                }
                                if (blnPeriodFound)
                                {
                                    // This repeats the SharingRows query, so here it equals
                                    // SharingRows.Length, which is at least 2. The zero guard only
                                    // protects the division below.
                                    int intNosTutor = TutorClass.Select("cls_id='" + dr1["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(dr1["subject"]) + "").Length;
                                    if (intNosTutor == 0)
                                        intNosTutor = 1;

                                    // Each shared slot adds one row per tutor, so dividing the
                                    // rows by the number of tutors counts slots. Example: 3 tutors
                                    // and 6 rows give 2 slots, so placing continues while 2 is
                                    // below nopweek. Integer division floors any remainder.
                                    if (TimeTable.Select("Cls_Id='" + dr1["cls_id"] + "' and Subject=" + dr1["subject"] + "").Length / intNosTutor < MaxP)
                                    {
                                        if (TimeTable.Select("Day='" + strDay + "' and cls_id='" + dr1["cls_id"].ToString() + "' and Period=" + dr2["period"].ToString() + "").Length == 0)
                                        {
                                            bool blnFound = false;

                                            foreach (DataRow rwsharing in SharingRows)
                                            {
                                                // The group is placed only if every sharing tutor is
                                                // free at that day and period. One busy tutor makes
                                                // the whole slot be skipped.
                                                if (TimeTable.Select("Day='" + strDay + "' and tutor=" + rwsharing["tutor"] + " and Period=" + dr2["period"].ToString() + "").Length > 0)
                                                    blnFound = true;
                                            }
                                            if (!blnFound)
                                            {
                                                blnFound = false;
                                                // Refuses the slot when the same subject already
                                                // sits in the class's previous or next period that
                                                // day, so shared lessons are not placed back to
                                                // back.
                                                bool blnSubjectFound = CheckSameSubject(TimeTable, dr2["period"].ToString(), strDay, dr1["cls_id"].ToString(), dr1["subject"].ToString());
                                                if (!blnSubjectFound)
                                                {
                                                    // Writes one row per tutor at the same day, class
                                                    // and period, all marked "Sharing". Modify_Sharing
                                                    // and Delete_Sharing later work on such groups by
                                                    // slot.
                                                    foreach (DataRow rwsharing in SharingRows)
                                                    {
                                                        dr = TimeTable.NewRow();
                                                        dr["Day"] = strDay;
                                                        dr["Cls_Id"] = dr1["cls_id"].ToString();
                                                        dr["Period"] = dr2["period"];
                                                        dr["Subject"] = dr1["subject"];
                                                        dr["RecordType"] = "Sharing";
                                                        dr["Tutor"] = rwsharing["tutor"];
                                                        TimeTable.Rows.Add(dr);
                                                        SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());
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
                foreach (DataRow dr1 in TutorClass.Rows)
                {
                    foreach (DataRow dr2 in myTutors.Rows)
                    {
                        // Rows already marked Completed drop out of this selection, so each round
                        // picks from the rows this tutor still has to place.
                        DataRow[] tutorrow = TutorClass.Select("tutor=" + dr2["id"] + " and Completed is null");
                        int intRandomNo = 0;
                        // The random index makes the order in which a tutor's classes are served
                        // differ between runs. This changes which class gets the tutor's earlier
                        // free slots.
                        if (tutorrow.Length > 0)
                            intRandomNo = GetRandomNos(tutorrow.Length - 1);
                        // The break at the end of the body means it runs at most once. dr3 itself
                        // is not read; the row comes from the random index.
                        foreach (DataRow dr3 in tutorrow)
                        {
                            DataRow rwTutor = tutorrow[intRandomNo];
                            // The row is marked before placing is tried, so a class-subject that
                            // cannot be placed in this round is not tried again in later rounds.
                            rwTutor["Completed"] = "Y";
                            // A tutor_class row whose subject is not in that class's class_subject
                            // list is marked completed and placed nowhere.
                            DataRow[] myEntry = ClassSubject.Select("cls_id='" + rwTutor["cls_id"].ToString() + "' and subject=" + rwTutor["subject"] + "");     //Check whether that subject is there in classes
                            if (myEntry.Length > 0)
                            {
                                MaxP = Convert.ToInt32(myEntry[0]["nopweek"]);
                                Priority = Convert.ToInt32(myEntry[0]["priority"]);
                                DataRow[] CheckLunch = myPeriods.Select("Period_Type='Lunch'");
                                DataRow[] CheckPeriod = new DataRow[0];
                                if (Priority == 1)          //First Half
                                {
                                    if (CheckLunch.Length > 0)
                                    {
                                        CheckPeriod = myClassPeriods.Select("cls_id='" + rwTutor["cls_id"] + "' and period < " + CheckLunch[0]["id"] + "");
                                    }
                                    if (CheckPeriod.Length == 0)
                                    {
                                        CheckPeriod = myClassPeriods.Select("cls_id='" + rwTutor["cls_id"] + "'");
                                    }
                                }
                                else if (Priority == 2)   //Second Half
                                {
                                    if (CheckLunch.Length > 0)
                                    {
                                        CheckPeriod = myClassPeriods.Select("cls_id='" + rwTutor["cls_id"] + "' and period > " + CheckLunch[0]["id"] + "");
                                    }
                                    else
                                        CheckPeriod = myClassPeriods.Select("cls_id='" + rwTutor["cls_id"] + "'");
                                }
                                else
                                {
                                    CheckPeriod = myClassPeriods.Select("cls_id='" + rwTutor["cls_id"] + "'");
                                }
                                // Tries every allowed period across every working day and places
                                // wherever all the checks pass. A single row can therefore receive
                                // several lessons, up to nopweek.
                                foreach (DataRow dr4 in CheckPeriod)
                                {
                                    foreach (string strDay in ClassDaysTeacher)
                                    {
                                        bool blnPeriodFound = true;
                                        if (strDay == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                                        {
                                            blnPeriodFound = false;
                                            string[] HalfDays = SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(',');
                                            foreach (string strHalf in HalfDays)
                                            {
                                                if (strHalf == dr4["period"].ToString())
                                                    blnPeriodFound = true;
                                            }
                                        }
                                        if (blnPeriodFound)
                                        {
                                            // The checks in turn: the class slot is free, and the
                                            // class does not already have this subject that day,
                                            // which allows one normal lesson per subject per day.
                                            // After that: the tutor is free, the weekly count is
                                            // below nopweek, the tutor's own weekly cap holds, and
                                            // the consecutive-period limit holds.
                                            DataRow[] checkday = TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Cls_Id='" + rwTutor["cls_id"] + "'");
                                            if (checkday.Length == 0)
                                            {
                                                DataRow[] Checksubject = TimeTable.Select("Day='" + strDay + "' and Cls_Id='" + rwTutor["cls_id"] + "' and Subject=" + rwTutor["subject"] + "");
                                                if (Checksubject.Length == 0)
                                                {
                                                    DataRow[] Checkperiodtutsubject = TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Tutor=" + dr2["id"] + "");
                                                    if (Checkperiodtutsubject.Length == 0)
                                                    {
                                                        if (TimeTable.Select("Cls_Id='" + rwTutor["cls_id"] + "' and Subject=" + rwTutor["subject"] + "").Length < MaxP)
                                                        {
                                                            bool blnCheckWorkLoad = false;
                                                            // A periodsperweek of 0 means no weekly cap.
                                                            // Otherwise the count includes every row for this
                                                            // tutor in the table, including constraint, sharing
                                                            // and locked-class rows.
                                                            if (Convert.ToInt32(dr2["periodsperweek"]) == 0)
                                                                blnCheckWorkLoad = true;
                                                            else
                                                            {
                                                                if (TimeTable.Select("Tutor=" + dr2["id"] + "").Length < Convert.ToInt32(dr2["periodsperweek"]))
                                                                    blnCheckWorkLoad = true;
                                                                else
                                                                    blnCheckWorkLoad = false;
                                                            }
                                                            if (blnCheckWorkLoad)
                                                            {
                                                                if (TutorClass.Select("cls_id='" + rwTutor["cls_id"].ToString() + "' and subject=" + rwTutor["subject"].ToString() + " and tutor=" + dr2["id"].ToString() + "").Length > 0)
                                                                {
                                                                    // continuesperiodsday is the tutor's
                                                                    // consecutive-period limit, and 0 turns it off. True
                                                                    // means the tutor has already taught that many
                                                                    // periods in a row up to this period, so the slot is
                                                                    // refused.
                                                                    if(!CheckContinuePeriod(Convert.ToInt32(dr2["id"]),Convert.ToInt32(dr2["continuesperiodsday"]),TimeTable,myPeriods,strDay,Convert.ToInt32(dr4["period"])))
                                                                    {
                                                                        dr = TimeTable.NewRow();
                                                                        dr["Day"] = strDay;
                                                                        dr["Cls_Id"] = rwTutor["cls_id"].ToString();
                                                                        dr["Period"] = dr4["period"].ToString();
                                                                        dr["Subject"] = rwTutor["subject"];
                                                                        dr["RecordType"] = "Normal";
                                                                        dr["Tutor"] = dr2["id"];                                                                        
                                                                        TimeTable.Rows.Add(dr);                                                                        
                                                                        SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());                                                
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
                            // Ends the one-shot inner loop, so each tutor places at most one
                            // tutor_class row per round.
                            break;
                        }
                    }
                }

                //Start Day Filling
                // Both ClassIds and the per-day work restart for each
                // day. Processing stops at the first "Sa" in the Workingday order, so Sa and every
                // day listed after it are left to the finalise pass.
                foreach (string strDay in workingday)       //Loop for each day
                {
                    if (strDay == "Sa")
                        break;
                    // ClassIds collects the classes already handled today as a quoted list, such
                    // as "'6A','6B'", for the "in" and "not in" filters below.
                    string ClassIds = "";
                    foreach (DataRow dr1 in Classes.Rows)    //Looping for classes
                    {
                        string PreviousPeriod = "";
                        foreach (DataRow dr2 in myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "'"))
                        {
                            // Only empty slots of this class on this day are worked on. A slot
                            // filled earlier, or filled while this loop runs, is left alone.
                            if (TimeTable.Select("Day='" + strDay + "' and Cls_Id='" + dr1["cls_id"].ToString() + "' and Period=" + dr2["period"] + "").Length == 0)
                            {
                                // Subjects are tried in class_subject order, so earlier subjects
                                // get the first chance at each empty slot.
                                foreach (DataRow dr3 in ClassSubject.Select("cls_id='" + dr1["cls_id"].ToString() + "'"))
                                {
                                    MaxP = Convert.ToInt32(dr3["nopweek"]);
                                    // Skips a subject the class already has two or more times that
                                    // day.
                                    if(TimeTable.Select("Day='" + strDay + "' and Cls_Id='" + dr1["cls_id"].ToString() + "' and Subject=" + dr3["subject"] + "").Length > 1)
                                        continue;

                                    // Looks for the same subject at this day and period in any
                                    // class. If found, a lesson may be taken over from another
                                    // class rather than adding a new one.
                                    DataRow[] DuplicatePeriod = TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"] + " and Subject=" + dr3["subject"] + "");
                                    if (DuplicatePeriod.Length > 0)
                                    {
                                        // For the first class of the day nothing has been
                                        // processed, so the query is repeated unchanged.
                                        // Afterwards, classes already handled today are excluded,
                                        // so their lessons are not taken back.
                                        if (ClassIds == string.Empty)
                                            //Duplicate Period Method
                                            DuplicatePeriod = TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"] + " and Subject=" + dr3["subject"] + "");
                                        else
                                            DuplicatePeriod = TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"] + " and Subject=" + dr3["subject"] + " and cls_id not in (" + ClassIds + ")");

                                        
                                        if (DuplicatePeriod.Length > 0)
                                        {
                                            foreach (DataRow dr4 in DuplicatePeriod)
                                            {
                                                // The other class's lesson can only be moved here if
                                                // its tutor is also linked to this class for this
                                                // subject.
                                                DataRow[] TutorClassRows = TutorClass.Select("tutor=" + dr4["Tutor"] + " and cls_id='" + dr1["cls_id"] + "' and subject=" + dr3["subject"] + "");
                                                if (TutorClassRows.Length > 0)
                                                {
                                                    if (TimeTable.Select("Cls_Id='" + dr1["cls_id"] + "' and Subject=" + dr3["subject"] + "").Length < MaxP)
                                                    {
                                                        bool blnSubjectFound = CheckSameSubject(TimeTable, dr4["period"].ToString(), strDay, dr1["cls_id"].ToString(), dr3["subject"].ToString());
                                                        if(!blnSubjectFound)
                                                        {
                                                            if (TimeTable.Select("cls_id='" + dr1["cls_id"] + "' and Day='" + dr4["Day"] + "' and Period=" + dr4["Period"] + "").Length == 0)
                                                            {
                                                                // Reassigns the existing row to this class and
                                                                // leaves the other class's slot empty. The other
                                                                // class can refill that slot when it is processed
                                                                // later the same day, or in the finalise pass. The
                                                                // break stops after one row is moved.
                                                                dr4["Cls_Id"] = dr1["cls_id"];
                                                                dr4["Tutor"] = TutorClassRows[0]["tutor"];
                                                                dr4["RecordType"] = "Blank1";
                                                                SetProgressValue(Convert.ToInt32(dr4["Period"]), dr4["Day"].ToString(), Convert.ToInt32(dr4["Subject"]), Convert.ToInt32(dr4["Tutor"]), dr4["Cls_Id"].ToString());
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Swap search over this class's periods. The first
                                            // pass only looks at periods after the empty one,
                                            // because blnSearch turns true on reaching it. If no
                                            // swap was made, a second pass looks at all periods.
                                            // The loop ends after a swap (blnSwapped) or after
                                            // the second pass.
                                            bool blnSearch = false;
                                            bool blnSecondPass = false;
                                            bool blnSwapped = false;
                                            do
                                            {
                                                // Re-read on each pass so the scan always uses this
                                                // class's periods in their table order.
                                                DataRow[] ClassPeriodRows = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "'");
                                                foreach (DataRow dr4 in ClassPeriodRows)
                                                {
                                                    if (blnSearch)
                                                    {
                                                        // intOldSubject holds the subject this class already
                                                        // has at the candidate period dr4. It stays 0 when
                                                        // that slot is empty, and 0 skips the swap logic.
                                                        DataRow[] myOldPeriod = TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Cls_Id='" + dr1["cls_id"] + "'");
                                                        int intOldSubject = 0;
                                                        if (myOldPeriod.Length > 0)
                                                        {
                                                            intOldSubject = Convert.ToInt32(myOldPeriod[0]["subject"]);
                                                            // If the wanted subject is already taught anywhere
                                                            // at dr4, no swap is tried there, so moving the
                                                            // wanted subject to dr4 never doubles it in that
                                                            // slot.
                                                            DataRow[] SubjectRow = TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Subject=" + dr3["subject"] + "");
                                                            if (SubjectRow.Length > 0)
                                                                intOldSubject = 0;
                                                            if (intOldSubject > 0)
                                                            {
                                                                // For the first class of the day, the class itself
                                                                // goes into ClassIds here, so the "in"/"not in"
                                                                // filters below are not empty.
                                                                if (ClassIds == string.Empty)
                                                                    ClassIds = "'" + dr1["cls_id"] + "'";
                                                                //Filling Method

                                                                if (TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Subject=" + intOldSubject + " and Cls_Id in (" + ClassIds + ")").Length == 0)
                                                                {
                                                                    // Looks for other, not yet handled classes that have
                                                                    // the old subject at dr4, whose row might be taken
                                                                    // over by this class.
                                                                    DataRow[] OldSubject = TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Subject=" + intOldSubject + " and Cls_Id not in (" + ClassIds + ")");
                                                                    if (OldSubject.Length > 0)
                                                                    {
                                                                        foreach (DataRow dr5 in OldSubject)
                                                                        {
                                                                            // The break at the end of this block stops after the
                                                                            // first row whose tutor is linked to this class,
                                                                            // whether or not the exchange inside it was made.
                                                                            DataRow[] TutorClassRows = TutorClass.Select("tutor=" + dr5["Tutor"] + " and cls_id='" + dr1["cls_id"] + "'");
                                                                            if (TutorClassRows.Length > 0)
                                                                            {
                                                                                DataRow[] NewSubject = TimeTable.Select("Day='" + strDay + "' and Period=" + myOldPeriod[0]["period"] + " and Cls_Id='" + dr1["cls_id"] + "'");
                                                                                if (NewSubject.Length > 0)
                                                                                {
                                                                                    DataRow[] OldSubjectFix = TutorClass.Select("subject=" + dr3["subject"] + " and cls_id='" + dr1["cls_id"] + "'");
                                                                                    if (OldSubjectFix.Length > 0)
                                                                                    {
                                                                                        if (TimeTable.Select("Cls_Id='" + dr1["cls_id"] + "' and Subject=" + dr3["subject"] + "").Length < MaxP)
                                                                                        {
                                                                                            bool blnSubjectFound = CheckSameSubject(TimeTable, NewSubject[0]["period"].ToString(), strDay, dr1["cls_id"].ToString(), dr3["subject"].ToString());
                                                                                            if (!blnSubjectFound)
                                                                                            {
                                                                                                if (TutorClass.Select("tutor=" + dr5["tutor"] + " and cls_id='" + dr1["cls_id"] + "' and subject=" + dr5["subject"] + "").Length > 0)
                                                                                                {
                                                                                                    if (TimeTable.Select("Day='" + strDay + "' and Period=" + NewSubject[0]["period"] + " and Cls_Id='" + NewSubject[0]["cls_id"] + "'").Length == 0)
                                                                                                    {
                                                                                                        dr5["Cls_Id"] = dr1["cls_id"];
                                                                                                        NewSubject[0]["Subject"] = dr3["subject"];
                                                                                                        NewSubject[0]["Tutor"] = OldSubjectFix[0]["tutor"];
                                                                                                        NewSubject[0]["RecordType"] = "Blank2";
                                                                                                        SetProgressValue(Convert.ToInt32(dr5["Period"]), dr5["Day"].ToString(), Convert.ToInt32(dr5["Subject"]), Convert.ToInt32(dr5["Tutor"]), dr5["Cls_Id"].ToString());
                                                                                                        blnSwapped = true;
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // When no other class offers the old subject at dr4,
                                                                        // this branch considers this class's own row at dr4
                                                                        // for an exchange with the empty slot dr2.
                                                                        OldSubject = TimeTable.Select("Day='" + strDay + "' and Period=" + dr4["period"] + " and Cls_Id='" + dr1["cls_id"] + "'");
                                                                        if (OldSubject.Length > 0)
                                                                        {
                                                                            // Both counts are compared with MaxP, which holds
                                                                            // the nopweek of the wanted subject dr3, also for
                                                                            // the old subject.
                                                                            bool blnCheck1 = TimeTable.Select("Cls_Id='" + dr1["cls_id"] + "' and Subject=" + intOldSubject + "").Length < MaxP;
                                                                            bool blnCheck2 = TimeTable.Select("Cls_Id='" + dr1["cls_id"] + "' and Subject=" + dr3["subject"] + "").Length < MaxP;
                                                                            
                                                                            if (blnCheck1 & blnCheck2)
                                                                            {
                                                                                // TutorRows are the tutors of the old subject in
                                                                                // this class, and OldSubjectFix are the tutors of
                                                                                // the wanted subject in the same class. Only the
                                                                                // first tutor of each is used.
                                                                                DataRow[] TutorRows = TutorClass.Select("cls_id='" + dr1["cls_id"] + "' and subject=" + intOldSubject + "");
                                                                                DataRow[] OldSubjectFix = TutorClass.Select("subject=" + dr3["subject"] + " and cls_id='" + OldSubject[0]["Cls_Id"] + "'");
                                                                                if (TutorRows.Length > 0 & OldSubjectFix.Length > 0)
                                                                                {
                                                                                    // The old subject's tutor must be free at the empty
                                                                                    // slot dr2, and the wanted subject's tutor must be
                                                                                    // free at dr4, since both lessons move.
                                                                                    bool blnTutorSpare = TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"] + " and Tutor=" + TutorRows[0]["tutor"] + "").Length == 0;
                                                                                    bool blnTutorSpare1 = TimeTable.Select("Day='" + strDay + "' and Period=" + OldSubject[0]["period"] + " and Tutor=" + OldSubjectFix[0]["tutor"] + "").Length == 0;
                                                                                    if (blnTutorSpare && blnTutorSpare1)
                                                                                    {
                                                                                        if (intOldSubject != Convert.ToInt32(dr3["subject"]))
                                                                                        {

                                                                                            // Each side is checked against its new neighbours:
                                                                                            // the wanted subject at dr4, and the old subject at
                                                                                            // dr2. This keeps either lesson from ending up next
                                                                                            // to a lesson of the same subject.
                                                                                            bool blnCheckOldSubject = CheckSameSubject(TimeTable, OldSubject[0]["period"].ToString(), OldSubject[0]["Day"].ToString(), OldSubject[0]["Cls_Id"].ToString(), dr3["subject"].ToString());
                                                                                            bool blnCheckSameSubject = CheckSameSubject(TimeTable, dr2["period"].ToString(), strDay, dr1["cls_id"].ToString(), intOldSubject.ToString());

                                                                                            if (!blnCheckOldSubject & !blnCheckSameSubject)
                                                                                            {

                                                                                                // Example: class 6A on Mo has period 3 empty and
                                                                                                // English at period 5, and Maths is wanted. After
                                                                                                // the exchange, period 3 has English and period 5
                                                                                                // has Maths, so the gap closes and Maths gains a
                                                                                                // lesson.
                                                                                                dr = TimeTable.NewRow();
                                                                                                dr["Day"] = strDay;
                                                                                                dr["Cls_Id"] = dr1["cls_id"].ToString();
                                                                                                dr["Period"] = dr2["period"].ToString();
                                                                                                dr["Subject"] = intOldSubject;
                                                                                                // Adds a row with the old subject at the empty period
                                                                                                // dr2 and changes the row at dr4 to dr3's subject.
                                                                                                // The two RecordType values mark the two sides of
                                                                                                // this change.
                                                                                                dr["RecordType"] = "Filling Side-1";
                                                                                                dr["Tutor"] = Convert.ToInt32(TutorRows[0]["tutor"]);
                                                                                                TimeTable.Rows.Add(dr);

                                                                                                // The dr4 row is changed in place rather than
                                                                                                // replaced, so the slot is never empty in between.
                                                                                                OldSubject[0]["Subject"] = dr3["subject"];
                                                                                                OldSubject[0]["Tutor"] = OldSubjectFix[0]["tutor"];
                                                                                                OldSubject[0]["RecordType"] = "Filling Side-2";
                                                                                                SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());

                                                                                                blnSwapped = true;
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                }
                                                                //End Filling Method
                                                            }
                                                        }
                                                    }
                                                    // After one exchange the scan stops, so each empty
                                                    // slot triggers at most one exchange.
                                                    if (blnSwapped)
                                                        break;
                                                    // The search flag turns on when the scan reaches the
                                                    // empty period itself, so the first pass considers
                                                    // only the periods listed after it.
                                                    if (dr4["period"].Equals(dr2["period"]))
                                                        blnSearch = true;
                                                }
                                                if (!blnSwapped && !blnSecondPass)
                                                {
                                                    blnSearch = true;
                                                    blnSecondPass = true;
                                                }
                                                else
                                                    break;
                                            } while (true);
                                        }
                                    }
                                    else
                                    {
                                        //Start Filling Method   
                                        DataRow[] CheckPeriod = TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"] + " and Cls_Id='" + dr1["cls_id"] + "'");
                                        // Re-checked because an earlier subject in this loop may
                                        // already have filled the slot.
                                        if (CheckPeriod.Length == 0)
                                        {
                                            //Filling Method

                                            if (TimeTable.Select("Cls_Id='" + dr1["cls_id"] + "' and Subject=" + dr3["subject"] + "").Length < MaxP)
                                            {
                                                DataRow[] TutorRows = TutorClass.Select("cls_id='" + dr1["cls_id"] + "' and subject=" + dr3["subject"] + "");
                                                // Tries each tutor of the subject for this class and
                                                // places with any tutor that is free and passes the
                                                // neighbour check.
                                                foreach (DataRow dr4 in TutorRows)
                                                {
                                                    if (TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"] + " and Tutor=" + dr4["tutor"] + "").Length == 0)
                                                    {
                                                        bool blnCheckSubject = CheckSameSubject(TimeTable, dr2["period"].ToString(), strDay, dr1["cls_id"].ToString(), dr3["subject"].ToString());
                                                        if(!blnCheckSubject)
                                                        {
                                                            dr = TimeTable.NewRow();
                                                            dr["Day"] = strDay;
                                                            dr["Cls_Id"] = dr1["cls_id"].ToString();
                                                            dr["Period"] = dr2["period"].ToString();
                                                            dr["Subject"] = dr3["subject"];
                                                            dr["RecordType"] = "Filling";
                                                            dr["Tutor"] = Convert.ToInt32(dr4["tutor"]);
                                                            TimeTable.Rows.Add(dr);
                                                            SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());
                                                        }
                                                    }
                                                }
                                            }

                                            //End of Filling Method
                                        }
                                    }
                                }
                            }
                            PreviousPeriod = dr2["period"].ToString();
                            
                        }
                        // The class is added to the list only after all its periods are handled,
                        // so within its own loop it can still take over lessons from classes not
                        // yet processed.
                        if (ClassIds.Length > 0)
                            ClassIds = ClassIds + ",'" + dr1["cls_id"].ToString() + "'";
                        else
                            ClassIds = "'" + dr1["cls_id"].ToString() + "'";
                    }
                }

                //Start Finalise Method
                foreach (DataRow dr1 in Classes.Rows)    //Looping for classes
                {
                    DataRow[] ClassPeriodRows = myClassPeriods.Select("cls_id='" + dr1["cls_id"] + "'");
                    foreach (DataRow dr2 in ClassPeriodRows)
                    {
                        foreach (string strDay in ClassDaysTeacher)
                        {
                            bool blnPeriodFound = true;

                            // Same half-day rule as the earlier passes: on the half day only
                            // periods in halfday_periods are filled.
                            if (strDay == SchoolInfo.Rows[0]["halfday"].ToString().Substring(0, 2))
                            {
                                blnPeriodFound = false;
                                string[] HalfDays = SchoolInfo.Rows[0]["halfday_periods"].ToString().Split(',');
                                foreach (string strHalf in HalfDays)
                                {
                                    if (strHalf == dr2["period"].ToString())
                                        blnPeriodFound = true;
                                }
                            }

                            if (blnPeriodFound)
                            {
                                DataRow[] mySubjectRow = ClassSubject.Select("cls_id='" + dr1["cls_id"].ToString() + "'");
                                foreach (DataRow dr3 in mySubjectRow)
                                {
                                    // Checked again for each subject because a subject earlier in
                                    // this loop may have filled the slot.
                                    if (TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"].ToString() + " and Cls_Id='" + dr1["cls_id"] + "'").Length == 0)
                                    {
                                        int intNosTutor = TutorClass.Select("cls_id='" + dr1["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(dr3["subject"]) + "").Length;
                                        if (intNosTutor == 0)
                                            intNosTutor = 1;
                                        // Rows are divided by the tutor count so shared lessons
                                        // count as one slot each. Example: with 2 tutors, 4 rows
                                        // count as 2 against nopweek.
                                        if (TimeTable.Select("Cls_Id='" + dr1["cls_id"].ToString() + "' and Subject=" + Convert.ToInt32(dr3["subject"]) + "").Length / intNosTutor < Convert.ToInt32(dr3["nopweek"]))
                                        {
                                            // Allows at most two lessons of a subject per class
                                            // per day, the same limit the day-filling pass uses.
                                            if (TimeTable.Select("Day='" + strDay + "' and Cls_Id='" + dr1["cls_id"].ToString() + "' and Subject=" + Convert.ToInt32(dr3["subject"]) + "").Length < 2)
                                            {

                                                DataRow[] TutorRows = TutorClass.Select("cls_id='" + dr1["cls_id"].ToString() + "' and subject=" + Convert.ToInt32(dr3["subject"]) + "");
                                                if (TutorRows.Length > 0)
                                                {
                                                    // Subjects with several tutors are left out here,
                                                    // since placing them needs all their tutors free
                                                    // together.
                                                    if (TutorRows.Length == 1)
                                                    {
                                                        if (TimeTable.Select("Day='" + strDay + "' and Period=" + dr2["period"].ToString() + " and Tutor=" + Convert.ToInt32(TutorRows[0]["tutor"]) + "").Length == 0)
                                                        {
                                                            bool blnCheckSubject = CheckSameSubject(TimeTable, dr2["period"].ToString(), strDay, dr1["cls_id"].ToString(), dr3["subject"].ToString());
                                                            if(!blnCheckSubject)
                                                            {
                                                                dr = TimeTable.NewRow();
                                                                dr["Day"] = strDay;
                                                                dr["Cls_Id"] = dr1["cls_id"].ToString();
                                                                dr["Period"] = dr2["period"].ToString();
                                                                dr["Subject"] = dr3["subject"];
                                                                dr["RecordType"] = "Final";
                                                                dr["Tutor"] = Convert.ToInt32(TutorRows[0]["tutor"]);
                                                                TimeTable.Rows.Add(dr);
                                                                SetProgressValue(Convert.ToInt32(dr["Period"]), dr["Day"].ToString(), Convert.ToInt32(dr["Subject"]), Convert.ToInt32(dr["Tutor"]), dr["Cls_Id"].ToString());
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
                //End Finalise Method

                ProgressLabel.Text = "TimeTable Loading...";
                // The save can take a while with no placements to show, so every label is switched
                // to a loading message first.
                DayPeriodLabel.Text = "Loading...";
                SubjectLabel.Text = "Loading...";
                TutorLabel.Text = "Loading...";
                ClassLabel.Text = "Loading...";
                // Pumps messages so the loading text paints before Insert blocks the UI thread.
                Application.DoEvents();
                // Insert returns 0 when a row could not be stored.
                return Insert(TimeTable) > 0;
            }

            // Reached only when blnIncomplete is set, meaning a table was empty or the user
            // declined to continue, and nothing was saved.
            return false;
        }
        /// <summary>
        /// Returns true when the class already has Subject in the period just before or just after
        /// CurrentPeriod on Day. Neighbours are taken from the class's own period list, sorted by
        /// period. Example: with periods 1, 2, 3, 4 and CurrentPeriod 3, periods 2 and 4 are
        /// checked. It reads the static myClassPeriods, so it depends on GenerateTimeTable having
        /// loaded it.
        /// </summary>
        static bool CheckSameSubject(DataTable TimeTable,string CurrentPeriod,string Day,string ClsId,string Subject)
        {
            // If the class skips some period ids, the nearest listed ones count as neighbours.
            // With periods 1, 2, 4, the neighbour before 4 is 2.
            DataRow[] ClassPeriodRows = myClassPeriods.Select("cls_id='" + ClsId + "'", "period");
            string PreviousPeriodId = "";
            bool blnFound = false;

            foreach (DataRow dr in ClassPeriodRows)
            {
                if(dr["period"].ToString() == CurrentPeriod)
                {
                    // When CurrentPeriod is the first period, there is nothing before it, so this
                    // check is skipped and the loop goes on to the end without effect.
                    if (PreviousPeriodId != "")
                    {
                        if (TimeTable.Select("Day='" + Day + "' and Cls_Id='" + ClsId + "' and Subject=" + Subject + " and Period=" + PreviousPeriodId + "").Length != 0)
                            blnFound = true;
                        // Stops once the previous period has been checked, found or not.
                        break;
                    }
                }
                PreviousPeriodId = dr["period"].ToString();
            }
            if (!blnFound)
            {
                for (int i = 0; i < ClassPeriodRows.Length; i++)
                {
                    if (ClassPeriodRows[i]["period"].ToString() == CurrentPeriod)
                    {
                        // The test keeps i + 1 inside the array. For the last period there is no
                        // next period and nothing is checked.
                        if (!((i + 1) > ClassPeriodRows.Length - 1))
                        {
                            if (TimeTable.Select("Day='" + Day + "' and Cls_Id='" + ClsId + "' and Subject=" + Subject + " and Period=" + ClassPeriodRows[i + 1]["period"] + "").Length != 0)
                                blnFound = true;
                            break;
                        }
                    }
                }
            }

            // An unknown CurrentPeriod matches no row, so the method returns false and the caller
            // treats the slot as allowed.
            return blnFound;
        }
        /// <summary>
        /// Returns true when the tutor already teaches a run of ContinuePeriods or more consecutive
        /// teaching periods ending just before CurrentPeriod on this day. True blocks the caller
        /// from placing the tutor at CurrentPeriod. A ContinuePeriods of 0 turns the limit off. For
        /// example, with a limit of 2 and the tutor booked in periods 2 and 3, period 4 is refused.
        /// </summary>
        static bool CheckContinuePeriod(int Tutor,int ContinuePeriods,DataTable TimeTable,DataTable Periods,string Day,int CurrentPeriod)
        {
            int intPrevCount = 0;
            if (ContinuePeriods == 0)
                return false;
            // Only rows with Period_Type 'Period' are counted, so breaks such as Lunch are left
            // out and a run continues across them. A tutor booked in periods 3 and 5, with 4 a
            // lunch period, has a run of 2. Rows come in the table's order.
            foreach (DataRow dr1 in Periods.Select("Period_Type='Period' and id<" + CurrentPeriod + ""))
            {
                if (Convert.ToInt32(dr1["id"]) == CurrentPeriod)
                    break;

                // Any free period resets the count, so only the run that ends just before
                // CurrentPeriod is compared with the limit.
                if (TimeTable.Select("Day='" + Day + "' and Tutor=" + Tutor + " and Period=" + dr1["id"] + "").Length > 0)
                    intPrevCount++;
                else
                    intPrevCount = 0;
            }

            if (intPrevCount >= ContinuePeriods)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Replaces every Time_Table row of unlocked classes with the rows added to InsertRecords, using
        /// consecutive ids that start one past the current maximum. The delete runs in the
        /// transaction and only when there is something to insert, so an empty result leaves the
        /// stored rows untouched. A row that cannot be inserted is reported and returns 0 without
        /// committing, so the stored rows stay as they were.
        /// </summary>
        static int Insert(DataTable InsertRecords)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                // MaxId opens and closes its own connection, so the first new id is read before
                // this connection and its transaction exist.
                int intId = MaxId();
                cn.Open();
                OleDbCommand cmd;
                OleDbTransaction tr = cn.BeginTransaction();
                if (InsertRecords.Rows.Count > 0)
                {
                    // Only rows of unlocked classes are deleted. Locked classes' stored rows stay,
                    // which matches GenerateTimeTable loading them as fixed.
                    cmd = new OleDbCommand("Delete from Time_Table Where Cls_Id in (Select Cls_Id from classids Where locked='N')",cn, tr);
                    cmd.ExecuteNonQuery();
                }
                foreach (DataRow dr in InsertRecords.Rows)
                {
                    // Rows loaded from the database are in the Unchanged state after Fill and are
                    // skipped. Only rows the passes added are written.
                    if (dr.RowState != DataRowState.Added)
                        continue;
                    try
                    {
                        // OleDb binds parameters by position, not by name, so the AddWithValue
                        // calls must stay in the same order as the placeholders in the statement.
                        cmd = new OleDbCommand("Insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) values(@id, @day, @cls_id, @period, @tutorid, @subjectid, @RecordType)", cn, tr);
                        cmd.Parameters.AddWithValue("@id", intId);
                        cmd.Parameters.AddWithValue("@day", dr["Day"].ToString());
                        cmd.Parameters.AddWithValue("@cls_id", dr["Cls_Id"].ToString());
                        cmd.Parameters.AddWithValue("@period", dr["Period"].ToString());
                        // A row with no tutor is stored with tutorid 0. GetTimeTable reads such
                        // rows with its separate tutorid=0 query.
                        if (dr["Tutor"] is DBNull)
                            cmd.Parameters.AddWithValue("@tutorid", 0);
                        else
                            cmd.Parameters.AddWithValue("@tutorid", dr["Tutor"].ToString());
                        cmd.Parameters.AddWithValue("@subjectid", dr["Subject"].ToString());
                        cmd.Parameters.AddWithValue("@RecordType", dr["RecordType"].ToString());
                        cmd.ExecuteNonQuery();
                        // The id advances only after a successful insert, so the stored ids are
                        // consecutive.
                        intId ++;
                    }
                    catch (Exception ex)
                    {
                        // The message box shows the provider's error text. Returning 0 here skips
                        // the commit, so the delete and the earlier inserts are not committed.
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 0;
                    }
                }
                // The delete and the inserts are committed together.
                tr.Commit();
                return 1;
            }
        }
        /// <summary>
        /// Moves one Time_Table row, found by id, to a new day, class and period, and returns the
        /// number of rows updated. That is 1 when the id exists and 0 otherwise. Tutor and subject
        /// stay as they were.
        /// </summary>
        public static int Modify(int Id,string ClsId,string Day,int Period)
        {
            string SQL;
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                OleDbCommand cmd;
                SQL = "Update Time_Table set cday=@day, cls_id=@cls_id, period=@period where id=@id";
                cmd = new OleDbCommand(SQL, cn);
                // Null day or class values are stored as empty strings. OleDb matches parameters
                // by position, so this order must follow the SQL: day, cls_id, period, id.
                cmd.Parameters.AddWithValue("@day", Day ?? string.Empty);
                cmd.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
                cmd.Parameters.AddWithValue("@period", Period);
                cmd.Parameters.AddWithValue("@id", Id);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Moves every row in the previous day, class and period slot to the new slot. For a shared
        /// lesson this moves all its tutors' rows together, and the return value is how many rows
        /// moved.
        /// </summary>
        public static int Modify_Sharing(string ClsId,string Day,int Period,string PrevClsId,string PrevDay,int PrevPeriod)
        {
            string SQL;
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                OleDbCommand cmd;
                // The WHERE clause matches by slot, not by id or RecordType, so any row in that
                // slot moves, shared or not.
                SQL = "Update Time_Table set cday=@day, cls_id=@cls_id, period=@period where cday=@prevday and cls_id=@prevcls_id and period=@prevperiod";
                cmd = new OleDbCommand(SQL, cn);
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
        /// Deletes one row by id and returns the number of rows removed, 0 when the id does not
        /// exist.
        /// </summary>
        public static int Delete(int Id)
        {
            string SQL;
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                OleDbCommand cmd;
                SQL = "Delete from Time_Table where id=" + Id + "";
                cmd = new OleDbCommand(SQL, cn);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Removes every "Sharing" row in one day, class and period slot, meaning all tutors of a
        /// shared lesson. Rows of other record types in that slot stay.
        /// </summary>
        public static int Delete_Sharing(string ClsId,string cDay,int Period)
        {
            string SQL;
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                OleDbCommand cmd;
                SQL = "Delete from Time_Table where cday=@cday and cls_id=@cls_id and period=@period and RecordType='Sharing'";
                cmd = new OleDbCommand(SQL, cn);
                cmd.Parameters.AddWithValue("@cday", cDay ?? string.Empty);
                cmd.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
                cmd.Parameters.AddWithValue("@period", Period);
                return cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Returns one more than the highest stored id, or 1 when Time_Table is empty. The callers
        /// use the result as the next new id.
        /// </summary>
        public static int MaxId()
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                string SQL = "Select max(id) from Time_Table";
                cn.Open();
                OleDbCommand cmd = new OleDbCommand(SQL, cn);
                object Id = cmd.ExecuteScalar();
                // max over an empty table gives DBNull, which is why the empty case is tested
                // before the conversion.
                if (Id is DBNull)
                    return 1;
                else
                    return Convert.ToInt32(Id) + 1;
            }
        }
        /// <summary>
        /// Adds one manually placed lesson with RecordType "Ins" and returns the id it was stored
        /// under. The id is taken from MaxId just before the insert, on a separate connection.
        /// </summary>
        public static int Insert(string ClsId, string Day, int Period, int Tutor, int Subject)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                int intId = MaxId();
                cn.Open();
                // Parameters are bound by position, so the values must be added in the column
                // order listed in the statement.
                OleDbCommand cmd = new OleDbCommand("Insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) values(@id, @day, @cls_id, @period, @tutorid, @subjectid, @RecordType)", cn);
                cmd.Parameters.AddWithValue("@id", intId);
                cmd.Parameters.AddWithValue("@day", Day);
                cmd.Parameters.AddWithValue("@cls_id", ClsId);
                cmd.Parameters.AddWithValue("@period", Period);
                cmd.Parameters.AddWithValue("@tutorid", Tutor);
                cmd.Parameters.AddWithValue("@subjectid", Subject);
                cmd.Parameters.AddWithValue("@RecordType", "Ins");
                cmd.ExecuteNonQuery();
                return intId;
            }
        }
        /// <summary>
        /// Adds one "Sharing" row per tutor row given, all at the same day, class and period, with
        /// consecutive ids. It returns the first id. Each tutor row must have a "tutor" column, and
        /// an empty array inserts nothing but still returns that id.
        /// </summary>
        public static int Insert_Sharing(string ClsId, string Day, int Period,DataRow[] Tutors, int Subject)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                int intId = MaxId();
                cn.Open();
                OleDbCommand cmd;
                // tempId advances per insert while intId keeps the first value, which is the one
                // returned.
                int tempId = intId;
                foreach (DataRow dr in Tutors)
                {
                    cmd = new OleDbCommand("Insert into Time_Table(id, cday, cls_id, period, tutorid, subjectid, RecordType) values(@id, @day, @cls_id, @period, @tutorid, @subjectid, @RecordType)", cn);
                    cmd.Parameters.AddWithValue("@id", tempId);
                    cmd.Parameters.AddWithValue("@day", Day);
                    cmd.Parameters.AddWithValue("@cls_id", ClsId);
                    cmd.Parameters.AddWithValue("@period", Period);
                    cmd.Parameters.AddWithValue("@tutorid", dr["tutor"].ToString());
                    cmd.Parameters.AddWithValue("@subjectid", Subject);
                    cmd.Parameters.AddWithValue("@RecordType", "Sharing");
                    cmd.ExecuteNonQuery();
                    tempId ++;
                }
                return intId;
            }
        }
        /// <summary>
        /// Returns every stored lesson with its period, tutor and subject names. The rows come from
        /// two fills into the same table, so the two column lists must stay compatible.
        /// </summary>
        public static DataTable GetTimeTable()
        {
            DataTable dt = new DataTable();
            // The inner joins keep only rows whose period, tutor and subject ids all exist. Rows
            // stored with tutorid 0 are added by the second query.
            OleDbDataAdapter da = new OleDbDataAdapter("select t.id, t.cDay, t.cls_id, p.period, r.tutor_name, r.sht_name, s.subject, s.shortname, t.subjectid, t.tutorid, t.period as pid, t.RecordType from ((time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id", ConnectionClass.GetConnection());
            
            da.Fill(dt);
            // Gives tutor-less rows empty names. This query has no tutorid column, so those rows
            // get no tutorid value in the shared table.
            da = new OleDbDataAdapter("select t.id, t.cDay, t.cls_id, p.period, '' as tutor_name, '' as sht_name, s.subject, s.shortname, t.subjectid, t.period as pid, t.RecordType from (time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN subject s ON t.subjectid=s.id Where t.tutorid=0", ConnectionClass.GetConnection());
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Same two-step read as above, limited to one class and without the ids and RecordType.
        /// </summary>
        public static DataTable GetTimeTable(string ClassId)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("select t.cDay, t.cls_id, p.period, r.tutor_name, r.sht_name, s.subject, s.shortname from ((time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id Where t.cls_id=@cls_id", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", ClassId);
            da.Fill(dt);
            // The second query brings back the class's rows stored with tutorid 0, with blank
            // tutor names.
            da = new OleDbDataAdapter("select t.cDay, t.cls_id, p.period, '' as tutor_name, '' as sht_name, s.subject, s.shortname from (time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN subject s ON t.subjectid=s.id Where t.cls_id=@cls_id and t.tutorid=0", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", ClassId);
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Lists one tutor's lessons. Rows whose subject or period id is missing from its table are
        /// dropped by the inner joins.
        /// </summary>
        public static DataTable GetTimeTable(int TutorId)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("select t.cDay, t.cls_id, p.period, s.subject, s.shortname from ((time_table t INNER JOIN periods p ON t.period=p.id) INNER JOIN tutor r ON t.tutorid=r.id) INNER JOIN subject s ON t.subjectid=s.id Where t.tutorid=@tutorid", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@tutorid", TutorId);
            da.Fill(dt);
            return dt;
        }
        /// <summary>
        /// Lists the tutors linked to the class who have no lesson in that period on any day, since
        /// the subquery has no day filter. Grouping removes duplicates when a tutor teaches the
        /// class several subjects.
        /// </summary>
        public static DataTable GetFreeTutorsByClass(string ClsId,int Period)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("Select c.tutor, t.tutor_name, t.sht_name from tutor_class c INNER JOIN tutor t ON t.id=c.tutor where c.cls_id=@cls_id and c.tutor not in (select tutorid from Time_Table where period=@period) group by c.tutor, t.tutor_name, t.sht_name", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", ClsId ?? string.Empty);
            da.SelectCommand.Parameters.AddWithValue("@period", Period);
            da.Fill(dt);
            return dt;
        }
        static int GetRandomNos(int MaxNo)
        {
            // Seeded from the current millisecond, 0 to 999, so the seed changes between calls
            // made in different milliseconds.
            Random ran = new Random(DateTime.Now.Millisecond);
            int No;
            // Random.Next(0, MaxNo) returns a value from 0 up to MaxNo - 1, and returns 0 when
            // MaxNo is 0. The loop condition is never true for these results.
            while ((No = ran.Next(0, MaxNo)) < 0) { }
            return No;
        }
    }
}
