// Stands in for System.Data.OleDb.OleDbDataAdapter (the Jet provider), which does not work under
// Mono. A small replacement written from the program's callers: it fills from SQLite with the
// column types Jet would give, and saves through Mono.Data.Sqlite's command builder.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbDataAdapter : IDisposable
    {
        internal OleDbCommandBuilder CommandBuilder;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbCommand SelectCommand { get; private set; }

        /// <summary>Nothing is held between fills: each fill's SQLite command is disposed at once.</summary>
        public void Dispose()
        {
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables[srcTable];
            if (table == null)
                table = dataSet.Tables.Add(srcTable);
            return Fill(table);
        }

        /// <summary>
        /// Adds the result's columns the table lacks, typed from the declared column types even
        /// when no row comes back (integers as Int32, as Jet's Long Integer), then adds the rows
        /// as unchanged. A closed connection is opened for the read and closed again.
        /// </summary>
        public int Fill(DataTable dataTable)
        {
            SqliteConnection connection = SelectCommand.Connection.Inner;
            bool wasClosed = connection.State == ConnectionState.Closed;
            if (wasClosed)
                connection.Open();
            try
            {
                using (SqliteCommand cmd = SelectCommand.ToSqlite())
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    DataColumn[] columns = new DataColumn[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        columns[i] = dataTable.Columns[name];
                        if (columns[i] == null)
                            columns[i] = dataTable.Columns.Add(name, JetValues.FromSqlite(reader.GetFieldType(i)));
                    }
                    int count = 0;
                    while (reader.Read())
                    {
                        DataRow row = dataTable.NewRow();
                        for (int i = 0; i < columns.Length; i++)
                            row[columns[i]] = JetValues.FromSqlite(reader.GetValue(i));
                        dataTable.Rows.Add(row);
                        row.AcceptChanges();
                        count++;
                    }
                    return count;
                }
            }
            finally
            {
                if (wasClosed)
                    connection.Close();
            }
        }

        /// <summary>
        /// Writes the added, changed and deleted rows with the insert, update and delete commands
        /// that Mono.Data.Sqlite's command builder derives from SelectCommand. Needs an
        /// OleDbCommandBuilder made on this adapter, as with Jet.
        /// </summary>
        public int Update(DataTable dataTable)
        {
            if (CommandBuilder == null)
                throw new InvalidOperationException("Update requires an OleDbCommandBuilder on this adapter.");
            using (SqliteCommand select = SelectCommand.ToSqlite())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(select))
            using (SqliteCommandBuilder builder = new SqliteCommandBuilder(adapter))
            {
                return adapter.Update(dataTable);
            }
        }
    }
}
