/*
 * Plain holder for one period: an id, a name, and start and end times kept as strings with no
 * format checks here.
 */
namespace TimeTable.Database
{
    class PeriodsClass_Properties
    {
        int _id;
        string _period;
        string _st_time;
        string _end_time;

        public int id { get { return _id; } set { _id = value; } }
        public string period { get { return _period; } set { _period = value; } }
        public string st_time { get { return _st_time; } set { _st_time = value; } }
        public string end_time { get { return _end_time; } set { _end_time = value; } }
    }
}
