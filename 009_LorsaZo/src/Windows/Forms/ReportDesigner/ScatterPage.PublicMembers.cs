/*
 * Provides the public surface of the scatter-chart report page: access to the chart control and
 * its colour level, copying page state in and out, showing and hiding the page's toolbar and
 * ribbon items, checking drill-by requests, filling measure containers, and building a printable
 * page description. Copy data is moved as a bundle of three things: the configuration XML text,
 * the temporary file, and the chart's export data. Restoring it also rewires the selection,
 * parameters and pages controls to the restored data. Initialize and Deinitialize are a pair: the
 * items one inserts into the shared info bar, the other removes. The event accessors pass
 * subscribers on to the child controls, which raise the events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Web.UI;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using FormsFramework.Windows.Forms;
using FormsFramework.Common.Actions;
using OlapFramework;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;
using OlapFramework.Data;
using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;

using LorsaZo;
using LorsaZo.Windows.Forms.Description;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using LorsaZo.Windows.Forms.Scatter;

namespace LorsaZo.Windows.Forms.ReportDesigner 
{
	/// <summary>
	/// Страница - точечная диаграмма
	/// </summary>
	public partial class ScatterPage: ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		#region Свойства

		/// <summary>
		/// Устанавливает настройки страницы
		/// </summary>
		/// <param name="aConfiguration">Настройки страницы</param>
		private void ConfigurationSet(ScatterPageConfiguration aConfiguration)
		{
			// Typed private setter that stores the scatter configuration in the base class
			// property.
			base.Configuration = aConfiguration;
		}

		/// <summary>
		/// Гет точечной диаграммы
		/// </summary>
		public ScatterUC Scatter
		{
			get
			{
				return scatter;
			}
		}

		/// <summary>
		/// Возвращает уровень Цвета
		/// </summary>
		/// <returns></returns>
		public OlapLevelObjectBase ColorLevelGet()
		{
			// An empty colour container gives null. The 'as' cast also gives null when the first
			// item is not a level.
			if (scatterParameters.OdcColor.Items.Count == 0)
				return null;

			return scatterParameters.OdcColor.Items[0] as OlapLevelObjectBase;
		}

		#endregion Свойства

		#region Методы

		/// <summary>
		/// Возвращает набор данных для копирования страницы
		/// </summary>
		/// <returns>Набор данных</returns>
		public override PageCopyData CopyDataGet()
		{
			// Bundles the configuration XML text, this page's temporary file name and the chart
			// export data; CopyDataSet reverses this on the target page.
			return new PageCopyData(Configuration.XmlDocument.InnerXml, this.TmpFileName, this.scatter.ExportDataGet());
		}

		/// <summary>
		/// Устанавливает набор данных при копировании страницы
		/// </summary>
		/// <param name="aCopyData">Набор данных</param>
		public void CopyDataSet(PageCopyData aCopyData)
		{
			// A null bundle leaves the page unchanged.
			if (aCopyData != null)
			{
				// The configuration XML is replaced before any control receives data.
				this.Configuration.XmlDocument.InnerXml = aCopyData.Configuration;

				// Null when the export data carries a different data type; the steps below then
				// clear the controls instead of binding them.
				OlapScatterFormsData scatterData = aCopyData.ScatterExportData.ScatterData as OlapScatterFormsData;

				if (scatterData != null)
				{
					// The subscription and the page member setup happen only for scatter data, so
					// non-MDX configuration changes on the copied data reach this page.
					scatterData.EventNonMDXConfigurationChanged += new EventHandler(OnEventChangedNonMDXConfiguration);
					scatterPages.PagesSet(scatterData.PagesMemberItems);
				}

				// Both controls receive scatterData even when it is null, so stale data from
				// before the copy is dropped.
				scatterSelection.Data = scatterData;
				scatterParameters.Data = scatterData;

				// Page playback is enabled only when scatter data was restored.
				scatterPages.CanPlay = scatterData != null;

				scatter.ExportDataSet(aCopyData.ScatterExportData);

				// The temporary file is copied only when the source name is non-empty and the file
				// exists.
				if (!string.IsNullOrEmpty(aCopyData.TmpFileName) && File.Exists(aCopyData.TmpFileName))
				{
					File.Copy(aCopyData.TmpFileName, TmpFileName);
					// The copied file stays open with read/write sharing, so other readers and
					// writers can still open it.
					TmpFileNameStream = new FileStream(TmpFileName, System.IO.FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
				}
			}
		}

		/// <summary>
		/// Деинициализация  окна. Удаление своих кнопок
		/// </summary>
		public override void Deinitialize()
		{
			FrameworkBase.Log.Tracer.EnterMethod("ScatterPage.Deinitialize");

			// The base class is deinitialized first; then this page hides its own bar items.
			base.Deinitialize();

			this.SuspendLayout();
			// Layout is suspended while several items change, and the finally block resumes it
			// even if removing an item throws.
			try
			{
				this.IsSelected = false;

				this.menuDesigners.Visibility = BarItemVisibility.Never;
				// Chained assignment hides both the ribbon and the bar version of the same
				// command.
				this.viewAutoRibbon.Visibility = this.viewAuto.Visibility = BarItemVisibility.Never;
				this.viewRefreshRibbon.Visibility = this.viewRefresh.Visibility = BarItemVisibility.Never;
				this.viewAxesSwap.Visibility = BarItemVisibility.Never;

				// Removes the two items that Initialize inserted into the shared info bar.
				this.ShowInfo.BarInfo.ItemRemove(this.viewData);
				this.ShowInfo.BarInfo.ItemRemove(this.menuDesignersRibbon);
			}
			finally
			{
				this.ResumeLayout(false);
			}
			
			FrameworkBase.Log.Tracer.ExitMethod("ScatterPage.Deinitialize");
		}
        
		/// <summary>
		/// Возвращает список перетаскиваемых уровней
		/// </summary>
		/// <returns>Список уровней</returns>
		public List<OlapLevelObjectBase> DragedLevelsGet()
		{
			List<OlapLevelObjectBase> result = new List<OlapLevelObjectBase>();

			// When the page container is empty, a null placeholder stands in for it. The list
			// therefore always starts with page levels or a single null. Example: no page controls
			// and two detail controls give [null, level1, level2].
			if (this.scatterPages.OdcPages.ItemControls.Count <= 0)
				result.Add(null);
			else
			{
				foreach (OlapDragableControl control in this.scatterPages.OdcPages.ItemControls)
					result.Add(ReportPageBase.ControlLevelGet(control));
			}

			foreach (OlapDragableControl control in this.containerPages2.ItemControls)
				result.Add(ReportPageBase.ControlLevelGet(control));

			return result;
		}

		/// <summary>
		/// Отрабатывает событие "DrillByBegin"
		/// </summary>
		/// <param name="aState">состояние (MemberItem[], OlapLevelObjectBase -value)</param>
		/// <returns>можно отрабатывать событие или нет</returns>
		public override bool DrillByBegin(object aState)
		{
			// aState must be a Pair of a MemberItem array and a target level; any other shape
			// throws InvalidCastException here.
			MemberItem[] drilledMemberItems = (MemberItem[])((Pair)aState).First;
			OlapLevelObjectBase levelDrillBy = (OlapLevelObjectBase)((Pair)aState).Second;

			// Если DrillBy замерения в любом из контейнеров
			foreach (OlapDragableControl control in scatterPages.OdcPages.ItemControls)
				if (((IOlapHierarchy)control.Item).Hierarchy == levelDrillBy.Hierarchy)
				{
					// Drill-by into a hierarchy already placed on the page container is refused
					// with a message, and false cancels the operation.
					AdvancedMessageBox.Show(this, StringGet("ScatterPage_DrillBy_NotImpossible"), null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
					return false;
				}

			MemberItem drilledMemberItem = null;

			// The target level's parent object is its hierarchy, which is used to find the drilled
			// member's own level by name.
			OlapHierarchyObjectBase hierarchy = (OlapHierarchyObjectBase)levelDrillBy.ParentObject;
			OlapLevelObjectBase parentLevel = null;

			// Ищем обабатываемый элемент древовидного фильтра
			foreach (MemberItem member in drilledMemberItems)
			{
				// Only the first member from the target level's hierarchy is taken.
				if (member.Hierarchy == levelDrillBy.Hierarchy)
				{
					drilledMemberItem = member;
					parentLevel = (OlapLevelObjectBase)hierarchy.Children[member.LevelName];

					break;
				}
			}

			// Если на построении подуровня осуществляется DrillBy по вычислимому члену, то анализируем с какого уровня открывается страница
			if (drilledMemberItem != null && levelDrillBy.LevelNumber > parentLevel.LevelNumber && drilledMemberItem.IsCalculatedMember)
			{
				// Refused only for a calculated member when the target level lies deeper than the
				// member's level. Example: a calculated member on level 1 drilled to level 3 stops
				// here.
				AdvancedMessageBox.Show(this, StringGet(ReportPageBase_DrillBy_NotImpossible), null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
				return false;
			}

			// All other cases proceed, including when no drilled member belongs to the target
			// hierarchy.
			return true;
		}
        
        /// <summary>
        /// Инициализация окна листа
        /// </summary>
        public override void Initialize()
        {
            FrameworkBase.Log.Tracer.EnterMethod("ScatterPage.Initialize");

            // The base class is initialized first; then this page marks itself selected and sets
            // its commands.
            base.Initialize();

            this.SuspendLayout();
            try
            {
                this.IsSelected = true;
            
                // Print, MDX view, save and PNG export are enabled only when the chart has data.
                bool actual = this.scatter.HasData;

                this.Designer.Actions.Enable("Print", actual);
                this.Actions.Enable(ACTION_DATA_SHOW_MDX, actual);
                this.Actions.Enable("SaveNRP", actual);
                this.Actions.Enable("ExportPNG", actual);
                this.Actions.Enable("Print", actual);

                // The designers menu shows when either the show-all action or the Items action is
                // visible.
                this.menuDesigners.Visibility = this.Actions[ACTION_VIEV_ALL_SHOW].Visible || this.Actions["Items"].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.viewAutoRibbon.Visibility = this.viewAuto.Visibility = this.Actions[ACTION_DATA_AUTO].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.viewRefreshRibbon.Visibility = this.viewRefresh.Visibility = this.Actions[ACTION_DATA_UPDATE].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;
                this.viewAxesSwap.Visibility = this.Actions["AxesSwap"].Visible ? BarItemVisibility.Always : BarItemVisibility.Never;

                // Items inserted here are removed again in Deinitialize.
                this.ShowInfo.BarInfo.ItemInsert(this.viewData);
                this.ShowInfo.BarInfo.ItemInsert(this.menuDesignersRibbon);
            }
            finally
            {
                this.ResumeLayout(false);
            }
            
            FrameworkBase.Log.Tracer.ExitMethod("ScatterPage.Initialize");
        }

		/// <summary>
		/// Заполнение контейнера замеряемой величиной
		/// </summary>
		/// <param name="aMeasure">Замеряемая величина</param>
		public override void MeasureAdd(OlapMeasureObjectBase aMeasure)
		{
			// Containers are tried in the order X, Y, size, colour, and the first empty one takes
			// the measure. Example: X filled and Y empty puts the measure on Y. If all four are
			// filled, the measure is not added.
			foreach (OlapDragableContainer container in new OlapDragableContainer[]{scatter.OdcMeasureX, scatter.OdcMeasureY, scatterParameters.OdcSize, scatterParameters.OdcColor})
				if (container.ItemControls.Count == 0)
				{
					container.DragableControlAdd(MeasuresDragableControlCreate(aMeasure));
					break;
				}
		}

		/// <summary>
		/// Создает описание страницы для печати
		/// </summary>
		public override PageDescription PageDescriptionGet()
		{
			// Segments are added in a fixed order: details, pages, context, the four measure
			// containers, colour settings, then other parameters. Empty containers add no segment.
			PageDescription description = new PageDescription();

			// Если контейнер деталей не пуст
			if (this.containerPages2.ItemControls.Count > 0)
			{
				// Создаем описание деталей
				DescriptionSegment segment = new DescriptionSegment(DescriptionSegmentName.dsnDetails);

				foreach (OlapDragableControl odc in this.containerPages2.ItemControls)
					segment.Items.Add(ReportPageBase.PageDescriptionItemGet(odc, false));

				description.Segments.Add(segment);
			}

			// Если контейнер страниц не пуст
			if (this.scatterPages.OdcPages.ItemControls.Count > 0)
			{
				// Создаем описание страниц
				DescriptionSegment segment = new DescriptionSegment(DescriptionSegmentName.dsnScatterPages);

				foreach (OlapDragableControl odc in this.scatterPages.OdcPages.ItemControls)
					segment.Items.Add(ReportPageBase.PageDescriptionItemGet(odc, false));

				description.Segments.Add(segment);
			}

			// Если контекст не пуст
			if (this.containerRowsColumns.ItemControls.Count > 0)
			{
				// Создаем описание контекста
				DescriptionSegment segment = new DescriptionSegment(DescriptionSegmentName.dsnContext);

				foreach (OlapDragableControl odc in this.containerRowsColumns.ItemControls)
					segment.Items.Add(ReportPageBase.PageDescriptionItemGet(odc, true));

				description.Segments.Add(segment);
			}

			// Создаем описание заполнения контейнеров
			OlapDragableContainer[] containers = new OlapDragableContainer[] { this.scatter.OdcMeasureX, this.scatter.OdcMeasureY, this.scatterParameters.OdcSize, this.scatterParameters.OdcColor };
			DescriptionSegmentName[] containersSegments = new DescriptionSegmentName[] { DescriptionSegmentName.dsnScatterMeasureX, DescriptionSegmentName.dsnScatterMeasureY, DescriptionSegmentName.dsnScatterMeasureSize, DescriptionSegmentName.dsnScatterMeasureColor };

			for (int i = 0; i < 4; i++)
				if (containers[i].ItemControls.Count > 0)
				{
					DescriptionSegment segment = new DescriptionSegment(containersSegments[i]);

					foreach (OlapDragableControl odc in containers[i].ItemControls)
					{
						string toolTip = odc.ToolTipGet();
						string item;

						if (string.IsNullOrEmpty(toolTip))
						{
							// Without a tooltip, the text after ": " in the caption is used. With
							// no colon, index becomes -2 and Substring(0) keeps the whole caption.
							// Example: "X: Sales" gives index 1, and Substring(3) gives "Sales".
							int index = odc.ToolTipCaption.IndexOf(':');
							if (index == -1)
								index = -2;
							
							item = odc.ToolTipCaption.Substring(index + 2);
						}
						else
							item = toolTip.Replace(Environment.NewLine, "; ");

						SegmentItem si = new SegmentItem("ScatterPage_PageDescription_Measure", item, LocalizableType.ltName);

						// Items that have a parent object are labelled with the parent's caption,
						// which is shown as is and not localized.
						if (odc.Item != null && odc.Item.ParentObject != null)
						{
							si.Name = odc.Item.ParentObject.Caption;
							si.LocalizableType = LocalizableType.ltNone;
						}
						
						segment.Items.Add(si);
					}
					
					description.Segments.Add(segment);
				}

			// Добавление описания последнего контейнера
			if ((this.scatterParameters.OdcColor.ItemControls.Count > 0) &&											// Контейнер не пуст
				(this.scatterParameters.Gradient != null) &&														// Установлен цветовой градиент
				(((OlapMetadataObjectBase)this.scatterParameters.OdcColor.Items[0]).ParentObject == null))									// Установленный элемент является непосредственно логическим уровнем, не обрабатывается из кросстаблицы
			{
				DescriptionSegment segment = new DescriptionSegment(DescriptionSegmentName.dsnColorSettings);
				// Any gradient type not listed in the switch keeps this default resource.
				string resource = "ScatterPage_PageDescription_Measure";

				switch (this.scatterParameters.Gradient.GradientType)
				{
					case GradientType.gtOneColor:
						resource = "ScatterPage_PageDescription_Gradient_OneColor";
						break;

					case GradientType.gtTwoColors:
						resource = "ScatterPage_PageDescription_Gradient_TwoColor";
						break;

					case GradientType.gtRainbow:
						resource = "ScatterPage_PageDescription_Gradient_Rainbow";
						break;
				}

				// ltBoth marks both the name and the value as resource keys.
				segment.Items.Add(new SegmentItem("ScatterPage_PageDescription_Gradient", resource, LocalizableType.ltBoth));

				description.Segments.Add(segment);
			}

			// Описание остальных параметров
			DescriptionSegment otherParametersSegment = new DescriptionSegment(DescriptionSegmentName.dsnOtherParameters);

			// Скрывать пустые страницы
			if (Actions[ACTION_SCATTER_EMPTY_PAGES_HIDE].Selected)
				otherParametersSegment.Items.Add(new SegmentItem("ScatterPage_PageDescription_EmptyPages", "ScatterPage_PageDescription_EmptyValue", LocalizableType.ltBoth));

			// The other-parameters segment is added only when at least one option produced an
			// item.
			if (otherParametersSegment.Items.Count > 0)
				description.Segments.Add(otherParametersSegment);

			return description;
		}

		/// <summary>
		/// Отрабатывает событие "Settings change"
		/// </summary>
		public override void SettingsChange()
		{
		}

		/// <summary>
		/// Фаг обновления данных страницы
		/// </summary>
		public override bool IsActual
		{
			get
			{
				// Actuality is read from the chart. The setter also ties page playback to it, so
				// marking the page out of date disables playback.
				return scatter.IsActual;
			}
			set
			{
				this.scatter.IsActual = value;
				this.scatterPages.CanPlay = value;
			}
		}

		/// <summary>
		/// Выделение точечной диаграммы
		/// </summary>
		public OlapScatterSelection Selection
		{
			get
			{
				return this.selection;
			}
			set
			{
				this.selection = value;
			}
		}

		#endregion Методы

		#region Обработчики событий

		#region События

		/// <summary>
		/// Событие, необходимое при создании бизнес-объектов на уровнях измерений
		/// </summary>
		public event EventHandlerCaptionsRequired EventCaptionsRequired
		{
			add
			{
				// A handler is kept in this page's event list and also subscribed to the three
				// containers that raise the request; remove undoes all four steps.
				this.Events.AddHandler(ScatterPage.eventKey, value);

				scatterPages.EventCaptionsRequired += value;
				containerRowsColumns.EventCaptionsRequired += value;
				containerPages2.EventCaptionsRequired += value;
			}
			remove
			{
				Events.RemoveHandler(ScatterPage.eventKey, value);

				scatterPages.EventCaptionsRequired -= value;
				containerRowsColumns.EventCaptionsRequired -= value;
				containerPages2.EventCaptionsRequired -= value;
			}
		}

		/// <summary>
		/// Событие, вызываемое при вызове функции DrillBy
		/// </summary>
		public event EventHandlerDrillByRequired EventDrillByRequired
		{
			add
			{
				// Passed straight to the chart, which raises the event; the page keeps no copy.
				this.scatter.EventDrillByRequired += value;
			}
			remove
			{
				this.scatter.EventDrillByRequired -= value;
			}
		}

		/// <summary>
		/// Событие, вызываемое при создании уровней
		/// </summary>
		public event EventHandlerLevelsRequired EventLevelsRequired
		{
			add
			{
				// Passed straight to the chart in the same way as the drill-by event.
				this.scatter.EventLevelsRequired += value;
			}
			remove
			{
				this.scatter.EventLevelsRequired -= value;
			}
		}

		#endregion События

		#endregion Обработчики событий
	}
}
