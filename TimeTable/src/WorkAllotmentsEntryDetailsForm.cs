/*
 * Shows work allotments for a tutor filter in a read-only grid, and on request writes the same
 * rows into a Word table that it saves and opens. On Load, FillWorkLoad fetches a DataTable from
 * TimeTableClass.WorkAllotmentEntryDetails using the query held in TutorTextBox.Tag, keeps it in
 * WorkAllotments and binds the grid to it. ChooseButton_Click runs TutorIdsForm, puts the chosen
 * name in the box's Text and the query in its Tag, then refills. PrintButton_Click does not query
 * again; it reads the table cached by the last fill, so the printout matches what the grid shows.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Word.Net;
using TimeTable.Database;

namespace TimeTable
{ 
    /// <summary>
    /// Lists work allotments for one tutor or all, and prints them as a Word document.
    /// </summary>
    public class WorkAllotmentsEntryDetailsForm : Form
    {
       /// <summary>
       /// Set by every FillWorkLoad and read by PrintButton_Click, so printing depends on Load
       /// having filled it first.
       /// </summary>
       private DataTable WorkAllotments;
        private VistaButton PrintButton;
        private DataGridView WorkAllotmentsDataGridView;
        private Label label1;
        private TextBox TutorTextBox;
        private VistaButton ChooseButton;
        /// <summary>
        /// These five grid columns bind by DataPropertyName to the fields ClassId, Subject,
        /// Periods, CombinedClass and CombinedTutor, which the print code also reads by name.
        /// </summary>
        private DataGridViewTextBoxColumn ClassId;
        private DataGridViewTextBoxColumn Subject;
        private DataGridViewTextBoxColumn Periods;
        private DataGridViewTextBoxColumn CombinedClass;
        private DataGridViewTextBoxColumn CombinedTutor;
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public WorkAllotmentsEntryDetailsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the first fill uses the designer's Tag value
        /// "All".
        /// </summary>
        private void WorkAllotmentsEntryDetailsForm_Load(object sender, EventArgs e)
        {
            FillWorkLoad();
        }

        /// <summary>
        /// Reloads the list for the current filter and rebinds the grid. Called on load and after
        /// each choice.
        /// </summary>
        private void FillWorkLoad()
        {
            // The filter is read from the Tag, not the Text. The designer sets it to "All" and
            // ChooseButton_Click replaces it with the chosen query, so the box can show a name
            // while the Tag holds the query.
            WorkAllotments = TimeTableClass.WorkAllotmentEntryDetails(TutorTextBox.Tag.ToString());
            // Without this the grid would add a column for every table field. Only the designer
            // columns are shown, each bound by DataPropertyName.
            WorkAllotmentsDataGridView.AutoGenerateColumns = false;
            // Each refill binds a new table, which replaces the previous one as the grid's source.
            WorkAllotmentsDataGridView.DataSource = WorkAllotments;

        }
        private void PrintButton_Click(object sender, EventArgs e)
        {
            // With no rows, nothing is built or saved and the last document is left as it was.
            if (WorkAllotments.Rows.Count == 0)
            {
                MessageBox.Show("No Data Found", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The heading is written first, then the table, a blank line and page numbering.
            WordDocument NDoc = new WordDocument(WordDocumentFormat.Letter_8_5x11);
            // Supplies the school name and place written as the first two heading lines.
            School_InfoClass_Properties Info = School_InfoClass.GetSchoolInfo();

            // TextFont and TextFont_B are shared by every table cell and are disposed only after
            // the file is saved.
            Font TextFont = new Font("Arial", 12, System.Drawing.FontStyle.Regular);
            Font TextFont_B = new Font("Arial", 12, System.Drawing.FontStyle.Bold);

            // The alignment and colours set here stay in force for every heading line below.
            NDoc.SetTextAlign(WordTextAlign.Center);
            NDoc.SetFontBackgroundColor();
            NDoc.SetForegroundColor(Color.Black);
            NDoc.SetFont(new Font("Arial", 18));
            NDoc.WriteLine(Info.school_name);
            NDoc.SetFont(TextFont);
            NDoc.WriteLine(Info.Place);
            NDoc.WriteLine();
            // The title gets its own 16-point font after the 12-point place line.
            NDoc.SetFont(new Font("Arial", 16));
            NDoc.WriteLine("WORK ALLOTMENTS ENTRY");

            // Rows.Count + 1 leaves row 0 for the header, and the 5 columns match the five header
            // cells written below.
            WordTable NTable = NDoc.NewTable(new Font("Arial", 12), Color.Black, WorkAllotments.Rows.Count + 1, 5, 5);
            // Each header cell gets the bold font and left alignment before its text is written.
            NTable.Rows[0][0].SetFont(TextFont_B);
            NTable.Rows[0][0].SetTextAlign(WordTextAlign.Left);
            NTable.Rows[0][0].Write("Class");
            NTable.Rows[0][1].SetFont(TextFont_B);
            NTable.Rows[0][1].SetTextAlign(WordTextAlign.Left);
            NTable.Rows[0][1].Write("Subject");
            NTable.Rows[0][2].SetFont(TextFont_B);
            NTable.Rows[0][2].SetTextAlign(WordTextAlign.Left);
            NTable.Rows[0][2].Write("Periods");
            NTable.Rows[0][3].SetFont(TextFont_B);
            NTable.Rows[0][3].SetTextAlign(WordTextAlign.Left);
            NTable.Rows[0][3].Write("Combined Class");
            NTable.Rows[0][4].SetFont(TextFont_B);
            NTable.Rows[0][4].SetTextAlign(WordTextAlign.Left);
            NTable.Rows[0][4].Write("Combined Tutor");

            // Header cells get 1-wide black borders with only the first two side flags set, while
            // body cells get width 0 with every flag off.
            NTable.Cell(0, 0).SetBorders(Color.Black, 1, true, true, false, false);
            NTable.Cell(0, 1).SetBorders(Color.Black, 1, true, true, false, false);
            NTable.Cell(0, 2).SetBorders(Color.Black, 1, true, true, false, false);
            NTable.Cell(0, 3).SetBorders(Color.Black, 1, true, true, false, false);
            NTable.Cell(0, 4).SetBorders(Color.Black, 1, true, true, false, false);




            // Height 500 is also used for class heading rows, so headings line up with the header.
            NTable.Rows[0].SetRowHeight(500);
            // Starts at 1 because table row 0 holds the header.
            int RowIndex = 1;
            foreach (DataRow row in WorkAllotments.Rows)
            {
               
                // A row with no Subject but a ClassId is a class heading. It is written bold
                // across four merged cells, with no subject details.
                if (row["Subject"] is DBNull && !(row["ClassId"] is DBNull))
                {
                    NTable.Rows[RowIndex][0].SetFont(TextFont_B);
                    NTable.Rows[RowIndex][0].SetTextAlign(WordTextAlign.Left);
                    // A span of 4 covers columns 0 to 3, leaving column 4 as its own cell. For
                    // example, a row with ClassId "X" and a null Subject prints "X" in bold across
                    // the first four columns.
                    NTable.Rows[RowIndex][0].ColSpan = 4;
                    NTable.Rows[RowIndex][0].Write(row["ClassId"].ToString());
                    NTable.Rows[RowIndex].SetRowHeight(500);
                    NTable.Cell(RowIndex, 0).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 1).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 2).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 3).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 4).SetBorders(Color.Black, 0, false, false, false, false);
              
                }
                else if (!(row["Subject"] is DBNull))
                {
               
                // Null fields print as empty text, because DBNull.ToString returns an empty
                // string, so a detail row with a null Periods still fills all five cells.
                NTable.Rows[RowIndex][0].SetFont(TextFont);
                NTable.Rows[RowIndex][0].SetTextAlign(WordTextAlign.Left);
                NTable.Rows[RowIndex][0].Write(row["ClassId"].ToString());
                NTable.Rows[RowIndex][1].SetFont(TextFont);
                NTable.Rows[RowIndex][1].SetTextAlign(WordTextAlign.Left);
                NTable.Rows[RowIndex][1].Write(row["Subject"].ToString());
                NTable.Rows[RowIndex][2].SetFont(TextFont);
                NTable.Rows[RowIndex][2].SetTextAlign(WordTextAlign.Left);
                NTable.Rows[RowIndex][2].Write(row["Periods"].ToString());
                NTable.Rows[RowIndex][3].SetFont(TextFont);
                NTable.Rows[RowIndex][3].SetTextAlign(WordTextAlign.Left);
                NTable.Rows[RowIndex][3].Write(row["CombinedClass"].ToString());
                NTable.Rows[RowIndex][4].SetFont(TextFont);
                NTable.Rows[RowIndex][4].SetTextAlign(WordTextAlign.Left);
                NTable.Rows[RowIndex][4].Write(row["CombinedTutor"].ToString());


                    // The table-wide border is set only after the loop, so it comes after these
                    // per-cell settings.
                    NTable.Cell(RowIndex, 0).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 1).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 2).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 3).SetBorders(Color.Black, 0, false, false, false, false);
                    NTable.Cell(RowIndex, 4).SetBorders(Color.Black, 0, false, false, false, false);
                }
                     // RowIndex advances for every data row, so table row i+1 always matches data
                     // row i. A row with neither Subject nor ClassId leaves an empty table row.
                     RowIndex++;
            }
            // The widths 10, 20, 15, 30 and 25 add up to 100.
            NTable.Columns[0].SetWidth(10);
            NTable.Columns[1].SetWidth(20);
            NTable.Columns[2].SetWidth(15);
            NTable.Columns[3].SetWidth(30);
            NTable.Columns[4].SetWidth(25);
            
            // A red border of width 2 with all four flags set, applied once all rows are written.
            NTable.SetBorders(Color.Red, 2, true, true, true, true);

            // Every cell is filled and styled before this call places the table into NDoc, so the
            // WriteLine after it follows the table.
            NTable.SaveToDocument(10000, 0);
            NDoc.WriteLine();
            NDoc.SetPageNumbering(1);
            // The path is fixed beside the program, so every print goes to the same file.
            // Process.Start then opens it with the program associated with .doc files.
            NDoc.SaveToFile(Application.StartupPath + "\\WorkAllotments.doc");
            // Disposed only after SaveToFile, since every cell written above used these two fonts.
            TextFont.Dispose();
            TextFont_B.Dispose();
            // Opens the same path that SaveToFile wrote just above.
            System.Diagnostics.Process.Start(Application.StartupPath + "\\WorkAllotments.doc");

        }
        private void ChooseButton_Click(object sender, EventArgs e)
        {
            // A new dialog is made on each click and disposed once its two properties have been
            // read.
            TutorIdsForm TForm = new TutorIdsForm();
            // Seed the dialog with the current choice.
            TForm.TutorSelected = TutorTextBox.Text;
            TForm.ShowDialog();
            // The dialog's chosen name becomes the visible filter, and TutorQuery on the next line
            // becomes the query.
            TutorTextBox.Text = TForm.TutorSelected;
            // Set the Text and Tag from the dialog before refilling, because FillWorkLoad reads
            // the Tag.
            TutorTextBox.Tag = TForm.TutorQuery;
            // Disposed only after TutorSelected and TutorQuery have both been read.
            TForm.Dispose();
            FillWorkLoad();
        }

        #region Disposing Components

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Forms Designer generated code

        /// <summary>
        /// Both the grid and the text box are read-only and the grid allows no added or deleted
        /// rows, so the filter changes only through ChooseButton. Text and Tag both start as "All".
        /// </summary>
        private void InitializeComponent()
        {
            this.WorkAllotmentsDataGridView = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.TutorTextBox = new System.Windows.Forms.TextBox();
            this.ClassId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Subject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Periods = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CombinedClass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CombinedTutor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChooseButton = new TimeTable.VistaButton();
            this.PrintButton = new TimeTable.VistaButton();
            ((System.ComponentModel.ISupportInitialize)(this.WorkAllotmentsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // WorkAllotmentsDataGridView
            // 
            this.WorkAllotmentsDataGridView.AllowUserToAddRows = false;
            this.WorkAllotmentsDataGridView.AllowUserToDeleteRows = false;
            this.WorkAllotmentsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.WorkAllotmentsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ClassId,
            this.Subject,
            this.Periods,
            this.CombinedClass,
            this.CombinedTutor});
            this.WorkAllotmentsDataGridView.Location = new System.Drawing.Point(12, 34);
            this.WorkAllotmentsDataGridView.Name = "WorkAllotmentsDataGridView";
            this.WorkAllotmentsDataGridView.ReadOnly = true;
            this.WorkAllotmentsDataGridView.Size = new System.Drawing.Size(735, 450);
            this.WorkAllotmentsDataGridView.TabIndex = 37;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 16);
            this.label1.TabIndex = 38;
            this.label1.Text = "Tutors:";
            // 
            // TutorTextBox
            // 
            this.TutorTextBox.BackColor = System.Drawing.Color.WhiteSmoke;
            this.TutorTextBox.Location = new System.Drawing.Point(63, 6);
            this.TutorTextBox.Name = "TutorTextBox";
            this.TutorTextBox.ReadOnly = true;
            this.TutorTextBox.Size = new System.Drawing.Size(309, 22);
            this.TutorTextBox.TabIndex = 39;
            this.TutorTextBox.Tag = "All";
            this.TutorTextBox.Text = "All";
            // 
            // ClassId
            // 
            this.ClassId.DataPropertyName = "ClassId";
            this.ClassId.HeaderText = "Class";
            this.ClassId.Name = "ClassId";
            this.ClassId.ReadOnly = true;
            this.ClassId.Width = 150;
            // 
            // Subject
            // 
            this.Subject.DataPropertyName = "Subject";
            this.Subject.HeaderText = "Subject";
            this.Subject.Name = "Subject";
            this.Subject.ReadOnly = true;
            this.Subject.Width = 150;
            // 
            // Periods
            // 
            this.Periods.DataPropertyName = "Periods";
            this.Periods.HeaderText = "Periods";
            this.Periods.Name = "Periods";
            this.Periods.ReadOnly = true;
            this.Periods.Width = 70;
            // 
            // CombinedClass
            // 
            this.CombinedClass.DataPropertyName = "CombinedClass";
            this.CombinedClass.HeaderText = "Combined Class";
            this.CombinedClass.Name = "CombinedClass";
            this.CombinedClass.ReadOnly = true;
            this.CombinedClass.Width = 150;
            // 
            // CombinedTutor
            // 
            this.CombinedTutor.DataPropertyName = "CombinedTutor";
            this.CombinedTutor.HeaderText = "Combined Tutor";
            this.CombinedTutor.Name = "CombinedTutor";
            this.CombinedTutor.ReadOnly = true;
            this.CombinedTutor.Width = 150;
            // 
            // ChooseButton
            // 
            this.ChooseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ChooseButton.Location = new System.Drawing.Point(378, 6);
            this.ChooseButton.Name = "ChooseButton";
            this.ChooseButton.Size = new System.Drawing.Size(25, 23);
            this.ChooseButton.TabIndex = 40;
            this.ChooseButton.Text = "...";
            this.ChooseButton.UseVisualStyleBackColor = true;
            this.ChooseButton.Click += new System.EventHandler(this.ChooseButton_Click);
            // 
            // PrintButton
            // 
            this.PrintButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PrintButton.Location = new System.Drawing.Point(409, 6);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new System.Drawing.Size(60, 23);
            this.PrintButton.TabIndex = 36;
            this.PrintButton.Text = "&Print";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // WorkAllotmentsEntryDetailsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(252)))), ((int)(((byte)(244)))));
            this.ClientSize = new System.Drawing.Size(760, 496);
            this.Controls.Add(this.ChooseButton);
            this.Controls.Add(this.TutorTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.WorkAllotmentsDataGridView);
            this.Controls.Add(this.PrintButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkAllotmentsEntryDetailsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Work Allotments";
            this.Load += new System.EventHandler(this.WorkAllotmentsEntryDetailsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.WorkAllotmentsDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
