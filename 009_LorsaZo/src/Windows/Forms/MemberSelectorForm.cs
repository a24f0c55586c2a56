/*
 * Shows a modal dialog that hosts a MemberSelectorUC for picking members of an OLAP hierarchy or
 * level. The constructor only stores its arguments. The actual data load (DataInit) runs in
 * OnShown, so the window appears before the possibly slow metadata fetch. Save and Cancel start
 * disabled. The user control turns Save on and off through EventSaveEnable, and Cancel is enabled
 * once loading ends. Callers read IsDirty and XmlConfiguration after the dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using FrameworkBase;
using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata;

using LorsaZo.Log;
using LorsaZo.EventArguments;
using LorsaZo.Olap.Designer;
using FrameworkBase.Log;

namespace LorsaZo.Windows.Forms
{
    public class MemberSelectorForm : AdvancedForm
    {
        #region fields
        /// <summary>
        /// Constructor arguments are kept here unchanged until OnShown passes them all to DataInit.
        /// </summary>
        private OlapMetadataObjectBase _Item = null;
        private XmlNode _ParentNode = null;
        private XmlNode _XmlConfiguration = null;
        private OlapDimensionCollectionBase _Dimensions = null;
        private OlapMeasureCollectionBase _Measures = null;
        private OlapMemberCollectionBase _CalculatedMembers = null;
        private DesignerPropertyCollection _Properties = null;
        private bool _OnlyOneLevelSelect = false;
        private bool _GenerateMode = false;
        private bool _ShowKeyRangeParentChildLevels = false;
        private List<OlapMetadataObjectBase> _DennyLevels = null;

        private MemberSelectorUC _ucMemberSelector;
        private ActionPanel _apButtons;
        private AdvancedPanel _pnlBottomHolder;

        #endregion//fields

        #region constructors

        public MemberSelectorForm(OlapMetadataObjectBase aItem,
            XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions,
            OlapMeasureCollectionBase aMeasures, OlapMemberCollectionBase aCalculatedMembers,
            DesignerPropertyCollection aProperties, bool aShowFilter, bool aShowSorting, bool aShowOptions, bool aOnlyOneLevelSelect, bool aGenerateMode, bool aShowKeyRangeParentChildLevels, bool aOpenedFromFilterOrSorting, List<OlapMetadataObjectBase> aDennyLevels)
        {
            InitializeComponent();
            _ucMemberSelector.Initialize(aShowFilter, aShowSorting, aShowOptions, aOpenedFromFilterOrSorting);
            SetTitle(aItem);
            _Item = aItem;
            _ParentNode = aParentNode;
            _XmlConfiguration = aXmlConfiguration;
            _Dimensions = aDimensions;
            _Measures = aMeasures;
            _CalculatedMembers = aCalculatedMembers;
            _Properties = aProperties;
            _OnlyOneLevelSelect = aOnlyOneLevelSelect;
            _GenerateMode = aGenerateMode;
            _ShowKeyRangeParentChildLevels = aShowKeyRangeParentChildLevels;
            _DennyLevels = aDennyLevels;
        }

        #endregion//constructors

        #region methods
        #region private
        /// <summary>
        /// Expects aItem to be a hierarchy or a level, because both captions are read without a
        /// null check. The form Text acts as a format string, and its placeholder gets the caption:
        /// dimension "Time" with hierarchy "Time" gives "Time", while dimension "Time" with
        /// hierarchy "Calendar" gives "Time/Calendar".
        /// </summary>
        private void SetTitle(OlapMetadataObjectBase aItem)
        {
            OlapHierarchyObjectBase h = null;
            OlapDimensionObjectBase d = null;
            if (aItem is OlapHierarchyObjectBase)
            {
                h = (OlapHierarchyObjectBase)aItem;
                d = (OlapDimensionObjectBase)h.ParentObject;
            }
            else
                if (aItem is OlapLevelObjectBase)
                {
                    OlapLevelObjectBase l = (OlapLevelObjectBase)aItem;
                    h = (OlapHierarchyObjectBase)l.ParentObject;
                    d = (OlapDimensionObjectBase)h.ParentObject;
                }
            Text = string.Format(Text, d.Caption == h.Caption ? h.Caption : d.Caption + "/" + h.Caption);

            _apButtons.ResourceAssembly = ResourceAssembly;
            _apButtons.DataBind();
            // Both buttons stay disabled while loading. Save is later toggled by EventSaveEnable,
            // and Cancel is enabled in the finally block of OnShown.
            _apButtons.Actions.Enable(FixedCommand.Save, false);
            _apButtons.Actions.Enable(FixedCommand.Cancel, false);

            AcceptButton = _apButtons.AcceptButton;
            CancelButton = _apButtons.CancelButton;
        }
        #endregion//private
        #endregion//methods

        #region Event Handler Methods
        private void _ucMemberSelector_EventAcceptButtonChange(object aSender, EventArgsAcceptButtonChange aEventArgs)
        {
            // When Apply is false, Enter goes back to the panel's own accept button.
            AcceptButton = aEventArgs.Apply ? aEventArgs.AcceptButton : _apButtons.AcceptButton;
        }

        private void _ucMemberSelector_EventSaveEnable(object aSender, EventArgsSaveEnable aEventArgs)
        {
            _apButtons.Actions.Enable(FixedCommand.Save, aEventArgs.SaveEnable);
        }

        protected override void OnLocationChanged(EventArgs aEventArgs)
        {
            base.OnLocationChanged(aEventArgs);
            // Works out where the control's find window should open, beside this form, and hands
            // it the position. Example with a 1920-wide working area, minimum width 396, Left 1400
            // and Right 1796: the right space is 1920-1796-10-396 = -282, the left space is
            // 1400-10-396 = 994, so x = 994 and y = Top + 53.
            System.Drawing.Rectangle r = Screen.GetWorkingArea(this);
            int l = r.Width - Right - 10 - this.MinimumSize.Width; //right space
            int m = Left - 10 - this.MinimumSize.Width; //left space
            int x = l > 0 ? Right + 10 : (m > 0 ? m : 300);
            // If the window fits on neither side, both coordinates fall back to 300.
            int y = l > 0 || m > 0 ? Location.Y + 53 : 300;

            _ucMemberSelector.MemberSelectorFindFormLocationSet(x, y);
        }

        #region overriden
        protected override void OnShown(EventArgs aEventArgs)
        {
            base.OnShown(aEventArgs);
            // Lets the just-shown form paint before the blocking load starts.
            Application.DoEvents();

            base.CursorSwitch(Cursors.WaitCursor);
            try
            {
                _ucMemberSelector.DataInit(_Item, _ParentNode, _XmlConfiguration, _Dimensions, _Measures, _CalculatedMembers, _Properties, _OnlyOneLevelSelect, _GenerateMode, _ShowKeyRangeParentChildLevels, _DennyLevels);
            }
            catch (Exception e)
            {
                // Only connection-type failures (remoting, web, socket, SOAP) found anywhere in
                // the inner chain are handled here. They are reported, logged, and the dialog
                // closes. Any other exception is rethrown.
                Exception inner = ExceptionUtils.InnerAnyOfFind(e,
                    FrameworkBaseDefs.TYPE_RemotingException,
                    FrameworkBaseDefs.TYPE_WebException,
                    FrameworkBaseDefs.TYPE_SocketException,
                    FrameworkBaseDefs.TYPE_SoapException);
                if (inner != null)
                {
                    AdvancedMessageBox.Show(this, StringGet("AdomdErrorResponseException_ErrorOccured"), null, MessageBoxButtons.OK, MessageBoxIcon.Error, e.Message);
                    Close();
                    AlviRen.Instance.Write(new LogRecord("MemberSelectorForm.OnShown", LogLevel.Error, "_ucMemberSelector.DataInit() failed", e));
                    return;
                }
                throw;
            }
            finally
            {
                // Runs on success, on the handled close and on rethrow alike, so the cursor is
                // always restored.
                base.CursorRestore();
                _apButtons.Actions.Enable(FixedCommand.Cancel, true);
            }
        }
        #endregion//overriden

        #region public
        /// <summary>
        /// Both properties simply forward to the hosted control, which owns the edit state and the
        /// resulting configuration.
        /// </summary>
        public bool IsDirty { get { return _ucMemberSelector.IsDirty; } set { _ucMemberSelector.IsDirty = value; } }
        public XmlNode XmlConfiguration { get { return _ucMemberSelector.XmlConfiguration; } }
        #endregion//public
        #endregion //Event Handler Methods

        #region InitializeComponent
        private void InitializeComponent()
        {
            this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
            this._ucMemberSelector = new LorsaZo.Windows.Forms.MemberSelectorUC();
            this._pnlBottomHolder = new FormsFramework.Windows.Forms.AdvancedPanel();
            ((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
            this._ucMemberSelector.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pnlBottomHolder)).BeginInit();
            this._pnlBottomHolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // _apButtons
            // 
            this._apButtons.Border = new System.Drawing.Rectangle(13, 10, 0, 0);
            this._apButtons.ConfigurationFile = "Windows.Forms.Config.MemberSelectorForm.xml";
            this._apButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this._apButtons.Location = new System.Drawing.Point(178, 0);
            this._apButtons.MinimumSize = new System.Drawing.Size(172, 24);
            this._apButtons.Name = "_apButtons";
            this._apButtons.Size = new System.Drawing.Size(172, 40);
            this._apButtons.TabIndex = 10;
            this._apButtons.EventButtonClick += delegate(FormsFramework.Common.EventArguments.EventArgsCustomButtonClick aEventArgs)
            {
                if (aEventArgs.CommandKey.Equals(FixedCommand.Save))
                {
                    if (!_ucMemberSelector.DataValidityCheck()) return null;
                    if (!this._ucMemberSelector.CanClose()) return null;
                    DialogResult = DialogResult.OK;
                }
                return null;

            };
            // 
            // _ucMemberSelector
            // 
            this._ucMemberSelector.AutoSize = true;
            this._ucMemberSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ucMemberSelector.Location = new System.Drawing.Point(0, 0);
            this._ucMemberSelector.Name = "_ucMemberSelector";
            this._ucMemberSelector.TabIndex = 0;
            this._ucMemberSelector.EventAcceptButtonChange += new System.EventHandler<LorsaZo.EventArguments.EventArgsAcceptButtonChange>(this._ucMemberSelector_EventAcceptButtonChange);
            this._ucMemberSelector.EventSaveEnable += new System.EventHandler<LorsaZo.EventArguments.EventArgsSaveEnable>(this._ucMemberSelector_EventSaveEnable);
            // 
            // _pnlBottomHolder
            // 
            this._pnlBottomHolder.Controls.Add(this._apButtons);
            this._pnlBottomHolder.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._pnlBottomHolder.Location = new System.Drawing.Point(0, 472);
            this._pnlBottomHolder.Name = "_pnlBottomHolder";
            this._pnlBottomHolder.Size = new System.Drawing.Size(350, 40);
            this._pnlBottomHolder.TabIndex = 1;
            // 
            // MemberSelectorForm
            // 
            this.ClientSize = new System.Drawing.Size(411, 574);
            this.Controls.Add(this._ucMemberSelector);
            this.Controls.Add(this._pnlBottomHolder);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(396, 601);
            this.Name = "MemberSelectorForm";
            this.ResourceID = "MemberSelectorForm_FormCaption_Text";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
            this._ucMemberSelector.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pnlBottomHolder)).EndInit();
            this._pnlBottomHolder.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
