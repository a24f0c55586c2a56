/*
 * Opens FilterForm dialogs to edit one filter item's name, active state and XML configuration,
 * built from the dimensions, measures, row and column items, hierarchies, calculated members and
 * properties of its RowsColumns. SelectionShow runs the full dialog and decides which change event
 * to raise. SelectionQuickShow applies a quick-filter preset and skips the dialog when the preset
 * carries a positive value.
 */
using System.Windows.Forms;
using System.Xml;
using System.Web.UI;

using LorsaZo.Windows.Forms.SortFilter;

using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Common;

using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms
{
  public class FilterDragableControl : SortingFilterDragableControl
  //-------------------------    
  {
    //-------------------------
    public FilterDragableControl(OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures,
      RowsColumns aRowsColumns, XmlNode aParentNode)
      : base(aDimensions, aMeasures, aRowsColumns, aParentNode)
    {
    }
    //-------------------------    
    public override bool SelectionShow(bool aRaiseEvent)
    //-------------------------    
    {
      bool IsActive;
      bool l_Changed;
      bool l_ResultChanged;
      XmlNode l_XmlConfiguration;

      using (FilterForm l_FilterForm = new FilterForm(ParentNode, this.XmlConfiguration,
        base.Dimensions, base.Measures, this.RowsColumns.Rows.ItemControls, this.RowsColumns.Columns.ItemControls,
        base.Hierarchies, this.RowsColumns.CalculatedMembers, this.RowsColumns.Properties, base.IsColumns))
      {
        IsActive = l_FilterForm.Active = base.IsActive;
        l_FilterForm.Name = this.Text;
        // Cleared after being handed to the form, so the cached hierarchies are dropped whether or
        // not the dialog is confirmed.
        this.Hierarchies = null;
        if (l_FilterForm.ShowDialog(this) == DialogResult.OK)
        {
          // The name and active flag are compared before they are overwritten, and the XML is
          // compared with XmlUtils.NodeCompare against the saved old node.
          l_Changed = this.Text != l_FilterForm.Name || IsActive != l_FilterForm.Active;
          this.Text = l_FilterForm.Name;
          base.IsActive = l_FilterForm.Active;
          l_XmlConfiguration = this.XmlConfiguration;
          this.XmlConfiguration = l_FilterForm.ConfigurationGet();
          l_ResultChanged = !XmlUtils.NodeCompare(l_XmlConfiguration, this.XmlConfiguration);
          l_Changed |= l_ResultChanged;
          base.BestSizeSet();
          if (aRaiseEvent)
          {
            if (l_Changed)
            {
              // An active filter whose XML changed, or any toggle of the active flag, raises the
              // configuration event; a rename alone, or an XML edit on an inactive filter, raises
              // the non-MDX event.
              if ((base.IsActive && l_ResultChanged) || base.IsActive != IsActive)
                  base.EventChangedConfigurationRaise();
              else base.EventChangedNonMDXConfigurationRaise();
            }
          }
          // Returns true on OK even when nothing changed or aRaiseEvent is false; false means the
          // dialog was cancelled.
          return true;
        }
      }
      return false;
    }
    //-------------------------    
    public override bool SelectionQuickShow(object aState)
    //-------------------------    
    {
      bool l_Changed;
      // aState must be a Pair holding a QuickFilterState first and a measure or null second; the
      // casts throw otherwise.
      Pair l_State = (Pair)aState;
      QuickFilterState l_PairState = (QuickFilterState)l_State.First;
      OlapMeasureObjectBase l_MeasureObjectBase = (OlapMeasureObjectBase)l_State.Second;

      using (FilterForm l_FilterForm = new FilterForm(ParentNode, this.XmlConfiguration,
        base.Dimensions, base.Measures, this.RowsColumns.Rows.ItemControls, this.RowsColumns.Columns.ItemControls,
        base.Hierarchies, this.RowsColumns.CalculatedMembers, this.RowsColumns.Properties, base.IsColumns, true))
      {
        l_FilterForm.Active = base.IsActive;
        l_FilterForm.Name = this.Text;
        l_FilterForm.InputLowSelected = true;
        // A non-null measure presets the form's measure by its ID.
        if (l_MeasureObjectBase != null) 
            l_FilterForm.oeMeasure_Set(l_MeasureObjectBase.ID);
        this.Hierarchies = null;
        l_Changed = false;
        // A preset with a positive Value skips the dialog: Value 10, for example, sets the preset
        // caption as the item text and 10 as XValue, then saves. A zero or negative value, or a
        // custom condition, shows the dialog and saves only on OK.
        if (l_PairState.IsCustomCondition == false)
        {
          l_FilterForm.InputFunction = l_PairState.Function;
          l_FilterForm.XSelect();
          if (l_PairState.Value > 0)
          {
            this.Text = l_PairState.Caption;
            l_FilterForm.XValue = (decimal)l_PairState.Value;
            l_Changed = true;
          }
          else if (l_FilterForm.ShowDialog(this) == DialogResult.OK) l_Changed = true;
        }
        else if (l_FilterForm.ShowDialog(this) == DialogResult.OK) l_Changed = true;
        // No change event is raised and IsActive is not written back here; only the XML and the
        // size are updated.
        if (l_Changed)
        {
          this.XmlConfiguration = l_FilterForm.ConfigurationGet();
          base.BestSizeSet();
          return true;
        }
      }
      return false;
    }
    //-------------------------    
  }
  //-------------------------    
}
