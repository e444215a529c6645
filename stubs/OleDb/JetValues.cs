// Part of the stand-in for System.Data.OleDb (the Jet provider), which does not work under Mono.
// A small replacement written from the program's callers: the value conversions and the Access
// SQL functions (Mid, DateValue) that the program's SQL needs on SQLite.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    static class JetValues
    {
        /// <summary>
        /// Dates are stored as this text, and DateValue returns a day in the same form, so the two
        /// compare equal.
        /// </summary>
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// SQLite integers are Int64; Jet gives Int32 for Long Integer, autonumber and COUNT.
        /// </summary>
        internal static object FromSqlite(object value)
        {
            if (value is long)
                return Convert.ToInt32((long)value);
            return value;
        }

        internal static Type FromSqlite(Type type)
        {
            if (type == typeof(long))
                return typeof(int);
            return type;
        }

        internal static object ToSqlite(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            return value;
        }
    }

    /// <summary>
    /// Access Mid(string, start[, length]): start counts from 1. Null gives Null.
    /// </summary>
    [SqliteFunction(Name = "mid", Arguments = -1, FuncType = FunctionType.Scalar)]
    class MidFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return DBNull.Value;
            string s = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            int start = Math.Max(Convert.ToInt32(args[1]), 1) - 1;
            if (start >= s.Length)
                return string.Empty;
            int length = s.Length - start;
            if (args.Length > 2)
                length = Math.Max(Math.Min(Convert.ToInt32(args[2]), length), 0);
            return s.Substring(start, length);
        }
    }

    /// <summary>
    /// Access DateValue('y-m-d'): that day at midnight, in the stored date form.
    /// </summary>
    [SqliteFunction(Name = "DateValue", Arguments = 1, FuncType = FunctionType.Scalar)]
    class DateValueFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
                return DBNull.Value;
            DateTime day = DateTime.Parse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            return day.Date.ToString(JetValues.DateFormat, CultureInfo.InvariantCulture);
        }
    }
}
