// Stands in for System.Data.OleDb.OleDbCommandBuilder (the Jet provider), which does not work
// under Mono. A small replacement written from the program's callers: made on an adapter, it lets
// the adapter's Update write rows (the commands come from Mono.Data.Sqlite's command builder).
namespace System.Data.OleDb
{
    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            adapter.CommandBuilder = this;
        }
    }
}
