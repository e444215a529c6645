/*
 * Plain holder for a tutor's values: the id, the full and short names, periods per week, the class
 * they lead as class teacher, and continuesperiodsday. Every setter stores its value as given,
 * with no checks.
 */
namespace TimeTable.Database
{
    class TutorClass_Properties
    {
        int _id;
        string _tutor_name;
        string _sht_name;
        int _periodsperweek;
        string _classteacher_for;
        int _continuesperiodsday;

        public int continuesperiodsday { get { return _continuesperiodsday; } set { _continuesperiodsday = value; } }
        public int id { get { return _id; } set { _id = value; } }
        public string tutor_name { get { return _tutor_name; } set { _tutor_name = value; } }
        public string sht_name { get { return _sht_name; } set { _sht_name = value; } }
        public int periodsperweek { get { return _periodsperweek; } set { _periodsperweek = value; } }
        public string classteacher_for { get { return _classteacher_for; } set { _classteacher_for = value; } }
    }
}
