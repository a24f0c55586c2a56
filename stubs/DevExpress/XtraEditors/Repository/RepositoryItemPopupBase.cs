// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemPopupBase (DevExpress WinForms): settings of editors with a drop-down.
using System;
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemPopupBase : RepositoryItemButtonEdit
  {
    protected override ButtonPredefines DefaultButtonKind => ButtonPredefines.Combo;

    public event EventHandler Popup;
    /// <summary>
    /// A plain EventHandler here; DevExpress raises CloseUp with CloseUpEventArgs, which carry the
    /// value and AcceptValue.
    /// </summary>
    public event EventHandler CloseUp;

    /// <summary>Index of the button that opens the drop-down.</summary>
    public int ActionButtonIndex { get; set; }
    public bool ShowPopupCloseButton { get; set; } = true;
    public bool CloseOnOuterMouseClick { get; set; } = true;
    public bool PopupSizeable { get; set; } = true;
    public Size PopupFormMinSize { get; set; }
    public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;

    protected internal void RaisePopup() => Popup?.Invoke(OwnerEdit, EventArgs.Empty);
    protected internal void RaiseCloseUp() => CloseUp?.Invoke(OwnerEdit, EventArgs.Empty);
  }
}
