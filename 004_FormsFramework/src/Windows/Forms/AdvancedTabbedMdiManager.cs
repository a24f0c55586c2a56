/*
 * Provides a tabbed MDI manager that reports the client area of its pages. It falls back to the
 * manager's full bounds until the view info has a page area.
 */
namespace FormsFramework.Windows.Forms
{
  using System.ComponentModel;
  using DevExpress.XtraTabbedMdi;

  public class AdvancedTabbedMdiManager : XtraTabbedMdiManager
  {
    public const int TAB_HEIGHT = 24;
        
    public AdvancedTabbedMdiManager(System.ComponentModel.IContainer container) : base (container)
    {
    }

    public AdvancedTabbedMdiManager() : base()
    {
    }

    public System.Drawing.Rectangle ClientBounds 
    {
      get
      {
        // Uses the page area only when view info exists and the area is not empty.
        if (ViewInfo != null && ViewInfo.PageClientBounds != System.Drawing.Rectangle.Empty)
        {
          return ViewInfo.PageClientBounds;
        }

        return this.Bounds;
      }
    }
  }
}
