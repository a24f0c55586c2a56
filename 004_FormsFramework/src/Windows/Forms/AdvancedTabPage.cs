/*
 * Provides a tab page whose Text comes from a resource string named by ResourceID in
 * ResourceAssembly. IsResourceIDCustom picks between the custom lookup and the standard lookup.
 * The text is refreshed when ResourceID or the flag changes, or when LanguageUpdate is called.
 */
namespace FormsFramework.Windows.Forms
{
  using System.Reflection;
  using System.Windows.Forms;
  using DevExpress.XtraTab;

  using FrameworkBase.Utils;

  using FormsFramework.Common;

  public class AdvancedTabPage : DevExpress.XtraTab.XtraTabPage, IMultiLanguage
  {
    private bool isResourceIDCustom;
    private Assembly resourceAssembly;
    private string resourceID;

    public AdvancedTabPage()
    {
      // GetCallingAssembly returns the assembly whose code constructed the page, so by default its
      // resources are the ones searched.
      this.resourceAssembly = Assembly.GetCallingAssembly();
    }

    private void UpdateText()
    {
      // If there is no ID or no assembly, Text keeps its current value.
      if ((this.resourceID != null) && (this.ResourceAssembly != null))
      {
        this.Text = this.isResourceIDCustom ? ResourceUtils.CustomStringGet(this.resourceID, this.resourceAssembly) : ResourceUtils.StringGet(this.resourceID, this.ResourceAssembly);
      }
    }

    #region IMultiLanguage Members

    public void LanguageUpdate()
    {
      UpdateText();
    }
    #endregion

    #region Public Interface

    public bool IsResourceIDCustom
    {
      get
      {
        return this.isResourceIDCustom;
      }
      set
      {
        if (this.isResourceIDCustom != value)
        {
          this.isResourceIDCustom = value;
          UpdateText();
        }
      }
    }

    public System.Reflection.Assembly ResourceAssembly
    {
      get
      {
        return this.resourceAssembly;
      }
      set
      {
        // Assigning a new assembly does not refresh Text; LanguageUpdate has to be called
        // afterwards.
        this.resourceAssembly = value;
      }
    }

    public string ResourceID
    {
      get
      {
        return resourceID;
      }
      set
      {
        if (this.resourceID != value)
        {
          this.resourceID = value;
          UpdateText();
        }
      }
    }

    #endregion
  }
}
