/*
 * Modal title prompt with no handlers of its own. OK and Cancel close it through their
 * DialogResult values, and the caller reads TimeTableName afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TimeTable
{
    /// <summary>
    /// Asks for the title of a new timetable. OK closes with DialogResult.OK and the title in
    /// TimeTableName; the caller checks that it is given and not yet listed.
    /// </summary>
    public class TimeTableCreateForm : Form
    {
        private Label TitleLabel;
        private TextBox TitleTextBox;
        private Button OKButton;
        private Button CancelButton1;
        private System.ComponentModel.IContainer components = null;

        public TimeTableCreateForm()
        {
            InitializeComponent();
        }

        public string TimeTableName
        {
            // Trimmed, so a title of only spaces comes back empty. The box takes at most 50
            // characters from typing.
            get { return TitleTextBox.Text.Trim(); }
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
            this.TitleTextBox = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.CancelButton1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Location = new System.Drawing.Point(12, 18);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(32, 16);
            this.TitleLabel.TabIndex = 0;
            this.TitleLabel.Text = "Title";
            // 
            // TitleTextBox
            // 
            this.TitleTextBox.Location = new System.Drawing.Point(60, 15);
            this.TitleTextBox.MaxLength = 50;
            this.TitleTextBox.Name = "TitleTextBox";
            this.TitleTextBox.Size = new System.Drawing.Size(220, 22);
            this.TitleTextBox.TabIndex = 1;
            // 
            // OKButton
            // 
            this.OKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKButton.Location = new System.Drawing.Point(124, 50);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 25);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.Location = new System.Drawing.Point(205, 50);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 25);
            this.CancelButton1.TabIndex = 3;
            this.CancelButton1.Text = "Cancel";
            // 
            // TimeTableCreateForm
            // 
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new System.Drawing.Size(294, 88);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.TitleTextBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeTableCreateForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Timetable";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
