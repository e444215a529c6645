using System;
using System.Data;
using System.Data.OleDb;

namespace TimeTable.Database
{
	class Class_PeriodsClass
	{
		/// <summary>
		/// insert or modify records in class periods
		/// </summary>
		public static int Insert(Class_PeriodsClass_Properties InsertRecord)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				OleDbCommand cmd;
				// The delete and all inserts share one transaction, so nothing is committed unless
				// every insert succeeds.
				OleDbTransaction myTrans = cn.BeginTransaction();
				cmd = new OleDbCommand("Delete from class_periods Where cls_id=@cls_id", cn, myTrans);
				cmd.Parameters.AddWithValue("@cls_id", InsertRecord.cls_id);
				cmd.ExecuteNonQuery();
				// An empty array leaves the class with no periods. A null array throws before the
				// commit.
				for (int i = 0; i < InsertRecord.period.Length; i++)
				{
					cmd = new OleDbCommand("Insert into class_periods(cls_id, period) values(@cls_id, @period)", cn, myTrans);
					cmd.Parameters.AddWithValue("@cls_id", InsertRecord.cls_id);
					cmd.Parameters.AddWithValue("@period", InsertRecord.period[i]);
					cmd.ExecuteNonQuery();
				}
				myTrans.Commit();
				// Always 1 after a commit, whatever the number of rows written.
				return 1;
			}
		}
		/// <summary>
		/// delete record in class periods
		/// </summary>
		public static int Delete(string ClsId)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				OleDbCommand cmd;
				// Deletion is refused when a constraint for this class uses one of its periods.
				// The -1 result means nothing was deleted. A constraint's cls_id is a
				// comma-separated list, so ClsId must be the whole list or one of its items.
				cmd = new OleDbCommand("select id from ConstraintsTable where (cls_id=@ClsId or cls_id like @ClsFirst or cls_id like @ClsIn or cls_id like @ClsLast) and Period in (Select period from class_periods Where cls_id=@cls_id)", cn);
				cmd.Parameters.AddWithValue("@ClsId", ClsId);
				cmd.Parameters.AddWithValue("@ClsFirst", ClsId + ",%");
				cmd.Parameters.AddWithValue("@ClsIn", "%," + ClsId + ",%");
				cmd.Parameters.AddWithValue("@ClsLast", "%," + ClsId);
				cmd.Parameters.AddWithValue("@cls_id", ClsId);
				object retValue = cmd.ExecuteScalar();
				if (!(retValue == null || retValue is DBNull))
				{
					return -1;
				}
				cmd = new OleDbCommand("Delete from class_periods Where cls_id=@cls_id", cn);
				cmd.Parameters.AddWithValue("@cls_id", ClsId);
				return cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Only get Class ID's from class_periods
		/// </summary>
		public static DataTable GetClassPeriodsOnly()
		{
			DataTable dt = new DataTable();
			// Groups by the text before the first '-', so "7-A" and "7-B" give one row "7".
			// periodName is always 'Show'.
			OleDbDataAdapter da = new OleDbDataAdapter("SELECT mid(cls_id,1,instr(cls_id,'-')-1) as Cls_Id, 'Show' as periodName from class_periods group by mid(cls_id,1,instr(cls_id,'-')-1)", ConnectionClass.GetConnection());
			da.Fill(dt);
			return dt;
		}
		/// <summary>
		/// get all period periods
		/// </summary>
		public static DataTable GetClassPeriods()
		{
			DataTable dt = new DataTable();
			// The inner join drops class_periods rows whose period has no match in periods.
			OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cls_id, c.period, p.period as periodName from class_periods c INNER JOIN periods p ON c.period=p.id", ConnectionClass.GetConnection());
			da.Fill(dt);
			return dt;
		}
		/// <summary>
		/// Get class periods for a specific class
		/// </summary>
		public static DataTable GetClassPeriodsByClass(string ClassId)
		{
			DataTable dt = new DataTable();
			// An exact cls_id match, unlike the LIKE used in Delete.
			OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cls_id, c.period as pid, p.period from class_periods c INNER JOIN periods p ON c.period=p.id where c.cls_id=@cls_id", ConnectionClass.GetConnection());
			da.SelectCommand.Parameters.AddWithValue("@cls_id", ClassId);
			da.Fill(dt);
			return dt;
		}
	}
}
