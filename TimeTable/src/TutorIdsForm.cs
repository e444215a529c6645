/*
 * Shows a modal picker of tutors, read from TutorClass.GetTutors, in which the user ticks names or
 * All. On load the names in TutorSelected are split, trimmed and ticked, and TutorQuery is worked
 * out from those ticks, so both agree before the user acts. OK recomputes the ids and rebuilds the
 * names from the ticked items, while Cancel only closes and leaves both values as load set them.
 * Item i of the list stands for row i of Tutors, which ChosenIds relies on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TimeTable.Database;

namespace TimeTable
{
    /// <summary>
    /// Lets the user tick the tutors to show, or All. The caller sets TutorSelected (the names it
    /// shows) before ShowDialog; OK replaces it with the choice, Cancel leaves it. TutorQuery is
    /// the same choice as Tutor ids, the form TimeTableClass.WorkAllotmentEntryDetails takes.
    /// </summary>
    public class TutorIdsForm : Form
    {
        private CheckBox AllCheckBox;
        private CheckedListBox TutorListBox;
        private VistaButton OKButton;
        private VistaButton CancelButton1;
        private System.ComponentModel.IContainer components = null;

        private DataTable Tutors;
        private string _TutorSelected = "All";
        private string _TutorQuery = "All";

        public TutorIdsForm()
        {
            InitializeComponent();
        }

        /// <summary>"All", or the chosen tutor names joined by commas.</summary>
        public string TutorSelected
        {
            get { return _TutorSelected; }
            set { _TutorSelected = value; }
        }

        /// <summary>"All", or the chosen Tutor ids joined by commas.</summary>
        public string TutorQuery
        {
            get { return _TutorQuery; }
        }

        private void TutorIdsForm_Load(object sender, EventArgs e)
        {
            List<string> chosen = new List<string>();
            // Trimming matters because OK joins names with ", ": "Ann, Bob" splits to "Ann" and "
            // Bob", and the second must still match "Bob". A name not in the table ticks nothing
            // and is lost on OK.
            foreach (string name in _TutorSelected.Split(','))
                chosen.Add(name.Trim());
            // The list is in the table's order, so item i is Tutors.Rows[i].
            Tutors = TutorClass.GetTutors();
            foreach (DataRow r in Tutors.Rows)
                TutorListBox.Items.Add(r["tutor_name"].ToString(), _TutorSelected != "All" && chosen.Contains(r["tutor_name"].ToString()));
            AllCheckBox.Checked = _TutorSelected == "All";
            TutorListBox.Enabled = !AllCheckBox.Checked;
            // The caller gives only the names; the ids are found here, so Cancel keeps both.
            _TutorQuery = ChosenIds();
        }

        private void AllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling keeps the ticks; ChosenIds ignores them while All is checked, and they
            // count again once All is cleared.
            TutorListBox.Enabled = !AllCheckBox.Checked;
        }

        /// <summary>"All" when All or nothing is ticked, else the ticked tutors' ids.</summary>
        private string ChosenIds()
        {
            // An empty choice counts as All, so OK then also sets TutorSelected to "All".
            if (AllCheckBox.Checked || TutorListBox.CheckedIndices.Count == 0)
                return "All";
            List<string> ids = new List<string>();
            foreach (int i in TutorListBox.CheckedIndices)
                ids.Add(Tutors.Rows[i]["id"].ToString());
            return string.Join(",", ids.ToArray());
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            _TutorQuery = ChosenIds();
            if (_TutorQuery == "All")
                _TutorSelected = "All";
            else
            {
                List<string> names = new List<string>();
                foreach (object item in TutorListBox.CheckedItems)
                    names.Add(item.ToString());
                _TutorSelected = string.Join(", ", names.ToArray());
            }
            // Setting DialogResult closes the modal dialog and returns OK to ShowDialog.
            this.DialogResult = DialogResult.OK;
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
            this.AllCheckBox = new System.Windows.Forms.CheckBox();
            this.TutorListBox = new System.Windows.Forms.CheckedListBox();
            this.OKButton = new TimeTable.VistaButton();
            this.CancelButton1 = new TimeTable.VistaButton();
            this.SuspendLayout();
            // 
            // AllCheckBox
            // 
            this.AllCheckBox.AutoSize = true;
            this.AllCheckBox.Location = new System.Drawing.Point(12, 12);
            this.AllCheckBox.Name = "AllCheckBox";
            this.AllCheckBox.Size = new System.Drawing.Size(40, 20);
            this.AllCheckBox.TabIndex = 0;
            this.AllCheckBox.Text = "All";
            this.AllCheckBox.CheckedChanged += new System.EventHandler(this.AllCheckBox_CheckedChanged);
            // 
            // TutorListBox
            // 
            this.TutorListBox.CheckOnClick = true;
            this.TutorListBox.Location = new System.Drawing.Point(12, 38);
            this.TutorListBox.Name = "TutorListBox";
            this.TutorListBox.Size = new System.Drawing.Size(276, 220);
            this.TutorListBox.TabIndex = 1;
            // 
            // OKButton
            // 
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Location = new System.Drawing.Point(132, 268);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 25);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // CancelButton1
            // 
            this.CancelButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelButton1.Location = new System.Drawing.Point(213, 268);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 25);
            this.CancelButton1.TabIndex = 3;
            this.CancelButton1.Text = "Cancel";
            this.CancelButton1.UseVisualStyleBackColor = true;
            // 
            // TutorIdsForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(251, 252, 244);
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new System.Drawing.Size(300, 305);
            this.Controls.Add(this.AllCheckBox);
            this.Controls.Add(this.TutorListBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TutorIdsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tutors";
            this.Load += new System.EventHandler(this.TutorIdsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
