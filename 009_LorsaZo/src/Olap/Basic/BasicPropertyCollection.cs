/*
 * The property collection for the basic tree. It passes the basic property type constant and its
 * scope to the base class and adds no behaviour of its own.
 */
using  OlapFramework.Olap;
using  OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Basic
{
	public class BasicPropertyCollection : OlapPropertyCollectionBase
	{
		public BasicPropertyCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aLevel)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_BasicPropertyObject, aDatabase, aCube, aDimension, aHierarchy, aLevel)
		{
		}
	}
}
