/*
 * Shows a modal dialog with one selector control per parameter entry, stacked in a vertical
 * container, and returns the chosen XML configurations through Selection. Whenever a selector
 * reports a changed configuration, DennyLevelsUpdate collects, per hierarchy, the levels held by
 * all level and set selectors and hands each level selector the list for its hierarchy. The dialog
 * closes only through the OK command, which sets the flag that the Closing handler checks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;


namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Форма "Выборка значений параметров".
	/// </summary>
	public partial class InitParamsGetForm : AdvancedForm
	{
		public InitParamsGetForm(
			List<InitParamsInfo> aHierarchies,
			XmlNode aParentNode,
			OlapMemberCollectionBase aCalculatedMembers,
			OlapDimensionCollectionBase aDimensions, 
			OlapMeasureCollectionBase aMeasures,
			LorsaZo.Olap.Designer.DesignerPropertyCollection aProperties)
		{
			// Must be false before any close attempt, so the Closing handler cancels every close
			// until OK is pressed.
			_mCloseAllowed = false;
			InitializeComponent();

			this._odcHierarchies.BeginUpdate();
			try
			{
				this._odcHierarchies.PaddingSet(6);

				// Starts with the 6-pixel top padding; the loop adds each counted control's height
				// plus the separator placed before it.
				int controlsHeightSum = 6;

				int separatorSize = 0;

				for (int i = 0; i < aHierarchies.Count; i++)
				{
					if (0 < i)
					{
						// An entry from the same hierarchy as the previous one gets a zero-height
						// separator, while a new hierarchy gets a 6-pixel gap, so selectors appear
						// grouped by hierarchy.
						separatorSize = ((OlapFramework.Olap.Metadata.OlapInterfaces.IOlapHierarchy)aHierarchies[i - 1].Item).Hierarchy == ((OlapFramework.Olap.Metadata.OlapInterfaces.IOlapHierarchy)aHierarchies[i].Item).Hierarchy ?
									(/*Обычный разделитель*/0) :
									(/*Групповой разделитель*/6);

						this._odcHierarchies.SeparatorAdd(separatorSize);
					}

					InitParamsHierarchyControl control = new InitParamsHierarchyControl(aHierarchies[i], aParentNode, aCalculatedMembers, aDimensions, aMeasures, aProperties);

					this._odcHierarchies.DragableControlAdd(control, false);

					// Only controls at indexes 0 to 12 add to the height, which caps how tall the
					// form is sized for long lists.
					if (i <= 12)
					{
						controlsHeightSum += (control.Height + separatorSize);
					}
				}

				this._odcHierarchies.SeparatorAdd(6);

				// Adjusts the form by the gap between the container's client height and the needed
				// content plus the closing 6-pixel separator; e.g. two 20-pixel controls of one
				// hierarchy need 6+20+20=46, so a 404-pixel client area makes the form
				// 404-46-6=352 pixels shorter.
				this.Height -= this._odcHierarchies.ContentPanelClientHeight - controlsHeightSum - 6;
			}
			finally
			{
				this._odcHierarchies.EndUpdate();
			}

			// Initial pass, so level selectors know from the start which levels other selectors
			// hold.
			this.DennyLevelsUpdate();

			// The resource assembly is set before DataBind, and the accept and cancel buttons are
			// read from the panel only after binding.
			this._apButtons.ResourceAssembly = this.ResourceAssembly;
			this._apButtons.DataBind();
			this.AcceptButton = this._apButtons.AcceptButton;
			this.CancelButton = this._apButtons.CancelButton;
		}

		private object apButtons_EventButtonClick(EventArgsCustomButtonClick e)
		{
			if (e.CommandKey.Equals(FixedCommand.OK))
			{
				// The flag must be set before Close, otherwise the Closing handler cancels it.
				this.DialogResult = DialogResult.OK;

				this._mCloseAllowed = true;
				this.Close();
			}
			else if (e.CommandKey.Equals("ClearAll"))
			{
				// Resets every selector with events raised, so each changed level selector
				// triggers a fresh DennyLevelsUpdate.
				foreach (InitParamsHierarchyControl control in this._odcHierarchies.ItemControls)
				{
					control.XmlConfigurationReset(true);
				}
			}

			return null;
		}

		private void DennyLevelsUpdate()
		{
			this._mDennyLevels = new Dictionary<string, List<OlapMetadataObjectBase>>();

			bool dennyLevelsFound = false;

			foreach (InitParamsHierarchyControl control in this._odcHierarchies.ItemControls)
			{
				OlapLevelObjectBase level;
				if ((level = control.Item as OlapLevelObjectBase) != null)
				{
					List<OlapMetadataObjectBase> items;

					if (!this._mDennyLevels.ContainsKey(level.Hierarchy))
					{
						items = new List<OlapMetadataObjectBase>();

						this._mDennyLevels.Add(level.Hierarchy, items);
					}
					else
					{
						items = this._mDennyLevels[level.Hierarchy];
					}

					// Levels are matched by ID, so two selectors on the same level add it only
					// once.
					if (!items.Exists(delegate(OlapMetadataObjectBase item)
										{
											return item.ID == level.ID;
										}
					                 ))
					{
						items.Add(level);

						dennyLevelsFound = true;
					}
				}
				else
				{
					OlapSetObjectBase set;
					if ((set = control.Item as OlapSetObjectBase) != null)
					{
						List<OlapMetadataObjectBase> items;

						if (!this._mDennyLevels.ContainsKey(set.Hierarchy))
						{
							items = new List<OlapMetadataObjectBase>();

							this._mDennyLevels.Add(set.Hierarchy, items);
						}
						else
						{
							items = this._mDennyLevels[set.Hierarchy];
						}

						// A set selector contributes only its source level, and only when that
						// source is a level.
						if (control.SetLevel != null)
						{
							if (!items.Exists(delegate(OlapMetadataObjectBase item)
												{
													return item.ID == control.SetLevel.ID;
												}
							             ))
							{
								items.Add(control.SetLevel);

								dennyLevelsFound = true;
							}
						}
					}
				}
			}

			// Lists are handed out only when at least one level was added; the same list instance
			// goes to every level selector of that hierarchy.
			if (dennyLevelsFound)
			{
				foreach (InitParamsHierarchyControl control in this._odcHierarchies.ItemControls)
				{
					OlapLevelObjectBase level;

					if ((level = control.Item as OlapLevelObjectBase) != null)
					{
						control.DennyLevelsSet(this._mDennyLevels[level.Hierarchy]);
					}
				}
			}
		}

		private void InitParamsGetForm_Closing(object sender, CancelEventArgs args)
		{
			// Cancels every close, including one started by the window itself, until the OK
			// command has set the flag.
			args.Cancel = !this._mCloseAllowed;
		}

		/// <summary>
		/// Выбранные параметры.
		/// </summary>
		public List<Pair<OlapMetadataObjectBase, XmlNode>> Selection
		{
			get
			{
				List<Pair<OlapMetadataObjectBase, XmlNode>> result = new List<Pair<OlapMetadataObjectBase, XmlNode>>();

				// Selectors without a configuration are skipped; pairs follow the selectors' order
				// in the container.
				foreach (InitParamsHierarchyControl control in this._odcHierarchies.ItemControls)
				{
					if (control.XmlConfiguration != null)
					{
						result.Add(new Pair<OlapMetadataObjectBase, XmlNode>(control.PrimaryItem, control.XmlConfiguration));
					}
				}

				return result;
			}
		}

		/// <summary>
		/// Освобождает используемые ресурсы.
		/// </summary>
		/// <param name="disposing">true для освобождения управляемых ресурсов; false, если освобождены неуправляемые ресурсы.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Declaration

		/// <summary>
		/// Признак закрытия.
		/// </summary>
		private bool _mCloseAllowed = false;

		/// <summary>
		/// Коллекция задействованных в селекторах уровней, ключом которой является иерархия.
		/// </summary>
		private Dictionary<string, List<OlapMetadataObjectBase>> _mDennyLevels = new Dictionary<string, List<OlapMetadataObjectBase>>();

		#endregion
	}
}
