/*
 * Lets the user view or edit a highlight kind's text color, text style, font size, font name and
 * back color, with a live sample of the result. Edits go to the object returned by Clone, and each
 * value change from the BusinessObjectDMC is copied onto that object before the preview label is
 * redrawn. Buttons on the action panel are passed to the DMC as action commands. Before a save,
 * the form's original reference is switched to the edited object. After the save, the dialog
 * closes with OK.
 */
namespace LorsaZo.Windows.Forms.Highlight
{
	using FormsFramework;
	using FormsFramework.Common.Actions;
	using FormsFramework.Common.EventArguments;
	using FormsFramework.Windows.Forms;
	using FormsFramework.Windows.Forms.DMC;
	using System.Windows.Forms;
	using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
	using System.Drawing;
	using FormsFramework.Utils;

	/// <summary>
	/// Implements a highlight kind form.
	/// </summary>
	public class HighlightKindForm : AdvancedForm
	{
		#region Constants

		private const string CtDMCPath = "Windows.Forms.Highlight.Config.HighlightKindDMC.xml";
		private const string CtHighlightKindButtons = "Windows.Forms.Highlight.Config.HighlightKindButtons.xml";
		private const string CtHighlightKindButtonsViewMode = "Windows.Forms.Highlight.Config.HighlightKindButtonsViewMode.xml";
		private const string CtHighlightKindTextColorProperty = "TextColor";
		private const string CtHighlightKindTextStyleProperty = "TextStyle";
		private const string CtHighlightKindFontSizeProperty = "FontSize";
		private const string CtHighlightKindFontNameProperty = "FontName";
		private const string CtHighlightKindBackColorProperty = "BackColor";

		#endregion

		#region StandardProperties
		
		private HighlightKindClass _HighlightKind;
		/// <summary>
		/// Holds the object the caller passed in until the DMC's before-save handler points it at
		/// the edited copy, so HighlightKind yields the edited object only after a save.
		/// </summary>
		private HighlightKindClass _HighlightKindOriginial;  
		private BusinessObjectDMC _dmcKind;
		private AdvancedPanel _pnlBackGround;
		private HighlightPreview _lblPreview;
		private ActionPanel _pnlKind;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor for the HighlightKindForm class.
		/// </summary>
		/// <param name="aHighlightKind">The highlight kind to be edited/viewed.</param>
		/// <param name="aViewMode">Wether to create the form for editing or viewing
		/// the highlight kind.</param>
		public HighlightKindForm(HighlightKindClass aHighlightKind, bool aViewMode) : this(aHighlightKind,
			 "HighlightKindForm_FormCaption_Text", aViewMode)
		{
		}

		/// <summary>
		/// Constructor for the HighlightKindForm class.
		/// </summary>
		/// <param name="aHighlightKind">The highlight kind to be edited/viewed.</param>
		/// <param name="aFormCaptionResourceID">The highlight group name to set as the 
		/// form caption.</param>
		/// <param name="aViewMode">Wether to create the form for editing or viewing
		/// the highlight kind.</param>
		public HighlightKindForm(HighlightKindClass aHighlightKind, string aFormCaptionResourceID, bool aViewMode)
		{
			InitializeComponent();
			ResourceID = aFormCaptionResourceID;
			// The configuration file is set before DataBind so the panel builds its buttons from
			// the view-mode or edit-mode layout.
			_pnlKind.ConfigurationFile = (aViewMode) ? CtHighlightKindButtonsViewMode : CtHighlightKindButtons;
			_pnlKind.DataBind();
			// The DMC binds to the copy, so edits that are never saved leave the caller's
			// reference in _HighlightKindOriginial unchanged.
			_HighlightKind = (HighlightKindClass) aHighlightKind.Clone();
			_HighlightKindOriginial = aHighlightKind;
			_dmcKind.DataSource = _HighlightKind;
			_dmcKind.ReadOnly = aViewMode;
			_dmcKind.DataBind();
			// HighlightKind must be assigned before Preview, which reads its properties.
			_lblPreview.HighlightKind = _HighlightKind;
			_lblPreview.Preview();
			AcceptButton = _pnlKind.AcceptButton;
			CancelButton = _pnlKind.CancelButton;

			SuspendLayout();
			try
			{
				// Sizes the client area to the three top-docked controls while keeping the width;
				// with the designer sizes this is 136 + 43 + 28 = 207.
				ClientSize = new Size(ClientSize.Width, _dmcKind.Height + _pnlBackGround.Height + _pnlKind.Height);
				// The preview label is not docked, so it is placed over the background panel to
				// match its top and height.
				_lblPreview.Top = _pnlBackGround.Top;
				_lblPreview.Height = _pnlBackGround.Height;
			}
			finally
			{
				ResumeLayout(false);
			}
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// Closing with OK lets the code that opened the dialog tell a completed save from a
		/// cancel.
		/// </summary>
		private void _dmcKind_EventAfterSave(EventArgsBOAfter e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
		
		#endregion

		#region Component Designer Generated Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_dmcKind = new BusinessObjectDMC(CtDMCPath, ResourceAssembly);
			_pnlBackGround = new AdvancedPanel();
			_lblPreview = new HighlightPreview();
			_pnlKind = new ActionPanel(ResourceAssembly);
			((System.ComponentModel.ISupportInitialize)(_pnlKind)).BeginInit();
			SuspendLayout();
			// 
			// _dmcKind
			// 
			_dmcKind.DataSource = null;
			_dmcKind.Dock = DockStyle.Top;
			_dmcKind.Location = new System.Drawing.Point(0, 0);
			_dmcKind.Name = "_dmcKind";
			_dmcKind.Size = new System.Drawing.Size(292, 136);
			_dmcKind.SizeMode = FormsFramework.SizeMode.Strech;
			_dmcKind.TabIndex = 3;
			_dmcKind.EventAfterSave += new EventHandlerBOAfter(_dmcKind_EventAfterSave);
			_dmcKind.EventBeforeSave += delegate(EventArgsBOBefore e) {_HighlightKindOriginial = _HighlightKind;};
			_dmcKind.EventValueChanged += delegate(EventArgsEditFormBOValueChanged e)
				{
					switch (e.Column)
					{
						case CtHighlightKindTextColorProperty:
							_HighlightKind.TextColor = (Color) e.Value;
							break;
						case CtHighlightKindTextStyleProperty:
							_HighlightKind.TextStyle = (int) e.Value;
							break;
						case CtHighlightKindFontSizeProperty:
							_HighlightKind.FontSize = (int) (decimal) e.Value;
							break;
						case CtHighlightKindFontNameProperty:
							_HighlightKind.FontName = (string) e.Value;
							break;
						case CtHighlightKindBackColorProperty:
							_HighlightKind.BackColor = (Color) e.Value;
							break;
					}
					_lblPreview.Preview();
				};
			// 
			// _pnlBackGround
			// 
			_pnlBackGround.Dock = DockStyle.Top;
			_pnlBackGround.Location = new System.Drawing.Point(0, 136);
			_pnlBackGround.Name = "_pnlBackGround";
			_pnlBackGround.Size = new System.Drawing.Size(292, 43);
			_pnlBackGround.TabIndex = 4;
			// 
			// _lblPreview
			// 
			_lblPreview.BorderStyle = BorderStyle.FixedSingle;
			_lblPreview.HighlightKind = null;
			_lblPreview.Location = new System.Drawing.Point(12, 136);
			_lblPreview.Name = "_lblPreview";
			_lblPreview.ResourceID = "HighlightKindForm_lblPreview_Text";
			_lblPreview.Size = new System.Drawing.Size(270, 43);
			_lblPreview.TabIndex = 5;
			_lblPreview.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// _pnlKind
			// 
			_pnlKind.Dock = DockStyle.Top;
			_pnlKind.Location = new System.Drawing.Point(0, 179);
			_pnlKind.Name = "_pnlKind";
			_pnlKind.Size = new System.Drawing.Size(292, 28);
			_pnlKind.TabIndex = 6;
			_pnlKind.Text = "actionPanel1";
			_pnlKind.EventButtonClick += new EventHandlerCustomButtonClick(delegate(EventArgsCustomButtonClick e)
				{
					return ((IActionListener)_dmcKind).ActionPerform(e.CommandKey, null);
				});
			// 
			// HighlightKindForm
			// 
			AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			ClientSize = new System.Drawing.Size(292, 207);
			Controls.Add(_pnlKind);
			Controls.Add(_lblPreview);
			Controls.Add(_pnlBackGround);
			Controls.Add(_dmcKind);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "HighlightKindForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize) (_pnlKind)).EndInit();
			ResumeLayout(false);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The highlight kind.
		/// </summary>
		public HighlightKindClass HighlightKind
		{
			get
			{
				return _HighlightKindOriginial;
			}
		}      
    
		#endregion
	}
}
