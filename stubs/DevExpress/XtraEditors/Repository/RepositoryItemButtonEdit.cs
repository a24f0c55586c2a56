// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit (DevExpress WinForms): the settings of a ButtonEdit, with its buttons.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
  public class RepositoryItemButtonEdit : RepositoryItemTextEdit
  {
    private TextEditStyles fTextEditStyle;
    private bool fButtonsDefault;

    public RepositoryItemButtonEdit()
    {
      Buttons.CollectionChanged += (aSender, aArgs) => OnPropertiesChanged();
      CreateDefaultButton();
      fButtonsDefault = true;
    }

    public event ButtonPressedEventHandler ButtonClick;
    public event ButtonPressedEventHandler ButtonPressed;

    public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
    public TextEditStyles TextEditStyle { get => fTextEditStyle; set { fTextEditStyle = value; OnPropertiesChanged(); } }

    public override string EditorTypeName => "ButtonEdit";

    /// <summary>Kind of the button a new editor of this kind shows.</summary>
    protected virtual ButtonPredefines DefaultButtonKind => ButtonPredefines.Ellipsis;

    public virtual void CreateDefaultButton()
    {
      Buttons.BeginUpdate();
      Buttons.Clear();
      Buttons.Add(new EditorButton(DefaultButtonKind));
      Buttons.EndUpdate();
    }

    /// <summary>Designer code lists all buttons between BeginInit and EndInit, so the default one is dropped there.</summary>
    public override void BeginInit()
    {
      if (fButtonsDefault) Buttons.Clear();
      fButtonsDefault = false;
      base.BeginInit();
    }

    protected internal virtual void RaiseButtonClick(ButtonPressedEventArgs aArgs) => ButtonClick?.Invoke(OwnerEdit, aArgs);
    protected internal virtual void RaiseButtonPressed(ButtonPressedEventArgs aArgs) => ButtonPressed?.Invoke(OwnerEdit, aArgs);
  }
}
