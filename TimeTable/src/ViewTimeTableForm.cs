/*
 * Shows one class's weekly timetable as a grid of days by teaching periods, and writes the same
 * grid to a Word document. The Load handler fills the class list. Show and Print each re-read the
 * school's working days, the period list and the class's timetable, and neither runs until a class
 * is picked. Show rebuilds TimeTableLayoutPanel from scratch: a header column of days, a header
 * row of periods, then one cell per filled slot through AddDataControl, which merges entries that
 * land in the same cell. Print lays out the same grid as a WordTable, saves it next to the
 * executable and opens it.
 */
using System;
using System.Windows.Forms;
using System.Data;
using TimeTable.Database;
using System.Collections;
using Word.Net;
using System.Drawing;

namespace TimeTable
{
    /// <summary>
    /// A fixed-size dialog with a class picker, Show and Print buttons, and a scrolling panel that
    /// holds the timetable grid.
    /// </summary>
    public class ViewTimeTableForm : Form
    {
        private ComboBox ClassComboBox;
        private Label label1;
        private VistaButton ShowPeriodButton;
        private TableLayoutPanel TimeTableLayoutPanel;
        private Panel MainPanel;
        private VistaButton PrintButton;
        /// <summary>
        /// Suffix for the names of the cells and labels that AddDataControl creates, so each gets a
        /// distinct name. It starts at 1, only ever goes up, and is not reset when Show rebuilds
        /// the grid, so names keep counting across Show clicks.
        /// </summary>
        private int LabelNumber = 1;
        private System.ComponentModel.IContainer components = null;
       
        public ViewTimeTableForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the class list to the cls_id column, using it as both the shown text and the
        /// value.
        /// </summary>
        private void ViewTimeTableForm_Load(object sender, EventArgs e)
        {
            DataTable dt = Class_InfoClass.GetClassIds();
            ClassComboBox.DataSource = dt;
            ClassComboBox.DisplayMember = "cls_id";
            ClassComboBox.ValueMember = "cls_id";
            // With no item selected, SelectedValue is null, so both Show and Print return at once
            // until the user picks a class.
            ClassComboBox.SelectedIndex = -1;
         
        }

        /// <summary>
        /// Rebuilds the grid for the selected class in four passes: day headers in column 0, row
        /// and column sizes, period headers in row 0, then the timetable cells. The header passes
        /// must come first, because AddDataControl only creates a cell where none exists yet.
        /// </summary>
        private void ShowPeriodButton_Click(object sender, EventArgs e)
        {
            if (ClassComboBox.SelectedValue == null)
                return;

            Panel pnlPanel = new Panel();
            pnlPanel.BackColor = Color.RosyBrown;
            pnlPanel.Dock = DockStyle.Fill;
            pnlPanel.Margin = new Padding(1);

            Label lblPeriod = new Label();
            lblPeriod.AutoSize = false;
            lblPeriod.Dock = DockStyle.Fill;
            lblPeriod.TextAlign = ContentAlignment.MiddleCenter;

            FlowLayoutPanel flpPanel = new FlowLayoutPanel();
            flpPanel.BackColor = Color.WhiteSmoke;
            flpPanel.Dock = DockStyle.Fill;
            flpPanel.FlowDirection = FlowDirection.TopDown;
            flpPanel.Margin = new Padding(1);

            Label lblSubject = new Label();
            lblSubject.Dock = DockStyle.Fill;
            lblSubject.Margin = new Padding(3, 5, 3, 10);

            Label lblTeacher = new Label();
            lblTeacher.Dock = DockStyle.Fill;
            lblTeacher.Margin = new Padding(3, 0, 3, 0);

            // Clears the grid and resets the counts before rebuilding, so repeated Show clicks
            // replace the grid rather than add to it. The old cells are disposed, which frees
            // their window handles.
            while (TimeTableLayoutPanel.Controls.Count > 0)
                TimeTableLayoutPanel.Controls[0].Dispose();
            TimeTableLayoutPanel.Controls.Clear();
            TimeTableLayoutPanel.RowCount = 0;
            TimeTableLayoutPanel.ColumnCount = 0;

            // Workingday is a comma list of two-letter day codes, and its order sets the row
            // order. Example: "Mo,Tu,We,Th,Fr" gives five entries, which become rows 1 to 5.
            School_InfoClass_Properties School = TimeTable.Database.School_InfoClass.GetSchoolInfo();

            string[] Days = School.Workingday.Split(',');

            // Only rows whose Period_Type is 'Period' become columns here and below. Example: 8
            // such rows plus the header column give 9 columns.
            DataTable dtPeriods = PeriodsClass.GetPeriods().Tables[0];

            TimeTableLayoutPanel.ColumnCount = dtPeriods.Select("Period_Type='Period'").Length + 1;
            // One row per working day plus the header row. Both counts are set before any cell is
            // added, because the grid's GrowStyle is FixedSize and it will not grow past them.
            TimeTableLayoutPanel.RowCount = Days.Length + 1;

            // Row 0 holds the period headers, so the day headers start at row 1.
            int i = 1;

            string day = "";

            foreach (string rowitem in Days)
            {
                // Turns the two-letter code into the three-letter text shown in the header cell.
                if (rowitem == "Mo")
                    day = "Mon";
                else if (rowitem == "Tu")
                    day = "Tue";
                else if (rowitem == "We")
                    day = "Wed";
                else if (rowitem == "Th")
                    day = "Thu";
                else if (rowitem == "Fr")
                    day = "Fri";
                else if (rowitem == "Sa")
                    day = "Sat";
                else if (rowitem == "Su")
                    day = "Sun";

                pnlPanel = new Panel();
                pnlPanel.BackColor = Color.RosyBrown;
                pnlPanel.Dock = DockStyle.Fill;
                pnlPanel.Margin = new Padding(1);
                // Header cells are named "P" plus the day text, and their labels "L" plus the day
                // text.
                pnlPanel.Name = "P" + day;

                lblPeriod = new Label();
                lblPeriod.AutoSize = false;
                lblPeriod.Dock = DockStyle.Fill;
                lblPeriod.ForeColor = Color.White;
                lblPeriod.TextAlign = ContentAlignment.MiddleCenter;
                lblPeriod.Name = "L" + day;
                lblPeriod.Text = day;
                pnlPanel.Controls.Add(lblPeriod);

                // Adds the cell, then sets its row and column. The day at index k in Days lands in
                // row k + 1, the same row its timetable cells use later.
                TimeTableLayoutPanel.Controls.Add(pnlPanel);
                TimeTableLayoutPanel.SetRow(pnlPanel, i);
                TimeTableLayoutPanel.SetColumn(pnlPanel, 0);
                i++;
            }

            // Both totals start at 50 to count the header row and the header column. Each day then
            // adds 50 to the height, and each period adds 100 to the width.
            int iHeight = 50;
            int iWidth = 50;

            // Drops the row styles set up in the designer and rebuilds one 50-pixel style for the
            // header row plus one for each day.
            TimeTableLayoutPanel.RowStyles.Clear();

            RowStyle rowstyle = new RowStyle(SizeType.Absolute, 50);
            TimeTableLayoutPanel.RowStyles.Add(rowstyle);

            foreach (string rowitem in Days)
            {
                rowstyle = new RowStyle(SizeType.Absolute, 50);
                TimeTableLayoutPanel.RowStyles.Add(rowstyle);
                iHeight = iHeight + 50;
            }

            // Column styles are rebuilt the same way: 50 pixels for the day column, then one style
            // for each period row.
            TimeTableLayoutPanel.ColumnStyles.Clear();

            ColumnStyle columstyle = new ColumnStyle(SizeType.Absolute, 50);
            TimeTableLayoutPanel.ColumnStyles.Add(columstyle);

            foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
            {
                // A row that matches this filter always has Period_Type 'Period', so each period
                // column gets 100 pixels. Example: 8 periods give 50 + 800 = 850 in width, and 5
                // days give 50 + 250 = 300 in height.
                if (dr["Period_Type"].ToString() == "Period")
                {
                    columstyle = new ColumnStyle(SizeType.Absolute, 100);
                    iWidth = iWidth + 100;
                }
                else
                {
                    columstyle = new ColumnStyle(SizeType.Absolute, 20);
                    iWidth = iWidth + 20;
                }

                TimeTableLayoutPanel.ColumnStyles.Add(columstyle);
            }

            // The grid is sized to the exact sum of its styles. MainPanel has AutoScroll on, so a
            // grid bigger than its area can be scrolled.
            TimeTableLayoutPanel.Height = iHeight;
            TimeTableLayoutPanel.Width = iWidth;

            // Column 0 is the day header column, so the period headers start at column 1.
            i = 1;

            // This loop uses the same filter over the same table as the style loop above, so the
            // header in column i matches column style i.
            foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
            {
                if (dr["Period_Type"].ToString() == "Period")
                {
                    pnlPanel = new Panel();
                    pnlPanel.BackColor = Color.RosyBrown;
                    pnlPanel.Dock = DockStyle.Fill;
                    pnlPanel.Margin = new Padding(1);
                    pnlPanel.Name = "P" + dr["period"];

                    lblPeriod = new Label();
                    lblPeriod.AutoSize = false;
                    lblPeriod.Dock = DockStyle.Fill;
                    lblPeriod.ForeColor = Color.White;
                    lblPeriod.TextAlign = ContentAlignment.MiddleCenter;
                    lblPeriod.Name = "L" + dr["period"];
                    // The header shows the period value on one line and "start - end" below it,
                    // taken from the st_time and end_time columns.
                    lblPeriod.Text = dr["period"].ToString() + "\r\n" + dr["st_time"].ToString() + " - " + dr["end_time"].ToString();
                    pnlPanel.Controls.Add(lblPeriod);
                }
                else if (dr["Period_Type"].ToString() == "Break")
                {
                    pnlPanel = new Panel();
                    pnlPanel.BackColor = Color.Red;
                    pnlPanel.Dock = DockStyle.Fill;
                    pnlPanel.Margin = new Padding(1);
                    pnlPanel.Name = "P" + dr["period"];

                    lblPeriod = new Label();
                    lblPeriod.AutoSize = false;
                    lblPeriod.Dock = DockStyle.Fill;
                    lblPeriod.ForeColor = Color.White;
                    lblPeriod.TextAlign = ContentAlignment.MiddleCenter;
                    lblPeriod.Name = "L" + dr["period"];
                    lblPeriod.Text = dr["period"].ToString() + "\r\n" + dr["st_time"].ToString() + " - " + dr["end_time"].ToString();
                    pnlPanel.Controls.Add(lblPeriod);
                }
                else if (dr["Period_Type"].ToString() == "Lunch")
                {
                    pnlPanel = new Panel();
                    pnlPanel.BackColor = Color.Green;
                    pnlPanel.Dock = DockStyle.Fill;
                    pnlPanel.Margin = new Padding(1); 
                    pnlPanel.Name = "P" + dr["period"];

                    lblPeriod = new Label();
                    lblPeriod.AutoSize = false;
                    lblPeriod.Dock = DockStyle.Fill;
                    lblPeriod.ForeColor = Color.White;
                    lblPeriod.TextAlign = ContentAlignment.MiddleCenter;
                    lblPeriod.Name = "L" + dr["period"];
                    lblPeriod.Text = dr["period"].ToString() + "\r\n" + dr["st_time"].ToString() + " - " + dr["end_time"].ToString();
                    pnlPanel.Controls.Add(lblPeriod);
                }

                // Period headers go in row 0, in column i.
                TimeTableLayoutPanel.Controls.Add(pnlPanel);
                TimeTableLayoutPanel.SetRow(pnlPanel, 0);
                TimeTableLayoutPanel.SetColumn(pnlPanel, i);
                i++;
            }

            // Loads every timetable entry for the selected class. Each row holds a day code
            // (cDay), a period, and the two name fields that fill a cell.
            DataTable dtTimeTable = TimeTableClass.GetTimeTable(ClassComboBox.SelectedValue.ToString());

            // The cell pass walks the periods in the same order as the header pass, so counter i
            // picks the column whose header names this period.
            i = 1;

            foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
            {
                // All entries for this period, on any day. There can be more than one per day, and
                // AddDataControl merges those into one cell.
                DataRow[] drows = dtTimeTable.Select("period='" + dr["period"].ToString() + "'");

                foreach (DataRow drow in drows)
                {
                    // Data rows follow the day code's position in Workingday, as the day headers
                    // do. Example: Su,Mo,Tu,We,Th puts Su in row 1 and Mo in row 2. Days not
                    // listed in Workingday and codes outside Mo to Su are skipped.
                    if (Array.IndexOf(Days, drow["cDay"].ToString()) < 0)
                        continue;

                    // Each branch places the entry in row Array.IndexOf(Days, code) + 1. Example:
                    // with Days "Mo,Tu,We", a "Tu" entry for the third period goes to row 2,
                    // column 3. The shortname value goes in the first label and sht_name in the
                    // second.
                    if (drow["cDay"].ToString() == "Mo")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "Mo") + 1, i);
                    }
                    else if (drow["cDay"].ToString() == "Tu")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "Tu") + 1, i);
                    }
                    else if (drow["cDay"].ToString() == "We")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "We") + 1, i);
                    }
                    else if (drow["cDay"].ToString() == "Th")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "Th") + 1, i);
                    }
                    else if (drow["cDay"].ToString() == "Fr")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "Fr") + 1, i);
                    }
                    else if (drow["cDay"].ToString() == "Sa")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "Sa") + 1, i);
                    }
                    else if (drow["cDay"].ToString() == "Su")
                    {
                        AddDataControl(drow["shortname"].ToString(), drow["sht_name"].ToString(), Array.IndexOf(Days, "Su") + 1, i);
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Puts one timetable entry into the cell at (Row, Col). The first call for a cell creates
        /// a panel with two stacked labels. Later calls for the same cell add to those labels. Row
        /// and Col are grid indexes, and ShowPeriodButton_Click has already sized the grid to
        /// contain them.
        /// </summary>
        private void AddDataControl(string Subject, string Tutor, int Row, int Col)
        {
            // GetControlFromPosition takes the column first and the row second. It returns null
            // when no control sits in that cell yet.
            Control c = TimeTableLayoutPanel.GetControlFromPosition(Col, Row);
             

            // No control in the cell means this is the first entry for this day and period.
            if (c == null)
            {

                FlowLayoutPanel flpPanel = new FlowLayoutPanel();
                flpPanel.BackColor = Color.WhiteSmoke;
                flpPanel.Dock = DockStyle.Fill;
                flpPanel.FlowDirection = FlowDirection.TopDown;
                flpPanel.ForeColor = Color.Black;
                flpPanel.Margin = new Padding(1);
                // The panel and its two labels share LabelNumber as a name suffix, with the
                // prefixes "x", "y" and "z".
                flpPanel.Name = "x" + LabelNumber;

                Label lblSubject = new Label();
                lblSubject.AutoSize = true;
                lblSubject.ForeColor = Color.Black;
                lblSubject.Margin = new Padding(3, 5, 3, 10);
                lblSubject.Text = Subject;
                lblSubject.Name = "y" + LabelNumber;

                Label lblTutor = new Label();
                lblTutor.AutoSize = true;
                lblTutor.ForeColor = Color.Black;
                lblTutor.Margin = new Padding(3, 0, 3, 0);
                lblTutor.Text = Tutor;
                lblTutor.Name = "z" + LabelNumber;

                // The first argument's label is added first, so it sits on top and is Controls[0].
                // The update branch below relies on this order.
                flpPanel.Controls.Add(lblSubject);
                flpPanel.Controls.Add(lblTutor);

                TimeTableLayoutPanel.Controls.Add(flpPanel);
                TimeTableLayoutPanel.SetRow(flpPanel, Row);
                TimeTableLayoutPanel.SetColumn(flpPanel, Col);

                // Advances the counter only when a new cell is created. Merges into an existing
                // cell create nothing new, so they leave it unchanged.
                LabelNumber++;
            }
            else
            {
                // FlowLayoutPanel derives from Panel, so the cast holds. Controls[0] is the
                // first-argument label and Controls[1] the second-argument label, because of the
                // add order above.
                Panel pnl = (Panel)c;

                // A later entry for an occupied cell adds each line to its label's comma list
                // unless that list already holds it, as the printout does. Example: ("A","x")
                // then ("A","y") gives A over "x,y", and ("B","z") after that gives "A,B" over
                // "x,y,z".
                if (!("," + pnl.Controls[1].Text + ",").Contains("," + Tutor + ","))
                {
                    pnl.Controls[1].Text = pnl.Controls[1].Text + "," + Tutor;
                }
                if (!("," + pnl.Controls[0].Text + ",").Contains("," + Subject + ","))
                {
                    pnl.Controls[0].Text = pnl.Controls[0].Text + "," + Subject;
                }
            }
        }

        /// <summary>
        /// Writes the selected class's timetable to a landscape Word document and opens it. The
        /// layout matches Show: row 0 holds the periods, column 0 the days. Cells, however, are
        /// filled by gathering all entries for a day and period at once, rather than merging them
        /// call by call.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            if (ClassComboBox.SelectedValue == null)
                return;

            WordDocument objword = new WordDocument(WordDocumentFormat.Letter_8_5x11_Horizontal);
            School_InfoClass_Properties School = TimeTable.Database.School_InfoClass.GetSchoolInfo();
            
            // The school name at 18 point, the place at 12 point and a title at 16 point are
            // centred. The class line after them is left-aligned and bold.
            objword.SetTextAlign(WordTextAlign.Center);
            objword.SetFontBackgroundColor();
            objword.SetForegroundColor(Color.Black);
            objword.SetFont(new Font("Arial", 18));
            objword.WriteLine(School.school_name);
            objword.SetFont(new Font("Arial", 12));
            objword.WriteLine(School.Place);
            objword.WriteLine();
            objword.SetFont(new Font("Arial", 16));
            objword.WriteLine("CLASS TIME TABLE");
            objword.SetTextAlign(WordTextAlign.Left);
            objword.SetFont(new Font("Arial", 12, FontStyle.Bold));
            objword.WriteLine();
            objword.WriteLine();

            // ClassComboBox.Text is the shown value, which Load bound to cls_id.
            objword.WriteLine("CLASS: " + ClassComboBox.Text);

            objword.WriteLine();

            string[] Days = School.Workingday.Split(',');

            DataTable dtPeriods = PeriodsClass.GetPeriods().Tables[0];

            // The table has one row per working day plus a header row, and one column per period
            // plus the day column. Example: 5 days and 8 periods give 6 rows by 9 columns.
            WordTable wtbl = objword.NewTable(new Font("Arial", 12), Color.Black, Days.Length + 1, dtPeriods.Select("Period_Type='Period'").Length + 1, 5);

            // Row 0 is the period header row, so day names start at row 1.
            int i = 1;

            string day = "";

            // As on screen, row i follows the position in Workingday, and so do the cells below.
            foreach (string rowitem in Days)
            {
                if (rowitem == "Mo")
                    day = "Mon";
                else if (rowitem == "Tu")
                    day = "Tue";
                else if (rowitem == "We")
                    day = "Wed";
                else if (rowitem == "Th")
                    day = "Thu";
                else if (rowitem == "Fr")
                    day = "Fri";
                else if (rowitem == "Sa")
                    day = "Sat";
                else if (rowitem == "Su")
                    day = "Sun";


                // Writes the three-letter day name, bold and centred, into column 0 of row i.
                wtbl.Rows[i][0].SetFont(new Font("Arial", 12, FontStyle.Bold));
                wtbl.Rows[i][0].SetTextAlign(WordTextAlign.Center);
                wtbl.Rows[i][0].Write(day);
                i++;
            }

            // Column 0 holds the day names, so period headers start at column 1, in the same
            // filtered order that the cell pass below uses.
            i = 1;
            
            foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
            { 
                // Only 'Period' rows pass the filter, so this first branch writes each header
                // cell: bold 10-point text with the period value, then "start - end", with padding
                // 5.
                if (dr["Period_Type"].ToString() == "Period")
                {
                    wtbl.Rows[0][i].SetFont(new Font("Arial", 10, FontStyle.Bold));
                    wtbl.Rows[0][i].SetTextAlign(WordTextAlign.Center);
                    wtbl.Rows[0][i].Write(dr["period"].ToString() + '\n' + dr["st_time"].ToString() + " - " + dr["end_time"].ToString());
                    wtbl.Rows[0][i].SetCellPadding(5);
                }
                else if (dr["Period_Type"].ToString() == "Break")
                {
                    wtbl.Rows[0][i].SetTextAlign(WordTextAlign.Center);
                    wtbl.Rows[0][i].Write(dr["period"].ToString() + '\n' + dr["st_time"].ToString() + " - " + dr["end_time"].ToString());
                }
                else if (dr["Period_Type"].ToString() == "Lunch")
                {
                    wtbl.Rows[0][i].SetTextAlign(WordTextAlign.Center);
                    wtbl.Rows[0][i].Write(dr["period"].ToString() + '\n' + dr["st_time"].ToString() + " - " + dr["end_time"].ToString());
                }

                i++;
            }

            // Records which day codes already have a cell written for the current period. It is
            // cleared for each period, so each day gets one write per period column.
            SortedList slDays = new SortedList();            

            DataTable dtTimeTable = TimeTableClass.GetTimeTable(ClassComboBox.SelectedValue.ToString());


            i = 1;

            foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
            {
                slDays.Clear();
                // All timetable entries for this period across all days. Each day is handled once,
                // the first time one of its rows turns up here.
                DataRow[] drows = dtTimeTable.Select("period='" + dr["period"].ToString() + "'");

                foreach (DataRow drow in drows)
                {
                    // A day not listed in Workingday has no row in the table.
                    if (Array.IndexOf(Days, drow["cDay"].ToString()) < 0)
                        continue;

                    if (drow["cDay"].ToString() == "Mo")
                    {
                        // The first row seen for Monday builds the whole cell from a separate
                        // Select that fetches every Monday entry for this period. Later Monday
                        // rows find the key and are skipped.
                        if (!slDays.ContainsKey("Mo"))
                        {
                            slDays.Add("Mo", "Y");

                            string Subject = "";
                            string Tutor = "";

                            // Gathers every entry for this day and period into one comma list. The
                            // Contains check on "," + value + "," drops repeats. Example: rows
                            // (T1, M) and (T2, M) give Tutor "T1,T2" and Subject "M". The leading
                            // comma keeps a value that is the tail of one already listed (such as
                            // "A" after "BA").
                            DataRow[] drowtts = dtTimeTable.Select("cDay='Mo' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            // Removes the trailing comma that each append leaves behind. Example:
                            // "T1,T2," becomes "T1,T2".
                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "Mo") + 1][i].SetTextAlign(WordTextAlign.Center);
                            // The cell shows the shortname list over the sht_name list, in upper
                            // case, on two lines. Its row is the day's position in Days plus 1,
                            // and its column is this period's i.
                            wtbl.Rows[Array.IndexOf(Days, "Mo") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                    else if (drow["cDay"].ToString() == "Tu")
                    {
                        // Tuesday follows the same steps as Monday: mark the day, gather all its
                        // entries for this period, trim, then write row IndexOf("Tu") + 1.
                        if (!slDays.ContainsKey("Tu"))
                        {
                            slDays.Add("Tu", "Y");

                            string Subject = "";
                            string Tutor = "";

                            DataRow[] drowtts = dtTimeTable.Select("cDay='Tu' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "Tu") + 1][i].SetTextAlign(WordTextAlign.Center);

                            wtbl.Rows[Array.IndexOf(Days, "Tu") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                    else if (drow["cDay"].ToString() == "We")
                    {
                        // Wednesday: the same gather-and-write as Monday, keyed on "We".
                        if (!slDays.ContainsKey("We"))
                        {
                            slDays.Add("We", "Y");

                            string Subject = "";
                            string Tutor = "";

                            DataRow[] drowtts = dtTimeTable.Select("cDay='We' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "We") + 1][i].SetTextAlign(WordTextAlign.Center);

                            wtbl.Rows[Array.IndexOf(Days, "We") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                    else if (drow["cDay"].ToString() == "Th")
                    {
                        // Thursday: the same gather-and-write as Monday, keyed on "Th".
                        if (!slDays.ContainsKey("Th"))
                        {
                            slDays.Add("Th", "Y");

                            string Subject = "";
                            string Tutor = "";

                            DataRow[] drowtts = dtTimeTable.Select("cDay='Th' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "Th") + 1][i].SetTextAlign(WordTextAlign.Center);

                            wtbl.Rows[Array.IndexOf(Days, "Th") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                    else if (drow["cDay"].ToString() == "Fr")
                    {
                        // Friday: the same gather-and-write as Monday, keyed on "Fr".
                        if (!slDays.ContainsKey("Fr"))
                        {
                            slDays.Add("Fr", "Y");

                            string Subject = "";
                            string Tutor = "";

                            DataRow[] drowtts = dtTimeTable.Select("cDay='Fr' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "Fr") + 1][i].SetTextAlign(WordTextAlign.Center);

                            wtbl.Rows[Array.IndexOf(Days, "Fr") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                    else if (drow["cDay"].ToString() == "Sa")
                    {
                        // Saturday: the same gather-and-write as Monday, keyed on "Sa".
                        if (!slDays.ContainsKey("Sa"))
                        {
                            slDays.Add("Sa", "Y");

                            string Subject = "";
                            string Tutor = "";

                            DataRow[] drowtts = dtTimeTable.Select("cDay='Sa' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "Sa") + 1][i].SetTextAlign(WordTextAlign.Center);

                            wtbl.Rows[Array.IndexOf(Days, "Sa") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                    else if (drow["cDay"].ToString() == "Su")
                    {
                        // Sunday: the same gather-and-write as Monday, keyed on "Su".
                        if (!slDays.ContainsKey("Su"))
                        {
                            slDays.Add("Su", "Y");

                            string Subject = "";
                            string Tutor = "";

                            DataRow[] drowtts = dtTimeTable.Select("cDay='Su' and period='" + dr["period"].ToString() + "'");

                            foreach (DataRow drowtt in drowtts)
                            {
                                if (!("," + Tutor).Contains("," + drowtt["shortname"].ToString() + ","))
                                    Tutor = Tutor + drowtt["shortname"].ToString() + ",";

                                if (!("," + Subject).Contains("," + drowtt["sht_name"].ToString() + ","))
                                    Subject = Subject + drowtt["sht_name"].ToString() + ",";
                            }

                            if (Tutor.Length > 1)
                                Tutor = Tutor.Substring(0, Tutor.Length - 1);
                            if (Subject.Length > 1)
                                Subject = Subject.Substring(0, Subject.Length - 1);

                            wtbl.Rows[Array.IndexOf(Days, "Su") + 1][i].SetTextAlign(WordTextAlign.Center);

                            wtbl.Rows[Array.IndexOf(Days, "Su") + 1][i].Write(Tutor.ToUpper() + '\n' + Subject.ToUpper());
                        }
                    }
                }

                i++;
            }

            // Gives every row, the header row included, the same height of 1000 in WordTable's
            // units.
            for (int j = 0; j < Days.Length+1; j++)
            {
                wtbl.Rows[j].SetRowHeight(1000);
            }

            // Draws a thin black border on all four sides of every cell, the header row and the
            // day column included.
            for (int j = 0; j < Days.Length+1; j++)
            {
                for (int k = 0; k < dtPeriods.Select("Period_Type='Period'").Length+1; k++)
                    wtbl.Cell(j, k).SetBorders(Color.Black, 1, true, true, true, true);
            }

            // Then draws a thicker red border, width 2, around the table as a whole.
            wtbl.SetBorders(Color.Red, 2, true, true, true, true);

            // The width passed grows with the column count, 1300 per column. Example: 8 periods
            // give 9 × 1300 = 11700.
            wtbl.SaveToDocument((dtPeriods.Select("Period_Type='Period'").Length + 1) * 1300, 0);

            objword.WriteLine();

            // The file always goes to ClassTimeTable.doc in the application's startup folder,
            // whichever class is printed.
            objword.SaveToFile(System.Windows.Forms.Application.StartupPath + @"\ClassTimeTable.doc");
            // Process.Start with a file path opens the saved document in the program the system
            // links to that file type.
            System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + @"\ClassTimeTable.doc");
        }

        /// <summary>
        /// Disposes the designer's component container, then lets Form dispose the controls it
        /// owns, the grid cells among them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the designer layout. The grid's preset 9 columns, 8 rows and their styles are
        /// replaced each time Show runs. GrowStyle FixedSize holds the grid to RowCount ×
        /// ColumnCount. MainPanel scrolls the grid when it is larger than the panel. The Show and
        /// Print clicks and the form's Load event are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.ClassComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TimeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.ShowPeriodButton = new VistaButton();
            this.PrintButton = new VistaButton();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ClassComboBox
            // 
            this.ClassComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClassComboBox.FormattingEnabled = true;
            this.ClassComboBox.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
            this.ClassComboBox.Location = new System.Drawing.Point(85, 17);
            this.ClassComboBox.Name = "ClassComboBox";
            this.ClassComboBox.Size = new System.Drawing.Size(121, 23);
            this.ClassComboBox.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 15);
            this.label1.TabIndex = 16;
            this.label1.Text = "&Class:";
            // 
            // TimeTableLayoutPanel
            // 
            this.TimeTableLayoutPanel.BackColor = System.Drawing.Color.Gainsboro;
            this.TimeTableLayoutPanel.ColumnCount = 9;
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.TimeTableLayoutPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TimeTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.TimeTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this.TimeTableLayoutPanel.Name = "TimeTableLayoutPanel";
            this.TimeTableLayoutPanel.RowCount = 8;
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.TimeTableLayoutPanel.Size = new System.Drawing.Size(850, 400);
            this.TimeTableLayoutPanel.TabIndex = 33;
            // 
            // MainPanel
            // 
            this.MainPanel.AutoScroll = true;
            this.MainPanel.Controls.Add(this.TimeTableLayoutPanel);
            this.MainPanel.Location = new System.Drawing.Point(15, 54);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(870, 420);
            this.MainPanel.TabIndex = 34;
            // 
            // ShowPeriodButton
            // 
            this.ShowPeriodButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ShowPeriodButton.Location = new System.Drawing.Point(220, 17);
            this.ShowPeriodButton.Name = "ShowPeriodButton";
            this.ShowPeriodButton.Size = new System.Drawing.Size(60, 23);
            this.ShowPeriodButton.TabIndex = 32;
            this.ShowPeriodButton.Text = "&Show";
            this.ShowPeriodButton.UseVisualStyleBackColor = true;
            this.ShowPeriodButton.Click += new System.EventHandler(this.ShowPeriodButton_Click);
            // 
            // PrintButton
            // 
            this.PrintButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PrintButton.Location = new System.Drawing.Point(286, 16);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new System.Drawing.Size(60, 23);
            this.PrintButton.TabIndex = 35;
            this.PrintButton.Text = "&Print";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // ViewTimeTableForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(252)))), ((int)(((byte)(244)))));
            this.ClientSize = new System.Drawing.Size(909, 618);
            this.Controls.Add(this.PrintButton);
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.ShowPeriodButton);
            this.Controls.Add(this.ClassComboBox);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewTimeTableForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "View TimeTable";
            this.Load += new System.EventHandler(this.ViewTimeTableForm_Load);
            this.MainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
