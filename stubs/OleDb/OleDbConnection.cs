// Stands in for System.Data.OleDb.OleDbConnection (the Jet provider for Access .mdb files), which
// does not work under Mono. A small replacement written from the program's callers: each .mdb
// file is a SQLite database, opened through Mono.Data.Sqlite.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;

        static OleDbConnection()
        {
            // The Access functions the program's SQL uses; instr(string, find) is SQLite's own.
            SqliteFunction.RegisterFunction(typeof(MidFunction));
            SqliteFunction.RegisterFunction(typeof(DateValueFunction));
        }

        /// <summary>
        /// Takes a Jet connection string and uses only its Data Source. Backslashes become slashes
        /// because SQLite does not see Mono's path mapping. A missing file is not created: Open
        /// throws, as Jet does.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder jet = new DbConnectionStringBuilder();
            jet.ConnectionString = connectionString;
            string path = jet["Data Source"].ToString().Replace('\\', '/');
            DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
            sqlite["Data Source"] = path;
            sqlite["FailIfMissing"] = "True";
            Inner = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            Inner.Open();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Inner.BeginTransaction());
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
