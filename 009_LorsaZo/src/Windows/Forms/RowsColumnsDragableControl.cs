using LorsaZo.Olap;
using LorsaZo.Olap.Basic;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.Windows.Forms.ReportDesigner;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FormsFramework.Windows.Forms;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFramework;
using OlapFramework.AdomdClient;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace LorsaZo.Windows.Forms
{
	/// <summary>
	/// Элемент управления элемента перетаскиваемого в области строк и колонок
	/// </summary>
	public class RowsColumnsDragableControl: OlapDragableXmlControl
	{
		#region Fields
		private readonly OlapDimensionCollectionBase dimensions = null;
		private bool canUseSlice = true;
		private bool drillUpEnabled = true;
		private bool generateMode;
		private bool drillDownEnabled = true;
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		private List<OlapMetadataObjectBase> denyLevels = new List<OlapMetadataObjectBase> (0);
		private static readonly System.Drawing.Image sliceImage = null;
		private readonly OlapMetadataCollectionBase levelCollection = null;
		private readonly bool memberSelectorOption3;
		private readonly bool showFilterInMemberSelectorForm;
		private readonly OlapMeasureCollectionBase measures;
		private EditorButton drillUpButton = null;
		private readonly OlapTree levelsTree = null;
		private readonly bool oneLevelSelect;
		private readonly bool memberSelectorOption2;
		private readonly IList hierarchyLevels = null;
		private EditorButton drillDownButton = null;
		private PopupMenu popupMenu = null;
		private static readonly Images menuImages = null;
		private EditorButton sliceButton = null;
		private bool recreateOnDrop = true;
		private readonly bool memberSelectorOption1;
		private readonly DesignerPropertyCollection designerProperties = null;
		private XmlNode xmlConfigurationOld = null;
		#endregion

		#region Constructors
		static RowsColumnsDragableControl ()
		{
			// Loaded once for all instances. The slice glyph comes from the
			// DimensionsDragableControl image resource.
			sliceImage = FormsFramework.Windows.Forms.AdvancedImageCollection.ImageCollectionGet (typeof (DimensionsDragableControl), "DragableControl.png", new System.Drawing.Size (13, 13)).Images [0];
			menuImages = FormsFramework.Windows.Forms.AdvancedImageCollection.ImageCollectionGet (typeof (RowsColumnsDragableControl), new System.Drawing.Size (16, 16)).Images;
		}

		public RowsColumnsDragableControl (OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers):
			this (aItem, aParentNode, aCalculatedMembers, false, true)
		{
		}

		public RowsColumnsDragableControl (OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, DesignerPropertyCollection aProperties, bool aShowFilterInMemberSelectorForm):
			this (aItem, aParentNode, aCalculatedMembers, false, true)
		{
			this.showFilterInMemberSelectorForm = aShowFilterInMemberSelectorForm;
			this.measures = aMeasures;
			this.dimensions = aDimensions;
			this.designerProperties = aProperties;
			// This overload turns on all three member selector options and generate mode.
			this.memberSelectorOption1 = true;
			this.memberSelectorOption2 = true;
			this.generateMode = true;
			this.memberSelectorOption3 = true;
		}
		/// <summary>
		/// Базовый конструктор
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aParentNode">Копия XML-конфигурации, хранящаяся в родительском контроллере</param>
		/// <param name="aCalculatedMembers">Вычисляемые элементы аналитической модели</param>
		/// <param name="aOneLevelSelect">Параметр указывающий на то должен ли быть разрешён пользователю выбор только одного уровня или только всей иерархии</param>
		/// <param name="aAddSliceButton">Параметр, указывающий на то, нужно ли добавлять кнопку ослайса</param>
		public RowsColumnsDragableControl (OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers, bool aOneLevelSelect, bool aAddSliceButton):
			base (null, aItem, aParentNode, true, aCalculatedMembers)
		{
			this.oneLevelSelect = aOneLevelSelect;
			if (aAddSliceButton == false) {
				// Only the first button tagged "Slice" is removed. It was added by
				// ButtonsInitialize.
				for (int i = 0; i < this.Properties.Buttons.Count; i++) {
					if (object.Equals (this.Properties.Buttons [i].Tag, "Slice")) {
						this.Properties.Buttons.RemoveAt (i);
						break;
					}
				}
			}
			// Item must implement IOlapLevel, otherwise the cast throws.
			IOlapLevel level = (IOlapLevel)this.Item;
			this.levelCollection = new BasicLevelCollection (this.Item.ConnectionInfo, level.Database, level.Cube, level.Dimension, level.Hierarchy);
			foreach (OlapMetadataObjectBase i in this.Item.OwnerCollection.Values) {
				this.levelCollection.Add (i.ID, i);
			}
			// The owner collection itself is kept, and drill buttons use positions in it.
			// SetLevels casts it back to OlapMetadataCollectionBase.
			this.hierarchyLevels = this.Item.OwnerCollection;
			this.Properties.PopupControl = new PopupContainerControl ();
			Properties.PopupControl.Visible = true;
			this.levelsTree = new OlapTree ();
			this.levelsTree.Dock = DockStyle.Fill;
			this.levelsTree.OptionsView.ShowRoot = false;
			this.levelsTree.CanDrag = false;
			this.levelsTree.DataSource = this.levelCollection;
			this.levelsTree.DataBind ();
			this.levelsTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler (this.FocusedNodeChanged);
			this.levelsTree.ViewInfo.CalcViewInfo ();
			// The popup shows one row more than the tree has, capped at 20 rows. For example, with
			// a row height of 18, five levels give 18 * 6 = 108, and thirty levels give 18 * 20 =
			// 360.
			this.Properties.PopupControl.ClientSize = new System.Drawing.Size (this.Width - 4, this.levelsTree.ViewInfo.TotalRowHeight * Math.Min (this.levelsTree.ViewInfo.RowsInfo.Rows.Count + 1, 20));
			this.Properties.PopupControl.Controls.Add (this.levelsTree);
			// Construction ends by selecting the item, which recalculates the configuration and
			// raises the change event.
			this.ItemSelect (this.Item, true);
		}
		/// <summary>
		/// Базовый конструктор
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aParentNode">Копия XML-конфигурации, хранящаяся в родительском контроллере</param>
		/// <param name="aCalculatedMembers">Вычисляемые элементы аналитической модели</param>
		/// <param name="aOneLevelSelect">Параметр указывающий на то должен ли быть разрешён пользователю выбор только одного уровня или только всей иерархии</param>
		/// <param name="aAddSliceButton">Параметр, указывающий на то, нужно ли добавлять кнопку ослайса</param>
		/// <param name="aGenerateMode">Параметр указывающий на то, находимся ли мы в контроллере динамичного отчёта или в конфигураторе статического отчёта</param>
		public RowsColumnsDragableControl (OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers, bool aOneLevelSelect, bool aAddSliceButton, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, DesignerPropertyCollection aProperties, bool aShowFilterInMemberSelectorForm, bool aGenerateMode):
			this (aItem, aParentNode, aCalculatedMembers, aOneLevelSelect, aAddSliceButton)
		{
			this.showFilterInMemberSelectorForm = aShowFilterInMemberSelectorForm;
			this.measures = aMeasures;
			this.dimensions = aDimensions;
			this.designerProperties = aProperties;
			this.generateMode = aGenerateMode;
		}
		/// <summary>
		/// Базовый конструктор без настройки операции Slice
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aParentNode">Копия XML-конфигурации, хранящаяся в родительском контроллере</param>
		/// <param name="aCalculatedMembers">Вычисляемые элементы аналитической модели</param>
		/// <param name="aOneLevelSelect">Параметр указывающий на то должен ли быть разрешён пользователю выбор только одного уровня или только всей иерархии</param>
		/// <param name="aGenerateMode">Параметр указывающий на то, находимся ли мы в контроллере динамичного отчёта или в конфигураторе статического отчёта</param>
		/// <param name="aMeasures">Меры куба, без учёта их пользовательской настройки</param>
		/// <param name="aDimensions">Измерения куба, с учётом их пользовательской настройки</param>
		public RowsColumnsDragableControl (OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers, bool aOneLevelSelect, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, DesignerPropertyCollection aProperties, bool aShowFilterInMemberSelectorForm, bool aGenerateMode):
			this (aItem, aParentNode, aCalculatedMembers, aOneLevelSelect, true, aMeasures, aDimensions, aProperties, aShowFilterInMemberSelectorForm, aGenerateMode)
		{
		}
		/// <summary>
		/// Конструктор для режима динамичного отчёта
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aParentNode">Копия XML-конфигурации, хранящаяся в родительском контроллере</param>
		/// <param name="aCalculatedMembers">Вычисляемые элементы аналитической модели</param>
		/// <param name="aOneLevelSelect">Параметр указывающий на то должен ли быть разрешён пользователю выбор только одного уровня или только всей иерархии</param>
		/// <param name="aMeasures">Меры куба, без учёта их пользовательской настройки</param>
		/// <param name="aDimensions">Измерения куба, с учётом их пользовательской настройки</param>
		public RowsColumnsDragableControl (OlapMetadataObjectBase aItem, XmlNode aParentNode, OlapMemberCollectionBase aCalculatedMembers, bool aOneLevelSelect, OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, DesignerPropertyCollection aProperties, bool aShowFilterInMemberSelectorForm):
			this (aItem, aParentNode, aCalculatedMembers, aOneLevelSelect, aMeasures, aDimensions, aProperties, aShowFilterInMemberSelectorForm, true)
		{
		}
		#endregion

		#region Events
		private void AdvancedDrillDown ()
		{
			DesignerLevelObject level = this.Item as DesignerLevelObject;
			// Drill-down happens only for designer levels with selector calculated members.
			// Otherwise nothing changes and the Plus flag stays cleared.
			if (level != null && this.CalculatedMembers as SelectorCalculatedMemberCollection != null) {
				// Pending window messages are processed here, so other handlers can run before the
				// configuration is computed.
				Application.DoEvents ();
				XmlNode oldXmlConfigruration = this.XmlConfiguration;
				XmlNode tmpConfiguration = OlapConfiguratorBase.AdvancedDrillDown (this.XmlConfiguration, (OlapHierarchyObjectBase)level.ParentObject);
				try {
					// The previous node is recorded first, so XmlConfigurationOld holds it. If the
					// setter throws, the old node is put back and no change event is raised.
					this.xmlConfigurationOld = oldXmlConfigruration;
					this.XmlConfiguration = tmpConfiguration;
				} catch {
					this.XmlConfiguration = oldXmlConfigruration;
					return;
				}
				Application.DoEvents ();
				this.EventChangedConfigurationRaise ();
			}
		}

		private void AdvancedDrillUp ()
		{
			Application.DoEvents ();
			XmlNode oldXmlConfigruration = this.XmlConfiguration;
			XmlNode tmpConfiguration = OlapConfiguratorBase.AdvancedDrillUp (this.XmlConfiguration);
			try {
				this.xmlConfigurationOld = oldXmlConfigruration;
				this.XmlConfiguration = tmpConfiguration;
			} catch {
				this.XmlConfiguration = oldXmlConfigruration;
				return;
			}
			Application.DoEvents ();
			this.EventChangedConfigurationRaise ();
		}

		private void AdvancedDrillUpDownSet (bool aItemIsCurrentMemberLevel)
		{
			int num = this.hierarchyLevels.IndexOf (this.Item);
			if (aItemIsCurrentMemberLevel) {
				// In member-level mode the buttons depend only on position. For levels All, Year,
				// Quarter, Month, Quarter (index 2) shows both buttons, and Month (index 3) hides
				// Plus.
				this.drillUpButton.Visible = this.drillUpEnabled = num > 0;
				this.drillDownButton.Visible = this.drillDownEnabled = num < this.hierarchyLevels.Count - 1;
			} else if (RowsColumnsDragableControl.FirstDepthLevelCheck (this.XmlConfiguration)) {
				this.drillUpButton.Visible = this.drillUpEnabled = num > 0;
				// In a first-depth member selection, drill-down is offered only when
				// MandatoryCheck finds a selected node that has children.
				this.drillDownButton.Visible = this.drillDownEnabled = RowsColumnsDragableControl.MandatoryCheck (this.XmlConfiguration);
			} else {
				this.drillUpButton.Visible = this.drillUpEnabled = false;
				this.drillDownButton.Visible = this.drillDownEnabled = false;
			}
			// The size is recalculated after the visibility of both buttons has been decided.
			this.BestSizeSet ();
			if (this.drillUpButton.Visible) {
				// With no adjacent level the ID is empty. The button is disabled only when the
				// adjacent level's Level matches an ID in denyLevels.
				string parentID = (num > 0) ? (((IOlapLevel)this.hierarchyLevels [num - 1]).Level) : (string.Empty);
				this.drillUpButton.Enabled = this.drillUpEnabled = this.denyLevels.FindIndex (delegate (OlapMetadataObjectBase x) {
					return x.ID == parentID;
				}) == -1;
			}
			if (this.drillDownButton.Visible) {
				string childID = (num + 1 < this.hierarchyLevels.Count) ? (((IOlapLevel)this.hierarchyLevels [num + 1]).Level) : (string.Empty);
				this.drillDownButton.Enabled = this.drillDownEnabled = this.denyLevels.FindIndex (delegate (OlapMetadataObjectBase x) {
					return x.ID == childID;
				}) == -1;
			}
		}

		private static bool MandatoryCheck (XmlNode xmlNodeConfig)
		{
			if (xmlNodeConfig == null) {
				return false;
			}
			if (!xmlNodeConfig.HasChildNodes) {
				return false;
			}
			// Only the descendants of the first child node are inspected.
			if (xmlNodeConfig.FirstChild.HasChildNodes) {
				foreach (XmlNode xn in xmlNodeConfig.FirstChild.ChildNodes) {
					if (RowsColumnsDragableControl.NodeSelectedChildSelectedCheck (xn)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Процедура "Выделения" элемента
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aLevelRecalculate">Указывает на то, нужно ли перерасчитывать XML-конфигурацию при выделении элемента ("Выделение"="Выбор элемента")</param>
		private void ItemSelect (OlapMetadataObjectBase aItem, bool aLevelRecalculate)
		{
			this.ItemSelect (aItem, aLevelRecalculate, true);
		}
		/// <summary>
		/// Процедура "Выделения" элемента
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aLevelRecalculate">Указывает на то, нужно ли перерасчитывать XML-конфигурацию при выделении элемента ("Выделение"="Выбор элемента")</param>
		/// <param name="aShowPropertyButton">Указывает на то, нужно ли показывать кнопку выбора свойства, или прятать её</param>
		private void ItemSelect (OlapMetadataObjectBase aItem, bool aLevelRecalculate, bool aShowPropertyButton)
		{
			// The caption must be set before Initialize, because TextGet derives the displayed
			// text from ToolTipCaption.
			this.ToolTipCaption = this.ToolTipCaptionGet (aItem, aShowPropertyButton);
			this.Initialize (this.TextGet (), aItem);
			// The handler is detached while the node is selected from code, so that SelectNode
			// does not call FocusedNodeChanged and re-enter ItemSelect. It is attached again right
			// after.
			this.levelsTree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler (this.FocusedNodeChanged);
			// With a custom filter over several levels, no node is focused in the list.
			if (aShowPropertyButton || this.XmlConfiguration == null || this.OneLevelSelectCheck ()) {
				this.levelsTree.SelectNode (aItem);
			} else {
				this.levelsTree.SelectNode (null);
			}
			this.levelsTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler (this.FocusedNodeChanged);
			this.AdvancedDrillUpDownSet (aShowPropertyButton);
			// Recalculation comes before the change event, so listeners see the configuration for
			// the new level.
			if (aLevelRecalculate) {
				Application.DoEvents ();
				this.LevelSelect ();
				this.EventChangedConfigurationRaise ();
			}
		}

		private static bool FirstDepthLevelCheck (XmlNode xmlNodeConfig)
		{
			if (xmlNodeConfig == null) {
				// No configuration yet counts as a first-depth selection. A configuration without
				// children does not.
				return true;
			}
			if (!xmlNodeConfig.HasChildNodes) {
				return false;
			}
			// A missing SelectionKind attribute is read as Members.
			return (HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet (xmlNodeConfig, "SelectionKind", typeof (HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree) == HierarchySelectionKindEnum.skTree;
		}

		/// <summary>
		/// Процедура перевыделения дэнни-уровней
		/// </summary>
		private void DropDownPopup ()
		{
			DevExpress.XtraTreeList.Nodes.TreeListNodes nodes = this.levelsTree.Nodes;
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode i in nodes) {
				OlapMetadataObjectBase objectBase = (OlapMetadataObjectBase)i.Tag;
				// Denied levels are hidden, but the current level always stays visible, even if it
				// is itself in the deny list.
				i.Visible = (objectBase.ID == this.Item.ID || this.denyLevels.FindIndex (delegate (OlapMetadataObjectBase x) {
					return x.ID == objectBase.ID;
				}) == -1);
			}
			int visibleNodeCount = 0;
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode i in this.levelsTree.Nodes) {
				if (i.Visible) {
					visibleNodeCount++;
				}
			}
			// Same sizing rule as in the constructor, but only the levels left visible are
			// counted.
			this.Properties.PopupControl.ClientSize = new System.Drawing.Size (this.Width - 4, this.levelsTree.ViewInfo.TotalRowHeight * Math.Min (visibleNodeCount + 1, 20));
			if (this.IsCustom) {
				this.levelsTree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler (this.FocusedNodeChanged);
				this.levelsTree.SelectNode (null);
				this.levelsTree.FocusedNodeChanged += new FocusedNodeChangedEventHandler (this.FocusedNodeChanged);
			}
			// Calls the base popup directly, because this class overrides ShowPopup with an empty
			// body. The level list therefore opens only through the Combo button.
			base.ShowPopup ();
		}

		/// <summary>
		/// Событие-обработчик события FocusedNodeChanged
		/// </summary>
		/// <param name="sender">Объект, которым порождено событие</param>
		/// <param name="e">Класс параметров события</param>
		private void FocusedNodeChanged (object sender, FocusedNodeChangedEventArgs e)
		{
			// The popup is closed before the chosen level is applied and the configuration is
			// recalculated.
			this.ClosePopup ();
			this.ItemSelect ((OlapMetadataObjectBase)e.Node.Tag, true);
		}

		/// <summary>
		/// Обработчик события, запущенного при нажатия на кнопку выбора формата
		/// </summary>
		private void FormatMenuItemClick (object aSender, ItemClickEventArgs aEventArgs)
		{
			this.EventMeasuresFormattingChangeRaise (this.Item.ID);
		}
		#endregion

		#region Methods
		private static bool NodeSelectedChildSelectedCheck (XmlNode xmlNodeConfig)
		{
			// A missing Selected attribute counts as true and a missing HasChildNodes attribute
			// counts as false. The search is depth-first and stops at the first hit.
			if (XmlUtils.AttributeBoolGet (xmlNodeConfig, "Selected", true) && XmlUtils.AttributeBoolGet (xmlNodeConfig, "HasChildNodes", false)) {
				return true;
			}
			if (xmlNodeConfig.HasChildNodes) {
				foreach (XmlNode xn in xmlNodeConfig.ChildNodes) {
					if (RowsColumnsDragableControl.NodeSelectedChildSelectedCheck (xn)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Метод получения подписи-подсказки контроллера
		/// </summary>
		/// <param name="aItem">Элемент OLAP-структуры</param>
		/// <param name="aShowPropertyButton">Указывает на то, показывается ли кнопка выбора свойства</param>
		/// <returns></returns>
		private string ToolTipCaptionGet (OlapMetadataObjectBase aItem, bool aShowPropertyButton)
		{
			// The custom form of the caption is used only when the property button is hidden and a
			// custom configuration exists.
			bool isCustom = !aShowPropertyButton && this.XmlConfiguration != null && this.IsCustom;
			if (this.oneLevelSelect) {
				if (isCustom) {
					return string.Format ("{0}: {1} ({2})", this.ParentCaption, aItem.Caption, ResourceUtils.StringGet ("CustomLevelObject_Caption", typeof (RowsColumnsDragableControl).Assembly));
				}
				return string.Format ("{0}: {1}", this.ParentCaption, aItem.Caption);
			}
			string levelID;
			if (this.OneLevelSelectCheck (out levelID) && isCustom) {
				return string.Format ("{0}: {1} ({2})", this.ParentCaption, aItem.Caption, ResourceUtils.StringGet ("CustomLevelObject_Caption", typeof (RowsColumnsDragableControl).Assembly));
			}
			return string.Format ("{0}: {1}", this.ParentCaption, (isCustom) ? ResourceUtils.StringGet ("CustomLevelObject_Caption", typeof (RowsColumnsDragableControl).Assembly) : aItem.Caption);
		}

		/// <summary>
		/// Метод получения текста контроллера из его подписи-подсказки
		/// </summary>
		/// <returns></returns>
		private string TextGet ()
		{
			// Outside single-level mode the text is what follows the first colon and the space
			// after it. For example, "Date: Month" gives "Month". ToolTipCaptionGet always builds
			// captions with ": " for this reason.
			return (this.oneLevelSelect) ? this.ToolTipCaption : this.ToolTipCaption.Substring (this.ToolTipCaption.IndexOf (':') + 2);
		}

		/// <summary>
		/// Метод пересчёта XML-конфигурации по выделенному уровню
		/// </summary>
		private void LevelSelect ()
		{
			base.XmlConfiguration = OlapDragableXmlControl.LevelSelectXmlGet (this.Item, this.ParentNode, this.XmlConfiguration);
		}

		/// <summary>
		/// Сообщает контроллеру не переставлять своё место при отпускании мышки над его областью в контроллере родительского элемента
		/// </summary>
		/// <param name="aRecreateOnDrop"></param>
		internal void RecreateOnDropSet (bool aRecreateOnDrop)
		{
			this.recreateOnDrop = aRecreateOnDrop;
		}

		internal OlapMetadataCollectionBase SetLevels ()
		{
			return (OlapMetadataCollectionBase)this.hierarchyLevels;
		}

		protected override void ButtonsInitialize ()
		{
			base.ButtonsInitialize ();
			this.sliceButton = new EditorButton ("Slice", ButtonPredefines.Glyph);
			this.sliceButton.Image = RowsColumnsDragableControl.sliceImage;
			this.sliceButton.Visible = this.canUseSlice;
			this.Properties.Buttons.Insert (0, this.sliceButton);
			EditorButton combo = new EditorButton ("Combo", ButtonPredefines.Combo);
			this.Properties.Buttons.Insert (0, combo);
			this.drillUpButton = new EditorButton ("Minus", ButtonPredefines.Minus);
			this.drillUpButton.IsLeft = true;
			this.Properties.Buttons.Insert (0, this.drillUpButton);
			this.drillDownButton = new EditorButton ("Plus", ButtonPredefines.Plus);
			this.drillDownButton.IsLeft = true;
			this.Properties.Buttons.Insert (0, this.drillDownButton);
			// Set only after all four inserts, because each Insert at index 0 shifts the indexes.
			// The final order is Plus, Minus, Combo, Slice, then the base buttons. OnButtonClick
			// and the constructor find buttons by these Tag strings.
			this.Properties.ActionButtonIndex = this.Properties.Buttons.IndexOf (combo);
		}

		protected override void Dispose (bool aDisposing)
		{
			if (aDisposing) {
				// The tree handler is detached so the tree cannot call back into a disposed
				// control.
				this.levelsTree.FocusedNodeChanged -= new FocusedNodeChangedEventHandler (this.FocusedNodeChanged);
			}
			base.Dispose (aDisposing);
		}

		protected override void LanguageUpdate ()
		{
			// Passing false lets a custom configuration show its custom caption.
			this.ToolTipCaption = this.ToolTipCaptionGet (this.Item, false);
			this.Text = this.TextGet ();
			this.BestSizeSet ();
			this.ToolTipReset ();
			base.LanguageUpdate ();
		}

		protected override void OnButtonClick (ButtonPressedEventArgs aEventArgs)
		{
			base.OnButtonClick (aEventArgs);
			if (object.Equals (aEventArgs.Button.Tag, "Minus")) {
				if (this.drillUpEnabled) {
					// The flag is cleared before drilling so that further clicks are ignored while
					// Application.DoEvents pumps messages. AdvancedDrillUpDownSet sets it again
					// when the new configuration is applied.
					this.drillUpEnabled = false;
					this.AdvancedDrillUp ();
				}
			} else if (object.Equals (aEventArgs.Button.Tag, "Plus")) {
				if (this.drillDownEnabled) {
					this.drillDownEnabled = false;
					this.AdvancedDrillDown ();
				}
			} else if (object.Equals (aEventArgs.Button.Tag, "Slice")) {
				this.CustomSelect ();
			} else if (object.Equals (aEventArgs.Button.Tag, "Combo")) {
				this.DropDownPopup ();
			}
		}

		/// <summary>
		/// Событие-обработчик события, запускающегося при отпускании кнопки мыши над контроллером
		/// </summary>
		/// <param name="aMouseEventArgs">Параметры события, запускающегося при отпускании кнопки мыши над контроллером</param>
		protected override void OnMouseUp (MouseEventArgs aMouseEventArgs)
		{
			if (aMouseEventArgs.Button == MouseButtons.Right) {
				// A right click opens the context menu and does not reach the base handler.
				this.PopupMenu.ShowPopup (this.BarManager, this.PointToScreen (aMouseEventArgs.Location));
			} else {
				base.OnMouseUp (aMouseEventArgs);
			}
		}

		protected override string ToolTipConstruct ()
		{
			string levelsText = null;
			if (this.XmlConfiguration != null) {
				if (this.IsCustom) {
					try {
						// Level text is produced only for custom configurations. Any failure here
						// leaves the text null.
						switch ((HierarchySelectionKindEnum)XmlUtils.AttributeEnumGet (this.XmlConfiguration, "SelectionKind", typeof (HierarchySelectionKindEnum), HierarchySelectionKindEnum.skTree)) {
						case HierarchySelectionKindEnum.skMDX: {
							HierarchyConfiguration hc = new HierarchyConfiguration (this.XmlConfiguration);
							levelsText = hc.SelectionMDX.ToString ();
							break;
						}
						case HierarchySelectionKindEnum.skTree: {
							string hierarchyID = XmlUtils.AttributeStringGet (this.XmlConfiguration, "ID", null);
							Dictionary<string, string> captions = (Dictionary<string, string>)this.EventCaptionsRequiredRaise (CaptionsRequest.Level, hierarchyID);
							levelsText = CaptionsConfigurator.CaptionsHierarchyGet (this.XmlConfiguration, captions);
							break;
						}
						case HierarchySelectionKindEnum.skKeyRange: {
							levelsText = CaptionsConfigurator.CaptionsKeyRangeGet (this.XmlConfiguration);
							break;
						}
						}
					} catch {
					}
				}
			}
			return base.ToolTipClip (levelsText);
		}

		/// <summary>
		/// Метод, настраивающий фильтры элементов иерархии
		/// </summary>
		public void CustomSelect ()
		{
			Exception exsInit = null;
			MemberSelectorForm memberSelectorForm = null;
			try {
				try {
					List<OlapMetadataObjectBase> denyLevels = null;
					if (this.denyLevels != null && this.denyLevels.Count > 0) {
						denyLevels = new List<OlapMetadataObjectBase> ();
						denyLevels.AddRange (this.denyLevels);
						// A copy of the deny list without the current level is passed, so the form
						// can still offer that level. The control's own list is left unchanged.
						denyLevels.Remove (this.Item);
					}
					memberSelectorForm = new MemberSelectorForm (this.Item, this.ParentNode, this.XmlConfiguration, this.dimensions, this.measures, this.CalculatedMembers, this.designerProperties, this.showFilterInMemberSelectorForm, this.memberSelectorOption1, this.memberSelectorOption2, this.oneLevelSelect, this.generateMode, this.memberSelectorOption3, false, denyLevels);
				} catch (Exception exs) {
					LorsaZo.Log.AlviRen.Instance.Write (
						new LogRecord (
							"RowsColumnsDragableControl.CustomSelect()",
							(ExceptionUtils.InnerFindFirst (exs, typeof (AdomdErrorResponseException)) != null) ? LogLevel.Warning : LogLevel.Error,
							"Failed to create MemberSelectorForm instance",
							exs
						)
					);
					string message;
					// Details are shown only for exceptions the application recognises. Otherwise
					// only the generic message is shown.
					if (!MideLia.KnownExceptionCheck (exs, out message)) {
						message = null;
					}
					AdvancedMessageBox.Show (
						this,
						ResourceUtils.StringGet ("RowsColumnsDragableControl_MSG_ExceptionOnCustomSelect", this.ResourceAssembly),
						null,
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand,
						message
					);
					return;
				}
				// The dialog is not shown once the control has no handle or is being disposed.
				if (this.IsHandleCreated && !this.IsDisposed && !this.Disposing && memberSelectorForm.ShowDialog (this) == DialogResult.OK) {
					Application.DoEvents ();
					XmlNode xmlConfigurationOld = this.XmlConfiguration;
					XmlNode xn = memberSelectorForm.XmlConfiguration;
					// The dialog result is applied only when a configuration already exists and
					// the new node differs from it.
					if (this.XmlConfiguration != null && !XmlUtils.NodeCompare (xmlConfigurationOld, xn)) {
						try {
							this.xmlConfigurationOld = xmlConfigurationOld;
							this.XmlConfiguration = xn;
						} catch (Exception exsSet) {
							throw new ExceptionFramework (
								"CustomSelect.failure: xmlConfigurationOld=\n" + ((xmlConfigurationOld != null) ? (xmlConfigurationOld.OuterXml) : ("null")) + "\n, xmlConfiguration=\n" + ((xn != null) ? (xn.OuterXml) : ("null")),
								exsSet
							);
						}
						Application.DoEvents ();
						// A dirty form raises the full change event. Otherwise only the non-MDX
						// change event is raised.
						if (memberSelectorForm.IsDirty) {
							this.EventChangedConfigurationRaise ();
						} else {
							this.EventChangedNonMDXConfigurationRaise ();
						}
					}
				}
			} catch (Exception exsBody) {
				// The exception is held so the form is disposed before it is rethrown. An
				// exception from Dispose is reported only when the body did not fail.
				exsInit = exsBody;
			} finally {
				try {
					if (memberSelectorForm != null) {
						memberSelectorForm.Dispose ();
					}
				} catch (Exception exsDispose) {
					if (exsInit == null) {
						exsInit = exsDispose;
					}
				}
				if (exsInit != null) {
					throw exsInit;
				}
			}
		}

		/// <summary>
		/// Метод, сообщающий контроллеру, что не надо выделять уровни определения иерархии, с учётом заданной фильтрации из списка
		/// </summary>
		/// <param name="aDennyLevels">Список запрещённых элементов иерархии</param>
		public void DennyLevelsSet (List<OlapMetadataObjectBase> aDennyLevels)
		{
			this.denyLevels = aDennyLevels;
			// Drill buttons are recomputed using the configuration rules, not member-level
			// position. The list is kept by reference, not copied.
			this.AdvancedDrillUpDownSet (false);
		}

		/// <summary>
		/// Метод генерации первого выделения
		/// </summary>
		public void FirstSelect ()
		{
			foreach (OlapMetadataObjectBase i in this.levelsTree.DataSource.Values) {
				// The first designer level whose ID does not end with "[(All)]" is selected. If
				// there is none, the control is removed from its parent.
				if (i is DesignerLevelObject && ((i.ID.EndsWith ("[(All)]")) == false)) {
					this.ItemSelect (i, true);
					return;
				}
			}
			this.Parent = null;
		}

		/// <summary>
		/// Сообщает контроллеру находимся ли мы в режиме динамичного отчёта или в режиме конфигуратора статического отчёта
		/// </summary>
		/// <param name="aGenerateMode">true - динамичный отчёт; false - конфигуратор статического отчёта</param>
		public void GenerateModeSet (bool aGenerateMode)
		{
			this.generateMode = aGenerateMode;
		}

		/// <summary>
		/// Recomputes the drill buttons: by level position when the item is the current member level, else by the configuration rules.
		/// </summary>
		public void IsSelectedStateSet (bool aItemIsCurrentMemberLevel)
		{
			this.AdvancedDrillUpDownSet (aItemIsCurrentMemberLevel);
		}

		/// <summary>
		/// Метод, генерации выделения элемента по его идентификатору
		/// </summary>
		/// <param name="aID">Идентификатор элемента, подлежащего выделению</param>
		public void LevelSelect (string aID)
		{
			foreach (OlapMetadataObjectBase i in this.levelsTree.DataSource.Values) {
				if (i is DesignerLevelObject && i.ID == aID) {
					// The configuration is recalculated without raising the change event. An
					// unknown ID does nothing.
					this.ItemSelect (i, false);
					this.LevelSelect ();
					return;
				}
			}
		}

		/// <summary>
		/// Метод перевыделения уровней определения иерархии
		/// </summary>
		public override void ShowPopup ()
		{
		}
		#endregion

		#region Properties
		/// <summary>Whether another hierarchy may be dropped on the control; false in generated NRP pages.</summary>
		public bool IsHierarchyDropAllowed { get; set; } = true;

		/// <summary>
		/// Разрешено ли использование кнопки ослайса
		/// </summary>
		public bool CanUseSlice
		{
			get {
				return this.canUseSlice;
			}
			set {
				EditorButton sliceButton = this.sliceButton;
				this.canUseSlice = value;
				// The sliceButton must already exist, so this setter depends on ButtonsInitialize
				// having run.
				sliceButton.Visible = value;
			}
		}

		public override bool IsCustom
		{
			get {
				return this.CustomCheck ();
			}
		}

		/// <summary>
		/// Контекстное меню контроллера
		/// </summary>
		public PopupMenu PopupMenu
		{
			get {
				// The menu is built once, on first access. Whether the format item is added is
				// decided at that moment.
				if (this.popupMenu == null) {
					this.popupMenu = new PopupMenu (this.BarManager);
					if (this.MeasuresFormattingCanChange) {
						AdvancedBarButtonItem formatButton = this.BarManagerHolder.AdvancedBarButtonItemCreate ();
						formatButton.ResourceID = "RowsColumnsDragableControl_PopUpMenu_Format";
						formatButton.ItemClick += new ItemClickEventHandler (this.FormatMenuItemClick);
						formatButton.Glyph = RowsColumnsDragableControl.menuImages [0];
						this.popupMenu.AddItem (formatButton);
					}
				}
				return this.popupMenu;
			}
		}

		public override bool RecreateOnDrop
		{
			get {
				return this.recreateOnDrop;
			}
		}

		/// <summary>
		/// XmlConfiguration для контроллера
		/// </summary>
		public override XmlNode XmlConfiguration
		{
			get {
				return base.XmlConfiguration;
			}
			set {
				string levelID = null;
				// The step number records how far the setter got, and is included in the exception
				// message.
				int step = 0;
				try {
					step = 1;
					if (value == null) {
						// A null value re-applies the current configuration.
						value = base.XmlConfiguration;
					}
					base.XmlConfiguration = value;
					step = 2;
					this.OneLevelSelectCheck (out levelID);
					step = 3;
					// The level named by the configuration is selected without recalculation or an
					// event. Passing false makes the drill buttons follow the configuration rules.
					this.ItemSelect (this.levelsTree.DataSource [levelID], false, false);
					step = 4;
				} catch (Exception exs) {
					throw new ExceptionFramework (
						"XmlConfiguration.setter failed. line=" + step + ", levelID=" + levelID + "; Configuration=" + ((value != null) ? (value.OuterXml) : ("<null>")),
						exs
					);
				}
			}
		}

		/// <summary>
		/// Старый конфиг для отката изменений при создании OlapException
		/// </summary>
		public XmlNode XmlConfigurationOld
		{
			get {
				return this.xmlConfigurationOld;
			}
		}
		#endregion
	}
}
