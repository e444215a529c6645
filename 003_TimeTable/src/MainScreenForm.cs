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
        public bool m_Admin, m_GenerateTimeTable, m_MastersEntry, m_MastersView, m_TimeTableModify, m_ValidSerialKey;
        public string TimeTableTitle;
        private Label TitleLabel;
        private System.ComponentModel.IContainer components = null;

        public MainScreenForm()
        {
            InitializeComponent();
        }

        private void MainScreenForm_Load(object sender, EventArgs e)
        {
            TitleLabel.Text = TimeTableTitle;
            this.Text = "Time Table - " + TimeTableTitle;
        }

        private void MainScreenForm_FormClosed(object sender, FormClosedEventArgs e)
        {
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
            // MainScreenForm
            // 
            this.BackColor = System.Drawing.Color.FromArgb(251, 252, 244);
            this.ClientSize = new System.Drawing.Size(484, 300);
            this.Controls.Add(this.TitleLabel);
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
