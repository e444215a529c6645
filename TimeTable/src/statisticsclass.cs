#region Using Directives

using System;
using System.Data;
using System.Data.OleDb;
#endregion

namespace TimeTable
    {
    internal class statisticsclass
        {
        /// <summary>
        /// Returns one row per subject linked to the class. Alloted is class_subject.nopweek and
        /// Assigned is the count of day and period slots in matching time_table rows, whichever
        /// tutors teach them (a team lesson's rows, one per tutor, count once).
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
                , theCon);
            da.SelectCommand.Parameters.AddWithValue("@cls_id", clsid ?? string.Empty);

            da.Fill(dtsubject);
            da.Dispose();
            foreach (DataRow item in dtsubject.Rows)
            {

                OleDbCommand cmdObj = new OleDbCommand("select count(*) from (select distinct cday, period from time_table Where subjectid=@subjectid and cls_id=@cls_id)", theCon);
                // OleDb binds parameters by position, not by name, so keep them in the same order
                // as their placeholders in the SQL.
                cmdObj.Parameters.AddWithValue("@subjectid", item[0]);
                cmdObj.Parameters.AddWithValue("@cls_id", clsid);
 
                object result;
                result = cmdObj.ExecuteScalar();
                cmdObj.Dispose();
                // The count comes back as one row, 0 when nothing is placed; a null would also
                // leave the count at 0.
                int assignedCount = 0;
                if (result != null)
                   assignedCount = Convert.ToInt32(result);
               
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
