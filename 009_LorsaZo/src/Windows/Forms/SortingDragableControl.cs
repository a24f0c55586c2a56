/*
 * Edits a sort configuration, held as XML, for a draggable axis control. It does this either
 * through a modal SortForm dialog or by applying a given state without showing one. Both paths
 * seed the form from the control's dimensions, measures, row and column controls and current
 * configuration, then store the form's configuration and resize the control.
 */
using System.Xml;
using System.Windows.Forms;
using Pair = System.Web.UI.Pair;

using FrameworkBase.Utils;

using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;

using LorsaZo.Windows.Forms.SortFilter;

namespace LorsaZo.Windows.Forms
{
	public class SortingDragableControl : SortingFilterDragableControl
	{

		public SortingDragableControl (OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures, RowsColumns aRowsColumns,
									XmlNode aParentNode) : base (aDimensions, aMeasures, aRowsColumns, aParentNode) {
		}

		public bool SaveHierarchyCheck ()
		{			
			if (XmlConfiguration == null)
				return true;

			// A missing Method attribute falls back to asomBASC, which returns false. Only asomASC
			// or asomDESC, or having no configuration at all, returns true.
			AxisSortOrderMethodEnum Method = (AxisSortOrderMethodEnum) XmlUtils.AttributeEnumGet (XmlConfiguration, "Method", typeof (AxisSortOrderMethodEnum),
			                                                                                      AxisSortOrderMethodEnum.asomBASC);
			if (Method == AxisSortOrderMethodEnum.asomDESC) 
				return true;

			return Method == AxisSortOrderMethodEnum.asomASC;
		}


		
		public override bool SelectionShow (bool aRaiseEvent) 
		{
			using (SortForm frm = new SortForm (ParentNode, XmlConfiguration, Dimensions, Measures,
					             RowsColumns.Rows.ItemControls, RowsColumns.Columns.ItemControls, Hierarchies, 
			                     RowsColumns.CalculatedMembers, RowsColumns.Properties, IsColumns)) {
		
				bool AActive = frm.Active = IsActive;
				frm.Name = Text;
	
				// Hierarchies is reset after being handed to the form, whatever the dialog result.
				Hierarchies = null;
				if (frm.ShowDialog (this) == DialogResult.OK) {
					
					bool Changed = (((Control) this).Text != frm.Name) || (AActive != frm.Active);
					((Control) this).Text = frm.Name;
					IsActive = frm.Active;
					
					XmlNode AOldConfiguration = XmlConfiguration;
					XmlConfiguration = frm.ConfigurationGet();
					bool CConfigurationChanged = !XmlUtils.NodeCompare (AOldConfiguration, XmlConfiguration);
					Changed |= CConfigurationChanged;	
					
					BestSizeSet();
					
					// Events are raised only when requested and something changed. An active
					// control whose XML changed, or one switched on or off, raises the
					// configuration event. A rename alone, or an XML change while it stays
					// inactive, raises the non-MDX event.
					if (aRaiseEvent && Changed)
						if ((IsActive && CConfigurationChanged) || (IsActive != AActive))
							EventChangedConfigurationRaise();
						else
							EventChangedNonMDXConfigurationRaise();
					
					return true;
				}
			}
			// Cancelling leaves the name, active flag and configuration untouched.
			return false;
		}
		
		
		public override bool SelectionQuickShow (object aState)
		{
			using (SortForm frm = new SortForm (ParentNode, XmlConfiguration, Dimensions, Measures, RowsColumns.Rows.ItemControls,
			                                    RowsColumns.Columns.ItemControls, Hierarchies, RowsColumns.CalculatedMembers, RowsColumns.Properties, IsColumns)) {
				// aState must be a Pair whose First is a Pair of two bools and whose Second is a
				// measure; any other shape throws on the cast.
				Pair State = (Pair) aState;
				Pair ASort = (Pair) State.First;

				frm.Active = IsActive;
				frm.Name = Text;

				frm.isAscendingSet((bool) ASort.First);
				// The second flag is inverted, so true means the hierarchy is not saved.
				frm.isSaveHierarchySet(!(bool) ASort.Second);

				Hierarchies = null;
				XmlConfiguration = ConfigurationMeasurePrepare (frm.ConfigurationGet(), (OlapMeasureObjectBase) State.Second);
				BestSizeSet();
				// No change event is raised on this path.
				return true;
			}
		}
	}
}
