using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FormsFramework;
using FormsFramework.Windows.Forms;

namespace LorsaZo.Windows.Forms
{
	public class ScheduleEditForm : FormsFramework.Windows.Forms.AdvancedForm
	{
        #region Fields

        private readonly Business.ScheduleClass _schedule;
        private bool _readOnly;
        private int? _reportUserID;
        private bool _rolesChanged;
        private bool _usersChanged;
        private System.ComponentModel.IContainer components;

        #endregion

		#region Public methods

        public ScheduleEditForm(Business.ScheduleClass aSchedule, bool aReadOnly)
            : this(aSchedule, null, aReadOnly)
        {
			_dmcScheduleUsers.ReadOnly = _dmcScheduleRoles.ReadOnly = aReadOnly;
            _dmcScheduleUsers.ResourceAssembly = GetType().Assembly;
            _dmcScheduleRoles.ResourceAssembly = GetType().Assembly;
            _dmcScheduleUsers.EventCellValueChanged += new EventHandlerBOValueChanged(ScheduleUsers_CellValueChanged);
            _dmcScheduleRoles.EventCellValueChanged += new EventHandlerBOValueChanged(ScheduleRoles_CellValueChanged);
            _pnlUsersRoles.Visible = true;
        }

        public ScheduleEditForm(Business.ScheduleClass aSchedule, int? aReportUserID, bool aReadOnly)
        {
            _readOnly = aReadOnly;
            InitializeComponent();
            _tpReportUsers.Text = "Users";
            _tpRoles.Text = "Roles";
            _cblDays.Enabled = !(_spHours.Properties.ReadOnly = _teTill.Properties.ReadOnly = _chbEvery.Properties.ReadOnly = _teOccurrenceTime.Properties.ReadOnly = aReadOnly);
            _apButtons.ResourceAssembly = typeof(LorsaZoDefs).Assembly;
            _apButtons.DataBind();
            _apButtons.Actions.Visible(FixedCommand.Cancel, !aReadOnly);
            _schedule = aSchedule;
            _reportUserID = aReportUserID;
            if (aReportUserID != null)
            {
                Height -= _pnlUsersRoles.Height;
            }
            if (aSchedule.Type == Business.ScheduleBroadcastType.sbtCub)
            {
                int ltHeight = _gcFormat.Height;
                _gcFormat.Visible = false;
                _apFilter.Height -= ltHeight;
                _pnlUsersRoles.Location = new System.Drawing.Point(_pnlUsersRoles.Location.X, _pnlUsersRoles.Location.Y - ltHeight);
                Height -= ltHeight;
            }

            LoadSchedule();
        }

		#endregion

        #region Event handlers

        private void _chbEvery_CheckedChanged(object sender, EventArgs e)
        {
            _spHours.Enabled = _teTill.Enabled = _chbEvery.Checked;
        }

        private void ScheduleRoles_CellValueChanged(FormsFramework.Common.EventArguments.EventArgsBOValueChanged e)
        {
            _rolesChanged = true;
        }

        private void ScheduleUsers_CellValueChanged(FormsFramework.Common.EventArguments.EventArgsBOValueChanged e)
        {
            _usersChanged = true;
        }

        private void ScheduleFilter_ValueChanged(FormsFramework.Common.EventArguments.EventArgsBOValueChanged e)
        {
            if (e.Column == "RoleID")
            {
                _usersChanged = false;
                // activate save button
                _apButtons.Actions.Enable("Save", true);

                // fetch new users from role
                LoadRoleUsers((int)e.Value);
            }
        }
 
        #endregion

        #region Implementation

        private void LoadSchedule()
        {
            foreach (Business.ScheduleDay ltScheduleDay in _schedule.ScheduleDays)
            {
                _cblDays.Items.Add(ltScheduleDay, ltScheduleDay.Selected);
            }

            // occurrence time
            if (_schedule.Time != DateTime.MinValue)
            {
                _teOccurrenceTime.Time = _schedule.Time;
            }

            // repeat params
            if (_schedule.RepeatEvery > 0)
            {
                _chbEvery.Checked = true;
                _spHours.Value = _schedule.RepeatEvery;
                _teTill.Time = _schedule.EndTime;
            }
            else
            {
                _teTill.Time = DateTime.Now.Date;
            }

            // format
            if (_schedule.Type != Business.ScheduleBroadcastType.sbtCub)
            {
                Dictionary<Business.ScheduleFormatType, string> ltDataSource = new Dictionary<Business.ScheduleFormatType, string>();
                ltDataSource.Add(Business.ScheduleFormatType.sftNRP, "Native Report Format (NRP)");
                ltDataSource.Add(Business.ScheduleFormatType.sftXLSX, "Excel 2007 (XLSX)");
                _cbFormat.Properties.DataSource = ltDataSource;
                _cbFormat.Properties.DataBind();
                _cbFormat.EditValue = _schedule.Format;
            }
        }

        private bool SaveSchedule()
        {
            ControlErrorHide(_teTill);
            ControlErrorHide(_cblDays);
            if (_cblDays.CheckedItems.Count == 0)
            {
                ControlErrorShow(_cblDays, StringGet("ScheduleEditForm_ERROR_DaysCount"));
                return false;
            }
            if (_chbEvery.Checked)
            {
                if (_teTill.Time.TimeOfDay < _teOccurrenceTime.Time.TimeOfDay)
                {
                    ControlErrorShow(_teTill, StringGet("ScheduleEditForm_ERROR_TillLessThenFrom"));
                    return false;
                }
            }
            if (!_reportUserID.HasValue)
            {
                bool ltHasAssignedRole = false;
                foreach (Business.ScheduleRoleClass ltRole in ((System.Collections.IDictionary)_dmcScheduleRoles.DataSource).Values)
                {
                    if (ltRole.IsAssigned)
                    {
                        ltHasAssignedRole = true;
                        break;
                    }
                }
                if (!ltHasAssignedRole)
                {
                    foreach (Business.ScheduleUserClass ltUser in ((System.Collections.IDictionary)_dmcScheduleUsers.DataSource).Values)
                    {
                        if (ltUser.IsAssigned)
                        {
                            ltHasAssignedRole = true;
                            break;
                        }
                    }
                    if (!ltHasAssignedRole)
                    {
                        AdvancedMessageBox.Show(this,
                            "At least one Role or User must be selected in this tab.",
                            null, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return false;
                    }
                }
            }

            List<Business.ScheduleDay> ltScheduleDays = new List<Business.ScheduleDay>();
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem ltCheckedListBoxItem in _cblDays.Items)
            {
                ltScheduleDays.Add(new Business.ScheduleDay(((Business.ScheduleDay)ltCheckedListBoxItem.Value).Day, 
                    ltCheckedListBoxItem.CheckState == System.Windows.Forms.CheckState.Checked));
            }
            _schedule.ScheduleDays = ltScheduleDays;
            // occurrence time
            _schedule.Time = _teOccurrenceTime.Time;
            // repeat params
            if (_chbEvery.Checked)
            {
                _schedule.RepeatEvery = (short)_spHours.Value;
                _schedule.EndTime = _teTill.Time;
            }
            else
            {
                _schedule.RepeatEvery = 0;
            }
            // format
            if (_schedule.Type != Business.ScheduleBroadcastType.sbtCub)
            {
                _schedule.Format = (Business.ScheduleFormatType)(int)_cbFormat.EditValue;
            }
            _schedule.UserModified = MideLia.ActiveUserID;
            bool ltIsNew = _schedule.IsNew;
            if (!_schedule.IsNew)
            {
                _schedule.DirtyMark();
            }
            _schedule.Save();
            if (_reportUserID != null)
            {
                Business.ScheduleUserClass ltUser = new Business.ScheduleUserClass((int)_reportUserID);
                ltUser.ScheduleID = _schedule.ID;
                ltUser.IsAssigned = true;
                ltUser.DirtyMark();
                ltUser.Save();
            }
            else
            {
                if (_rolesChanged)
                {
                    if (ltIsNew)
                    {
                        foreach (Business.ScheduleRoleClass ltScheduleRole in ((System.Collections.IDictionary)_dmcScheduleRoles.DataSource).Values)
                        {
                            ltScheduleRole.ScheduleID = _schedule.ID;
                        }
                    }
                    _dmcScheduleRoles.DataSource.Save();
                }
                if (_usersChanged)
                {
                    if (ltIsNew)
                    {
                        foreach (Business.ScheduleUserClass ltScheduleUser in ((System.Collections.IDictionary)_dmcScheduleUsers.DataSource).Values)
                        {
                            ltScheduleUser.ScheduleID = _schedule.ID;
                        }
                    }
                    _dmcScheduleUsers.DataSource.Save();
                }
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            return true;
        }

        private void LoadRoleUsers(int aRoleID)
        {
            Business.RoleClass ltRole = new Business.RoleClass(aRoleID);
            ltRole.Fetch();
            _dmcScheduleUsers.DataSource = _schedule.IsNew ?
                ltRole.IsBindedToWindowsGroup ? (FrameworkBase.Business.IBusinessCollection)
                    new Business.ScheduleUsersClass(aRoleID, ltRole.WindowsGroupName, ltRole.WindowsDomain) :
                    new Business.ScheduleUsersClass(aRoleID) :
                ltRole.IsBindedToWindowsGroup ? (FrameworkBase.Business.IBusinessCollection)
                    new Business.ScheduleUsersClass(_schedule.ID, aRoleID, ltRole.WindowsGroupName, ltRole.WindowsDomain) :
                    new Business.ScheduleUsersClass(_schedule.ID, aRoleID);
            _dmcScheduleUsers.DataBind();
        }

        #endregion

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_reportUserID == null)
            {
                Business.RoleFilterClass ltFilter = new Business.RoleFilterClass();
                _dmcScheduleFilter.DataSource = ltFilter;
                _dmcScheduleFilter.DataBind();
                LoadRoleUsers(ltFilter.RoleID);
                if (_schedule.IsNew)
                {
                    _dmcScheduleRoles.DataSource = new Business.ScheduleRolesClass();
                }
                else
                {
                    _dmcScheduleRoles.DataSource = new Business.ScheduleRolesClass(_schedule.ID);
                }
                _dmcScheduleRoles.DataBind();
            }
        }

        #region Properties

        protected override System.Reflection.Assembly ResourceAssembly
        {
            get
            {
                return GetType().Assembly;
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleEditForm));
            this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
            this._apFilter = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._gcDay = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._cblDays = new FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox();
            this._lblOn = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._gcTime = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._teTill = new DevExpress.XtraEditors.TimeEdit();
            this._lblTill = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblHours = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._spHours = new DevExpress.XtraEditors.SpinEdit();
            this._chbEvery = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._lblEvery = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblOccurrenceTime = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._teOccurrenceTime = new DevExpress.XtraEditors.TimeEdit();
            this._gcFormat = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._cbFormat = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
            this._pnlUsersRoles = new FormsFramework.Windows.Forms.AdvancedPanel();
            this._tcMain = new FormsFramework.Windows.Forms.AdvancedTabControl();
            this._tpRoles = new DevExpress.XtraTab.XtraTabPage();
            this._dmcScheduleRoles = new FormsFramework.Windows.Forms.DMC.BusinessCollectionDMC();
            this._tpReportUsers = new DevExpress.XtraTab.XtraTabPage();
            this._dmcScheduleUsers = new FormsFramework.Windows.Forms.DMC.BusinessCollectionDMC();
            this._dmcScheduleFilter = new FormsFramework.Windows.Forms.DMC.BusinessObjectDMC("Config.ScheduleEditForm.ScheduleFilter.xml", ResourceAssembly);
            ((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._apFilter)).BeginInit();
            this._apFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcDay)).BeginInit();
            this._gcDay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cblDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcTime)).BeginInit();
            this._gcTime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._teTill.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._spHours.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chbEvery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._teOccurrenceTime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcFormat)).BeginInit();
            this._gcFormat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbFormat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlUsersRoles)).BeginInit();
            this._pnlUsersRoles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tcMain)).BeginInit();
            this._tcMain.SuspendLayout();
            this._tpRoles.SuspendLayout();
            this._tpReportUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // _apButtons
            // 
            this._apButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._apButtons.Border = new System.Drawing.Rectangle(13, 10, 0, 0);
            this._apButtons.ConfigurationFile = "Config.ScheduleEditForm.ScheduleEditFormButtons.xml";
            this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._apButtons.Location = new System.Drawing.Point(0, 393);
            this._apButtons.Name = "_apButtons";
            this._apButtons.Size = new System.Drawing.Size(397, 54);
            this._apButtons.TabIndex = 2;
            this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(delegate(FormsFramework.Common.EventArguments.EventArgsCustomButtonClick e)
				{
                    if (e.CommandKey.Equals(FormsFramework.FixedCommand.Save))
                    {
                        if (_readOnly || SaveSchedule())
                        {
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                            Close();
                        }
                    }
                    else if (e.CommandKey.Equals(FormsFramework.FixedCommand.Cancel))
                    {
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                        Close();
                    }
					return true;
				});
            // 
            // _apFilter
            // 
            this._apFilter.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._apFilter.Controls.Add(this._gcDay);
            this._apFilter.Controls.Add(this._gcTime);
            this._apFilter.Controls.Add(this._gcFormat);
            this._apFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this._apFilter.Location = new System.Drawing.Point(0, 0);
            this._apFilter.Name = "advancedPanel1";
            this._apFilter.Size = new System.Drawing.Size(397, 205);
            this._apFilter.TabIndex = 0;
            // 
            // _gcDay
            // 
            this._gcDay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._gcDay.Controls.Add(this._cblDays);
            this._gcDay.Controls.Add(this._lblOn);
            this._gcDay.Dock = System.Windows.Forms.DockStyle.Left;
            this._gcDay.IsResourceIDCustom = false;
            this._gcDay.Location = new System.Drawing.Point(0, 0);
            this._gcDay.Name = "_gcDay";
            this._gcDay.ResourceAssembly = ResourceAssembly;
            this._gcDay.ResourceID = "ScheduleEditForm_GcDay_Caption";
            this._gcDay.Size = new System.Drawing.Size(190, 153);
            this._gcDay.TabIndex = 0;
            // 
            // _cblDays
            // 
            this._cblDays.LeftCoord = 0;
            this._cblDays.Location = new System.Drawing.Point(41, 23);
            this._cblDays.Name = "_cblDays";
            this._cblDays.Size = new System.Drawing.Size(133, 122);
            this._cblDays.TabIndex = 1;
            this._cblDays.CheckOnClick = true;
            this._cblDays.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
            // 
            // _lblOn
            // 
            this._lblOn.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblOn.IsResourceIDCustom = false;
            this._lblOn.Location = new System.Drawing.Point(5, 26);
            this._lblOn.Name = "_lblOn";
            this._lblOn.Reference = null;
            this._lblOn.Size = new System.Drawing.Size(30, 18);
            this._lblOn.TabIndex = 0;
            this._lblOn.ResourceID = "ScheduleEditForm_LblOn_Text";
            // 
            // _gcTime
            // 
            this._gcTime.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._gcTime.Controls.Add(this._teTill);
            this._gcTime.Controls.Add(this._lblTill);
            this._gcTime.Controls.Add(this._lblHours);
            this._gcTime.Controls.Add(this._spHours);
            this._gcTime.Controls.Add(this._chbEvery);
            this._gcTime.Controls.Add(this._lblEvery);
            this._gcTime.Controls.Add(this._lblOccurrenceTime);
            this._gcTime.Controls.Add(this._teOccurrenceTime);
            this._gcTime.Dock = System.Windows.Forms.DockStyle.Right;
            this._gcTime.IsResourceIDCustom = false;
            this._gcTime.Location = new System.Drawing.Point(189, 0);
            this._gcTime.Name = "_gcTime";
            this._gcTime.ResourceAssembly = ResourceAssembly;
            this._gcTime.ResourceID = "ScheduleEditForm_GcTime_Caption";
            this._gcTime.Size = new System.Drawing.Size(208, 153);
            this._gcTime.TabIndex = 1;
            // 
            // _teTill
            // 
            this._teTill.EditValue = new System.DateTime(2008, 4, 11, 0, 0, 0, 0);
            this._teTill.Enabled = false;
            this._teTill.Location = new System.Drawing.Point(103, 75);
            this._teTill.Name = "_teTill";
            this._teTill.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._teTill.Properties.Mask.EditMask = "HH:mm";
            this._teTill.Size = new System.Drawing.Size(58, 20);
            this._teTill.TabIndex = 8;
            // 
            // _lblTill
            // 
            this._lblTill.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblTill.IsResourceIDCustom = false;
            this._lblTill.Location = new System.Drawing.Point(75, 78);
            this._lblTill.Name = "_lblTill";
            this._lblTill.Reference = null;
            this._lblTill.ResourceID = "ScheduleEditForm_LblTill_Text";
            this._lblTill.Size = new System.Drawing.Size(28, 17);
            this._lblTill.TabIndex = 7;
            // 
            // _lblHours
            // 
            this._lblHours.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblHours.IsResourceIDCustom = false;
            this._lblHours.Location = new System.Drawing.Point(166, 51);
            this._lblHours.Name = "_lblHours";
            this._lblHours.Reference = null;
            this._lblHours.ResourceID = "ScheduleEditForm_LblHours_Text";
            this._lblHours.Size = new System.Drawing.Size(78, 18);
            this._lblHours.TabIndex = 6;
            // 
            // _spHours
            // 
            this._spHours.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._spHours.Enabled = false;
            this._spHours.Location = new System.Drawing.Point(103, 49);
            this._spHours.Name = "_spHours";
            this._spHours.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._spHours.Properties.MaxValue = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this._spHours.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._spHours.Properties.Mask.EditMask = "D";
            this._spHours.Size = new System.Drawing.Size(58, 20);
            this._spHours.TabIndex = 5;
            // 
            // _chbEvery
            // 
            this._chbEvery.Location = new System.Drawing.Point(75, 51);
            this._chbEvery.Name = "_chbEvery";
            this._chbEvery.ResourceID = null;
            this._chbEvery.Size = new System.Drawing.Size(19, 19);
            this._chbEvery.TabIndex = 4;
            this._chbEvery.CheckedChanged += new System.EventHandler(this._chbEvery_CheckedChanged);
            // 
            // _lblEvery
            // 
            this._lblEvery.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblEvery.IsResourceIDCustom = false;
            this._lblEvery.Location = new System.Drawing.Point(8, 51);
            this._lblEvery.Name = "_lblEvery";
            this._lblEvery.Reference = null;
            this._lblEvery.ResourceID = "ScheduleEditForm_LblEvery_Text";
            this._lblEvery.Size = new System.Drawing.Size(78, 19);
            this._lblEvery.TabIndex = 3;
            // 
            // _lblOccurrenceTime
            // 
            this._lblOccurrenceTime.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblOccurrenceTime.IsResourceIDCustom = false;
            this._lblOccurrenceTime.Location = new System.Drawing.Point(8, 26);
            this._lblOccurrenceTime.Name = "_lblOccurrenceTime";
            this._lblOccurrenceTime.Reference = null;
            this._lblOccurrenceTime.ResourceID = "ScheduleEditForm_LblOccurrenceTime_Text";
            this._lblOccurrenceTime.Size = new System.Drawing.Size(95, 17);
            this._lblOccurrenceTime.TabIndex = 2;
            // 
            // _teOccurrenceTime
            // 
            this._teOccurrenceTime.EditValue = new System.DateTime(2008, 4, 11, 0, 0, 0, 0);
            this._teOccurrenceTime.Location = new System.Drawing.Point(103, 23);
            this._teOccurrenceTime.Name = "_teOccurrenceTime";
            this._teOccurrenceTime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._teOccurrenceTime.Properties.Mask.EditMask = "HH:mm";
            this._teOccurrenceTime.Size = new System.Drawing.Size(58, 20);
            this._teOccurrenceTime.TabIndex = 1;
            // 
            // _gcFormat
            // 
            this._gcFormat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._gcFormat.Controls.Add(this._cbFormat);
            this._gcFormat.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._gcFormat.IsResourceIDCustom = false;
            this._gcFormat.Location = new System.Drawing.Point(0, 154);
            this._gcFormat.Name = "_gcFormat";
            this._gcFormat.ResourceAssembly = ResourceAssembly;
            this._gcFormat.ResourceID = "ScheduleEditForm_GcFormat_Caption";
            this._gcFormat.Size = new System.Drawing.Size(190, 50);
            this._gcFormat.TabIndex = 2;
            // 
            // _cbFormat
            // 
            this._cbFormat.Location = new System.Drawing.Point(41, 23);
            this._cbFormat.Name = "_cbFormat";
            this._cbFormat.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._cbFormat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbFormat.Size = new System.Drawing.Size(165, 20);
            this._cbFormat.TabIndex = 0;
            // 
            // _pnlUsersRoles
            // 
            this._pnlUsersRoles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._pnlUsersRoles.Controls.Add(this._tcMain);
            this._pnlUsersRoles.Location = new System.Drawing.Point(0, 206);
            this._pnlUsersRoles.Name = "_pnlUsersRoles";
            this._pnlUsersRoles.Size = new System.Drawing.Size(397, 240);
            this._pnlUsersRoles.TabIndex = 1;
            this._pnlUsersRoles.Visible = false;
            // 
            // _tcMain
            // 
            this._tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tcMain.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this._tcMain.Location = new System.Drawing.Point(0, 0);
            this._tcMain.Name = "_tcMain";
            this._tcMain.SelectedTabPage = this._tpRoles;
            this._tcMain.ShowTabHeader = FormsFramework.TabHeaderShow.False;
            this._tcMain.Size = new System.Drawing.Size(397, 240);
            this._tcMain.TabIndex = 5;
            this._tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._tpRoles,
            this._tpReportUsers});
            // 
            // _tpRoles
            // 
            this._tpRoles.Controls.Add(this._dmcScheduleRoles);
            this._tpRoles.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this._tpRoles.Name = "_tpRoles";
            this._tpRoles.Size = new System.Drawing.Size(388, 209);
            // 
            // _dmcScheduleRoles
            // 
            this._dmcScheduleRoles.ConfigurationFile = "Config.ScheduleEditForm.ScheduleRoles.xml";
            this._dmcScheduleRoles.DeleteWarningSupressed = false;
            this._dmcScheduleRoles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dmcScheduleRoles.Location = new System.Drawing.Point(0, 0);
            this._dmcScheduleRoles.Name = "_dmcScheduleRoles";
            this._dmcScheduleRoles.SelectedRowIndex = int.MinValue;
            this._dmcScheduleRoles.Size = new System.Drawing.Size(388, 209);
            this._dmcScheduleRoles.TabIndex = 0;
            // 
            // _tpReportUsers
            // 
            this._tpReportUsers.Controls.Add(this._dmcScheduleUsers);
            this._tpReportUsers.Controls.Add(this._dmcScheduleFilter);
            this._tpReportUsers.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this._tpReportUsers.Name = "_tpReportUsers";
            this._tpReportUsers.Size = new System.Drawing.Size(388, 209);
            // 
            // _dmcScheduleUsers
            // 
            this._dmcScheduleUsers.ConfigurationFile = "Config.ScheduleEditForm.ScheduleUsers.xml";
            this._dmcScheduleUsers.DeleteWarningSupressed = false;
            this._dmcScheduleUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dmcScheduleUsers.Location = new System.Drawing.Point(0, 0);
            this._dmcScheduleUsers.Name = "_dmcScheduleUsers";
            this._dmcScheduleUsers.SelectedRowIndex = int.MinValue;
            this._dmcScheduleUsers.Size = new System.Drawing.Size(388, 209);
            this._dmcScheduleUsers.TabIndex = 10;
            // 
            // _dmcScheduleFilter
            // 
            this._dmcScheduleFilter.DataSource = null;
            this._dmcScheduleFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this._dmcScheduleFilter.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this._dmcScheduleFilter.Location = new System.Drawing.Point(0, 0);
            this._dmcScheduleFilter.Name = "_dmcScheduleFilter";
            this._dmcScheduleFilter.Size = new System.Drawing.Size(494, 40);
            this._dmcScheduleFilter.SizeMode = FormsFramework.SizeMode.Auto;
            this._dmcScheduleFilter.TabIndex = 9;
            this._dmcScheduleFilter.EventValueChanged += new FormsFramework.EventHandlerEditFormBOValueChanged(this.ScheduleFilter_ValueChanged);
            // 
            // ScheduleEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 500);
            this.Controls.Add(this._pnlUsersRoles);
            this.Controls.Add(this._apFilter);
            this.Controls.Add(this._apButtons);
            this.Name = "ScheduleEditForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            this.ResourceID = "ScheduleEditForm_Caption";
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            ((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._apFilter)).EndInit();
            this._apFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcDay)).EndInit();
            this._gcDay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cblDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcTime)).EndInit();
            this._gcTime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._teTill.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._spHours.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chbEvery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._teOccurrenceTime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcFormat)).EndInit();
            this._gcFormat.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._cbFormat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlUsersRoles)).EndInit();
            this._pnlUsersRoles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tcMain)).EndInit();
            this._tcMain.ResumeLayout(false);
            this._tpRoles.ResumeLayout(false);
            this._tpReportUsers.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

        private FormsFramework.Windows.Forms.DMC.ActionPanel _apButtons;
        private FormsFramework.Windows.Forms.AdvancedPanel _apFilter;
        private FormsFramework.Windows.Forms.AdvancedGroupControl _gcDay;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckedListBox _cblDays;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblOn;
        private FormsFramework.Windows.Forms.AdvancedGroupControl _gcTime;
        private DevExpress.XtraEditors.TimeEdit _teTill;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblTill;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblHours;
        private DevExpress.XtraEditors.SpinEdit _spHours;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _chbEvery;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblEvery;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblOccurrenceTime;
        private DevExpress.XtraEditors.TimeEdit _teOccurrenceTime;
        private FormsFramework.Windows.Forms.AdvancedGroupControl _gcFormat;
        private FormsFramework.Windows.Forms.Editors.AdvancedComboBox _cbFormat;
        private FormsFramework.Windows.Forms.AdvancedPanel _pnlUsersRoles;
        private FormsFramework.Windows.Forms.AdvancedTabControl _tcMain;
        private DevExpress.XtraTab.XtraTabPage _tpRoles;
        private FormsFramework.Windows.Forms.DMC.BusinessCollectionDMC _dmcScheduleRoles;
        private DevExpress.XtraTab.XtraTabPage _tpReportUsers;
        private FormsFramework.Windows.Forms.DMC.BusinessCollectionDMC _dmcScheduleUsers;
        private FormsFramework.Windows.Forms.DMC.BusinessObjectDMC _dmcScheduleFilter;
    }
}
