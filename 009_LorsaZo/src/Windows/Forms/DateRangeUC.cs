/*
 * Persists a date range slice selection to and from XML attributes on a node the caller supplies,
 * while the selection state itself stays with the base control's parameterless ConfigurationGet
 * and ConfigurationSet. On save, attributes that equal their defaults are left out, and on load
 * they come back as those defaults. Parent-child level lists are written and read only when the
 * control reports IsParentChildLevels.
 */
namespace LorsaZo.Windows.Forms {
    using System.Windows.Forms;
    using System.Xml;
    using FrameworkBase.Utils;
    using OlapFramework.Olap;
    using OlapFramework.Olap.Metadata;
    using OlapFramework.Olap.MDX.Configuration;

    public class DateRangeUC : OlapFormsFramework.Windows.Forms.DateRangeUC {

        public DateRangeUC() {}

        /// <summary>
        /// Searches the control's Levels by ID in order and returns -1 when no level matches, which
        /// is lower than any non-negative level number.
        /// </summary>
        private int GetLevelNo(string aLevelId) {
            foreach (OlapLevelObjectBase lo in this.Levels) {
                if (lo.ID == aLevelId) {
                    return lo.LevelNumber;
                }
            }

            return -1;
        }

        public XmlNode ConfigurationGet(XmlNode aNode)  {
            DateRangeSliceConfiguration odsc = this.ConfigurationGet();

            XmlUtils.AttributeValueSet(aNode, "LevelID", odsc.LevelID);

            // krkDaysPeriod is the default that ConfigurationSet falls back to, so it is left out
            // here.
            if (odsc.Kind != SelectionKeyRangeKindEnum.krkDaysPeriod) {
                XmlUtils.AttributeValueSet(aNode, "KeyRangeKind", odsc.Kind);
            }
            // A null From or To is left out, and ConfigurationSet reads it back as null.
            if (odsc.From != null) {
                XmlUtils.AttributeValueSet(aNode, "From", odsc.From);
            }
            if (odsc.To != null) {
                XmlUtils.AttributeValueSet(aNode, "To", odsc.To);
            }

            if (this.IsParentChildLevels) {
                int levelNo = this.GetLevelNo(odsc.LevelID);
                // The container is created detached and appended only if at least one Level was
                // added, so an empty ParentLevels list leaves no empty element behind.
                XmlNode plNode = XmlUtils.ChildNodeCreate(aNode, "ParentChildLevels");

                     foreach(string lv in odsc.ParentLevels) {
                         XmlNode lNode = XmlUtils.ChildNodeAdd(plNode, "Level");
                         XmlUtils.AttributeValueSet(lNode, "ID", lv);

                         // Example: if the selected level is numbered 2, a parent level numbered 3
                         // is marked IsParent=false and one numbered 1 gets no attribute.
                         if (this.GetLevelNo(lv) > levelNo) {
                              XmlUtils.AttributeValueSet(lNode, "IsParent", false);
                         }
                     }
                     if (plNode.HasChildNodes) {
                         aNode.AppendChild(plNode);
                     }
            }

            return aNode;
        }

        public void ConfigurationSet(XmlNode aNode) {
            DateRangeSliceConfiguration odsc = new DateRangeSliceConfiguration();

            odsc.Kind = (SelectionKeyRangeKindEnum)XmlUtils.AttributeEnumGet(aNode, "KeyRangeKind", typeof(SelectionKeyRangeKindEnum), SelectionKeyRangeKindEnum.krkDaysPeriod);
            odsc.From = XmlUtils.AttributeStringGet(aNode, "From", null);
            odsc.To = XmlUtils.AttributeStringGet(aNode, "To", null);

            if (this.IsParentChildLevels) {
                XmlNode plNode = XmlUtils.ChildNodeFind(aNode, "ParentChildLevels");

                if (plNode != null) {
                    foreach(XmlNode cn in plNode) {
                        // Only the ID attribute of each child is read back, and a child without
                        // one adds an empty string.
                        odsc.ParentLevels.Add(XmlUtils.AttributeStringGet(cn, "ID", string.Empty));
                    }
                }
            }
            this.ConfigurationSet(odsc);
        }
        
    }
}
