namespace TimeTable.Database
{
	/// <summary>
	/// Modify reads only locked and cls_id; id is not used there. locked is written exactly as
	/// given.
	/// </summary>
	class ClassIdsClass_Properties
	{
		/// <summary>
		/// Gets or Sets Locked property
		/// </summary>
		private string _locked;

		public string locked
		{
			get { return _locked; }
			set { _locked = value; }
		}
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
	}
}
