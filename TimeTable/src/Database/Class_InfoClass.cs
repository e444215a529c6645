/*
 * Stores and reads school classes in the class_info table and their per-section ids in the
 * classids table, over OleDb connections from ConnectionClass. Insert and Delete each run their
 * checks first, then write class_info and classids together in one transaction, returning -1 when
 * a check blocks the change and 1 on success. Section ids are the class name, a dash and a letter,
 * and lookups and deletes match ids by that name-plus-dash prefix. The remaining methods fill
 * DataTables, some filtering classids through tutor_class or Time_Table.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace TimeTable.Database
{
    class Class_InfoClass
    {
        public static int Insert(Class_InfoClass_Properties InsertRecord)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                // A non-empty result means the class name already exists, so nothing is written
                // and -1 is returned.
                OleDbCommand cm = new OleDbCommand("select * from class_info where Class=@Class", cn);
                cm.Parameters.AddWithValue("@Class", InsertRecord.Class);
                object obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;

                OleDbTransaction tr = cn.BeginTransaction();
                // OleDb binds parameters by position, not by name, so the AddWithValue calls must
                // follow the order of the placeholders in the query text.
                cm = new OleDbCommand("Insert into class_info(Class, sec) values(@Class, @sec)", cn, tr);
                cm.Parameters.AddWithValue("@Class", InsertRecord.Class);
                cm.Parameters.AddWithValue("@sec", InsertRecord.sec);
                cm.ExecuteNonQuery();
                // Adds one classids row per section, lettered from A. For Class "10" and sec 3, i
                // runs from 1 to 3 and (char)(i + 64) gives "10-A", "10-B" and "10-C". A sec of
                // zero or less adds no rows.
                for (int i = 1; i <= InsertRecord.sec; i++)
                {
                    cm = new OleDbCommand("Insert into classids(cls_id, locked) values(@cls_id, @locked)", cn, tr);
                    cm.Parameters.AddWithValue("@cls_id", InsertRecord.Class + "-" + (char)(i + 64));
                    // New section ids start unlocked.
                    cm.Parameters.AddWithValue("@locked","N");
                    cm.ExecuteNonQuery();
                }
                tr.Commit();
                return 1;
            }
        }

        public static int Delete(string ClassName)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                // The trailing dash keeps prefix matches to this class only: deleting "1" matches
                // "1-A" but not "10-A".
                string cname = ClassName + "-";
                // The class cannot be deleted while any of its section ids is used in
                // class_periods, class_subject or tutor_class, or as a tutor's classteacher_for;
                // each check returns -1 at the first hit.
                OleDbCommand cm = new OleDbCommand("select cls_id from class_periods where cls_id like @cname", cn);
                cm.Parameters.AddWithValue("@cname", cname + "%");
                object obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;

                cm = new OleDbCommand("select cls_id from class_subject where cls_id like @cname", cn);
                cm.Parameters.AddWithValue("@cname", cname + "%");
                obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;

                cm = new OleDbCommand("select cls_id from tutor_class where cls_id like @cname", cn);
                cm.Parameters.AddWithValue("@cname", cname + "%");
                obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;

                cm = new OleDbCommand("select classteacher_for from Tutor where classteacher_for like @cname", cn);
                cm.Parameters.AddWithValue("@cname", cname + "%");
                obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;

                // Both deletes share one transaction, so the class row and its section ids are
                // removed together.
                OleDbTransaction tr = cn.BeginTransaction();
                cm = new OleDbCommand("delete from class_info where Class=@Class", cn, tr);
                cm.Parameters.AddWithValue("@Class", ClassName);
                cm.ExecuteNonQuery();

                cm = new OleDbCommand("delete from classids where cls_id like @cname", cn, tr);
                cm.Parameters.AddWithValue("@cname", ClassName + "-%");
                cm.ExecuteNonQuery();
                tr.Commit();
                return 1;
            }
        }

        public static Class_InfoClass_Properties GetClassByName(string ClassName, out DataTable ClassIds)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                OleDbCommand cm = new OleDbCommand("select * from class_info where Class=@Class", cn);
                cm.Parameters.AddWithValue("@Class", ClassName);
                cn.Open();
                using (OleDbDataReader dr = cm.ExecuteReader())
                {
                    if (dr.HasRows)
                    {
                        Class_InfoClass_Properties classInfo = new Class_InfoClass_Properties();
                        dr.Read();
                        classInfo.Class = dr["Class"].ToString();
                        classInfo.sec = Convert.ToInt32(dr["sec"]);
                        classInfo.id = Convert.ToInt32(dr["id"]);
                        // The reader must be closed before the adapter below runs another command
                        // on the same open connection.
                        dr.Close();
                        OleDbDataAdapter adap = new OleDbDataAdapter("Select * from classids where cls_id like @cls_id", cn);
                        adap.SelectCommand.Parameters.AddWithValue("@cls_id", classInfo.Class + "-%");
                        DataTable dt = new DataTable();
                        adap.Fill(dt);
                        ClassIds = dt;
                        return classInfo;
                    }
                    else
                    {
                        // An unknown class name returns null for both the result and the out
                        // table.
                        ClassIds = null;
                        return null;
                    }
                }
            }
        }

        public static DataTable GetClasses()
        {
            DataTable dt = new DataTable();
            // Fill opens the connection itself when it is closed and closes it again afterwards,
            // which is why these methods never call Open.
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from class_info", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }

        public static DataTable GetClassIds()
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from classids order by id", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }

        public static DataTable GetClassIdsBySubjectTutor(int Subject, int Tutor)
        {
            DataTable dt = new DataTable();
            // Subject and Tutor are integers written straight into the query text, and only ids
            // that tutor_class links to both are returned.
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from classids where cls_id in (select cls_id from tutor_class where subject="+ Subject +" and tutor="+ Tutor +")" , ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }

        public static DataTable GetClassIdsBySubject(int Subject)
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from classids where cls_id in (select cls_id from tutor_class where subject=" + Subject + ")", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }

        public static DataTable GetAvailableClassIds()
        {
            DataTable dt = new DataTable();
            // Returns only section ids that already appear in Time_Table, in id order.
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from classids where cls_id in (select distinct cls_id from Time_Table) order by id", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }
    }
}
