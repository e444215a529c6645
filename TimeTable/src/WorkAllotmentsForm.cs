/*
 * Shows work allotments for all classes or for one chosen class in a read-only grid, and can write
 * them out as a Word table. On load, and again after each class choice, FillWorkLoad passes the
 * query kept in ClassTextBox.Tag to TimeTableClass.WorkAllotmentDetails. It binds the returned
 * DataTable to five designer columns by DataPropertyName. The same table, held in WorkAllotments,
 * is what PrintButton_Click walks, so a printout always matches the last fill. Print tells rows
 * apart only by which of ClassId, Subject and Tutors are DBNull, giving class heading rows,
 * subject detail rows and total rows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

using Word.Net;
using TimeTable.Database;

namespace TimeTable
{
    public class WorkAllotmentsForm : Form
    {
        private VistaButton PrintButton;
        private DataGridView WorkAllotmentsDataGridView;
        private Label label1;
        private TextBox ClassTextBox;
        private VistaButton ChooseButton;
        private DataGridViewTextBoxColumn ClassId;
        private DataGridViewTextBoxColumn Subject;
        private DataGridViewTextBoxColumn Tutors;
        private DataGridViewTextBoxColumn Periods;
        private DataGridViewTextBoxColumn Alloted;
        private IContainer components = null;

        /// <summary>
        /// Filled by FillWorkLoad and read by PrintButton_Click; each refill replaces it, so the
        /// grid and the printout share one table.
        /// </summary>
        DataTable WorkAllotments;

        public WorkAllotmentsForm()
        {
            InitializeComponent();
        }

        private void WorkAllotmentsForm_Load(object sender, EventArgs e)
        {
            FillWorkLoad();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ClassTextBox starts with both Text and Tag set to "All", so the first fill from Load
        /// queries with "All". The grid and all its columns are read-only, and adding or deleting
        /// rows is turned off.
        /// </summary>
        private void InitializeComponent()
        {
            this.WorkAllotmentsDataGridView = new DataGridView();
            this.label1 = new Label();
            this.ClassTextBox = new TextBox();
            this.ChooseButton = new VistaButton();
            this.PrintButton = new VistaButton();
            this.ClassId = new DataGridViewTextBoxColumn();
            this.Subject = new DataGridViewTextBoxColumn();
            this.Tutors = new DataGridViewTextBoxColumn();
            this.Periods = new DataGridViewTextBoxColumn();
            this.Alloted = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.WorkAllotmentsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // WorkAllotmentsDataGridView
            // 
            this.WorkAllotmentsDataGridView.AllowUserToAddRows = false;
            this.WorkAllotmentsDataGridView.AllowUserToDeleteRows = false;
            this.WorkAllotmentsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.WorkAllotmentsDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.ClassId,
                this.Subject,
                this.Tutors,
                this.Periods,
                this.Alloted});
            this.WorkAllotmentsDataGridView.Location = new Point(12, 34);
            this.WorkAllotmentsDataGridView.Name = "WorkAllotmentsDataGridView";
            this.WorkAllotmentsDataGridView.ReadOnly = true;
            this.WorkAllotmentsDataGridView.Size = new Size(735, 450);
            this.WorkAllotmentsDataGridView.TabIndex = 37;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(45, 16);
            this.label1.TabIndex = 38;
            this.label1.Text = "Class:";
            // 
            // ClassTextBox
            // 
            this.ClassTextBox.BackColor = Color.WhiteSmoke;
            this.ClassTextBox.Location = new Point(63, 6);
            this.ClassTextBox.Name = "ClassTextBox";
            this.ClassTextBox.ReadOnly = true;
            this.ClassTextBox.Size = new Size(79, 22);
            this.ClassTextBox.TabIndex = 39;
            this.ClassTextBox.Tag = "All";
            this.ClassTextBox.Text = "All";
            // 
            // ChooseButton
            // 
            this.ChooseButton.FlatStyle = FlatStyle.Flat;
            this.ChooseButton.Location = new Point(148, 5);
            this.ChooseButton.Name = "ChooseButton";
            this.ChooseButton.Size = new Size(25, 23);
            this.ChooseButton.TabIndex = 40;
            this.ChooseButton.Text = "...";
            this.ChooseButton.UseVisualStyleBackColor = true;
            this.ChooseButton.Click += new EventHandler(this.ChooseButton_Click);
            // 
            // PrintButton
            // 
            this.PrintButton.FlatStyle = FlatStyle.Flat;
            this.PrintButton.Location = new Point(179, 5);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new Size(60, 23);
            this.PrintButton.TabIndex = 36;
            this.PrintButton.Text = "&Print";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new EventHandler(this.PrintButton_Click);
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
            // Tutors
            // 
            this.Tutors.DataPropertyName = "Tutors";
            this.Tutors.HeaderText = "Tutors";
            this.Tutors.Name = "Tutors";
            this.Tutors.ReadOnly = true;
            this.Tutors.Width = 230;
            // 
            // Periods
            // 
            this.Periods.DataPropertyName = "Periods";
            this.Periods.HeaderText = "Periods";
            this.Periods.Name = "Periods";
            this.Periods.ReadOnly = true;
            this.Periods.Width = 70;
            // 
            // Alloted
            // 
            this.Alloted.DataPropertyName = "Alloted";
            this.Alloted.HeaderText = "Alloted";
            this.Alloted.Name = "Alloted";
            this.Alloted.ReadOnly = true;
            this.Alloted.Width = 70;
            // 
            // WorkAllotmentsForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(251, 252, 244);
            this.ClientSize = new Size(760, 496);
            this.Controls.Add(this.ChooseButton);
            this.Controls.Add(this.ClassTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.WorkAllotmentsDataGridView);
            this.Controls.Add(this.PrintButton);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkAllotmentsForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Work Allotments";
            this.Load += new EventHandler(this.WorkAllotmentsForm_Load);
            ((ISupportInitialize)(this.WorkAllotmentsDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Reads Tag rather than Text, because ChooseButton_Click stores the class query there
        /// while Text holds only the shown class name.
        /// </summary>
        private void FillWorkLoad()
        {
            WorkAllotments = TimeTableClass.WorkAllotmentDetails(ClassTextBox.Tag.ToString());
            // With auto-generation off, only the five designer columns appear, matched to table
            // columns by name; any other columns in the table stay hidden.
            WorkAllotmentsDataGridView.AutoGenerateColumns = false;
            WorkAllotmentsDataGridView.DataSource = WorkAllotments;
        }

        /// <summary>
        /// Method responsible for printing the work allotments
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            // Stops at an empty table, so no document is written or opened when there is nothing
            // to list.
            if (WorkAllotments.Rows.Count == 0)
            {
                MessageBox.Show("No Data Found", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            WordDocument MyDoc = new WordDocument(WordDocumentFormat.Letter_8_5x11);
            School_InfoClass_Properties SchoolInfo = School_InfoClass.GetSchoolInfo();
            Font header_1 = new Font("Arial", 12, FontStyle.Regular);
            Font header_2 = new Font("Arial", 12, FontStyle.Bold);
            MyDoc.SetTextAlign(WordTextAlign.Center);
            MyDoc.SetFontBackgroundColor();
            MyDoc.SetForegroundColor(Color.Black);
            MyDoc.SetFont(new Font("Arial", 18));
            MyDoc.WriteLine(SchoolInfo.school_name);
            MyDoc.SetFont(header_1);
            MyDoc.WriteLine(SchoolInfo.Place);
            MyDoc.WriteLine();
            MyDoc.SetFont(new Font("Arial", 16));
            MyDoc.WriteLine("WORK ALLOTMENTS");
            // One extra row holds the headings, so data row i lands in table row i + 1. For
            // example, 3 data rows give a 4 by 5 table.
            WordTable MyTable = MyDoc.NewTable(new Font("Arial", 12), Color.Black, WorkAllotments.Rows.Count + 1, 5, 5);
            MyTable.Rows[0][0].SetFont(header_2);
            MyTable.Rows[0][0].SetTextAlign(WordTextAlign.Center);
            MyTable.Rows[0][0].Write("Class");
            MyTable.Rows[0][1].SetFont(header_2);
            MyTable.Rows[0][1].SetTextAlign(WordTextAlign.Center);
            MyTable.Rows[0][1].Write("Subject");
            MyTable.Rows[0][2].SetFont(header_2);
            MyTable.Rows[0][2].SetTextAlign(WordTextAlign.Center);
            MyTable.Rows[0][2].Write("Tutor");
            MyTable.Rows[0][3].SetFont(header_2);
            MyTable.Rows[0][3].SetTextAlign(WordTextAlign.Left);
            MyTable.Rows[0][3].Write("Periods");
            MyTable.Rows[0][4].SetFont(header_2);
            MyTable.Rows[0][4].SetTextAlign(WordTextAlign.Left);
            MyTable.Rows[0][4].Write("Alloted");
            // The heading cells get 1-wide black borders with the first two side flags set, the
            // same style later given to total rows that carry a tutor value.
            MyTable.Cell(0, 0).SetBorders(Color.Black, 1, true, true, false, false);
            MyTable.Cell(0, 1).SetBorders(Color.Black, 1, true, true, false, false);
            MyTable.Cell(0, 2).SetBorders(Color.Black, 1, true, true, false, false);
            MyTable.Cell(0, 3).SetBorders(Color.Black, 1, true, true, false, false);
            MyTable.Cell(0, 4).SetBorders(Color.Black, 1, true, true, false, false);
            MyTable.Rows[0].SetRowHeight(500);

            // Starts at 1 to skip the heading row. It is bumped for every data row, even one that
            // matches no branch, so table rows stay aligned with data rows, and an unmatched row
            // just stays blank.
            int row_count = 1;
            foreach (DataRow ClassWorkLoad in WorkAllotments.Rows)
            {
                // Precedence makes this (Subject is DBNull) & ((ClassId is DBNull) == false). A
                // row with no subject but a class is therefore a class heading, written bold in
                // column 0 with no cell borders.
                if (ClassWorkLoad["Subject"] is System.DBNull & ClassWorkLoad["ClassId"] is System.DBNull == false)//Class Name
                {
                    MyTable.Rows[row_count][0].SetFont(header_2);
                    MyTable.Rows[row_count][0].SetTextAlign(WordTextAlign.Center);
                    MyTable.Rows[row_count][0].Write(ClassWorkLoad["ClassId"].ToString());
                    MyTable.Cell(row_count, 0).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 1).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 2).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 3).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 4).SetBorders(Color.Black, 0, false, false, false, false);
                }
                else if (ClassWorkLoad["ClassId"] is System.DBNull & ClassWorkLoad["Subject"] is System.DBNull)//Period Count
                {
                    // Reached when both ClassId and Subject are DBNull, which marks a total row.
                    // Periods and Alloted go bold into columns 3 and 4, and Tutors goes bold into
                    // column 2.
                    MyTable.Rows[row_count][3].SetFont(header_2);
                    MyTable.Rows[row_count][3].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][3].Write(ClassWorkLoad["Periods"].ToString());

                    MyTable.Rows[row_count][4].SetFont(header_2);
                    MyTable.Rows[row_count][4].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][4].Write(ClassWorkLoad["Alloted"].ToString());

                    MyTable.Rows[row_count][2].SetFont(header_2);
                    MyTable.Rows[row_count][2].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][2].Write(ClassWorkLoad["Tutors"].ToString());

                    // A total row with a Tutors value gets bordered cells and height 500. One with
                    // a DBNull Tutors gets height 0 and no cell borders.
                    if (ClassWorkLoad["Tutors"] is System.DBNull == false)
                    {
                        MyTable.Cell(row_count, 0).SetBorders(Color.Black, 1, true, true, false, false);
                        MyTable.Cell(row_count, 1).SetBorders(Color.Black, 1, true, true, false, false);
                        MyTable.Cell(row_count, 2).SetBorders(Color.Black, 1, true, true, false, false);
                        MyTable.Cell(row_count, 3).SetBorders(Color.Black, 1, true, true, false, false);
                        MyTable.Cell(row_count, 4).SetBorders(Color.Black, 1, true, true, false, false);
                        MyTable.Rows[row_count].SetRowHeight(500);
                    }
                    else
                        MyTable.Rows[row_count].SetRowHeight(0);
                }
                else if (ClassWorkLoad["Subject"] is System.DBNull == false)//SubjectName Period Alloted
                {
                    // Every remaining row with a Subject becomes a detail line in regular font.
                    // Column 0 is left empty, so it reads under the class heading above it.
                    MyTable.Rows[row_count][1].SetFont(header_1);
                    MyTable.Rows[row_count][1].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][1].Write(ClassWorkLoad["Subject"].ToString());

                    MyTable.Rows[row_count][2].SetFont(header_1);
                    MyTable.Rows[row_count][2].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][2].Write(ClassWorkLoad["Tutors"].ToString());

                    MyTable.Rows[row_count][3].SetFont(header_1);
                    MyTable.Rows[row_count][3].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][3].Write(ClassWorkLoad["Periods"].ToString());

                    MyTable.Rows[row_count][4].SetFont(header_1);
                    MyTable.Rows[row_count][4].SetTextAlign(WordTextAlign.Left);
                    MyTable.Rows[row_count][4].Write(ClassWorkLoad["Alloted"].ToString());
                    MyTable.Cell(row_count, 0).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 1).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 2).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 3).SetBorders(Color.Black, 0, false, false, false, false);
                    MyTable.Cell(row_count, 4).SetBorders(Color.Black, 0, false, false, false, false);
                }
                row_count++;
            }
            // The relative widths 10, 20, 50, 10 and 10 add up to 100, and the tutor column gets
            // half of it.
            MyTable.Columns[0].SetWidth(10);
            MyTable.Columns[1].SetWidth(20);
            MyTable.Columns[2].SetWidth(50);
            MyTable.Columns[3].SetWidth(10);
            MyTable.Columns[4].SetWidth(10);
            // Set after all the cell borders, this draws a red border 2 wide around the whole
            // table.
            MyTable.SetBorders(Color.Red, 2, true, true, true, true);

            MyTable.SaveToDocument(10000, 0);
            MyDoc.WriteLine();
            MyDoc.SetPageNumbering(1);
            // The file name is fixed and sits in the startup folder, so each print writes to the
            // same path. Process.Start then opens it with whatever application is linked to .doc
            // files.
            MyDoc.SaveToFile(Application.StartupPath + "\\WorkAllotments.doc");
            header_1.Dispose();
            header_2.Dispose();
            Process.Start(Application.StartupPath + "\\WorkAllotments.doc");

        }

        /// <summary>
        /// Passes the current class name in as the preselection, then reads back both the name and
        /// the query once the dialog closes. The refill runs whatever the dialog result.
        /// </summary>
        private void ChooseButton_Click(object sender, EventArgs e)
        {
            ClassIdsForm classForm = new ClassIdsForm();
            classForm.ClassSelected = ClassTextBox.Text;
            classForm.ShowDialog();
            ClassTextBox.Text = classForm.ClassSelected;
            ClassTextBox.Tag = classForm.ClassQuery;
            classForm.Dispose();
            FillWorkLoad();
        }
    }
}
