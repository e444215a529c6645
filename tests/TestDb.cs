using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using TimeTable.Database;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TimeTable.Tests
{
    /// <summary>
    /// Makes timetable files beside the program from the shipped schema, the way the build makes
    /// TimeTable.mdb, and points the program's ConnectionClass at them.
    /// </summary>
    static class TestDb
    {
        public static string PathOf(string title)
        {
            return Path.Combine(Application.StartupPath, title + ".mdb");
        }

        /// <summary>Creates title.mdb from TimeTable.sql plus the given SQL and opens it in ConnectionClass.</summary>
        public static void Create(string title, string sql = "")
        {
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TimeTable.sql"));
            File.Delete(PathOf(title));
            Execute(title, schema + sql);
            ConnectionClass.SetDBTitle(title);
        }

        public static void Execute(string title, string sql)
        {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + PathOf(title)))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }

        public static object Scalar(string title, string sql)
        {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + PathOf(title)))
            {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con))
                    return cmd.ExecuteScalar();
            }
        }
    
        /// <summary>
        /// Clicks a Print or export button and returns the document it wrote beside the program.
        /// Mono cannot open the written .doc, so Process.Start throws after the file is saved.
        /// </summary>
        public static string Printed(Button print, string doc)
        {
            string path = Path.Combine(Application.StartupPath, doc);
            File.Delete(path);
            Assert.Throws<Win32Exception>(() => print.PerformClick());
            return File.ReadAllText(path);
        }
    }
}
