// Stand-in for DevExpress.XtraEditors.PopupBaseEdit (DevExpress WinForms): a ButtonEdit whose action button drops down a control, built on System.Windows.Forms.ToolStripDropDown.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
  public class PopupBaseEdit : ButtonEdit
  {
    private ToolStripDropDown fPopup;
    private ToolStripControlHost fPopupHost;

    public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

    public event EventHandler QueryPopUp;
    public event EventHandler CloseUp;

    public bool IsPopupOpen => fPopup != null && fPopup.Visible;

    /// <summary>The control shown in the drop-down, or null when there is nothing to show.</summary>
    protected virtual Control PopupContentGet() => null;

    /// <summary>Takes the drop-down's value when it closes with acceptance.</summary>
    protected virtual void PopupAccept() { }

    public virtual void ShowPopup()
    {
      if (IsPopupOpen || Properties.ReadOnly) return;
      QueryPopUp?.Invoke(this, EventArgs.Empty);
      Control lContent = PopupContentGet();
      if (lContent == null) return;
      lContent.Visible = true;
      fPopupHost = new ToolStripControlHost(lContent) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = lContent.Size };
      // The popup takes the editor's font, not a tool strip's, which its content would inherit after measuring its items.
      fPopup = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = true, Font = Font };
      fPopup.Items.Add(fPopupHost);
      fPopup.Closed += PopupClosed;
      Properties.RaisePopup();
      fPopup.Show(this, new Point(0, Height));
      lContent.Focus();
    }

    public void ClosePopup() => ClosePopupCore(true);
    public void CancelPopup() => ClosePopupCore(false);

    private void ClosePopupCore(bool aAccept)
    {
      if (fPopup == null) return;
      if (aAccept) PopupAccept();
      fPopup.Close();
    }

    private void PopupClosed(object aSender, ToolStripDropDownClosedEventArgs aArgs)
    {
      ToolStripDropDown lPopup = fPopup;
      fPopup = null;
      if (lPopup == null) return;
      lPopup.Closed -= PopupClosed;
      Control lContent = fPopupHost.Control;
      lPopup.Items.Clear();
      lContent.Visible = false;
      lContent.Parent = null;
      Properties.RaiseCloseUp();
      CloseUp?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The action button drops the popup down; every button, the action button too, then raises ButtonClick.</summary>
    protected override void OnButtonClick(ButtonPressedEventArgs aArgs)
    {
      if (Properties.Buttons.IndexOf(aArgs.Button) == Properties.ActionButtonIndex)
      {
        if (IsPopupOpen) ClosePopup(); else ShowPopup();
      }
      base.OnButtonClick(aArgs);
    }

    /// <summary>A click on the text of an editor whose text box is disabled or hidden (a click on its text box comes here too) drops the popup down.</summary>
    protected override void OnMouseUp(MouseEventArgs aArgs)
    {
      base.OnMouseUp(aArgs);
      if (aArgs.Button == MouseButtons.Left && Properties.TextEditStyle != TextEditStyles.Standard && Properties.ShowDropDown != ShowDropDown.Never && !IsPopupOpen)
        ShowPopup();
    }

    protected override void OnKeyDown(KeyEventArgs aArgs)
    {
      if (aArgs.Alt && aArgs.KeyCode == Keys.Down || aArgs.KeyCode == Keys.F4) { ShowPopup(); aArgs.Handled = true; return; }
      base.OnKeyDown(aArgs);
    }
  }
}
