/*
 * Reads and writes rows of ConstraintsTable, each holding a day, a period id, a subject id,
 * comma-separated class and tutor id lists, and a Combined value. Single rows are written through
 * Insert_Modify and the two Delete overloads. GetConstraints and SaveConstraints load and save the
 * whole table through a DataSet table, which both methods find by the same name. DataExists and
 * DataExists_Tutor check whether a day and period are already used for a class or a tutor.
 * CombinedClassData reads Combined '0' rows one by one, while CombinedSubjectData merges the other
 * rows by Combined value, and the read methods add period, subject and tutor names.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace TimeTable.Database
{
	class ConstraintsClass
	{
		/// <summary>
		/// get all constraints
		/// </summary>
		public static DataSet GetConstraints()
		{
			DataSet ds = new DataSet();
			// Fill opens the closed connection itself and closes it again. The table is named
			// ConstraintsTable because SaveConstraints looks it up by that name, and DayName and
			// ClassName start as the text 'Select' in every row.
			OleDbDataAdapter da = new OleDbDataAdapter("Select id, cDay, cls_id, Period, Subject, Tutor, 'Select' as DayName, 'Select' as ClassName from ConstraintsTable", ConnectionClass.GetConnection());
			da.Fill(ds, "ConstraintsTable");
			return ds;
		}
		/// <summary>
		/// update constraints
		/// </summary>
		public static int SaveConstraints(DataSet Constraints)
		{
			OleDbDataAdapter Adapter = new OleDbDataAdapter("Select * from ConstraintsTable", ConnectionClass.GetConnection());
			// Creating the builder attaches it to the adapter, which is how Update gets its
			// insert, update and delete commands even though cb is never read. The builder needs a
			// primary key among the selected columns to build update and delete commands.
			OleDbCommandBuilder cb = new OleDbCommandBuilder(Adapter);
			// Returns the number of rows written back; rows unchanged since loading are skipped.
			return Adapter.Update(Constraints.Tables["ConstraintsTable"]);
		}
		/// <summary>
		/// delete a given combined constraints
		/// </summary>
		/// <param name="CombinedId">Combined Constraints Id</param>
		public static int Delete(string CombinedId)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				// Removes every row of one group at once, so the count returned can exceed one;
				// zero means no row had that Combined value.
				OleDbCommand cmd = new OleDbCommand("delete from ConstraintsTable where Combined=@Combined", cn);
				cmd.Parameters.AddWithValue("@Combined", CombinedId);
				return cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// delete a given constraint
		/// </summary>
		/// <param name="Id">CId</param>
		public static int Delete(int Id)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand("delete from ConstraintsTable where id=@id", cn);
				cmd.Parameters.AddWithValue("@id", Id);
				return cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Insert or Modify a constraint
		/// </summary>
		public static int Insert_Modify(ConstraintsClass_Properties InsertRecord)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				// ExecuteScalar returns the first column of the first row, or null when no row has
				// this id, and that result decides between update and insert.
				OleDbCommand cmd = new OleDbCommand("select * from ConstraintsTable where id=@id", cn);
				cmd.Parameters.AddWithValue("@id", InsertRecord.id);
				object retValue = cmd.ExecuteScalar();
				if (!(retValue == null || retValue is DBNull))
				{
					// OleDb binds parameters by position, not name, so values are added in
					// placeholder order, with @id last for the where clause.
					cmd = new OleDbCommand("Update ConstraintsTable set cDay=@cDay, cls_id=@cls_id, Period=@Period, Subject=@Subject, Tutor=@Tutor, Combined=@Combined where id=@id", cn);
					cmd.Parameters.AddWithValue("@cDay", InsertRecord.cDay);
					cmd.Parameters.AddWithValue("@cls_id", InsertRecord.cls_id);
					cmd.Parameters.AddWithValue("@Period", InsertRecord.Period);
					cmd.Parameters.AddWithValue("@Subject", InsertRecord.Subject);
					cmd.Parameters.AddWithValue("@Tutor", InsertRecord.Tutor);
					cmd.Parameters.AddWithValue("@Combined", InsertRecord.Combined);
					cmd.Parameters.AddWithValue("@id", InsertRecord.id);
					return cmd.ExecuteNonQuery();
				}
				else
				{
					// No id is passed, so the table assigns one; a caller id of 0 or any id not
					// yet in the table ends up here.
					cmd = new OleDbCommand("Insert into ConstraintsTable (cDay, cls_id, Period, Subject, Tutor, Combined) values(@cDay, @cls_id, @Period, @Subject, @Tutor, @Combined)", cn);
					cmd.Parameters.AddWithValue("@cDay", InsertRecord.cDay);
					cmd.Parameters.AddWithValue("@cls_id", InsertRecord.cls_id);
					cmd.Parameters.AddWithValue("@Period", InsertRecord.Period);
					cmd.Parameters.AddWithValue("@Subject", InsertRecord.Subject);
					cmd.Parameters.AddWithValue("@Tutor", InsertRecord.Tutor);
					cmd.Parameters.AddWithValue("@Combined", InsertRecord.Combined);
					return cmd.ExecuteNonQuery();
				}
			}
		}
		/// <summary>
		/// check for existing data
		/// </summary>
		public static bool DataExists(string Day, string ClassId, int Period)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				// The % on both sides makes the day a substring match: Day "Mon" matches any cDay
				// containing "Mon". cls_id holds comma-separated class ids, so ClassId must be the
				// whole list or its first, a middle or its last item; "7-A" does not match "17-A".
				OleDbCommand cmd = new OleDbCommand("Select id from ConstraintsTable Where cDay like @cDay and (cls_id=@cls_id or cls_id like @ClsFirst or cls_id like @ClsIn or cls_id like @ClsLast) and Period=@Period", cn);
				cmd.Parameters.AddWithValue("@cDay", "%" + Day + "%");
				cmd.Parameters.AddWithValue("@cls_id", ClassId);
				cmd.Parameters.AddWithValue("@ClsFirst", ClassId + ",%");
				cmd.Parameters.AddWithValue("@ClsIn", "%," + ClassId + ",%");
				cmd.Parameters.AddWithValue("@ClsLast", "%," + ClassId);
				cmd.Parameters.AddWithValue("@Period", Period);
				// A match returns the first row's id, so a single conflict for this day, class and
				// period is enough to give true.
				object retValue = cmd.ExecuteScalar();
				if (retValue == null)
					return false;
				else
					return true;
			}
		}
		/// <summary>
		/// check for existing data for this tutor
		/// </summary>
		public static bool DataExists_Tutor(string Day, string Tutors, int Period)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				// Tutor holds comma-separated tutor ids, so three forms are tried in turn, each
				// matching whole ids only. For Tutors "3", this one matches "3,7" but not "13,7".
				OleDbCommand cmd = new OleDbCommand("Select id from ConstraintsTable Where cDay like @cDay and Tutor like @Tutor and Period=@Period", cn);
				cmd.Parameters.AddWithValue("@cDay", "%" + Day + "%");
				cmd.Parameters.AddWithValue("@Tutor", Tutors + ",%");
				cmd.Parameters.AddWithValue("@Period", Period);
				object retValue = cmd.ExecuteScalar();
				// Each later query runs only when the one before found nothing, so the first hit
				// returns true.
				if (retValue == null)
				{
					cmd = new OleDbCommand("Select id from ConstraintsTable Where cDay like @cDay and (Tutor like @Tutor or Tutor like @TutorIn) and Period=@Period", cn);
					cmd.Parameters.AddWithValue("@cDay", "%" + Day + "%");
					// A leading comma covers an id at the end of a list, e.g. "7,3", and commas on
					// both sides one inside it, e.g. "7,3,9".
					cmd.Parameters.AddWithValue("@Tutor", "%," + Tutors);
					cmd.Parameters.AddWithValue("@TutorIn", "%," + Tutors + ",%");
					cmd.Parameters.AddWithValue("@Period", Period);
					object retValue1 = cmd.ExecuteScalar();
					if (retValue1 == null)
					{
						// Last, an exact match covers a Tutor column holding only this one id. For
						// Tutors "3" against Tutor "3", the patterns "3,%", "%,3" and "%,3,%" all
						// miss, this query finds the row and the method returns true.
						cmd = new OleDbCommand("Select id from ConstraintsTable Where cDay like @cDay and Tutor=@Tutor and Period=@Period", cn);
						cmd.Parameters.AddWithValue("@cDay", "%" + Day + "%");
						cmd.Parameters.AddWithValue("@Tutor", Tutors);
						cmd.Parameters.AddWithValue("@Period", Period);
						object retValue2 = cmd.ExecuteScalar();
						if (retValue2 == null)
							return false;
						else
							return true;
					}
					else
						return true;
				}
				else
					return true;
			}
		}
		/// <summary>
		/// get combined classes data
		/// </summary>
		public static DataTable CombinedClassData()
		{
			DataTable dt = new DataTable();
			// The inner joins drop constraints whose period or subject id has no row in periods or
			// Subject, so such constraints never appear here.
			OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cDay, c.cls_id, p.period, s.subject, c.Tutor from ((ConstraintsTable c INNER JOIN periods p ON c.Period=p.id) INNER JOIN Subject s ON c.Subject=s.id) Where Combined='0'", ConnectionClass.GetConnection());
			da.Fill(dt);
			dt.Columns.Add("TutorName", typeof(System.String));
			DataTable Tutors = TutorClass.GetTutors();
			foreach (DataRow dr in dt.Rows)
			{
				string TutorNames = "";
				// Tutor is spliced into a DataTable filter, e.g. "3,7" becomes id in (3,7). The
				// matching names are joined with ", " and the trailing separator is cut off.
				foreach (DataRow tdr in Tutors.Select("id in (" + dr["Tutor"].ToString() + ")"))
				{
					TutorNames = TutorNames + tdr["tutor_name"].ToString() + ", ";
				}
				if (TutorNames.Length > 0)
					TutorNames = TutorNames.Substring(0, TutorNames.Length - 2);
				dr["TutorName"] = TutorNames;
			}
			return dt;
		}
		/// <summary>
		/// get combined constraints in format
		/// </summary>
		public static DataTable CombinedSubjectData()
		{
			// SortedList keeps one entry per Combined value, ordered as strings, so groups come
			// out as "1", "10", "2"; each group becomes one output row.
			SortedList sl = new SortedList();
			DataTable dt = new DataTable();
			DataTable dtCombined = new DataTable();
			OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cDay, c.cls_id, p.period, s.subject, c.Tutor, c.Combined from ((ConstraintsTable c INNER JOIN periods p ON c.Period=p.id) INNER JOIN Subject s ON c.Subject=s.id) Where Combined<>'0'", ConnectionClass.GetConnection());
			da.Fill(dt);
			DataRow myDataRow;
			DataTable Tutors = TutorClass.GetTutors();
			foreach (DataRow dr in dt.Rows)
			{
				if (!sl.ContainsKey(dr["Combined"].ToString()))
					sl.Add(dr["Combined"].ToString(), dr["Combined"].ToString());
			}
			dtCombined.Columns.Add("id", typeof(System.Int32));
			dtCombined.Columns.Add("cDay", typeof(System.String));
			dtCombined.Columns.Add("cls_id", typeof(System.String));
			dtCombined.Columns.Add("period", typeof(System.String));
			dtCombined.Columns.Add("subject", typeof(System.String));
			dtCombined.Columns.Add("TutorName", typeof(System.String));
			dtCombined.Columns.Add("Combined", typeof(System.String));
			foreach (DictionaryEntry de in sl)
			{
				//create virtual row
				string strClsId = "";
				string strSubject = "";
				string strTutor = "";
				string strcDay = "";
				string strPeriod = "";
				string strCombined = "";
				foreach (DataRow dr in dt.Select("Combined='" + de.Key + "'"))
				{
					// A value already present as a whole item of the list is skipped, so repeated
					// classes, subjects or tutors appear once; "7-A" is not skipped after "17-A".
					if (!("," + strClsId).Contains("," + dr["cls_id"].ToString() + ","))
						strClsId = strClsId + dr["cls_id"].ToString() + ",";
					if (!("," + strSubject).Contains("," + dr["subject"].ToString() + ","))
						strSubject = strSubject + dr["subject"].ToString() + ",";
					// Tutor values are whole lists, so lists are compared. With "3,7" held, "7" is
					// skipped because ",3,7," contains ",7,", but "7,9" is appended, giving
					// "3,7,7,9". The Select below still yields each tutor row only once.
					if (!("," + strTutor).Contains("," + dr["Tutor"].ToString() + ","))
						strTutor = strTutor + dr["Tutor"].ToString() + ",";
					// Day, period and Combined are overwritten on each row, so the output keeps
					// the values of the group's last row.
					strcDay = dr["cDay"].ToString();
					strPeriod = dr["period"].ToString();
					strCombined = dr["Combined"].ToString();
				}
				//remove last char ','
				if (strClsId.Length > 0)
					strClsId = strClsId.Substring(0, strClsId.Length - 1);
				if (strSubject.Length > 0)
					strSubject = strSubject.Substring(0, strSubject.Length - 1);
				if (strTutor.Length > 0)
					strTutor = strTutor.Substring(0, strTutor.Length - 1);
				string TutorNames = "";
				foreach (DataRow tdr in Tutors.Select("id in (" + strTutor + ")"))
				{
					TutorNames = TutorNames + tdr["tutor_name"].ToString() + ", ";
				}
				if (TutorNames.Length > 0)
					TutorNames = TutorNames.Substring(0, TutorNames.Length - 2);
				// The id column is never filled and stays DBNull, since one output row stands for
				// several table rows.
				myDataRow = dtCombined.NewRow();
				myDataRow["cDay"] = strcDay;
				myDataRow["cls_id"] = strClsId;
				myDataRow["period"] = strPeriod;
				myDataRow["subject"] = strSubject;
				myDataRow["TutorName"] = TutorNames;
				myDataRow["Combined"] = strCombined;
				dtCombined.Rows.Add(myDataRow);
			}
			return dtCombined;
		}
		/// <summary>
		/// Get constraint to edit
		/// </summary>
		public static DataTable GetConstraintById(string Id)
		{
			DataTable dt = new DataTable();
			// Id is compared with Combined, not with id, so every row of that group is returned,
			// each with its raw period and subject ids beside their names.
			OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cDay, c.cls_id, c.Period as PeriodId, p.period, s.subject, c.Tutor, c.Subject as SubjectId from ((ConstraintsTable c INNER JOIN periods p ON c.Period=p.id) INNER JOIN Subject s ON c.Subject=s.id) Where c.Combined=@Combined", ConnectionClass.GetConnection());
			da.SelectCommand.Parameters.AddWithValue("@Combined", Id);
			da.Fill(dt);
			dt.Columns.Add("TutorName", typeof(System.String));
			DataTable Tutors = TutorClass.GetTutors();
			foreach (DataRow dr in dt.Rows)
			{
				string TutorNames = "";
				foreach (DataRow tdr in Tutors.Select("id in (" + dr["Tutor"].ToString() + ")"))
				{
					TutorNames = TutorNames + tdr["tutor_name"].ToString() + ", ";
				}
				if (TutorNames.Length > 0)
					TutorNames = TutorNames.Substring(0, TutorNames.Length - 2);
				dr["TutorName"] = TutorNames;
			}
			return dt;
		}
	}
}
