/*
 * Configures a filter area built on SortingFilterBase with its flag set to true, a localized
 * default name prefix and a resource ID fragment. Its rows and columns accept a drop only when the
 * dragged item is a FilterDragableControl over the container it already belongs to.
 */
using System.Windows.Forms;
using System.Web.UI;

using DevExpress.XtraEditors;

using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms
{
  public class Filter : SortingFilterBase
  //-------------------------
  {
    //--------------------------------------------       
    public Filter() : base(true)
    {
        Rows.EventDragDropOver      += new OlapFormsFramework.EventHandlerDragDropOver(Filter_EventDragDropOver);
        Columns.EventDragDropOver   += new OlapFormsFramework.EventHandlerDragDropOver(Filter_EventDragDropOver);
    }

    //--------------------------------------------       
    private static bool Filter_EventDragDropOver(System.Windows.Forms.Control aControl, OlapFormsFramework.Common.OlapDragDropObject aState)
    {
      if (aState.Control is FilterDragableControl)
      {
        // The object casts force a reference comparison, and any other dragged type is refused.
        return (object)aState.Control.ParentContainer == (object)aControl;
      }
      return false;
    }

    //--------------------------------------------       
    protected override string DefaultNamePrefix
    {
      get { return ResourceUtils.StringGet("Filter_DefaultNamePrefix", typeof(Filter).Assembly); }
    }
    //-----------------------------------------------------
    protected override string ItemResourceIDPart
    {
      get { return "_Filter_"; }
    }
    //-------------------------    
  }
  //-------------------------    
}
