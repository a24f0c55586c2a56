/*
 * Edits one parameter entry as a button-edit control whose caption summarizes its current XML
 * selection. The Preview button opens MemberSelectorForm and stores the accepted configuration;
 * the Delete button restores the initial configuration, unless that would select a single level
 * already held by another selector. Each assignment to XmlConfiguration rebuilds the caption and,
 * for a level entry selecting one level, passes that level on as the displayed item. Set entries
 * keep their initial configuration: both buttons are disabled and resetting does nothing. Level
 * entries raise the changed-configuration event when their selection changes and receive from the
 * owning form the levels other selectors hold.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;


namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Класс описывает управляющий элемент, отображающий параметр иерархии и позволяющий его изменить.
	/// </summary>
	public class InitParamsHierarchyControl : OlapDragableXmlControl
	{
		/// <summary>
		/// Loads one shared 13-by-13 glyph for the Preview button from the first image of the
		/// collection.
		/// </summary>
		static InitParamsHierarchyControl()
		{
			_sBtnPreviewImage = AdvancedImageCollection.ImageCollectionGet(typeof(DimensionsDragableControl),
			                                                                       "DragableControl.png",
			                                                                       new System.Drawing.Size(13,
			                                                                                               13)).Images[0];
		}

		public InitParamsHierarchyControl(
			InitParamsInfo aItem,
			XmlNode aParentNode,
			OlapMemberCollectionBase aCalculatedMembers,
			OlapDimensionCollectionBase aDimensions, 
			OlapMeasureCollectionBase aMeasures,
			LorsaZo.Olap.Designer.DesignerPropertyCollection aProperties)
			:
			base(aItem.PrimaryItem.Caption,
				 aItem.PrimaryItem,
				 aParentNode,
				 /*Use short caption*/true,
				 aCalculatedMembers)
		{
			#region Extract InitParamsInfo

			this._mInitialConfiguration = aItem.Configuration;
			this._mIsSet = aItem.IsSet;
			this._mShowOptions = aItem.OptionsShow;
			this._mShowSorting = aItem.SortingShow;
			this._mGenerateMode = aItem.GenerateMode;
			this._mShowKeyRangeConcernedParamsFolding = aItem.KeyRangeParentChildLevelsShow;

			// A level entry also records its parent hierarchy and every level of its owner
			// collection keyed by ID; the XmlConfiguration setter looks up a selected level there,
			// and a duplicate ID would make Add throw.
			this._mIsHierarchyLevel = this.Item is OlapLevelObjectBase;

			if (this._mIsHierarchyLevel)
			{
				this._mLevelHierarchyObject = (OlapHierarchyObjectBase)this.Item.ParentObject;

				this._mFullLevelsCollection = new Dictionary<string, OlapLevelObjectBase>();

				foreach (OlapLevelObjectBase levelObject in this.Item.OwnerCollection.Values)
				{
					this._mFullLevelsCollection.Add(levelObject.ID, levelObject);
				}
			}

			// Only a set whose source item is a level gets a SetLevel, which the form adds to that
			// hierarchy's exclusion list.
			if (this._mIsSet && (aItem.Item is OlapLevelObjectBase))
			{
				this._mSetLevel = aItem.Item as OlapLevelObjectBase;
			}

			#endregion

			// Applies the initial configuration without raising the event; building the caption
			// does not need the collections stored below.
			this.XmlConfigurationReset(false);

			this.CanDrag = false;

			this._mDimensions = aDimensions;
			this._mMeasures = aMeasures;
			this._mProperties = aProperties;

			// Both buttons are created disabled in ButtonsInitialize, which must have run by now;
			// only non-set entries enable them.
			this._mBtnDefault.Enabled = this._mBtnClear.Enabled = !this._mIsSet;
		}

		protected override void ButtonsInitialize()
		{
			// Inserting each button at index 0 places the Delete button before the Preview button.
			this.Properties.Buttons.Clear();

			// OnButtonClick recognizes this button by comparing its Tag with the string "Preview".
			this._mBtnDefault = new EditorButton("Preview", ButtonPredefines.Glyph);
			this._mBtnDefault.Image = _sBtnPreviewImage;
			this._mBtnDefault.Enabled = false;
			this.Properties.Buttons.Insert(0, this._mBtnDefault);

			this._mBtnClear = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete);
			this._mBtnClear.Enabled = false;
			this.Properties.Buttons.Insert(0, this._mBtnClear);
		}

		/// <summary>
		/// Обработчик события нажатия кнопки элемента редактирования.
		/// </summary>
		protected override void OnButtonClick(ButtonPressedEventArgs aEventArgs)
		{
			if (object.Equals(aEventArgs.Button.Tag, "Preview")) //Show MemberSelector window
			{
				List<OlapMetadataObjectBase> dennyLevels = null;

				// A level entry copies the shared exclusion list and drops its own item, so the
				// selector blocks levels held by other selectors but not its own.
				if (this._mIsHierarchyLevel && (this._mDennyLevels != null) && (this._mDennyLevels.Count > 0))
				{
					dennyLevels = new List<OlapMetadataObjectBase>();
					dennyLevels.AddRange(this._mDennyLevels);
					dennyLevels.Remove(this.Item);
				}

				using (MemberSelectorForm form = new MemberSelectorForm(this.Item,
				                                                        this.ParentNode,
				                                                        this.XmlConfiguration,
				                                                        this._mDimensions,
				                                                        this._mMeasures,
				                                                        this.CalculatedMembers,
				                                                        this._mProperties,
				                                                        /*aUseFilterArea*/true,
				                                                        /*aShowSorting*/_mShowSorting,
				                                                        /*aShowOptions*/_mShowOptions,
				                                                        /*aResetToAll*/_mIsHierarchyLevel,
				                                                        /*aGenerateMode*/_mGenerateMode,
				                                                        /*aShowKeyRangeConcernedParamsFolding*/_mShowKeyRangeConcernedParamsFolding,
				                                                        /*aSubtotalEnabled*/false,
				                                                        dennyLevels))
				{
					if (form.ShowDialog(this) == DialogResult.OK)
					{
						Application.DoEvents();

						XmlNode newXmlConfiguration = form.XmlConfiguration;

						// The new configuration is stored only if it differs from the current one,
						// and only level entries announce the change, since only their chosen
						// level affects other selectors.
						if (!XmlUtils.NodeCompare(newXmlConfiguration, this.XmlConfiguration))
						{
							this.XmlConfiguration = newXmlConfiguration;

							if (this._mIsHierarchyLevel)
							{
								this.EventChangedConfigurationRaise();
							}
						}
					}
				}
			}
			else if (aEventArgs.Button.Kind == ButtonPredefines.Delete)
			{
				// Before a level entry is reset, the levels of its initial configuration are
				// checked: if exactly one level is named and another selector already holds it, a
				// warning names it and the current selection is kept. For example, an initial
				// configuration of just level L while another selector holds L refuses the reset.
				if (this._mIsHierarchyLevel)
				{
					List<OlapMetadataObjectBase> mDennyLevels = null;

					if ((this._mDennyLevels != null) && (this._mDennyLevels.Count > 0))
					{
						mDennyLevels = new List<OlapMetadataObjectBase>();
						mDennyLevels.AddRange(this._mDennyLevels);
						mDennyLevels.Remove(this.Item);
					}

					Dictionary<string, string> levelCollection = OlapConfiguratorBase.LevelsGet(this._mInitialConfiguration, this._mLevelHierarchyObject);

					if (levelCollection.Count == 1)
					{
						string levelID = null;

						// Takes the single key, which is the level ID.
						foreach (string lvl in levelCollection.Keys)
						{
							levelID = lvl;

							break;
						}

						if ((mDennyLevels != null) && (mDennyLevels.Count > 0) && (mDennyLevels.Exists(delegate(OlapMetadataObjectBase item)
																																			{
																																				return item.ID == levelID;
																																			}))
							)
						{

							AdvancedMessageBox.Show(this,
													ResourceUtils.StringFormat(this.ResourceAssembly, "InitParamsHierarchyControl_MSG_LevelExists", new object[] { levelCollection[levelID] }),
													null,
													MessageBoxButtons.OK,
													MessageBoxIcon.Exclamation);

							return;
						}
					}
				}

				// Set entries and permitted level entries reset here with the event raised.
				this.XmlConfigurationReset(true);
			}
		}

		/// <summary>
		/// Задаёт список задействованных в селекторах уровней.
		/// </summary>
		public void DennyLevelsSet(List<OlapMetadataObjectBase> aDennyLevels)
		{
			// Keeps the list by reference; it is shared with other level selectors of the
			// hierarchy, so this class copies it before removing anything.
			this._mDennyLevels = aDennyLevels;
		}

		private string CaptionBuild(OlapMetadataObjectBase aItem)
		{
			// Sets always show the primary item's caption. Otherwise the text is ParentCaption,
			// then the item's caption for level entries, then the selection summary; e.g. parent
			// Geo, level City and a tree selection of one path A.B give "Geo: City A.B".
			if (!this._mIsSet)
			{
				string caption = null;

				if (this.XmlConfiguration == null)
				{
					caption = ResourceUtils.StringGet("CommonHierarchyControl_Selection_Default", this.ResourceAssembly);
				}
				else
				{
					// skTree is passed as the fallback kind for a configuration without a
					// SelectionKind attribute.
					HierarchySelectionKindEnum selectionKind = (HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet(this.XmlConfiguration,
																													  "SelectionKind",
																													  typeof(HierarchySelectionKindEnum),
																													  HierarchySelectionKindEnum.skTree);

					// Kinds not listed leave caption null, which string.Format renders as empty
					// text.
					switch (selectionKind)
					{
						case HierarchySelectionKindEnum.skMDX:
							caption = ResourceUtils.StringGet("CommonHierarchyControl_Selection_MDX", this.ResourceAssembly);

							break;

						case HierarchySelectionKindEnum.skTree:
							List<string> selectedItemCollection = new List<string>();

							// The list passed to SelectedCount is joined with dots when the count
							// is 1; otherwise a generic multiple-selection text is used.
							caption = SelectedCount(this.XmlConfiguration, selectedItemCollection) == 1 ?
											 string.Join(".", selectedItemCollection.ToArray()) :
											 ResourceUtils.StringGet("CommonHierarchyControl_Selection_Tree_Multiple", this.ResourceAssembly);

							break;

						case HierarchySelectionKindEnum.skKeyRange:
							SelectionKeyRangeConfiguration keyRangeMemberConfiguration = new SelectionKeyRangeConfiguration(this.XmlConfiguration.FirstChild);

							caption = keyRangeMemberConfiguration.ToString();

							break;
					}

				}
				return string.Format("{0}: {1} {2}", this.ParentCaption, this._mIsHierarchyLevel ? aItem.Caption : string.Empty, caption);
			}
			else
			{
				return this.PrimaryItem.Caption;
			}
		}

		/// <summary>
		/// Сбрасывает выбор в исходное состояние.
		/// </summary>
		public void XmlConfigurationReset(bool aRaiseEvent)
		{
			if (!this._mIsSet)
			{
				XmlNode node = this.XmlConfiguration;

				// When the current configuration already equals the initial one nothing is
				// assigned and no event is raised.
				if (!XmlUtils.NodeCompare(node, this._mInitialConfiguration))
				{
					this.XmlConfiguration = this._mInitialConfiguration;

					if (aRaiseEvent && this._mIsHierarchyLevel)
					{
						this.EventChangedConfigurationRaise();
					}
				}
			}
		}

		public OlapLevelObjectBase SetLevel
		{
			get
			{
				// Null unless the entry is a set built from a level.
				return this._mSetLevel;
			}
		}

		public override XmlNode XmlConfiguration
		{
			get
			{
				return base.XmlConfiguration;
			}
			set
			{
				// Stores the node first, then rebuilds the caption; a level entry whose
				// configuration selects exactly one level is re-initialized with that level from
				// the full collection, which must contain its ID.
				base.XmlConfiguration = value;

				OlapMetadataObjectBase item = this.Item;
				string selectedLevelID;

				if (this._mIsHierarchyLevel && (OneLevelSelectCheck(out selectedLevelID)))
				{
					item = this._mFullLevelsCollection[selectedLevelID];
				}

				this.Initialize(this.CaptionBuild(item), item);
			}
		}

		#region Declaration

		/// <summary>
		/// Исходная конфигурации селекторных элементов.
		/// </summary>
		private readonly XmlNode _mInitialConfiguration;

		/// <summary>
		/// Список задействованных в селекторах уровней.
		/// </summary>
		private List<OlapMetadataObjectBase> _mDennyLevels;

		/// <summary>
		/// Коллекция измерений.
		/// </summary>
		private readonly OlapDimensionCollectionBase _mDimensions;

		/// <summary>
		/// Отображать настройку <b>С детьми</b>.
		/// </summary>
		private readonly bool _mShowKeyRangeConcernedParamsFolding;

		/// <summary>
		/// Уровень набора.
		/// </summary>
		private readonly OlapLevelObjectBase _mSetLevel;

		/// <summary>
		/// Является ли параметр набором.
		/// </summary>
		private readonly bool _mIsSet;

		/// <summary>
		/// Является ли элемент уровнем иерархии.
		/// </summary>
		private readonly bool _mIsHierarchyLevel;

		/// <summary>
		/// Иконка для кнопки для просмотра.
		/// </summary>
		private static readonly Image _sBtnPreviewImage;

		/// <summary>
		/// Режим формирования дерева.
		/// </summary>
		private readonly bool _mGenerateMode;

		/// <summary>
		/// Коллекция мер.
		/// </summary>
		private readonly OlapMeasureCollectionBase _mMeasures;

		/// <summary>
		/// Отображать дополнительные настройки.
		/// </summary>
		private readonly bool _mShowOptions;

		/// <summary>
		/// Свойства дизайнера.
		/// </summary>
		private readonly LorsaZo.Olap.Designer.DesignerPropertyCollection _mProperties;

		/// <summary>
		/// Полная коллекция уровней.
		/// </summary>
		private readonly Dictionary<string, OlapLevelObjectBase> _mFullLevelsCollection;

		/// <summary>
		/// Родительский элемент измерения.
		/// </summary>
		private readonly OlapHierarchyObjectBase _mLevelHierarchyObject;

		/// <summary>
		/// Кнопка очиски.
		/// </summary>
		private EditorButton _mBtnClear;

		/// <summary>
		/// Отображать настройки сортировки.
		/// </summary>
		private readonly bool _mShowSorting;

		/// <summary>
		/// Кнопка по умолчанию.
		/// </summary>
		private EditorButton _mBtnDefault;

		#endregion
	}
}
