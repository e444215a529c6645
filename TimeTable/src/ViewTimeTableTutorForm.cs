/*
 * Shows a weekly timetable for the tutor picked in a combo box and can export the same week as a
 * Word document. Load binds the combo to all tutors. Show clears the TableLayoutPanel and rebuilds
 * it, with School_InfoClass working days as rows and PeriodsClass rows of type 'Period' as
 * columns. It then places each TimeTableClass entry through AddDataControl, which merges entries
 * sharing a day and period into one cell and counts occupied cells in WorkLoad. Print builds the
 * same layout in a WordTable, merges each cell's entries itself, saves the file and opens it. The
 * two handlers share only WorkLoad, and each one recomputes it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TimeTable.Database;
using System.Collections;
using Word.Net;
namespace TimeTable
{
	/// <summary>
	/// Shows one tutor's week as a grid, with working days as rows and teaching periods as columns,
	/// and exports the same grid to a Word document.
	/// </summary>
	public class ViewTimeTableTutorForm : Form
	{
		/// <summary>
		/// Number of occupied day/period slots for the current tutor, recomputed by Show and by
		/// Print. Several classes in one slot count once.
		/// </summary>
		private int WorkLoad = 0;
		/// <summary>
		/// Load binds this combo to the Tutor table. Its text is tutor_name, and its SelectedValue
		/// is the id that Show and Print pass to TimeTableClass.GetTimeTable.
		/// </summary>
		private ComboBox TutorComboBox;
		private Label label1;
		private VistaButton ShowPeriodButton;
		/// <summary>
		/// Running suffix for the names of created cell controls.
		/// </summary>
		private int LabelNumber = 1;
		/// <summary>
		/// Show fills this grid. Row 0 holds the period headers, column 0 holds the day headers,
		/// and cells from row 1 and column 1 onward hold the entries.
		/// </summary>
		private TableLayoutPanel TimeTableLayoutPanel;
		/// <summary>
		/// AutoScroll is on, so this panel scrolls when Show makes the grid larger than 870 by 420.
		/// </summary>
		private Panel MainPanel;
		private VistaButton PrintButton;
		/// <summary>
		/// Show writes WorkLoad here. Print writes its own count into the document and leaves this
		/// label unchanged.
		/// </summary>
		private Label WorkLoadLabel;
		/// <summary>
		/// Fills one (Row, Col) grid cell. The first entry for a cell creates a panel with a
		/// subject label and a second label and adds one to WorkLoad. Later entries for the same
		/// cell only extend its labels and never add to the count. Callers pass the class id as Tutor.
		/// </summary>
		private void AddDataControl(string Subject, string Tutor, int Row, int Col)
		{
			// GetControlFromPosition takes the column first and then the row, the reverse of this
			// method's parameter order.
			Control controlFromPosition = this.TimeTableLayoutPanel.GetControlFromPosition(Col, Row);
			if (controlFromPosition == null)
			{
				FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
				flowLayoutPanel.BackColor = Color.WhiteSmoke;
				flowLayoutPanel.Dock = DockStyle.Fill;
				flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
				flowLayoutPanel.ForeColor = Color.Black;
				flowLayoutPanel.Margin = new Padding(1);
				// LabelNumber is never reset, so these names stay unique across repeated Show clicks.
				flowLayoutPanel.Name = "x" + this.LabelNumber;
				Label subjectLabel = new Label();
				subjectLabel.AutoSize = true;
				subjectLabel.ForeColor = Color.Black;
				subjectLabel.Margin = new Padding(3, 5, 3, 10);
				subjectLabel.Text = Subject;
				subjectLabel.Name = "y" + this.LabelNumber;
				Label tutorLabel = new Label();
				tutorLabel.AutoSize = true;
				tutorLabel.ForeColor = Color.Black;
				tutorLabel.Margin = new Padding(3, 0, 3, 0);
				tutorLabel.Text = Tutor;
				tutorLabel.Name = "z" + this.LabelNumber;
				// The subject label is added first and the class label second, so Controls[0] and
				// Controls[1] in the else branch refer to them in that order.
				flowLayoutPanel.Controls.Add(subjectLabel);
				flowLayoutPanel.Controls.Add(tutorLabel);
				// The panel is added first and then pinned to (Col, Row) with SetRow and
				// SetColumn.
				this.TimeTableLayoutPanel.Controls.Add(flowLayoutPanel);
				this.TimeTableLayoutPanel.SetRow(flowLayoutPanel, Row);
				this.TimeTableLayoutPanel.SetColumn(flowLayoutPanel, Col);
				this.LabelNumber++;
				this.WorkLoad++;
				return;
			}
			else
			{
				// Any control found here was made by the branch above. Header cells sit in row 0
				// and column 0, and callers only pass Row and Col of 1 or more. FlowLayoutPanel
				// derives from Panel, so the cast holds.
				Panel panel = (Panel)controlFromPosition;
				// Each value is appended to its label's comma list unless the list already holds
				// it, as the printed export does, e.g. "7A" then "7B" gives "7A,7B", and a
				// different subject and class in the same slot extend both labels.
				if (!("," + panel.Controls[1].Text + ",").Contains("," + Tutor + ","))
				{
					panel.Controls[1].Text = panel.Controls[1].Text + "," + Tutor;
				}
				if (!("," + panel.Controls[0].Text + ",").Contains("," + Subject + ","))
				{
					panel.Controls[0].Text = panel.Controls[0].Text + "," + Subject;
				}
				return;
			}
		}
		/// <summary>
		/// Load is subscribed here, but the combo gets its tutors only when the form loads.
		/// </summary>
		public ViewTimeTableTutorForm()
		{
			this.Load += new EventHandler(this.ViewTimeTableTutorForm_Load);
			this.InitializeComponent();
		}
		private void ViewTimeTableTutorForm_Load(object sender, EventArgs e)
		{
			DataTable tutors = TutorClass.GetTutors();
			// DisplayMember and ValueMember name columns of the tutors table: tutor_name is shown,
			// and id becomes SelectedValue.
			this.TutorComboBox.DataSource = tutors;
			this.TutorComboBox.DisplayMember = "tutor_name";
			this.TutorComboBox.ValueMember = "id";
			// No tutor is preselected after binding.
			this.TutorComboBox.SelectedIndex = -1;
		}
		private void ShowPeriodButton_Click(object sender, EventArgs e)
		{
			// This only gives panel a starting value. Each header loop below assigns a new Panel
			// before adding it.
			Panel panel = new Panel();
			panel.BackColor = Color.RosyBrown;
			panel.Dock = DockStyle.Fill;
			panel.Margin = new Padding(1);
			Label label;
			// The grid is rebuilt from scratch on every Show, so the previous tutor's cells are
			// removed first and disposed, which frees their window handles.
			while (this.TimeTableLayoutPanel.Controls.Count > 0)
			{
				// Disposing a child removes it from Controls, so Count falls and the loop ends.
				this.TimeTableLayoutPanel.Controls[0].Dispose();
			}
			this.TimeTableLayoutPanel.Controls.Clear();
			this.TimeTableLayoutPanel.RowCount = 0;
			this.TimeTableLayoutPanel.ColumnCount = 0;
			// School info is read again on every Show, so a change to Workingday shows at the next
			// click.
			School_InfoClass_Properties schoolInfo = School_InfoClass.GetSchoolInfo();
			// Workingday is a comma list of two-letter codes such as "Mo,Tu,We". The split does no
			// trimming and the comparisons below are case-sensitive, so " Tu" or "tu" match no
			// day.
			string[] workingDays = schoolInfo.Workingday.Split(new char[]
			{
				','
			});
			// Rows are filtered with Select to Period_Type 'Period' for every count and loop
			// below, so Break and Lunch rows get no column.
			DataTable periods = PeriodsClass.GetPeriods().Tables[0];
			// One column per row of type 'Period' plus the day-header column, and one row per
			// working day plus the period-header row. GrowStyle is FixedSize, so the table cannot
			// add cells beyond these counts.
			this.TimeTableLayoutPanel.ColumnCount = periods.Select("Period_Type='Period'").Length + 1;
			// Example: Workingday "Mo,Tu,We,Th,Fr" with seven 'Period' rows gives 6 rows and 8
			// columns.
			this.TimeTableLayoutPanel.RowCount = workingDays.Length + 1;
			// index is the grid row for the next day header. It starts at 1, below the period
			// header row.
			int index = 1;
			string dayName = "";
			for (int i = 0; i < workingDays.Length; i++)
			{
				string day = workingDays[i];
				// An unrecognised code leaves dayName at the previous day's text, so that header
				// repeats the earlier label.
				if (day == "Mo")
				{
					dayName = "Mon";
				}
				else
				{
					if (day == "Tu")
					{
						dayName = "Tue";
					}
					else
					{
						if (day == "We")
						{
							dayName = "Wed";
						}
						else
						{
							if (day == "Th")
							{
								dayName = "Thu";
							}
							else
							{
								if (day == "Fr")
								{
									dayName = "Fri";
								}
								else
								{
									if (day == "Sa")
									{
										dayName = "Sat";
									}
									else
									{
										if (day == "Su")
										{
											dayName = "Sun";
										}
									}
								}
							}
						}
					}
				}
				panel = new Panel();
				panel.BackColor = Color.RosyBrown;
				panel.Dock = DockStyle.Fill;
				panel.Margin = new Padding(1);
				panel.Name = "P" + dayName;
				label = new Label();
				label.AutoSize = false;
				label.Dock = DockStyle.Fill;
				label.ForeColor = Color.White;
				label.TextAlign = ContentAlignment.MiddleCenter;
				label.Name = "L" + dayName;
				label.Text = dayName;
				panel.Controls.Add(label);
				this.TimeTableLayoutPanel.Controls.Add(panel);
				// Headers follow Workingday order, so the first code listed goes in row 1
				// whichever day it is.
				this.TimeTableLayoutPanel.SetRow(panel, index);
				this.TimeTableLayoutPanel.SetColumn(panel, 0);
				index++;
			}
			// Sizes follow the styles added below. Height is a 50 px header plus 50 px per day,
			// and width is a 50 px header plus 100 px per period. Five days and seven periods give
			// 300 by 750.
			int tableHeight = 50;
			int tableWidth = 50;
			this.TimeTableLayoutPanel.RowStyles.Clear();
			RowStyle rowStyle = new RowStyle(SizeType.Absolute, 50f);
			this.TimeTableLayoutPanel.RowStyles.Add(rowStyle);
			for (int i = 0; i < workingDays.Length; i++)
			{
				rowStyle = new RowStyle(SizeType.Absolute, 50f);
				this.TimeTableLayoutPanel.RowStyles.Add(rowStyle);
				tableHeight += 50;
			}
			this.TimeTableLayoutPanel.ColumnStyles.Clear();
			ColumnStyle columnStyle = new ColumnStyle(SizeType.Absolute, 50f);
			this.TimeTableLayoutPanel.ColumnStyles.Add(columnStyle);
			// With the 'Period' filter every row takes the 100 px branch, so after the 50 px
			// header column each period adds one 100 px column.
			DataRow[] periodRows = periods.Select("Period_Type='Period'");
			for (int i = 0; i < periodRows.Length; i++)
			{
				DataRow periodRow = periodRows[i];
				if (periodRow["Period_Type"].ToString() == "Period")
				{
					columnStyle = new ColumnStyle(SizeType.Absolute, 100f);
					tableWidth += 100;
				}
				else
				{
					columnStyle = new ColumnStyle(SizeType.Absolute, 20f);
					tableWidth += 20;
				}
				this.TimeTableLayoutPanel.ColumnStyles.Add(columnStyle);
			}
			// The panel is sized to the sum of its row and column styles, which keeps every cell
			// at its absolute size.
			this.TimeTableLayoutPanel.Height = tableHeight;
			this.TimeTableLayoutPanel.Width = tableWidth;
			// From here index walks columns, starting at 1, right of the day-header column.
			index = 1;
			periodRows = periods.Select("Period_Type='Period'");
			for (int i = 0; i < periodRows.Length; i++)
			{
				DataRow periodRow = periodRows[i];
				if (periodRow["Period_Type"].ToString() == "Period")
				{
					panel = new Panel();
					panel.BackColor = Color.RosyBrown;
					panel.Dock = DockStyle.Fill;
					panel.Margin = new Padding(1);
					panel.Name = "P" + periodRow["period"];
					label = new Label();
					label.AutoSize = false;
					label.Dock = DockStyle.Fill;
					label.ForeColor = Color.White;
					label.TextAlign = ContentAlignment.MiddleCenter;
					label.Name = "L" + periodRow["period"];
					// Header text is the period name, a line break, then st_time and end_time
					// joined by " - ".
					label.Text = periodRow["period"].ToString() + "\r\n" + periodRow["st_time"].ToString() + " - " + periodRow["end_time"].ToString();
					panel.Controls.Add(label);
				}
				else
				{
					if (periodRow["Period_Type"].ToString() == "Break")
					{
						panel = new Panel();
						panel.BackColor = Color.Red;
						panel.Dock = DockStyle.Fill;
						panel.Margin = new Padding(1);
						panel.Name = "P" + periodRow["period"];
						label = new Label();
						label.AutoSize = false;
						label.Dock = DockStyle.Fill;
						label.ForeColor = Color.White;
						label.TextAlign = ContentAlignment.MiddleCenter;
						label.Name = "L" + periodRow["period"];
						label.Text = periodRow["period"].ToString() + "\r\n" + periodRow["st_time"].ToString() + " - " + periodRow["end_time"].ToString();
						panel.Controls.Add(label);
					}
					else
					{
						if (periodRow["Period_Type"].ToString() == "Lunch")
						{
							panel = new Panel();
							panel.BackColor = Color.Green;
							panel.Dock = DockStyle.Fill;
							panel.Margin = new Padding(1);
							panel.Name = "P" + periodRow["period"];
							label = new Label();
							label.AutoSize = false;
							label.Dock = DockStyle.Fill;
							label.ForeColor = Color.White;
							label.TextAlign = ContentAlignment.MiddleCenter;
							label.Name = "L" + periodRow["period"];
							label.Text = periodRow["period"].ToString() + "\r\n" + periodRow["st_time"].ToString() + " - " + periodRow["end_time"].ToString();
							panel.Controls.Add(label);
						}
					}
				}
				this.TimeTableLayoutPanel.Controls.Add(panel);
				// Each period header goes in row 0 at column index. The entry pass below walks the
				// columns in the same Select order.
				this.TimeTableLayoutPanel.SetRow(panel, 0);
				this.TimeTableLayoutPanel.SetColumn(panel, index);
				index++;
			}
			// With no tutor selected, SelectedValue is null and Convert.ToInt32 turns null into 0,
			// so the timetable for id 0 is fetched.
			DataTable timeTable = TimeTableClass.GetTimeTable(Convert.ToInt32(this.TutorComboBox.SelectedValue));
			// Reset here so the label counts only this tutor's occupied slots.
			this.WorkLoad = 0;
			// index restarts at 1 so the entry pass uses the same column numbers as the headers.
			index = 1;
			periodRows = periods.Select("Period_Type='Period'");
			// Columns follow the same Select order as the headers above, so index keeps each entry
			// under its own period header.
			for (int i = 0; i < periodRows.Length; i++)
			{
				DataRow periodRow = periodRows[i];
				// The period value is placed inside quotes in a DataTable filter expression, so a
				// period value containing a single quote breaks the expression.
				DataRow[] entries = timeTable.Select("period='" + periodRow["period"].ToString() + "'");
				// Entries are matched to a column by their period text. A timetable row whose
				// period matches no 'Period' row is never shown.
				for (int j = 0; j < entries.Length; j++)
				{
					DataRow entry = entries[j];
					// Row follows where the day code sits in Workingday, as the day headers do.
					// Example: Su,Mo,Tu,We,Th puts Su in row 1 and Mo in row 2. A day not listed
					// in Workingday or a code outside the seven is dropped.
					if (Array.IndexOf(workingDays, entry["cDay"].ToString()) < 0)
					{
						continue;
					}
					// The seven branches differ only in the day code. Each one puts the entry in
					// the row of that code's position in workingDays plus 1, the same row its
					// header got, and passes shortname as the subject and cls_id as the second
					// label.
					if (entry["cDay"].ToString() == "Mo")
					{
						// Example: Workingday "Mo,Tu,We" and a Mo entry for the third period call
						// AddDataControl(shortname, cls_id, 1, 3).
						this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "Mo") + 1, index);
					}
					else
					{
						if (entry["cDay"].ToString() == "Tu")
						{
							this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "Tu") + 1, index);
						}
						else
						{
							if (entry["cDay"].ToString() == "We")
							{
								this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "We") + 1, index);
							}
							else
							{
								if (entry["cDay"].ToString() == "Th")
								{
									this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "Th") + 1, index);
								}
								else
								{
									if (entry["cDay"].ToString() == "Fr")
									{
										this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "Fr") + 1, index);
									}
									else
									{
										if (entry["cDay"].ToString() == "Sa")
										{
											this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "Sa") + 1, index);
										}
										else
										{
											if (entry["cDay"].ToString() == "Su")
											{
												this.AddDataControl(entry["shortname"].ToString(), entry["cls_id"].ToString(), Array.IndexOf(workingDays, "Su") + 1, index);
											}
										}
									}
								}
							}
						}
					}
				}
				// index moves on once per period, even when the period has no entries, so the
				// columns stay under their headers.
				index++;
			}
			// Example: three entries spread over two day and period slots show "Work Load: 2".
			this.WorkLoadLabel.Text = "Work Load: " + this.WorkLoad.ToString();
		}
		/// <summary>
		/// Builds the same week as a Word table. It uses the combo's current selection, not
		/// whatever grid was last shown.
		/// </summary>
		private void PrintButton_Click(object sender, EventArgs e)
		{
			// The heading has the school name at 18 pt and the place at 12 pt, both centred, then
			// the title at 16 pt. Later text is left-aligned and bold at 12 pt.
			WordDocument wordDocument = new WordDocument(WordDocumentFormat.Letter_8_5x11_Horizontal);
			School_InfoClass_Properties schoolInfo = School_InfoClass.GetSchoolInfo();
			wordDocument.SetTextAlign(WordTextAlign.Center);
			wordDocument.SetFontBackgroundColor();
			wordDocument.SetForegroundColor(Color.Black);
			wordDocument.SetFont(new Font("Arial", 18f));
			wordDocument.WriteLine(schoolInfo.school_name);
			wordDocument.SetFont(new Font("Arial", 12f));
			wordDocument.WriteLine(schoolInfo.Place);
			wordDocument.WriteLine();
			wordDocument.SetFont(new Font("Arial", 16f));
			wordDocument.WriteLine("TUTOR TIME TABLE");
			wordDocument.SetTextAlign(WordTextAlign.Left);
			wordDocument.SetFont(new Font("Arial", 12f, FontStyle.Bold));
			wordDocument.WriteLine();
			wordDocument.WriteLine();
			// TutorComboBox.Text is the displayed tutor_name, or empty when nothing is selected.
			wordDocument.WriteLine("TUTOR: " + this.TutorComboBox.Text);
			wordDocument.WriteLine();
			// Recounted here with the same rule as the grid: one per day and period that has at
			// least one entry.
			this.WorkLoad = 0;
			// Workingday and the periods are read again here rather than taken from the grid, so
			// the export works even when Show was never clicked.
			string[] workingDays = schoolInfo.Workingday.Split(new char[]
			{
				','
			});
			DataTable periods = PeriodsClass.GetPeriods().Tables[0];
			// Table size matches the grid: working days plus a header row, and 'Period' rows plus
			// a header column.
			WordTable wordTable = wordDocument.NewTable(new Font("Arial", 12f), Color.Black, workingDays.Length + 1, periods.Select("Period_Type='Period'").Length + 1, 5);
			int index = 1;
			string dayName = "";
			// Day names fill column 0 from row 1 in Workingday order, as in the grid. An unknown
			// code repeats the previous name.
			for (int i = 0; i < workingDays.Length; i++)
			{
				string day = workingDays[i];
				if (day == "Mo")
				{
					dayName = "Mon";
				}
				else
				{
					if (day == "Tu")
					{
						dayName = "Tue";
					}
					else
					{
						if (day == "We")
						{
							dayName = "Wed";
						}
						else
						{
							if (day == "Th")
							{
								dayName = "Thu";
							}
							else
							{
								if (day == "Fr")
								{
									dayName = "Fri";
								}
								else
								{
									if (day == "Sa")
									{
										dayName = "Sat";
									}
									else
									{
										if (day == "Su")
										{
											dayName = "Sun";
										}
									}
								}
							}
						}
					}
				}
				wordTable.Rows[index][0].SetFont(new Font("Arial", 12f, FontStyle.Bold));
				wordTable.Rows[index][0].SetTextAlign(WordTextAlign.Center);
				wordTable.Rows[index][0].Write(dayName);
				index++;
			}
			index = 1;
			DataRow[] periodRows = periods.Select("Period_Type='Period'");
			// Row 0 gets one header cell per 'Period' row, holding the name, a newline, and the
			// start and end times, with cell padding 5.
			for (int i = 0; i < periodRows.Length; i++)
			{
				DataRow periodRow = periodRows[i];
				if (periodRow["Period_Type"].ToString() == "Period")
				{
					wordTable.Rows[0][index].SetFont(new Font("Arial", 10f, FontStyle.Bold));
					wordTable.Rows[0][index].SetTextAlign(WordTextAlign.Center);
					wordTable.Rows[0][index].Write(periodRow["period"].ToString() + '\n' + periodRow["st_time"].ToString() + " - " + periodRow["end_time"].ToString());
					wordTable.Rows[0][index].SetCellPadding(5);
				}
				else
				{
					if (periodRow["Period_Type"].ToString() == "Break")
					{
						wordTable.Rows[0][index].SetTextAlign(WordTextAlign.Center);
						wordTable.Rows[0][index].Write(periodRow["period"].ToString() + '\n' + periodRow["st_time"].ToString() + " - " + periodRow["end_time"].ToString());
					}
					else
					{
						if (periodRow["Period_Type"].ToString() == "Lunch")
						{
							wordTable.Rows[0][index].SetTextAlign(WordTextAlign.Center);
							wordTable.Rows[0][index].Write(periodRow["period"].ToString() + '\n' + periodRow["st_time"].ToString() + " - " + periodRow["end_time"].ToString());
						}
					}
				}
				index++;
			}
			SortedList sortedList = new SortedList();
			// As in Show, a null SelectedValue becomes id 0 through Convert.ToInt32.
			DataTable timeTable = TimeTableClass.GetTimeTable(Convert.ToInt32(this.TutorComboBox.SelectedValue));
			index = 1;
			periodRows = periods.Select("Period_Type='Period'");
			for (int i = 0; i < periodRows.Length; i++)
			{
				DataRow periodRow = periodRows[i];
				// Set of day codes already written for this period. Every entry of a day reaches
				// its branch, but only the first writes the cell. That cell's text is built from
				// all of that day's entries at once.
				sortedList.Clear();
				DataRow[] entries = timeTable.Select("period='" + periodRow["period"].ToString() + "'");
				for (int j = 0; j < entries.Length; j++)
				{
					DataRow entry = entries[j];
					// Rows follow the day code's position in Workingday, as the day headers do. A
					// day not listed there has no row in the table.
					if (Array.IndexOf(workingDays, entry["cDay"].ToString()) < 0)
					{
						continue;
					}
					if (entry["cDay"].ToString() == "Mo")
					{
						if (!sortedList.ContainsKey("Mo"))
						{
							sortedList.Add("Mo", "Y");
							string classes = "";
							string subjects = "";
							// This Select gathers every Monday entry for this period. The current
							// entry is always among them, so both lists hold at least one value
							// before the trim.
							DataRow[] dayEntries = timeTable.Select("cDay='Mo' and period='" + periodRow["period"].ToString() + "'");
							for (int k = 0; k < dayEntries.Length; k++)
							{
								DataRow dayEntry = dayEntries[k];
								// Subjects and classes collect as comma-terminated lists with
								// repeats skipped. The last comma is then cut, e.g. "MATH,ENG,"
								// becomes "MATH,ENG". The text is upper-cased for the document.
								if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
								{
									subjects = subjects + dayEntry["shortname"].ToString() + ",";
								}
								// The check adds a leading comma and looks for ",value,". Example:
								// classes "7A,7B," becomes ",7A,7B,", which contains ",7B,", so 7B
								// is not added again. A class "7" is not matched inside "17".
								if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
								{
									classes = classes + dayEntry["cls_id"].ToString() + ",";
								}
							}
							if (subjects.Length > 1)
							{
								subjects = subjects.Substring(0, subjects.Length - 1);
							}
							if (classes.Length > 1)
							{
								classes = classes.Substring(0, classes.Length - 1);
							}
							// The row is Mo's position in Workingday plus 1, matching the day
							// header, and the column index matches the period header.
							wordTable.Rows[Array.IndexOf(workingDays, "Mo") + 1][index].SetTextAlign(WordTextAlign.Center);
							wordTable.Rows[Array.IndexOf(workingDays, "Mo") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
							// One count per day and period that has entries, the same rule
							// AddDataControl uses for the grid.
							this.WorkLoad++;
						}
					}
					else
					{
						// The Tu through Su branches repeat the Mo logic, using their own day code
						// in the sortedList key, the Select filter and the row lookup.
						if (entry["cDay"].ToString() == "Tu")
						{
							if (!sortedList.ContainsKey("Tu"))
							{
								sortedList.Add("Tu", "Y");
								string classes = "";
								string subjects = "";
								DataRow[] dayEntries = timeTable.Select("cDay='Tu' and period='" + periodRow["period"].ToString() + "'");
								for (int k = 0; k < dayEntries.Length; k++)
								{
									DataRow dayEntry = dayEntries[k];
									if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
									{
										subjects = subjects + dayEntry["shortname"].ToString() + ",";
									}
									if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
									{
										classes = classes + dayEntry["cls_id"].ToString() + ",";
									}
								}
								if (subjects.Length > 1)
								{
									subjects = subjects.Substring(0, subjects.Length - 1);
								}
								if (classes.Length > 1)
								{
									classes = classes.Substring(0, classes.Length - 1);
								}
								wordTable.Rows[Array.IndexOf(workingDays, "Tu") + 1][index].SetTextAlign(WordTextAlign.Center);
								wordTable.Rows[Array.IndexOf(workingDays, "Tu") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
								this.WorkLoad++;
							}
						}
						else
						{
							if (entry["cDay"].ToString() == "We")
							{
								if (!sortedList.ContainsKey("We"))
								{
									sortedList.Add("We", "Y");
									string classes = "";
									string subjects = "";
									DataRow[] dayEntries = timeTable.Select("cDay='We' and period='" + periodRow["period"].ToString() + "'");
									for (int k = 0; k < dayEntries.Length; k++)
									{
										DataRow dayEntry = dayEntries[k];
										if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
										{
											subjects = subjects + dayEntry["shortname"].ToString() + ",";
										}
										if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
										{
											classes = classes + dayEntry["cls_id"].ToString() + ",";
										}
									}
									if (subjects.Length > 1)
									{
										subjects = subjects.Substring(0, subjects.Length - 1);
									}
									if (classes.Length > 1)
									{
										classes = classes.Substring(0, classes.Length - 1);
									}
									wordTable.Rows[Array.IndexOf(workingDays, "We") + 1][index].SetTextAlign(WordTextAlign.Center);
									wordTable.Rows[Array.IndexOf(workingDays, "We") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
									this.WorkLoad++;
								}
							}
							else
							{
								if (entry["cDay"].ToString() == "Th")
								{
									if (!sortedList.ContainsKey("Th"))
									{
										sortedList.Add("Th", "Y");
										string classes = "";
										string subjects = "";
										DataRow[] dayEntries = timeTable.Select("cDay='Th' and period='" + periodRow["period"].ToString() + "'");
										for (int k = 0; k < dayEntries.Length; k++)
										{
											DataRow dayEntry = dayEntries[k];
											if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
											{
												subjects = subjects + dayEntry["shortname"].ToString() + ",";
											}
											if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
											{
												classes = classes + dayEntry["cls_id"].ToString() + ",";
											}
										}
										if (subjects.Length > 1)
										{
											subjects = subjects.Substring(0, subjects.Length - 1);
										}
										if (classes.Length > 1)
										{
											classes = classes.Substring(0, classes.Length - 1);
										}
										wordTable.Rows[Array.IndexOf(workingDays, "Th") + 1][index].SetTextAlign(WordTextAlign.Center);
										wordTable.Rows[Array.IndexOf(workingDays, "Th") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
										this.WorkLoad++;
									}
								}
								else
								{
									if (entry["cDay"].ToString() == "Fr")
									{
										if (!sortedList.ContainsKey("Fr"))
										{
											sortedList.Add("Fr", "Y");
											string classes = "";
											string subjects = "";
											DataRow[] dayEntries = timeTable.Select("cDay='Fr' and period='" + periodRow["period"].ToString() + "'");
											for (int k = 0; k < dayEntries.Length; k++)
											{
												DataRow dayEntry = dayEntries[k];
												if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
												{
													subjects = subjects + dayEntry["shortname"].ToString() + ",";
												}
												if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
												{
													classes = classes + dayEntry["cls_id"].ToString() + ",";
												}
											}
											if (subjects.Length > 1)
											{
												subjects = subjects.Substring(0, subjects.Length - 1);
											}
											if (classes.Length > 1)
											{
												classes = classes.Substring(0, classes.Length - 1);
											}
											wordTable.Rows[Array.IndexOf(workingDays, "Fr") + 1][index].SetTextAlign(WordTextAlign.Center);
											wordTable.Rows[Array.IndexOf(workingDays, "Fr") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
											this.WorkLoad++;
										}
									}
									else
									{
										if (entry["cDay"].ToString() == "Sa")
										{
											if (!sortedList.ContainsKey("Sa"))
											{
												sortedList.Add("Sa", "Y");
												string classes = "";
												string subjects = "";
												DataRow[] dayEntries = timeTable.Select("cDay='Sa' and period='" + periodRow["period"].ToString() + "'");
												for (int k = 0; k < dayEntries.Length; k++)
												{
													DataRow dayEntry = dayEntries[k];
													if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
													{
														subjects = subjects + dayEntry["shortname"].ToString() + ",";
													}
													if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
													{
														classes = classes + dayEntry["cls_id"].ToString() + ",";
													}
												}
												if (subjects.Length > 1)
												{
													subjects = subjects.Substring(0, subjects.Length - 1);
												}
												if (classes.Length > 1)
												{
													classes = classes.Substring(0, classes.Length - 1);
												}
												wordTable.Rows[Array.IndexOf(workingDays, "Sa") + 1][index].SetTextAlign(WordTextAlign.Center);
												wordTable.Rows[Array.IndexOf(workingDays, "Sa") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
												this.WorkLoad++;
											}
										}
										else
										{
											if (entry["cDay"].ToString() == "Su")
											{
												if (!sortedList.ContainsKey("Su"))
												{
													sortedList.Add("Su", "Y");
													string classes = "";
													string subjects = "";
													DataRow[] dayEntries = timeTable.Select("cDay='Su' and period='" + periodRow["period"].ToString() + "'");
													for (int k = 0; k < dayEntries.Length; k++)
													{
														DataRow dayEntry = dayEntries[k];
														if (!("," + subjects).Contains("," + dayEntry["shortname"].ToString() + ","))
														{
															subjects = subjects + dayEntry["shortname"].ToString() + ",";
														}
														if (!("," + classes).Contains("," + dayEntry["cls_id"].ToString() + ","))
														{
															classes = classes + dayEntry["cls_id"].ToString() + ",";
														}
													}
													if (subjects.Length > 1)
													{
														subjects = subjects.Substring(0, subjects.Length - 1);
													}
													if (classes.Length > 1)
													{
														classes = classes.Substring(0, classes.Length - 1);
													}
													wordTable.Rows[Array.IndexOf(workingDays, "Su") + 1][index].SetTextAlign(WordTextAlign.Center);
													wordTable.Rows[Array.IndexOf(workingDays, "Su") + 1][index].Write(subjects.ToUpper() + '\n' + classes.ToUpper());
													this.WorkLoad++;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				index++;
			}
			for (int row = 0; row < workingDays.Length + 1; row++)
			{
				// Every row, the header row included, gets height 1000.
				wordTable.Rows[row].SetRowHeight(1000);
			}
			for (int row = 0; row < workingDays.Length + 1; row++)
			{
				for (int col = 0; col < periods.Select("Period_Type='Period'").Length + 1; col++)
				{
					// Each cell gets a black border of width 1 on all four sides, and then the
					// whole table gets a red border of width 2.
					wordTable.Cell(row, col).SetBorders(Color.Black, 1, true, true, true, true);
				}
			}
			wordTable.SetBorders(Color.Red, 2, true, true, true, true);
			// Width scales with the column count: seven periods give 8 × 1300 = 10400.
			wordTable.SaveToDocument((periods.Select("Period_Type='Period'").Length + 1) * 1300, 0);
			// After the table, text goes back to left-aligned bold for the work-load line.
			wordDocument.SetTextAlign(WordTextAlign.Left);
			wordDocument.SetFont(new Font("Arial", 12f, FontStyle.Bold));
			wordDocument.WriteLine("Work Load: " + this.WorkLoad.ToString());
			// The file name is fixed, so each export replaces the previous one in the application
			// folder. Process.Start then opens it with the program associated with .doc files.
			wordDocument.SaveToFile(Application.StartupPath + "\\TutorTimeTable.doc");
			System.Diagnostics.Process.Start(Application.StartupPath + "\\TutorTimeTable.doc");
		}
		/// <summary>
		/// The components container is disposed only when it is set. base.Dispose then disposes the
		/// form and its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private IContainer components = null;
		/// <summary>
		/// Designer layout. The 9 columns, 8 rows and their styles set on the grid here are
		/// replaced on each Show.
		/// </summary>
		private void InitializeComponent()
		{
			this.TutorComboBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.TimeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.WorkLoadLabel = new System.Windows.Forms.Label();
			this.PrintButton = new TimeTable.VistaButton();
			this.ShowPeriodButton = new TimeTable.VistaButton();
			this.MainPanel.SuspendLayout();
			this.SuspendLayout();
			this.TutorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TutorComboBox.FormattingEnabled = true;
			this.TutorComboBox.Items.AddRange(new object[] {
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday",
            "Sunday"});
			this.TutorComboBox.Location = new System.Drawing.Point(85, 17);
			this.TutorComboBox.Name = "TutorComboBox";
			this.TutorComboBox.Size = new System.Drawing.Size(285, 23);
			this.TutorComboBox.TabIndex = 17;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 15);
			this.label1.TabIndex = 16;
			this.label1.Text = "&Tutor:";
			this.TimeTableLayoutPanel.BackColor = System.Drawing.Color.Gainsboro;
			this.TimeTableLayoutPanel.ColumnCount = 9;
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100f));
			this.TimeTableLayoutPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TimeTableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this.TimeTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
			this.TimeTableLayoutPanel.Name = "TimeTableLayoutPanel";
			this.TimeTableLayoutPanel.RowCount = 8;
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50f));
			this.TimeTableLayoutPanel.Size = new System.Drawing.Size(850, 400);
			this.TimeTableLayoutPanel.TabIndex = 33;
			this.MainPanel.AutoScroll = true;
			this.MainPanel.Controls.Add(this.TimeTableLayoutPanel);
			this.MainPanel.Location = new System.Drawing.Point(15, 54);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(870, 420);
			this.MainPanel.TabIndex = 34;
			this.WorkLoadLabel.AutoSize = true;
			this.WorkLoadLabel.Location = new System.Drawing.Point(799, 25);
			this.WorkLoadLabel.Name = "WorkLoadLabel";
			this.WorkLoadLabel.Size = new System.Drawing.Size(69, 15);
			this.WorkLoadLabel.TabIndex = 37;
			this.WorkLoadLabel.Text = "Work Load:";
			this.PrintButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.PrintButton.Location = new System.Drawing.Point(442, 17);
			this.PrintButton.Name = "PrintButton";
			this.PrintButton.Size = new System.Drawing.Size(60, 23);
			this.PrintButton.TabIndex = 36;
			this.PrintButton.Text = "&Print";
			this.PrintButton.UseVisualStyleBackColor = true;
			this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
			this.ShowPeriodButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ShowPeriodButton.Location = new System.Drawing.Point(376, 17);
			this.ShowPeriodButton.Name = "ShowPeriodButton";
			this.ShowPeriodButton.Size = new System.Drawing.Size(60, 23);
			this.ShowPeriodButton.TabIndex = 32;
			this.ShowPeriodButton.Text = "&Show";
			this.ShowPeriodButton.UseVisualStyleBackColor = true;
			this.ShowPeriodButton.Click += new System.EventHandler(this.ShowPeriodButton_Click);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(251, 252, 244);
			this.ClientSize = new System.Drawing.Size(909, 618);
			this.Controls.Add(this.WorkLoadLabel);
			this.Controls.Add(this.PrintButton);
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.ShowPeriodButton);
			this.Controls.Add(this.TutorComboBox);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewTimeTableTutorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "View TimeTable";
			this.MainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
