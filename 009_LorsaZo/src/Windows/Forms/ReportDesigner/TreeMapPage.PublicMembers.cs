/*
 * These members implement the designer-page side of a tree map report page. They toggle auto
 * update, build a textual page description from the drag containers and settings, copy and restore
 * page state, and show or hide toolbar items when the page is selected or left. They also check
 * drill-by requests, collect initial query parameters through a dialog, and decide which slot a
 * newly added measure goes to. Most members share the level container tmuc_TreeMapData.OdcLevels,
 * the context container olapDragableContainerHierarchy, the size, color and text measure
 * containers of tmpuc_TreeMapParameters, and the olapTreeMap control. Initialize inserts bar items
 * into ShowInfo.BarInfo, and Deinitialize hides and removes them again.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;

using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;
using OlapFormsFramework.Windows.Forms.Grid.Printing;

using FormsFramework.Common;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;

using FrameworkBase;
using FrameworkBase.Log;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using FrameworkBase.Collections;

using LorsaZo.Business;
using LorsaZo.Business.Settings;
using LorsaZo.Windows.Forms.ReportDesigner;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.Description;
using LorsaZo.Windows.Forms.TreeMap;
using LorsaZo.Olap.Designer;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
  /// <summary>
  /// Облачная карта.
  /// </summary>
  public partial class TreeMapPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
  {
    #region Реализация IDesignerPage
    /// <summary>
    /// Автоматическое обновление.
    /// </summary>
    protected override bool IsAutoUpdate {
      get {
        // The selection state of the auto-update action is the stored value, so the getter reads
        // it back from the action.
        return Actions[ACTION_DATA_AUTO].Selected;
      }

      set {
        // The setter updates the action first, then mirrors the value into
        // ReportPage.Options.AutoUpdate so the page options agree with the toolbar.
        Actions.Selected(ACTION_DATA_AUTO, value);
        ReportPage.Options.AutoUpdate = value;
        // The menu item and the toolbar button share one glyph: image index 0 when auto update is
        // on, 1 when it is off.
        barButtonItemMenuAutoUpdate.Glyph = barButtonItemAutoUpdate.Glyph =
          images[value ? 0 : 1];
        // Raised last, after the action, the options and the glyphs already hold the new value, so
        // listeners read a consistent state.
        EventOptionsChangedRaise();
      }
    }

    /// <summary>
    /// Есть ли в контексте измерения?
    /// </summary>
    protected override bool IsContext {
      get {
        // The page counts as having context as soon as the hierarchy container holds at least one
        // control.
        return olapDragableContainerHierarchy.ItemControls.Count > 0;
      }
    }

    #region Drill
    /// <summary>
    /// Получение объекта метаданных, следующего за заданным среди потомков его родителя.
    /// </summary>
    /// <param name="aLevel">Объект метаданных, для которого ищется следующий.</param>
    /// <returns>Следующий объект метаданных или null, если его нет.</returns>
    internal static OlapMetadataObjectBase MetadataSibling(OlapMetadataObjectBase aLevel) {
      // lFlag is set when the entry with aLevel's ID is passed, and the next entry enumerated is
      // returned. For children A, B, C and aLevel B the result is C. For C, or an ID not found,
      // the loop ends and the method returns null.
      bool lFlag = false;
      foreach (DictionaryEntry lEntry in aLevel.ParentObject.Children) {
        if (lFlag) {
          return (OlapMetadataObjectBase)lEntry.Value;
        }
        if (((OlapMetadataObjectBase)lEntry.Value).ID == aLevel.ID) {
          lFlag = true;
        }
      }
      return null;
    }
    #endregion

    #region PageDescriptionGet
    /// <summary>
    /// Получение описания текущего состояния страницы.
    /// </summary>
    /// <param name="aSettingsNew">Настройки страницы.</param>
    /// <param name="aContainers">Контейнеры страницы.</param>
    /// <returns>Описание состояния страницы.</returns>
    internal static PageDescription GeneratePageDescription(TreeMapReportPageSettings aSettingsNew,
      Dictionary<OdcTypes, OlapDragableContainer> aContainers) {
      PageDescription lResult = new PageDescription();
      // Floor-filter controls are split by position: the first TreeMapGroupCount go to the groups
      // segment and the rest to details. With 4 controls and a group count of 2, indices 1 and 2
      // become groups and 3 and 4 become details.
      if (aContainers[OdcTypes.odcFloorFilter].ItemControls.Count > 0) {
        DescriptionSegment lSegmentUp = new DescriptionSegment(DescriptionSegmentName.dsnGroups);
        DescriptionSegment lSegmentDown = new DescriptionSegment(DescriptionSegmentName.dsnDetails);
        // lIndex is 1-based so that the comparison with TreeMapGroupCount uses <= directly.
        int lIndex = 1;
        foreach (OlapDragableControl lControl in aContainers[OdcTypes.odcFloorFilter].ItemControls) {
          SegmentItem lItem = PageDescriptionItemGet(lControl, false);
          if (lIndex <= aSettingsNew.TreeMapGroupCount) {
            lSegmentUp.Items.Add(lItem);
          } else {
            lSegmentDown.Items.Add(lItem);
          }
          ++lIndex;
        }
        // Empty segments are skipped. With a group count of 0, only the details segment is added.
        if (lSegmentUp.Items.Count > 0) {
          lResult.Segments.Add(lSegmentUp);
        }
        if (lSegmentDown.Items.Count > 0) {
          lResult.Segments.Add(lSegmentDown);
        }
      }

      // Context levels get their own segment, built with true as the second argument of
      // PageDescriptionItemGet where the floor filter uses false.
      if (aContainers[OdcTypes.odcContextLevels].ItemControls.Count > 0) {
        DescriptionSegment lSegment = new DescriptionSegment(DescriptionSegmentName.dsnContext);
        foreach (OlapDragableControl lControl in aContainers[OdcTypes.odcContextLevels].ItemControls) {
          lSegment.Items.Add(PageDescriptionItemGet(lControl, true));
        }
        lResult.Segments.Add(lSegment);
      }

      // Size, color and text measures are appended to one segment in that order, and the segment
      // is added only if any of them produced an item.
      DescriptionSegment lMeasuresSegment = new DescriptionSegment(DescriptionSegmentName.dsnMeasures);
      DescribeSegmentAppend(lMeasuresSegment, "TreeMapPage_PageDescription_Measures_Size", aContainers[OdcTypes.odcSize].ItemControls);
      DescribeSegmentAppend(lMeasuresSegment, "TreeMapPage_PageDescription_Measures_Color", aContainers[OdcTypes.odcColor].ItemControls);
      DescribeSegmentAppend(lMeasuresSegment, "TreeMapPage_PageDescription_Measures_Text", aContainers[OdcTypes.odcText].ItemControls);
      if (lMeasuresSegment.Items.Count > 0) {
        lResult.Segments.Add(lMeasuresSegment);
      }

      // Color settings are described only when a color measure exists and a gradient is
      // configured. Each known gradient type is mapped to its localization key.
      if (aContainers[OdcTypes.odcColor].ItemControls.Count > 0 && aSettingsNew.TreeMapGradient != null) {
        DescriptionSegment lSegment = new DescriptionSegment(DescriptionSegmentName.dsnColorSettings);
        string lGradientType = string.Empty;
        switch (aSettingsNew.TreeMapGradient.GradientType) {
          case GradientType.gtOneColor:
            lGradientType = "TreeMapPage_PageDescription_Gradient_OneColor";
            break;
          case GradientType.gtTwoColors:
            lGradientType = "TreeMapPage_PageDescription_Gradient_TwoColor";
            break;
          case GradientType.gtRainbow:
            lGradientType = "TreeMapPage_PageDescription_Gradient_Rainbow";
            break;
          default:
            break;
        }
        lSegment.Items.Add(new SegmentItem("TreeMapPage_PageDescription_Gradient",
          lGradientType, LocalizableType.ltBoth));
        lResult.Segments.Add(lSegment);
      }

      // This segment currently depends only on EmptyItemsHide and is omitted when that flag is
      // off.
      DescriptionSegment lSegmentOther = new DescriptionSegment(DescriptionSegmentName.dsnOtherParameters);
      if (aSettingsNew.EmptyItemsHide) {
        lSegmentOther.Items.Add(new SegmentItem("TreeMapPage_PageDescription_EmptyItems",
          "TreeMapPage_PageDescription_EmptyValue", LocalizableType.ltBoth));
      }
      if (lSegmentOther.Items.Count > 0) {
        lResult.Segments.Add(lSegmentOther);
      }
      return lResult;
    }
    #endregion

    #region PrintDataGet
    /// <summary>
    /// Получение данных для печати.
    /// </summary>
    /// <param name="aPrintData">Данные для печати.</param>
    /// <param name="aArgument">Аргумент просмотра отчета.</param>
    /// <returns>True - данные для печати готовы, false - нет.</returns>
    protected internal override bool PrintDataGet(out PrintData aPrintData, object aArgument) {
      // Print data is taken directly from the tree map, and the method reports it ready without
      // checking whether the map has data.
      aPrintData = TreeMap.PrintData;
      return true;
    }
    #endregion

    #region IDataCopy members
    /// <summary>
    /// Получение данных для последующего копирования.
    /// </summary>
    /// <returns>Данные для копирования.</returns>
    public override PageCopyData CopyDataGet() {
      // A copy bundles the configuration XML text, the temporary file name and the tree map's
      // exported data.
      return new PageCopyData(Configuration.XmlDocument.InnerXml, TmpFileName, olapTreeMap.ExportDataGet());
    }

    /// <summary>
    /// Метод устанавливает данные в страницу из копии, ранее полученной методом CopyDataGet.
    /// </summary>
    /// <param name="aCopyData">Данные для копирования.</param>
    public void CopyDataSet(PageCopyData aCopyData) {
      // A null copy is ignored and leaves the page unchanged.
      if (aCopyData != null) {
        // The configuration is restored before the tree map data is set.
        Configuration.XmlDocument.InnerXml = aCopyData.Configuration;
        olapTreeMap.ExportDataSet(aCopyData.TreeMapExportData);
        // The temporary file is copied only when a source name is given and the file exists.
        // File.Copy without the overwrite flag throws if TmpFileName already exists.
        if ((!string.IsNullOrEmpty(aCopyData.TmpFileName)) && File.Exists(aCopyData.TmpFileName)) {
          File.Copy(aCopyData.TmpFileName, TmpFileName);
          // The copied file is kept open with ReadWrite sharing, so other readers and writers can
          // still open it while the page holds the stream.
          TmpFileNameStream = new System.IO.FileStream(TmpFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
        }
      }
    }
    #endregion

    /// <summary>
    /// Деинициализация страницы.
    /// </summary>
    public override void Deinitialize() {
      Tracer.EnterMethod("DesignerPage.Deinitialize");
      // The base deinitialization runs before this page hides its own bar items.
      base.Deinitialize();
      // Layout is resumed in finally even if hiding an item throws, and ResumeLayout(false) skips
      // an immediate layout pass.
      SuspendLayout();
      try {
        IsSelected = false;
        barSubItemDesignersMeasure.Visibility = BarItemVisibility.Never;
        barButtonItemMenuAutoUpdate.Visibility = barButtonItemAutoUpdate.Visibility = BarItemVisibility.Never;
        barButtonItemData.Visibility = barButtonItemUpdate.Visibility = BarItemVisibility.Never;
        // These removals mirror the insertions done in Initialize.
        ShowInfo.BarInfo.ItemRemove(barSubItemData);
        ShowInfo.BarInfo.ItemRemove(barSubItemViewSettings);
      } finally {
        ResumeLayout(false);
      }
      Tracer.ExitMethod("DesignerPage.Deinitialize");
    }

    #region Drill

    /// <summary>
    /// Запускает drill по значению ячейки.
    /// </summary>
    /// <param name="aState">Переменная, которая была определена в моменте запуска контекстного меню.</param>
    /// <returns>Получилось ли запустить drill или нет.</returns>
    public override bool DrillByBegin(object aState) {
      // aState must be a System.Web.UI.Pair holding the tree node as First and the requested level
      // as Second. Any other shape throws InvalidCastException.
      OlapTreeMapTree lTree = (OlapTreeMapTree)((System.Web.UI.Pair)aState).First;
      OlapLevelObjectBase lLevel = (OlapLevelObjectBase)((System.Web.UI.Pair)aState).Second;
      OlapLevelObjectBase lLevelDrilled = null;

      // lIndex is the 1-based position of each level control. A level qualifies if it shares the
      // requested hierarchy and either the node's VerticeHeight exceeds GroupCount or the position
      // is within VerticeHeight. Among qualifying levels the deepest LevelNumber is kept. With
      // GroupCount 2, VerticeHeight 1 lets only position 1 qualify, while VerticeHeight 3 lets
      // every position qualify.
      int lIndex = 1;
      foreach (OlapDragableControl lControl in tmuc_TreeMapData.OdcLevels.ItemControls) {
        OlapLevelObjectBase lLevelCurrent = ControlLevelGet(lControl);
        if (lLevelCurrent.Hierarchy == lLevel.Hierarchy && (lTree.VerticeHeight > tmuc_TreeMapData.GroupCount || lIndex <= lTree.VerticeHeight)) {
          if ((lLevelDrilled == null) || (lLevelCurrent.LevelNumber > lLevelDrilled.LevelNumber)) {
            lLevelDrilled = lLevelCurrent;
          }
        }
        ++lIndex;
      }
      // The drill is refused only when a drilled level and its tree node are found, the requested
      // level is deeper, and the node's member is calculated. In every other case the method
      // returns true.
      if (lLevelDrilled != null) {
        OlapTreeMapTree lTreeDrilledNode = SearchLevelTree(lTree, lLevelDrilled);
        if (lTreeDrilledNode != null && lLevel.LevelNumber > lLevelDrilled.LevelNumber && lTreeDrilledNode.MemberItem.IsCalculatedMember) {
          AdvancedMessageBox.Show(this, StringGet(ReportPageBase_DrillBy_NotImpossible),
            null, MessageBoxButtons.OK, MessageBoxIcon.Information);
          return false;
        }
      }
      return true;
    }
    #endregion

    /// <summary>
    /// Получение списка перетаскиваемых в пэйн иерархий.
    /// </summary>
    public List<OlapLevelObjectBase> DragedLevelsGet() {
      List<OlapLevelObjectBase> lResult = new List<OlapLevelObjectBase>();
      // The returned levels follow the order of the controls in the level container.
      foreach (OlapDragableControl lControl in tmuc_TreeMapData.OdcLevels.ItemControls) {
        lResult.Add(ControlLevelGet(lControl));
      }
      return lResult;
    }

    /// <summary>
    /// Инициализация страницы.
    /// </summary>
    public override void Initialize() {
      Tracer.EnterMethod("DesignerPage.Initialize");
      base.Initialize();
      SuspendLayout();
      try {
        IsSelected = true;
        // Print, MDX view, NRP saving and PNG export are enabled only when the tree map already
        // has data.
        bool lHasData = OlapTreeMap.HasData;
        Designer.Actions.Enable("Print", lHasData);

        Actions.Enable(ACTION_DATA_SHOW_MDX, lHasData);
        Actions.Enable("SaveNRP", lHasData);
        Actions.Enable("ExportPNG", lHasData);
        Actions.Enable("Print", lHasData);
        // The measure submenu is shown when either the show-all action or the "Items" action is
        // visible.
        barSubItemDesignersMeasure.Visibility = Actions[ACTION_VIEV_ALL_SHOW].Visible || Actions["Items"].Visible?
          BarItemVisibility.Always : BarItemVisibility.Never;
        barButtonItemMenuAutoUpdate.Visibility = barButtonItemAutoUpdate.Visibility = Actions[ACTION_DATA_AUTO].Visible?
          BarItemVisibility.Always : BarItemVisibility.Never;
        barButtonItemData.Visibility = barButtonItemUpdate.Visibility = Actions[ACTION_DATA_UPDATE].Visible ?
          BarItemVisibility.Always : BarItemVisibility.Never;

        // Deinitialize removes these two items from the info bar again.
        ShowInfo.BarInfo.ItemInsert(barSubItemData);
        ShowInfo.BarInfo.ItemInsert(barSubItemViewSettings);

      } finally {
        ResumeLayout(false);
      }
      Tracer.ExitMethod("DesignerPage.Initialize");
    }

    #region InitParamsGet
    /// <summary>
    /// Получение параметров запроса.
    /// </summary>
    public override void InitParamsGet() {
      List<InitParamsInfo> lParams = new List<InitParamsInfo>();
      foreach (string lLevel in InitParams) {
        string lDimensionUniqueName;
        OlapHierarchyObjectBase lHierarchy;
        bool lFlag;

        // The dimension unique name is the part before the first '.', or the whole string if there
        // is no dot. For "[Time].[Year]" it is "[Time]". The hierarchy is then looked up under
        // that dimension by the full string.
        int lPointer = lLevel.IndexOf('.');
        lDimensionUniqueName = lPointer >= 0 ? lLevel.Substring(0, lPointer) : lLevel;

        lHierarchy = (OlapHierarchyObjectBase)Dimensions[lDimensionUniqueName].Children[lLevel];
        lFlag = false;
        // The level container is searched before the hierarchy container, and lFlag stops the
        // search after the first container with a match.
        foreach (OlapDragableContainer lContainer in
          new OlapDragableContainer[] { tmuc_TreeMapData.OdcLevels, olapDragableContainerHierarchy }) {
          if (lFlag) {
            break;
          }
          foreach (OlapDragableXmlControl lControlNew in lContainer.ItemControls) {
            if (((IOlapHierarchy)lControlNew.Item).Hierarchy == lLevel) {
              lFlag = true;
              // In the hierarchy container the first match adds a parameter for the looked-up
              // hierarchy and ends the scan. In the level container every matching control adds a
              // parameter, and set controls pass their Level.
              if (!ReferenceEquals(lContainer, tmuc_TreeMapData.OdcLevels)) {
                lParams.Add(new InitParamsInfo(
                  lControlNew.Item,
                  lHierarchy,
                  lControlNew.XmlConfiguration,
                  lControlNew is SetDragableControl,
                  false,
                  false, false, false));
                break;
              } else {
                if (lControlNew is SetDragableControl) {
                  lParams.Add(new InitParamsInfo(
                    lControlNew.Item,
                    ((SetDragableControl)lControlNew).Level,
                    lControlNew.XmlConfiguration,
                    true, false, false, true, false));
                } else {
                  lParams.Add(new InitParamsInfo(
                    lControlNew.Item,
                    lControlNew.Item,
                    lControlNew.XmlConfiguration,
                    false, false, false, true, false));
                }
              }
            }
          }
        }
        // When no control matched, a parameter is built for the hierarchy with the full selection
        // XML of its first child.
        if (!lFlag) {
          lParams.Add(new InitParamsInfo(
            lHierarchy,
            lHierarchy,
            OlapDragableXmlControl.FullLevelSelectXmlGet((OlapMetadataObjectBase)lHierarchy.Children[0], Configuration.XmlDocument.DocumentElement)));
        }

      }
      {
        if (lParams.Count > 0) {
          using (InitParamsGetForm lForm = new InitParamsGetForm(
            lParams,
            Configuration.XmlDocument.DocumentElement,
            CalculatedMembers,
            Dimensions,
            Measures,
            Properties)) {
            // Without the advanced-navigation right the dialog is not shown, but its Selection is
            // still applied. With that right it is applied only after OK.
            if (((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) != DesignerAction.daAdvancedNavigation) ||
              (lForm.ShowDialog(this) == DialogResult.OK)) {
              foreach (Pair<OlapMetadataObjectBase, XmlNode> lPair in lForm.Selection) {
                string lHierarchy = ((IOlapHierarchy)lPair.First).Hierarchy;
                XmlNode lXml = lPair.Second;
                bool lFlag = false;
                foreach (OlapDragableContainer lCntr in new OlapDragableContainer[] { tmuc_TreeMapData.OdcLevels, olapDragableContainerHierarchy }) {
                  if (lFlag) {
                    break;
                  }
                  foreach (OlapDragableXmlControl lControlNew in lCntr.ItemControls) {
                    // In the level container a control must also hold the same item as the
                    // selection. In the hierarchy container a matching hierarchy is enough.
                    if (((IOlapHierarchy)lControlNew.Item).Hierarchy == lHierarchy &&
                      (!ReferenceEquals(lCntr, tmuc_TreeMapData.OdcLevels) || lControlNew.Item == lPair.First)) {
                      lFlag = true;
                      // Set controls count as a match, but their XML configuration is left
                      // unchanged.
                      if (lControlNew is SetDragableControl) {
                        break;
                      }
                      lControlNew.XmlConfiguration = lXml;
                      break;
                    }
                  }
                }
                // A selection without a matching control gets a new control in the hierarchy
                // container. Without the structure-change right, the new control can be neither
                // closed nor dragged.
                if (!lFlag) {
                  DimensionsDragableControl lControlNew = DimensionsDragableControlCreate(OlapMetadataObjectSink(lPair.First));
                  if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange) {
                    lControlNew.CanClose = lControlNew.CanDrag = false;
                  }
                  lControlNew.XmlConfiguration = lXml;
                  olapDragableContainerHierarchy.DragableControlAdd(lControlNew, false);
                }
              }
              // StateUpdate runs once, after all selections have been applied.
              tmuc_TreeMapData.StateUpdate();
            }
          }
        }
        // The flag is cleared whether the dialog was skipped, confirmed or cancelled, and also
        // when there were no parameters.
        InitializeParameters = false;
      }
    }
    #endregion

    /// <summary>
    /// Один из методов, выполняющихся, когда добавляется показатель.
    /// </summary>
    /// <param name="aMeasure">Показатель.</param>
    public override void MeasureAdd(OlapMeasureObjectBase aMeasure) {
      // The first measure fills size, the next fills color, and later ones go to text. Duplicate
      // IDs are checked only in the text container, so a measure already used for size or color
      // can still be added as text.
      if (tmpuc_TreeMapParameters.OdcSize.ItemControls.Count == 0) {
        tmpuc_TreeMapParameters.OdcSize.DragableControlAdd(MeasuresDragableControlCreate(aMeasure));
      } else if (tmpuc_TreeMapParameters.OdcColor.ItemControls.Count == 0) {
        tmpuc_TreeMapParameters.OdcColor.DragableControlAdd(MeasuresDragableControlCreate(aMeasure));
      } else {
        foreach (OlapDragableControl lControl in tmpuc_TreeMapParameters.OdcText.ItemControls) { //проверяем на наличие идентичных показателей
          if (lControl.Item.ID == aMeasure.ID) {
            return;
          }
        }
        tmpuc_TreeMapParameters.OdcText.DragableControlAdd(MeasuresDragableControlCreate(aMeasure));
      }
    }

    /// <summary>
    /// Применение настроек подсказок облачной карты.
    /// </summary>
    public override void SettingsChange() {
      // Hint display and delay are copied from the MideLia settings.
      olapTreeMap.ShowHints = MideLia.ShowHints;
      olapTreeMap.HintDelay = MideLia.HintDelay;
    }

    /// <summary>
    /// Получение описания текущего состояния страницы.
    /// </summary>
    /// <returns>Описание состояния страницы.</returns>
    public override PageDescription PageDescriptionGet() {
      TreeMapReportPageSettings lRSettings = new TreeMapReportPageSettings();
      // Current settings are saved into a fresh object so the description reflects the live page.
      // The container map must hold every key that GeneratePageDescription reads, or indexing it
      // throws KeyNotFoundException.
      SettingsSave(lRSettings);
      Dictionary<OdcTypes, OlapDragableContainer> lContainers = new Dictionary<OdcTypes, OlapDragableContainer>();
      lContainers.Add(OdcTypes.odcColor, tmpuc_TreeMapParameters.OdcColor);
      lContainers.Add(OdcTypes.odcSize, tmpuc_TreeMapParameters.OdcSize);
      lContainers.Add(OdcTypes.odcText, tmpuc_TreeMapParameters.OdcText);
      lContainers.Add(OdcTypes.odcFloorFilter, tmuc_TreeMapData.OdcLevels);
      lContainers.Add(OdcTypes.odcContextLevels, olapDragableContainerHierarchy);
      return GeneratePageDescription(lRSettings, lContainers);
    }
    #endregion

    #region Conf
    /// <summary>
    /// Конфигурация отчета.
    /// </summary>
    public TreeMapPageConfiguration Configuration {
      get {
        // The base configuration is cast to the tree map type. ConfigurationSet is the typed way
        // to assign it.
        return ((TreeMapPageConfiguration)base.Configuration);
      }
    }

    /// <summary>
    /// Установка свойства Configuration.
    /// </summary>
    /// <param name="aConfiguration">Значение, на которое устанавливается свойство Configuration.</param>
    private void ConfigurationSet(TreeMapPageConfiguration aConfiguration) {
      base.Configuration = aConfiguration;
    }
    #endregion

    #region IsActual
    /// <summary>
    /// Обозначает, что данные актуальны.
    /// </summary>
    public override bool IsActual {
      get {
        return olapTreeMap.IsActual;
      }
      set {
        // Grouping in the data panel is allowed only while the tree map data is actual.
        bool isBool = value;
        olapTreeMap.IsActual = value;
        this.tmuc_TreeMapData.CanGroup = isBool;
      }
    }
    #endregion

    #region OlapTreeMap
    /// <summary>
    /// Облачная карта.
    /// </summary>
    public OlapTreeMap OlapTreeMap {
      get {
        // Returns the same control as the TreeMap property.
        return olapTreeMap;
      }
    }
    #endregion
    
    #region  TreeMap
    /// <summary>
    /// Облачная карта.
    /// </summary>
    public OlapFormsFramework.Windows.Forms.Grid.TreeMap.OlapTreeMap TreeMap {
      get {
        return olapTreeMap;
      }
    }
    #endregion

    #region Captions
    /// <summary>
    /// Методы, которые срабатывают, когда необходимы заголовки. В принципе, они срабатывают чуть раньше.
    /// </summary>
    public event EventHandlerCaptionsRequired EventCaptionsRequired {
      add {
        // A single subscription is registered on the page's own event list and forwarded to both
        // child containers. remove undoes all three registrations.
        Events.AddHandler(eventCaptionsRequired, value);
        tmuc_TreeMapData.EventCaptionsRequired += value;
        olapDragableContainerHierarchy.EventCaptionsRequired += value;
      }
      remove {
        Events.RemoveHandler(eventCaptionsRequired, value);
        tmuc_TreeMapData.EventCaptionsRequired -= value;
        olapDragableContainerHierarchy.EventCaptionsRequired -= value;
      }
    }
    #endregion

    public event EventHandlerDrillByRequired EventDrillByRequired {
      add {
        // Drill-by subscriptions are delegated entirely to the tree map control, and the page
        // keeps no handler list of its own.
        olapTreeMap.EventDrillByRequired += value;
      }
      remove {
        olapTreeMap.EventDrillByRequired -= value;
      }
    }
  }
}
