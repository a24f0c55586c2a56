/*
 * The level collection for the designer tree. It is created for a scope with the designer level
 * type constant or restored from XML. Its filter copies one hierarchy's levels into a new
 * collection.
 */
using System.Collections;
using System.Xml;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Designer
{
	public class DesignerLevelCollection : OlapLevelCollectionBase
	{
		public DesignerLevelCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy)
			: base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerLevelObject, aDatabase, aCube, aDimension, aHierarchy)
		{
		}

		public DesignerLevelCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		#region Public Methods (1)

		public DesignerLevelCollection FilterByHierarchy(string aHierarchy)
		{
			// The copy shares the same level objects and keeps this collection's keys. If nothing
			// matches, the result is an empty collection with the same scope. Every value must be
			// a DesignerLevelObject, or the cast throws.
			DesignerLevelCollection retVal = new DesignerLevelCollection(ConnectionInfo, Database, Cube, Dimension, aHierarchy);

			foreach (DictionaryEntry de in this)
			{
				if (((DesignerLevelObject)de.Value).Hierarchy == aHierarchy)
					retVal.Add((string)de.Key, de.Value);
			}
            
			return retVal;
		}

		#endregion
	}
}
