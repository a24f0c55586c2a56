/*
 * Edits one chart pane's settings object. DataBind copies its title switch, title text and back
 * color into the editors. After that, each editor change is written back to that object and
 * reported through EventEditValueChanged, with a code saying what changed. Assigning DataSource
 * stops write-back until DataBind runs again, so callers set DataSource first and then call
 * DataBind.
 */
using System;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
  public class ChartPaneTabPage : AdvancedTabPage
  {
    /// <summary>
    /// Gates write-back. While it is false, editor changes are not copied into the settings and no
    /// change event is raised.
    /// </summary>
    private bool FDataBinding = false;
    private OlapChartPaneSettings FDataSource = null;
    private readonly OlapChartPane FID;
    private System.ComponentModel.IContainer components;
    private AdvancedCheckEdit _ceChangeTitle;
    private AdvancedTextEdit _txtTitle;
    private AdvancedLabel _lblBackColor;
    private ColorEdit _ceBackColor;




    public ChartPaneTabPage(OlapChartPane aID)
    {
      FID = aID;
      InitializeComponent();
    }


    private void _ceChangeTitle_EditValueChanged(object sender, System.EventArgs e)
    {
      // The title box follows the switch even before binding, so loading ChangeTitle in DataBind
      // also enables or disables it.
      _txtTitle.Enabled = _ceChangeTitle.Checked;
      if (FDataBinding)
      {
        FDataSource.ChangeTitle = _ceChangeTitle.Checked;
        FireEventEditValueChanged(OlapChartSettingsChanged.ocscPaneTitle);
      }
    }

    private static readonly object EventEditValueChangedKey = new object();

    /// <summary>
    /// Raises the event only when a handler is stored under the key; the stored delegate combines
    /// all subscribed handlers.
    /// </summary>
    private void FireEventEditValueChanged(OlapChartSettingsChanged aEvent)
    {
      if (Events[EventEditValueChangedKey] != null)
      {
        ((EventHandler<EventArgsOlapChartSettingsChanged>)Events[EventEditValueChangedKey])(this,
          new EventArgsOlapChartSettingsChanged(aEvent)
        );
      }
    }


    public void DataBind()
    {
      _ceChangeTitle.Checked = FDataSource.ChangeTitle;
      _txtTitle.Text = FDataSource.TitleName;
      _ceBackColor.Color = FDataSource.ColorBack;
      // Set last, so the editor change events fired by the three assignments above are ignored.
      FDataBinding = true;
    }


    public OlapChartPaneSettings DataSource
    {
      get
      {
        return FDataSource;
      }
      set
      {
        FDataSource = value;
        // The new object has not been loaded into the editors yet, so edits must not reach it
        // until DataBind.
        FDataBinding = false;
      }
    }

    public OlapChartPane ID
    {
      get
      {
        return FID;
      }
    }


    public event EventHandler<EventArgsOlapChartSettingsChanged> EventEditValueChanged
    {
      add
      {
        Events.AddHandler(EventEditValueChangedKey, value);
      }
      remove
      {
        Events.RemoveHandler(EventEditValueChangedKey, value);
      }
    }



    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._ceChangeTitle = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
      this._txtTitle = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
      this._lblBackColor = new FormsFramework.Windows.Forms.AdvancedLabel();
      this._ceBackColor = new DevExpress.XtraEditors.ColorEdit();
      ((System.ComponentModel.ISupportInitialize)(this._ceChangeTitle.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._txtTitle.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _ceChangeTitle
      // 
      this._ceChangeTitle.Anchor = AnchorStyles.Left | AnchorStyles.Top;
      this._ceChangeTitle.AutoSize = false;
      this._ceChangeTitle.Location = new System.Drawing.Point(9, 9);
      this._ceChangeTitle.Name = "_ceChangeTitle";
      this._ceChangeTitle.ResourceID = "ChartPaneTabPage_ceChangeTitle_Text";
      this._ceChangeTitle.Size = new System.Drawing.Size(120, 18);
      this._ceChangeTitle.TabIndex = 0;
      this._ceChangeTitle.EditValueChanged += new System.EventHandler(_ceChangeTitle_EditValueChanged);
      // 
      // _txtTitle
      // 
      this._txtTitle.Anchor = AnchorStyles.Left | AnchorStyles.Top;
      this._txtTitle.AutoSize = false;
      this._txtTitle.Enabled = false;
      this._txtTitle.Location = new System.Drawing.Point(135, 9);
      this._txtTitle.Name = "_txtTitle";
      this._txtTitle.Size = new System.Drawing.Size(200, 20);
      this._txtTitle.TabIndex = 1;
      this._txtTitle.Text = "";
      this._txtTitle.EditValueChanged += new System.EventHandler((x, y) =>
      {
        if (FDataBinding)
        {
          FDataSource.TitleName = _txtTitle.Text;
          FireEventEditValueChanged(OlapChartSettingsChanged.ocscPaneTitle);
        }
      });
      // 
      // _lblBackColor
      // 
      this._lblBackColor.Anchor = AnchorStyles.Left | AnchorStyles.Top;
      this._lblBackColor.AutoSize = true;
      this._lblBackColor.Location = new System.Drawing.Point(9, 37);
      this._lblBackColor.Name = "_lblBackColor";
      this._lblBackColor.ResourceID = "ChartPaneTabPage_lblBackColor_Text";
      this._lblBackColor.Size = new System.Drawing.Size(120, 13);
      this._lblBackColor.TabIndex = 4;
      // 
      // _ceBackColor
      // 
      this._ceBackColor.Anchor = AnchorStyles.Left | AnchorStyles.Top;
      this._ceBackColor.AutoSize = false;
      this._ceBackColor.Location = new System.Drawing.Point(135, 35);
      this._ceBackColor.Name = "_ceBackColor";
      this._ceBackColor.Size = new System.Drawing.Size(200, 20);
      this._ceBackColor.TabIndex = 5;
      this._ceBackColor.EditValueChanged += new System.EventHandler((x, y) =>
      {
        if (FDataBinding)
        {
          FDataSource.ColorBack = _ceBackColor.Color;
          FireEventEditValueChanged(OlapChartSettingsChanged.ocscPaneBackColor);
        }
      });
      // 
      // ChartPaneTabPage
      // 
      this.Controls.Add(this._txtTitle);
      this.Controls.Add(this._lblBackColor);
      this.Controls.Add(this._ceBackColor);
      this.Controls.Add(this._ceChangeTitle);
      this.MinimumSize = new System.Drawing.Size(344, 64);
      this.Name = "ChartPaneTabPage";
      ((System.ComponentModel.ISupportInitialize)(this._txtTitle.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._ceChangeTitle.Properties)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
