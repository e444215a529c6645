/*
 * Keeps the tutor_class table, which links a tutor to a class and a subject, through OLE DB. The
 * DataTable overload of Insert replaces all links of one tutor inside a transaction, while the
 * other Insert and both Delete methods act without one. The two Get methods return joined views
 * with the subject name added, filled by data adapters that open and close the connection
 * themselves.
 */
using System.Data;
using System.Data.OleDb;

namespace TimeTable.Database
{
    class Tutor_Class
    {
        /// <summary>
        /// Replaces a tutor's links: rows for the tutor named in the first row are deleted, then
        /// each row of InsertRecords is inserted. Rows are expected to share that tutor, since
        /// another tutor's old rows are not cleared. Returns 1 on success, not a row count, and 0
        /// for an empty table without opening the connection.
        /// </summary>
        public static int Insert(DataTable InsertRecords)
        {
            using (OleDbConnection con = ConnectionClass.GetConnection())
            {
                if (InsertRecords.Rows.Count > 0)
                {
                    con.Open();

                    // Begin a transaction.
                    OleDbCommand cmd;
                    OleDbTransaction tran = con.BeginTransaction();

                    // Create the command and add the parameter.
                    // You must include the transaction.
                    cmd = new OleDbCommand("Delete from tutor_class Where tutor=@tutor", con, tran);
                    cmd.Parameters.AddWithValue("@tutor", InsertRecords.Rows[0]["tutor"].ToString());
                    cmd.ExecuteNonQuery();

                    // Values are bound as text via ToString; the delete and all the inserts share
                    // one transaction, so none is kept unless Commit is reached.
                    foreach (DataRow row in InsertRecords.Rows)
                    {
                        cmd = new OleDbCommand("Insert into tutor_class(tutor, cls_id, subject) values(@tutor, @cls_id, @subject)", con, tran);
                        cmd.Parameters.AddWithValue("@tutor", row["tutor"].ToString());
                        cmd.Parameters.AddWithValue("@cls_id", row["cls_id"].ToString());
                        cmd.Parameters.AddWithValue("@subject", row["subject"].ToString());

                        cmd.ExecuteNonQuery();
                    }
                    // Commit the transaction.
                    tran.Commit();

                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Adds one link without clearing existing ones, so two calls with the same values store
        /// two rows; returns the rows inserted.
        /// </summary>
        public static int Insert(int TutorId, string ClassId, int SubjectId)
        {
            using (OleDbConnection con = ConnectionClass.GetConnection())
            {
                con.Open();
                
                OleDbCommand cmd = new OleDbCommand("Insert into tutor_class(tutor, cls_id, subject) values(@tutor, @cls_id, @subject)", con);
                cmd.Parameters.AddWithValue("@tutor", TutorId);
                cmd.Parameters.AddWithValue("@cls_id", ClassId);
                cmd.Parameters.AddWithValue("@subject", SubjectId);

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes every link of the tutor and returns how many rows were removed, which is 0 when
        /// the tutor has none.
        /// </summary>
        public static int Delete(int Tutor)
        {
            using (OleDbConnection con = ConnectionClass.GetConnection())
            {
                con.Open();
                OleDbCommand cmd = new OleDbCommand("Delete from tutor_class Where tutor=@tutor", con);
                cmd.Parameters.AddWithValue("@tutor", Tutor);

                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes a single link by its own row id, which is the id column that the Get methods
        /// return.
        /// </summary>
        public static int Delete_Single(int Id)
        {
            using (OleDbConnection con = ConnectionClass.GetConnection())
            {
                con.Open();
                OleDbCommand cmd = new OleDbCommand("Delete from tutor_class Where id=@id", con);
                cmd.Parameters.AddWithValue("@id", Id);

                return cmd.ExecuteNonQuery();
            }
        }

        public static DataTable GetClassSubjectsByTutor(string TutorId)
        {
            DataTable dt = new DataTable();

            // Access SQL needs the nested parentheses to chain two joins. Joining class_subject on
            // both class and subject keeps only links whose pair exists there and adds its
            // nopweek; the subject id comes back as sid and the name as subject.
            OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cls_id, c.subject as sid, s.subject, cs.nopweek from ((tutor_class c INNER JOIN Subject s ON c.subject=s.id) INNER JOIN class_subject cs ON (cs.cls_id=c.cls_id and cs.subject=c.subject)) where c.tutor=@tutor", ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@tutor", TutorId);
            
            da.Fill(dt);

            return dt;
        }

        public static DataTable GetTutorClassSubjects()
        {
            DataTable dt = new DataTable();

            // Lists the links of every tutor with the subject name; links whose subject id has no
            // Subject row are dropped by the inner join.
            OleDbDataAdapter da = new OleDbDataAdapter("Select c.id, c.cls_id, c.subject as sid, s.subject, tutor from tutor_class c INNER JOIN Subject s ON c.subject=s.id", ConnectionClass.GetConnection());

            da.Fill(dt);

            return dt;
        }
    }

    class Tutor_Class_Properties
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _tutor;
        public int tutor
        {
            get { return _tutor; }
            set { _tutor = value; }
        }

        private string _cls_id;
        public string cls_id
        {
            get { return _cls_id; }
            set { _cls_id = value; }
        }

        private string _subject;
        public string subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
    }
}
