using System.Data.OleDb;
using System.Windows.Forms;

namespace TimeTable.Database
{
    /// <summary>
    /// Every timetable is the file Application.StartupPath\&lt;title&gt;.mdb. The default title,
    /// TimeTable, is the template and holds the TimeTablesList table.
    /// </summary>
    class ConnectionClass
    {
        static string DBTitle = "TimeTable";

        public static void SetDBTitle(string Title)
        {
            DBTitle = Title;
        }

        public static OleDbConnection GetConnection()
        {
            return new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Application.StartupPath + "\\" + DBTitle + ".mdb");
        }
    }
}
