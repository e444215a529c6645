/*
 * Stores and reads rows of the Subject table through OleDb, and each method gets its own
 * connection from ConnectionClass. Insert refuses a subject name that already exists, and Delete
 * refuses an id that class_subject or tutor_class still references. Both report a refusal as -1.
 * SubjectClass_Properties carries the values that Insert and Modify write.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace TimeTable.Database
{
    class SubjectClass
    {
        public static int Insert(SubjectClass_Properties InsertRecord)
        {
            using (OleDbConnection conn = ConnectionClass.GetConnection())
            {
                conn.Open();
                // ExecuteScalar returns the first column of the first matching row, so any row
                // with this name counts as a duplicate unless that column is null.
                OleDbCommand cmd = new OleDbCommand("select * from Subject where subject=@subject", conn);
                cmd.Parameters.AddWithValue("@subject", InsertRecord.subject);
                object isexist = cmd.ExecuteScalar();
                if ((isexist != null) && !(isexist is DBNull))
                {
                    return -1;
                }
                // No id is supplied, so the table must assign it. OleDb binds parameters by
                // position, so the order of the AddWithValue calls must follow the placeholders.
                cmd = new OleDbCommand("Insert into Subject(subject, shortname) values(@subject, @shortname)", conn);
                cmd.Parameters.AddWithValue("@subject", InsertRecord.subject);
                cmd.Parameters.AddWithValue("@shortname", InsertRecord.shortname);
                cmd.ExecuteNonQuery();
                // Returns 1 without looking at the count from ExecuteNonQuery.
                return 1;
            }
        }

        public static int Modify(SubjectClass_Properties ModifyRecord)
        {
            using (OleDbConnection conn = ConnectionClass.GetConnection())
            {
                conn.Open();
                // The parameters are added as subject, shortname, id to match the placeholder
                // order, because OleDb ignores the names. Returns 0 when no row has the id.
                OleDbCommand cmd = new OleDbCommand("Update Subject set subject=@subject, shortname=@shortname where id=@id", conn);
                cmd.Parameters.AddWithValue("@subject", ModifyRecord.subject);
                cmd.Parameters.AddWithValue("@shortname", ModifyRecord.shortname);
                cmd.Parameters.AddWithValue("@id", ModifyRecord.id);
                return cmd.ExecuteNonQuery();
            }
        }

        public static int Delete(int Id)
        {
            using (OleDbConnection conn = ConnectionClass.GetConnection())
            {
                conn.Open();
                // If subject 5 still appears in class_subject or tutor_class, the call returns -1
                // and nothing is deleted.
                OleDbCommand cmd = new OleDbCommand("select subject from class_subject where subject=@subject", conn);
                cmd.Parameters.AddWithValue("@subject", Id);
                object isexist = cmd.ExecuteScalar();
                if ((isexist != null) && !(isexist is DBNull))
                {
                    return -1;
                }
                cmd = new OleDbCommand("select subject from tutor_class where subject=@subject", conn);
                cmd.Parameters.AddWithValue("@subject", Id);
                isexist = cmd.ExecuteScalar();
                if ((isexist != null) && !(isexist is DBNull))
                {
                    return -1;
                }

                cmd = new OleDbCommand("delete from Subject where id=@id", conn);
                cmd.Parameters.AddWithValue("@id", Id);
                return cmd.ExecuteNonQuery();
            }
        }

        public static DataTable GetSubjects()
        {
            DataTable dt = new DataTable();
            // Fill opens the closed connection and closes it again.
            OleDbDataAdapter da = new OleDbDataAdapter("Select * from Subject", ConnectionClass.GetConnection());
            da.Fill(dt);
            return dt;
        }

        public static DataTable GetSubjects(int TutorId,string ClassId)
        {
            DataTable dt = new DataTable();
            // Lists the subjects the tutor does not yet have in this class. A null ClassId is sent
            // as an empty string.
            OleDbDataAdapter da = new OleDbDataAdapter("Select * from Subject Where id not in (select subject from tutor_class Where cls_id=@cls_id and tutor=@tutor)", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", ClassId ?? string.Empty);
            da.SelectCommand.Parameters.AddWithValue("@tutor", TutorId);
            da.Fill(dt);
            return dt;
        }
    }

    /// <summary>
    /// Insert reads only subject and shortname. Modify also uses id to pick the row.
    /// </summary>
    class SubjectClass_Properties
    {
        int _id;
        string _subject;
        string _shortname;

        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
        public string shortname
        {
            get { return _shortname; }
            set { _shortname = value; }
        }
    }
}
