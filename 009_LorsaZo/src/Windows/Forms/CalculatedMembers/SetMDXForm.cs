/*
 * Shows a dialog where the user names a calculated set and writes its MDX, and closes it with OK
 * only after the input passes checks. The constructor keeps the full set collection and the
 * hierarchy of the set being edited, loads the action buttons from an XML config chosen by new
 * versus edit, and fills the MDX editor with cube metadata. On Save, the name becomes an ID, the
 * MDX is test-run to find the hierarchies it spans, and the ID is checked for a clash. Back and
 * Cancel both close with Cancel, and Back records which of the two was pressed.
 */
using DevExpress.XtraEditors;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms.AdvancedMDXEditor;
using OlapFramework;
using OlapFramework.Olap.Metadata;
using System;
using System.Windows.Forms;
using FrameworkBase.Utils;
using OlapFramework.AdomdClient;
using OlapFramework.Exceptions;

namespace LorsaZo.Windows.Forms.CalculatedMembers
{
	public class SetMDXForm : AdvancedForm
	{
		#region FIELDS

		private bool _viewOnly;
		private readonly OlapSetCollectionBase _sets;
		private readonly string _uniqueID;
		private readonly string _id;
		private readonly OlapHierarchyObjectBase _member;
		private readonly OlapSetType _setType;

		/// <summary>
		/// True only when the Back button closed the dialog; Cancel resets it to false.
		/// </summary>
		private bool _back;
		private string _hierarchy;
		
		#endregion

		#region CONSTRUCTOR

		public SetMDXForm(OlapMetadataCollectionBase aCubes, OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures, OlapSetCollectionBase aSets, OlapSetCollectionBase aAllSets,
			string aUniqueID, string aID, OlapHierarchyObjectBase aHierarchy, OlapSetType aSetType, bool aIsNew)
		{
			// Validation and duplicate checks use the full set collection, while the narrower
			// aSets only feeds the MDX editor further down.
			_sets = aAllSets;
			_uniqueID = aUniqueID;
			_id = aID;
			_member = aHierarchy;
			// Hierarchy starts as the edited set's hierarchy ID, or null for a new set, and
			// VerifySet later overwrites it.
			SetHierarchy(aHierarchy == null ? null : (aHierarchy as OlapMetadataObjectBase).ID);
			_setType = aSetType;

			this.InitializeComponent();
			this.SuspendLayout();
			try
			{
				_txtMemberName.Text = StringGet("Common_SetNameDefault");
				this.Text = StringGet("SetMDXForm_FormSetCaption_Text");
				this.MandatoryControlsPrepare(new Control[] { _txtMemberName });	

				// A new set gets the "New" button layout and an existing one the "Edit" layout,
				// both loaded from embedded config resources.
				_apMain.ConfigurationFile = string.Concat("Windows.Forms.CalculatedMembers.Config.", aIsNew ? "CalculatedMemberButtonsNew.xml" : "CalculatedMemberButtonsEdit.xml");
				_apMain.ResourceAssembly = ResourceAssembly;
				_apMain.DataBind();
				_apMain.Actions.Enable("Next", false);
			}
			finally
			{
				this.ResumeLayout(true);
			}

			_ameMDXEditor.DataInit(aCubes, aDimensions, aMeasures, aSets, false);
			// Lets Escape trigger the action panel's cancel button.
			CancelButton = _apMain.CancelButton;
		}
		#endregion

		#region PRIVATE METHODS
		#region SetExists
		private bool SetExists(string aID)
		{
			// Keeping the ID the set was opened with is not a clash, so only a changed ID is
			// looked up.
			if (_id != aID)
				return CalculatedMemberUtils.SetExists(this, _sets, _uniqueID, aID, _setType);
			return false;
		}
		#endregion

		#region VerifySet
		private bool VerifySet(string aID)
		{
			// Cleared first so that a failed MDX run leaves Hierarchy null.
			_hierarchy = null;
			try
			{
				// Test-runs the MDX and returns the hierarchies its result spans; only exactly one
				// is accepted.
				var hierarchies = OlapFramework.Olap.MDX.MDXExecuter.Instance.TestForCalculatedSet(_sets, aID, null, _ameMDXEditor.MDX);
				if (hierarchies.Count == 1)
				{
					_hierarchy = hierarchies[0];
					if (Hierarchy == "[Measures]")
					{
						AdvancedMessageBox.Show(this, StringGet("SetMDXForm_MSG_Hierarchy_Measure"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
					// When editing an existing set that has a known hierarchy, the MDX may not
					// move it to another one. Hierarchy keeps the tested value even when this or
					// the Measures check rejects it.
					if(!string.IsNullOrEmpty(_uniqueID) && this._member != null && Hierarchy != ((OlapMetadataObjectBase)this._member).ID)
					{
						AdvancedMessageBox.Show(this, StringGet("SetMDXForm_MSG_Hierarchy_NotChange", ((OlapMetadataObjectBase)this._member).Caption), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
					return true;
				}
				if (hierarchies.Count == 0)
				{
					AdvancedMessageBox.Show(this, StringGet("SetMDXForm_MSG_Hierarchy_Empty"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				if (hierarchies.Count > 1)
				{
					AdvancedMessageBox.Show(this, StringGet("SetMDXForm_MSG_Hierarchy_More"), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (ExceptionOlapMDXBase ex)
			{
				// Looks through the exception chain for a server error, whose text is shown as a
				// second message line.
				var inner = ExceptionUtils.InnerAnyOfFind(ex, typeof(AdomdErrorResponseException), typeof(ExceptionASReturnedErrorsInMDDataSet));
				if (inner != null)
				{
					string additionalText = null;
					if (inner is AdomdErrorResponseException)
					{
						additionalText = inner.Message;
					}
					else if (inner is ExceptionASReturnedErrorsInMDDataSet)
					{
						var specificInner = (ExceptionASReturnedErrorsInMDDataSet)inner;
						// Uses the collected server error text when the list has entries, else the
						// exception's own message.
						additionalText = specificInner.Errors is {Count: > 0}
							? specificInner.ErrorsTextGet()
							: specificInner.Message;
					}
					AdvancedMessageBox.Show(this, new[] { StringGet("Common_MSG_ExceptionMDXExecution_Set"), additionalText }, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					AdvancedMessageBox.Show(this, StringGet("Common_MSG_ExceptionMDXExecution_Set"), null, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			// Reached for zero or several hierarchies and for failed MDX runs; exceptions of other
			// types are not caught here.
			return false;
		}
		#endregion
		#endregion

		#region PUBLIC PROPERTIES

		public bool Back
		{
			get { return _back; }
		}

		private void SetBack(bool aValue)
		{
			_back = aValue;
		}

		public string Hierarchy
		{
			get { return _hierarchy; }
		}

        private void SetHierarchy(string aValue)
        {
            _hierarchy = aValue;
        }

        public string SetName
		{
			get {return _txtMemberName.Text;}
			set { _txtMemberName.Text = value; }
		}

		public bool SetNameEnabled
		{
			get { return _txtMemberName.Enabled; }
			set { _txtMemberName.Enabled = value; }
		}

		public string MDX
		{
			get { return _ameMDXEditor.MDX; }
			set { _ameMDXEditor.MDX = value; }
		}

		/// <summary>
		/// Besides locking the name and editor, view-only mode makes Save close with OK without any
		/// checks.
		/// </summary>
		public bool ViewOnly
		{
			get { return _viewOnly; }
			set
			{
				_viewOnly = value;
				_txtMemberName.Properties.ReadOnly = _viewOnly;
				_ameMDXEditor.ViewOnly = _viewOnly;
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
			this._apMain = new ActionPanel();
			this._lblMemberName = new AdvancedLabel();
			this._txtMemberName = new AdvancedTextEdit();
			this._ameMDXEditor = new AdvancedMDXEditor();
			((System.ComponentModel.ISupportInitialize)(this._apMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _apMain
			// 
			this._apMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._apMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apMain.Name = "_apMain";
			this._apMain.Size = new System.Drawing.Size(784, 39);
			this._apMain.TabIndex = 3;
			this._apMain.EventButtonClick += delegate(EventArgsCustomButtonClick e)
			{
				if (e.CommandKey.Equals("Back"))
				{
					SetBack(true);
					DialogResult = DialogResult.Cancel;
					Close();
				}
				else if (e.CommandKey.Equals(FixedCommand.Save))
				{
					if (!_viewOnly)
					{
						if (!MandatoryControlsCheck())
							return null;
						var id = OlapFrameworkDefs.CALCULATED_SET_ID_GET(SetName);
						if (!VerifySet(id))
							return null;
						if (SetExists(id))
							return null;
					}
					DialogResult = DialogResult.OK;
					Close();
				}
				else if (e.CommandKey.Equals(FixedCommand.Cancel))
				{
					SetBack(false);
					DialogResult = DialogResult.Cancel;
					Close();
				}
				return null;
			};
			// 
			// _lblMemberName
			// 
			this._lblMemberName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
			this._lblMemberName.AutoSize = false;
			this._lblMemberName.Location = new System.Drawing.Point(9, 11);
			this._lblMemberName.Name = "_lblMemberName";
			this._lblMemberName.ResourceID = "Common_Caption_SetName";
			this._lblMemberName.Size = new System.Drawing.Size(87, 13);
			this._lblMemberName.TabIndex = 0;
			// 
			// _txtMemberName
			// 
			this._txtMemberName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._txtMemberName.AutoSize = false;
			this._txtMemberName.Location = new System.Drawing.Point(107, 9);
			this._txtMemberName.Size = new System.Drawing.Size(463, 20);
			this._txtMemberName.Name = "_txtMemberName";
			this._txtMemberName.TabIndex = 1;
			// 
			// _ameMDXEditor
			// 
			this._ameMDXEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this._ameMDXEditor.Location = new System.Drawing.Point(6, 35);
			this._ameMDXEditor.Name = "_ameMDXEditor";
			this._ameMDXEditor.Size = new System.Drawing.Size(832, 497);
			this._ameMDXEditor.TabIndex = 2;
			// 
			// SetMDXForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(844, 580);
			this.Controls.Add(this._lblMemberName);
			this.Controls.Add(this._txtMemberName);
			this.Controls.Add(this._ameMDXEditor);
			this.Controls.Add(this._apMain);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(720, 500);
			this.Name = "SetMDXForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this._apMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._txtMemberName.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region WS-TOOLKIT GENERATOR CONTROL INITIALIZATION

		private System.ComponentModel.IContainer components;
		private ActionPanel _apMain;
		private AdvancedLabel _lblMemberName;
		private AdvancedTextEdit _txtMemberName;
		private AdvancedMDXEditor _ameMDXEditor;
		#endregion
	}
}
