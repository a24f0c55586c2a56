/*
 * Dialog for choosing which tab pages to export, a compression level and a password. The caller
 * passes page triplets and the current page to Initialize, shows the form, then reads
 * SelectedPages, CompressionLevel and Password. List entries are PageItem wrappers that compare by
 * their wrapped page, which lets CheckItems find the current page's entry with Equals. OK copies
 * the checked pages into _selectedPages and closes the form; Cancel closes it without changing
 * that list.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using FrameworkBase.Collections;
using FrameworkBase.Utils;

using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using FormsFramework.Windows.Forms.Editors;

#endregion

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	
	/// <summary>
	/// форма для настроек опций экспорта
	/// </summary>
	public class ExportForm : AdvancedForm
	{
		
		#region Fields

		/// <summary>
		/// PageItem for the current page, set by Initialize. CheckItems matches list values against
		/// it, which works because PageItem equality goes by the wrapped page and not by reference.
		/// </summary>
		private object _currentPageItem;
		private IContainer components;
		private AdvancedCheckedListBox _clbPages;
		private AdvancedLabel _lblCompressionLevel;
		private AdvancedComboBox _cbCompressionLevel;
		private AdvancedButton _btnSelectAll;
		private AdvancedButton _btnUnselectAll;
		private AdvancedButton _btnCurrentPage;
		private ActionPanel _pnlButtons;
		private AdvancedLabel _lblPassword;
		private AdvancedTextEdit _txtPassword;
		/// <summary>
		/// Refilled in the OK handler, so it stays empty if the dialog is cancelled.
		/// </summary>
		private ArrayList _selectedPages = new ArrayList();

		#endregion

		#region Constructors

		/// <summary>
		/// инициализирует экземпляр класса ExportForm
		/// </summary>
		public ExportForm()
		{
			InitializeComponent();
			_pnlButtons.ResourceAssembly = ResourceAssembly;
			_pnlButtons.DataBind();
			AcceptButton = _pnlButtons.AcceptButton;
			CancelButton = _pnlButtons.CancelButton;
			CollectionBaseEx clCompressionLvls = new CollectionBaseEx(5);
			// Maps each CompressionLevel value to its localized caption; the combo box is bound to
			// this dictionary.
			foreach (CompressionLevel nextLevel in System.Enum.GetValues(typeof(CompressionLevel)))
			{
				((IDictionary)clCompressionLvls).Add(nextLevel, FrameworkBase.Utils.ResourceUtils.StringGet(nextLevel)); 
			}
			_cbCompressionLevel.Properties.DataSource = clCompressionLvls;
			_cbCompressionLevel.Properties.DataBind();
			_cbCompressionLevel.EditValue = LorsaZo.CompressionLevel.clNormal;
			_clbPages.SelectionMode = SelectionMode.MultiExtended;
		}

		#endregion

		#region Methods

		#region UnselectAllClick()
		private void UnselectAllClick(object e, EventArgs ed)
		{
			CheckItems(false, false);
		}
		#endregion

		#region CompressionLevelChanged()
		private void CompressionLevelChanged(object e, EventArgs ed)
		{
			// The password label and box are shown only for levels other than clNone.
			_lblPassword.Visible =
			_txtPassword.Visible = (CompressionLevel)_cbCompressionLevel.EditValue != CompressionLevel.clNone;
		}
		#endregion

		#region CheckItems()
		/// <summary>
		/// aCheckEnabled applies to the current page's item and aCheckSelected to every other item,
		/// and disabled items always end up unchecked. For example, (false, true) leaves only the
		/// current page checked, (true, true) checks every enabled item, and (false, false) clears
		/// all items.
		/// </summary>
		private void CheckItems(bool aCheckSelected, bool aCheckEnabled)
		{
			for (int i = 0; i < _clbPages.ItemCount; i++)
			{
				_clbPages.SetItemChecked(i, _clbPages.Items[i].Enabled && (_clbPages.Items[i].Value.Equals(_currentPageItem) ? aCheckEnabled : aCheckSelected));
			}
		}
		#endregion

		#region Initialize()
		/// <summary>
		/// Инициализирует список pages
		/// </summary>
		/// <param name="aPages">наименования страниц первым и доступность - вторым</param>
		/// <param name="aCurrentPage">текущая страница</param>
		/// <param name="aSelectAll">выбирать все страницы</param>
		public void Initialize(Triplet<XtraTabPage, bool, string>[] aPages, XtraTabPage aCurrentPage, bool aSelectAll)
		{
			// aCurrentPage must be non-null, because its Text is read here.
			_currentPageItem = new PageItem(aCurrentPage, aCurrentPage.Text);
			_clbPages.BeginUpdate();
			bool enable = false;
			try
			{
				for (int i = 0; i < aPages.Length; i++)
				{
					// The "current page" button is enabled only if the current page is in aPages
					// and marked enabled.
					if (aPages[i].First.Equals(aCurrentPage) && aPages[i].Second)
					{
						enable = true;
					}
					// A page "Main" with third value "draft" is shown as "Main (draft)"; an empty
					// or null third value shows the bare page text.
					string pageFullText = string.IsNullOrEmpty(aPages[i].Third) ? aPages[i].First.Text : string.Format("{0} ({1})", aPages[i].First.Text, aPages[i].Third);
					_clbPages.Items.Add(new PageItem(aPages[i].First, pageFullText), CheckState.Unchecked, aPages[i].Second);
				}
			}
			finally { _clbPages.EndUpdate(); }
			CheckItems(false, true);
			_btnCurrentPage.Enabled = enable;
			// With aSelectAll every enabled page is checked; otherwise only the current page is
			// checked.
			CheckItems(aSelectAll, true);
		}
		#endregion

		#region InitializeComponent()
		/// <summary>
		/// The ItemCheck handler below enables OK only when at least one item is checked, and keeps
		/// Select All and Unselect All in step with the checked count.
		/// </summary>
		private void InitializeComponent()
		{
			this._clbPages = new AdvancedCheckedListBox();
			this._lblCompressionLevel = new AdvancedLabel();
			this._cbCompressionLevel = new AdvancedComboBox();
			this._btnSelectAll = new AdvancedButton();
			this._btnUnselectAll = new AdvancedButton();
			this._btnCurrentPage = new AdvancedButton();
			this._pnlButtons = new ActionPanel();
			this._lblPassword = new AdvancedLabel();
			this._txtPassword = new AdvancedTextEdit();
			((ISupportInitialize)(this._clbPages)).BeginInit();
			((ISupportInitialize)(this._cbCompressionLevel.Properties)).BeginInit();
			((ISupportInitialize)(this._pnlButtons)).BeginInit();
			((ISupportInitialize)(this._txtPassword.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _clbPages
			// 
			this._clbPages.CheckOnClick = true;
			this._clbPages.Location = new System.Drawing.Point(12, 12);
			this._clbPages.Name = "_clbPages";
			this._clbPages.Size = new System.Drawing.Size(278, 245);
			this._clbPages.TabIndex = 0;
			this._clbPages.ItemCheck += delegate(object e, DevExpress.XtraEditors.Controls.ItemCheckEventArgs ex)
			{
				this._pnlButtons.Actions.Enable(FixedCommand.OK, this._clbPages.CheckedItems.Count > 0);
				this._btnSelectAll.Enabled = !(this._clbPages.CheckedItems.Count == this._clbPages.ItemCount);
				this._btnUnselectAll.Enabled = this._clbPages.CheckedItems.Count > 0;
			};
			this._clbPages.HighlightedItemStyle = DevExpress.XtraEditors.HighlightStyle.Skinned;
			// 
			// _lblCompressionLevel
			// 
			this._lblCompressionLevel.Location = new System.Drawing.Point(9, 266);
			this._lblCompressionLevel.Name = "_lblCompressionLevel";
			this._lblCompressionLevel.Size = new System.Drawing.Size(117, 23);
			this._lblCompressionLevel.TabIndex = 1;
			this._lblCompressionLevel.Text = FrameworkBase.Utils.ResourceUtils.StringGet("ExportFormDesigner_lblCompressionLevel_Text", this.ResourceAssembly);
			// 
			// _cbCompressionLevel
			// 
			this._cbCompressionLevel.Location = new System.Drawing.Point(132, 263);
			this._cbCompressionLevel.Name = "_cbCompressionLevel";
			this._cbCompressionLevel.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this._cbCompressionLevel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			                                     	new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbCompressionLevel.Properties.DataMember = null;
			this._cbCompressionLevel.Properties.DataSource = null;
			this._cbCompressionLevel.Properties.ReadOnly = false;
			this._cbCompressionLevel.Size = new System.Drawing.Size(158, 20);
			this._cbCompressionLevel.TabIndex = 2;
			this._cbCompressionLevel.EditValueChanged += new System.EventHandler(this.CompressionLevelChanged);
			// 
			// _btnSelectAll
			// 
			this._btnSelectAll.Enabled = false;
			this._btnSelectAll.Location = new System.Drawing.Point(296, 12);
			this._btnSelectAll.Name = "_btnSelectAll";
			this._btnSelectAll.Size = new System.Drawing.Size(100, 23);
			this._btnSelectAll.TabIndex = 3;
			this._btnSelectAll.ResourceID = "ExportFormDesigner_btnSelectAll_Text";
			this._btnSelectAll.Click += delegate(object e, EventArgs ex)
			{
				this.CheckItems(true, true);
			};
			// 
			// _btnUnselectAll
			// 
			this._btnUnselectAll.Enabled = false;
			this._btnUnselectAll.Location = new System.Drawing.Point(296, 41);
			this._btnUnselectAll.Name = "_btnUnselectAll";
			this._btnUnselectAll.Size = new System.Drawing.Size(100, 23);
			this._btnUnselectAll.TabIndex = 4;
			this._btnUnselectAll.ResourceID = "ExportFormDesigner_btnUnselectAll_Text";
			this._btnUnselectAll.Click += new System.EventHandler(this.UnselectAllClick);
			// 
			// _btnCurrentPage
			// 
			this._btnCurrentPage.Enabled = false;
			this._btnCurrentPage.Location = new System.Drawing.Point(296, 70);
			this._btnCurrentPage.Name = "_btnCurrentPage";
			this._btnCurrentPage.Size = new System.Drawing.Size(100, 23);
			this._btnCurrentPage.TabIndex = 5;
			this._btnCurrentPage.ResourceID = "ExportFormDesigner_btnCurrentPage_Text";
			this._btnCurrentPage.Click += delegate(object e, EventArgs ex)
			{
				this.CheckItems(false, true);
			};
			// 
			// _pnlButtons
			// 
			this._pnlButtons.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.ExportForm.xml";
			this._pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._pnlButtons.Location = new System.Drawing.Point(0, 318);
			this._pnlButtons.Name = "_pnlButtons";
			this._pnlButtons.Size = new System.Drawing.Size(408, 43);
			this._pnlButtons.TabIndex = 6;
			this._pnlButtons.Text = "advancedPanel1";
			this._pnlButtons.EventButtonClick += delegate(EventArgsCustomButtonClick e)
			{
				if (e.CommandKey.Equals(FixedCommand.OK))
				{
					DialogResult = DialogResult.OK;
					this._selectedPages.Clear();
					foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this._clbPages.Items)
					{
						if (item.CheckState == CheckState.Checked)
						{
							this._selectedPages.Add(((PageItem)item.Value).GetValue());
						}
					}
					Close();
				}
				else if (e.CommandKey.Equals(FixedCommand.Cancel))
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
				return null;
			};
			// 
			// _lblPassword
			// 
			this._lblPassword.Location = new System.Drawing.Point(9, 289);
			this._lblPassword.Name = "_lblPassword";
			this._lblPassword.Size = new System.Drawing.Size(117, 23);
			this._lblPassword.TabIndex = 7;
			this._lblPassword.ResourceID = "ExportFormDesigner_lblPassword_Text";
			// 
			// _txtPassword
			// 
			this._txtPassword.Location = new System.Drawing.Point(132, 286);
			this._txtPassword.Name = "_txtPassword";
			this._txtPassword.Properties.MaxLength = 50;
			this._txtPassword.Properties.PasswordChar = '*';
			this._txtPassword.Size = new System.Drawing.Size(158, 20);
			this._txtPassword.TabIndex = 8;
			// 
			// ExportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(408, 361);
			this.Controls.Add(this._txtPassword);
			this.Controls.Add(this._lblPassword);
			this.Controls.Add(this._pnlButtons);
			this.Controls.Add(this._btnCurrentPage);
			this.Controls.Add(this._btnUnselectAll);
			this.Controls.Add(this._btnSelectAll);
			this.Controls.Add(this._cbCompressionLevel);
			this.Controls.Add(this._lblCompressionLevel);
			this.Controls.Add(this._clbPages);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "ExportFormDesigner_FormCaption_Text";
			((ISupportInitialize)(this._clbPages)).EndInit();
			((ISupportInitialize)(this._cbCompressionLevel.Properties)).EndInit();
			((ISupportInitialize)(this._pnlButtons)).EndInit();
			((ISupportInitialize)(this._txtPassword.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Dispose()
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#endregion

		#region Properties

		#region CompressionLevel

		/// <summary>
		/// Уровень компрессии
		/// </summary>
		public CompressionLevel CompressionLevel
		{
			get
			{
				// The cast expects a CompressionLevel in EditValue; the constructor's default and
				// the disallowed null input keep one there.
				return (CompressionLevel)_cbCompressionLevel.EditValue;
			}
		}

		#endregion

		#region Password

		public string Password
		{
			get
			{
				// Returns the typed text even when the box is hidden for clNone.
				return _txtPassword.Text;
			}
		}

		#endregion

		#region SelectedPages

		/// <summary>
		/// выбранные страницы
		/// </summary>
		public ICollection SelectedPages
		{
			get
			{
				// Returns the live list of page objects taken from the checked PageItem values,
				// not a copy.
				return _selectedPages;
			}
		}

		#endregion

		#endregion

		#region Nested Types

		/// <summary>
		/// List entry that displays a caption and carries a page. Equals and GetHashCode delegate
		/// to the page, so two items for the same page are equal even when their captions differ.
		/// </summary>
		private sealed class PageItem
		{
			private string _caption;
			private object _value;

			#region Constructors

			/// <summary>
			/// инициализирует экземпляр класса PageItem
			/// </summary>
			public PageItem(object value, string aCaption)
			{
				_caption = aCaption;
				_value = value;
			}

			#endregion

			#region Methods

			#region Equals()
			public override bool Equals(object obj)
			{
				PageItem en = obj as PageItem;
				if (en == null)
				{
					return false;
				}
				return _value.Equals(en._value);
			}
			#endregion

			#region GetHashCode()
			public override int GetHashCode()
			{
				return _value.GetHashCode();
			}
			#endregion

			#region ToString()
			public override string ToString()
			{
				return _caption;
			}
			#endregion

			#region GetValue()
			public object GetValue()
			{
				return _value;
			}
			#endregion

			#endregion
		}

		#endregion
	}
}
