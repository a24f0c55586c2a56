/*
 * Builds category label strings for chart axes from an OLAP data tree, and keeps the chart's
 * title, background colour and X-axis custom labels in step with fSettings. FillOneLineLabels and
 * FillMultiLineLabels walk the tree recursively and add one entry per leaf. The one-line form
 * joins Caption values with " / ", drops total nodes and cuts labels to 48 characters. The
 * multi-line form joins Name values and can leave out the [Measures] hierarchy. SyncXAxisLabels
 * turns the arrays fChartColumnHierchies or fChartRowHierchies into custom axis labels, then
 * shortens them with " ... " to fit the width or height the axis has.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using OlapFramework.Data;
using FormsFramework.Common;
using FormsFramework.Common.Actions;

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
	public partial class OlapChart : ChartControl, IActionListener, IMultiLanguage
	{
		// Проверить, является ли узел итоговым.
		static bool ThisIsTotalNode(OlapDataTree item)
		{
			// Expandable or collapsible nodes count as totals. Otherwise the loop climbs the
			// ancestors, and the child-count test runs before the hierarchy test. So an ancestor
			// with more than one child gives true even when it lies in another hierarchy, and
			// reaching the root gives false.
			if (item.CanExpand || item.CanCollapse)
				return true;
			for (OlapDataTree node = item.Parent; node != null; node = node.Parent)
			{
				if (node.ChildrenCount > 1)
					return true;
				if (node.NameHierchy != item.NameHierchy)
					return false;
			}
			return false;
		}

		// Построить подписи для категорий на основе заголовков.
		// Подпись состоит из заголовков всех уровней данного измерения. 
		// При необходимости сокращает длинные подписи.
		private void FillOneLineLabel(OlapDataTree node, string parentTitle, List<string> categories)
		{			
			string currentTitle = parentTitle;
			// Для узлов-свойств используется родительский узел.
			if (node.IsPropertyNode)
			{
				// A property node adds no caption of its own: its label is the parent's path, and
				// the IsTotal test below checks the parent.
				node = node.Parent;
			}
			else
			{
				if (!String.IsNullOrEmpty(currentTitle))
					currentTitle += " / ";
				currentTitle += node.Caption;
			}

			// Если это итоговый узел, то отсекаем его.
			if (node.IsTotal)
				currentTitle = null; 
			else if (String.IsNullOrEmpty(currentTitle))
				currentTitle = " "; 
			else if (currentTitle.Length > 48)
			{
				// With the 5-character " ... " marker, 43 characters remain: charsToLeft is 21 and
				// reminder is 1. A long title keeps its first 22 and last 21 characters, for
				// exactly 48 in total.
				int numberOfSpacetChars = Math.Min(" ... ".Length, 48);
				int charsToLeft = (48 - numberOfSpacetChars) / 2;
				int reminder = (48 - numberOfSpacetChars) % 2;
				currentTitle = currentTitle.Substring(0, charsToLeft + reminder) + " ... " + currentTitle.Substring(currentTitle.Length - charsToLeft);
			}
			// Every call adds exactly one entry, so list positions follow leaf order: null for a
			// total node, a single space for an empty path.
			categories.Add(currentTitle);
		}

		// Построить подписи для категорий на основе заголовков.
		// Подпись состоит из заголовков всех уровней данного измерения. 
		// При необходимости сокращает длинные подписи.
		private void FillOneLineLabels(IList<OlapDataTree> nodes, string parentTitle, List<string> categories)
		{
			foreach (OlapDataTree node in nodes)
			{
				// Это последний в дереве узел - в соответствии с ним формерум один пункт заголовка.
				if (node.ChildrenCount == 0)
				{
					// A childless node is a leaf and produces one category.
					FillOneLineLabel(node, parentTitle, categories);
				}
				else if (node.IsRegularNode && node.NameHierchy != node.Children[0].NameHierchy)
				{ // Нужно разделять данное измерение на несколько на основе дочерних элементов.
					// Only the first child is checked. When it belongs to another hierarchy, this
					// node's caption becomes a prefix for its children, e.g. "East" over products
					// gives "East / Milk".
					FillOneLineLabels(node.Children, String.IsNullOrEmpty(parentTitle) ? node.Caption : parentTitle + " / " + node.Caption, categories);
				}
				else
				{ // Дочерние элементы в измерении все же относятся к текущему уровню иерархии.
					// When the children are in the same hierarchy, the parent's caption is not
					// prepended. Only the deepest level of that hierarchy appears in the label.
					FillOneLineLabels(node.Children, parentTitle, categories);
				}
			}
		}

		/// <summary>
		/// The list is presized to root.LeafsCount, and the root's own caption is never part of a
		/// label because the walk starts at its children with an empty prefix.
		/// </summary>
		private string[] GetCategoriesOneliner(OlapDataTree root)
		{
			List<string> categories = new List<string>(root.LeafsCount);
			FillOneLineLabels(root.Children, String.Empty, categories);
			return categories.ToArray();
		}

		// Построить подписи для категорий на основе заголовков.
		// Подпись состоит из заголовков всех уровней данного измерения. 
		private void FillMultiLineLabel(OlapDataTree node, string parentTitle, List<string> categories, bool showMeasureName)
		{
			// Unlike the one-line form, this uses Name, never shortens and never drops totals. A
			// property node adds parentTitle unchanged and does not switch to its parent.
			string currentTitle = parentTitle;
			// Учитываем только не свойства узлов.
			if (!node.IsPropertyNode)
			{
				// When showMeasureName is false, levels in the "[Measures]" hierarchy add nothing
				// to the path.
				if (showMeasureName || node.NameHierchy != "[Measures]")
				{
					if (!String.IsNullOrEmpty(currentTitle))
						currentTitle += " / ";
					currentTitle += node.Name;
				}
			}
			categories.Add(currentTitle);
		}

		// Построить подписи для категорий на основе заголовков.
		// Подпись состоит из заголовков всех уровней данного измерения. 
		private void FillMultiLineLabels(IList<OlapDataTree> nodes, string parentTitle, List<string> categories, bool showMeasureName)
		{
			foreach (OlapDataTree node in nodes)
			{
				// Это последний в дереве узел - в соответствии с ним формерум один пункт заголовка.
				if (node.ChildrenCount == 0)
				{
					FillMultiLineLabel(node, parentTitle, categories, showMeasureName);
				}
				else
				{
					// A "[Measures]" node is treated like a same-hierarchy level when measure
					// names are hidden, so its name is not used as a prefix.
					if (node.IsRegularNode && node.NameHierchy != node.Children[0].NameHierchy && (showMeasureName || node.NameHierchy != "[Measures]"))
					{ // Нужно разделять данное измерение на несколько на основе дочерних элементов.
						FillMultiLineLabels(node.Children, String.IsNullOrEmpty(parentTitle) ? node.Name : parentTitle + " / " + node.Name, categories, showMeasureName);
					}
					else
					{ // Дочерние элементы в измерении все же относятся к текущему уровню иерархии.
						FillMultiLineLabels(node.Children, parentTitle, categories, showMeasureName);
					}
				}
			}
		}

		/// <summary>
		/// Same shape as GetCategoriesOneliner, with one entry per leaf reached.
		/// </summary>
		private string[] GetCategoriesMultyliner(OlapDataTree root, bool showMeasureName)
		{
			List<string> categories = new List<string>(root.LeafsCount);
			FillMultiLineLabels(root.Children, String.Empty, categories, showMeasureName);
			return categories.ToArray();
		}

		private void SyncBackColor()
		{
			// The property is assigned only when the colour actually differs.
			if (BackColor != fSettings.Appearance.ColorBack)
				BackColor = fSettings.Appearance.ColorBack;
		}

		private static int GetNumberOfPointArguments(OlapChartType chartType)
		{
			// Any chart type not listed falls through to -1.
			switch (chartType)
			{
				case OlapChartType.octBar:
				case OlapChartType.octStackedBar:
				case OlapChartType.octFullStackedBar:
					return 2;
				case OlapChartType.octPoint:
					return 4;
				case OlapChartType.octLine:
				case OlapChartType.octStepLine:
				case OlapChartType.octSpline:
					return 3;
				case OlapChartType.octArea:
				case OlapChartType.octSplineArea:
					return 1;
				case OlapChartType.octStackedArea:
				case OlapChartType.octFullStackedArea:
					return 0;
				case OlapChartType.octPie:
				case OlapChartType.octDoughnut:
				case OlapChartType.octStackedSplineArea:
				case OlapChartType.octFullStackedSplineArea:
				case OlapChartType.octBar3D:
				case OlapChartType.octStackedBar3D:
				case OlapChartType.octFullStackedBar3D:
				case OlapChartType.octManhattanBar:
				case OlapChartType.octPie3D:
				case OlapChartType.octDoughnut3D:
				case OlapChartType.octLine3D:
				case OlapChartType.octStepLine3D:
				case OlapChartType.octArea3D:
				case OlapChartType.octStackedArea3D:
				case OlapChartType.octFullStackedArea3D:
				case OlapChartType.octSpline3D:
				case OlapChartType.octSplineArea3D:
				case OlapChartType.octStackedSplineArea3D:
				case OlapChartType.octFullStackedSplineArea3D:
					return 0;
			}
			return -1;
		}

		private void SyncTitle()
		{
			// The old titles are cleared first, so repeated calls do not stack titles, and an
			// empty text leaves the chart with no title.
			Titles.Clear();

			string text = fSettings.Appearance.ChartTitle;

			if (!String.IsNullOrEmpty(text))
			{
				ChartTitle newTitle = new ChartTitle();
				newTitle.Text = text;
				// A position other than these four leaves the new title's default Dock.
				switch (fSettings.Appearance.TitlePosition)
				{
					case OlapChartTitlePosition.octpTop:
						newTitle.Dock = ChartTitleDockStyle.Top;
						break;

					case OlapChartTitlePosition.octpLeft:
						newTitle.Dock = ChartTitleDockStyle.Left;
						break;

					case OlapChartTitlePosition.octpRight:
						newTitle.Dock = ChartTitleDockStyle.Right;
						break;

					case OlapChartTitlePosition.octpBottom:
						newTitle.Dock = ChartTitleDockStyle.Bottom;
						break;
				}
				Titles.Add(newTitle);
			}
		}

		// Проверяет, что тип диаграммы не является нормализованной или круговой диаграммой. 
		private static bool ThisIsComparisonChart(OlapChartType chartType)
		{ 
			// False for the full-stacked, pie and doughnut types in 2D and 3D. Every other value,
			// including ones not listed, gives true.
			switch(chartType)
			{
				case OlapChartType.octFullStackedBar:
				case OlapChartType.octPie:
				case OlapChartType.octDoughnut:
				case OlapChartType.octFullStackedArea:
				case OlapChartType.octFullStackedSplineArea:
				case OlapChartType.octFullStackedBar3D:
				case OlapChartType.octPie3D:
				case OlapChartType.octDoughnut3D:
				case OlapChartType.octFullStackedArea3D:
				case OlapChartType.octFullStackedSplineArea3D:
					return false;
			}
			return true;
		}

		private static bool ThisIsLineChart(OlapChartType chartType)
		{
			// The case list is identical to that of ThisIsMaxDistanceSeriesChart: the 2D types
			// except pie and doughnut.
			switch (chartType)
			{
				case OlapChartType.octBar:
				case OlapChartType.octPoint:
				case OlapChartType.octLine:
				case OlapChartType.octStepLine:
				case OlapChartType.octSpline:
				case OlapChartType.octArea:
				case OlapChartType.octSplineArea:
				case OlapChartType.octStackedBar:
				case OlapChartType.octStackedArea:
				case OlapChartType.octStackedSplineArea:
				case OlapChartType.octFullStackedArea:
				case OlapChartType.octFullStackedSplineArea:
				case OlapChartType.octFullStackedBar:
					return true;
			}
			return false;
		}

		private static bool ThisIsXYDiagramChart(OlapChartType chartType)
		{
			// Covers every 2D type listed here, pie and doughnut included. No 3D type appears.
			switch (chartType)
			{
				case OlapChartType.octBar:
				case OlapChartType.octPoint:
				case OlapChartType.octLine:
				case OlapChartType.octStepLine:
				case OlapChartType.octSpline:
				case OlapChartType.octStackedBar:
				case OlapChartType.octFullStackedBar:
				case OlapChartType.octPie:
				case OlapChartType.octDoughnut:
				case OlapChartType.octFullStackedArea:
				case OlapChartType.octFullStackedSplineArea:
				case OlapChartType.octArea:
				case OlapChartType.octSplineArea:
				case OlapChartType.octStackedArea:
				case OlapChartType.octStackedSplineArea:
					return true;
			}
			return false;
		}

		private static bool ThisIsXY3DDiagramChart(OlapChartType chartType)
		{
			// The 2D types without the full-stacked, pie and doughnut variants.
			switch(chartType)
			{
				case OlapChartType.octBar:
				case OlapChartType.octPoint:
				case OlapChartType.octLine:
				case OlapChartType.octStepLine:
				case OlapChartType.octSpline:
				case OlapChartType.octArea:
				case OlapChartType.octSplineArea:
				case OlapChartType.octStackedBar:
				case OlapChartType.octStackedArea:
				case OlapChartType.octStackedSplineArea:
					return true;
			}
			return false;
		}

		private static bool ThisIsMaxDistanceSeriesChart(OlapChartType chartType)
		{
			// Returns the same set as ThisIsLineChart.
			switch (chartType)
			{
				case OlapChartType.octBar:
				case OlapChartType.octPoint:
				case OlapChartType.octLine:
				case OlapChartType.octStepLine:
				case OlapChartType.octSpline:
				case OlapChartType.octArea:
				case OlapChartType.octSplineArea:
				case OlapChartType.octStackedBar:
				case OlapChartType.octStackedArea:
				case OlapChartType.octStackedSplineArea:
				case OlapChartType.octFullStackedArea:
				case OlapChartType.octFullStackedSplineArea:
				case OlapChartType.octFullStackedBar:
					return true;
			}
			return false;
		}

		// Настроить подписи на оси абсцисс.
		private void SyncXAxisLabels()
		{
			XYDiagram cad = Diagram as XYDiagram;
			// Nothing happens unless the diagram is an XYDiagram and ChartTypeIsXYChart accepts
			// the current Type.
			if (cad == null || !ChartTypeIsXYChart(Type)) return;
					
			// MaximumSize is a percentage, so 30 becomes 0.3 of the available extent.
			double originalSizeAngle = fSettings.XAxis.MaximumSize / 100d;
			// Сколько можно вывести символов.
			int maxChars;
			// The pixel extent is divided by 5 to get an estimated character count.
			double denominator = 5;
			if (Rotate)
			{ // Это горизонтальная ось
				// The legend width is the smaller of its percentage share of Width and its marker,
				// spacing and 5.5 pixels per character of the longest series title.
				int legendSize = (int)Math.Min(Width * Legend.MaxHorizontalPercentage / 100, 
					Legend.MarkerSize.Width + 3*Legend.SpacingHorizontal + 5.5*fMaxSeriesTitleLength);
				// Example: Width 800 with the legend hidden and MaximumSize 50 gives 800*0.5/5 =
				// 80 characters. The result never drops below 5, the marker length.
				maxChars = Math.Max(" ... ".Length, (int)((Width - (ShowLegend?legendSize:0))*originalSizeAngle/denominator));
			}
			else
			{ // Это вертикальная ось
				double angle = fSettings.XAxis.Orientation;
				if (angle == 0 || angle == 180)
				{ 
					// Horizontal text has no limit, and int.MaxValue always reaches
					// fMaxArgumentLength, so the labels are cleared below.
					maxChars = int.MaxValue;
				}
				else
				{
					// Example: Height 400, MaximumSize 50 and angle 90 give 400*0.5/1/5 = 40;
					// angle 30 halves the sine and doubles the limit to 80. Negative angles give a
					// negative value, which the Math.Max floor raises to 5.
					maxChars = Math.Max(" ... ".Length, (int)(Height*originalSizeAngle/Math.Sin(angle/180*Math.PI)/denominator));
				}
			}
			CustomAxisLabelCollection ccl = cad.AxisX.CustomLabels;
			// When the limit reaches fMaxArgumentLength, the custom labels are removed and nothing is shortened.
			if (maxChars >= fMaxArgumentLength)
			{
				// When every argument fits, custom labels are removed and the axis shows its own
				// arguments.
				ccl.Clear();
				return;
			}

			bool columnX = Argument == OlapChartArgument.ocaColumns;
			string[] categories = columnX ? fChartColumnHierchies : fChartRowHierchies;
			// Either the column or the row header array is used as category text, depending on
			// Argument, and it is indexed up to the matching data-array count.
			int count = columnX ? fDataArray.ColumnsCount : fDataArray.RowsCount;

			// Labels are created only when the collection is empty. Each keeps the full text as
			// AxisValue, so later calls re-shorten from the original rather than from an already
			// cut Name.
			if (ccl.Count == 0)
			{
				for (int i = 0; i < count; i++)
				{
					string customLabel = categories[i];
					// Null or empty category entries get no label.
					if (!String.IsNullOrEmpty(customLabel))
						cad.AxisX.CustomLabels.Add(new CustomAxisLabel(customLabel, customLabel));
				}
			}
			
			foreach (CustomAxisLabel label in ccl)
			{
				if (label.AxisValue != null && label.AxisValue is string)
				{
					string originalValue = (string) label.AxisValue;
					// Example: maxChars 20 leaves 15 characters around the marker, with 7 on the
					// right and 8 on the left, so 8 + 5 + 7 = 20 characters.
					string newName = (originalValue.Length <= maxChars)
							? originalValue
							: originalValue.Substring(0, maxChars - " ... ".Length - (maxChars - " ... ".Length) / 2)
							  + " ... " + 
							  originalValue.Substring(originalValue.Length - (maxChars - " ... ".Length) / 2);
					// Name is assigned only when it changes, so unchanged labels are not touched
					// on each resync.
					if (label.Name != newName)
							label.Name = newName;
				}
			}
		}
	}
}
