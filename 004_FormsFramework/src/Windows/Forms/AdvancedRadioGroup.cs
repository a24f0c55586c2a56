/*
 * Provides a radio group whose minimum item height grows with the number of caption lines. The
 * editor's class info is looked up in the DevExpress editor registry under the name
 * "AdvancedRadioGroup". The ViewInfo property casts to AdvancedRadioGroupViewInfo, so that
 * registration must supply this view info type. CaptionLinesCount on the editor simply forwards to
 * the view info.
 */
namespace FormsFramework.Windows.Forms
{
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;
  using DevExpress.XtraEditors;
  using DevExpress.XtraEditors.Registrator;
  using DevExpress.XtraEditors.ViewInfo;
  using FormsFramework.Common;
  using FormsFramework.Windows.Forms.Editors;

  public class AdvancedRadioGroup : DevExpress.XtraEditors.RadioGroup
  {
    public AdvancedRadioGroup()
    {
    }

    protected override EditorClassInfo EditorClassInfo
    {
      get 
      {
        return RegistrationInfoEditor.Default.Editors[EditorTypeName];
      }
    }

    protected internal new AdvancedRadioGroupViewInfo ViewInfo
    {
      get 
      {
        // Throws InvalidCastException if the registered view info is of any other type.
        return (AdvancedRadioGroupViewInfo)base.ViewInfo;
      }
    }

    public int CaptionLinesCount
    {
      get 
      {
        return ViewInfo.CaptionLinesCount;
      }
      set 
      {
        // This only stores the count; the setter itself requests no new layout or repaint.
        ViewInfo.CaptionLinesCount = value; 
      }
    }

    #region Overrides

    public override string EditorTypeName
    {
      get
      {
        return "AdvancedRadioGroup";
      }
    }
    #endregion
  }
  
  public class AdvancedRadioGroupViewInfo : DevExpress.XtraEditors.ViewInfo.RadioGroupViewInfo 
  {
    /// <summary>
    /// A default of 1 leaves the base minimum height unchanged.
    /// </summary>
    private int captionLinesCount = 1;

    public AdvancedRadioGroupViewInfo(DevExpress.XtraEditors.Repository.RepositoryItem item) : base(item)
    {
    }
    
    /// <summary>
    /// Multiplies the base height by the line count. For example, a base of 16 with 3 lines gives
    /// 48. A count of 0 gives a minimum of 0.
    /// </summary>
    protected override int MinItemHeight 
    {
      get 
      {
        return base.MinItemHeight * this.captionLinesCount;
      }
    }
    
    public int CaptionLinesCount 
    { 
      get 
      {
        return this.captionLinesCount;
      } 
      set 
      {
        this.captionLinesCount = value; 
      } 
    }
  }
}
