using System.Collections.Generic;
using System.Xml;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.MemberSelectorFilter
{
    public partial class ConditionTabPageUC
    {
        /// <summary>
        /// Fills the context editor of the measure condition: every hierarchy of aDimensions may
        /// take part, the ones configured in aXmlConfiguration are shown.
        /// </summary>
        private void FillHierarchies(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers)
        {
            List<OlapHierarchyObjectBase> hierarchies = new List<OlapHierarchyObjectBase>();
            foreach (OlapMetadataObjectBase dimension in aDimensions.Values)
                foreach (OlapMetadataObjectBase hierarchy in dimension.Children.Values)
                    if (hierarchy is OlapHierarchyObjectBase)
                        hierarchies.Add((OlapHierarchyObjectBase)hierarchy);
            this._ocMeasureContext.Initialize(aParentNode, aXmlConfiguration, aDimensions, null, aCalculatedMembers, this._designerPropertyCollection, hierarchies, false);
        }
    }
}
