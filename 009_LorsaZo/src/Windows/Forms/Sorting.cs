/*
 * Sets up the sorting area with row and column containers that accept a drag only when it comes
 * from a sorting item already in that same container. It also handles one extra action key, which
 * turns off every active item whose hierarchy is not kept. Any other key goes to the base class.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using FrameworkBase.Collections;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX.Configuration;
using LorsaZo.Olap.Designer;
using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms
{
  public class Sorting : SortingFilterBase
  {
    #region Constants
    public const string ACTION_DEACTIVATE_NON_HIERARCHIZE = "DeactivateNonHierarchize"; 
    #endregion Constants

    #region Constructor

    public Sorting() : base(false) 
    {
      // Rows and Columns share one drop check.
      Rows.EventDragDropOver += new EventHandlerDragDropOver(Sorting_EventDragDropOver);
      Columns.EventDragDropOver += new EventHandlerDragDropOver(Sorting_EventDragDropOver);      
    }

    #endregion Constructor

    #region Event Handlers

    /// <summary>
    /// The object casts make this a reference comparison. For example, dragging a row item over
    /// Columns returns false because its parent container is Rows.
    /// </summary>
    private static bool Sorting_EventDragDropOver(Control aTargetControl, OlapDragDropObject aSource) 
    {
      return (aSource.Control is SortingDragableControl && (object)aSource.Control.ParentContainer == (object)aTargetControl); 
    }
    #endregion Event Handlers

    #region Properties

    protected override string DefaultNamePrefix
    {
      get 
      {
        return ResourceUtils.StringGet("Sorting_DefaultNamePrefix", typeof(Sorting).Assembly);
      }
    }

    protected override string ItemResourceIDPart 
    {
      get
      {
        return "_Sort_";
      }
    } 

    #endregion Properties

    #region Methods

    /// <summary>
    /// Only the container named by aIsColumns is changed.
    /// </summary>
    public override bool ActionPerform(object aKey, bool aIsColumns) 
    {
      if ((string)aKey == ACTION_DEACTIVATE_NON_HIERARCHIZE)
      { 
        OlapDragableContainer lContainer = aIsColumns ? Columns : Rows;
        ICollection lCollection = lContainer.ItemControls;
        bool lActionPerformed = false;

        // The foreach casts each item, so every control in the container must be a
        // SortingDragableControl.
        foreach (SortingDragableControl lItem in lCollection) 
        {
          // Items that are already inactive are skipped, so they do not make the result true.
          if (!lItem.SaveHierarchyCheck() && lItem.IsActive)
          {
            lItem.IsActive = false;
            lActionPerformed = true;
          }
        }
        // True only when at least one item was switched off.
        return lActionPerformed;
      }
      else { return base.ActionPerform(aKey, aIsColumns); }
    } 
    #endregion Methods
  }
}
