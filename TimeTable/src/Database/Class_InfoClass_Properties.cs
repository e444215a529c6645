/*
 * Plain holder for one class_info row as read by Class_InfoClass: its id, the class name and the
 * section count sec.
 */
namespace TimeTable.Database
{
    class Class_InfoClass_Properties
    {
        int _id;
        string _Class;
        int _sec;

        public int id { get { return _id; } set { _id = value; } }
        public string Class { get { return _Class; } set { _Class = value; } }
        public int sec { get { return _sec; } set { _sec = value; } }
    }
}
