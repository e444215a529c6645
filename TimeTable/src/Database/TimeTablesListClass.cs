/*
 * Keeps a list of timetables in the TimeTablesList table and creates one Access .mdb file per
 * timetable in the application's startup folder. Each create method copies a source .mdb to a file
 * named from the current time, inserts a list row that links the caller's title to that file name,
 * and then passes the name to ConnectionClass.SetDBTitle. CreateBlank then empties eleven tables,
 * CreateBlankwithMasters empties only Time_Table, and CreateBlankwithExisting empties none. Each
 * create method returns 1 with the new name in DBTitle, or 0 with DBTitle null. Title_Exists and
 * Delete match list rows by title, and GetTimeTables reads the whole list.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;


namespace TimeTable.Database
{
    class TimeTablesListClass
    {
        /// <summary>
        /// Returns every column and row of TimeTablesList. The connection is never opened here,
        /// because Fill opens a closed connection itself and closes it again when it is done.
        /// </summary>
        public static DataTable GetTimeTables()
        {
            DataTable dt = new DataTable();
            OleDbDataAdapter myAdapter = new OleDbDataAdapter("Select * from TimeTablesList", ConnectionClass.GetConnection());
            myAdapter.Fill(dt);

            return dt;
        }

        public static bool Title_Exists(string Title)
        {
            using (OleDbConnection myConnection = ConnectionClass.GetConnection())
            {
                myConnection.Open();
                // OleDb binds parameters by position, not by name, so the order of the
                // AddWithValue calls must match the order of the placeholders in the SQL.
                OleDbCommand myCommand = new OleDbCommand("select id from TimeTablesList where title=@title", myConnection);
                myCommand.Parameters.AddWithValue("@title", Title);
                // ExecuteScalar returns null when no row matches and DBNull when the matching
                // row's id is null, so both cases count as "not found".
                object ID = myCommand.ExecuteScalar();
                // The non-short-circuit | evaluates both tests, which gives the same result here
                // as ||.
                if (!(ID == null | ID is DBNull)) //New Title Exists
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Removes every list row with this title and returns how many were removed, so it returns
        /// 0 for an unknown title. The timetable's .mdb file is left on disk.
        /// </summary>
        public static int Delete(string Title)
        {
            using (OleDbConnection myConnection = ConnectionClass.GetConnection())
            {
                myConnection.Open();
                OleDbCommand myCommand = new OleDbCommand("Delete from TimeTablesList where title=@title", myConnection);
                myCommand.Parameters.AddWithValue("@title", Title);
                return myCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Builds an empty timetable from the TimeTable.mdb template and returns 1 on success, or 0
        /// with DBTitle null. The new name is "TimeTable_" followed by a four-digit year and then
        /// two-digit month, day, 24-hour hour, minute and second.
        /// </summary>
        public static int CreateBlank(string Title, out string DBTitle)
        {

            //Create TimeTable DB

            string cTitle = "TimeTable_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") +
                DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00");


            // The name parts are zero-padded, so 1:11 and 11:01 give different names. Two creations
            // in the same second give the same name, and File.Copy throws an IOException when the
            // target exists. Nothing here catches it.
            File.Copy(Application.StartupPath + "\\" + "TimeTable.mdb", Application.StartupPath + "\\" + cTitle + ".mdb");

            // File.Copy throws rather than returning on failure, so this test only guards the path
            // that reaches the insert.
            if (File.Exists(Application.StartupPath + "\\" + cTitle + ".mdb") == true)
            {
                //Create Title in TimeTables Database
                int Inserted = 0;
                using (OleDbConnection myConnection = ConnectionClass.GetConnection())
                {
                    myConnection.Open();
                    // The row stores the caller's title together with the generated file name, and
                    // tDate holds today's date with the time of day cut off.
                    OleDbCommand myCommand = new OleDbCommand("Insert into TimeTablesList(title, dbName, tDate) values(@title, @dbName, @tDate)", myConnection);
                    myCommand.Parameters.AddWithValue("@title", Title);
                    myCommand.Parameters.AddWithValue("@dbName", cTitle);
                    myCommand.Parameters.AddWithValue("@tDate", DateTime.Now.Date);
                    Inserted = myCommand.ExecuteNonQuery();
                }
                // When no row was inserted, the copy is deleted below, so no unlisted file is left
                // behind.
                if (Inserted > 0)
                {
                    // SetDBTitle runs before the clearing connection is obtained, so that
                    // connection comes from GetConnection after the new name has been set.
                    ConnectionClass.SetDBTitle(cTitle);
                    //Clear copied data
                    using (OleDbConnection myConnection = ConnectionClass.GetConnection())
                    {
                        myConnection.Open();
                        // All eleven deletes share one transaction. If any delete throws, the
                        // exception leaves the method before Commit, so none of the deletes are
                        // committed. The copied file and the list row stay, and SetDBTitle has
                        // already been called.
                        OleDbTransaction myTransaction = myConnection.BeginTransaction();

                        OleDbCommand myCommand = new OleDbCommand("Delete from Time_Table", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from ConstraintsTable", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from tutor_class", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from class_subject", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from class_periods", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from Tutor", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from Subject", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from classids", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from class_info", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from periods", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myCommand = new OleDbCommand("Delete from School_Info", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myTransaction.Commit();
                        DBTitle = cTitle;
                        return 1;
                    }

                }//else
                // This point is reached only when the insert affected no rows.
                File.Delete(Application.StartupPath + "\\" + cTitle + ".mdb");
                DBTitle = null;
                return 0;
            }
            // This point is reached only if the copied file is not found after File.Copy returns.
            DBTitle = null;
            return 0;
        }

        /// <summary>
        /// Works the same way as CreateBlank, but it clears only Time_Table, so every other table
        /// copied from the template keeps its rows. It has no try/catch, so a name that already
        /// exists or a database error reaches the caller as an exception.
        /// </summary>
        public static int CreateBlankwithMasters(string Title, out string DBTitle)
        {

            //Create TimeTable DB
            string cTitle = "TimeTable_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") +
               DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00");

            // A second call within the same second produces the same target name, and File.Copy
            // throws.
            File.Copy(Application.StartupPath + "\\" + "TimeTable.mdb", Application.StartupPath + "\\" + cTitle + ".mdb");

            if (File.Exists(Application.StartupPath + "\\" + cTitle + ".mdb") == true)
            {
                //Create Title in TimeTables Database
                int Inserted = 0;
                using (OleDbConnection myConnection = ConnectionClass.GetConnection())
                {
                    myConnection.Open();
                    OleDbCommand myCommand = new OleDbCommand("Insert into TimeTablesList(title, dbName, tDate) values(@title, @dbName, @tDate)", myConnection);
                    myCommand.Parameters.AddWithValue("@title", Title);
                    myCommand.Parameters.AddWithValue("@dbName", cTitle);
                    myCommand.Parameters.AddWithValue("@tDate", DateTime.Now.Date);
                    Inserted = myCommand.ExecuteNonQuery();
                }
                if (Inserted > 0)
                {
                    ConnectionClass.SetDBTitle(cTitle);
                    //Clear copied time table
                    using (OleDbConnection myConnection = ConnectionClass.GetConnection())
                    {
                        myConnection.Open();
                        OleDbTransaction myTransaction = myConnection.BeginTransaction();

                        OleDbCommand myCommand = new OleDbCommand("Delete from Time_Table", myConnection, myTransaction);
                        myCommand.ExecuteNonQuery();

                        myTransaction.Commit();
                        DBTitle = cTitle;
                        return 1;
                    }

                }//else
                File.Delete(Application.StartupPath + "\\" + cTitle + ".mdb");
                DBTitle = null;
                return 0;
            }

            DBTitle = null;
            return 0;
        }

        /// <summary>
        /// Copies an existing timetable file, named without its .mdb extension, and clears nothing,
        /// so every table, Time_Table included, comes over unchanged.
        /// </summary>
        public static int CreateBlankwithExisting(string Title,string ExistingDBName, out string DBTitle)
        {
            //Create TimeTable DB
            string cTitle = "TimeTable_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") +
              DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00");

           try
            {
                // The source is ExistingDBName.mdb in the startup folder, not the template. A
                // missing source file throws here, and the exception is handled by the catch
                // below.
                File.Copy(Application.StartupPath + "\\" + ExistingDBName + ".mdb", Application.StartupPath + "\\" + cTitle + ".mdb");

                if (File.Exists(Application.StartupPath + "\\" + cTitle + ".mdb") == true)
                {
                    //Create Title in TimeTables Database
                    int Inserted = 0;
                    using (OleDbConnection myConnection = ConnectionClass.GetConnection())
                    {
                        myConnection.Open();
                        OleDbCommand myCommand = new OleDbCommand("Insert into TimeTablesList(title, dbName, tDate) values(@title, @dbName, @tDate)", myConnection);
                        myCommand.Parameters.AddWithValue("@title", Title);
                        myCommand.Parameters.AddWithValue("@dbName", cTitle);
                        myCommand.Parameters.AddWithValue("@tDate", DateTime.Now.Date);
                        Inserted = myCommand.ExecuteNonQuery();
                    }
                    if (Inserted > 0)
                    {
                        ConnectionClass.SetDBTitle(cTitle);
                        DBTitle = cTitle;
                        // No tables are emptied on this path, so success follows right after
                        // SetDBTitle.
                        return 1;

                    }//else
                    File.Delete(Application.StartupPath + "\\" + cTitle + ".mdb");
                    DBTitle = null;
                    return 0;
                }


                DBTitle = null;
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception, whether from the copy, the connection or the insert, is shown to
                // the user and turned into a return of 0. A copy made before the failure is not
                // deleted on this path.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DBTitle = null;
                return 0;
            }
        }
        
    }
}
