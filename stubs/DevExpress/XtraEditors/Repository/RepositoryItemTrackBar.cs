// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTrackBar (DevExpress WinForms): range and ticks of a TrackBarControl.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemTrackBar : RepositoryItem
  {
    private int fMinimum, fMaximum = 10, fTickFrequency = 1, fSmallChange = 1, fLargeChange = 5;
    private TickStyle fTickStyle = TickStyle.BottomRight;
    private Orientation fOrientation;

    public event EventHandler ValueChanged;

    public int Minimum { get => fMinimum; set { fMinimum = value; OnPropertiesChanged(); } }
    public int Maximum { get => fMaximum; set { fMaximum = value; OnPropertiesChanged(); } }
    public int TickFrequency { get => fTickFrequency; set { fTickFrequency = value; OnPropertiesChanged(); } }
    public int SmallChange { get => fSmallChange; set { fSmallChange = value; OnPropertiesChanged(); } }
    public int LargeChange { get => fLargeChange; set { fLargeChange = value; OnPropertiesChanged(); } }
    public TickStyle TickStyle { get => fTickStyle; set { fTickStyle = value; OnPropertiesChanged(); } }
    public Orientation Orientation { get => fOrientation; set { fOrientation = value; OnPropertiesChanged(); } }
    public bool AutoSize { get; set; } = true;

    public override string EditorTypeName => "TrackBarControl";

    protected internal void RaiseValueChanged(EventArgs aArgs) => ValueChanged?.Invoke(OwnerEdit, aArgs);
  }
}
