using System.Collections.Generic;
using System.Xml;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.MemberSelectorSorting
{
	public partial class SortOrderUC
	{
		/// <summary>
		/// Binds the context editor of the sorting measure: every hierarchy of aDimensions may take
		/// part, the ones configured in aXmlConfiguration are shown.
		/// </summary>
		private void BindMeasureContext(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers)
		{
			List<OlapHierarchyObjectBase> hierarchies = new List<OlapHierarchyObjectBase>();
			foreach (OlapMetadataObjectBase dimension in aDimensions.Values)
				foreach (OlapMetadataObjectBase hierarchy in dimension.Children.Values)
					if (hierarchy is OlapHierarchyObjectBase)
						hierarchies.Add((OlapHierarchyObjectBase)hierarchy);
			_ocMeasureContext.Initialize(aParentNode, aXmlConfiguration, aDimensions, null, aCalculatedMembers, _properties, hierarchies, false);
		}
	}
}
