// Stands in for System.Data.OleDb.OleDbDataReader (the Jet provider), which does not work under
// Mono. A small replacement written from the program's callers: it reads a SQLite result.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbDataReader : IDisposable
    {
        SqliteCommand command;
        SqliteDataReader reader;

        internal OleDbDataReader(SqliteCommand command)
        {
            this.command = command;
            reader = command.ExecuteReader();
        }

        public bool HasRows
        {
            get { return reader.HasRows; }
        }

        public bool Read()
        {
            return reader.Read();
        }

        /// <summary>
        /// The column is found by name, ignoring case. Integers come back as Int32, as Jet's Long
        /// Integer does.
        /// </summary>
        public object this[string name]
        {
            get { return JetValues.FromSqlite(reader[name]); }
        }

        public void Close()
        {
            reader.Close();
            command.Dispose();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
