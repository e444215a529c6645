/*
 * Loads the periods table into a DataSet table named "Periods" and writes edits back through a
 * command builder.
 */
using System.Data.OleDb;
using System.Data;

namespace TimeTable.Database
{
    class PeriodsClass
    {
        public static DataSet GetPeriods()
        {
            DataSet ds = new DataSet();
            OleDbDataAdapter da = new OleDbDataAdapter("Select * from periods",ConnectionClass.GetConnection());
            da.Fill(ds, "Periods");
            return ds;
        }

        public static int SavePeriods(DataSet Periods)
        {
            OleDbDataAdapter da = new OleDbDataAdapter("Select * from periods", ConnectionClass.GetConnection());
            // The builder derives insert, update and delete commands from the select query; Update
            // applies the changed rows of the "Periods" table and returns how many rows it
            // affected.
            OleDbCommandBuilder cb = new OleDbCommandBuilder(da);
            return da.Update(Periods.Tables["Periods"]);
        }
    }
}
