// Stands in for System.Data.OleDb.OleDbParameterCollection (the Jet provider), which does not work
// under Mono. A small replacement written from the program's callers: it keeps the values in the
// order they are added, because OLE DB binds parameters by position, not by name.
using System.Collections.Generic;

namespace System.Data.OleDb
{
    public class OleDbParameterCollection
    {
        internal List<object> Values = new List<object>();

        /// <summary>
        /// The name is not used: the n-th value added fills the n-th placeholder in the SQL.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }
    }
}
