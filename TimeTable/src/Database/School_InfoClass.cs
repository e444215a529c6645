/*
 * Stores and loads the school's settings record in the School_Info table through OLE DB.
 * Insert_Modify looks up a row by the id in the passed School_InfoClass_Properties. It updates
 * that row when one is found and inserts a new row otherwise. GetSchoolInfo reads the first row
 * back into a fresh properties object, or returns null when the table is empty. Each call opens
 * its own connection from ConnectionClass and disposes it on return, so no connection is shared
 * between calls.
 */
using System;
using System.Data.OleDb;

namespace TimeTable.Database
{
    class School_InfoClass
    {
        /// <summary>
        /// Returns the number of rows changed, as reported by ExecuteNonQuery. The record's id
        /// decides the path: an id of 1 with an existing row 1 updates that row, while an id with
        /// no matching row (such as 0 on a new object) inserts a new one.
        /// </summary>
        public static int Insert_Modify(School_InfoClass_Properties InsertRecord)
        {
            using (OleDbConnection con = ConnectionClass.GetConnection())
            {
                con.Open();

                OleDbCommand cmd = new OleDbCommand("select * from School_Info where id=@id", con);
                cmd.Parameters.AddWithValue("@id", InsertRecord.id);

                // ExecuteScalar gives the first column of the first matching row, or null when no
                // row has this id; a matching row whose first column is empty also counts as
                // missing here and falls through to the insert.
                object obj = cmd.ExecuteScalar();

                if (obj != null && !(obj is DBNull))
                {
                    // OLE DB binds parameters by position, not by name, so the Add calls below
                    // must follow the order of the placeholders in the SQL; @id is added last
                    // because it appears last, in the where clause.
                    cmd = new OleDbCommand("Update School_Info set school_name=@school_name, address=@address, Place=@Place, Phone=@Phone, Principle=@Principle, Workingday=@Workingday, halfday=@halfday, halfday_periods=@halfday_periods, classteacher_period=@classteacher_period, halfdaySel=@halfdaySel where id=@id", con);
                    cmd.Parameters.AddWithValue("@school_name", InsertRecord.school_name);
                    cmd.Parameters.AddWithValue("@address", InsertRecord.address);
                    cmd.Parameters.AddWithValue("@Place", InsertRecord.Place);
                    cmd.Parameters.AddWithValue("@Phone", InsertRecord.Phone);
                    cmd.Parameters.AddWithValue("@Principle", InsertRecord.Principle);
                    cmd.Parameters.AddWithValue("@Workingday", InsertRecord.Workingday);
                    cmd.Parameters.AddWithValue("@halfday", InsertRecord.halfday);
                    cmd.Parameters.AddWithValue("@halfday_periods", InsertRecord.halfday_periods);
                    cmd.Parameters.AddWithValue("@classteacher_period", InsertRecord.classteacher_period);
                    // GetSchoolInfo leaves halfdaySel null for an empty column, and OLE DB takes a
                    // null value as a parameter not supplied, so null is passed as DBNull.
                    cmd.Parameters.AddWithValue("@halfdaySel", (object)InsertRecord.halfdaySel ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("@id", InsertRecord.id);

                    return cmd.ExecuteNonQuery();
                }
                else
                {
                    // The insert lists no id column, so InsertRecord.id is not written; the new
                    // row's id is whatever the table gives it.
                    cmd = new OleDbCommand("Insert into School_Info (school_name, address, Place, Phone, Principle, Workingday, halfday, halfday_periods, classteacher_period, halfdaySel) values(@school_name, @address, @Place, @Phone, @Principle, @Workingday, @halfday, @halfday_periods, @classteacher_period, @halfdaySel)", con);
                    cmd.Parameters.AddWithValue("@school_name", InsertRecord.school_name);
                    cmd.Parameters.AddWithValue("@address", InsertRecord.address);
                    cmd.Parameters.AddWithValue("@Place", InsertRecord.Place);
                    cmd.Parameters.AddWithValue("@Phone", InsertRecord.Phone);
                    cmd.Parameters.AddWithValue("@Principle", InsertRecord.Principle);
                    cmd.Parameters.AddWithValue("@Workingday", InsertRecord.Workingday);
                    cmd.Parameters.AddWithValue("@halfday", InsertRecord.halfday);
                    cmd.Parameters.AddWithValue("@halfday_periods", InsertRecord.halfday_periods);
                    cmd.Parameters.AddWithValue("@classteacher_period", InsertRecord.classteacher_period);
                    cmd.Parameters.AddWithValue("@halfdaySel", (object)InsertRecord.halfdaySel ?? DBNull.Value);

                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Reads only the first row that the unordered select returns, so when School_Info holds
        /// several rows the result is not tied to a particular one. Returns null when the table has
        /// no rows.
        /// </summary>
        public static School_InfoClass_Properties GetSchoolInfo()
        {
            using (OleDbConnection con = ConnectionClass.GetConnection())
            {
                OleDbCommand cmd = new OleDbCommand("select * from School_Info", con);

                con.Open();

                using (OleDbDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        School_InfoClass_Properties sProp = new School_InfoClass_Properties();
                        reader.Read();
                        // ToString turns an empty (DBNull) column into an empty string, so these
                        // text fields are never null after a load.
                        sProp.school_name = reader["school_name"].ToString();
                        sProp.address = reader["address"].ToString();
                        sProp.Place = reader["Place"].ToString();
                        sProp.Phone = reader["Phone"].ToString();
                        sProp.Principle = reader["Principle"].ToString();
                        sProp.Workingday = reader["Workingday"].ToString();
                        sProp.halfday = reader["halfday"].ToString();
                        sProp.halfday_periods = reader["halfday_periods"].ToString();
                        sProp.classteacher_period = reader["classteacher_period"].ToString();
                        sProp.id = Convert.ToInt32(reader["id"]);

                        // Only halfdaySel keeps null for an empty column, which lets callers tell
                        // "not set" apart from an empty string; Insert_Modify writes that null
                        // back as DBNull.
                        if (!(reader["halfdaySel"] is DBNull))
                            sProp.halfdaySel = reader["halfdaySel"].ToString();

                        return sProp;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plain holder for one School_Info row, filled by GetSchoolInfo and read by Insert_Modify;
    /// every field except id is text, including the day and period values.
    /// </summary>
    class School_InfoClass_Properties
    {
        private int _id;
        private string _school_name;
        private string _address;
        private string _Place;
        private string _Phone;
        private string _Principle;
        private string _Workingday;
        private string _halfday;
        private string _halfday_periods;
        private string _classteacher_period;
        private string _halfdaySel;

        public string halfdaySel
        {
            get { return _halfdaySel; }
            set { _halfdaySel = value; }
        }
        /// <summary>
        /// Selects the row that Insert_Modify updates; it is ignored when a new row is inserted.
        /// </summary>
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string school_name
        {
            get { return _school_name; }
            set { _school_name = value; }
        }

        public string address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string Place
        {
            get { return _Place; }
            set { _Place = value; }
        }

        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }

        public string Principle
        {
            get { return _Principle; }
            set { _Principle = value; }
        }

        public string Workingday
        {
            get { return _Workingday; }
            set { _Workingday = value; }
        }

        public string halfday
        {
            get { return _halfday; }
            set { _halfday = value; }
        }

        public string halfday_periods
        {
            get { return _halfday_periods; }
            set { _halfday_periods = value; }
        }

        public string classteacher_period
        {
            get { return _classteacher_period; }
            set { _classteacher_period = value; }
        }
    }
}
