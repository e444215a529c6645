/*
 * Builds a school-wide timetable grid and lets the user move lessons in it with mouse clicks. The
 * first activation of the form reads school info, periods, classes and timetable rows through the
 * Database classes. It lays out a TableLayoutPanel with one row per class, two header rows for
 * days and periods, and one cell panel per class, day and period. Periods a class still lacks are
 * placed as tiles in a tray. A click lifts a lesson or tile: it is hidden and drawn as the cursor,
 * and its slot is kept in the fields StartPanel, FreePanel, Row, Col and PreviousId. A click on an
 * empty cell then checks the cached DataTables, writes the change to the database, and updates the
 * cache and the panels to match. The same form exports the timetable to Word files and offers
 * context menus for free tutors, removing lessons and locking classes.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TimeTable
{
    public class ViewTimeTableSchoolForm : Form
    {
        #region Variables
        /// <summary>
        /// The panel of the last grid cell or tray tile clicked. Each click handler resolves it
        /// from the sender, or from a label's parent panel.
        /// </summary>
        private Panel StartPanel = null;
        /// <summary>
        /// The tray tile currently lifted, or null. It is shown again when a later pick replaces
        /// it. Once a drop succeeds it is removed from the tray.
        /// </summary>
        private Panel FreePanel = null;
        /// <summary>
        /// Grid row of the lesson lifted from the grid, or -1 when no grid lesson is carried. It is
        /// set together with Col, and both are reset to -1 together.
        /// </summary>
        private int Row = -1;
        private int Col = -1;
        /// <summary>
        /// Set true when an item is lifted and false when it is dropped or the pick is cancelled.
        /// </summary>
        private bool ItemCarried = false;
        /// <summary>
        /// Identifies the carried item. A positive timetable id comes from a grid cell named "x57"
        /// (giving 57). The value -100 comes from a tray tile, whose name is "x100". The value -1
        /// means nothing is carried. The drop branches in Subject_MouseClick choose their path from
        /// this value.
        /// </summary>
        private int PreviousId = -1;
        /// <summary>
        /// A counter appended to label names ("y"/"z" + number). It is incremented after every
        /// cell, placeholder or tile.
        /// </summary>
        private int LabelNumber = 1;
        /// <summary>
        /// Guards the one-time grid build in the Activated handler.
        /// </summary>
        private bool _Activated = false;
        /// <summary>
        /// The colour and texts of the carried item, saved by SetCursor. SetCursorError uses them
        /// to redraw the same cursor with or without a yellow border.
        /// </summary>
        private Color _CursorColor;
        private string _Subject;
        private string _Tutor;
        /// <summary>
        /// When false, both pick handlers show a message and return before any change. The flag is
        /// public and is not set anywhere in this form.
        /// </summary>
        public bool m_TimeTableModify;

        /// <summary>
        /// Cached copies of database tables. The grid build and each export fill them, and the
        /// click handlers test drops against them. After each successful database write, the
        /// handlers edit these rows in place so that later checks see the new state.
        /// </summary>
        private DataTable myTimeTable;
        private DataTable myClassSubjects;
        private DataTable mySubjects;
        private DataTable myTutorClasses;
        private DataTable myClassPeriods;
        private DataTable myTutors;
        private DataTable myPeriodsData;
        private DataTable myClasses;

        //Time Table Controls
        private Color HeaderBackColor;

        private System.ComponentModel.IContainer components = null;
        #endregion

        #region TimeTable
        private TableLayoutPanel TimeTableLayoutPanel;
        private Panel MainPanel;
        private Panel MovePanel;
        private Label MoveTutorLabel;
        private Label MoveSubjectLabel;
        private System.Windows.Forms.Panel InformationPanel;
        private Label SubjectLabel;
        private Label ClassLabel;
        private Label TutorLabel;
        private System.Windows.Forms.FlowLayoutPanel FreeTutorsPanel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.ContextMenuStrip TutorContextMenuStrip;
        private System.Windows.Forms.ContextMenuStrip SubjectContextMenuStrip;
        private Label MessageLabel;
        private VistaButton PrintButton;
        private VistaButton Print2Button;
        private System.Windows.Forms.ToolStripMenuItem freeTutorsToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip3;
        private System.Windows.Forms.ToolStripMenuItem freeTutorsToolStripMenuItem1;
        private System.Windows.Forms.ContextMenuStrip ClassContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;
        private ProgressBar TTProgressBar;
        private Panel TTProgressPanel;
        private Label ProgressLabel;
        private VistaButton StatisticsButton;
        private Label label1;
        private Label label2;
        #endregion
        #region CreateComponent
        /// <summary>
        /// Disposes the container that owns the context menus, then the form's own resources.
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
        /// Designer layout. The grid's 9 columns and 8 rows here are placeholders:
        /// ShowPeriodButton_Click clears them and rebuilds them from the data. This method also
        /// wires the mouse, menu, tab and activation handlers that the rest of the class relies on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TimeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.MovePanel = new System.Windows.Forms.Panel();
            this.MoveTutorLabel = new System.Windows.Forms.Label();
            this.MoveSubjectLabel = new System.Windows.Forms.Label();
            this.InformationPanel = new System.Windows.Forms.Panel();
            this.ClassLabel = new System.Windows.Forms.Label();
            this.TutorLabel = new System.Windows.Forms.Label();
            this.SubjectLabel = new System.Windows.Forms.Label();
            this.FreeTutorsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.freeTutorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.TutorContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SubjectContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MessageLabel = new System.Windows.Forms.Label();
            this.contextMenuStrip3 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.freeTutorsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ClassContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TTProgressBar = new System.Windows.Forms.ProgressBar();
            this.TTProgressPanel = new System.Windows.Forms.Panel();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Print2Button = new VistaButton();
            this.PrintButton = new VistaButton();
            this.StatisticsButton = new VistaButton();
            this.MainPanel.SuspendLayout();
            this.MovePanel.SuspendLayout();
            this.InformationPanel.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.contextMenuStrip3.SuspendLayout();
            this.ClassContextMenuStrip.SuspendLayout();
            this.TTProgressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TimeTableLayoutPanel
            // 
            this.TimeTableLayoutPanel.AutoScroll = true;
            this.TimeTableLayoutPanel.BackColor = System.Drawing.Color.Gainsboro;
            this.TimeTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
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
            this.TimeTableLayoutPanel.Size = new System.Drawing.Size(975, 463);
            this.TimeTableLayoutPanel.TabIndex = 33;
            this.TimeTableLayoutPanel.MouseLeave += new System.EventHandler(this.TimeTableLayoutPanel_MouseLeave);
            this.TimeTableLayoutPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ViewTimeTableSchoolForm_MouseMove);
            this.TimeTableLayoutPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.TimeTableLayoutPanel_MouseClick);
            // 
            // MainPanel
            // 
            this.MainPanel.AutoScroll = true;
            this.MainPanel.Controls.Add(this.TimeTableLayoutPanel);
            this.MainPanel.Location = new System.Drawing.Point(15, 12);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(991, 495);
            this.MainPanel.TabIndex = 34;
            this.MainPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ViewTimeTableSchoolForm_MouseMove);
            // 
            // MovePanel
            // 
            this.MovePanel.Controls.Add(this.MoveTutorLabel);
            this.MovePanel.Controls.Add(this.MoveSubjectLabel);
            this.MovePanel.Font = new System.Drawing.Font("Lucida Console", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MovePanel.ForeColor = System.Drawing.Color.Black;
            this.MovePanel.Location = new System.Drawing.Point(4, 434);
            this.MovePanel.Name = "MovePanel";
            this.MovePanel.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.MovePanel.Size = new System.Drawing.Size(30, 30);
            this.MovePanel.TabIndex = 35;
            this.MovePanel.Visible = false;
            // 
            // MoveTutorLabel
            // 
            this.MoveTutorLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.MoveTutorLabel.Location = new System.Drawing.Point(0, 15);
            this.MoveTutorLabel.Name = "MoveTutorLabel";
            this.MoveTutorLabel.Size = new System.Drawing.Size(30, 13);
            this.MoveTutorLabel.TabIndex = 36;
            this.MoveTutorLabel.Text = "label2";
            this.MoveTutorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // MoveSubjectLabel
            // 
            this.MoveSubjectLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MoveSubjectLabel.Location = new System.Drawing.Point(0, 2);
            this.MoveSubjectLabel.Name = "MoveSubjectLabel";
            this.MoveSubjectLabel.Size = new System.Drawing.Size(30, 13);
            this.MoveSubjectLabel.TabIndex = 0;
            this.MoveSubjectLabel.Text = "MAT";
            this.MoveSubjectLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // InformationPanel
            // 
            this.InformationPanel.BackColor = System.Drawing.Color.DarkGray;
            this.InformationPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.InformationPanel.Controls.Add(this.ClassLabel);
            this.InformationPanel.Controls.Add(this.TutorLabel);
            this.InformationPanel.Controls.Add(this.SubjectLabel);
            this.InformationPanel.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.InformationPanel.Location = new System.Drawing.Point(18, 531);
            this.InformationPanel.Name = "InformationPanel";
            this.InformationPanel.Size = new System.Drawing.Size(210, 80);
            this.InformationPanel.TabIndex = 36;
            this.InformationPanel.Visible = false;
            // 
            // ClassLabel
            // 
            this.ClassLabel.Location = new System.Drawing.Point(5, 2);
            this.ClassLabel.Name = "ClassLabel";
            this.ClassLabel.Size = new System.Drawing.Size(60, 15);
            this.ClassLabel.TabIndex = 39;
            this.ClassLabel.Text = "Class:";
            // 
            // TutorLabel
            // 
            this.TutorLabel.Location = new System.Drawing.Point(5, 22);
            this.TutorLabel.Name = "TutorLabel";
            this.TutorLabel.Size = new System.Drawing.Size(196, 49);
            this.TutorLabel.TabIndex = 38;
            this.TutorLabel.Text = "Tutor:";
            // 
            // SubjectLabel
            // 
            this.SubjectLabel.Location = new System.Drawing.Point(68, 2);
            this.SubjectLabel.Name = "SubjectLabel";
            this.SubjectLabel.Size = new System.Drawing.Size(130, 15);
            this.SubjectLabel.TabIndex = 37;
            this.SubjectLabel.Text = "Subject:";
            // 
            // FreeTutorsPanel
            // 
            this.FreeTutorsPanel.AutoScroll = true;
            this.FreeTutorsPanel.Location = new System.Drawing.Point(248, 531);
            this.FreeTutorsPanel.Name = "FreeTutorsPanel";
            this.FreeTutorsPanel.Padding = new System.Windows.Forms.Padding(2);
            this.FreeTutorsPanel.Size = new System.Drawing.Size(632, 62);
            this.FreeTutorsPanel.TabIndex = 37;
            this.FreeTutorsPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.FreeTutorsPanel_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.freeTutorsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(134, 48);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // freeTutorsToolStripMenuItem
            // 
            this.freeTutorsToolStripMenuItem.Name = "freeTutorsToolStripMenuItem";
            this.freeTutorsToolStripMenuItem.Size = new System.Drawing.Size(133, 22);
            this.freeTutorsToolStripMenuItem.Text = "Free Tutors";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(61, 4);
            // 
            // tabControl1
            // 
            this.tabControl1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(248, 554);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(212, 61);
            this.tabControl1.TabIndex = 39;
            this.tabControl1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseClick);
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(204, 33);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "All";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(204, 35);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Tutor";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 4);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(204, 35);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Subject";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // TutorContextMenuStrip
            // 
            this.TutorContextMenuStrip.Name = "AllContextMenuStrip";
            this.TutorContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // SubjectContextMenuStrip
            // 
            this.SubjectContextMenuStrip.Name = "AllContextMenuStrip";
            this.SubjectContextMenuStrip.Size = new System.Drawing.Size(61, 4);
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Location = new System.Drawing.Point(13, 511);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(0, 15);
            this.MessageLabel.TabIndex = 40;
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.freeTutorsToolStripMenuItem1});
            this.contextMenuStrip3.Name = "contextMenuStrip3";
            this.contextMenuStrip3.Size = new System.Drawing.Size(134, 26);
            this.contextMenuStrip3.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // freeTutorsToolStripMenuItem1
            // 
            this.freeTutorsToolStripMenuItem1.Name = "freeTutorsToolStripMenuItem1";
            this.freeTutorsToolStripMenuItem1.Size = new System.Drawing.Size(133, 22);
            this.freeTutorsToolStripMenuItem1.Text = "Free Tutors";
            // 
            // ClassContextMenuStrip
            // 
            this.ClassContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lockToolStripMenuItem});
            this.ClassContextMenuStrip.Name = "ClassContextMenuStrip";
            this.ClassContextMenuStrip.Size = new System.Drawing.Size(113, 26);
            this.ClassContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ClassContextMenuStrip_Opening);
            // 
            // lockToolStripMenuItem
            // 
            this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
            this.lockToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.lockToolStripMenuItem.Text = "Locked";
            this.lockToolStripMenuItem.Click += new System.EventHandler(this.lockToolStripMenuItem_Click);
            // 
            // TTProgressBar
            // 
            this.TTProgressBar.Location = new System.Drawing.Point(4, 276);
            this.TTProgressBar.Name = "TTProgressBar";
            this.TTProgressBar.Size = new System.Drawing.Size(1006, 41);
            this.TTProgressBar.TabIndex = 43;
            // 
            // TTProgressPanel
            // 
            this.TTProgressPanel.Controls.Add(this.ProgressLabel);
            this.TTProgressPanel.Controls.Add(this.TTProgressBar);
            this.TTProgressPanel.Location = new System.Drawing.Point(0, 0);
            this.TTProgressPanel.Name = "TTProgressPanel";
            this.TTProgressPanel.Size = new System.Drawing.Size(1017, 615);
            this.TTProgressPanel.TabIndex = 44;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Location = new System.Drawing.Point(3, 258);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(0, 15);
            this.ProgressLabel.TabIndex = 44;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 513);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 15);
            this.label1.TabIndex = 46;
            this.label1.Text = "Details";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(245, 513);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(161, 15);
            this.label2.TabIndex = 47;
            this.label2.Text = "To be Adjusted Subjects";
            // 
            // Print2Button
            // 
            this.Print2Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Print2Button.Location = new System.Drawing.Point(886, 555);
            this.Print2Button.Name = "Print2Button";
            this.Print2Button.Size = new System.Drawing.Size(118, 23);
            this.Print2Button.TabIndex = 42;
            this.Print2Button.Text = "&Day wise Export";
            this.Print2Button.UseVisualStyleBackColor = true;
            this.Print2Button.Click += new System.EventHandler(this.Print2Button_Click);
            // 
            // PrintButton
            // 
            this.PrintButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PrintButton.Location = new System.Drawing.Point(886, 526);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new System.Drawing.Size(118, 23);
            this.PrintButton.TabIndex = 41;
            this.PrintButton.Text = "&Period wise Export";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // StatisticsButton
            // 
            this.StatisticsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.StatisticsButton.Location = new System.Drawing.Point(886, 584);
            this.StatisticsButton.Name = "StatisticsButton";
            this.StatisticsButton.Size = new System.Drawing.Size(118, 23);
            this.StatisticsButton.TabIndex = 45;
            this.StatisticsButton.Text = "&Allotment Details";
            this.StatisticsButton.UseVisualStyleBackColor = true;
            this.StatisticsButton.Click += new System.EventHandler(this.StatisticsButton_Click);
            // 
            // ViewTimeTableSchoolForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(252)))), ((int)(((byte)(244)))));
            this.ClientSize = new System.Drawing.Size(1018, 618);
            this.Controls.Add(this.TTProgressPanel);
            this.Controls.Add(this.Print2Button);
            this.Controls.Add(this.PrintButton);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.FreeTutorsPanel);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.StatisticsButton);
            this.Controls.Add(this.MovePanel);
            this.Controls.Add(this.InformationPanel);
            this.Controls.Add(this.MainPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ViewTimeTableSchoolForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "View TimeTable";
            this.Load += new System.EventHandler(this.ViewTimeTableSchoolForm_Load);
            this.Activated += new System.EventHandler(this.ViewTimeTableSchoolForm_Activated);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ViewTimeTableSchoolForm_MouseMove);
            this.MainPanel.ResumeLayout(false);
            this.MovePanel.ResumeLayout(false);
            this.InformationPanel.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.contextMenuStrip3.ResumeLayout(false);
            this.ClassContextMenuStrip.ResumeLayout(false);
            this.TTProgressPanel.ResumeLayout(false);
            this.TTProgressPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Contructor
        /// <summary>
        /// Only builds the controls. The data and the grid are loaded on first activation.
        /// </summary>
        public ViewTimeTableSchoolForm()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Does nothing. The grid is built in ViewTimeTableSchoolForm_Activated instead.
        /// </summary>
        private void ViewTimeTableSchoolForm_Load(object sender, EventArgs e)
        {
 

        }

        /// <summary>
        /// Advances the load progress bar by one step and shows the given title.
        /// Application.DoEvents lets the label repaint during the long build. It also lets other
        /// queued events run in the middle of the build. If the step would pass Maximum,
        /// ProgressBar throws, and the exception message replaces the title instead.
        /// </summary>
        private void SetProgress(string ProgressTitle)
        {
            try
            {
                TTProgressBar.Value += 1;
                ProgressLabel.Text = ProgressTitle;
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                ProgressLabel.Text = ex.Message;
            }
        }

        #region TIME TABLE

        /// <summary>
        /// Rebuilds the whole grid from the database. The steps run in order: class header rows,
        /// then day and period header rows, then one cell per class, day and period, then the tray
        /// of periods not yet allotted. It is called with null arguments from the Activated
        /// handler. It fills the cached DataTables that every later click handler reads.
        /// </summary>
        private void ShowPeriodButton_Click(object sender, EventArgs e)
        {
            Color fontcolor = ColorTranslator.FromHtml("#808080");
            Color backcolor = ColorTranslator.FromHtml("#CECED3");
            HeaderBackColor = backcolor;
            Font font = new Font("Lucida Console", 8.25f, FontStyle.Bold);

            Panel p = new Panel();
            p.BackColor = Color.RosyBrown;
            p.Dock = DockStyle.Fill;
            p.Margin = new Padding(1);

            Label l = new Label();
            l.AutoSize = false;
            l.Dock = DockStyle.Fill;
            l.TextAlign = ContentAlignment.MiddleCenter;

            // Clears every old cell and resets the counts before the new grid's counts are set.
            this.TimeTableLayoutPanel.Controls.Clear();
            this.TimeTableLayoutPanel.RowCount = 0;
            this.TimeTableLayoutPanel.ColumnCount = 0;

            Database.School_InfoClass_Properties info = TimeTable.Database.School_InfoClass.GetSchoolInfo();
            // Working days arrive as comma-separated two-letter codes such as "Mo,Tu,We". Each
            // code gives one day block of period columns, and the hover code later reads back
            // exactly two characters.
            string[] days = info.Workingday.Split(',');

            //Period Data
            DataTable dtPeriods = Database.PeriodsClass.GetPeriods().Tables[0];
            myClasses = Database.Class_InfoClass.GetAvailableClassIds();

            TimeTableLayoutPanel.Visible = false;
            // One class column, plus one column per period of type 'Period' on each working day.
            // For example, 8 periods on 5 days give 1 + 40 = 41 columns.
            TimeTableLayoutPanel.ColumnCount = 1 + (dtPeriods.Select("Period_Type='Period'").Length * days.Length);
            // Two header rows, one row per class, and one more row matching the trailing 40-pixel
            // row style added after the class loop.
            TimeTableLayoutPanel.RowCount = myClasses.Rows.Count + 3;

            TTProgressBar.Minimum = 0;
            // There is one SetProgress call per class heading, day heading, period heading and
            // cell. With C classes, D days and P periods, that is C + D + DP + CDP steps. The
            // maximum here is (1 + DP)(C + 3), which is larger. The bar therefore stays below
            // Maximum, and it is filled explicitly once the cells are done.
            TTProgressBar.Maximum = TimeTableLayoutPanel.ColumnCount * TimeTableLayoutPanel.RowCount;

            // A local Row that hides the Row field inside this method. Class rows start at 2,
            // below the day and period header rows. Height starts at 40, the sum of the two
            // 20-pixel header rows.
            int Row = 2;
            int Height = 40;
            int Width = 50;

            TimeTableLayoutPanel.RowStyles.Clear();
            RowStyle rs = new RowStyle(SizeType.Absolute, 20);
            TimeTableLayoutPanel.RowStyles.Add(rs);
            rs = new RowStyle(SizeType.Absolute, 20);
            TimeTableLayoutPanel.RowStyles.Add(rs);

            // One header cell per class in column 0. Its Tag holds the class id, which
            // Class_Click, the lock menu and ClassContextMenuStrip_Opening read back.
            foreach (DataRow drClass in myClasses.Rows)
            {
                p = new Panel();
                p.BackColor = backcolor;
                p.Dock = DockStyle.Fill;
                p.Margin = new Padding(0);
                p.Name = "P" + drClass["cls_id"].ToString();
                p.MouseClick += new MouseEventHandler(Class_Click);
                p.ContextMenuStrip = ClassContextMenuStrip;
                p.Tag = drClass["cls_id"].ToString();

                l = new Label();
                l.AutoSize = false;
                l.Dock = DockStyle.Fill;
                l.Font = font;
                l.ForeColor = fontcolor;
                l.TextAlign = ContentAlignment.MiddleCenter;
                l.Name = "L" + drClass["cls_id"].ToString();
                l.Text = drClass["cls_id"].ToString();
                l.MouseClick += new MouseEventHandler(Class_Click);
                l.Tag = drClass["cls_id"].ToString();
                p.Controls.Add(l);

                TimeTableLayoutPanel.Controls.Add(p);
                TimeTableLayoutPanel.SetRow(p, Row);
                TimeTableLayoutPanel.SetColumn(p, 0);
                Row++;

                rs = new RowStyle(SizeType.Absolute, 30);
                TimeTableLayoutPanel.RowStyles.Add(rs);
                // Each class row adds its 30 pixels to the running height used to size the grid.
                Height += 30;

                SetProgress("Loading Class Headings...");
            }

            // A trailing 40-pixel row. With 10 classes the height comes to 40 + 300 + 40 = 380.
            rs = new RowStyle(SizeType.Absolute, 40);
            TimeTableLayoutPanel.RowStyles.Add(rs);
            Height += 40;

            // The grid only ever shrinks to fit its rows. When the rows need more than the current
            // height, the grid keeps its size and scrolls.
            if (Height < TimeTableLayoutPanel.Height)
            {
                TimeTableLayoutPanel.Height = Height;
            }

            #region Column Headings
            // Day and period headings are built left to right. Col advances once per period, so
            // each day block starts where the previous one ended.
            int Col = 1;
            string WeekName = "";
            TimeTableLayoutPanel.ColumnStyles.Clear();
            ColumnStyle c = new ColumnStyle(SizeType.Absolute, 40);
            TimeTableLayoutPanel.ColumnStyles.Add(c);

            foreach (string Day in days)
            {
                // Maps the two-letter code to a three-letter label. An unrecognised code keeps the
                // label of the previous day, or "" on the first day.
                if (Day == "Mo") WeekName = "Mon";
                else if (Day == "Tu") WeekName = "Tue";
                else if (Day == "We") WeekName = "Wed";
                else if (Day == "Th") WeekName = "Thu";
                else if (Day == "Fr") WeekName = "Fri";
                else if (Day == "Sa") WeekName = "Sat";
                else if (Day == "Su") WeekName = "Sun";

                p = new Panel();
                p.BackColor = backcolor;
                p.Dock = DockStyle.Fill;
                p.Margin = new Padding(0);
                // The name "H" plus the day code is what ViewInfo_MouseEnter and
                // ViewInfo_MouseLeave use to find this header.
                p.Name = "H" + Day;

                l = new Label();
                l.AutoSize = false;
                l.Dock = DockStyle.Fill;
                l.Font = font;
                l.ForeColor = fontcolor;
                l.TextAlign = ContentAlignment.MiddleCenter;
                l.Name = "L" + Day;
                l.Text = WeekName;
                p.Controls.Add(l);

                TimeTableLayoutPanel.Controls.Add(p);
                TimeTableLayoutPanel.SetRow(p, 0);
                TimeTableLayoutPanel.SetColumn(p, Col);
                // The day header spans all of that day's period columns in row 0.
                TimeTableLayoutPanel.SetColumnSpan(p, dtPeriods.Select("Period_Type='Period'").Length);

                SetProgress("Loading Day Headings...");

                int Number = 1;
                foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
                {
                    p = new Panel();
                    p.BackColor = backcolor;
                    p.Dock = DockStyle.Fill;

                    // The first period of each day gets a 2-pixel left margin, which draws a
                    // visible gap between day blocks. AddDataControl does the same for cells
                    // through its DayEnd flag.
                    if (Number == 1)
                        p.Margin = new Padding(2, 0, 0, 0);
                    else
                        p.Margin = new Padding(0);
                    // The name "P" plus the day code plus the period value. The hover handlers
                    // take characters 1–2 of this name to recover the day code, so the day codes
                    // must be exactly two characters.
                    p.Name = "P" + Day + dr["period"];

                    l = new Label();
                    l.AutoSize = false;
                    l.Dock = DockStyle.Fill;
                    l.Font = font;
                    l.ForeColor = fontcolor;
                    l.TextAlign = ContentAlignment.MiddleCenter;
                    l.Name = "L" + Day + dr["period"];
                    l.Text = Number.ToString();
                    p.Controls.Add(l);

                    TimeTableLayoutPanel.Controls.Add(p);
                    TimeTableLayoutPanel.SetRow(p, 1);
                    TimeTableLayoutPanel.SetColumn(p, Col);
                    Col++;

                    c = new ColumnStyle(SizeType.Absolute, 30);
                    Width += 30;
                    TimeTableLayoutPanel.ColumnStyles.Add(c);
                    Number++;

                    SetProgress("Loading Period Headings...");
                }
            }
            #endregion

            // Loads the tables that the drop checks, hover details and tray building all read.
            // They are replaced again whenever an export runs.
            myTimeTable = TimeTable.Database.TimeTableClass.GetTimeTable();
            mySubjects = TimeTable.Database.SubjectClass.GetSubjects();
            myTutorClasses = TimeTable.Database.Tutor_Class.GetTutorClassSubjects();
            myClassSubjects = TimeTable.Database.Class_SubjectClass.GetClassSubjectsList();
            myClassPeriods = TimeTable.Database.Class_PeriodsClass.GetClassPeriods();
            myPeriodsData = TimeTable.Database.PeriodsClass.GetPeriods().Tables[0];
            myTutors = TimeTable.Database.TutorClass.GetTutors();

            // Cells start below the two header rows and to the right of the class column.
            int CellRow = 2, CellCol = 1;
            bool DayEnd = true;

            string locked = "";

            foreach (DataRow drClass in myClasses.Rows)
            {
                CellCol = 1;
                foreach (string d in days)
                {
                    WeekName = d;
                    DayEnd = true;

                    foreach (DataRow drPeriod in dtPeriods.Select("Period_Type='Period'"))
                    {
                        // The class's locked flag is read from the cached class table. "Y" makes
                        // every cell in the row disabled. A class with no row there counts as
                        // unlocked.
                        DataRow[] drlocked = myClasses.Select("cls_id='" + drClass["cls_id"].ToString() + "'");
                        if (drlocked.Length > 0) locked = drlocked[0]["locked"].ToString();
                        else locked = "N";
                        
                        // Timetable rows are matched on the period's "period" value. Class
                        // periods, further down, are matched on the period's id. Only the first
                        // matching row is drawn, so a team-taught slot shows one subject and
                        // tutor.
                        DataRow[] drt = myTimeTable.Select("cls_id='" + drClass["cls_id"].ToString() + "' and period='" + drPeriod["period"].ToString() + "' and cday='" + WeekName + "'");
                        if (drt.Length > 0)
                        {
                            var dr1 = drt[0];

                            int ind = 0;
                            // A subject's colour comes from its row position in the subject table.
                            // A subject that is not found falls back to index 0, the first colour.
                            for (int SubjectsCount = 0; SubjectsCount < mySubjects.Rows.Count; SubjectsCount++)
                            {
                                if (mySubjects.Rows[SubjectsCount]["id"].ToString() == dr1["subjectid"].ToString())
                                {
                                    ind = SubjectsCount;
                                    break;
                                }
                            }

                            AddDataControl(dr1["shortname"].ToString(), dr1["sht_name"].ToString(), CellRow, CellCol, GetColor(ind), Convert.ToInt32(dr1["id"]), drClass["cls_id"].ToString(), WeekName, Convert.ToInt32(drPeriod["id"]), DayEnd, dr1["RecordType"].ToString(), dr1["subject"].ToString(), dr1["tutor_name"].ToString(), locked);
                        }
                        else
                        {
                            // No class-period row for this class and period id means the class has
                            // no lesson then. The placeholder panel gets an image, the name "x0",
                            // no labels and no mouse handlers, so it can never be picked or take a
                            // drop.
                            if (myClassPeriods.Select("cls_id='" + drClass["cls_id"].ToString() + "' and period=" + drPeriod["id"] + "").Length == 0)
                            {
                                //No Class Period
                                Panel p1 = new Panel();
                                p1.BackColor = ColorTranslator.FromHtml("#CECED3");
                                p1.Dock = DockStyle.Fill;
                                p1.ForeColor = Color.Black;
                                p1.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular);
                                p1.Margin = new Padding(0, 0, 0, 0);
                                p1.Padding = new Padding(0, 2, 0, 2);
                                p1.Name = "x" + 0;
                                p1.BackgroundImage = TimeTable.Properties.Resources.noclass;
                                if (locked == "Y") p1.Enabled = false;
                                TimeTableLayoutPanel.Controls.Add(p1);
                                TimeTableLayoutPanel.SetRow(p1, CellRow);
                                TimeTableLayoutPanel.SetColumn(p1, CellCol);
                                LabelNumber++;


                                SetProgress("Loading " + drClass["cls_id"].ToString() + ", " + Database.DaysClass.GetDayName(WeekName) + " Periods...");
                            }
                            else if (WeekName == info.halfday.Substring(0, 2))
                            {
                                bool halfday = false;
                                string[] hp = info.halfday_periods.Split(',');
                                foreach (string PeriodId in hp)
                                {
                                    if (PeriodId == drPeriod["id"].ToString()) halfday = true;
                                }

                                if (!halfday)
                                {
                                    //Nothing
                                    Panel p1 = new Panel();
                                    p1.BackColor = ColorTranslator.FromHtml("#CECED3");
                                    p1.Dock = DockStyle.Fill;
                                    p1.ForeColor = Color.Black;
                                    p1.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular);
                                    p1.Margin = new Padding(0, 0, 0, 0);
                                    p1.Padding = new Padding(0, 2, 0, 2);
                                    p1.Name = "x" + 0;
                                    p1.BackgroundImage = TimeTable.Properties.Resources.noclass;
                                    if (locked=="Y") p1.Enabled = false;
                                    TimeTableLayoutPanel.Controls.Add(p1);
                                    TimeTableLayoutPanel.SetRow(p1, CellRow);
                                    TimeTableLayoutPanel.SetColumn(p1, CellCol);
                                    LabelNumber++;
                                    SetProgress("Loading " + drClass["cls_id"].ToString() + ", " + Database.DaysClass.GetDayName(WeekName) + " Periods...");
                                }
                                else AddDataControl("", "", CellRow, CellCol, "#CECED3", 0, drClass["cls_id"].ToString(), WeekName, Convert.ToInt32(drPeriod["id"]), DayEnd, "", "", "", locked);
                            }
                            else AddDataControl("", "", CellRow, CellCol, "#CECED3", 0, drClass["cls_id"].ToString(), WeekName, Convert.ToInt32(drPeriod["id"]), DayEnd, "", "", "", locked);
                        }

                        // The column advances for every period, filled or not, so each cell lands
                        // under its own period header.
                        CellCol++;
                        DayEnd = false;
                    }
                }
                CellRow++;
            }

            // Fills the bar completely, since the SetProgress steps alone never reach Maximum.
            TTProgressBar.Value = TTProgressBar.Maximum;
            ProgressLabel.Text = "Loading Free Subjects...";
            Application.DoEvents();

            // The filter menus are rebuilt from scratch together with the tray.
            TutorContextMenuStrip.Items.Clear();
            SubjectContextMenuStrip.Items.Clear();

            #region Not Allotted Subjects
            // For each class with at least one class period, the statistics table lists each
            // subject's allotted and assigned counts. Each shortfall becomes that many tray tiles.
            // For example, Alloted 5 and Assigned 3 give two tiles.
            foreach (DataRow dr in myClasses.Rows)
            {
                if(myClassPeriods.Select("cls_id='" + dr["cls_id"] +"'").Length > 0)
                {
                    DataTable dt = statisticsclass.Getresult(dr["cls_id"].ToString());

                    foreach (DataRow dr1 in dt.Rows)
                    {
                        if (Convert.ToInt32(dr1["Alloted"]) > Convert.ToInt32(dr1["Assigned"]))
                        {
                            int Peroids = Convert.ToInt32(dr1["Alloted"]) - Convert.ToInt32(dr1["Assigned"]);
                            // Only the first tutor linked to the class and subject is used for the
                            // tiles. A subject with no linked tutor, or whose tutor is missing
                            // from the tutor table, gets no tiles.
                            DataRow[] drtut = myTutorClasses.Select("cls_id='" + dr["cls_id"].ToString() + "' and sid=" + Convert.ToInt32(dr1["SubjectId"]) + "");
                            
                            if(drtut.Length > 0)
                            {
                                DataRow[] drt = myTutors.Select("Id=" + drtut[0]["tutor"] + "");
                                if (drt.Length > 0)
                                {
                                    int ind = 0;
                                    for (int SubjectsCount = 0; SubjectsCount < mySubjects.Rows.Count; SubjectsCount++)
                                    {
                                        if (mySubjects.Rows[SubjectsCount]["id"].ToString() == dr1["SubjectId"].ToString())
                                        {
                                            ind = SubjectsCount;
                                            break;
                                        }
                                    }

                                    // One tile per missing period. Tiles made here carry an empty
                                    // day and period 0 in their Tag, because they have no slot
                                    // yet.
                                    for (int i = 1; i <= Peroids; i++)
                                    {
                                        FreePeriodAddControl(dr1["SubjectShortName"].ToString(), drt[0]["sht_name"].ToString(), GetColor(ind), dr["cls_id"].ToString(), "", 0, dr1["Subject"].ToString(), drt[0]["tutor_name"].ToString(), Convert.ToInt32(dr1["SubjectId"]), Convert.ToInt32(drtut[0]["tutor"]));

                                        // Menu items are kept unique by their text. Two subjects
                                        // with the same display name share one item, and it
                                        // carries the first one's id.
                                        bool found = false;
                                        foreach (ToolStripMenuItem toolitem in SubjectContextMenuStrip.Items)
                                        {
                                            if (toolitem.Text == dr1["Subject"].ToString())
                                            {
                                                found = true;
                                            }
                                        }
                                        if (!found)
                                        {
                                            ToolStripMenuItem toolitem = new ToolStripMenuItem(dr1["Subject"].ToString());
                                            toolitem.Tag = Convert.ToInt32(dr1["SubjectId"]);
                                            toolitem.Click += new EventHandler(SubjectMenu_Click);
                                            SubjectContextMenuStrip.Items.Add(toolitem);
                                        }

                                        // Tutor items work the same way. Each is tagged with the
                                        // tutor id that TutorMenu_Click compares against part 4 of
                                        // each tile's Tag.
                                        bool tfound = false;
                                        foreach (ToolStripMenuItem toolitem in TutorContextMenuStrip.Items)
                                        {
                                            if (toolitem.Text == drt[0]["tutor_name"].ToString())
                                            {
                                                tfound = true;
                                            }
                                        }
                                        if (!tfound)
                                        {
                                            ToolStripMenuItem toolitem = new ToolStripMenuItem(drt[0]["tutor_name"].ToString());
                                            toolitem.Tag = Convert.ToInt32(drtut[0]["tutor"]);
                                            toolitem.Click += new EventHandler(TutorMenu_Click);
                                            TutorContextMenuStrip.Items.Add(toolitem);
                                        }
  
                                    }
                                }
                            }
                        }
                    }
                }
            }
            #endregion
            
            // Hides the progress overlay only now, so the grid shows up already complete.
            TTProgressPanel.Visible = false;
            TimeTableLayoutPanel.Visible = true;

        }

        /// <summary>
        /// Adds one grid cell, but only when Col lies inside ColumnCount. The cell's Tag is
        /// "class_day_periodId", a three-part form that handlers use to tell grid cells from
        /// five-part tray tiles. Its name is "x" plus the timetable id, with 0 meaning an empty
        /// slot. Drop code reads this name back as an integer.
        /// </summary>
        private void AddDataControl(string Subject, string Tutor, int Row, int Col, string ColorName, int TimeTableId, string ClsId, string Day, int Period, bool DayEnd, string RecordType, string SubjectFull, string TutorFull, string Locked)
        {
            if (TimeTableLayoutPanel.ColumnCount > Col)
            {
                Panel p = new Panel();
                p.BackColor = ColorTranslator.FromHtml(ColorName);
                p.Dock = DockStyle.Fill;
                p.ForeColor = Color.Black;
                p.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular);
                if (DayEnd) p.Margin = new Padding(2, 0, 0, 0);
                else p.Margin = new Padding(0, 0, 0, 0);
                p.Padding = new Padding(0, 2, 0, 2);
                p.Name = "x" + TimeTableId;
                p.MouseClick += new MouseEventHandler(Subject_MouseClick);
                p.Tag = ClsId + "_" + Day + "_" + Period;
                p.MouseEnter += new EventHandler(ViewInfo_MouseEnter);
                p.MouseLeave += new EventHandler(ViewInfo_MouseLeave);
                
                // Empty cells get no menu; a right-click on them builds contextMenuStrip2 instead.
                // Constraint lessons get the menu without Remove. All other lessons get Remove
                // plus Free Tutors.
                if (RecordType == "")
                {
                }
                else if (RecordType == "Constraints") p.ContextMenuStrip = contextMenuStrip3;
                else p.ContextMenuStrip = contextMenuStrip1;

                // A locked class disables the cell, so it takes no clicks or hover events.
                if (Locked == "Y") p.Enabled = false;

                Label l = new Label();
                Label l1 = new Label();

                // The order in which the labels are added matters: Controls[0] is the subject
                // label and Controls[1] the tutor label. Pick, drop, remove and hover code all
                // index them this way.
                p.Controls.Add(l);
                p.Controls.Add(l1);

                l.AutoSize = false;
                l.Dock = DockStyle.Top;
                l.ForeColor = Color.Black;
                l.Size = new Size(p.Width, 11);
                l.TextAlign = ContentAlignment.MiddleCenter;
                l.Name = "y" + LabelNumber;
                l.Text = Subject.ToUpper();
                l.MouseClick += new MouseEventHandler(Subject_MouseClick);
                l.MouseEnter += new EventHandler(ViewInfo_MouseEnter);
                l.MouseLeave += new EventHandler(ViewInfo_MouseLeave);
                // The labels' Tags hold the full subject and tutor names, while their Text holds
                // the upper-cased short names.
                l.Tag = SubjectFull;

                l1.AutoSize = false;
                l1.Dock = DockStyle.Bottom;
                l1.ForeColor = Color.Black;
                l1.Size = new Size(p.Width, 11);
                l1.TextAlign = ContentAlignment.MiddleCenter;
                l1.Name = "z" + LabelNumber;
                l1.Text = Tutor.ToUpper();
                l1.MouseClick += new MouseEventHandler(Subject_MouseClick);
                l1.MouseEnter += new EventHandler(ViewInfo_MouseEnter);
                l1.MouseLeave += new EventHandler(ViewInfo_MouseLeave);
                l1.Tag = TutorFull;

                TimeTableLayoutPanel.Controls.Add(p);
                TimeTableLayoutPanel.SetRow(p, Row);
                TimeTableLayoutPanel.SetColumn(p, Col);
                // LabelNumber only keeps label names distinct.
                LabelNumber++;
                SetProgress("Loading " + ClsId + ", " + Database.DaysClass.GetDayName(Day) + " Periods...");

            }
        }

        /// <summary>
        /// Adds a 30-pixel tile to the tray. Its name "x100" is what makes FreePeriod_MouseClick
        /// set PreviousId to -100. Its Tag is "class_day_period_subjectId_tutorId". Tiles made when
        /// a lesson is removed keep that lesson's old day and period id. The filter menus read
        /// parts 3 and 4 of the Tag, and a tray drop reads all five.
        /// </summary>
        private void FreePeriodAddControl(string Subject, string Tutor, string ColorName, string ClsId, string Day, int Period, string SubjectFull, string TutorFull, int SubjectId, int TutorId)
        {
            Panel p = new Panel();
            p.BackColor = ColorTranslator.FromHtml(ColorName);
            p.ForeColor = Color.Black;
            p.Font = new Font("Lucida Console", 8.25f, FontStyle.Regular);
            p.Margin = new Padding(1, 1, 0, 0);
            p.Padding = new Padding(0, 2, 0, 2);
            p.Name = "x" + 100;
            p.MouseClick += new MouseEventHandler(FreePeriod_MouseClick);
            p.Tag = ClsId + "_" + Day + "_" + Period + "_" + SubjectId + "_" + TutorId;
            p.MouseEnter += new EventHandler(FreeViewInfo_MouseEnter);
            p.MouseLeave += new EventHandler(FreeViewInfo_MouseLeave);
            p.Size = new Size(30, 30);


            Label l = new Label();
            Label l1 = new Label();

            // Same label order as grid cells: subject label first, tutor label second.
            p.Controls.Add(l);
            p.Controls.Add(l1);

            l.AutoSize = false;
            l.Dock = DockStyle.Top;
            l.ForeColor = Color.Black;
            l.Size = new Size(p.Width, 11);
            l.TextAlign = ContentAlignment.MiddleCenter;
            l.Name = "y" + LabelNumber;
            l.Text = Subject.ToUpper();
            l.MouseClick += new MouseEventHandler(FreePeriod_MouseClick);
            l.MouseEnter += new EventHandler(FreeViewInfo_MouseEnter);
            l.MouseLeave += new EventHandler(FreeViewInfo_MouseLeave);
            l.Tag = SubjectFull;

            l1.AutoSize = false;
            l1.Dock = DockStyle.Bottom;
            l1.ForeColor = Color.Black;
            l1.Size = new Size(p.Width, 11);
            l1.TextAlign = ContentAlignment.MiddleCenter;
            l1.Name = "z" + LabelNumber;
            l1.Text = Tutor.ToUpper();
            l1.MouseClick += new MouseEventHandler(FreePeriod_MouseClick);
            l1.MouseEnter += new EventHandler(FreeViewInfo_MouseEnter);
            l1.MouseLeave += new EventHandler(FreeViewInfo_MouseLeave);
            l1.Tag = TutorFull;

            FreeTutorsPanel.Controls.Add(p);
            LabelNumber++;
        }

        /// <summary>
        /// Lifts a tray tile. The previously clicked panel is shown again first. A lifted grid cell
        /// reappears this way, while Row and Col stay set. A tile with an empty subject label is
        /// ignored.
        /// </summary>
        public void FreePeriod_MouseClick(object sender, MouseEventArgs e)
        {
            if (!m_TimeTableModify)
            {
                MessageBox.Show("You can't modify the TimeTable", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if(StartPanel != null)StartPanel.Visible = true;
            if (sender is Panel) StartPanel = (Panel)sender;
            else 
            {
                Label l = (Label)sender;
                StartPanel = (Panel)l.Parent;
            }

            if (StartPanel.Controls.Count > 0)
            {
                if (StartPanel.Controls[0].Text != String.Empty)
                {
                    // Any earlier tile is returned to view, so only one tray tile is hidden at a
                    // time.
                    if(FreePanel != null)FreePanel.Visible = true;

                    FreePanel = StartPanel;
                    // The tile name "x100" gives -100, the value the drop code checks for a tray
                    // item.
                    PreviousId = -Convert.ToInt32(StartPanel.Name.Substring(1));
                    StartPanel.Visible = false;
                    ItemCarried = true;
                    SetCursor(StartPanel.BackColor, StartPanel.Controls[0].Text, StartPanel.Controls[1].Text);
                }
                else
                {
                }
            }
        }

        /// <summary>
        /// Handles clicks on grid cells. A right-click fills the menu for that cell. A left-click
        /// lifts a lesson, cancels a pick by clicking the same cell, or drops the carried item on
        /// an empty cell. Each drop first checks the cached tables, then writes to the database,
        /// then mirrors the result in both the cache and the panels.
        /// </summary>
        public void Subject_MouseClick(object sender, MouseEventArgs e)
        {
            if (!m_TimeTableModify)
            {
                MessageBox.Show("You can't modify the TimeTable", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            Panel SourcePanel = null;
            MessageLabel.Text = "";
            if (sender is Panel) StartPanel = (Panel)sender;
            else 
            {
                Label l = (Label)sender;
                StartPanel = (Panel)l.Parent;
            }

            if (e.Button == MouseButtons.Right)
            {
                if (StartPanel.Controls.Count > 0)
                {
                    // A right-click on an empty cell builds a menu. It lists the tutors free at
                    // this period, then the class subjects that could still fill the slot. Each
                    // subject item lists the tutors who still have spare periods. Menu items carry
                    // the subject id, or "subjectId_tutorId", in their Tag.
                    if (StartPanel.Controls[0].Text == string.Empty )
                    {
                        string[] Tag = StartPanel.Tag.ToString().Split('_');
                        string ClassId = Tag[0], Day = Tag[1], PeriodId = Tag[2];
                        contextMenuStrip2.Items.Clear();
                        DataTable tutors = TimeTable.Database.TimeTableClass.GetFreeTutorsByClass(ClassId, Convert.ToInt32(PeriodId));
                        if (tutors.Rows.Count > 0)
                        {
                            ToolStripMenuItem MenuItem = new ToolStripMenuItem();
                            MenuItem.Text = "Free Tutors";
                            foreach (DataRow dr in tutors.Rows)
                            {
                                MenuItem.DropDownItems.Add(dr["tutor_name"].ToString() + " - " + dr["sht_name"].ToString());
                            }
                            contextMenuStrip2.Items.Add(MenuItem);
                        }

                        // A subject is offered only if it is not already on this day for the
                        // class, and if its count of rows for the class is below nopweek. For
                        // example, with nopweek 5 and 5 rows, the subject is not listed.
                        foreach (DataRow dr in myClassSubjects.Select("cls_id='" + ClassId + "'"))
                        {
                            DataRow[] Result = myTimeTable.Select("cDay='" + Day + "' and Cls_Id='" + ClassId + "' and subjectid=" + dr["subject"] + "");
                            if (Result.Length == 0)
                            {
                                if(myTimeTable.Select("Cls_Id='" + ClassId + "' and subjectid=" + dr["subject"] + "").Length < Convert.ToInt32(dr["nopweek"]))
                                {
                                // These lookups index [0] and assume the subject and each linked
                                // tutor exist in the cached tables.
                                DataRow[] Subjects = mySubjects.Select("id=" + dr["subject"] + "");
                                DataRow[] TutorsforClass = myTutorClasses.Select("cls_id='" + ClassId + "' and sid=" + dr["subject"] + "");
                                ToolStripMenuItem Subjectitems = new ToolStripMenuItem();
                                Subjectitems.Text = Subjects[0]["subject"].ToString();
                                Subjectitems.Tag = dr["subject"].ToString();
                                contextMenuStrip2.Items.Add(Subjectitems);

                                foreach (DataRow Tutordr in TutorsforClass)
                                {
                                    DataRow[] TutorclsItems = myTutors.Select("id=" + Tutordr["tutor"] + "");
                                    int MaximumPeriods = Convert.ToInt32(TutorclsItems[0]["periodsperweek"]);
                                    string TutorDetails = TutorclsItems[0]["tutor_name"].ToString();
                                    string Tutor = TutorclsItems[0]["sht_name"].ToString();
                                    string SubjectDetails = Subjects[0]["subject"].ToString();
                                    string Subject = Subjects[0]["shortname"].ToString();

                                    // A tutor is listed only while their total rows across all
                                    // classes stay below their weekly maximum.
                                    if ((MaximumPeriods > myTimeTable.Select("tutorid=" + Tutordr["tutor"] + "").Length))
                                    {
                                        ToolStripMenuItem Tutoritems = new ToolStripMenuItem(TutorDetails);
                                        Tutoritems.Tag = Subjectitems.Tag + "_" + Tutordr["tutor"];
                                        Subjectitems.DropDownItems.Add(Tutoritems);
                                    }
                                }
                                }
                            }
                        }
                        // Opens the menu at the cell's top-left corner, as the empty cell has no
                        // menu of its own.
                        contextMenuStrip2.Show(StartPanel, new Point(0, 0));
                    }
                    else
                    {
                        // A right-click on a filled cell refreshes the Free Tutors submenus in
                        // both lesson menus before the cell's own menu opens. The Opening handler
                        // does the same work.
                        string[] Tag = StartPanel.Tag.ToString().Split('_');
                        string ClassId = Tag[0], Day = Tag[1], PeriodId = Tag[2];
                        DataTable tutors = TimeTable.Database.TimeTableClass.GetFreeTutorsByClass(ClassId, Convert.ToInt32(PeriodId));
                        if (tutors.Rows.Count > 0)
                        {
                            freeTutorsToolStripMenuItem.DropDownItems.Clear();
                            freeTutorsToolStripMenuItem1.DropDownItems.Clear();
                            
                            foreach (DataRow dr in tutors.Rows)
                            {
                                freeTutorsToolStripMenuItem.DropDownItems.Add(dr["tutor_name"].ToString() + " - " + dr["sht_name"].ToString());
                                freeTutorsToolStripMenuItem1.DropDownItems.Add(dr["tutor_name"].ToString() + " - " + dr["sht_name"].ToString());
                            }

                            // The submenus are shown only when at least one free tutor was added.
                            if (freeTutorsToolStripMenuItem.DropDownItems.Count == 0)
                            {
                                freeTutorsToolStripMenuItem.Visible = false;
                                freeTutorsToolStripMenuItem1.Visible = false;
                            }
                            else
                            {
                                freeTutorsToolStripMenuItem.Visible = true;
                                freeTutorsToolStripMenuItem1.Visible = true;
                            }
                        }
                        else
                        {
                            freeTutorsToolStripMenuItem.DropDownItems.Clear();
                            freeTutorsToolStripMenuItem1.DropDownItems.Clear();
                            
                            freeTutorsToolStripMenuItem.Visible = false;
                            freeTutorsToolStripMenuItem1.Visible = false;
                        }
                    }
                }
            }
            else
            {
                // Left-click, or any other button. The cell's grid position is compared with the
                // lifted cell in Row and Col.
                TableLayoutPanelCellPosition ColumnRow = TimeTableLayoutPanel.GetCellPosition(StartPanel);

                // Clicking the cell that is already lifted cancels the pick. It is visible again
                // here when a tray tile was picked after it, so that tile goes back to the tray.
                if (Row == ColumnRow.Row & Col == ColumnRow.Column)
                {
                    StartPanel.Visible = true;
                    if (FreePanel != null) FreePanel.Visible = true;
                    Row = -1;
                    Col = -1;
                    PreviousId = -1;
                    SetCursor();
                }
                else
                {
                    // Result turns false only once a drop is attempted. It goes back to true only
                    // when a drop succeeds, and a false value triggers the cursor flash below.
                    bool Result = true;
                    if (StartPanel.Controls.Count > 0)
                    {
                        // A filled cell is a pick. Constraint lessons are refused: their slot has
                        // a row with RecordType 'Constraints', matched on the period id in part 2
                        // of the Tag.
                        if (StartPanel.Controls[0].Text != String.Empty)
                        {
                            bool started = false;
                            string[] StartPanelTag = StartPanel.Tag.ToString().Split('_');
                            if (StartPanelTag.Length == 3)
                            {
                                //constraint
                                if (myTimeTable.Select("cday='" + StartPanelTag[1] + "' and cls_id='" + StartPanelTag[0] + "' and pid=" + StartPanelTag[2] + " and RecordType='Constraints'").Length > 0)
                                    MessageBox.Show("Constraint Period. You can't move", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                else
                                started = true;
                            }
                            else started = true;
                            
                            if (started)
                            {
                            // An earlier grid pick and an earlier tray pick are both returned to
                            // view. Only the new lesson stays hidden.
                            if (Row > -1)
                            {
                                SourcePanel = (Panel)TimeTableLayoutPanel.GetControlFromPosition(Col, Row);
                                SourcePanel.Visible = true;
                            }
                            if(FreePanel != null)FreePanel.Visible = true;

                            Row = ColumnRow.Row;
                            Col = ColumnRow.Column;
                            // The cell name "x57" gives the timetable id 57 of the carried lesson.
                            PreviousId = Convert.ToInt32(StartPanel.Name.Substring(1));
                            StartPanel.Visible = false;
                            ItemCarried = true;
                            SetCursor(StartPanel.BackColor, StartPanel.Controls[0].Text, StartPanel.Controls[1].Text);
                            Result = true;
                            }
                        }
                        else
                        {
                            // An empty target. PreviousId above -1 means a grid lesson is carried,
                            // -100 means a tray tile, and -1 means nothing, in which case the
                            // click does nothing.
                            if (PreviousId > -1)
                            {
                                Result = false;
                                // The cached row of the carried lesson. For a team-taught slot,
                                // several rows share one id and the first is used.
                                DataRow[] dttimetable = myTimeTable.Select("id=" + PreviousId + "");
                                int StartPanelId = Convert.ToInt32(StartPanel.Name.Substring(1));
                                if (StartPanelId == 0)
                                {
                                    // The source cell is found from Row and Col, which the pick
                                    // set. Its Tag supplies the source slot, and the target's Tag
                                    // supplies the destination.
                                    SourcePanel = (Panel)TimeTableLayoutPanel.GetControlFromPosition(Col, Row);

                                    string[] StartPanelTag = StartPanel.Tag.ToString().Split('_');
                                    string DestinationId = StartPanelTag[0], DestinationDay = StartPanelTag[1], DestinationPeriodId = StartPanelTag[2];
                                    string[] SourcePanelTag = SourcePanel.Tag.ToString().Split('_');
                                    string SourceId = SourcePanelTag[0], SourceDay = SourcePanelTag[1], SourcePeriodId = SourcePanelTag[2];

                                    // The destination must have no cached rows for that class, day
                                    // and period id.
                                    if (myTimeTable.Select("cDay='" + DestinationDay + "' and pid=" + Convert.ToInt32(DestinationPeriodId) + " and cls_id='" + DestinationId + "'").Length == 0)
                                    {
                                        // Rows for this tutor at the destination slot are ignored
                                        // only when they are the source slot's own rows, so the
                                        // carried lesson doesn't block its tutor.
                                        if (myTimeTable.Select("cDay='" + DestinationDay + "' and pid=" + DestinationPeriodId + " and tutorid=" + dttimetable[0]["tutorid"] + " and not (cls_id='" + SourceId + "' and cDay='" + SourceDay + "' and pid=" + SourcePeriodId + ")").Length == 0)
                                        {
                                            //Destination Class, Subject, Tutor
                                            if (myTutorClasses.Select("cls_id='" + DestinationId + "' and sid=" + dttimetable[0]["subjectid"] + " and tutor=" + dttimetable[0]["tutorid"] + "").Length == 0)
                                            {
                                                MessageLabel.Text = "Invalid Tutor";
                                            }
                                            else
                                            {
                                                //Immediate Move
                                                DataRow[] Sharing = myTutorClasses.Select("cls_id='" + DestinationId + "' and sid=" + dttimetable[0]["subjectid"] + "");
                                                if (Sharing.Length == 1)
                                                {
                                                    // A positive return counts as success. The cached
                                                    // row then takes the new day, period id and class,
                                                    // so later checks see the move.
                                                    if (TimeTable.Database.TimeTableClass.Modify(PreviousId, DestinationId, DestinationDay, Convert.ToInt32(DestinationPeriodId)) > 0)
                                                    {
                                                        dttimetable[0]["cDay"] = DestinationDay;
                                                        dttimetable[0]["pid"] = Convert.ToInt32(DestinationPeriodId);
                                                        dttimetable[0]["cls_id"] = DestinationId;

                                                        // The destination cell takes the source's colour,
                                                        // texts and name, so the timetable id follows the
                                                        // lesson. The source becomes a grey "x0" slot with
                                                        // no menu. The labels' Tags are not swapped; the
                                                        // hover details come from the cached rows instead.
                                                        Color bgcolor = StartPanel.BackColor;
                                                        StartPanel.BackColor = SourcePanel.BackColor;
                                                        StartPanel.Controls[0].Text = SourcePanel.Controls[0].Text;
                                                        StartPanel.Controls[1].Text = SourcePanel.Controls[1].Text;
                                                        StartPanel.Name = "x" + PreviousId;
                                                        StartPanel.Visible = true;
                                                        StartPanel.ContextMenuStrip = contextMenuStrip1;

                                                        SourcePanel.BackColor = bgcolor;
                                                        SourcePanel.Controls[0].Text = "";
                                                        SourcePanel.Controls[1].Text = "";
                                                        SourcePanel.Name = "x0";
                                                        SourcePanel.Visible = true;
                                                        SourcePanel.ContextMenuStrip = null;

                                                        Row = -1;
                                                        Col = -1;
                                                        ItemCarried = false;
                                                        PreviousId = -1;
                                                        SetCursor();
                                                        Result = true;
                                                    }
                                                }
                                                //team teaching move
                                                else
                                                {
                                                    // In a team move, every linked tutor must be free at
                                                    // the destination, apart from rows that belong to
                                                    // the source slot itself.
                                                    bool TutorAvailable = true;
                                                    foreach (DataRow dr in Sharing)
                                                    {
                                                        if (myTimeTable.Select("cDay='" + DestinationDay + "' and pid=" + DestinationPeriodId + " and tutorid=" + dr["tutor"] + " and not (cls_id='" + SourceId + "' and cDay='" + SourceDay + "' and pid=" + SourcePeriodId + ")").Length > 0)
                                                            TutorAvailable = false;
                                                    }
                                                    if (TutorAvailable)
                                                    {
                                                        if (TimeTable.Database.TimeTableClass.Modify_Sharing(DestinationId, DestinationDay, Convert.ToInt32(DestinationPeriodId), SourceId, SourceDay, Convert.ToInt32(SourcePeriodId)) > 0)
                                                        {
                                                            // Every cached row of the source slot moves, not
                                                            // only the carried id.
                                                            foreach (DataRow dr in myTimeTable.Select("cDay='" + SourceDay + "' and pid=" + SourcePeriodId + " and cls_id='" + SourceId + "'"))
                                                            {
                                                                dr["cDay"] = DestinationDay;
                                                                dr["pid"] = Convert.ToInt32(DestinationPeriodId);
                                                                dr["cls_id"] = DestinationId;
                                                            }

                                                            Color bgcolor = StartPanel.BackColor;
                                                            StartPanel.BackColor = SourcePanel.BackColor;
                                                            StartPanel.Controls[0].Text = SourcePanel.Controls[0].Text;
                                                            StartPanel.Controls[1].Text = SourcePanel.Controls[1].Text;
                                                            StartPanel.Name = "x" + PreviousId;
                                                            StartPanel.Visible = true;
                                                            StartPanel.ContextMenuStrip = contextMenuStrip1;

                                                            SourcePanel.BackColor = bgcolor;
                                                            SourcePanel.Controls[0].Text = "";
                                                            SourcePanel.Controls[1].Text = "";
                                                            SourcePanel.Name = "x0";
                                                            SourcePanel.Visible = true;
                                                            SourcePanel.ContextMenuStrip = null;

                                                            Row = -1;
                                                            Col = -1;
                                                            ItemCarried = false;
                                                            PreviousId = -1;
                                                            SetCursor();
                                                            Result = true;
                                                        }
                                                    }
                                                    else
                                                        MessageLabel.Text = "Tutor not available";
                                                }

                                            }
                                        }
                                        else
                                            MessageLabel.Text = "Tutor not available";
                                    }
                                    else
                                        MessageLabel.Text = "Period not available";
                                }
                            }
                            else if (PreviousId == -100)
                            {
                                Result = false;
                                string[] StartPanelTag = StartPanel.Tag.ToString().Split('_');
                                string DestinationId = StartPanelTag[0], DestinationDay = StartPanelTag[1], DestinationPeriodId = StartPanelTag[2];
                                string[] SourcePanelTag = FreePanel.Tag.ToString().Split('_');
                                string SourceId = SourcePanelTag[0], SourceDay = SourcePanelTag[1], SourcePeriodId = SourcePanelTag[2];
                                int SubjectId = Convert.ToInt32(SourcePanelTag[3]), TutorId = Convert.ToInt32(SourcePanelTag[4]);

                                // Three checks in order: the tutor is linked to the class and
                                // subject, the class slot is free, and the tutor is free at that
                                // slot. Nothing needs excluding here, since the tile occupies no
                                // slot.
                                if (myTutorClasses.Select("tutor=" + TutorId + " and cls_id='" + DestinationId + "' and sid=" + SubjectId + "").Length > 0)
                                {
                                    if (myTimeTable.Select("cDay='" + DestinationDay + "' and pid=" + Convert.ToInt32(DestinationPeriodId) + " and cls_id='" + DestinationId + "'").Length == 0)
                                    {
                                        if (myTimeTable.Select("cDay='" + DestinationDay + "' and pid=" + DestinationPeriodId + " and tutorid=" + TutorId + "").Length == 0)
                                        {
                                            // ClassSubjects[0] assumes the class lists this
                                            // subject. Rows are divided by the number of linked
                                            // tutors, because a team lesson stores one row per
                                            // tutor. For example, nopweek 4 with 2 tutors and 6
                                            // rows gives 6 / 2 = 3, which is below 4, so the drop
                                            // is allowed.
                                            DataRow[] ClassSubjects = myClassSubjects.Select("cls_id='" + DestinationId + "' and subject=" + SubjectId + "");
                                            int Periods = Convert.ToInt32(ClassSubjects[0]["nopweek"]);
                                            int TutorCount = myTutorClasses.Select("cls_id='" + DestinationId + "' and sid=" + SubjectId + "").Length;
                                            // The link check above already found at least one
                                            // tutor. This guard only keeps the integer division
                                            // from ever dividing by zero.
                                            if (TutorCount == 0) TutorCount = 1;
                                            if (Periods > myTimeTable.Select("cls_id='" + DestinationId + "' and subjectid=" + SubjectId + "").Length / TutorCount)
                                            {
                                            if (TutorCount == 1)
                                            {
                                                // Insert returns the new timetable id. A cached row
                                                // is added with RecordType "Ins" and the period
                                                // value looked up by id, matching the columns the
                                                // grid build and the hover code read.
                                                int timetableId = TimeTable.Database.TimeTableClass.Insert(DestinationId, DestinationDay, Convert.ToInt32(DestinationPeriodId), TutorId, SubjectId);
                                                if (timetableId > 0)
                                                {
                                                    DataRow dr = myTimeTable.NewRow();
                                                    dr["id"] = timetableId;
                                                    dr["cDay"] = DestinationDay;
                                                    dr["cls_id"] = DestinationId;
                                                    dr["period"] = myPeriodsData.Select("id=" + DestinationPeriodId + "")[0]["period"];
                                                    DataRow[] drtutor = myTutors.Select("id=" + TutorId + "");
                                                    DataRow[] drsub = mySubjects.Select("id=" + SubjectId + "");
                                                    dr["tutor_name"] = drtutor[0]["tutor_name"];
                                                    dr["sht_name"] = drtutor[0]["sht_name"];
                                                    dr["subject"] = drsub[0]["subject"];
                                                    dr["shortname"] = drsub[0]["shortname"];
                                                    dr["subjectid"] = SubjectId;
                                                    dr["tutorid"] = TutorId;
                                                    dr["pid"] = Convert.ToInt32(DestinationPeriodId);
                                                    dr["RecordType"] = "Ins";
                                                    myTimeTable.Rows.Add(dr);

                                                    StartPanel.BackColor = FreePanel.BackColor;
                                                    StartPanel.Controls[0].Text = FreePanel.Controls[0].Text;
                                                    StartPanel.Controls[1].Text = FreePanel.Controls[1].Text;
                                                    StartPanel.Name = "x" + timetableId;
                                                    StartPanel.Visible = true;
                                                    StartPanel.ContextMenuStrip = contextMenuStrip1;

                                                    // The used tile leaves the tray for good.
                                                    FreeTutorsPanel.Controls.Remove(FreePanel);

                                                    Row = -1;
                                                    Col = -1;
                                                    ItemCarried = false;
                                                    PreviousId = -1;
                                                    SetCursor();
                                                    Result = true;
                                                }
                                            }
                                            //team teaching insert
                                            else
                                            {
                                                // In a team insert, every linked tutor must be free
                                                // at the slot. The tutor carried on the tile does
                                                // not limit who is inserted.
                                                DataRow[] Sharing = myTutorClasses.Select("cls_id='" + DestinationId + "' and sid=" + SubjectId + "");
                                                bool TutorAvailable = true;
                                                foreach (DataRow dr in Sharing)
                                                {
                                                    if (myTimeTable.Select("cDay='" + DestinationDay + "' and pid=" + DestinationPeriodId + " and tutorid=" + dr["tutor"] + "").Length > 0)
                                                    {
                                                        TutorAvailable = false;
                                                    }
                                                }

                                                if(!TutorAvailable) 
                                                    MessageLabel.Text = "Tutor not available";
                                                else
                                                {
                                                    // Insert_Sharing returns one id for the whole slot.
                                                    // Each tutor then gets a cached row with that same
                                                    // id and RecordType "Sharing", which is the type
                                                    // removal looks for when it deletes a whole team
                                                    // slot.
                                                    int timetableId = TimeTable.Database.TimeTableClass.Insert_Sharing(DestinationId, DestinationDay, Convert.ToInt32(DestinationPeriodId), Sharing, SubjectId);
                                                    if (timetableId > 0)
                                                    {
                                                        foreach (DataRow dr in Sharing)
                                                        {
                                                            DataRow row = myTimeTable.NewRow();
                                                            row["id"] = timetableId;
                                                            row["cDay"] = DestinationDay;
                                                            row["cls_id"] = DestinationId;
                                                            row["period"] = myPeriodsData.Select("id=" + DestinationPeriodId + "")[0]["period"];
                                                            DataRow[] drt = myTutors.Select("id=" + dr["tutor"] + "");
                                                            DataRow[] drs = mySubjects.Select("id=" + SubjectId + "");
                                                            row["tutor_name"] = drt[0]["tutor_name"];
                                                            row["sht_name"] = drt[0]["sht_name"];
                                                            row["subject"] = drs[0]["subject"];
                                                            row["shortname"] = drs[0]["shortname"];
                                                            row["subjectid"] = SubjectId;
                                                            row["tutorid"] = dr["tutor"];
                                                            row["pid"] = Convert.ToInt32(DestinationPeriodId);
                                                            row["RecordType"] = "Sharing";
                                                            myTimeTable.Rows.Add(row);
                                                        }

                                                        StartPanel.BackColor = FreePanel.BackColor;
                                                        StartPanel.Controls[0].Text = FreePanel.Controls[0].Text;
                                                        StartPanel.Controls[1].Text = FreePanel.Controls[1].Text;
                                                        StartPanel.Name = "x" + timetableId;
                                                        StartPanel.Visible = true;
                                                        StartPanel.ContextMenuStrip = contextMenuStrip1;

                                                        FreeTutorsPanel.Controls.Remove(FreePanel);

                                                        Row = -1;
                                                        Col = -1;
                                                        ItemCarried = false;
                                                        PreviousId = -1;
                                                        SetCursor();
                                                        Result = true;
                                                    }
                                                }
                                            }
                                        }
                                        else MessageLabel.Text = "Subject work load completed";
                                        }
                                        else
                                            MessageLabel.Text = "Tutor not available";
                                    }
                                    else
                                        MessageLabel.Text = "Period not available";
                                }
                                else
                                    MessageLabel.Text = "Invalid Tutor";
                            }
                        }
                    }
                    // A failed drop keeps the item carried, with PreviousId, Row and Col
                    // unchanged. The cursor is redrawn 8 times, 200 ms apart, on the UI thread,
                    // alternating a yellow border on and off. The eighth redraw has no border, so
                    // the plain carried cursor remains.
                    if (!Result)
                    {
                        bool Focus = true;
                        for (int i = 1; i < 9; i++)
                        {
                            SetCursorError(Focus);
                            System.Threading.Thread.Sleep(200);
                            if (Focus) Focus = false;
                            else Focus = true;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Maps a subject's row index to a colour string for ColorTranslator.FromHtml. The strings
        /// are hex codes or named colours. Indices 0–20 each have their own colour, and any higher
        /// index falls back to White.
        /// </summary>
        private string GetColor(int SubjectIndex)
        {
            string Color = "";
            switch (SubjectIndex)
            {
                case 0:
                    Color = "#00A7D4";
                    break;

                case 1:
                    Color = "Blue";
                    break;

                case 2:
                    Color = "#02CA02";
                    break;

                case 3:
                    Color = "Red";
                    break;

                case 4:
                    Color = "Yellow";
                    break;

                case 5:
                    Color = "#A16971";
                    break;

                case 6:
                    Color = "#9C4003";
                    break;

                case 7:
                    Color = "#6EB47B";
                    break;

                case 8:
                    Color = "#8B8A3D";
                    break;

                case 9:
                    Color = "#8598F9";
                    break;

                case 10:
                    Color = "#B443B5";
                    break;

                case 11:
                    Color = "#D76F6F";
                    break;

                case 12:
                    Color = "#3BCEDF";
                    break;

                case 13:
                    Color = "#DF903B";
                    break;

                case 14:
                    Color = "#B7663E";
                    break;

                case 15:
                    Color = "#CDE502";
                    break;

                case 16:
                    Color = "#B195A6";
                    break;

                case 17:
                    Color = "#CB8F42";
                    break;

                case 18:
                    Color = "#FF1CAC";
                    break;

                case 19:
                    Color = "#5C7B8E";
                    break;

                case 20:
                    Color = "#F590A6";
                    break;

                default:
                    Color = "White";
                    break;
            }

            return Color;
        }

        /// <summary>
        /// Turns yellow the class header in column 0, the period header in row 1 and that day's
        /// header, all for the hovered cell. It then fills the details panel from the cached rows
        /// of that slot.
        /// </summary>
        private void ViewInfo_MouseEnter(object sender, EventArgs e)
        {
            Panel DataPanel;
            if (sender is Panel) DataPanel = (Panel)sender;
            else
            {
                Label l = (Label)sender;
                DataPanel = (Panel)l.Parent;
            }
            // Row and column come from the panel, whether the mouse entered the panel or one of
            // its labels.
            int SelectedRow = TimeTableLayoutPanel.GetRow(DataPanel);
            int SelectedColumn = TimeTableLayoutPanel.GetColumn(DataPanel);

            Panel ClassPanel = (Panel)TimeTableLayoutPanel.GetControlFromPosition(0, SelectedRow);
            if (ClassPanel != null) ClassPanel.BackColor = Color.Yellow;

            Panel SubjectPanel = (Panel)TimeTableLayoutPanel.GetControlFromPosition(SelectedColumn, 1);
            if (SubjectPanel != null)
            {
                SubjectPanel.BackColor = Color.Yellow;

                // Found by name ("H" + the day code), as Mono finds a spanning control only at
                // its first cell.
                Panel DayPanel = (Panel)TimeTableLayoutPanel.Controls["H" + SubjectPanel.Name.Substring(1, 2)];
                DayPanel.BackColor = Color.Yellow;
            }


            if (DataPanel.Controls.Count == 2)
            {
                string[] Tag = DataPanel.Tag.ToString().Split('_');

                DataRow[] dr;
                dr = myTimeTable.Select("cDay='" + Tag[1] + "' and cls_id='" + Tag[0] + "' and pid=" + Tag[2] + "");
                // One row means a plain lesson, named from its row (a move or insert changes only
                // the labels' texts). Several rows at one slot mean team teaching, shown as comma
                // lists of distinct subjects, tutors and classes.
                if (dr.Length == 1)
                {
                    SubjectLabel.Text = dr[0]["subject"].ToString();
                    TutorLabel.Text = dr[0]["tutor_name"].ToString();
                    ClassLabel.Text = DataPanel.Tag.ToString().Split('_')[0];
                }
                else if (dr.Length > 1)
                {
                    string clsid = "", subject = "", tutor = "";
                    int clslen = 0, sublen = 0, tutlen = 0;
                    foreach (DataRow drr in dr)
                    {
                        // Names are kept unique by wrapping the list in ", " delimiters. For
                        // example, ", Maths, " is found in ", Maths, Art, ", so Maths is not added
                        // twice. The trailing ", " is cut off after the loop.
                        if (!(", " + subject).Contains(", " + drr["subject"].ToString() + ", "))
                        {
                            subject = subject + drr["subject"].ToString() + ", ";
                            sublen = sublen + 15;
                        }
                        if (!(", " + tutor).Contains(", " + drr["tutor_name"].ToString() + ", "))
                        {
                            tutor = tutor + drr["tutor_name"].ToString() + ", ";
                            tutlen = tutlen + 15;
                        }
                        if (!(", " + clsid).Contains(", " + drr["cls_id"].ToString() + ", "))
                        {
                            clsid = clsid + drr["cls_id"].ToString() + ", ";
                            clslen = clslen + 15;
                        }
                    }
                    SubjectLabel.Text = subject.Substring(0, subject.Length - 2);
                    TutorLabel.Text = tutor.Substring(0, tutor.Length - 2);
                    ClassLabel.Text = clsid.Substring(0, clsid.Length - 2);
                }
                InformationPanel.Visible = true;
            }
            else
                InformationPanel.Visible = false;

        }

        /// <summary>
        /// Resets the three header cells to HeaderBackColor. The details panel stays up; it is
        /// hidden only when the mouse leaves the whole grid.
        /// </summary>
        private void ViewInfo_MouseLeave(object sender, EventArgs e)
        {
            Panel DataPanel;
            if (sender is Panel) DataPanel = (Panel)sender;
            else 
            {
                Label l = (Label)sender;
                DataPanel = (Panel)l.Parent;
            }

            int SelectedRow = TimeTableLayoutPanel.GetRow(DataPanel);
            int SelectedColumn = TimeTableLayoutPanel.GetColumn(DataPanel);

            Panel ClassPanel = (Panel)TimeTableLayoutPanel.GetControlFromPosition(0, SelectedRow);
            if (ClassPanel != null) ClassPanel.BackColor = HeaderBackColor;

            Panel SubjectPanel = (Panel)TimeTableLayoutPanel.GetControlFromPosition(SelectedColumn, 1);
            if (SubjectPanel != null)
            {
                SubjectPanel.BackColor = HeaderBackColor;

                // Found by name ("H" + the day code), as Mono finds a spanning control only at
                // its first cell.
                Panel DayPanel = (Panel)TimeTableLayoutPanel.Controls["H" + SubjectPanel.Name.Substring(1, 2)];
                DayPanel.BackColor = HeaderBackColor;
            }

        }
        #endregion


        private void ViewTimeTableSchoolForm_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// A lifted cell is hidden, so clicks on its spot reach the grid itself. GetChildAtPoint
        /// without skip flags still returns hidden children. This click therefore finds the hidden
        /// cell, shows it and clears the grid pick. A click on a grid line finds no child and
        /// changes nothing.
        /// </summary>
        private void TimeTableLayoutPanel_MouseClick(object sender, MouseEventArgs e)
        {
            Control control = TimeTableLayoutPanel.GetChildAtPoint(e.Location);

            if (control != null)
            {
                control.Visible = true;
                Row = -1;
                Col = -1;
                PreviousId = -1;
                ItemCarried = false;
                SetCursor();
            }
        }

        /// <summary>
        /// Hides the details panel when the pointer leaves the grid, since leaving a single cell
        /// does not hide it.
        /// </summary>
        private void TimeTableLayoutPanel_MouseLeave(object sender, EventArgs e)
        {
            if (InformationPanel.Visible) InformationPanel.Visible = false;
        }

        /// <summary>
        /// Tray tiles are not in the timetable cache, so the details come from the label Tags (full
        /// names) and the class from part 0 of the panel Tag.
        /// </summary>
        private void FreeViewInfo_MouseEnter(object sender, EventArgs e)
        {
            Panel DataPanel;
            if (sender is Panel) DataPanel = (Panel)sender;
            else 
            {
                Label l = (Label)sender;
                DataPanel = (Panel)l.Parent;
            }

            if (DataPanel.Controls.Count == 2)
            {
                SubjectLabel.Text = DataPanel.Controls[0].Tag.ToString();
                TutorLabel.Text = DataPanel.Controls[1].Tag.ToString();
                ClassLabel.Text = DataPanel.Tag.ToString().Split('_')[0];
                InformationPanel.Visible = true;
            }
            else
                InformationPanel.Visible = false;
        }

        /// <summary>
        /// Only resolves the tile's panel. Nothing changes, so the details panel stays as it was.
        /// </summary>
        private void FreeViewInfo_MouseLeave(object sender, EventArgs e)
        {
            Panel DataPanel;
            if (sender is Panel) DataPanel = (Panel)sender;
            else
            {
                Label l = (Label)sender;
                DataPanel = (Panel)l.Parent;
            }
        }

        /// <summary>
        /// Clicking empty tray space clears the tray filter and cancels any pick; a lesson lifted
        /// from the grid shows again.
        /// </summary>
        private void FreeTutorsPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Every tile is shown, which clears the subject or tutor filter and brings back a
            // lifted tile.
            foreach (Panel p in FreeTutorsPanel.Controls)
            {
                p.Visible = true;
            }
            // Row above -1 means a grid lesson is lifted, and its cell is made visible again.
            if (Row > -1) TimeTableLayoutPanel.GetControlFromPosition(Col, Row).Visible = true;
            FreePanel = null;
            StartPanel = null;
            Row = -1;
            Col = -1;
            ItemCarried = false;
            PreviousId = -1;
            SetCursor();
        }

        /// <summary>
        /// Deletes the lesson on which the menu was opened, after a confirmation. A constraint slot
        /// is refused. A team slot (RecordType 'Sharing') is deleted as a whole through
        /// Delete_Sharing. Any other lesson is deleted by the id in its panel name. A successful
        /// delete returns the lesson to the tray as a tile.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete", "Confirm!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                int Result = 0;
                // SourceControl is the cell panel the menu was opened on. Its Tag supplies the
                // class, day and period id.
                Panel p = (Panel)contextMenuStrip1.SourceControl;
                string[] Tag = p.Tag.ToString().Split('_');
                if (Tag.Length == 3)
                {
                    //Constraint
                    if (myTimeTable.Select("cday='" + Tag[1] + "' and cls_id='" + Tag[0] + "' and pid=" + Tag[2] + " and RecordType='Constraints'").Length > 0)
                        MessageBox.Show("Constraint Period. You can't remove", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    else
                    {
                        //Sharing Remove
                        if (myTimeTable.Select("cday='" + Tag[1] + "' and cls_id='" + Tag[0] + "' and pid=" + Tag[2] + " and RecordType='Sharing'").Length > 0)
                        {
                            Result = Database.TimeTableClass.Delete_Sharing(Tag[0], Tag[1], Convert.ToInt32(Tag[2]));
                            if (Result > 0)
                            {
                                // A team slot gives back a single tray tile, built from its first
                                // row, even though each of its tutors had a row.
                                DataRow[] dr = myTimeTable.Select("cday='" + Tag[1] + "' and cls_id='" + Tag[0] + "' and pid=" + Tag[2] + " and RecordType='Sharing'");
                                if (dr.Length > 0)
                                {
                                    int index = 0;
                                    for (int SubjectsCount = 0; SubjectsCount < mySubjects.Rows.Count; SubjectsCount++)
                                    {
                                        if (mySubjects.Rows[SubjectsCount]["id"].ToString() == dr[0]["subjectid"].ToString())
                                        {
                                            index = SubjectsCount;
                                            break;
                                        }
                                    }

                                    FreePeriodAddControl(dr[0]["shortname"].ToString(), dr[0]["sht_name"].ToString(), GetColor(index), dr[0]["cls_id"].ToString(), dr[0]["cDay"].ToString(), Convert.ToInt32(dr[0]["pid"]), dr[0]["subject"].ToString(), dr[0]["tutor_name"].ToString(), Convert.ToInt32(dr[0]["subjectid"]), Convert.ToInt32(dr[0]["tutorid"]));

                                    foreach (DataRow dr1 in dr)
                                    {
                                        // Deleted rows drop out of later DataTable.Select calls,
                                        // which return only current rows. The cache therefore
                                        // treats the slot as free straight away.
                                        dr1.Delete();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The timetable id comes from the cell name, such as "x57" giving 57.
                            int id = Convert.ToInt32(p.Name.Substring(1));
                            Result = Database.TimeTableClass.Delete(id);
                            if (Result > 0)
                            {
                                DataRow[] dr = myTimeTable.Select("id=" + id + "");
                                if (dr.Length > 0)
                                {
                                    int index = 0;
                                    for (int SubjectsCount = 0; SubjectsCount < mySubjects.Rows.Count; SubjectsCount++)
                                    {
                                        if (mySubjects.Rows[SubjectsCount]["id"].ToString() == dr[0]["subjectid"].ToString())
                                        {
                                            index = SubjectsCount;
                                            break;
                                        }
                                    }

                                    // The tile keeps the lesson's old day and period id in its
                                    // Tag.
                                    FreePeriodAddControl(dr[0]["shortname"].ToString(), dr[0]["sht_name"].ToString(), GetColor(index), dr[0]["cls_id"].ToString(), dr[0]["cDay"].ToString(), Convert.ToInt32(dr[0]["pid"]), dr[0]["subject"].ToString(), dr[0]["tutor_name"].ToString(), Convert.ToInt32(dr[0]["subjectid"]), Convert.ToInt32(dr[0]["tutorid"]));

                                    dr[0].Delete();
                                }
                            }
                        }
                    }
                }
                // After removal the cell becomes an empty "x0" slot. The panel and its labels keep
                // their click handlers, so the cell can take a drop.
                if (Result > 0)
                {
                    p.BackColor = ColorTranslator.FromHtml("#CECED3");
                    p.Controls[0].Text = "";
                    p.Controls[0].Tag = "";
                    p.Controls[1].Text = "";
                    p.Controls[1].Tag = "";
                    p.Name = "x" + 0;
                    p.ContextMenuStrip = null;
                }
            }
        }

        /// <summary>
        /// Draws the carried item as a 30×30 cursor: the item's colour, the subject at (2,2) and
        /// the tutor at (2,16), like a tile. The values are saved first so that SetCursorError can
        /// redraw the same image.
        /// </summary>
        private void SetCursor(Color CursorColor, string Subject, string Tutor)
        {
            _CursorColor = CursorColor;
            _Subject = Subject;
            _Tutor = Tutor;

            Point p = new Point(0, 0);

            int xOffset = p.X;
            int yOffset = p.Y;
            // Both offsets are zero, so the bitmap is always 30×30.
            Bitmap bm = new Bitmap(30 - xOffset, 30 - yOffset);
            Graphics gr = Graphics.FromImage(bm);

            // Filling the bitmap with a solid background color
            gr.Clear(Color.FromArgb(0, 0, 0, 0));

            // Drawing the icon on the bitmap with a solid background
            using (SolidBrush brush = new SolidBrush(CursorColor)) gr.FillRectangle(brush, new Rectangle(0, 0, 30, 30));

            Font font2 = new Font("Lucida Console", 8.25f, FontStyle.Regular);
            gr.DrawString(Subject, font2, Brushes.Black, new PointF(2, 2));
            gr.DrawString(Tutor, font2, Brushes.Black, new PointF(2, 16));
            font2.Dispose();

            // Now creating the cursor based on the bitmap. The cursor it replaces is disposed,
            // which frees its icon handle, unless it is the shared default one.
            Cursor OldCursor = this.Cursor;
            this.Cursor = new Cursor(bm.GetHicon());
            if (OldCursor != Cursors.Default) OldCursor.Dispose();
            gr.Dispose();
            bm.Dispose();
        }
        
        /// <summary>
        /// Redraws the saved cursor image, with a yellow border when Focus is true. The
        /// Subject_MouseClick loop alternates it to flash a failed drop.
        /// </summary>
        private void SetCursorError(bool Focus)
        {
            Point p = new Point(0, 0);

            int xOffset = p.X;
            int yOffset = p.Y;
            Bitmap bm = new Bitmap(30 - xOffset, 30 - yOffset);
            Graphics gr = Graphics.FromImage(bm);

            // Filling the bitmap with a solid background color
            gr.Clear(Color.FromArgb(0, 0, 0, 0));

            // Drawing the icon on the bitmap with a solid background
            using (SolidBrush brush = new SolidBrush(this._CursorColor)) gr.FillRectangle(brush, new Rectangle(0, 0, 30, 30));
            // The border is 29×29 so that its right and bottom edges fall inside the 30-pixel
            // bitmap.
            if(Focus)gr.DrawRectangle(Pens.Yellow, new Rectangle(0, 0, 29, 29));

            Font font2 = new Font("Lucida Console", 8.25f, FontStyle.Regular);
            gr.DrawString(_Subject, font2, Brushes.Black, new PointF(2, 2));
            gr.DrawString(_Tutor, font2, Brushes.Black, new PointF(2, 16));
            font2.Dispose();

            // Now creating the cursor based on the bitmap. The cursor it replaces is disposed,
            // which frees its icon handle, unless it is the shared default one.
            Cursor OldCursor = this.Cursor;
            this.Cursor = new Cursor(bm.GetHicon());
            if (OldCursor != Cursors.Default) OldCursor.Dispose();
            gr.Dispose();
            bm.Dispose();
        }

        /// <summary>
        /// Returns to the default arrow after a drop or cancel, disposing the custom cursor.
        /// </summary>
        private void SetCursor()
        {
            Cursor OldCursor = this.Cursor;
            this.Cursor = Cursors.Default;
            if (OldCursor != Cursors.Default) OldCursor.Dispose();
        }

        /// <summary>
        /// Tab 0 shows every tray tile. Tabs 1 and 2 open the tutor or subject menu at the tab
        /// page's corner, and choosing an item there filters the tray.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            #region All Tutors
            if (tabControl1.SelectedIndex == 0)
            {
                foreach (Panel p in FreeTutorsPanel.Controls)
                {
                    p.Visible = true;
                }
            }
            #endregion
            #region Tutors
            else if (tabControl1.SelectedIndex == 1)
            {
                TutorContextMenuStrip.Show(tabPage2, new Point(0, 0));
            }
            #endregion
            #region Subjects
            else if (tabControl1.SelectedIndex == 2)
            {
                SubjectContextMenuStrip.Show(tabPage3, new Point(0, 0));
            }
            #endregion
        }

        /// <summary>
        /// Shows only tiles whose subject id (Tag part 3) equals the chosen item's Tag and hides
        /// the rest. Every tile's visibility is set, including a tile that is currently lifted.
        /// </summary>
        private void SubjectMenu_Click(object sender, EventArgs e)
        {
            foreach (Panel p in FreeTutorsPanel.Controls)
            {

                string id = ((ToolStripMenuItem)sender).Tag.ToString();
                string[] Tag = p.Tag.ToString().Split('_');

                if (Tag[3] == id)
                    p.Visible = true;
                else
                    p.Visible = false;
            }
        }

        /// <summary>
        /// Same filter as SubjectMenu_Click, using the tutor id in Tag part 4.
        /// </summary>
        private void TutorMenu_Click(object sender, EventArgs e)
        {
            foreach (Panel p in FreeTutorsPanel.Controls)
            {

                string id = ((ToolStripMenuItem)sender).Tag.ToString();
                string[] Tag = p.Tag.ToString().Split('_');

                if (Tag[4] == id)
                    p.Visible = true;
                else
                    p.Visible = false;
            }
        }

        /// <summary>
        /// Runs the tab logic on every click. Clicking the tab that is already selected reopens its
        /// menu, a case SelectedIndexChanged alone would not catch.
        /// </summary>
        private void tabControl1_MouseClick(object sender, MouseEventArgs e)
        {
            tabControl1_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// A left-click on a class header opens the statistics dialog modally for that class, using
        /// the class id stored in the header panel's or label's Tag.
        /// </summary>
        private void Class_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                string clsid = "";
                if (sender is Panel) clsid = ((Panel)sender).Tag.ToString();
                else if (sender is Label) clsid = ((Label)sender).Tag.ToString();

                TimeTable.statistics statistics = new TimeTable.statistics();
                statistics.Cls_Id = clsid;
                statistics.ShowDialog();
            }
        }

        /// <summary>
        /// Period-wise export. It builds a Word table laid out like the grid, with one column per
        /// period of each day and one row per class below two header rows, and fills it with short
        /// subject and tutor names. It reloads the cached tables from the database as it goes,
        /// replacing those the grid handlers use.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            Font HeaderFont = new System.Drawing.Font("Lucida Console", 8.25f, FontStyle.Bold);
            Font BodyFont = new System.Drawing.Font("Lucida Console", 8.25f, FontStyle.Regular);

            Word.Net.WordDocument document = new Word.Net.WordDocument(Word.Net.WordDocumentFormat.InInches(21.99, 8.00, 0.1, 0.1, 0, 0));
            Database.School_InfoClass_Properties info = Database.School_InfoClass.GetSchoolInfo();
            document.SetTextAlign(Word.Net.WordTextAlign.Center);
            document.SetFontBackgroundColor();
            document.SetForegroundColor(Color.Black);

            document.SetFont(new System.Drawing.Font("Arial", 18));
            document.WriteLine(info.school_name);
            document.SetFont(new System.Drawing.Font("Arial", 12));
            document.WriteLine(info.Place);
            document.WriteLine();

            document.SetFont(new System.Drawing.Font("Arial", 16));
            document.WriteLine("SCHOOL TIME TABLE");
            document.WriteLine();

            string[] weekdays = info.Workingday.Split(',');

            DataTable dtPeriods = TimeTable.Database.PeriodsClass.GetPeriods().Tables[0];
            DataTable dtClasses = TimeTable.Database.Class_InfoClass.GetAvailableClassIds();

            // The same shape as the grid, without the trailing row. For example, 8 periods on 5
            // days and 10 classes give 41 columns and 12 rows, each column 34 wide.
            int TableColumns = 1 + dtPeriods.Select("Period_Type='Period'").Length * weekdays.Length, TableRows = dtClasses.Rows.Count + 2;
            Word.Net.WordTable Table = document.NewTable(BodyFont, System.Drawing.Color.Black, TableRows, TableColumns, 0);

            int[] columnwidth = new int[TableColumns];

            for (int i = 0; i < TableColumns; i++)
            {
                columnwidth[i] = 34;
            }
            Table.SetColumnsWidth(columnwidth);

            int Row = 2, Col = 1;
            
            #region Class Rows
            foreach (DataRow drClass in dtClasses.Rows)
            {
                Table.Rows[Row][0].SetFont(HeaderFont);
                Table.Rows[Row][0].SetTextAlign(Word.Net.WordTextAlign.Center);
                Table.Rows[Row][0].Write(drClass["cls_id"].ToString());
                Table.Rows[Row][0].SetBorders(Color.Black, 1, true, true, true, true);
                Row++;
            }
            #endregion

            #region Column Headings
            Row = 0;
            Col = 1;
            string WeekName = "";
            foreach (string Day in weekdays)
            {
                if (Day == "Mo") WeekName = "Mon";
                else if (Day == "Tu") WeekName = "Tue";
                else if (Day == "We") WeekName = "Wed";
                else if (Day == "Th") WeekName = "Thu";
                else if (Day == "Fr") WeekName = "Fri";
                else if (Day == "Sa") WeekName = "Sat";
                else if (Day == "Su") WeekName = "Sun";

                Table.Rows[0][Col].SetFont(HeaderFont);
                Table.Rows[0][Col].SetTextAlign(Word.Net.WordTextAlign.Center);
                Table.Rows[0][Col].Write(WeekName);
                Table.Rows[0][Col].SetCellPadding(5);
                Table.Rows[0][Col].SetBorders(Color.Black, 1, true, true, true, true);
                
                int Number = 1;
                foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
                {
                    Table.Rows[1][Col].SetFont(HeaderFont);
                    Table.Rows[1][Col].SetTextAlign(Word.Net.WordTextAlign.Center);
                    Table.Rows[1][Col].Write(Number.ToString());
                    Table.Rows[1][Col].SetCellPadding(5);
                    Table.Rows[1][Col].SetBorders(Color.Black, 1, true, true, true, true);
                    Col++;
                    Number++;
                }
            }
            #endregion

            myTimeTable = TimeTable.Database.TimeTableClass.GetTimeTable();
            mySubjects = TimeTable.Database.SubjectClass.GetSubjects();
            myTutorClasses = TimeTable.Database.Tutor_Class.GetTutorClassSubjects();
            myClassSubjects = TimeTable.Database.Class_SubjectClass.GetClassSubjectsList();
            myClassPeriods = TimeTable.Database.Class_PeriodsClass.GetClassPeriods();
            myPeriodsData = TimeTable.Database.PeriodsClass.GetPeriods().Tables[0];
            myTutors = TimeTable.Database.TutorClass.GetTutors();
            // Substitute rows for a slot, when there are any, are printed in place of the regular
            // timetable rows for that slot.
            DataTable tsubstitute = TimeTable.Database.TimeTableClass.GetTimeTable_Substitute();

            Row = 2;
            Col = 1;
            foreach (DataRow drClass in dtClasses.Rows)
            {
                Col = 1;
                foreach (string d in weekdays)
                {
                    WeekName = d;

                    foreach (DataRow p in dtPeriods.Select("Period_Type='Period'"))
                    {
                        DataRow[] dr = myTimeTable.Select("cls_id='" + drClass["cls_id"].ToString() + "' and period='" + p["period"].ToString() + "' and cday='" + WeekName + "'");
                        if (dr.Length > 0)
                        {
                            string tutors = "", subjects = "";
                            DataRow[] drsubs = tsubstitute.Select("cls_id='" + drClass["cls_id"].ToString() + "' and period='" + p["period"].ToString() + "' and cday='" + WeekName + "'");
                            if (drsubs.Length > 0)
                            {
                            foreach (DataRow dr1 in drsubs)
                            {
                                // Short names are kept unique with ',' delimiters, then the
                                // trailing ',' is cut. A team slot of MAT with tutors AB and CD
                                // prints "MAT", a blank line, then "AB" and "CD" on separate
                                // lines.
                                if (!("," + subjects).Contains("," + dr1["shortname"].ToString() + ","))
                                    subjects = subjects + dr1["shortname"].ToString() + ",";
                                if (!("," + tutors).Contains("," + dr1["sht_name"].ToString() + ","))
                                    tutors = tutors + dr1["sht_name"].ToString() + ",";
                            }
                            if (subjects.Length > 1) subjects = subjects.Substring(0, subjects.Length - 1);
                            if (tutors.Length > 1) tutors = tutors.Substring(0, tutors.Length - 1);
                            Table.Rows[Row][Col].SetTextAlign(Word.Net.WordTextAlign.Center);
                            Table.Rows[Row][Col].Write(subjects.ToUpper().Replace(',', '\n') + '\n' + '\n' + tutors.ToUpper().Replace(',', '\n'));
                            }
                            else
                            {
                            foreach (DataRow dr1 in dr)
                            {
                                if (!("," + subjects).Contains("," + dr1["shortname"].ToString() + ","))
                                    subjects = subjects + dr1["shortname"].ToString() + ",";
                                if (!("," + tutors).Contains("," + dr1["sht_name"].ToString() + ","))
                                    tutors = tutors + dr1["sht_name"].ToString() + ",";
                            }
                            if (subjects.Length > 1) subjects = subjects.Substring(0, subjects.Length - 1);
                            if (tutors.Length > 1) tutors = tutors.Substring(0, tutors.Length - 1);
                            Table.Rows[Row][Col].SetTextAlign(Word.Net.WordTextAlign.Center);
                            Table.Rows[Row][Col].Write(subjects.ToUpper().Replace(',', '\n') + '\n' + '\n' + tutors.ToUpper().Replace(',', '\n'));
                            }

                        }
                        // Every cell gets a border, including slots with no lesson.
                        Table.Rows[Row][Col].SetBorders(Color.Black, 1, true, true, true, true);

                        Col++;
                    }
                }
                Row++;
            }

            #region Change Row Height
            for (int r = 0; r < TableRows; r++)
            {
                Table.Rows[r].SetRowHeight(200);
            }
            #endregion

            Table.SetBorders(Color.Red, 2, true, true, true, true);
            // The table is sized at 1500 units per column. The document is saved as
            // SchoolTimeTable.doc in the startup folder and then started by path.
            Table.SaveToDocument(TableColumns * 1500,10);
            document.WriteLine();
            document.SaveToFile(Application.StartupPath + "\\SchoolTimeTable.doc");
            System.Diagnostics.Process.Start(Application.StartupPath + "\\SchoolTimeTable.doc");
        }

        /// <summary>
        /// Day-wise export, with one column per period and one row per class. Each cell groups that
        /// class's rows for the period across all days by subject. It lists the days and tutors of
        /// each subject, joining consecutive days into a range. It reloads the cached tables like
        /// the period-wise export.
        /// </summary>
        private void Print2Button_Click(object sender, EventArgs e)
        {
            Font HeaderFont = new System.Drawing.Font("Lucida Console", 9.25f, FontStyle.Bold);
            Font BodyFont = new System.Drawing.Font("Lucida Console", 9.25f, FontStyle.Regular);

            Word.Net.WordDocument document = new Word.Net.WordDocument(Word.Net.WordDocumentFormat.Letter_8_5x11_Horizontal);
            Database.School_InfoClass_Properties info = Database.School_InfoClass.GetSchoolInfo();
            document.SetTextAlign(Word.Net.WordTextAlign.Center);
            document.SetFontBackgroundColor();
            document.SetForegroundColor(Color.Black);
            document.SetFont(new System.Drawing.Font("Arial", 18));
            document.WriteLine(info.school_name);
            document.SetFont(new System.Drawing.Font("Arial", 12));
            document.WriteLine(info.Place);
            document.WriteLine();
            document.SetFont(new System.Drawing.Font("Arial", 16));
            document.WriteLine("SCHOOL TIME TABLE");
            document.WriteLine();

            string[] weekdays = info.Workingday.Split(',');

            DataTable dtPeriods = TimeTable.Database.PeriodsClass.GetPeriods().Tables[0];
            DataTable dtClasses = TimeTable.Database.Class_InfoClass.GetAvailableClassIds();

            int TableColumns = 1 + dtPeriods.Select("Period_Type='Period'").Length, TableRows = dtClasses.Rows.Count + 1;
            Word.Net.WordTable Table = document.NewTable(BodyFont, System.Drawing.Color.Black, TableRows, TableColumns, 0);

            int Row = 1, Col = 1;
            #region Class Rows
            foreach (DataRow drClass in dtClasses.Rows)
            {
                Table.Rows[Row][0].SetFont(HeaderFont);
                Table.Rows[Row][0].SetTextAlign(Word.Net.WordTextAlign.Center);
                Table.Rows[Row][0].Write(drClass["cls_id"].ToString());
                Table.Rows[Row][0].SetBorders(Color.Black, 1, true, true, true, true);
                Row++;
            }
            #endregion
            #region Column Headings
            Row = 0;
            Col = 1;
            int Number = 1;
            foreach (DataRow dr in dtPeriods.Select("Period_Type='Period'"))
            {
                Table.Rows[0][Col].SetFont(HeaderFont);
                Table.Rows[0][Col].SetTextAlign(Word.Net.WordTextAlign.Center);
                Table.Rows[0][Col].Write(Number.ToString());
                Table.Rows[0][Col].SetCellPadding(5);
                Table.Rows[0][Col].SetBorders(Color.Black, 1, true, true, true, true);
                Col++;
                Number++;
            }
            #endregion

            myTimeTable = TimeTable.Database.TimeTableClass.GetTimeTable();
            mySubjects = TimeTable.Database.SubjectClass.GetSubjects();
            myTutorClasses = TimeTable.Database.Tutor_Class.GetTutorClassSubjects();
            myClassSubjects = TimeTable.Database.Class_SubjectClass.GetClassSubjectsList();
            myClassPeriods = TimeTable.Database.Class_PeriodsClass.GetClassPeriods();
            myPeriodsData = TimeTable.Database.PeriodsClass.GetPeriods().Tables[0];
            myTutors = TimeTable.Database.TutorClass.GetTutors();

            Row = 1;
            Col = 1;
            foreach (DataRow drClass in dtClasses.Rows)
            {
                Col = 1;
                foreach (DataRow p in dtPeriods.Select("Period_Type='Period'"))
                {
                    // Rows are sorted by cDay as text, which puts the codes in alphabetical order
                    // rather than week order. The SortedList below restores week order.
                    DataRow[] dr = myTimeTable.Select("cls_id='" + drClass["cls_id"].ToString() + "' and period='" + p["period"].ToString() + "'","cDay");

                    if (dr.Length > 0)
                    {
                        string sub = "";
                        DataTable dt = new DataTable();
                        dt.Columns.Add("Subject", typeof(string));
                        dt.Columns.Add("Days", typeof(string));
                        dt.Columns.Add("Tutors", typeof(string));
                        foreach (DataRow drt in dr)
                        {
                            // One summary row per subject short name. Later rows only add a day or
                            // tutor not already listed, which keeps the day codes unique for the
                            // SortedList.
                            DataRow[] dtt = dt.Select("Subject='" + drt["shortname"].ToString() + "'");
                            if (dtt.Length == 0)
                            {
                                DataRow dr1 = dt.NewRow();
                                dr1["Subject"] = drt["shortname"].ToString();
                                dr1["Days"] = drt["cDay"].ToString();
                                dr1["Tutors"] = drt["sht_name"].ToString();
                                dt.Rows.Add(dr1);
                            }
                            else
                            {
                                if (!("," + dtt[0]["Days"].ToString() + ",").Contains("," + drt["cDay"].ToString() + ",")) dtt[0]["Days"] = dtt[0]["Days"] + "," + drt["cDay"].ToString();
                                if (!("," + dtt[0]["Tutors"].ToString() + ",").Contains("," + drt["sht_name"].ToString() + ",")) dtt[0]["Tutors"] = dtt[0]["Tutors"] + "," + drt["sht_name"].ToString();
                            }
                        }
                        
                        foreach (DataRow drt in dt.Rows)
                        {
                            //WeekName
                            string fullday = "";
                            // With a single day, this expanded name, such as "Mon", is the final
                            // text. Two or more days are rebuilt below in week order.
                            foreach (string day in drt["Days"].ToString().Split(','))
                            {
                                if (day == "Mo") fullday = fullday + day + "n" + ", ";
                                else if (day == "Tu") fullday = fullday + day + "e" + ", ";
                                else if (day == "We") fullday = fullday + day + "d" + ", ";
                                else if (day == "Th") fullday = fullday + day + "u" + ", ";
                                else if (day == "Fr") fullday = fullday + day + "i" + ", ";
                                else if (day == "Sa") fullday = fullday + day + "t" + ", ";
                                else if (day == "Su") fullday = fullday + day + "n" + ", ";
                            }
                            if(fullday.Length > 1) fullday = fullday.Substring(0, fullday.Length - 2);

                            string[] days = drt["Days"].ToString().Split(',');
                            // Keys 1–7 give week order. Unknown codes are skipped. Duplicate keys
                            // would throw, but the days were already made unique above.
                            SortedList slcollection = new SortedList();

                            foreach (string day in days)
                            {
                                if (day == "Mo") slcollection.Add(1, day + "n");
                                else if (day == "Tu") slcollection.Add(2, day + "e");
                                else if (day == "We") slcollection.Add(3, day + "d");
                                else if (day == "Th") slcollection.Add(4, day + "u");
                                else if (day == "Fr") slcollection.Add(5, day + "i");
                                else if (day == "Sa") slcollection.Add(6, day + "t");
                                else if (day == "Su") slcollection.Add(7, day + "n");
                            }

                            if (slcollection.Count > 1)
                            {
                                // The days form a range only when every key from the first to the
                                // last is present. For example, {1,2,3} prints "Mon-Wed", while
                                // {1,3} is missing 2 and prints "Mon, Wed".
                                int start = Convert.ToInt32(slcollection.GetKey(0));
                                int end = 0;
                                bool cons = true;

                                for (int i = start; i <= Convert.ToInt32(slcollection.GetKey(slcollection.Count - 1)); i++)
                                {
                                    if (!slcollection.ContainsKey(i))
                                    {
                                        cons = false;
                                        break;
                                    }
                                    else
                                        end = i;
                                }

                                if (cons) fullday = slcollection[start].ToString() + "-" + slcollection[end].ToString();
                                else
                                {
                                    fullday = "";
                                    foreach (DictionaryEntry de in slcollection)
                                    {
                                        fullday = fullday + de.Value.ToString() + ", ";
                                    }
                                    if (fullday.Length > 1) fullday = fullday.Substring(0, fullday.Length - 2);
                                }
                            }

                            // A single subject with one day and one tutor fits on one line, as in
                            // "MAT-Mon-AB". Anything else puts the subject, days and tutors on
                            // three lines.
                            if (!drt["Subject"].ToString().Contains(",") & !fullday.Contains(",") & !fullday.Contains("-") & !drt["Tutors"].ToString().Contains(","))
                            {
                                sub = sub + '\n' + drt["Subject"].ToString() + "-" + fullday + "-" + drt["Tutors"].ToString() + '\n';
                            }
                            else
                            {
                                sub = sub + '\n' + drt["Subject"].ToString() + '\n' + fullday + '\n' + drt["Tutors"].ToString() + '\n';
                            }
                        }

                        Table.Rows[Row][Col].SetTextAlign(Word.Net.WordTextAlign.Center);
                        Table.Rows[Row][Col].Write(sub.ToUpper());
                    }
                    Table.Rows[Row][Col].SetBorders(Color.Black, 1, true, true, true, true);
                    Col++;
                }
                Row++;
            }

            #region Change Row Height
            for (int r = 0; r < TableRows; r++)
            {
                Table.Rows[r].SetRowHeight(200);
            }
            #endregion

            Table.SetBorders(Color.Red, 2, true, true, true, true);
            Table.SaveToDocument(TableColumns * 1300,0);
            document.WriteLine();
            // Writes to the same file as the period-wise export, so each export replaces the
            // other's file.
            document.SaveToFile(Application.StartupPath + "\\SchoolTimeTable.doc");
            System.Diagnostics.Process.Start(Application.StartupPath + "\\SchoolTimeTable.doc");
        }

        /// <summary>
        /// Shared by both lesson menus. Before the menu opens, it refills the Free Tutors submenus
        /// from the tutors free at this class and period id, and shows them only when there are
        /// any.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip c = (ContextMenuStrip)sender;
            Panel p = (Panel)c.SourceControl;
            string[] Tag = p.Tag.ToString().Split('_');

            //Free Tutors by Class period
            if (Tag.Length == 3)
            {
                DataTable tutors = TimeTable.Database.TimeTableClass.GetFreeTutorsByClass(Tag[0], Convert.ToInt32(Tag[2]));
                if (tutors.Rows.Count > 0)
                {
                    freeTutorsToolStripMenuItem.DropDownItems.Clear();
                    freeTutorsToolStripMenuItem1.DropDownItems.Clear();
                    foreach (DataRow dr in tutors.Rows)
                    {
                        freeTutorsToolStripMenuItem.DropDownItems.Add(dr["tutor_name"].ToString() + " - " + dr["sht_name"].ToString());
                        freeTutorsToolStripMenuItem1.DropDownItems.Add(dr["tutor_name"].ToString() + " - " + dr["sht_name"].ToString());
                    }
                    if (freeTutorsToolStripMenuItem.DropDownItems.Count == 0)
                    {
                        freeTutorsToolStripMenuItem.Visible = false;
                        freeTutorsToolStripMenuItem1.Visible = false;
                    }
                    else
                    {
                        freeTutorsToolStripMenuItem.Visible = true;
                        freeTutorsToolStripMenuItem1.Visible = true;
                    }
                }
                else
                {
                    freeTutorsToolStripMenuItem.DropDownItems.Clear();
                    freeTutorsToolStripMenuItem1.DropDownItems.Clear();

                    freeTutorsToolStripMenuItem.Visible = false;
                    freeTutorsToolStripMenuItem1.Visible = false;
                }
            }
        }

        /// <summary>
        /// The menu text decides the action: "Locked" locks the class (Y), anything else unlocks it
        /// (N). After a successful database update, the cached class row changes. Every cell in the
        /// row, from column 1 to the last column, is disabled or enabled.
        /// </summary>
        private void lockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string islocked;
            if (lockToolStripMenuItem.Text == "Locked") islocked = "Y";
            else islocked = "N";

            Panel p = (Panel)ClassContextMenuStrip.SourceControl;
            string ClsId = p.Tag.ToString();
            DataRow[] drc;
            Database.ClassIdsClass_Properties c = new Database.ClassIdsClass_Properties();
            c.cls_id = ClsId;
            c.locked = islocked;
            if (Database.ClassIdsClass.Modify(c) > 0)
            {
                drc = myClasses.Select("cls_id='" + ClsId + "'");
                if (drc.Length > 0) drc[0]["locked"] = islocked;
                
                int row = TimeTableLayoutPanel.GetRow(p);
                int len = TimeTableLayoutPanel.ColumnCount;
                
                for (int i = 1; i < len; i++)
                {
                    // Every column of a class row holds a cell from the grid build, so a control
                    // is found at each position.
                    if (islocked == "Y") TimeTableLayoutPanel.GetControlFromPosition(i, row).Enabled = false;
                    else TimeTableLayoutPanel.GetControlFromPosition(i, row).Enabled = true;
                }
                MessageLabel.Text = ClsId + (islocked == "Y" ? " class locked" : " class unlocked");
            }
        }

        /// <summary>
        /// Sets the item's text to the opposite of the class's cached state, "Unlocked" for a
        /// locked class. The click handler reads that text back.
        /// </summary>
        private void ClassContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip c = (ContextMenuStrip)sender;
            Panel p = (Panel)c.SourceControl;
            string ClsId = p.Tag.ToString();
            DataRow[] drc = myClasses.Select("cls_id='" + ClsId + "'");
            if (drc.Length > 0)
            {
                if (drc[0]["locked"].ToString() == "Y") lockToolStripMenuItem.Text = "Unlocked";
                else lockToolStripMenuItem.Text = "Locked";
            }
        }

        /// <summary>
        /// The grid is built on the first activation only; later activations change nothing.
        /// </summary>
        private void ViewTimeTableSchoolForm_Activated(object sender, EventArgs e)
        {
            // Set before the build, as SetProgress pumps messages and may activate the form again.
            if (!_Activated)
            {
                _Activated = true;
                ShowPeriodButton_Click(null, null);
            }
        }

        /// <summary>
        /// Opens the statistics dialog modally without setting a class id.
        /// </summary>
        private void StatisticsButton_Click(object sender, EventArgs e)
        {
            TimeTable.statistics statistics = new TimeTable.statistics();
            statistics.ShowDialog();
        }
    }
}
