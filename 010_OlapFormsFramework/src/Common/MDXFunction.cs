
namespace OlapFormsFramework.Common
{
	/// <summary>
	/// 
	/// </summary>
	public class MDXFunction : IMDXItem
	{
		private readonly string _Name;
		private readonly string _Caption;
		private readonly string _Value;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aName"></param>
		/// <param name="aCaption"></param>
		/// <param name="aValue"></param>
		public MDXFunction(string aName, string aCaption, string aValue)
		{
			_Name = aName;
			_Caption = aCaption;
			_Value = aValue;
		}


		/// <summary>
		/// 
		/// </summary>
		public string Name
		{
			get { return _Name; }
		}

		/// <summary>
		/// 
		/// </summary>
		public string Caption
		{
			get { return _Caption; }
		}

		/// <summary>
		/// 
		/// </summary>
		public string Value
		{
			get { return _Value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public int ImageIndex
		{
			// Always 2 for every function; MDXFunctionsGroup returns 0 and 1 for its collapsed and
			// expanded states, so the three indices stay distinct.
			get { return 2; }
		}
	}
}
