using System.Data;
using System.Data.OleDb;

namespace TimeTable.Database
{
    /// <summary>
    /// Data access for class_subject rows, each giving the periods per week of one subject in one
    /// class.
    /// </summary>
    class Class_SubjectClass
    {
        /// <summary>
        /// Every class_subject row: cls_id, subject (the subject id) and nopweek.
        /// </summary>
        public static DataTable GetClassSubjectsList()
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter da = new OleDbDataAdapter("Select cls_id, subject, nopweek from class_subject", ConnectionClass.GetConnection());
            da.Fill(dt);
            return dt;
        }
    }
}
