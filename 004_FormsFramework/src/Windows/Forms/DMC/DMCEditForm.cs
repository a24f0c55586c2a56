/*
 * Hosts one BusinessObjectDMC control in a fixed-size, centered dialog that edits a single
 * business object. The constructor creates the control, binds the object, attaches the caller's
 * optional handlers and then sizes the form to fit the control, taking over its accept and cancel
 * buttons. When the control reports a save, the form sets DialogResult.OK and closes. When the
 * control asks to close, the form closes and leaves DialogResult as it was. Dispose detaches the
 * form's own two handlers from the control.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FrameworkBase.Utils;
using FrameworkBase.Business;

namespace FormsFramework.Windows.Forms.DMC
{
	/// <summary>
	/// Summary description for DMCEditForm.
	/// </summary>
	internal sealed class DMCEditForm : AdvancedForm
	{
		private BusinessObjectDMC _businessObjectDMC;

		public DMCEditForm(IBusinessObject aBusinessObject, BOConfiguration aBOConfiguration, 
			FormDescription aFormDescription, bool aNewObject, bool aReadOnly, bool aSaveEnabled, 
			EventHandlerBOBefore aEventBeforeSave, 
			EventHandlerBOAfter aEventAfterSave, 
			EventHandlerBOButtonClick aEventButtonClick,
			EventHandlerLookupPrepare aEventLookupPrepare,
			EventHandlerEditFormShow aEventEditFormShow,
			EventHandlerEditFormBOValueChanged aEventEditFormBOValueChanged,
			Assembly aResourceAssembly)
		{
			InitializeComponent();
			// The handler reads _businessObjectDMC when the form is shown, after the constructor
			// has assigned it, so the callback always gets the bound control.
			this.Shown += delegate(object sender, EventArgs e) {
				if (aEventEditFormShow != null)
					aEventEditFormShow(new EventArgsEditFormShow(_businessObjectDMC));
			};
			Text = ResourceUtils.StringGet(aFormDescription.CaptionResourceID, aResourceAssembly);
			_businessObjectDMC = new BusinessObjectDMC(aBOConfiguration, aResourceAssembly);
			this.Controls.Add(_businessObjectDMC);

			_businessObjectDMC.SizeMode = SizeMode.Auto;
			_businessObjectDMC.Location = new Point(0, 0);
			_businessObjectDMC.TabIndex = 0;
			// The form's own save and close handlers are attached before any handler supplied by
			// the caller.
			_businessObjectDMC.EventAfterSave += new EventHandlerBOAfter(BODMCSaveAndClose);
			_businessObjectDMC.EventClose += new EventHandlerBOAfter(BODMCClose);
			// Data bind
			_businessObjectDMC.DataSource = aBusinessObject;
			_businessObjectDMC.ReadOnly = aReadOnly;
			_businessObjectDMC.NewObjectEditing = aNewObject;
			_businessObjectDMC.RaiseValueChangedOnDataBind = true;
			// Buttons
			aBOConfiguration.PanelButtonsSet(aFormDescription.PanelButtons);
			if (aEventBeforeSave != null)
				_businessObjectDMC.EventBeforeSave += aEventBeforeSave;
			if (aEventAfterSave != null)
				_businessObjectDMC.EventAfterSave += aEventAfterSave;
			if (aEventButtonClick != null)
				_businessObjectDMC.EventButtonClick += aEventButtonClick;
			if (aEventLookupPrepare != null)
				_businessObjectDMC.EventLookupPrepare += aEventLookupPrepare;
			if (aEventEditFormBOValueChanged != null)
				_businessObjectDMC.EventValueChanged += aEventEditFormBOValueChanged;
			// Binding runs only after DataSource, ReadOnly, NewObjectEditing and every handler are
			// in place, so it sees the final settings.
			_businessObjectDMC.DataBind();
			// Save is enabled or disabled only after binding.
			_businessObjectDMC.Actions.Enable(FixedCommand.Save, aSaveEnabled);

			this.SuspendLayout();
			try
			{
				this.AcceptButton = _businessObjectDMC.AcceptButton;
				this.CancelButton = _businessObjectDMC.CancelButton;
				// The form takes the control's size after binding, and the control uses
				// SizeMode.Auto, so the client area fits the bound control.
				this.ClientSize = _businessObjectDMC.Size;
			}
			finally
			{
				this.ResumeLayout(false);
			}
		}

		private void BODMCClose(EventArgsBOAfter aEventArgs)
		{
			Close();
		}

		private void BODMCSaveAndClose(EventArgsBOAfter aEventArgs)
		{
			// Setting OK lets a ShowDialog caller tell a save apart from a plain close.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DMCEditForm
			// 
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(194, 175);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DMCEditForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}

		public bool ObjectWasDeletedDuringEdit
		{
			get {return _businessObjectDMC.ObjectWasDeletedDuringEdit;}
		}

		protected override void Dispose( bool aDisposing )
		{
			if (aDisposing)
			{
				if (_businessObjectDMC != null)
				{
					// A new delegate with the same target and method compares equal, so this
					// removes the handler that was added in the constructor.
					_businessObjectDMC.EventAfterSave -= new EventHandlerBOAfter(BODMCSaveAndClose);
					_businessObjectDMC.EventClose -= new EventHandlerBOAfter(BODMCClose);
				}
			}
			base.Dispose( aDisposing );
		}
	}
}
