using System.Configuration;
using FrameworkBase.Config;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// The &lt;dataPortal&gt; elements of a portal section, keyed by ID.
	/// </summary>
	[ConfigurationCollection(typeof(DataPortalDescription))]
	public class DataPortalConfigCollection : ConfigCollectionBase
	{
		public DataPortalConfigCollection() { }

		protected override ConfigurationElement CreateNewElement()
		{
			return new DataPortalDescription();
		}

		protected override object GetElementKey(ConfigurationElement aElement)
		{
			return ((DataPortalDescription)aElement).ID;
		}
	}
}
