// Stands in for System.Data.OleDb.OleDbTransaction (the Jet provider), which does not work under
// Mono. A small replacement written from the program's callers: a SQLite transaction.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbTransaction
    {
        internal SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }
    }
}
