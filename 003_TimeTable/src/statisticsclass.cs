#region Using Directives

using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
#endregion

namespace TimeTable
    {
    internal class statisticsclass
        {
        /// <summary>
        /// Returns one row per subject linked to the class. Alloted is class_subject.nopweek and
        /// Assigned is the count of matching time_table rows.
        /// </summary>
        public static DataTable Getresult(string clsid) 
        {
            DataTable dtsubject = new DataTable();
            DataTable dt = new DataTable();

                dt.Columns.Add("Subject", typeof(string));
                dt.Columns.Add("Alloted", typeof(int));
                dt.Columns.Add("Assigned", typeof(int));
                dt.Columns.Add("SubjectId", typeof(int));
                dt.Columns.Add("SubjectShortName", typeof(string));

                DataRow dr;
            OleDbDataAdapter da;
             using (OleDbConnection theCon = Database.ConnectionClass.GetConnection())
                {
                theCon.Open();
                
            da = new OleDbDataAdapter("Select subject.id,subject.subject,class_subject.nopweek,subject.shortname as subShortName" +
                    " from subject inner join class_subject on subject.id=class_subject.subject" +
                " where class_subject.cls_id=@cls_id"
                , Database.ConnectionClass.GetConnection());
            da.SelectCommand.Parameters.AddWithValue("@cls_id", clsid ?? string.Empty);

            da.Fill(dtsubject);
            foreach (DataRow item in dtsubject.Rows)
            {

                OleDbCommand cmdObj = new OleDbCommand("select count(*) from time_table Where subjectid=@subjectid and cls_id=@cls_id group by tutorid", theCon);
                // OleDb binds parameters by position, not by name, so keep them in the same order
                // as their placeholders in the SQL.
                cmdObj.Parameters.AddWithValue("@subjectid", item[0]);
                cmdObj.Parameters.AddWithValue("@cls_id", clsid);
 
                object msg;
                msg = cmdObj.ExecuteScalar();
                // When nothing is placed, the query returns no row and ExecuteScalar gives null,
                // which leaves the count at 0.
                int assignedCount = 0;
                if (msg != null)
                   assignedCount = Convert.ToInt32(msg);
               
                dr = dt.NewRow();
                // Indexes follow the select list: 0 id, 1 subject, 2 nopweek, 3 shortname.
                dr["Subject"] = item[1];
                dr["Alloted"] = item[2];
                dr["Assigned"] = assignedCount;
                dr["SubjectId"] = item[0];
                dr["SubjectShortName"] = item[3];
               
                dt.Rows.Add(dr);

            }
           return dt;
        }
       }

        

      
    }
       
   }
