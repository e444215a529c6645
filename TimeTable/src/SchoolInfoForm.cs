/*
 * Edits an organization's master data in one dialog with five tabs: period timings, general
 * organization details, classes with sections, subjects and tutors. The Periods tab is loaded once
 * in Load. The other tabs reload from their static database classes (School_InfoClass,
 * Class_InfoClass, SubjectClass, TutorClass) each time they are activated. Each Save handler
 * copies control values into a properties object and passes it to those classes, and the class,
 * subject and tutor handlers reload their grid after a successful save. The caller sets the public
 * flags before showing the form: m_ValidSerialKey gates every write, and the entry/view pair
 * decides in Load whether editing is allowed. The PkId fields switch saves between insert and
 * modify, and MessageLabel is the one status line all tabs share.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using TimeTable.Database;


namespace TimeTable
{
	/// <summary>
	/// Summary description for SchoolInfo.
	/// </summary>
	public class SchoolInfoForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Set by the caller before the form is shown. While false, every save and delete handler
        /// here shows a trial-version message and writes nothing.
        /// </summary>
        public bool m_ValidSerialKey = false;
        /// <summary>
        /// With view granted and entry not granted, the Load handler turns the form read-only. Any
        /// other combination leaves it editable.
        /// </summary>
        public bool m_MastersEntry = false, m_MastersView = false;

        /// <summary>
        /// These are the primary keys of the records being edited. Zero means a new record: PkId is
        /// set when a stored school record is loaded or first saved, and the other two only by the
        /// grid Edit menus.
        /// </summary>
        private int PkId,PkId_Subject,PkId_Tutor;

        /// <summary>
        /// This DataSet holds the Periods grid's rows and edits. The General tab fills its half-day
        /// list and class teacher period combo from a fresh copy of its own.
        /// </summary>
        private DataSet myPeriods;
        /// <summary>
        /// Hosts the five pages in the order Periods, General, Classes, Subjects, Tutors, and
        /// raises each page's ActivatedTab event that the handlers below use to reload data.
        /// </summary>
        private Boot.UI.SimpleTabControl simpleTabControl1;
        private Boot.UI.SimpleTabPage GeneralTabPage;
        private Boot.UI.SimpleTabPage ClassesTabPage;
        private Label label1;
        private TextBox PrincipalNameTextBox;
        private Label label2;
        private TextBox SchoolNameTextBox;
        private TextBox AddressTextBox;
        private Label label3;
        private TextBox PlaceTextBox;
        private Label label4;
        private TextBox PhoneNoTextBox;
        private Label label5;
        private Label label6;
        /// <summary>
        /// Item order and spelling matter, because working days are saved and reloaded by each
        /// item's first two letters, and a new record starts with every item but the last checked.
        /// </summary>
        private CheckedListBox WorkingDaysListBox;
        /// <summary>
        /// The last item, "No", is handled apart from the seven day names. Both SaveButton_Click
        /// and the change handler compare the combo text against it.
        /// </summary>
        private ComboBox HalfDayComboBox;
        private Label label7;
        private Label HalfDayPeriodsLabel;
        private ComboBox ClassTeacherPeriodComboBox;
        private Label label9;
        private VistaButton SaveButton;
        /// <summary>
        /// The second column is zero width and holds each period's id, which is what gets saved.
        /// The first column shows the period name.
        /// </summary>
        private ListView HalfDayPeriodsListView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        /// <summary>
        /// Each tab activation clears this label, so a message stays only until the user switches
        /// tabs.
        /// </summary>
        private Label MessageLabel;
        private TextBox ClassNameTextBox;
        private Label label10;
        private Label label11;
        /// <summary>
        /// Two characters at most, so up to 99 sections. Its TextChanged handler regenerates the
        /// section list.
        /// </summary>
        private NumericControl.NumericTextBox NoofSecsTextBox;
        private Label label12;
        private VistaButton SaveClassButton;
        /// <summary>
        /// When filled from a stored class, the zero-width second column holds each section row's
        /// id. Items generated from the count have only the first column.
        /// </summary>
        private ListView ClassIdsListView;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        /// <summary>
        /// Shares its location with ExistingClassesDataGridView and the same context menu.
        /// Selecting an item loads that class by the item's text.
        /// </summary>
        private ListView ExistingClassesListView;
        private Label label13;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private VistaButton ClearClassButton;
        private ContextMenuStrip ClassContextMenuStrip;
        private ToolStripMenuItem deleteClassToolStripMenuItem;
        private Boot.UI.SimpleTabPage SubjectsTabPage;
        private TextBox ShortNameTextBox;
        private Label label15;
        private TextBox SubjectTextBox;
        private Label label14;
        private VistaButton SaveSubjectButton;
        private ContextMenuStrip SubjectsContextMenuStrip;
        private ToolStripMenuItem editSubjectToolStripMenuItem;
        private ToolStripMenuItem deleteSubjectToolStripMenuItem;
        private VistaButton ClearSubjectButton;
        private Boot.UI.SimpleTabPage TutorsTabPage;
        private VistaButton ClearTutorButton;
        private VistaButton SaveTutorButton;
        private TextBox TutorShortNameTextBox;
        private Label label16;
        private TextBox TutorNameTextBox;
        private Label label17;
        /// <summary>
        /// Hidden together with its label. The Edit menu still fills it from grid cell 2, and Clear
        /// empties it.
        /// </summary>
        private NumericControl.NumericTextBox PeriodsperWeekTextBox;
        private Label label18;
        private ComboBox ClassTeacherForComboBox;
        private Label label19;
        private ToolStripMenuItem editTutorToolStripMenuItem;
        private ContextMenuStrip TutorsContextMenuStrip;
        private ToolStripMenuItem deleteTutorToolStripMenuItem;
        /// <summary>
        /// Required by TutorsNullCheck and parsed with Convert.ToInt32 on save, so it must hold
        /// whole digits.
        /// </summary>
        private NumericControl.NumericTextBox ContPeriodsTextBox;
        private Label label20;
        private Boot.UI.SimpleTabPage PeriodsTabPage;
        private DataGridView PeriodsDataGridView;
        private VistaButton PeriodsSaveButton;
        private Label label21;
        /// <summary>
        /// Two characters at most, so the grid can be filled up to 99 periods. Its TextChanged
        /// handler reads myPeriods, which Load assigns.
        /// </summary>
        private NumericControl.NumericTextBox NoofPeriodsTextBox;
        /// <summary>
        /// Read-only and bound in ClassesTabPage_ActivatedTab. Column 0 carries the class name that
        /// the Delete menu deletes by.
        /// </summary>
        private DataGridView ExistingClassesDataGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        /// <summary>
        /// Bound in SubjectsTabPage_ActivatedTab. The Edit and Delete handlers rely on this column
        /// order: subject, shortname, hidden id.
        /// </summary>
        private DataGridView SubjectsDataGridView;
        private DataGridViewTextBoxColumn subject;
        private DataGridViewTextBoxColumn shortname;
        private DataGridViewTextBoxColumn id;
        /// <summary>
        /// Bound in TutorsTabPage_ActivatedTab. The Edit and Delete handlers read cells by
        /// position, so the designer column order must stay as is.
        /// </summary>
        private DataGridView TutorsDataGridView;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn periodsperweek;
        private DataGridViewTextBoxColumn classteacher_for;
        private DataGridViewTextBoxColumn continuesperiodsday;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewTextBoxColumn period;
        private DataGridViewTextBoxColumn st_time;
        private DataGridViewTextBoxColumn end_time;
        /// <summary>
        /// Hidden combo column bound to Period_Type, offering Period, Lunch and Break. Rows added
        /// by the count box and cells edited in the grid are given "Period".
        /// </summary>
        private DataGridViewComboBoxColumn Period_Type;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only builds the controls. No data is fetched until Load and the tab activation handlers
        /// run.
        /// </summary>
        public SchoolInfoForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose releases the components container, which owns the context
			// menus and numeric text boxes created with it. The base class then disposes the form
			// itself.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.simpleTabControl1 = new Boot.UI.SimpleTabControl();
            this.PeriodsTabPage = new Boot.UI.SimpleTabPage();
            this.NoofPeriodsTextBox = new NumericControl.NumericTextBox(this.components);
            this.label21 = new System.Windows.Forms.Label();
            this.PeriodsDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.period = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.st_time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.end_time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Period_Type = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.PeriodsSaveButton = new VistaButton();
            this.GeneralTabPage = new Boot.UI.SimpleTabPage();
            this.HalfDayPeriodsListView = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.ClassTeacherPeriodComboBox = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.HalfDayPeriodsLabel = new System.Windows.Forms.Label();
            this.HalfDayComboBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SaveButton = new VistaButton();
            this.WorkingDaysListBox = new System.Windows.Forms.CheckedListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.PhoneNoTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.PlaceTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.AddressTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.PrincipalNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SchoolNameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ClassesTabPage = new Boot.UI.SimpleTabPage();
            this.ExistingClassesDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteClassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ClearClassButton = new VistaButton();
            this.ExistingClassesListView = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.label13 = new System.Windows.Forms.Label();
            this.SaveClassButton = new VistaButton();
            this.ClassIdsListView = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.label12 = new System.Windows.Forms.Label();
            this.NoofSecsTextBox = new NumericControl.NumericTextBox(this.components);
            this.label11 = new System.Windows.Forms.Label();
            this.ClassNameTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.SubjectsTabPage = new Boot.UI.SimpleTabPage();
            this.ClearSubjectButton = new VistaButton();
            this.SubjectsDataGridView = new System.Windows.Forms.DataGridView();
            this.subject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shortname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SubjectsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editSubjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteSubjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ShortNameTextBox = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.SubjectTextBox = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.SaveSubjectButton = new VistaButton();
            this.TutorsTabPage = new Boot.UI.SimpleTabPage();
            this.ContPeriodsTextBox = new NumericControl.NumericTextBox(this.components);
            this.label20 = new System.Windows.Forms.Label();
            this.TutorsDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.periodsperweek = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.classteacher_for = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.continuesperiodsday = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TutorsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editTutorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTutorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ClassTeacherForComboBox = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.PeriodsperWeekTextBox = new NumericControl.NumericTextBox(this.components);
            this.label18 = new System.Windows.Forms.Label();
            this.ClearTutorButton = new VistaButton();
            this.SaveTutorButton = new VistaButton();
            this.TutorShortNameTextBox = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.TutorNameTextBox = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.MessageLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.simpleTabControl1)).BeginInit();
            this.PeriodsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PeriodsDataGridView)).BeginInit();
            this.GeneralTabPage.SuspendLayout();
            this.ClassesTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExistingClassesDataGridView)).BeginInit();
            this.ClassContextMenuStrip.SuspendLayout();
            this.SubjectsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubjectsDataGridView)).BeginInit();
            this.SubjectsContextMenuStrip.SuspendLayout();
            this.TutorsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TutorsDataGridView)).BeginInit();
            this.TutorsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // simpleTabControl1
            // 
            this.simpleTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleTabControl1.BackColor = System.Drawing.Color.Transparent;
            this.simpleTabControl1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.simpleTabControl1.DrawMode = Boot.UI.TabDrawMode.TextAndIcons;
            this.simpleTabControl1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simpleTabControl1.ForeColor = System.Drawing.Color.White;
            this.simpleTabControl1.Location = new System.Drawing.Point(12, 12);
            this.simpleTabControl1.Name = "simpleTabControl1";
            this.simpleTabControl1.SelectedIndex = 4;
            this.simpleTabControl1.SelectedTabColor = System.Drawing.Color.LightSteelBlue;
            this.simpleTabControl1.SelectedTabFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.simpleTabControl1.Size = new System.Drawing.Size(721, 353);
            this.simpleTabControl1.TabColor = System.Drawing.Color.SteelBlue;
            this.simpleTabControl1.TabGradientColor = System.Drawing.Color.Bisque;
            this.simpleTabControl1.TabHeight = 20;
            this.simpleTabControl1.TabIndex = 0;
            this.simpleTabControl1.Tabs.AddRange(new Boot.UI.SimpleTabPage[] {
            this.PeriodsTabPage,
            this.GeneralTabPage,
            this.ClassesTabPage,
            this.SubjectsTabPage,
            this.TutorsTabPage});
            this.simpleTabControl1.TabsBackColor = System.Drawing.Color.Aquamarine;
            this.simpleTabControl1.TabsLayout = Boot.UI.TabsLayout.Top;
            this.simpleTabControl1.Text = "simpleTabControl1";
            // 
            // PeriodsTabPage
            // 
            this.PeriodsTabPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PeriodsTabPage.BackColor = System.Drawing.Color.Transparent;
            this.PeriodsTabPage.Controls.Add(this.NoofPeriodsTextBox);
            this.PeriodsTabPage.Controls.Add(this.label21);
            this.PeriodsTabPage.Controls.Add(this.PeriodsDataGridView);
            this.PeriodsTabPage.Controls.Add(this.PeriodsSaveButton);
            this.PeriodsTabPage.Location = new System.Drawing.Point(0, 0);
            this.PeriodsTabPage.Name = "PeriodsTabPage";
            this.PeriodsTabPage.Size = new System.Drawing.Size(719, 326);
            this.PeriodsTabPage.TabIndex = 4;
            this.PeriodsTabPage.Text = "Periods";
            this.PeriodsTabPage.Paint += new System.Windows.Forms.PaintEventHandler(this.PeriodsTabPage_Paint);
            this.PeriodsTabPage.ActivatedTab += new System.EventHandler(this.PeriodsTabPage_ActivatedTab);
            // 
            // NoofPeriodsTextBox
            // 
            this.NoofPeriodsTextBox.AllowDecimal = false;
            this.NoofPeriodsTextBox.Location = new System.Drawing.Point(127, 8);
            this.NoofPeriodsTextBox.MaxLength = 2;
            this.NoofPeriodsTextBox.Name = "NoofPeriodsTextBox";
            this.NoofPeriodsTextBox.Size = new System.Drawing.Size(51, 22);
            this.NoofPeriodsTextBox.TabIndex = 23;
            this.NoofPeriodsTextBox.TextChanged += new System.EventHandler(this.NoofPeriodsTextBox_TextChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.Location = new System.Drawing.Point(12, 13);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(109, 14);
            this.label21.TabIndex = 22;
            this.label21.Text = "Max No of Periods:";
            // 
            // PeriodsDataGridView
            // 
            this.PeriodsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.PeriodsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4,
            this.period,
            this.st_time,
            this.end_time,
            this.Period_Type});
            this.PeriodsDataGridView.Location = new System.Drawing.Point(15, 37);
            this.PeriodsDataGridView.Name = "PeriodsDataGridView";
            this.PeriodsDataGridView.Size = new System.Drawing.Size(437, 244);
            this.PeriodsDataGridView.TabIndex = 1;
            this.PeriodsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.PeriodsDataGridView_CellEndEdit);
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "id";
            this.dataGridViewTextBoxColumn4.HeaderText = "id";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.Visible = false;
            // 
            // period
            // 
            this.period.DataPropertyName = "period";
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            this.period.DefaultCellStyle = dataGridViewCellStyle1;
            this.period.HeaderText = "Period";
            this.period.MaxInputLength = 10;
            this.period.Name = "period";
            this.period.Width = 150;
            // 
            // st_time
            // 
            this.st_time.DataPropertyName = "st_time";
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            this.st_time.DefaultCellStyle = dataGridViewCellStyle2;
            this.st_time.HeaderText = "Starting Time";
            this.st_time.MaxInputLength = 20;
            this.st_time.Name = "st_time";
            this.st_time.Width = 110;
            // 
            // end_time
            // 
            this.end_time.DataPropertyName = "end_time";
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            this.end_time.DefaultCellStyle = dataGridViewCellStyle3;
            this.end_time.HeaderText = "Ending Time";
            this.end_time.MaxInputLength = 20;
            this.end_time.Name = "end_time";
            this.end_time.Width = 110;
            // 
            // Period_Type
            // 
            this.Period_Type.DataPropertyName = "Period_Type";
            this.Period_Type.HeaderText = "Period_Type";
            this.Period_Type.Items.AddRange(new object[] {
            "Period",
            "Lunch",
            "Break"});
            this.Period_Type.Name = "Period_Type";
            this.Period_Type.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Period_Type.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Period_Type.Visible = false;
            // 
            // PeriodsSaveButton
            // 
            this.PeriodsSaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PeriodsSaveButton.ForeColor = System.Drawing.Color.Black;
            this.PeriodsSaveButton.Location = new System.Drawing.Point(15, 290);
            this.PeriodsSaveButton.Name = "PeriodsSaveButton";
            this.PeriodsSaveButton.Size = new System.Drawing.Size(60, 23);
            this.PeriodsSaveButton.TabIndex = 21;
            this.PeriodsSaveButton.Text = "&Save";
            this.PeriodsSaveButton.UseVisualStyleBackColor = true;
            this.PeriodsSaveButton.Click += new System.EventHandler(this.PeriodsSaveButton_Click);
            // 
            // GeneralTabPage
            // 
            this.GeneralTabPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GeneralTabPage.BackColor = System.Drawing.Color.Transparent;
            this.GeneralTabPage.Controls.Add(this.HalfDayPeriodsListView);
            this.GeneralTabPage.Controls.Add(this.ClassTeacherPeriodComboBox);
            this.GeneralTabPage.Controls.Add(this.label9);
            this.GeneralTabPage.Controls.Add(this.HalfDayPeriodsLabel);
            this.GeneralTabPage.Controls.Add(this.HalfDayComboBox);
            this.GeneralTabPage.Controls.Add(this.label7);
            this.GeneralTabPage.Controls.Add(this.SaveButton);
            this.GeneralTabPage.Controls.Add(this.WorkingDaysListBox);
            this.GeneralTabPage.Controls.Add(this.label6);
            this.GeneralTabPage.Controls.Add(this.PhoneNoTextBox);
            this.GeneralTabPage.Controls.Add(this.label5);
            this.GeneralTabPage.Controls.Add(this.PlaceTextBox);
            this.GeneralTabPage.Controls.Add(this.label4);
            this.GeneralTabPage.Controls.Add(this.AddressTextBox);
            this.GeneralTabPage.Controls.Add(this.label3);
            this.GeneralTabPage.Controls.Add(this.PrincipalNameTextBox);
            this.GeneralTabPage.Controls.Add(this.label2);
            this.GeneralTabPage.Controls.Add(this.SchoolNameTextBox);
            this.GeneralTabPage.Controls.Add(this.label1);
            this.GeneralTabPage.ForeColor = System.Drawing.Color.Black;
            this.GeneralTabPage.Location = new System.Drawing.Point(0, 0);
            this.GeneralTabPage.Name = "GeneralTabPage";
            this.GeneralTabPage.Size = new System.Drawing.Size(1238, 552);
            this.GeneralTabPage.TabIndex = 0;
            this.GeneralTabPage.Text = "General";
            this.GeneralTabPage.ActivatedTab += new System.EventHandler(this.GeneralTabPage_ActivatedTab);
            // 
            // HalfDayPeriodsListView
            // 
            this.HalfDayPeriodsListView.CheckBoxes = true;
            this.HalfDayPeriodsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader1});
            this.HalfDayPeriodsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.HalfDayPeriodsListView.Location = new System.Drawing.Point(376, 166);
            this.HalfDayPeriodsListView.Name = "HalfDayPeriodsListView";
            this.HalfDayPeriodsListView.Size = new System.Drawing.Size(128, 97);
            this.HalfDayPeriodsListView.TabIndex = 17;
            this.HalfDayPeriodsListView.UseCompatibleStateImageBehavior = false;
            this.HalfDayPeriodsListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Period";
            this.columnHeader2.Width = 107;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "PeriodId";
            this.columnHeader1.Width = 0;
            // 
            // ClassTeacherPeriodComboBox
            // 
            this.ClassTeacherPeriodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClassTeacherPeriodComboBox.FormattingEnabled = true;
            this.ClassTeacherPeriodComboBox.Location = new System.Drawing.Point(145, 246);
            this.ClassTeacherPeriodComboBox.Name = "ClassTeacherPeriodComboBox";
            this.ClassTeacherPeriodComboBox.Size = new System.Drawing.Size(121, 22);
            this.ClassTeacherPeriodComboBox.TabIndex = 13;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 249);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(123, 14);
            this.label9.TabIndex = 12;
            this.label9.Text = "Class Teacher Period:";
            // 
            // HalfDayPeriodsLabel
            // 
            this.HalfDayPeriodsLabel.AutoSize = true;
            this.HalfDayPeriodsLabel.Location = new System.Drawing.Point(373, 146);
            this.HalfDayPeriodsLabel.Name = "HalfDayPeriodsLabel";
            this.HalfDayPeriodsLabel.Size = new System.Drawing.Size(98, 14);
            this.HalfDayPeriodsLabel.TabIndex = 16;
            this.HalfDayPeriodsLabel.Text = "Half Day Periods:";
            // 
            // HalfDayComboBox
            // 
            this.HalfDayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HalfDayComboBox.FormattingEnabled = true;
            this.HalfDayComboBox.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday",
            "No"});
            this.HalfDayComboBox.Location = new System.Drawing.Point(145, 210);
            this.HalfDayComboBox.Name = "HalfDayComboBox";
            this.HalfDayComboBox.Size = new System.Drawing.Size(121, 22);
            this.HalfDayComboBox.TabIndex = 11;
            this.HalfDayComboBox.SelectionChangeCommitted += new System.EventHandler(this.HalfDayComboBox_SelectionChangeCommitted);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 213);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(55, 14);
            this.label7.TabIndex = 10;
            this.label7.Text = "Half Day:";
            // 
            // SaveButton
            // 
            this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveButton.Location = new System.Drawing.Point(145, 285);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(60, 23);
            this.SaveButton.TabIndex = 18;
            this.SaveButton.Text = "&Save";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // WorkingDaysListBox
            // 
            this.WorkingDaysListBox.CheckOnClick = true;
            this.WorkingDaysListBox.FormattingEnabled = true;
            this.WorkingDaysListBox.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
            this.WorkingDaysListBox.Location = new System.Drawing.Point(376, 34);
            this.WorkingDaysListBox.Name = "WorkingDaysListBox";
            this.WorkingDaysListBox.Size = new System.Drawing.Size(128, 106);
            this.WorkingDaysListBox.TabIndex = 15;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(373, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(85, 14);
            this.label6.TabIndex = 14;
            this.label6.Text = "Working Days:";
            // 
            // PhoneNoTextBox
            // 
            this.PhoneNoTextBox.Location = new System.Drawing.Point(145, 174);
            this.PhoneNoTextBox.Name = "PhoneNoTextBox";
            this.PhoneNoTextBox.Size = new System.Drawing.Size(202, 22);
            this.PhoneNoTextBox.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 177);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 14);
            this.label5.TabIndex = 8;
            this.label5.Text = "Phone No:";
            // 
            // PlaceTextBox
            // 
            this.PlaceTextBox.Location = new System.Drawing.Point(145, 138);
            this.PlaceTextBox.Name = "PlaceTextBox";
            this.PlaceTextBox.Size = new System.Drawing.Size(202, 22);
            this.PlaceTextBox.TabIndex = 7;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 141);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 14);
            this.label4.TabIndex = 6;
            this.label4.Text = "Place:";
            // 
            // AddressTextBox
            // 
            this.AddressTextBox.Location = new System.Drawing.Point(145, 83);
            this.AddressTextBox.Multiline = true;
            this.AddressTextBox.Name = "AddressTextBox";
            this.AddressTextBox.Size = new System.Drawing.Size(202, 41);
            this.AddressTextBox.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 14);
            this.label3.TabIndex = 4;
            this.label3.Text = "Address:";
            // 
            // PrincipalNameTextBox
            // 
            this.PrincipalNameTextBox.Location = new System.Drawing.Point(145, 48);
            this.PrincipalNameTextBox.Name = "PrincipalNameTextBox";
            this.PrincipalNameTextBox.Size = new System.Drawing.Size(202, 22);
            this.PrincipalNameTextBox.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Principal Name:";
            // 
            // SchoolNameTextBox
            // 
            this.SchoolNameTextBox.Location = new System.Drawing.Point(145, 14);
            this.SchoolNameTextBox.Name = "SchoolNameTextBox";
            this.SchoolNameTextBox.Size = new System.Drawing.Size(202, 22);
            this.SchoolNameTextBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Organization Name:";
            // 
            // ClassesTabPage
            // 
            this.ClassesTabPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ClassesTabPage.BackColor = System.Drawing.Color.Transparent;
            this.ClassesTabPage.Controls.Add(this.ExistingClassesDataGridView);
            this.ClassesTabPage.Controls.Add(this.ClearClassButton);
            this.ClassesTabPage.Controls.Add(this.ExistingClassesListView);
            this.ClassesTabPage.Controls.Add(this.label13);
            this.ClassesTabPage.Controls.Add(this.SaveClassButton);
            this.ClassesTabPage.Controls.Add(this.ClassIdsListView);
            this.ClassesTabPage.Controls.Add(this.label12);
            this.ClassesTabPage.Controls.Add(this.NoofSecsTextBox);
            this.ClassesTabPage.Controls.Add(this.label11);
            this.ClassesTabPage.Controls.Add(this.ClassNameTextBox);
            this.ClassesTabPage.Controls.Add(this.label10);
            this.ClassesTabPage.ForeColor = System.Drawing.Color.Black;
            this.ClassesTabPage.Location = new System.Drawing.Point(0, 0);
            this.ClassesTabPage.Name = "ClassesTabPage";
            this.ClassesTabPage.Size = new System.Drawing.Size(719, 326);
            this.ClassesTabPage.TabIndex = 1;
            this.ClassesTabPage.Text = "Classes";
            this.ClassesTabPage.ActivatedTab += new System.EventHandler(this.ClassesTabPage_ActivatedTab);
            // 
            // ExistingClassesDataGridView
            // 
            this.ExistingClassesDataGridView.AllowUserToAddRows = false;
            this.ExistingClassesDataGridView.AllowUserToDeleteRows = false;
            this.ExistingClassesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ExistingClassesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6});
            this.ExistingClassesDataGridView.ContextMenuStrip = this.ClassContextMenuStrip;
            this.ExistingClassesDataGridView.Location = new System.Drawing.Point(357, 35);
            this.ExistingClassesDataGridView.Name = "ExistingClassesDataGridView";
            this.ExistingClassesDataGridView.ReadOnly = true;
            this.ExistingClassesDataGridView.RowHeadersWidth = 21;
            this.ExistingClassesDataGridView.Size = new System.Drawing.Size(318, 242);
            this.ExistingClassesDataGridView.TabIndex = 10;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.DataPropertyName = "Class";
            this.dataGridViewTextBoxColumn5.HeaderText = "Class Name";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.Width = 150;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.DataPropertyName = "sec";
            this.dataGridViewTextBoxColumn6.HeaderText = "No of Secs";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // ClassContextMenuStrip
            // 
            this.ClassContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteClassToolStripMenuItem});
            this.ClassContextMenuStrip.Name = "ClassContextMenuStrip";
            this.ClassContextMenuStrip.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteClassToolStripMenuItem
            // 
            this.deleteClassToolStripMenuItem.Name = "deleteClassToolStripMenuItem";
            this.deleteClassToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteClassToolStripMenuItem.Text = "Delete";
            this.deleteClassToolStripMenuItem.Click += new System.EventHandler(this.deleteClassToolStripMenuItem_Click);
            // 
            // ClearClassButton
            // 
            this.ClearClassButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearClassButton.Location = new System.Drawing.Point(212, 254);
            this.ClearClassButton.Name = "ClearClassButton";
            this.ClearClassButton.Size = new System.Drawing.Size(55, 23);
            this.ClearClassButton.TabIndex = 9;
            this.ClearClassButton.Text = "&Clear";
            this.ClearClassButton.UseVisualStyleBackColor = true;
            this.ClearClassButton.Click += new System.EventHandler(this.ClearClassButton_Click);
            // 
            // ExistingClassesListView
            // 
            this.ExistingClassesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5,
            this.columnHeader6});
            this.ExistingClassesListView.ContextMenuStrip = this.ClassContextMenuStrip;
            this.ExistingClassesListView.FullRowSelect = true;
            this.ExistingClassesListView.Location = new System.Drawing.Point(357, 35);
            this.ExistingClassesListView.Name = "ExistingClassesListView";
            this.ExistingClassesListView.Size = new System.Drawing.Size(221, 207);
            this.ExistingClassesListView.TabIndex = 7;
            this.ExistingClassesListView.UseCompatibleStateImageBehavior = false;
            this.ExistingClassesListView.View = System.Windows.Forms.View.Details;
            this.ExistingClassesListView.SelectedIndexChanged += new System.EventHandler(this.ExistingClassesListView_SelectedIndexChanged);
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Class Name";
            this.columnHeader5.Width = 115;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "No of Secs";
            this.columnHeader6.Width = 76;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(354, 18);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(93, 14);
            this.label13.TabIndex = 6;
            this.label13.Text = "Existing Classes:";
            // 
            // SaveClassButton
            // 
            this.SaveClassButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveClassButton.Location = new System.Drawing.Point(146, 254);
            this.SaveClassButton.Name = "SaveClassButton";
            this.SaveClassButton.Size = new System.Drawing.Size(60, 23);
            this.SaveClassButton.TabIndex = 8;
            this.SaveClassButton.Text = "&Save";
            this.SaveClassButton.UseVisualStyleBackColor = true;
            this.SaveClassButton.Click += new System.EventHandler(this.SaveClassButton_Click);
            // 
            // ClassIdsListView
            // 
            this.ClassIdsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.ClassIdsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ClassIdsListView.Location = new System.Drawing.Point(146, 87);
            this.ClassIdsListView.Name = "ClassIdsListView";
            this.ClassIdsListView.Size = new System.Drawing.Size(121, 155);
            this.ClassIdsListView.TabIndex = 5;
            this.ClassIdsListView.UseCompatibleStateImageBehavior = false;
            this.ClassIdsListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "ClassId";
            this.columnHeader3.Width = 98;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Id";
            this.columnHeader4.Width = 0;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(17, 87);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(56, 14);
            this.label12.TabIndex = 4;
            this.label12.Text = "Class Ids:";
            // 
            // NoofSecsTextBox
            // 
            this.NoofSecsTextBox.AllowDecimal = false;
            this.NoofSecsTextBox.Location = new System.Drawing.Point(146, 51);
            this.NoofSecsTextBox.MaxLength = 2;
            this.NoofSecsTextBox.Name = "NoofSecsTextBox";
            this.NoofSecsTextBox.Size = new System.Drawing.Size(51, 22);
            this.NoofSecsTextBox.TabIndex = 3;
            this.NoofSecsTextBox.TextChanged += new System.EventHandler(this.NoofSecsTextBox_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(17, 54);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(91, 14);
            this.label11.TabIndex = 2;
            this.label11.Text = "No of Sections:";
            // 
            // ClassNameTextBox
            // 
            this.ClassNameTextBox.Location = new System.Drawing.Point(146, 15);
            this.ClassNameTextBox.MaxLength = 20;
            this.ClassNameTextBox.Name = "ClassNameTextBox";
            this.ClassNameTextBox.Size = new System.Drawing.Size(121, 22);
            this.ClassNameTextBox.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(17, 18);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(71, 14);
            this.label10.TabIndex = 0;
            this.label10.Text = "Class Name:";
            // 
            // SubjectsTabPage
            // 
            this.SubjectsTabPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SubjectsTabPage.BackColor = System.Drawing.Color.Transparent;
            this.SubjectsTabPage.Controls.Add(this.ClearSubjectButton);
            this.SubjectsTabPage.Controls.Add(this.SubjectsDataGridView);
            this.SubjectsTabPage.Controls.Add(this.ShortNameTextBox);
            this.SubjectsTabPage.Controls.Add(this.label15);
            this.SubjectsTabPage.Controls.Add(this.SubjectTextBox);
            this.SubjectsTabPage.Controls.Add(this.label14);
            this.SubjectsTabPage.Controls.Add(this.SaveSubjectButton);
            this.SubjectsTabPage.ForeColor = System.Drawing.Color.Black;
            this.SubjectsTabPage.Location = new System.Drawing.Point(0, 0);
            this.SubjectsTabPage.Name = "SubjectsTabPage";
            this.SubjectsTabPage.Size = new System.Drawing.Size(719, 326);
            this.SubjectsTabPage.TabIndex = 2;
            this.SubjectsTabPage.Text = "Subjects";
            this.SubjectsTabPage.ActivatedTab += new System.EventHandler(this.SubjectsTabPage_ActivatedTab);
            // 
            // ClearSubjectButton
            // 
            this.ClearSubjectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearSubjectButton.Location = new System.Drawing.Point(173, 88);
            this.ClearSubjectButton.Name = "ClearSubjectButton";
            this.ClearSubjectButton.Size = new System.Drawing.Size(55, 23);
            this.ClearSubjectButton.TabIndex = 5;
            this.ClearSubjectButton.Text = "&Clear";
            this.ClearSubjectButton.UseVisualStyleBackColor = true;
            this.ClearSubjectButton.Click += new System.EventHandler(this.ClearSubjectButton_Click);
            // 
            // SubjectsDataGridView
            // 
            this.SubjectsDataGridView.AllowUserToAddRows = false;
            this.SubjectsDataGridView.AllowUserToDeleteRows = false;
            this.SubjectsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SubjectsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.subject,
            this.shortname,
            this.id});
            this.SubjectsDataGridView.ContextMenuStrip = this.SubjectsContextMenuStrip;
            this.SubjectsDataGridView.Location = new System.Drawing.Point(309, 15);
            this.SubjectsDataGridView.Name = "SubjectsDataGridView";
            this.SubjectsDataGridView.ReadOnly = true;
            this.SubjectsDataGridView.Size = new System.Drawing.Size(297, 287);
            this.SubjectsDataGridView.TabIndex = 6;
            // 
            // subject
            // 
            this.subject.DataPropertyName = "subject";
            this.subject.HeaderText = "Subject";
            this.subject.Name = "subject";
            this.subject.ReadOnly = true;
            this.subject.Width = 150;
            // 
            // shortname
            // 
            this.shortname.DataPropertyName = "shortname";
            this.shortname.HeaderText = "ShortName";
            this.shortname.Name = "shortname";
            this.shortname.ReadOnly = true;
            this.shortname.Width = 80;
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.ReadOnly = true;
            this.id.Visible = false;
            // 
            // SubjectsContextMenuStrip
            // 
            this.SubjectsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSubjectToolStripMenuItem,
            this.deleteSubjectToolStripMenuItem});
            this.SubjectsContextMenuStrip.Name = "SubjectsContextMenuStrip";
            this.SubjectsContextMenuStrip.Size = new System.Drawing.Size(108, 48);
            // 
            // editSubjectToolStripMenuItem
            // 
            this.editSubjectToolStripMenuItem.Name = "editSubjectToolStripMenuItem";
            this.editSubjectToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.editSubjectToolStripMenuItem.Text = "Edit";
            this.editSubjectToolStripMenuItem.Click += new System.EventHandler(this.editSubjectToolStripMenuItem_Click);
            // 
            // deleteSubjectToolStripMenuItem
            // 
            this.deleteSubjectToolStripMenuItem.Name = "deleteSubjectToolStripMenuItem";
            this.deleteSubjectToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteSubjectToolStripMenuItem.Text = "Delete";
            this.deleteSubjectToolStripMenuItem.Click += new System.EventHandler(this.deleteSubjectToolStripMenuItem_Click);
            // 
            // ShortNameTextBox
            // 
            this.ShortNameTextBox.Location = new System.Drawing.Point(107, 50);
            this.ShortNameTextBox.MaxLength = 7;
            this.ShortNameTextBox.Name = "ShortNameTextBox";
            this.ShortNameTextBox.Size = new System.Drawing.Size(93, 22);
            this.ShortNameTextBox.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(16, 53);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(76, 14);
            this.label15.TabIndex = 2;
            this.label15.Text = "Short Name:";
            // 
            // SubjectTextBox
            // 
            this.SubjectTextBox.Location = new System.Drawing.Point(107, 15);
            this.SubjectTextBox.MaxLength = 30;
            this.SubjectTextBox.Name = "SubjectTextBox";
            this.SubjectTextBox.Size = new System.Drawing.Size(182, 22);
            this.SubjectTextBox.TabIndex = 1;
            this.SubjectTextBox.TextChanged += new System.EventHandler(this.SubjectTextBox_TextChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 18);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(53, 14);
            this.label14.TabIndex = 0;
            this.label14.Text = "Subject:";
            // 
            // SaveSubjectButton
            // 
            this.SaveSubjectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveSubjectButton.Location = new System.Drawing.Point(107, 88);
            this.SaveSubjectButton.Name = "SaveSubjectButton";
            this.SaveSubjectButton.Size = new System.Drawing.Size(60, 23);
            this.SaveSubjectButton.TabIndex = 4;
            this.SaveSubjectButton.Text = "&Save";
            this.SaveSubjectButton.UseVisualStyleBackColor = true;
            this.SaveSubjectButton.Click += new System.EventHandler(this.SaveSubjectButton_Click);
            // 
            // TutorsTabPage
            // 
            this.TutorsTabPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TutorsTabPage.BackColor = System.Drawing.Color.Transparent;
            this.TutorsTabPage.Controls.Add(this.ContPeriodsTextBox);
            this.TutorsTabPage.Controls.Add(this.label20);
            this.TutorsTabPage.Controls.Add(this.TutorsDataGridView);
            this.TutorsTabPage.Controls.Add(this.ClassTeacherForComboBox);
            this.TutorsTabPage.Controls.Add(this.label19);
            this.TutorsTabPage.Controls.Add(this.PeriodsperWeekTextBox);
            this.TutorsTabPage.Controls.Add(this.label18);
            this.TutorsTabPage.Controls.Add(this.ClearTutorButton);
            this.TutorsTabPage.Controls.Add(this.SaveTutorButton);
            this.TutorsTabPage.Controls.Add(this.TutorShortNameTextBox);
            this.TutorsTabPage.Controls.Add(this.label16);
            this.TutorsTabPage.Controls.Add(this.TutorNameTextBox);
            this.TutorsTabPage.Controls.Add(this.label17);
            this.TutorsTabPage.ForeColor = System.Drawing.Color.Black;
            this.TutorsTabPage.Location = new System.Drawing.Point(0, 0);
            this.TutorsTabPage.Name = "TutorsTabPage";
            this.TutorsTabPage.Size = new System.Drawing.Size(719, 326);
            this.TutorsTabPage.TabIndex = 3;
            this.TutorsTabPage.Text = "Tutors";
            this.TutorsTabPage.ActivatedTab += new System.EventHandler(this.TutorsTabPage_ActivatedTab);
            // 
            // ContPeriodsTextBox
            // 
            this.ContPeriodsTextBox.AllowDecimal = false;
            this.ContPeriodsTextBox.Location = new System.Drawing.Point(156, 119);
            this.ContPeriodsTextBox.MaxLength = 2;
            this.ContPeriodsTextBox.Name = "ContPeriodsTextBox";
            this.ContPeriodsTextBox.Size = new System.Drawing.Size(93, 22);
            this.ContPeriodsTextBox.TabIndex = 9;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(16, 122);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(142, 14);
            this.label20.TabIndex = 8;
            this.label20.Text = "No.of Continous Periods:";
            // 
            // TutorsDataGridView
            // 
            this.TutorsDataGridView.AllowUserToAddRows = false;
            this.TutorsDataGridView.AllowUserToDeleteRows = false;
            this.TutorsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TutorsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.periodsperweek,
            this.classteacher_for,
            this.continuesperiodsday,
            this.dataGridViewTextBoxColumn3});
            this.TutorsDataGridView.ContextMenuStrip = this.TutorsContextMenuStrip;
            this.TutorsDataGridView.Location = new System.Drawing.Point(322, 51);
            this.TutorsDataGridView.Name = "TutorsDataGridView";
            this.TutorsDataGridView.ReadOnly = true;
            this.TutorsDataGridView.RowHeadersWidth = 20;
            this.TutorsDataGridView.Size = new System.Drawing.Size(385, 252);
            this.TutorsDataGridView.TabIndex = 12;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "tutor_name";
            this.dataGridViewTextBoxColumn1.HeaderText = "Tutor Name";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 170;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "sht_name";
            this.dataGridViewTextBoxColumn2.HeaderText = "Short Name";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Width = 50;
            // 
            // periodsperweek
            // 
            this.periodsperweek.DataPropertyName = "periodsperweek";
            this.periodsperweek.HeaderText = "Periods per Week";
            this.periodsperweek.Name = "periodsperweek";
            this.periodsperweek.ReadOnly = true;
            this.periodsperweek.Visible = false;
            this.periodsperweek.Width = 70;
            // 
            // classteacher_for
            // 
            this.classteacher_for.DataPropertyName = "classteacher_for";
            this.classteacher_for.HeaderText = "Class Teacher for";
            this.classteacher_for.Name = "classteacher_for";
            this.classteacher_for.ReadOnly = true;
            this.classteacher_for.Width = 60;
            // 
            // continuesperiodsday
            // 
            this.continuesperiodsday.DataPropertyName = "continuesperiodsday";
            this.continuesperiodsday.HeaderText = "Continues Periods";
            this.continuesperiodsday.Name = "continuesperiodsday";
            this.continuesperiodsday.ReadOnly = true;
            this.continuesperiodsday.Width = 60;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "id";
            this.dataGridViewTextBoxColumn3.HeaderText = "id";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Visible = false;
            // 
            // TutorsContextMenuStrip
            // 
            this.TutorsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTutorToolStripMenuItem,
            this.deleteTutorToolStripMenuItem});
            this.TutorsContextMenuStrip.Name = "TutorsContextMenuStrip";
            this.TutorsContextMenuStrip.Size = new System.Drawing.Size(108, 48);
            // 
            // editTutorToolStripMenuItem
            // 
            this.editTutorToolStripMenuItem.Name = "editTutorToolStripMenuItem";
            this.editTutorToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.editTutorToolStripMenuItem.Text = "Edit";
            this.editTutorToolStripMenuItem.Click += new System.EventHandler(this.editTutorToolStripMenuItem_Click);
            // 
            // deleteTutorToolStripMenuItem
            // 
            this.deleteTutorToolStripMenuItem.Name = "deleteTutorToolStripMenuItem";
            this.deleteTutorToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteTutorToolStripMenuItem.Text = "Delete";
            this.deleteTutorToolStripMenuItem.Click += new System.EventHandler(this.deleteTutorToolStripMenuItem_Click);
            // 
            // ClassTeacherForComboBox
            // 
            this.ClassTeacherForComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ClassTeacherForComboBox.FormattingEnabled = true;
            this.ClassTeacherForComboBox.Location = new System.Drawing.Point(156, 85);
            this.ClassTeacherForComboBox.Name = "ClassTeacherForComboBox";
            this.ClassTeacherForComboBox.Size = new System.Drawing.Size(93, 22);
            this.ClassTeacherForComboBox.TabIndex = 7;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 88);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(104, 14);
            this.label19.TabIndex = 6;
            this.label19.Text = "Class Teacher for:";
            // 
            // PeriodsperWeekTextBox
            // 
            this.PeriodsperWeekTextBox.AllowDecimal = false;
            this.PeriodsperWeekTextBox.Location = new System.Drawing.Point(130, 259);
            this.PeriodsperWeekTextBox.MaxLength = 2;
            this.PeriodsperWeekTextBox.Name = "PeriodsperWeekTextBox";
            this.PeriodsperWeekTextBox.Size = new System.Drawing.Size(93, 22);
            this.PeriodsperWeekTextBox.TabIndex = 5;
            this.PeriodsperWeekTextBox.Visible = false;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 262);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(108, 14);
            this.label18.TabIndex = 4;
            this.label18.Text = "Periods per Week:";
            this.label18.Visible = false;
            // 
            // ClearTutorButton
            // 
            this.ClearTutorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearTutorButton.Location = new System.Drawing.Point(217, 156);
            this.ClearTutorButton.Name = "ClearTutorButton";
            this.ClearTutorButton.Size = new System.Drawing.Size(55, 23);
            this.ClearTutorButton.TabIndex = 11;
            this.ClearTutorButton.Text = "&Clear";
            this.ClearTutorButton.UseVisualStyleBackColor = true;
            this.ClearTutorButton.Click += new System.EventHandler(this.ClearTutorButton_Click);
            // 
            // SaveTutorButton
            // 
            this.SaveTutorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveTutorButton.Location = new System.Drawing.Point(156, 156);
            this.SaveTutorButton.Name = "SaveTutorButton";
            this.SaveTutorButton.Size = new System.Drawing.Size(55, 23);
            this.SaveTutorButton.TabIndex = 10;
            this.SaveTutorButton.Text = "&Save";
            this.SaveTutorButton.UseVisualStyleBackColor = true;
            this.SaveTutorButton.Click += new System.EventHandler(this.SaveTutorButton_Click);
            // 
            // TutorShortNameTextBox
            // 
            this.TutorShortNameTextBox.Location = new System.Drawing.Point(156, 51);
            this.TutorShortNameTextBox.MaxLength = 7;
            this.TutorShortNameTextBox.Name = "TutorShortNameTextBox";
            this.TutorShortNameTextBox.Size = new System.Drawing.Size(93, 22);
            this.TutorShortNameTextBox.TabIndex = 3;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(16, 54);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(76, 14);
            this.label16.TabIndex = 2;
            this.label16.Text = "Short Name:";
            // 
            // TutorNameTextBox
            // 
            this.TutorNameTextBox.Location = new System.Drawing.Point(156, 16);
            this.TutorNameTextBox.MaxLength = 30;
            this.TutorNameTextBox.Name = "TutorNameTextBox";
            this.TutorNameTextBox.Size = new System.Drawing.Size(263, 22);
            this.TutorNameTextBox.TabIndex = 1;
            this.TutorNameTextBox.TextChanged += new System.EventHandler(this.TutorNameTextBox_TextChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(16, 19);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(77, 14);
            this.label17.TabIndex = 0;
            this.label17.Text = "Tutor Name:";
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Location = new System.Drawing.Point(15, 377);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(0, 15);
            this.MessageLabel.TabIndex = 22;
            // 
            // SchoolInfoForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(252)))), ((int)(((byte)(244)))));
            this.ClientSize = new System.Drawing.Size(745, 405);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.simpleTabControl1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchoolInfoForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Organization Information";
            this.Load += new System.EventHandler(this.SchoolInfoForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.simpleTabControl1)).EndInit();
            this.PeriodsTabPage.ResumeLayout(false);
            this.PeriodsTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PeriodsDataGridView)).EndInit();
            this.GeneralTabPage.ResumeLayout(false);
            this.GeneralTabPage.PerformLayout();
            this.ClassesTabPage.ResumeLayout(false);
            this.ClassesTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExistingClassesDataGridView)).EndInit();
            this.ClassContextMenuStrip.ResumeLayout(false);
            this.SubjectsTabPage.ResumeLayout(false);
            this.SubjectsTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SubjectsDataGridView)).EndInit();
            this.SubjectsContextMenuStrip.ResumeLayout(false);
            this.TutorsTabPage.ResumeLayout(false);
            this.TutorsTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TutorsDataGridView)).EndInit();
            this.TutorsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region Masters
        /// <summary>
        /// Runs once before the form is first shown. It applies the permission flags, then binds
        /// the periods grid, the only tab loaded here.
        /// </summary>
        private void SchoolInfoForm_Load(object sender, EventArgs e)
        {
            // View-only mode hides every Save button, empties the Edit/Delete context menus and
            // locks the periods grid.
            if (m_MastersView && !m_MastersEntry)
            {
                this.PeriodsSaveButton.Visible = false;
                this.SaveButton.Visible = false;
                this.SaveClassButton.Visible = false;
                this.SaveSubjectButton.Visible = false;
                this.SaveTutorButton.Visible = false;
                this.ClassContextMenuStrip.Items.Clear();
                this.TutorsContextMenuStrip.Items.Clear();
                this.SubjectsContextMenuStrip.Items.Clear();
                this.PeriodsDataGridView.AllowUserToAddRows = false;
                this.PeriodsDataGridView.AllowUserToDeleteRows = false;
                this.PeriodsDataGridView.ReadOnly = true;
            }
            // Must be assigned before anything is written to NoofPeriodsTextBox, because that
            // box's TextChanged handler reads this DataSet's first table.
            myPeriods = PeriodsClass.GetPeriods();
            // Keeps only the designer columns, which map to id, period, st_time, end_time and
            // Period_Type by DataPropertyName.
            this.PeriodsDataGridView.AutoGenerateColumns = false;
            // The grid edits this table in place, so the Periods save button writes exactly what
            // the grid shows.
            this.PeriodsDataGridView.DataSource = myPeriods.Tables[0];
            // Setting the count fires NoofPeriodsTextBox_TextChanged. No rows are added, because
            // the count equals the rows already present.
            this.NoofPeriodsTextBox.Text = myPeriods.Tables[0].Rows.Count.ToString();
        }
       
        /// <summary>
        /// Each failing rule overwrites the previous message, so only the last one is shown. For
        /// example, an empty name with no working days shows "Working Days is required." An empty
        /// return means the input passed.
        /// </summary>
        private string NullCheck()
        {
            string retStr = string.Empty;
            // The checks compare against the empty string only, so a name of just spaces passes.
            if(this.SchoolNameTextBox.Text == string.Empty)
                retStr = "Organization Name is required.";
            if(this.HalfDayComboBox.SelectedIndex <0)
                retStr = "Half Day is required.";
            if(this.WorkingDaysListBox.CheckedItems.Count == 0)
                retStr = "Working Days is required.";
            return retStr;
        }
        /// <summary>
        /// After the serial-key gate and NullCheck, it copies every General tab input into one
        /// School_InfoClass_Properties object. Failing validation shows the message and writes
        /// nothing.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not save trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                string str = NullCheck();
                if (str != string.Empty)
                    MessageLabel.Text = str;
                else
                {
                    // Text values are copied as typed, without trimming.
                    School_InfoClass_Properties SchoolInfo = new School_InfoClass_Properties();
                    SchoolInfo.school_name = this.SchoolNameTextBox.Text;
                    SchoolInfo.address = this.AddressTextBox.Text;
                    SchoolInfo.Place = this.PlaceTextBox.Text;
                    SchoolInfo.Phone = this.PhoneNoTextBox.Text;
                    SchoolInfo.Principle = this.PrincipalNameTextBox.Text;
                    string wdays = "";
                    foreach (string day in this.WorkingDaysListBox.CheckedItems)
                    {
                        // Days are stored as their first two letters joined by commas, for example
                        // Monday, Tuesday, Saturday becomes "Mo,Tu,Sa". The seven prefixes are
                        // distinct, and the General tab matches on them when reloading.
                        wdays = wdays + day.Substring(0, 2) + ",";
                    }
                    // This drops the trailing comma ("Mo,Tu," becomes "Mo,Tu"). One checked day
                    // already gives three characters, so only an empty string skips the trim.
                    if (wdays.Length > 1)
                        wdays = wdays.Substring(0, wdays.Length - 1);
                    SchoolInfo.Workingday = wdays;
                    // "No" is kept in halfdaySel, and halfday gets a filler day. On reload
                    // halfdaySel is checked first, so that filler is overridden by "No".
                    if (HalfDayComboBox.Text == "No")
                    {
                        SchoolInfo.halfdaySel = "No";
                        SchoolInfo.halfday = "Saturday";
                    }
                    else
                    {
                        SchoolInfo.halfday = this.HalfDayComboBox.Text;
                        SchoolInfo.halfdaySel = "";
                    }
                    // Built the same way as the working days: comma-joined, with the trailing
                    // comma removed below.
                    string day_periods = "";
                    // SubItems[1] is the hidden zero-width column holding the period id, so this
                    // stores ids such as "3,4,5" rather than period names.
                    foreach (ListViewItem item in this.HalfDayPeriodsListView.CheckedItems)
                    {
                        day_periods = day_periods + item.SubItems[1].Text + ",";
                    }
                    // An empty string, meaning no period checked, is saved as empty.
                    if (day_periods.Length > 1)
                        day_periods = day_periods.Substring(0, day_periods.Length - 1);
                    SchoolInfo.halfday_periods = day_periods;
                    // The blank row with id 0, added on the General tab, stands for "no class
                    // teacher period". Convert.ToInt32 also gives 0 for a null SelectedValue, so
                    // both cases save an empty string.
                    if (Convert.ToInt32(this.ClassTeacherPeriodComboBox.SelectedValue) == 0)
                        SchoolInfo.classteacher_period = "";
                    else
                        SchoolInfo.classteacher_period = this.ClassTeacherPeriodComboBox.SelectedValue.ToString();

                    int ret;
                    // Both branches call Insert_Modify. They differ only in whether the loaded id
                    // is passed along. A result of zero or less leaves the message label
                    // unchanged.
                    if (PkId == 0)
                    {
                        ret = School_InfoClass.Insert_Modify(SchoolInfo);
                        if (ret > 0)
                        {
                            MessageLabel.Text = "Data Saved";
                            // After the first insert, the record is read back to learn its id.
                            // Later saves in the same session then pass that id and modify instead
                            // of inserting again.
                            PkId = School_InfoClass.GetSchoolInfo().id;
                        }
                    }
                    else
                    {
                        // The id captured by GeneralTabPage_ActivatedTab or by the first insert
                        // marks the record to modify.
                        SchoolInfo.id = PkId;
                        ret = School_InfoClass.Insert_Modify(SchoolInfo);
                        if (ret > 0)
                            MessageLabel.Text = "Data Modified";
                    }
                }
            }
        }

        /// <summary>
        /// The section list is rebuilt only when the count changes, using whatever class name is
        /// typed at that moment.
        /// </summary>
        private void NoofSecsTextBox_TextChanged(object sender, EventArgs e)
        {
            // An empty box returns early, so clearing the count leaves the previous section list
            // on screen.
            if (this.NoofSecsTextBox.Text != string.Empty)
            {
                // Clearing first means the list shows exactly as many sections as the new count,
                // never a leftover from an earlier count.
                ClassIdsListView.Items.Clear();
                // Sections are lettered from i + 64, so 1 gives 'A'. For example, class "VI" with
                // 3 sections gives VI-A, VI-B, VI-C.
                for (int i = 1; i <= Convert.ToInt32(this.NoofSecsTextBox.Text); i++)
                {
                    // The class name is read at this moment. Typing the name after the count
                    // leaves earlier items with the old prefix.
                    ClassIdsListView.Items.Add(this.ClassNameTextBox.Text + "-" + (char)(i + 64));
                }
            }
        }

        /// <summary>
        /// As with NullCheck, the last failing rule's message wins.
        /// </summary>
        private string ClassNullCheck()
        {
            string retStr = string.Empty;
            if (this.ClassNameTextBox.Text == string.Empty)
                retStr = "Class Name is required.";
            if (this.NoofSecsTextBox.Text == string.Empty)
                retStr = "No of Sections is required.";
            return retStr;
        }

        /// <summary>
        /// Only the class name and section count go to Insert. The section ids shown in
        /// ClassIdsListView are a preview and are not passed.
        /// </summary>
        private void SaveClassButton_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not save trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                string str = ClassNullCheck();
                if (str != string.Empty) MessageLabel.Text = str;
                else
                {
                    Class_InfoClass_Properties ClassInfo = new Class_InfoClass_Properties();
                    ClassInfo.Class = this.ClassNameTextBox.Text;
                    // ClassNullCheck has already rejected an empty count, so this parse never sees
                    // an empty string.
                    ClassInfo.sec = Convert.ToInt32(this.NoofSecsTextBox.Text);
                    // A result of zero or less is reported as a duplicate class.
                    int ret = Class_InfoClass.Insert(ClassInfo);
                    if (ret > 0)
                    {
                        MessageLabel.Text = "Class Information Saved";
                        // The handlers are called directly with null arguments. They ignore sender
                        // and e, so this clears the inputs and reloads the classes grid.
                        ClearClassButton_Click(null, null);
                        ClassesTabPage_ActivatedTab(null, null);
                    }
                    else
                        MessageLabel.Text = "Class already exists";
                }
            }
        }

        /// <summary>
        /// Runs on each activation and after a successful class save, so the grid always shows a
        /// fresh query result.
        /// </summary>
        private void ClassesTabPage_ActivatedTab(object sender, EventArgs e)
        {
            MessageLabel.Text = "";
            DataTable dt = Class_InfoClass.GetClasses();
            this.ExistingClassesDataGridView.AutoGenerateColumns = false;
            this.ExistingClassesDataGridView.DataSource = dt;
        }

        /// <summary>
        /// A null result from GetClassByName leaves the inputs as they are.
        /// </summary>
        private void ExistingClassesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ExistingClassesListView.SelectedItems.Count > 0)
            {
                // This DataTable is replaced, because an out argument is always assigned by the
                // method called.
                DataTable dt = new DataTable();
                // dt receives the section rows: cls_id is shown, and the row id goes into the
                // hidden second column.
                Class_InfoClass_Properties ClassInfo = Class_InfoClass.GetClassByName(ExistingClassesListView.SelectedItems[0].Text, out dt);
                if (ClassInfo != null)
                {
                    ClassNameTextBox.Text = ClassInfo.Class;
                    // Setting the count fires NoofSecsTextBox_TextChanged, which generates
                    // sections. The next line clears them so only the stored sections with their
                    // ids remain.
                    NoofSecsTextBox.Text = ClassInfo.sec.ToString();
                    ClassIdsListView.Items.Clear();
                    foreach (DataRow row in dt.Rows)
                    {
                        ListViewItem item = this.ClassIdsListView.Items.Add(row["cls_id"].ToString());
                        item.SubItems.Add(row["id"].ToString());
                    }
                }                
            }
        }
        /// <summary>
        /// It deletes the grid's current row by class name after a Yes confirmation. A result of
        /// zero or less shows the "already exists" message and leaves the row in the grid.
        /// </summary>
        private void deleteClassToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not delete trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                // With no rows there is no current row to read, so nothing happens.
                if (this.ExistingClassesDataGridView.Rows.Count > 0)
                {
                    if (MessageBox.Show("Are you sure you want to delete", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // Cell 0 is the "Class" column, so the class is deleted by name. The grid
                        // row is removed locally instead of being reloaded.
                        int ret = Class_InfoClass.Delete(this.ExistingClassesDataGridView.CurrentRow.Cells[0].Value.ToString());
                        if (ret > 0)
                        {
                            this.ExistingClassesDataGridView.Rows.Remove(this.ExistingClassesDataGridView.CurrentRow);
                            MessageLabel.Text = "Selected Class Deleted";
                            ClearClassButton_Click(null, null);
                        }
                        else
                            MessageLabel.Text = "Class Data already exists";
                    }
                }
            }
        }

        /// <summary>
        /// Clearing NoofSecsTextBox fires its handler with empty text, which does nothing. That is
        /// why the section list must be cleared explicitly here.
        /// </summary>
        private void ClearClassButton_Click(object sender, EventArgs e)
        {
            ClassNameTextBox.Clear();
            NoofSecsTextBox.Clear();
            ClassIdsListView.Items.Clear();
            ClassNameTextBox.Focus();
        }

        /// <summary>
        /// The short name check comes last, so its message wins when both fields are empty.
        /// </summary>
        private string SubjectsNullCheck()
        {
            string retStr = string.Empty;
            if (this.SubjectTextBox.Text == string.Empty)
                retStr = "Subject is required.";
            if (this.ShortNameTextBox.Text == string.Empty)
                retStr = "Short Name is required.";
            return retStr;
        }

        /// <summary>
        /// PkId_Subject decides between Insert and Modify. A failed Modify shows no message and
        /// keeps the inputs and id, so the user can retry.
        /// </summary>
        private void SaveSubjectButton_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not save trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                string str = SubjectsNullCheck();
                if (str != string.Empty) MessageLabel.Text = str;
                else
                {
                    SubjectClass_Properties Subjects = new SubjectClass_Properties();
                    Subjects.subject = this.SubjectTextBox.Text;
                    Subjects.shortname = this.ShortNameTextBox.Text;

                    int ret;
                    // Zero inserts a new subject. Otherwise the row picked through Edit is
                    // modified.
                    if (this.PkId_Subject == 0)
                    {
                        ret = SubjectClass.Insert(Subjects);
                        if (ret > 0)
                        {
                            MessageLabel.Text = "Subject Information Saved";
                            // ClearSubjectButton_Click also resets PkId_Subject to 0 and restores
                            // the Save caption, which leaves the form ready for a new entry.
                            ClearSubjectButton_Click(null, null);
                            SubjectsTabPage_ActivatedTab(null, null);
                        }
                        else
                            MessageLabel.Text = "Subject Information already exists";
                    }
                    else
                    {
                        Subjects.id = this.PkId_Subject;
                        ret = SubjectClass.Modify(Subjects);
                        if (ret > 0)
                        {
                            MessageLabel.Text = "Subject Information Modified";
                            ClearSubjectButton_Click(null, null);
                            SubjectsTabPage_ActivatedTab(null, null);
                            this.PkId_Subject = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each activation and after every successful save or delete, replacing the grid's
        /// DataSource with a new query.
        /// </summary>
        private void SubjectsTabPage_ActivatedTab(object sender, EventArgs e)
        {
            MessageLabel.Text = "";
            DataTable dt = SubjectClass.GetSubjects();
            this.SubjectsDataGridView.AutoGenerateColumns = false;
            this.SubjectsDataGridView.DataSource = dt;
        }

        /// <summary>
        /// Column order comes from the designer: 0 subject, 1 shortname, 2 hidden id. A DBNull id
        /// means there is no stored row to edit.
        /// </summary>
        private void editSubjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.SubjectsDataGridView.Rows.Count > 0)
            {
                if (!(this.SubjectsDataGridView.CurrentRow.Cells[2].Value is DBNull))
                {
                    // From here until Clear or a successful save, Save modifies this id instead of
                    // inserting.
                    this.PkId_Subject = Convert.ToInt32(this.SubjectsDataGridView.CurrentRow.Cells[2].Value);
                    this.SubjectTextBox.Text = this.SubjectsDataGridView.CurrentRow.Cells[0].Value.ToString();
                    // This line must follow the subject line. Setting the subject fires
                    // SubjectTextBox_TextChanged, which would otherwise leave a three-letter
                    // abbreviation in place of the stored short name.
                    this.ShortNameTextBox.Text = this.SubjectsDataGridView.CurrentRow.Cells[1].Value.ToString();
                    // The caption shows that the next save is a modify. Clear and a successful
                    // modify set it back to Save.
                    this.SaveSubjectButton.Text = "&Modify";
                }
            }
        }

        /// <summary>
        /// Clearing the subject fires its TextChanged with length 0, which leaves the short name
        /// alone, so the short name is cleared separately.
        /// </summary>
        private void ClearSubjectButton_Click(object sender, EventArgs e)
        {
            SubjectTextBox.Clear();
            ShortNameTextBox.Clear();
            this.PkId_Subject = 0;
            this.SaveSubjectButton.Text = "&Save";
            SubjectTextBox.Focus();
        }

        /// <summary>
        /// It deletes by the hidden id after a Yes confirmation, and only when the current row has
        /// an id.
        /// </summary>
        private void deleteSubjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not delete trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                if (this.SubjectsDataGridView.Rows.Count > 0)
                {
                    if (!(this.SubjectsDataGridView.CurrentRow.Cells[2].Value is DBNull))
                    {
                        if (MessageBox.Show("Are you sure you want to delete", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            // The delete goes by the hidden id in cell 2. The grid is then
                            // reloaded from the database.
                            int ret = SubjectClass.Delete(Convert.ToInt32(this.SubjectsDataGridView.CurrentRow.Cells[2].Value));
                            if (ret > 0)
                            {
                                MessageLabel.Text = "Selected Subject Deleted";
                                SubjectsTabPage_ActivatedTab(null, null);
                                // Clearing after the delete also leaves modify mode if the deleted
                                // subject was being edited.
                                ClearSubjectButton_Click(null, null);
                            }
                            else
                                MessageLabel.Text = "Subject Data already exists";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// As in the other checks, only the last failing rule's message is returned.
        /// </summary>
        private string TutorsNullCheck()
        {
            string retStr = string.Empty;
            if (this.TutorNameTextBox.Text == string.Empty)
                retStr = "Tutor Name is required.";
            if (this.TutorShortNameTextBox.Text == string.Empty)
                retStr = "Short Name is required.";
            if (this.ContPeriodsTextBox.Text == string.Empty)
                retStr = "No of Continues Periods is required.";
            return retStr;
        }

        /// <summary>
        /// This follows the subject pattern: validation, then Insert when PkId_Tutor is 0,
        /// otherwise Modify with that id. A failed Modify shows no message.
        /// </summary>
        private void SaveTutorButton_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not save trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                string str = TutorsNullCheck();
                if (str != string.Empty) MessageLabel.Text = str;
                else
                {
                    TutorClass_Properties Tutors = new TutorClass_Properties();
                    Tutors.tutor_name = this.TutorNameTextBox.Text;
                    Tutors.sht_name = this.TutorShortNameTextBox.Text;
                    // The periods-per-week input and its column are hidden, so every save writes 0
                    // here.
                    Tutors.periodsperweek = 0;
                    // TutorsNullCheck has rejected an empty value, so the parse receives text.
                    Tutors.continuesperiodsday = Convert.ToInt32(this.ContPeriodsTextBox.Text);
                    // A null SelectedValue (nothing picked) is stored as an empty string.
                    if(this.ClassTeacherForComboBox.SelectedValue == null)
                        Tutors.classteacher_for = "";
                    else
                        Tutors.classteacher_for = this.ClassTeacherForComboBox.SelectedValue.ToString();

                    int ret;
                    if (this.PkId_Tutor == 0)
                    {
                        ret = TutorClass.Insert(Tutors);
                        if (ret > 0)
                        {
                            MessageLabel.Text = "Tutor Information Saved";
                            // Clearing first resets PkId_Tutor and the combo selection. The reload
                            // then rebinds both the combo and the grid.
                            ClearTutorButton_Click(null, null);
                            TutorsTabPage_ActivatedTab(null, null);
                        }
                        else
                            MessageLabel.Text = "Tutor Information already exists";
                    }
                    else
                    {
                        Tutors.id = this.PkId_Tutor;
                        ret = TutorClass.Modify(Tutors);
                        if (ret > 0)
                        {
                            MessageLabel.Text = "Tutor Information Modified";
                            ClearTutorButton_Click(null, null);
                            TutorsTabPage_ActivatedTab(null, null);
                            this.PkId_Tutor = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebinding the combo on each activation drops any class-teacher choice made before
        /// switching tabs. The tutor text inputs and PkId_Tutor are kept.
        /// </summary>
        private void TutorsTabPage_ActivatedTab(object sender, EventArgs e)
        {
            MessageLabel.Text = "";
            // A blank cls_id row is appended so the combo offers an empty choice. SelectedIndex -1
            // then starts it with nothing selected.
            DataTable dt2 = Class_InfoClass.GetClassIds();
            // The blank row is added only to this in-memory table to serve as a choice in the
            // combo.
            DataRow row = dt2.NewRow();
            row["cls_id"] = "";
            dt2.Rows.Add(row);
            this.ClassTeacherForComboBox.DataSource = dt2;
            this.ClassTeacherForComboBox.DisplayMember = "cls_id";
            this.ClassTeacherForComboBox.ValueMember = "cls_id";
            this.ClassTeacherForComboBox.SelectedIndex = -1;
            DataTable dt = TutorClass.GetTutors();
            this.TutorsDataGridView.AutoGenerateColumns = false;
            this.TutorsDataGridView.DataSource = dt;
        }

        /// <summary>
        /// Clearing the tutor name fires TutorNameTextBox_TextChanged, which already empties the
        /// short name. The explicit clear below leaves the same result.
        /// </summary>
        private void ClearTutorButton_Click(object sender, EventArgs e)
        {
            TutorNameTextBox.Clear();
            TutorShortNameTextBox.Clear();
            PeriodsperWeekTextBox.Clear();
            // Index -1 shows no selection, which SaveTutorButton_Click stores as an empty
            // classteacher_for.
            this.ClassTeacherForComboBox.SelectedIndex = -1;
            ContPeriodsTextBox.Text = "";

            this.PkId_Tutor = 0;
            this.SaveTutorButton.Text = "&Save";
            
            TutorNameTextBox.Focus();
        }

        /// <summary>
        /// Tutor grid columns by designer order: 0 tutor_name, 1 sht_name, 2 periodsperweek, 3
        /// classteacher_for, 4 continuesperiodsday, 5 hidden id. Editing is offered only when cell
        /// 4 holds a value.
        /// </summary>
        private void editTutorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.TutorsDataGridView.Rows.Count > 0)
            {
                if (!(this.TutorsDataGridView.CurrentRow.Cells[4].Value is DBNull))
                {
                    // From here until Clear or a successful save, Save modifies this tutor id.
                    this.PkId_Tutor = Convert.ToInt32(this.TutorsDataGridView.CurrentRow.Cells[5].Value);
                    this.TutorNameTextBox.Text = this.TutorsDataGridView.CurrentRow.Cells[0].Value.ToString();
                    // This must come after the name line. Setting the name fires
                    // TutorNameTextBox_TextChanged, which rebuilds the short name from initials,
                    // so the stored short name would be lost otherwise.
                    this.TutorShortNameTextBox.Text = this.TutorsDataGridView.CurrentRow.Cells[1].Value.ToString();
                    this.PeriodsperWeekTextBox.Text = this.TutorsDataGridView.CurrentRow.Cells[2].Value.ToString();
                    // The value is matched against the combo's cls_id ValueMember, so it works
                    // only while the combo is bound, as it is after tab activation.
                    this.ClassTeacherForComboBox.SelectedValue = this.TutorsDataGridView.CurrentRow.Cells[3].Value.ToString();
                    if (this.TutorsDataGridView.CurrentRow.Cells[4].Value is DBNull)
                        this.ContPeriodsTextBox.Text = "";
                    else
                        this.ContPeriodsTextBox.Text = this.TutorsDataGridView.CurrentRow.Cells[4].Value.ToString();
                    this.SaveTutorButton.Text = "&Modify";
                }
            }
        }

        /// <summary>
        /// After a Yes confirmation it deletes by the hidden id in cell 5, then reloads the tutors
        /// and clears the inputs.
        /// </summary>
        private void deleteTutorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not delete trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                if (this.TutorsDataGridView.Rows.Count > 0)
                {
                    // Delete requires cell 2 (periodsperweek) to be non-null, then deletes by the
                    // hidden id in cell 5.
                    if (!(this.TutorsDataGridView.CurrentRow.Cells[2].Value is DBNull))
                    {
                        if (MessageBox.Show("Are you sure you want to delete", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                        {
                            int ret = TutorClass.Delete(Convert.ToInt32(this.TutorsDataGridView.CurrentRow.Cells[5].Value));
                            if (ret > 0)
                            {
                                MessageLabel.Text = "Selected Tutor Deleted";
                                TutorsTabPage_ActivatedTab(null, null);
                                ClearTutorButton_Click(null, null);
                            }
                            else
                                MessageLabel.Text = "Tutor Data already exists";
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// This reloads periods and the stored school record every time the General tab opens, so
        /// unsaved edits on this tab are replaced.
        /// </summary>
        private void GeneralTabPage_ActivatedTab(object sender, EventArgs e)
        {
            MessageLabel.Text = "";
            // This local name hides the myPeriods field. Every use below refers to this newly
            // fetched DataSet, not the table bound to the periods grid.
            DataSet myPeriods = PeriodsClass.GetPeriods();
            // The list is filled before the blank row is appended below, so the blank choice
            // appears only in the class teacher combo and never as a half-day period.
            HalfDayPeriodsListView.Items.Clear();
            // The list is rebuilt unchecked here, so after the loops below only the stored ids are
            // checked, or every period when "No" is stored.
            foreach (DataRow row in myPeriods.Tables[0].Rows)
            {
                ListViewItem item=HalfDayPeriodsListView.Items.Add(row["period"].ToString());
                item.SubItems.Add(row["id"].ToString());
            }
            DataRow row1 = myPeriods.Tables[0].NewRow();
            // Id 0 with an empty name is the "none" entry that SaveButton_Click turns into an
            // empty classteacher_period.
            row1["id"] = 0;
            row1["period"] = "";
            myPeriods.Tables[0].Rows.Add(row1);
            this.ClassTeacherPeriodComboBox.DataSource = myPeriods.Tables[0];
            this.ClassTeacherPeriodComboBox.DisplayMember = "period";
            this.ClassTeacherPeriodComboBox.ValueMember = "id";
            // The blank id-0 entry is the default until a stored class-teacher period replaces it.
            this.ClassTeacherPeriodComboBox.SelectedValue = 0;
            // Both are shown by default. The "No" handler hides them again when that choice
            // applies.
            HalfDayPeriodsLabel.Visible = true;
            HalfDayPeriodsListView.Visible = true;
            // A null result means no stored record. PkId then stays 0, so the first save inserts.
            School_InfoClass_Properties SchoolInfo = School_InfoClass.GetSchoolInfo();
            if (SchoolInfo != null)
            {
                
                // Kept so SaveButton_Click passes this id and modifies the stored record.
                PkId = SchoolInfo.id;
                this.SchoolNameTextBox.Text = SchoolInfo.school_name;
                this.AddressTextBox.Text = SchoolInfo.address;
                this.PlaceTextBox.Text = SchoolInfo.Place;
                this.PhoneNoTextBox.Text = SchoolInfo.Phone;
                this.PrincipalNameTextBox.Text = SchoolInfo.Principle;
                string wdays = SchoolInfo.Workingday;
                // An empty stored string splits into one empty entry, which matches no two-letter
                // prefix. Items are only set checked here, never unchecked.
                string[] spDays = wdays.Split(',');
                foreach (string day in spDays)
                {
                    for (int i = 0; i < WorkingDaysListBox.Items.Count; i++)
                    {
                        // This matches the stored two-letter prefixes written by SaveButton_Click,
                        // such as "Sa" for Saturday.
                        if (WorkingDaysListBox.Items[i].ToString().Substring(0, 2) == day)
                            WorkingDaysListBox.SetItemChecked(i, true);
                    }
                }
                // Setting Text on a DropDownList combo selects the matching item, and that is the
                // assignment below that fixes the half day.
                for (int i = 0; i < HalfDayComboBox.Items.Count; i++)
                {
                    if (SchoolInfo.halfday == HalfDayComboBox.Items[i].ToString())
                        HalfDayComboBox.SelectedText = HalfDayComboBox.Items[i].ToString();
                }
                // "No" is applied through the change handler, which checks every period and hides
                // the list. That matches how "No" saves all period ids.
                if (SchoolInfo.halfdaySel == "No")
                {
                    HalfDayComboBox.Text = "No";
                    // Called directly with null arguments. The handler reads only the combo text.
                    HalfDayComboBox_SelectionChangeCommitted(null, null);
                }
                else
                    HalfDayComboBox.Text = SchoolInfo.halfday;
                // An empty stored value maps back to the blank id-0 row, mirroring how
                // SaveButton_Click writes it.
                if (SchoolInfo.classteacher_period == string.Empty)
                    ClassTeacherPeriodComboBox.SelectedValue = 0;
                else
                    ClassTeacherPeriodComboBox.SelectedValue = SchoolInfo.classteacher_period;
                // Stored ids such as "3,4,5" are matched against the hidden id column, not the
                // period names.
                string day_periods = SchoolInfo.halfday_periods;
                // An empty stored string splits into one empty entry, and no period id equals
                // that.
                string[] spPeriods = day_periods.Split(',');
                foreach (string s in spPeriods)
                {
                    foreach (ListViewItem li in HalfDayPeriodsListView.Items)
                    {
                        if (li.SubItems[1].Text == s)
                            li.Checked = true;
                    }
                }
            }
            else
            {
                // The loop stops at Count - 1, so with no stored record every day except the last
                // item (Sunday) starts checked.
                for (int i = 0; i < WorkingDaysListBox.Items.Count-1; i++)
                {
                    // Sunday is the last item, so a new record starts with Monday to Saturday
                    // checked.
                    WorkingDaysListBox.SetItemChecked(i, true);
                }
                // The default half day is "No", applied through the handler so every period is
                // checked and the list is hidden.
                HalfDayComboBox.Text = "No";
                HalfDayComboBox_SelectionChangeCommitted(null, null);
            }
        }

        /// <summary>
        /// Saves the field myPeriods, the table the grid edits, including rows added by the count
        /// box. A result of zero or less leaves the label unchanged.
        /// </summary>
        private void PeriodsSaveButton_Click(object sender, EventArgs e)
        {
            if (!m_ValidSerialKey)
                MessageBox.Show("You can not save trail version.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                int ret = PeriodsClass.SavePeriods(myPeriods);
                if (ret > 0)
                    MessageLabel.Text = "Data Saved";
            }
        }

        /// <summary>
        /// This only ever adds rows; a smaller number removes nothing. For example, with 5 rows,
        /// typing 8 adds Per6, Per7 and Per8 with type "Period". Typing "1" then "10" adds nothing
        /// for "1" if rows already exist, then fills up to 10.
        /// </summary>
        private void NoofPeriodsTextBox_TextChanged(object sender, EventArgs e)
        {
            // Returning on empty text keeps Convert.ToInt32 from being handed an empty string
            // while the user retypes.
            if (NoofPeriodsTextBox.Text == string.Empty)
                return;
            int NoofPeriods = Convert.ToInt32(NoofPeriodsTextBox.Text);
            int cntRows = myPeriods.Tables[0].Rows.Count;
            if (NoofPeriods > cntRows)
            {
                // Numbering continues after the existing rows. For example, with 0 rows and a
                // count of 3, the loop adds Per1, Per2 and Per3.
                cntRows++;
                for (int i = cntRows; i <= NoofPeriods; i++)
                {
                    DataRow row1 = myPeriods.Tables[0].NewRow();
                    row1["period"] = "Per" + i.ToString();
                    row1["Period_Type"] = "Period";
                    myPeriods.Tables[0].Rows.Add(row1);
                }
            }         
        }

        private void PeriodsDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Indexes follow the designer order: 0 id, 1 period, 2 st_time, 3 end_time, 4
            // Period_Type (hidden). Any row with a period name is given the type "Period".
            if (!(this.PeriodsDataGridView.Rows[e.RowIndex].Cells[1].Value is DBNull))
            {
                // Writing the cell updates Period_Type in the bound myPeriods row, which
                // PeriodsSaveButton_Click later saves.
                this.PeriodsDataGridView.Rows[e.RowIndex].Cells[4].Value = "Period";
            }   

        }

        /// <summary>
        /// Runs on a user's choice and, with null arguments, from GeneralTabPage_ActivatedTab. Only
        /// the combo text decides the branch.
        /// </summary>
        private void HalfDayComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // "No" checks every period and hides the list, so a save writes all period ids as
            // half-day periods. Picking a day clears all checks instead.
            if (HalfDayComboBox.Text == "No")
            {
                foreach (ListViewItem item in this.HalfDayPeriodsListView.Items)
                {
                    item.Checked = true;
                }
                HalfDayPeriodsLabel.Visible = false;
                HalfDayPeriodsListView.Visible = false;
            }
            else
            {
                foreach (ListViewItem item in this.HalfDayPeriodsListView.Items)
                {
                    item.Checked = false;
                }
                HalfDayPeriodsLabel.Visible = true;
                HalfDayPeriodsListView.Visible = true;
            }
        }

        /// <summary>
        /// The grid is not reloaded here, so unsaved period edits held in myPeriods survive
        /// switching tabs.
        /// </summary>
        private void PeriodsTabPage_ActivatedTab(object sender, EventArgs e)
        {
            MessageLabel.Text = "";
        }

        private void SubjectTextBox_TextChanged(object sender, EventArgs e)
        {
            // This overwrites the short name with the first three characters on every change. For
            // example, "Mathematics" gives "Mat". Fewer than three characters leaves the short
            // name as it was.
            if (SubjectTextBox.TextLength >= 3)
            {
                // Text assigned in code is not cut by the short name box's MaxLength, and three
                // characters fit within its limit of 7.
                ShortNameTextBox.Text = SubjectTextBox.Text.Substring(0, 3);
            }
        }

        private void TutorNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // The short name is built from the initial of each word, for example "Head of Science"
            // gives "HoS". Repeated spaces produce empty words, which are skipped.
            string[] words = TutorNameTextBox.Text.Split(' ');
            string shortName="";
            foreach (string word in words)
            {
                if(word.Trim().Length>0)
                    shortName += word.Substring(0, 1);
            }
            // Text assigned in code is not limited by the box's MaxLength of 7, so a name with
            // more words gives a longer short name.
            TutorShortNameTextBox.Text = shortName;
        }

        private void PeriodsTabPage_Paint(object sender, PaintEventArgs e)
        {

        }

    }
}
