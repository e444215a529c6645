// Stands in for System.Data.OleDb.OleDbCommand (the Jet provider), which does not work under Mono.
// A small replacement written from the program's callers: the SQL runs on SQLite, with the
// @name placeholders bound by position as Jet binds them.
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbCommand : IDisposable
    {
        internal OleDbConnection Connection;
        OleDbTransaction transaction;
        OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
            : this(cmdText, connection)
        {
            this.transaction = transaction;
        }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters
        {
            get { return parameters; }
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = ToSqlite())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// First column of the first row, null when no row comes back. Integers come back as
        /// Int32, as Jet gives them.
        /// </summary>
        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = ToSqlite())
            {
                return JetValues.FromSqlite(cmd.ExecuteScalar());
            }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ToSqlite());
        }

        /// <summary>Nothing is held between runs: each run's SQLite command is disposed at once.</summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// A SQLite command on the same connection and transaction. Each @name placeholder outside
        /// quotes becomes ?, so the n-th placeholder takes the n-th added value whatever the names.
        /// </summary>
        internal SqliteCommand ToSqlite()
        {
            StringBuilder sql = new StringBuilder();
            string text = CommandText;
            char quote = '\0';
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                    quote = c;
                else if (c == '[')
                    quote = ']';
                else if (c == '@' && i + 1 < text.Length && IsNameChar(text[i + 1]))
                {
                    while (i + 1 < text.Length && IsNameChar(text[i + 1]))
                        i++;
                    c = '?';
                }
                sql.Append(c);
            }
            SqliteCommand cmd = new SqliteCommand(sql.ToString(), Connection.Inner);
            if (transaction != null)
                cmd.Transaction = transaction.Inner;
            foreach (object value in parameters.Values)
            {
                SqliteParameter parameter = new SqliteParameter();
                parameter.Value = JetValues.ToSqlite(value);
                cmd.Parameters.Add(parameter);
            }
            return cmd;
        }

        static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
