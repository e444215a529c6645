/*
 * Binds a drop-down to the class ids from Class_InfoClass.GetClassIds when the form loads. Each
 * change of selection passes the chosen id to statisticsclass.Getresult and shows the result in a
 * read-only grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TimeTable.Database;

namespace TimeTable
{
    /// <summary>
    /// Shows, for the class chosen in the list, each subject with the periods allotted to it per
    /// week and the periods assigned in the timetable (statisticsclass.Getresult).
    /// </summary>
    public class statistics : Form
    {
        private Label label1;
        private ComboBox ClassComboBox;
        private DataGridView StatisticsDataGridView;
        /// <summary>
        /// With AutoGenerateColumns off, only these three columns appear, each filled from the
        /// result field named by its DataPropertyName.
        /// </summary>
        private DataGridViewTextBoxColumn Subject;
        private DataGridViewTextBoxColumn Alloted;
        private DataGridViewTextBoxColumn Assigned;
        private IContainer components = null;

        /// <summary>
        /// The class shown first; when empty the list starts on the first class.
        /// </summary>
        public string Cls_Id;

        public statistics()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.ClassComboBox = new ComboBox();
            this.StatisticsDataGridView = new DataGridView();
            this.Subject = new DataGridViewTextBoxColumn();
            this.Alloted = new DataGridViewTextBoxColumn();
            this.Assigned = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)(this.StatisticsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(45, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Class:";
            // 
            // ClassComboBox
            // 
            this.ClassComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ClassComboBox.Location = new Point(63, 6);
            this.ClassComboBox.Name = "ClassComboBox";
            this.ClassComboBox.Size = new Size(121, 24);
            this.ClassComboBox.TabIndex = 1;
            this.ClassComboBox.SelectedIndexChanged += new EventHandler(this.ClassComboBox_SelectedIndexChanged);
            // 
            // StatisticsDataGridView
            // 
            this.StatisticsDataGridView.AllowUserToAddRows = false;
            this.StatisticsDataGridView.AllowUserToDeleteRows = false;
            this.StatisticsDataGridView.AutoGenerateColumns = false;
            this.StatisticsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.StatisticsDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.Subject,
                this.Alloted,
                this.Assigned});
            this.StatisticsDataGridView.Location = new Point(12, 36);
            this.StatisticsDataGridView.Name = "StatisticsDataGridView";
            this.StatisticsDataGridView.ReadOnly = true;
            this.StatisticsDataGridView.RowHeadersVisible = false;
            this.StatisticsDataGridView.Size = new Size(420, 300);
            this.StatisticsDataGridView.TabIndex = 2;
            // 
            // Subject
            // 
            this.Subject.DataPropertyName = "Subject";
            this.Subject.HeaderText = "Subject";
            this.Subject.Name = "Subject";
            this.Subject.ReadOnly = true;
            this.Subject.Width = 200;
            // 
            // Alloted
            // 
            this.Alloted.DataPropertyName = "Alloted";
            this.Alloted.HeaderText = "Allotted";
            this.Alloted.Name = "Alloted";
            this.Alloted.ReadOnly = true;
            this.Alloted.Width = 100;
            // 
            // Assigned
            // 
            this.Assigned.DataPropertyName = "Assigned";
            this.Assigned.HeaderText = "Assigned";
            this.Assigned.Name = "Assigned";
            this.Assigned.ReadOnly = true;
            this.Assigned.Width = 100;
            // 
            // statistics
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.FromArgb(251, 252, 244);
            this.ClientSize = new Size(444, 348);
            this.Controls.Add(this.StatisticsDataGridView);
            this.Controls.Add(this.ClassComboBox);
            this.Controls.Add(this.label1);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "statistics";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Allotment Details";
            this.Load += new EventHandler(this.statistics_Load);
            ((ISupportInitialize)(this.StatisticsDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void statistics_Load(object sender, EventArgs e)
        {
            // Setting the data source selects the first class, which fills the grid; a given
            // Cls_Id then moves the choice to that class.
            ClassComboBox.DisplayMember = "cls_id";
            // Making cls_id the ValueMember makes SelectedValue the id, which is what Cls_Id is
            // matched against and Getresult receives.
            ClassComboBox.ValueMember = "cls_id";
            ClassComboBox.DataSource = Class_InfoClass.GetClassIds();
            if (!string.IsNullOrEmpty(Cls_Id)) ClassComboBox.SelectedValue = Cls_Id;
        }

        private void ClassComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue can be null, as with an empty class list; the grid then keeps its
            // previous rows.
            if (ClassComboBox.SelectedValue != null)
                StatisticsDataGridView.DataSource = statisticsclass.Getresult(ClassComboBox.SelectedValue.ToString());
        }
    }
}
