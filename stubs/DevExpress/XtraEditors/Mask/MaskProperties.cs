// Stand-in for DevExpress.XtraEditors.Mask.MaskProperties (DevExpress WinForms): the input mask of a text editor.
namespace DevExpress.XtraEditors.Mask
{
  public class MaskProperties
  {
    public MaskType MaskType { get; set; }
    public string EditMask { get; set; } = string.Empty;
    public bool UseMaskAsDisplayFormat { get; set; }
    public bool ShowPlaceHolders { get; set; } = true;
    public bool BeepOnError { get; set; }
    public char PlaceHolder { get; set; } = '_';
    public bool IgnoreMaskBlank { get; set; } = true;

    /// <summary>
    /// Lacks the DevExpress AutoComplete and SaveLiteral settings, so Assign copies fewer settings.
    /// </summary>
    public void Assign(MaskProperties aMask)
    {
      MaskType = aMask.MaskType; EditMask = aMask.EditMask; UseMaskAsDisplayFormat = aMask.UseMaskAsDisplayFormat;
      ShowPlaceHolders = aMask.ShowPlaceHolders; BeepOnError = aMask.BeepOnError; PlaceHolder = aMask.PlaceHolder; IgnoreMaskBlank = aMask.IgnoreMaskBlank;
    }
  }
}
