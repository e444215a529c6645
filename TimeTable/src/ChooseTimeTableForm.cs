/*
 * Lists the saved timetables and lets the user open one, create one from the template, copy an
 * existing one, or, as an administrator, delete one. Load builds one row of links per timetable
 * and binds the same DataTable to the copy-source list, so deleting rows from that table updates
 * both views. The Create New and Create Copy paths run TitleSet, then a TimeTablesListClass create
 * method, then pass the new title and file name to TaskItem_Click through a designer TaskItem's
 * Text and Tag. TaskItem_Click points ConnectionClass at the chosen file and opens MainScreenForm,
 * while this form stays hidden until it is closed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using XPExplorerBar;
using TimeTable.Database;
using System.IO;

namespace TimeTable
{
    /// <summary>
    /// Start screen. The permission flags are passed on to MainScreenForm when a timetable is
    /// opened, and m_Admin is read in Load, so the caller must set the flags before showing the
    /// form.
    /// </summary>
    public class ChooseTimeTableForm : SkinLibrary.SkinForm
    {
        /// <summary>
        /// Holds every TimeTablesList row read in Load. Both the link panel and ExistingComboBox
        /// are built from it, and TaskItemDelete_Click removes rows from it.
        /// </summary>
        System.Data.DataTable myTimeTables;
        public bool m_ValidSerialKey, m_MastersEntry, m_MastersView, m_GenerateTimeTable, m_TimeTableModify, m_Admin;
        Expando NewTimeTableBox;
        private Expando OpenExistingBox;
        private TaskPane taskPane1;
        private TaskItem CreateBlankTaskItem;
        private SkinLibrary.ScreenTitle screenTitle1;
        private TaskItem CreateExistingTaskItem;
        private ComboBox ExistingComboBox;
        private System.Windows.Forms.TableLayoutPanel TimeTablesLayoutPanel;
        private System.ComponentModel.IContainer components = null;

        public ChooseTimeTableForm()
        {
            InitializeComponent();
        }

        private void ChooseTimeTableForm_Load(object sender, EventArgs e)
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseTimeTableForm));
            // Each row needs title and dbName columns, which the links and the combo box read.
            myTimeTables = TimeTablesListClass.GetTimeTables();

            // There is one table row per saved timetable. The designer's single autosize row style
            // is cleared so that only the 20 pixel rows added below apply.
            TimeTablesLayoutPanel.RowCount = myTimeTables.Rows.Count;
            TimeTablesLayoutPanel.RowStyles.Clear();
            TaskItem myTaskItem;
            RowStyle TTRowStyle = new RowStyle(SizeType.Absolute, 16);
            int rn = 0;
            foreach (DataRow myRow in myTimeTables.Rows)
            {
                myTaskItem = new TaskItem();
                myTaskItem.Location = new System.Drawing.Point(0, 0);
                // Text carries the title and Tag carries the file name, which are the two values
                // TaskItem_Click reads from its sender.
                myTaskItem.Text = myRow["title"].ToString();
                myTaskItem.Tag = myRow["dbName"].ToString();
                myTaskItem.Size = new System.Drawing.Size(154, 16);
                // Every row link reuses the Create New icon from the form's resources.
                myTaskItem.Image = ((System.Drawing.Image)(resources.GetObject("CreateBlankTaskItem.Image")));
                myTaskItem.Click += new EventHandler(TaskItem_Click);
                // Title links go in column 0 and Delete links in column 1 of the same row, which
                // TaskItemDelete_Click relies on to find the title link beside a Delete link.
                TimeTablesLayoutPanel.Controls.Add(myTaskItem, 0, rn);
                // Only administrators get a Delete link, and never for the timetable titled BASIC.
                // The check ignores case, so "basic" is protected too.
                if (m_Admin == true)
                {
                    if (myRow["title"].ToString().ToUpper() != "BASIC")
                    {
                        myTaskItem = new TaskItem();
                        myTaskItem.Text = "Delete";
                        // The title and the file name are packed into one tag.
                        // TaskItemDelete_Click splits it on '~' and takes the last part as the
                        // file name and the rest, which may hold '~' itself, as the title.
                        myTaskItem.Tag = myRow["title"].ToString() + "~" + myRow["dbName"].ToString();
                        myTaskItem.Size = new System.Drawing.Size(50, 16);
                        myTaskItem.Click += new EventHandler(TaskItemDelete_Click);
                        TimeTablesLayoutPanel.Controls.Add(myTaskItem, 1, rn);
                    }
                }
                TTRowStyle = new RowStyle(SizeType.Absolute, 20);
                TimeTablesLayoutPanel.RowStyles.Add(TTRowStyle);
                rn++;
            }
            // The panel autosizes to its rows, and 60 pixels are added for the header and margins.
            // For example, a 60 pixel panel gives an expanded height of 120.
            OpenExistingBox.ExpandedHeight = 60 + TimeTablesLayoutPanel.Height;

            // Because the combo box is bound to the same table object, rows removed later also
            // drop out of the list without rebinding.
            ExistingComboBox.DataSource = myTimeTables;
            ExistingComboBox.DisplayMember = "title";
            ExistingComboBox.ValueMember = "dbName";
            // Starting with no selection is what lets CreateExistingTaskItem_Click tell that the
            // user has not picked a source.
            ExistingComboBox.SelectedIndex = -1;
        }

        /// <summary>
        /// Returns an empty string when the dialog is cancelled, the title is blank, or the title
        /// is already listed. Callers treat an empty result as "abort". A cancelled dialog also
        /// shows the "Title is required" message.
        /// </summary>
        private string TitleSet()
        {
            string Title = string.Empty;

            TimeTableCreateForm myTimeTableCreateForm = new TimeTableCreateForm();
            // Any result other than OK leaves Title empty, so cancelling falls into the
            // blank-title branch below.
            if (myTimeTableCreateForm.ShowDialog() == DialogResult.OK)
                Title = myTimeTableCreateForm.TimeTableName;
            // TimeTableName is read before Dispose, so the value survives the dialog being freed.
            myTimeTableCreateForm.Dispose();

            if (Title == string.Empty)
            {
                MessageBox.Show("Title is required.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return string.Empty;
            }

            // The title is checked against TimeTablesList, not against the rows already loaded
            // into this form.
            if (TimeTablesListClass.Title_Exists(Title) == true)
            {
                MessageBox.Show("Title already exists.", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return string.Empty;
            }
            return Title;
        }

        private void CreateBlankTaskItem_Click(object sender, EventArgs e)
        {
            string Title = TitleSet();
            if (Title != string.Empty)
            {
                string DBTitle = "";
                // A result of 1 means the file was copied, listed and emptied. On 0 nothing is
                // opened and DBTitle is not used.
                if (TimeTablesListClass.CreateBlank(Title, out DBTitle) == 1)
                {
                    // The designer item is reused as the sender, so TaskItem_Click reads the new
                    // title and file name from its Text and Tag.
                    CreateBlankTaskItem.Text = Title;
                    CreateBlankTaskItem.Tag = DBTitle;
                    TaskItem_Click(CreateBlankTaskItem, null);
                }
            }
        }

        /// <summary>
        /// Handles clicks on the row links and is also called directly by the create handlers, so
        /// the sender must be a TaskItem whose Tag is set.
        /// </summary>
        private void TaskItem_Click(object sender, EventArgs e)
        {
            TaskItem myTaskItem = (TaskItem)sender;
            string Title = myTaskItem.Text;
            string DBTitle = myTaskItem.Tag.ToString();

            // This must run before MainScreenForm is created, so the main screen works against the
            // chosen file.
            ConnectionClass.SetDBTitle(DBTitle);

            // Hidden rather than closed, because closing fires FormClosed, which exits the
            // application.
            this.Hide();

            // A new main screen is created on each open, while this hidden form stays alive and
            // keeps the application running.
            MainScreenForm myMainScreenForm = new MainScreenForm();
            myMainScreenForm.m_Admin = m_Admin;
            myMainScreenForm.m_GenerateTimeTable = m_GenerateTimeTable;
            myMainScreenForm.m_MastersEntry = m_MastersEntry;
            myMainScreenForm.m_MastersView = m_MastersView;
            myMainScreenForm.m_TimeTableModify = m_TimeTableModify;
            myMainScreenForm.m_ValidSerialKey = m_ValidSerialKey;
            myMainScreenForm.TimeTableTitle = Title;
            myMainScreenForm.Show();
        }

        private void TaskItemDelete_Click(object sender, EventArgs e)
        {
            TaskItem myTaskItem = (TaskItem)sender;
            string myTag = myTaskItem.Tag.ToString();
            // For example, the tag "Year~7~X" splits into three parts, so Title is rebuilt as
            // "Year~7" and DBName is "X".
            string[] myTags = myTag.Split('~');
            string Title = string.Join("~", myTags, 0, myTags.Length - 1);
            string DBName = myTags[myTags.Length - 1];
            if (MessageBox.Show("Are you sure you want to delete", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {

                // The file is deleted only when a list row was removed. Every row with this title
                // goes, not only the one with this file name.
                if (TimeTablesListClass.Delete(Title) > 0)
                {
                    // The path follows the dbName + ".mdb" naming in the startup folder that the
                    // create methods use.
                    File.Delete(Application.StartupPath + "\\" + DBName + ".mdb");
                    // The row is read before the link is removed, because the panel no longer
                    // knows the link's position after removal. The title link in column 0 of the
                    // same row is removed as well.
                    int rn = TimeTablesLayoutPanel.GetRow(myTaskItem);
                    TimeTablesLayoutPanel.Controls.Remove(myTaskItem);
                    // GetControlFromPosition(0, rn) returns the title link that Load placed in the
                    // same row.
                    TimeTablesLayoutPanel.Controls.Remove(TimeTablesLayoutPanel.GetControlFromPosition(0, rn));
                    // The Create Copy list shows this same table, so the deleted file is no
                    // longer offered as a source. Removing rows moves the list's selection, so
                    // the earlier choice is put back, or none when it was the deleted timetable.
                    string mySource = Convert.ToString(ExistingComboBox.SelectedValue);
                    // Select() returns a separate array of rows, so removing rows from the table
                    // inside the loop does not change the collection being enumerated.
                    foreach (DataRow myRow in myTimeTables.Select())
                        if (myRow["dbName"].ToString() == DBName)
                            myTimeTables.Rows.Remove(myRow);
                    ExistingComboBox.SelectedIndex = -1;
                    // Restoring by value rather than by index still works after earlier rows have
                    // shifted position.
                    if (mySource != "" && mySource != DBName)
                        ExistingComboBox.SelectedValue = mySource;
                }
            }
        }

        private void CreateBlankMastersTaskItem_Click(object sender, EventArgs e)
        {
            string Title = TitleSet();
            if (Title != string.Empty)
            {
                string DBTitle = "";
                if (TimeTablesListClass.CreateBlankwithMasters(Title, out DBTitle) == 1)
                {
                }
            }
        }

        private void CreateExistingTaskItem_Click(object sender, EventArgs e)
        {
            // A source timetable must be chosen before the title dialog appears. SelectedValue is
            // its dbName, through ValueMember.
            if (ExistingComboBox.SelectedIndex < 0)
            {
                MessageBox.Show("Please Select Existing Time Table", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                ExistingComboBox.Focus();
            }
            else
            {
                string Title = TitleSet();
                if (Title != string.Empty)
                {
                    string DBTitle = "";
                    // CreateBlankwithExisting copies the chosen file with all its data and shows
                    // any exception itself, returning 0, so this handler only acts on success.
                    if (TimeTablesListClass.CreateBlankwithExisting(Title, ExistingComboBox.SelectedValue.ToString(), out DBTitle) == 1)
                    {
                        // The same reuse of a designer item as with CreateBlankTaskItem, so
                        // TaskItem_Click opens the new copy.
                        CreateExistingTaskItem.Text = Title;
                        CreateExistingTaskItem.Tag = DBTitle;
                        TaskItem_Click(CreateExistingTaskItem, null);
                    }
                }
            }
        }

        private void ChooseTimeTableForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This is the application's exit point, which is why opening a timetable only hides
            // the form.
            Application.Exit();
        }

        /// <summary>
        /// Disposes the designer's component container, which holds screenTitle1, before the base
        /// form cleans up.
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
        /// Designer layout, which also wires the Load and FormClosed handlers. ExistingComboBox is
        /// a DropDownList, so the user can only pick a listed timetable.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseTimeTableForm));
            this.taskPane1 = new XPExplorerBar.TaskPane();
            this.NewTimeTableBox = new XPExplorerBar.Expando();
            this.CreateBlankTaskItem = new XPExplorerBar.TaskItem();
            this.CreateExistingTaskItem = new XPExplorerBar.TaskItem();
            this.ExistingComboBox = new System.Windows.Forms.ComboBox();
            this.OpenExistingBox = new XPExplorerBar.Expando();
            this.TimeTablesLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.screenTitle1 = new SkinLibrary.ScreenTitle(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.taskPane1)).BeginInit();
            this.taskPane1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NewTimeTableBox)).BeginInit();
            this.NewTimeTableBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OpenExistingBox)).BeginInit();
            this.OpenExistingBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // taskPane1
            // 
            this.taskPane1.AutoScroll = true;
            this.taskPane1.AutoScrollMargin = new System.Drawing.Size(12, 12);
            this.taskPane1.CustomSettings.GradientEndColor = System.Drawing.Color.FromArgb(238, 105, 35);
            this.taskPane1.CustomSettings.GradientStartColor = System.Drawing.Color.White;
            this.taskPane1.Expandos.AddRange(new XPExplorerBar.Expando[] {
            this.NewTimeTableBox,
            this.OpenExistingBox});
            this.taskPane1.Location = new System.Drawing.Point(11, 47);
            this.taskPane1.Name = "taskPane1";
            this.taskPane1.Size = new System.Drawing.Size(398, 288);
            this.taskPane1.TabIndex = 2;
            this.taskPane1.Text = "TimeTables";
            // 
            // NewTimeTableBox
            // 
            this.NewTimeTableBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NewTimeTableBox.Animate = true;
            this.NewTimeTableBox.ExpandedHeight = 90;
            this.NewTimeTableBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.NewTimeTableBox.Items.AddRange(new System.Windows.Forms.Control[] {
            this.CreateBlankTaskItem,
            this.CreateExistingTaskItem,
            this.ExistingComboBox});
            this.NewTimeTableBox.Location = new System.Drawing.Point(12, 12);
            this.NewTimeTableBox.Name = "NewTimeTableBox";
            this.NewTimeTableBox.Size = new System.Drawing.Size(374, 90);
            this.NewTimeTableBox.SpecialGroup = true;
            this.NewTimeTableBox.TabIndex = 0;
            this.NewTimeTableBox.Text = "New Timetable";
            this.NewTimeTableBox.TitleImage = global::TimeTable.Properties.Resources.documents_yellow_edit1;
            // 
            // CreateBlankTaskItem
            // 
            this.CreateBlankTaskItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CreateBlankTaskItem.BackColor = System.Drawing.Color.Transparent;
            this.CreateBlankTaskItem.Image = ((System.Drawing.Image)(resources.GetObject("CreateBlankTaskItem.Image")));
            this.CreateBlankTaskItem.Location = new System.Drawing.Point(16, 42);
            this.CreateBlankTaskItem.Name = "CreateBlankTaskItem";
            this.CreateBlankTaskItem.Size = new System.Drawing.Size(218, 16);
            this.CreateBlankTaskItem.TabIndex = 0;
            this.CreateBlankTaskItem.Text = "Create New";
            this.CreateBlankTaskItem.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CreateBlankTaskItem.UseVisualStyleBackColor = false;
            this.CreateBlankTaskItem.Click += new System.EventHandler(this.CreateBlankTaskItem_Click);
            // 
            // CreateExistingTaskItem
            // 
            this.CreateExistingTaskItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CreateExistingTaskItem.BackColor = System.Drawing.Color.Transparent;
            this.CreateExistingTaskItem.Image = ((System.Drawing.Image)(resources.GetObject("CreateExistingTaskItem.Image")));
            this.CreateExistingTaskItem.Location = new System.Drawing.Point(16, 65);
            this.CreateExistingTaskItem.Name = "CreateExistingTaskItem";
            this.CreateExistingTaskItem.Size = new System.Drawing.Size(154, 16);
            this.CreateExistingTaskItem.TabIndex = 2;
            this.CreateExistingTaskItem.Text = "Create Copy of Existing";
            this.CreateExistingTaskItem.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CreateExistingTaskItem.UseVisualStyleBackColor = false;
            this.CreateExistingTaskItem.Click += new System.EventHandler(this.CreateExistingTaskItem_Click);
            // 
            // ExistingComboBox
            // 
            this.ExistingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ExistingComboBox.FormattingEnabled = true;
            this.ExistingComboBox.Location = new System.Drawing.Point(171, 62);
            this.ExistingComboBox.Name = "ExistingComboBox";
            this.ExistingComboBox.Size = new System.Drawing.Size(192, 21);
            this.ExistingComboBox.TabIndex = 3;
            // 
            // OpenExistingBox
            // 
            this.OpenExistingBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OpenExistingBox.Animate = true;
            this.OpenExistingBox.AutoLayout = true;
            this.OpenExistingBox.ExpandedHeight = 99;
            this.OpenExistingBox.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.OpenExistingBox.Items.AddRange(new System.Windows.Forms.Control[] {
            this.TimeTablesLayoutPanel});
            this.OpenExistingBox.Location = new System.Drawing.Point(12, 114);
            this.OpenExistingBox.Name = "OpenExistingBox";
            this.OpenExistingBox.Size = new System.Drawing.Size(374, 99);
            this.OpenExistingBox.SpecialGroup = true;
            this.OpenExistingBox.TabIndex = 1;
            this.OpenExistingBox.Text = "Open Existing";
            this.OpenExistingBox.TitleImage = global::TimeTable.Properties.Resources.documents_yellow_exec;
            // 
            // TimeTablesLayoutPanel
            // 
            this.TimeTablesLayoutPanel.AutoSize = true;
            this.TimeTablesLayoutPanel.ColumnCount = 2;
            this.TimeTablesLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 82.52688F));
            this.TimeTablesLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 17.47312F));
            this.TimeTablesLayoutPanel.Location = new System.Drawing.Point(12, 46);
            this.TimeTablesLayoutPanel.Name = "TimeTablesLayoutPanel";
            this.TimeTablesLayoutPanel.RowCount = 1;
            this.TimeTablesLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TimeTablesLayoutPanel.Size = new System.Drawing.Size(372, 42);
            this.TimeTablesLayoutPanel.TabIndex = 0;
            // 
            // screenTitle1
            // 
            this.screenTitle1.BackColor = System.Drawing.Color.White;
            this.screenTitle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.screenTitle1.Location = new System.Drawing.Point(18, 21);
            this.screenTitle1.Name = "screenTitle1";
            this.screenTitle1.Size = new System.Drawing.Size(227, 16);
            this.screenTitle1.TabIndex = 65;
            this.screenTitle1.Text = "SCHOOL CLOCK";
            this.screenTitle1.UseMnemonic = false;
            // 
            // ChooseTimeTableForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(251, 252, 244);
            this.ClientSize = new System.Drawing.Size(416, 364);
            this.Controls.Add(this.screenTitle1);
            this.Controls.Add(this.taskPane1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseTimeTableForm";
            this.SkinPassword = "SKIN_PASSWORD_PLACEHOLDER";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ChooseTimeTableForm";
            this.Load += new System.EventHandler(this.ChooseTimeTableForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ChooseTimeTableForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.taskPane1)).EndInit();
            this.taskPane1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NewTimeTableBox)).EndInit();
            this.NewTimeTableBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OpenExistingBox)).EndInit();
            this.OpenExistingBox.ResumeLayout(false);
            this.OpenExistingBox.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
