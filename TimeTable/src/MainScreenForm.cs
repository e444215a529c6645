/*
 * Hub screen for one timetable. Load shows the title and enables the School Information and
 * Generate buttons from the permission flags. Each other button opens its screen modally, and only
 * the school information and school timetable screens are handed flags. Generating runs on the
 * embedded progress control, and the Generate button stays disabled until that call returns.
 * Closing the form exits the whole application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TimeTable
{
    /// <summary>
    /// The main screen of the chosen timetable. ChooseTimeTableForm sets the permission flags and
    /// the title before showing it; each screen is opened with the flags it reads. The chooser is
    /// only hidden, so closing this form ends the program.
    /// </summary>
    public class MainScreenForm : Form
    {
        /// <summary>
        /// All are false until the caller sets them. Load reads them for the buttons' Enabled
        /// states, and the click handlers read them again. So a change made after Load still
        /// reaches the opened screens but not the buttons.
        /// </summary>
        public bool m_Admin, m_GenerateTimeTable, m_MastersEntry, m_MastersView, m_TimeTableModify, m_ValidSerialKey;
        public string TimeTableTitle;
        private Label TitleLabel;
        private VistaButton SchoolInfoButton;
        private VistaButton WorkAllotmentsButton;
        private VistaButton WorkAllotmentsEntryButton;
        private VistaButton GenerateButton;
        private VistaButton ClassTimeTableButton;
        private VistaButton TutorTimeTableButton;
        private VistaButton SchoolTimeTableButton;
        private ProgressControl GenerateProgressControl;
        private System.ComponentModel.IContainer components = null;

        public MainScreenForm()
        {
            InitializeComponent();
        }

        private void MainScreenForm_Load(object sender, EventArgs e)
        {
            TitleLabel.Text = TimeTableTitle;
            this.Text = "Time Table - " + TimeTableTitle;
            // View permission alone is enough to open the school information. That form is passed
            // both flags and m_ValidSerialKey.
            SchoolInfoButton.Enabled = m_MastersEntry || m_MastersView;
            GenerateButton.Enabled = m_GenerateTimeTable;
        }

        private void SchoolInfoButton_Click(object sender, EventArgs e)
        {
            SchoolInfoForm mySchoolInfoForm = new SchoolInfoForm();
            mySchoolInfoForm.m_ValidSerialKey = m_ValidSerialKey;
            mySchoolInfoForm.m_MastersEntry = m_MastersEntry;
            mySchoolInfoForm.m_MastersView = m_MastersView;
            // Disposed by hand after ShowDialog, because a form shown modally is not disposed when
            // it closes; the using blocks in the other handlers do the same.
            mySchoolInfoForm.ShowDialog(this);
            mySchoolInfoForm.Dispose();
        }

        private void WorkAllotmentsButton_Click(object sender, EventArgs e)
        {
            using (WorkAllotmentsForm myForm = new WorkAllotmentsForm())
                myForm.ShowDialog(this);
        }

        private void WorkAllotmentsEntryButton_Click(object sender, EventArgs e)
        {
            using (WorkAllotmentsEntryDetailsForm myForm = new WorkAllotmentsEntryDetailsForm())
                myForm.ShowDialog(this);
        }

        private void GenerateButton_Click(object sender, EventArgs e)
        {
            // Disabled during the call so a second click cannot start another run. The message
            // shows only when GenerateTimeTable returns true, and the button is enabled again on
            // both results but not if the call throws.
            GenerateButton.Enabled = false;
            if (GenerateProgressControl.GenerateTimeTable())
                MessageBox.Show("Time Table generated.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            GenerateButton.Enabled = true;
        }

        private void ClassTimeTableButton_Click(object sender, EventArgs e)
        {
            using (ViewTimeTableForm myForm = new ViewTimeTableForm())
                myForm.ShowDialog(this);
        }

        private void TutorTimeTableButton_Click(object sender, EventArgs e)
        {
            using (ViewTimeTableTutorForm myForm = new ViewTimeTableTutorForm())
                myForm.ShowDialog(this);
        }

        private void SchoolTimeTableButton_Click(object sender, EventArgs e)
        {
            ViewTimeTableSchoolForm myViewTimeTableSchoolForm = new ViewTimeTableSchoolForm();
            // This is the only screen handed m_TimeTableModify.
            myViewTimeTableSchoolForm.m_TimeTableModify = m_TimeTableModify;
            myViewTimeTableSchoolForm.ShowDialog(this);
            myViewTimeTableSchoolForm.Dispose();
        }

        private void MainScreenForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Needed because the application shuts down only after its main form, the chooser,
            // closes. The chooser is merely hidden, so closing this form alone would leave the
            // program running.
            Application.Exit();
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
            this.TitleLabel = new System.Windows.Forms.Label();
            this.SchoolInfoButton = new TimeTable.VistaButton();
            this.WorkAllotmentsButton = new TimeTable.VistaButton();
            this.WorkAllotmentsEntryButton = new TimeTable.VistaButton();
            this.GenerateButton = new TimeTable.VistaButton();
            this.ClassTimeTableButton = new TimeTable.VistaButton();
            this.TutorTimeTableButton = new TimeTable.VistaButton();
            this.SchoolTimeTableButton = new TimeTable.VistaButton();
            this.GenerateProgressControl = new TimeTable.ProgressControl();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.TitleLabel.Location = new System.Drawing.Point(12, 12);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(460, 24);
            this.TitleLabel.TabIndex = 0;
            // 
            // SchoolInfoButton
            // 
            this.SchoolInfoButton.Location = new System.Drawing.Point(12, 48);
            this.SchoolInfoButton.Name = "SchoolInfoButton";
            this.SchoolInfoButton.Size = new System.Drawing.Size(190, 30);
            this.SchoolInfoButton.TabIndex = 1;
            this.SchoolInfoButton.Text = "School Information";
            this.SchoolInfoButton.Click += new System.EventHandler(this.SchoolInfoButton_Click);
            // 
            // WorkAllotmentsButton
            // 
            this.WorkAllotmentsButton.Location = new System.Drawing.Point(12, 86);
            this.WorkAllotmentsButton.Name = "WorkAllotmentsButton";
            this.WorkAllotmentsButton.Size = new System.Drawing.Size(190, 30);
            this.WorkAllotmentsButton.TabIndex = 2;
            this.WorkAllotmentsButton.Text = "Work Allotments";
            this.WorkAllotmentsButton.Click += new System.EventHandler(this.WorkAllotmentsButton_Click);
            // 
            // WorkAllotmentsEntryButton
            // 
            this.WorkAllotmentsEntryButton.Location = new System.Drawing.Point(12, 124);
            this.WorkAllotmentsEntryButton.Name = "WorkAllotmentsEntryButton";
            this.WorkAllotmentsEntryButton.Size = new System.Drawing.Size(190, 30);
            this.WorkAllotmentsEntryButton.TabIndex = 3;
            this.WorkAllotmentsEntryButton.Text = "Work Allotments Entry";
            this.WorkAllotmentsEntryButton.Click += new System.EventHandler(this.WorkAllotmentsEntryButton_Click);
            // 
            // GenerateButton
            // 
            this.GenerateButton.Location = new System.Drawing.Point(12, 162);
            this.GenerateButton.Name = "GenerateButton";
            this.GenerateButton.Size = new System.Drawing.Size(190, 30);
            this.GenerateButton.TabIndex = 4;
            this.GenerateButton.Text = "Generate Time Table";
            this.GenerateButton.Click += new System.EventHandler(this.GenerateButton_Click);
            // 
            // ClassTimeTableButton
            // 
            this.ClassTimeTableButton.Location = new System.Drawing.Point(12, 200);
            this.ClassTimeTableButton.Name = "ClassTimeTableButton";
            this.ClassTimeTableButton.Size = new System.Drawing.Size(190, 30);
            this.ClassTimeTableButton.TabIndex = 5;
            this.ClassTimeTableButton.Text = "Class Time Table";
            this.ClassTimeTableButton.Click += new System.EventHandler(this.ClassTimeTableButton_Click);
            // 
            // TutorTimeTableButton
            // 
            this.TutorTimeTableButton.Location = new System.Drawing.Point(12, 238);
            this.TutorTimeTableButton.Name = "TutorTimeTableButton";
            this.TutorTimeTableButton.Size = new System.Drawing.Size(190, 30);
            this.TutorTimeTableButton.TabIndex = 6;
            this.TutorTimeTableButton.Text = "Tutor Time Table";
            this.TutorTimeTableButton.Click += new System.EventHandler(this.TutorTimeTableButton_Click);
            // 
            // SchoolTimeTableButton
            // 
            this.SchoolTimeTableButton.Location = new System.Drawing.Point(12, 276);
            this.SchoolTimeTableButton.Name = "SchoolTimeTableButton";
            this.SchoolTimeTableButton.Size = new System.Drawing.Size(190, 30);
            this.SchoolTimeTableButton.TabIndex = 7;
            this.SchoolTimeTableButton.Text = "School Time Table";
            this.SchoolTimeTableButton.Click += new System.EventHandler(this.SchoolTimeTableButton_Click);
            // 
            // GenerateProgressControl
            // 
            this.GenerateProgressControl.Location = new System.Drawing.Point(214, 48);
            this.GenerateProgressControl.Name = "GenerateProgressControl";
            this.GenerateProgressControl.Size = new System.Drawing.Size(262, 159);
            this.GenerateProgressControl.TabIndex = 8;
            // 
            // MainScreenForm
            // 
            this.BackColor = System.Drawing.Color.FromArgb(251, 252, 244);
            this.ClientSize = new System.Drawing.Size(560, 320);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.SchoolInfoButton);
            this.Controls.Add(this.WorkAllotmentsButton);
            this.Controls.Add(this.WorkAllotmentsEntryButton);
            this.Controls.Add(this.GenerateButton);
            this.Controls.Add(this.ClassTimeTableButton);
            this.Controls.Add(this.TutorTimeTableButton);
            this.Controls.Add(this.SchoolTimeTableButton);
            this.Controls.Add(this.GenerateProgressControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.Name = "MainScreenForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Time Table";
            this.Load += new System.EventHandler(this.MainScreenForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainScreenForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
