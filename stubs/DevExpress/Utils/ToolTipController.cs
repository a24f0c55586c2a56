// Stand-in for DevExpress.Utils.ToolTipController (DevExpress WinForms), built on System.Windows.Forms.ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
  /// <summary>Shows hints for controls: texts placed beside a control, and the hints that
  /// IToolTipControlClient controls report for the point under the mouse.</summary>
  public class ToolTipController : Component
  {
    private static ToolTipController sDefault;
    private readonly ToolTip fToolTip = new ToolTip();
    private readonly Dictionary<Control, SuperToolTip> fSuperTips = new Dictionary<Control, SuperToolTip>();
    private readonly List<Control> fWatched = new List<Control>();
    private Control fShownOn;
    private object fShownObject;

    public ToolTipController() { }
    public ToolTipController(IContainer aContainer) : this() { aContainer?.Add(this); }

    public static ToolTipController DefaultController => sDefault ?? (sDefault = new ToolTipController());

    /// <summary>
    /// ToolTipType is stored but does not change how hints show in this stub, unlike DevExpress,
    /// where it chooses between standard hints and super tips.
    /// </summary>
    public ToolTipType ToolTipType { get; set; }
    public int InitialDelay { get => fToolTip.InitialDelay; set => fToolTip.InitialDelay = value; }
    public int AutoPopDelay { get => fToolTip.AutoPopDelay; set => fToolTip.AutoPopDelay = value; }
    public bool Active { get => fToolTip.Active; set => fToolTip.Active = value; }

    public void ShowHint(string aText, Control aControl, ToolTipLocation aLocation)
    {
      // No hint for a control out of sight (an editor's error tip asked for after its form closed).
      if (aControl == null || string.IsNullOrEmpty(aText) || !aControl.Visible) { HideHint(); return; }
      Size lSize = TextRenderer.MeasureText(aText, SystemFonts.StatusFont);
      Point lPoint;
      switch (aLocation)
      {
        case ToolTipLocation.BottomLeft: case ToolTipLocation.Default: lPoint = new Point(0, aControl.Height); break;
        case ToolTipLocation.BottomCenter: lPoint = new Point((aControl.Width - lSize.Width) / 2, aControl.Height); break;
        case ToolTipLocation.BottomRight: lPoint = new Point(aControl.Width - lSize.Width, aControl.Height); break;
        case ToolTipLocation.TopLeft: lPoint = new Point(0, -lSize.Height - 8); break;
        case ToolTipLocation.TopCenter: lPoint = new Point((aControl.Width - lSize.Width) / 2, -lSize.Height - 8); break;
        case ToolTipLocation.TopRight: lPoint = new Point(aControl.Width - lSize.Width, -lSize.Height - 8); break;
        case ToolTipLocation.LeftTop: lPoint = new Point(-lSize.Width - 8, 0); break;
        case ToolTipLocation.LeftCenter: lPoint = new Point(-lSize.Width - 8, (aControl.Height - lSize.Height) / 2); break;
        case ToolTipLocation.LeftBottom: lPoint = new Point(-lSize.Width - 8, aControl.Height - lSize.Height); break;
        case ToolTipLocation.RightCenter: lPoint = new Point(aControl.Width, (aControl.Height - lSize.Height) / 2); break;
        case ToolTipLocation.RightBottom: lPoint = new Point(aControl.Width, aControl.Height - lSize.Height); break;
        default: lPoint = new Point(aControl.Width, 0); break;
      }
      HideHint();
      fShownOn = aControl;
      fToolTip.Show(aText, aControl, lPoint);
      // The hint leaves with its control: when it or a parent is hidden or taken off (a wizard page left).
      for (Control lParent = aControl; lParent != null; lParent = lParent.Parent) { lParent.VisibleChanged += ShownOnChanged; lParent.ParentChanged += ShownOnChanged; fWatched.Add(lParent); }
    }

    private void ShownOnChanged(object aSender, EventArgs aArgs)
    {
      if (fShownOn != null && (!fShownOn.Visible || fShownOn.FindForm() == null)) HideHint();
    }

    public void ShowHint(ToolTipControllerShowEventArgs aArgs, Point aScreenPoint)
    {
      // A super tip shows here as its item texts joined by line breaks in a plain Windows Forms
      // tooltip, whereas DevExpress draws its items in its own formatted hint window.
      string lText = aArgs.SuperTip != null ? aArgs.SuperTip.ToString() : aArgs.ToolTip;
      Control lControl = aArgs.SelectedControl ?? Form.ActiveForm;
      if (lControl == null || string.IsNullOrEmpty(lText)) return;
      HideHint();
      fShownOn = lControl;
      // Only the title is taken and the icon type is not shown, unlike DevExpress, whose hints
      // show the icon it names.
      fToolTip.ToolTipTitle = aArgs.Title ?? string.Empty;
      fToolTip.Show(lText, lControl, lControl.PointToClient(new Point(aScreenPoint.X + 12, aScreenPoint.Y + 16)));
    }

    public void ShowHint(ToolTipControlInfo aInfo)
    {
      if (aInfo == null || fShownOn == null) return;
      ShowHint(new ToolTipControllerShowEventArgs { ToolTip = aInfo.Text, Title = aInfo.Title, SuperTip = aInfo.SuperTip, SelectedControl = fShownOn }, Control.MousePosition);
    }

    public void HideHint()
    {
      foreach (Control lControl in fWatched) { lControl.VisibleChanged -= ShownOnChanged; lControl.ParentChanged -= ShownOnChanged; }
      fWatched.Clear();
      if (fShownOn != null && !fShownOn.IsDisposed) fToolTip.Hide(fShownOn);
      fShownOn = null;
      fShownObject = null;
    }

    public void SetSuperTip(Control aControl, SuperToolTip aSuperTip)
    {
      if (aSuperTip == null) { fSuperTips.Remove(aControl); fToolTip.SetToolTip(aControl, null); }
      else { fSuperTips[aControl] = aSuperTip; fToolTip.SetToolTip(aControl, aSuperTip.ToString()); }
    }

    public void AddClientControl(Control aControl)
    {
      aControl.MouseMove += ClientMouseMove;
      aControl.MouseLeave += ClientMouseLeave;
      aControl.MouseDown += ClientMouseLeave;
    }

    public void RemoveClientControl(Control aControl)
    {
      aControl.MouseMove -= ClientMouseMove;
      aControl.MouseLeave -= ClientMouseLeave;
      aControl.MouseDown -= ClientMouseLeave;
    }

    private void ClientMouseMove(object aSender, MouseEventArgs aArgs)
    {
      IToolTipControlClient lClient = aSender as IToolTipControlClient;
      if (lClient == null || !lClient.ShowToolTips) return;
      ToolTipControlInfo lInfo = lClient.GetObjectInfo(aArgs.Location);
      if (lInfo == null) { if (fShownObject != null) HideHint(); return; }
      if (fShownObject != null && Equals(fShownObject, lInfo.Object)) return;
      Control lControl = (Control)aSender;
      HideHint();
      fShownOn = lControl;
      fShownObject = lInfo.Object ?? lInfo;
      fToolTip.ToolTipTitle = lInfo.Title ?? string.Empty;
      // The hint always shows 12 by 20 pixels from the cursor, and the info's ToolTipPosition,
      // ToolTipLocation and Interval are not read, whereas DevExpress uses them to place and delay
      // the hint.
      string lText = lInfo.SuperTip != null ? lInfo.SuperTip.ToString() : lInfo.Text;
      // The hint leaves after AutoPopDelay, as DevExpress hints do, when no mouse leave comes (a drop, a dialog opened from the control).
      if (!string.IsNullOrEmpty(lText)) fToolTip.Show(lText, lControl, aArgs.X + 12, aArgs.Y + 20, AutoPopDelay);
    }

    private void ClientMouseLeave(object aSender, EventArgs aArgs) => HideHint();

    protected override void Dispose(bool aDisposing)
    {
      if (aDisposing) fToolTip.Dispose();
      base.Dispose(aDisposing);
    }
  }
}
