/*
 * Grid editor for a collection of web site identities, built on BusinessCollectionDMC. Initialize
 * binds the collection and picks an editable or read-only layout from CanEdit, so CanEdit must be
 * set before calling it. The save and delete handlers keep the Delete and Save actions enabled
 * only while the list has entries. A save is cancelled when an equal identity already exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using InstallFramework.Business;

namespace InstallFramework.Windows.Forms
{
  public class WebSiteIdentityEdit : AdvancedUserControl
  {
    #region Public Constructors

    public WebSiteIdentityEdit()
    {
      InitializeComponent();

      // The grid loads its resources from the framework assembly, while the control's own
      // ResourceAssembly returns InstallFrameworkDefs.RESOURCE_ASSEMBLY.
      _dmcMain.ResourceAssembly = InstallFrameworkDefs.FRAMEWORK_ASSEMBLY;

      _dmcMain.EventAfterSave += DmcMain_EventAfterSave;
      _dmcMain.EventAfterDelete += DmcMain_EventAfterDelete;

      _dmcMain.EventBeforeSave += DmcMain_EventBeforeSave;
    }

    #endregion Public Constructors

    #region Protected Properties

    [Browsable(false)]
    protected override Assembly ResourceAssembly
    {
      get { return InstallFrameworkDefs.RESOURCE_ASSEMBLY; }
    }

    #endregion Protected Properties

    #region Private Methods

    /// <summary>
    /// Removes the deleted object from the bound list and then rebinds. When the last entry is
    /// removed, Delete and Save are disabled until a later save re-enables them.
    /// </summary>
    private void DmcMain_EventAfterDelete(EventArgsBOAfter aEventArgs)
    {
      IList dataSource = (IList)_dmcMain.DataSource;
      dataSource.Remove(aEventArgs.BusinessObject);

      if (dataSource.Count == 0)
      {
        _dmcMain.Actions.Enable(FixedCommand.Delete, false);
        _dmcMain.Actions.Enable(FixedCommand.Save, false);
      }

      _dmcMain.DataBind();
    }

    private void DmcMain_EventAfterSave(EventArgsBOAfter aEventArgs)
    {
      _dmcMain.Actions.Enable(FixedCommand.Delete);
      _dmcMain.Actions.Enable(FixedCommand.Save);
    }

    /// <summary>
    /// Compares the object with every entry except the last; with three entries only indices 0 and
    /// 1 are checked, so the last row is never matched against itself. A match shows an error and
    /// sets CancelRequire.
    /// </summary>
    private void DmcMain_EventBeforeSave(EventArgsBOBefore aEventArgs)
    {
      WebSiteIdentityBO wsIdentity = (WebSiteIdentityBO)aEventArgs.BusinessObject;

      IList dataSource = (IList)_dmcMain.DataSource;
      for (int i = 0, iLast = dataSource.Count - 1; i < iLast; i++)
      {
        WebSiteIdentityBO storedwsIdentity = (WebSiteIdentityBO)dataSource[i];
        if (storedwsIdentity.Equals(wsIdentity))
        {
          AdvancedMessageBox.Show(this, Strings.Error_WebSiteIdentityNotUnique, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
          aEventArgs.CancelRequire = true;
          return;
        }
      }

      aEventArgs.CancelRequire = false;
    }

    private void InitializeComponent()
    {
      _dmcMain = new BusinessCollectionDMC();
      _gbMain = new GroupBox();
      _gbMain.SuspendLayout();
      SuspendLayout();

      _dmcMain.Dock = DockStyle.Fill;
      _dmcMain.Location = new Point(5, 18);
      _dmcMain.Name = "_dmcMain";
      _dmcMain.SelectedRowIndex = -999999;
      _dmcMain.Size = new Size(368, 245);
      _dmcMain.TabIndex = 0;

      _gbMain.Controls.Add(_dmcMain);
      _gbMain.Dock = DockStyle.Fill;
      _gbMain.Location = new Point(0, 0);
      _gbMain.Name = "_gbMain";
      _gbMain.Padding = new Padding(5);
      _gbMain.Size = new Size(378, 268);
      _gbMain.TabIndex = 1;
      _gbMain.TabStop = false;
      _gbMain.Text = "";

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_gbMain);
      Name = "WebSiteIdentityEdit";
      Size = new Size(378, 268);
      _gbMain.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion Private Methods

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Protected Methods

    #region Fields

    private bool _CanEdit = true;

    private string _TitleResourceID;

    private IContainer components;
    private BusinessCollectionDMC _dmcMain;
    private GroupBox _gbMain;

    #endregion Fields

    #region Public Methods

    /// <summary>
    /// Starts the editor with an empty WebSiteIdentityBC.
    /// </summary>
    public void Initialize()
    {
      Initialize(new WebSiteIdentityBC());
    }

    /// <summary>
    /// Delete and Save are enabled here only when the collection starts non-empty; otherwise they
    /// keep the grid's default state until a save.
    /// </summary>
    public void Initialize(WebSiteIdentityBC aIdentities)
    {
      _dmcMain.DataSource = aIdentities;
      _dmcMain.ConfigurationFile = _CanEdit ? "Config.WebSiteIdentity_Editable.xml" : "Config.WebSiteIdentity_NonEditable.xml";
      _dmcMain.DataBind();

      if (aIdentities.Count > 0)
      {
        _dmcMain.Actions.Enable(FixedCommand.Delete);
        _dmcMain.Actions.Enable(FixedCommand.Save);
      }
    }

    #endregion Public Methods

    #region Properties

    [Category("Appearance")]
    public bool CanEdit
    {
      get { return _CanEdit; }
      set { _CanEdit = value; }
    }

    [Browsable(false)]
    public WebSiteIdentityBC Identities
    {
      // Returns null if the data source is missing or is not a WebSiteIdentityBC.
      get { return _dmcMain.DataSource as WebSiteIdentityBC; }
    }

    [Category("Appearance")]
    public string TitleResourceID
    {
      get { return _TitleResourceID; }
      set
      {
        _TitleResourceID = value;
        // The title is resolved through StringGet only at run time; in the designer the group box
        // text is left unchanged.
        if (!DesignMode)
        {
          _gbMain.Text = StringGet(value);
        }
      }
    }

    #endregion Properties
  }
}
