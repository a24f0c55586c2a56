/*
 * The measure collection for the designer tree. It exposes its contents as an ID-to-caption
 * dictionary and makes the inherited IsFetched flag publicly readable and writable.
 */
using System.Collections.Generic;
using System.Xml;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Designer
{
	public class DesignerMeasureCollection : OlapMeasureCollectionBase
	{
		#region Constructors
		public DesignerMeasureCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube)
            : base(aConnectionInfo, LorsaZoDefs.TYPE_DesignerMeasureObject, aDatabase, aCube)
        {
        }

        public DesignerMeasureCollection(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
            : base(aConnectionInfo, aXmlNode)
        {
        }
		#endregion
		
		#region Public Properties
		public Dictionary<string, string> Measures
		{
			get
			{
				// A new dictionary is built on every read, so changing it does not alter the
				// collection. Every value must be a DesignerMeasureObject, and a repeated ID makes
				// Add throw.
				Dictionary<string, string> retVal = new Dictionary<string, string>(Count);
				
				foreach (DesignerMeasureObject  designerMeasureObject in Values)
					retVal.Add(designerMeasureObject.ID, designerMeasureObject.Caption);
				
				return retVal;
			}
		}

		public bool IsFetched
		{
			get
			{
				return base.IsFetched;
			}
			set
			{
				base.IsFetched = value;
			}
		}
		
		#endregion
	}
}
