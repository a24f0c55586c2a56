using System.Collections;
using System.Collections.Generic;

using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Data;

namespace OlapFormsFramework.Windows.Forms.Grid
{
	/// <summary>
	/// Общая структура данных, используемая как при отображении и настройке, так и при экспорте.
	/// </summary>
	public sealed class ExportData
	{
		/// <summary>
		/// Not set by the constructor, so it stays null until a caller assigns it through the
		/// property.
		/// </summary>
		private ChartProperties _ChartProperties;
		private List<ColRowSize> _ColSizes; //Размеры столбцов
		private FormatRulesClass _ColumnFormatRules;
		private OlapDataGrid _Data;
		private FormatRulesClass _DataFormatRules;
		private List<HighlightRuleClass> _HighlightRules;
		private Hashtable _HighlightValues;
		private bool _IsActual;
		/// <summary>
		/// Every instance starts in panel view. The constructor takes no mode, so callers must set
		/// any other view afterwards.
		/// </summary>
		private OlapVisualizationMode _VisualizationMode = OlapVisualizationMode.ovmPanel;
		private FormatRulesClass _RowFormatRules;
		private List<ColRowSize> _RowSizes; //Размеры строк
		private List<ColRowSize> _TopRowSizes; //Размеры строк при их перетаскивании за левое нижнее лобастье

		#region Конструкторы и деструкторы

		/// <summary>
		/// Конструктор для использования при настройке.
		/// </summary>
		public ExportData(FormatRulesClass aColumnFormatRules, OlapDataGrid aData, FormatRulesClass aDataFormatRules, List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues, bool aIsActual, FormatRulesClass aRowFormatRules, List<ColRowSize> aColSizes, List<ColRowSize> aRowSizes, List<ColRowSize> aTopRowSizes)
		{
			// All arguments are kept as the same references, not copies. Later changes the caller
			// makes to these rules, lists or the hashtable show through this object, and the
			// reverse.
			_ColumnFormatRules = aColumnFormatRules;
			_Data = aData;
			_DataFormatRules = aDataFormatRules;
			_HighlightRules = aHighlightRules;
			_HighlightValues = aHighlightValues;
			_IsActual = aIsActual;
			_RowFormatRules = aRowFormatRules;
			_ColSizes = aColSizes;
			_RowSizes = aRowSizes;
			_TopRowSizes = aTopRowSizes;
		}

		#endregion

		#region Свойства

		/// <summary>
		/// Настройки представления в форме диаграмм
		/// </summary>
		public ChartProperties ChartProperties
		{
			get { return _ChartProperties; }
			set { _ChartProperties = value; }
		}

		/// <summary>
		/// Размеры столбцов
		/// </summary>
		public List<ColRowSize> ColSizes
		{
			get { return _ColSizes; }
		}

		/// <summary>
		/// Правила для форматирования
		/// </summary>
		public FormatRulesClass ColumnFormatRules
		{
			get { return _ColumnFormatRules; }
		}

		/// <summary>
		/// Данные для отображения
		/// </summary>
		public OlapDataGrid Data
		{
			get { return _Data; }
		}

		/// <summary>
		/// Правила для форматирования
		/// </summary>
		public FormatRulesClass DataFormatRules
		{
			get { return _DataFormatRules; }
		}

		/// <summary>
		/// Правила выделения
		/// </summary>
		public List<HighlightRuleClass> HighlightRules
		{
			get { return _HighlightRules; }
		}

		/// <summary>
		/// Значения выделения
		/// </summary>
		public Hashtable HighlightValues
		{
			get { return _HighlightValues; }
		}

		/// <summary>
		/// Является ли текущий набор данных актуальным?
		/// </summary>
		public bool IsActual
		{
			// Fixed at construction, since there is no setter.
			get { return _IsActual; }
		}

		/// <summary>
		/// Правила для форматирования
		/// </summary>
		public FormatRulesClass RowFormatRules
		{
			get { return _RowFormatRules; }
		}

		/// <summary>
		/// Размеры строк
		/// </summary>
		public List<ColRowSize> RowSizes
		{
			get { return _RowSizes; }
		}

		/// <summary>
		/// Размеры строк при их перетаскивании за левое нижнее лобастье
		/// </summary>
		public List<ColRowSize> TopRowSizes
		{
			// A third size list, kept apart from RowSizes and never merged with it here.
			get { return _TopRowSizes; }
		}

		/// <summary>
		/// Режим отображения данных
		/// </summary>
		public OlapVisualizationMode VisualizationMode
		{
			get { return _VisualizationMode; }
			set { _VisualizationMode = value; }
		}

		#endregion
	}
}
