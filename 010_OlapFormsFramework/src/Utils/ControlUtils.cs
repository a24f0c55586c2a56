/*
 * Fills DevExpress bar submenus with a drill-by menu grouped by dimension and a quick-calculations
 * menu built from an enum. Every item is created through the IBarManagerHolder and added to the
 * supplied parent. Clickable items carry their level or calculation type in Tag and are wired to
 * the caller's click handler.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Utils
{
  public static class ControlUtils
  {
    public static void BSIDrillByCreate(AdvancedBarSubItem aBSIDrillBy, List<Pair<string, List<Pair<string, object>>>> aDimensions, ItemClickEventHandler aItemClickEventHandler, IBarManagerHolder aBarManagerHolder)
    {
      // A null or empty dimension list leaves the drill-by submenu unchanged.
      if (aDimensions == null || aDimensions.Count <= 0)
        return;
      foreach (Pair<string, List<Pair<string, object>>> kvp in aDimensions)
      {
        AdvancedBarSubItem barSubItem = aBarManagerHolder.AdvancedBarSubItemCreate();
        barSubItem.Caption = kvp.First;
        foreach (Pair<string, object> kvp2 in kvp.Second)
        {
          // An entry's Second is either a single level, which becomes a direct button, or else it
          // must be a List<OlapLevelObjectBase> holding one hierarchy's levels.
          if (kvp2.Second is OlapLevelObjectBase)
          {
            AdvancedBarButtonItem levelBtn = aBarManagerHolder.AdvancedBarButtonItemCreate();
            levelBtn.Caption = kvp2.First;
            levelBtn.Name = ((OlapLevelObjectBase)kvp2.Second).ID;
            levelBtn.Tag = kvp2.Second;
            levelBtn.ItemClick += aItemClickEventHandler;
            barSubItem.AddItem(levelBtn);
          }
          else
          {
            AdvancedBarButtonItem hierarchyBtn = aBarManagerHolder.AdvancedBarButtonItemCreate();
            hierarchyBtn.Caption = kvp2.First;
            // The hierarchy name is shown as a disabled header, and its levels follow as clickable
            // items.
            hierarchyBtn.Enabled = false;
            barSubItem.AddItem(hierarchyBtn);

            foreach (OlapLevelObjectBase levelDef in (List<OlapLevelObjectBase>)kvp2.Second)
            {
              AdvancedBarButtonItem levelBtn = aBarManagerHolder.AdvancedBarButtonItemCreate();
              // A leading tab character indents each level caption beneath its hierarchy header.
              levelBtn.Caption = "\x09" + levelDef.Caption;
              levelBtn.Name = levelDef.ID;
              levelBtn.Tag = levelDef;
              levelBtn.ItemClick += aItemClickEventHandler;
              barSubItem.AddItem(levelBtn);
            }
          }
        }
        // The dimension submenu is added even when its list of entries was empty.
        aBSIDrillBy.AddItem(barSubItem);
      }
    }
    public static void BSIQuickCalculationsCreate(AdvancedBarSubItem aBSIQuickCalculations, ItemClickEventHandler aItemClickEventHandler, IBarManagerHolder aBarManagerHolder)
    {
      // Every enum value except qctNone gets a button. Its caption is resolved from a ResourceID
      // made of the prefix plus the value's name, so a value named X looks up
      // Enum_QuickCalculationType_X.
      foreach (QuickCalculationType qcType in Enum.GetValues(typeof(QuickCalculationType)))
        if (qcType != QuickCalculationType.qctNone)
        {
          AdvancedBarButtonItem btnQuickCalculation = aBarManagerHolder.AdvancedBarButtonItemCreate();
          btnQuickCalculation.ResourceID = "Enum_QuickCalculationType_" + qcType;
          btnQuickCalculation.Tag = qcType;
          btnQuickCalculation.ItemClick += aItemClickEventHandler;
          aBSIQuickCalculations.AddItem(btnQuickCalculation);
        }
    }
  }
}
