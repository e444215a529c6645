namespace TimeTable.Database
{
	/// <summary>
	/// One ConstraintsTable row as passed to Insert_Modify. Queries treat Combined '0' as not part
	/// of a combined group.
	/// </summary>
	class ConstraintsClass_Properties
	{
		/// <summary>
		/// Gets or Sets the Combined Value
		/// </summary>
		private string _Combined;

		public string Combined
		{
			get { return _Combined; }
			set { _Combined = value; }
		}
		/// <summary>
		/// Gets or Sets the Id Value
		/// </summary>
		private int _id;

		/// <summary>
		/// Decides between update and insert in Insert_Modify: an existing id is updated.
		/// </summary>
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// Gets or Sets the cDay Value
		/// </summary>
		private string _cDay;

		public string cDay
		{
			get { return _cDay; }
			set { _cDay = value; }
		}
		/// <summary>
		/// Gets or Sets the cls_id Value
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
		private int _Period;

		public int Period
		{
			get { return _Period; }
			set { _Period = value; }
		}
		/// <summary>
		/// Gets or Sets the Subject Value
		/// </summary>
		private int _Subject;

		public int Subject
		{
			get { return _Subject; }
			set { _Subject = value; }
		}
		/// <summary>
		/// Gets or Sets the Tutor Value
		/// </summary>
		private string _Tutor;

		/// <summary>
		/// A comma-separated list of tutor ids, e.g. "3,7". Lookups parse it in an IN filter.
		/// </summary>
		public string Tutor
		{
			get { return _Tutor; }
			set { _Tutor = value; }
		}
	}
}
