/*
 * Reads and writes rows of the Tutor table through OLE DB, and each method gets its own connection
 * from ConnectionClass.GetConnection. Insert refuses a tutor whose name and short-name pair
 * already exists, and Delete refuses a tutor still referenced by a tutor_class row; both return -1
 * in that case. Modify, ModifyWorkLoad and a permitted Delete return the affected row count. The
 * read methods return filled DataTables, and two of them keep only tutors linked to a subject
 * through tutor_class.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace TimeTable.Database
{
    class TutorClass
    {
        public static int Insert (TutorClass_Properties InsertRecord)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                // ExecuteScalar yields the first column of the first matching row, or null when no
                // row matches, so any non-null, non-DBNull result means this name and short-name
                // pair is taken.
                OleDbCommand cm = new OleDbCommand("select * from Tutor where tutor_name=@tutor_name and sht_name=@sht_name", cn);
                cm.Parameters.AddWithValue("@tutor_name",InsertRecord.tutor_name);
                cm.Parameters.AddWithValue("@sht_name", InsertRecord.sht_name);
                object obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;
                // OLE DB binds these parameters by position, not by name, so the AddWithValue
                // calls must stay in the same order as the placeholders in the statement.
                cm = new OleDbCommand("Insert into Tutor(tutor_name, sht_name, periodsperweek, classteacher_for, continuesperiodsday) values(@tutor_name, @sht_name, @periodsperweek, @classteacher_for, @continuesperiodsday)", cn);
                cm.Parameters.AddWithValue("@tutor_name",InsertRecord.tutor_name);
                cm.Parameters.AddWithValue("@sht_name",InsertRecord.sht_name);
                cm.Parameters.AddWithValue("@periodsperweek",InsertRecord.periodsperweek);
                cm.Parameters.AddWithValue("@classteacher_for",InsertRecord.classteacher_for);
                cm.Parameters.AddWithValue("@continuesperiodsday", InsertRecord.continuesperiodsday);
                cm.ExecuteNonQuery();
                // A successful insert returns 1, not the value from ExecuteNonQuery, so callers
                // can tell it apart from the -1 duplicate result.
                return 1;
            }
        }

        public static int Modify(TutorClass_Properties ModifyRecord)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                // Unlike Insert, no duplicate check runs here. @id is added last because it is the
                // last placeholder, and the result is 0 when no row has that id.
                OleDbCommand cm = new OleDbCommand("Update Tutor set tutor_name=@tutor_name, sht_name=@sht_name, periodsperweek=@periodsperweek, classteacher_for=@classteacher_for, continuesperiodsday=@continuesperiodsday where id=@id", cn);
                cm.Parameters.AddWithValue("@tutor_name", ModifyRecord.tutor_name);
                cm.Parameters.AddWithValue("@sht_name", ModifyRecord.sht_name);
                cm.Parameters.AddWithValue("@periodsperweek", ModifyRecord.periodsperweek);
                cm.Parameters.AddWithValue("@classteacher_for", ModifyRecord.classteacher_for);
                cm.Parameters.AddWithValue("@continuesperiodsday", ModifyRecord.continuesperiodsday);
                cm.Parameters.AddWithValue("@id", ModifyRecord.id);
                return cm.ExecuteNonQuery();
            }
        }

        public static int ModifyWorkLoad(TutorClass_Properties ModifyRecord)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                // Only periodsperweek changes; the other columns keep their stored values.
                OleDbCommand cm = new OleDbCommand("Update Tutor set periodsperweek=@periodsperweek where id=@id", cn);
                cm.Parameters.AddWithValue("@periodsperweek", ModifyRecord.periodsperweek);
                cm.Parameters.AddWithValue("@id", ModifyRecord.id);
                return cm.ExecuteNonQuery();
            }
        }

        public static int Delete(int Id)
        {
            using (OleDbConnection cn = ConnectionClass.GetConnection())
            {
                cn.Open();
                // A tutor still assigned to any class in tutor_class is not deleted and -1 is
                // returned. Those assignments must be removed first, e.g. with Tutor_Class.Delete.
                OleDbCommand cm = new OleDbCommand("select tutor from tutor_class where tutor=" + Id + "", cn);
                object obj = cm.ExecuteScalar();
                if (!(obj == null | obj is DBNull))
                    return -1;
                cm = new OleDbCommand("delete from Tutor where id=@id", cn);
                cm.Parameters.AddWithValue("@id", Id);
                return cm.ExecuteNonQuery();
            }
        }

        public static DataTable GetTutors()
        {
            DataTable dt = new DataTable();
            // The connection is passed in closed, so Fill opens it and closes it again.
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from Tutor", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }

        public static DataTable GetTutorsBySubject(int Subject)
        {
            DataTable dt = new DataTable();
            // The IN subquery keeps tutors teaching this subject in any class, and a tutor with
            // several such classes still appears once.
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from Tutor where Id in (Select tutor from tutor_class Where subject=" + Subject + ") order by tutor_name", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }

        public static DataTable GetTutorsBySubject(int Subject, string ClassIds)
        {
            DataTable dt = new DataTable();
            // ClassIds is placed verbatim inside in (...), so it must already be a non-empty comma
            // list of cls_id values written as SQL literals.
            OleDbDataAdapter adap = new OleDbDataAdapter("Select * from Tutor where Id in (Select tutor from tutor_class Where subject=" + Subject + " and cls_id in (" + ClassIds + ")) order by tutor_name", ConnectionClass.GetConnection());
            adap.Fill(dt);
            return dt;
        }
    }
}
