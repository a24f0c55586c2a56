using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Names the configured data portal (the id of a dataPortal element) a class works through.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class DataPortalAttribute : Attribute
	{
		private readonly string _ID;

		public DataPortalAttribute(string aID)
		{
			_ID = aID;
		}

		public string ID { get { return _ID; } }
	}
}
