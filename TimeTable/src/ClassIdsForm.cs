/*
 * Keeps a class filter as one comma-joined string and moves it through a checked list. Load splits
 * ClassSelected, ticks the ids it finds among the rows of Class_InfoClass.GetClassIds, and sets
 * the All box. Ticking All disables the list. OK turns the ticks back into the string. ClassQuery
 * is rebuilt from that string on every read.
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
    /// Lets the user tick the class ids to show, or All. The caller sets ClassSelected (the text
    /// it shows) before ShowDialog; OK replaces it with the choice, Cancel leaves it. ClassQuery
    /// is the same choice in the form TimeTableClass.WorkAllotmentDetails takes.
    /// </summary>
    public class ClassIdsForm : Form
    {
        private CheckBox AllCheckBox;
        private CheckedListBox ClassListBox;
        private VistaButton OKButton;
        private VistaButton CancelButton1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Starts as All, so a caller that sets nothing gets the All box ticked, no ids ticked and
        /// the list disabled.
        /// </summary>
        private string _ClassSelected = "All";

        public ClassIdsForm()
        {
            InitializeComponent();
        }

        /// <summary>"All", or the chosen class ids joined by commas.</summary>
        public string ClassSelected
        {
            get { return _ClassSelected; }
            set { _ClassSelected = value; }
        }

        /// <summary>"All", or the chosen class ids quoted: 'A','B'.</summary>
        public string ClassQuery
        {
            get
            {
                if (_ClassSelected == "All")
                    return "All";
                List<string> ids = new List<string>();
                // Each id is trimmed and any single quote doubled, so "A, B'1" gives 'A','B''1'.
                foreach (string id in _ClassSelected.Split(','))
                    ids.Add("'" + id.Trim().Replace("'", "''") + "'");
                return string.Join(",", ids.ToArray());
            }
        }

        private void ClassIdsForm_Load(object sender, EventArgs e)
        {
            List<string> chosen = new List<string>();
            // Ids are trimmed before matching, so "A, B" ticks both A and B. A stored id that is
            // no longer among the rows gets no item, so the next OK drops it.
            foreach (string id in _ClassSelected.Split(','))
                chosen.Add(id.Trim());
            foreach (DataRow r in Class_InfoClass.GetClassIds().Rows)
                ClassListBox.Items.Add(r["cls_id"].ToString(), _ClassSelected != "All" && chosen.Contains(r["cls_id"].ToString()));
            // When this changes Checked from its default false, it raises
            // AllCheckBox_CheckedChanged. The next line sets Enabled anyway for the case where
            // Checked stays false and no event fires.
            AllCheckBox.Checked = _ClassSelected == "All";
            ClassListBox.Enabled = !AllCheckBox.Checked;
        }

        private void AllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ClassListBox.Enabled = !AllCheckBox.Checked;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Nothing ticked means every class, as All does.
            if (AllCheckBox.Checked || ClassListBox.CheckedItems.Count == 0)
                _ClassSelected = "All";
            else
            {
                List<string> ids = new List<string>();
                // CheckedItems keeps list order, which is the order of the GetClassIds rows, not
                // the order in which the user ticked them.
                foreach (object item in ClassListBox.CheckedItems)
                    ids.Add(item.ToString());
                _ClassSelected = string.Join(",", ids.ToArray());
            }
            // Setting DialogResult closes the modal form. Cancel closes it through CancelButton1's
            // own DialogResult and leaves _ClassSelected as it was.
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
            this.ClassListBox = new System.Windows.Forms.CheckedListBox();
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
            // ClassListBox
            // 
            this.ClassListBox.CheckOnClick = true;
            this.ClassListBox.Location = new System.Drawing.Point(12, 38);
            this.ClassListBox.Name = "ClassListBox";
            this.ClassListBox.Size = new System.Drawing.Size(186, 220);
            this.ClassListBox.TabIndex = 1;
            // 
            // OKButton
            // 
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Location = new System.Drawing.Point(42, 268);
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
            this.CancelButton1.Location = new System.Drawing.Point(123, 268);
            this.CancelButton1.Name = "CancelButton1";
            this.CancelButton1.Size = new System.Drawing.Size(75, 25);
            this.CancelButton1.TabIndex = 3;
            this.CancelButton1.Text = "Cancel";
            this.CancelButton1.UseVisualStyleBackColor = true;
            // 
            // ClassIdsForm
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(251, 252, 244);
            this.CancelButton = this.CancelButton1;
            this.ClientSize = new System.Drawing.Size(210, 305);
            this.Controls.Add(this.AllCheckBox);
            this.Controls.Add(this.ClassListBox);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.CancelButton1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ClassIdsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Classes";
            this.Load += new System.EventHandler(this.ClassIdsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
