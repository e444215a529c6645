namespace TimeTable.Database
{
	class Class_PeriodsClass_Properties
	{
		/// <summary>
		/// Gets or Sets the Id Value
		/// </summary>
		private int _id;

		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Gets or Sets the ClassId Value
		/// </summary>
		private string _cls_id;

		public string cls_id
		{
			get { return _cls_id; }
			set { _cls_id = value; }
		}
		/// <summary>
		/// Gets or Sets the Period Value
		/// </summary>
		private string[] _period;

		/// <summary>
		/// Each element becomes one class_periods row. Insert replaces the class's existing list
		/// with this one.
		/// </summary>
		public string[] period
		{
			get { return _period; }
			set { _period = value; }
		}
	}
}
