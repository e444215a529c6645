/*
 * Sets locked on each classids row matching the record's cls_id and returns how many rows changed;
 * 0 means none matched.
 */
using System.Data.OleDb;

namespace TimeTable.Database
{
	class ClassIdsClass
	{
		/// <summary>
		/// Modify a given classId
		/// </summary>
		public static int Modify(ClassIdsClass_Properties ModifyRecord)
		{
			using (OleDbConnection cn = ConnectionClass.GetConnection())
			{
				cn.Open();
				OleDbCommand cmd = new OleDbCommand("Update classids set locked=@locked where cls_id=@cls_id", cn);
				// Added in placeholder order, because OleDb binds parameters by position.
				cmd.Parameters.AddWithValue("@locked", ModifyRecord.locked);
				cmd.Parameters.AddWithValue("@cls_id", ModifyRecord.cls_id);
				return cmd.ExecuteNonQuery();
			}
		}
	}
}
