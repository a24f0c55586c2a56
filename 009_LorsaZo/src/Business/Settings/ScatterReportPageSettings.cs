/*
 * Holds the settings of a scatter (bubble) chart page and turns them into XML and back. The
 * settings cover the X, Y, size, color and page items, the bubble size limits, the color gradient,
 * the breakdown items and the user's selection. Load parses an XML string, passes the document to
 * the XmlDocument overload of Load, then reads EmptyPagesHide, the Details breakdown, the
 * Parameters node and the Selection node, in that order. A null string resets the sizes,
 * breakdown, format rules and selection to their defaults. Save writes a Page element, and most
 * attributes appear only when they differ from their defaults, so Load must fall back to the same
 * defaults. StructureAppend adds the measures and hierarchies the page needs to a cube structure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Data;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFramework;

namespace LorsaZo.Business.Settings {
	/// <summary>
	/// Обертка для настроек отображения Карты знаний.
	/// </summary>
	[Serializable]
	public class ScatterReportPageSettings : ReportPageSettingsBase {
		/// <summary>
		/// Defaults shared by load and save: an attribute equal to its default is not written, and
		/// a missing attribute reads back as the default, so changing a value here changes how
		/// existing saved pages are read.
		/// </summary>
		private const int SCATTER_ITEM_HINTSHIFT_X_DEFAULT = 0;
		private const int SCATTER_ITEM_HINTSHIFT_Y_DEFAULT = 0;
		private const int SCATTER_ITEM_MAXSIZE_DEFAULT = 41;
		private const int SCATTER_ITEM_MINSIZE_DEFAULT = 14;
		private const int SCATTER_ITEM_SINGLESIZE_DEFAULT = 25;
		private const int SCATTER_OPACITY_DEFAULT = 100;
		private const bool SCATTER_SHOWHINTS_DEFAULT = true;
		private const bool SCATTER_SHOWTRAILS_DEFAULT = true;
		/// <summary>
		/// Empty strings compared with != in Save; for strings this is value equality, so any empty
		/// page id is treated as the default and omitted.
		/// </summary>
		public static readonly string SCATTER_ITEM_SELECTIONSTARTPAGEID_DEFAULT = string.Empty;
		public static readonly string SCATTER_PAGEID_DEFAULT = string.Empty;


		/// <summary>
		/// Element and attribute names of the saved XML; each name is used by both the loader and
		/// the saver, so renaming one side alone breaks round trips.
		/// </summary>
		private const string XML_SCATTER_NODE_COLOR_ITEM = "ColorItem";
		private const string XML_SCATTER_ATTRIBUTE_HINTSHIFT_X = "HintShiftX";
		private const string XML_SCATTER_ATTRIBUTE_HINTSHIFT_Y = "HintShiftY";
		private const string XML_SCATTER_ATTRIBUTE_ITEM_MAXSIZE = "ItemMaxSize";
		private const string XML_SCATTER_ATTRIBUTE_ITEM_MINSIZE = "ItemMinSize";
		private const string XML_SCATTER_ATTRIBUTE_ITEM_SINGLESIZE = "ItemSingleSize";
		private const string XML_SCATTER_ATTRIBUTE_LEVELID = "LevelID";
		private const string XML_SCATTER_ATTRIBUTE_OPACITY = "Opacity";
		private const string XML_SCATTER_ATTRIBUTE_PAGEID = "PageID";
		private const string XML_SCATTER_ATTRIBUTE_SELECTIONSTARTPAGEID = "SelectionStartPageID";
		private const string XML_SCATTER_ATTRIBUTE_SHOWHINTS = "ShowHints";
		private const string XML_SCATTER_ATTRIBUTE_SHOWTRAILS = "ShowTrails";
		private const string XML_SCATTER_ATTRIBUTE_X_LOGARITHMIC_SCALE = "XLogarithmicScale";
		private const string XML_SCATTER_ATTRIBUTE_Y_LOGARITHMIC_SCALE = "YLogarithmicScale";
		private const string XML_SCATTER_NODE_DETAILS = "Details";
		private const string XML_SCATTER_NODE_ELEMENT = "Element";
		private const string XML_SCATTER_NODE_GROUP = "Group";
		private const string XML_SCATTER_NODE_ITEM = "Item";
		private const string XML_SCATTER_NODE_MEASURES_FORMAT = "MeasuresFormatRules";
		private const string XML_SCATTER_NODE_PAGES_ITEM = "PagesItem";
		private const string XML_SCATTER_NODE_SELECTEDGROUPS = "SelectedGroups";
		private const string XML_SCATTER_NODE_SELECTEDITEMS = "SelectedItems";
		private const string XML_SCATTER_NODE_SIZE_ITEM = "SizeItem";
		private const string XML_SCATTER_NODE_X_ITEM = "XItem";
		private const string XML_SCATTER_NODE_Y_ITEM = "YItem";
		private const string XML_SCATTER_DETAILS = "Details";
		private const string XML_SCATTER_PARAMETERS = "Parameters";
		private const string XML_SCATTER_PARAMETERS_GRADIENT = "ColorGradient";
		public const string XML_ATTRIBUTE_EMPTY_PAGES_HIDE = "EmptyPagesHide";
		public const string XML_ATTRIBUTE_PAGETYPE = "PageType";

		/// <summary>
		/// EmptyPagesHide is true unless the Page element carries the attribute, so Save writes it
		/// only when it is false.
		/// </summary>
		public const bool EMPTY_PAGES_HIDE_DEFAULT = true;
		public const string XML_SCATTER_NODE_SELECTION = "Selection";
        
		/// <remarks>Для отслеживания изменения настроек</remarks>
		private readonly GradientKindClass DEFAULT_GRADIENT;
		/// <summary>
		/// Item fields stay null when their node is absent; Save skips null items and
		/// StructureAppend adds nothing for them.
		/// </summary>
		private ItemSettings _ColorItem;
		private List<ItemSettings> _Details;
		private bool _EmptyPagesHide;
		private GradientKindClass _Gradient;
		/// <summary>
		/// The size fields are zero after construction and get their defaults or saved values only
		/// once Load has run.
		/// </summary>
		private int _MaxSize;
		private int _MinSize;
		private ItemSettings _PagesItem;
		/// <summary>
		/// Set only through the constructor; when true, Save leaves out init params, items and
		/// details and ScatterItemSave clears part of each item's XML.
		/// </summary>
		private bool _saveToNRP;
		private FormatRulesClass _ScatterMeasuresFormatRules;
		private OlapScatterSelection _Selection;
		private int _SingleSize;
		private ItemSettings _SizeItem;
		private ItemSettings _XItem;
		private ItemSettings _YItem;

		// Конструкторы
		public ScatterReportPageSettings()
			: this(false) {}

		/// <summary>
		/// DEFAULT_GRADIENT is readonly, so it can only be set up here: a rainbow gradient with 3
		/// colors, used when no gradient node is saved and as the reference in
		/// ScatterChartSettingsSave; the parameterless constructor chains here with false.
		/// </summary>
		public ScatterReportPageSettings(bool aSaveToNRP) {
			_saveToNRP = aSaveToNRP;
			DEFAULT_GRADIENT = new GradientKindClass();
			DEFAULT_GRADIENT.GradientType = OlapFormsFramework.Windows.Forms.Grid.HighlightRules.GradientType.gtRainbow;
			DEFAULT_GRADIENT.RainbowColorsCount = 3;
		}

		#region Serializing & deserializing

		#region Load

		/// <summary>
		/// Reads the Parameters node: missing size attributes fall back to 14, 41 and 25, and
		/// missing item nodes give null items through ScatterItemLoad.
		/// </summary>
		private void ScatterDataLoad(XmlNode e) {
			_MinSize = XmlUtils.AttributeIntGet(e, XML_SCATTER_ATTRIBUTE_ITEM_MINSIZE, SCATTER_ITEM_MINSIZE_DEFAULT);
			_MaxSize = XmlUtils.AttributeIntGet(e, XML_SCATTER_ATTRIBUTE_ITEM_MAXSIZE, SCATTER_ITEM_MAXSIZE_DEFAULT);
			_SingleSize = XmlUtils.AttributeIntGet(e, XML_SCATTER_ATTRIBUTE_ITEM_SINGLESIZE, SCATTER_ITEM_SINGLESIZE_DEFAULT);
			_PagesItem = ScatterItemLoad(XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_PAGES_ITEM));
			_XItem = ScatterItemLoad(XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_X_ITEM));
			_YItem = ScatterItemLoad(XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_Y_ITEM));
			_SizeItem = ScatterItemLoad(XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_SIZE_ITEM));
			_ColorItem = ScatterItemLoad(XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_COLOR_ITEM));
			XmlNode node = XmlUtils.ChildNodeFind(e, XML_SCATTER_PARAMETERS_GRADIENT);

			// Without a saved gradient a new GradientKindClass is built from DEFAULT_GRADIENT, so
			// _Gradient is a separate instance from the default.
			_Gradient = node != null ? new GradientKindClass(node) : new GradientKindClass(DEFAULT_GRADIENT);
			// Format rules are built even when the node is missing; the null-input branch of Load
			// passes null the same way.
			_ScatterMeasuresFormatRules = new FormatRulesClass(XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_MEASURES_FORMAT));
		}

		/// <summary>
		/// Always starts from a new list, which ItemsParametersLoad fills through the ref
		/// parameter.
		/// </summary>
		private void ScatterParametersLoad(XmlNode e) {
			_Details = new List<ItemSettings>();
			ItemsParametersLoad(ref _Details, XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_DETAILS));
		}

		/// <summary>
		/// A missing Selection node gives a default-constructed selection and skips every attribute
		/// below.
		/// </summary>
		private void ScatterSelectionLoad(XmlNode e) {
			if (e == null) {
				_Selection = new OlapScatterSelection();
				return;
			}
			string[] hierarchies = null;
			XmlNode details = XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_DETAILS);

			if (details != null) {
				// One hierarchy id is taken per child of Details, read from its ID attribute
				// regardless of the child's element name; without Details the array is empty.
				hierarchies = new string[details.ChildNodes.Count];
				int i = 0;

				foreach (XmlNode detail in details.ChildNodes) {
					hierarchies[i++] = XmlUtils.AttributeStringGet(detail, XML_ID, String.Empty);
				}
			}
			hierarchies = hierarchies ?? new string[] {};
			_Selection = new OlapScatterSelection(hierarchies);

			_Selection.SelectedPageID = XmlUtils.AttributeStringGet(e, XML_SCATTER_ATTRIBUTE_PAGEID, SCATTER_PAGEID_DEFAULT);
			_Selection.Opacity = XmlUtils.AttributeIntGet(e, XML_SCATTER_ATTRIBUTE_OPACITY, SCATTER_OPACITY_DEFAULT);
			_Selection.ShowTrails = XmlUtils.AttributeBoolGet(e, XML_SCATTER_ATTRIBUTE_SHOWTRAILS, SCATTER_SHOWTRAILS_DEFAULT);
			_Selection.ShowHints = XmlUtils.AttributeBoolGet(e, XML_SCATTER_ATTRIBUTE_SHOWHINTS, SCATTER_SHOWHINTS_DEFAULT);
			_Selection.XLogarithmicScale = XmlUtils.AttributeBoolGet(e, XML_SCATTER_ATTRIBUTE_X_LOGARITHMIC_SCALE, false);
			_Selection.YLogarithmicScale = XmlUtils.AttributeBoolGet(e, XML_SCATTER_ATTRIBUTE_Y_LOGARITHMIC_SCALE, false);
			details = XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_SELECTEDGROUPS);

			if (details != null) {
				foreach (XmlNode item in details.ChildNodes) {
					_Selection.SelectedGroups.Add(XmlUtils.AttributeStringGet(item, XML_ID, String.Empty));
				}
				_Selection.GroupSelectionLevelID = XmlUtils.AttributeStringGet(details, XML_SCATTER_ATTRIBUTE_LEVELID, String.Empty);
			}
			details = XmlUtils.ChildNodeFind(e, XML_SCATTER_NODE_SELECTEDITEMS);

			if (details != null) {
				foreach (XmlNode s in details.ChildNodes) {
					// Each selected item gets one slot per detail hierarchy, filled in child
					// order; with two hierarchies and an Item holding one Element the result is
					// [id, null].
					string[] selection = new string[hierarchies.Length];
					int i = 0;

					foreach (XmlNode item in s.ChildNodes) {
						selection[i++] = XmlUtils.AttributeStringGet(item, XML_ID, String.Empty);
					}
					// SelectedItems, SelectionStartPageIDs and HintsLocationShift are appended
					// together, so index i refers to the same item in all three;
					// ScatterSelectionSave relies on this.
					_Selection.SelectedItems.Add(selection);
					_Selection.SelectionStartPageIDs.Add(XmlUtils.AttributeStringGet(s, XML_SCATTER_ATTRIBUTE_SELECTIONSTARTPAGEID,
						SCATTER_ITEM_SELECTIONSTARTPAGEID_DEFAULT));
					int x = XmlUtils.AttributeIntGet(s, XML_SCATTER_ATTRIBUTE_HINTSHIFT_X, SCATTER_ITEM_HINTSHIFT_X_DEFAULT);
					int y = XmlUtils.AttributeIntGet(s, XML_SCATTER_ATTRIBUTE_HINTSHIFT_Y, SCATTER_ITEM_HINTSHIFT_Y_DEFAULT);
					_Selection.HintsLocationShift.Add(new Point(x, y));
				}
			}
		}

		/// <summary>
		/// Turns a missing node into a null item instead of an ItemSettings.
		/// </summary>
		private static ItemSettings ScatterItemLoad(XmlNode e) {
			return e == null ? null : new ItemSettings(e);
		}

		#endregion

		#region Save

		/// <summary>
		/// Fills the Parameters node; a round trip keeps defaults implicit, e.g. MinSize 14 is not
		/// written and reads back as 14, while 20 is written as ItemMinSize="20".
		/// </summary>
		private XmlNode ScatterChartSettingsSave(XmlNode e) {
			if (_MinSize != SCATTER_ITEM_MINSIZE_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_ITEM_MINSIZE, _MinSize);
			}
			if (_MaxSize != SCATTER_ITEM_MAXSIZE_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_ITEM_MAXSIZE, _MaxSize);
			}
			if (_SingleSize != SCATTER_ITEM_SINGLESIZE_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_ITEM_SINGLESIZE, _SingleSize);
			}
			if (_Gradient != null) {
				// The gradient is compared through GradientKindClass.Equals with a fresh copy of
				// the default; a 3-color rainbow gradient writes no node, and any other gradient
				// is saved under ColorGradient.
				GradientKindClass defaultGradient = new GradientKindClass(DEFAULT_GRADIENT);

				if (!Gradient.Equals(defaultGradient)) {
					e.AppendChild(Gradient.Save(XmlUtils.ChildNodeCreate(e, XML_SCATTER_PARAMETERS_GRADIENT)));
				}
			}
			ScatterItemSave(PagesItem, e, XML_SCATTER_NODE_PAGES_ITEM);
			ScatterItemSave(XItem, e, XML_SCATTER_NODE_X_ITEM);
			ScatterItemSave(YItem, e, XML_SCATTER_NODE_Y_ITEM);
			ScatterItemSave(SizeItem, e, XML_SCATTER_NODE_SIZE_ITEM);
			ScatterItemSave(ColorItem, e, XML_SCATTER_NODE_COLOR_ITEM);
			if (ScatterMeasuresFormatRules != null) {
				ScatterMeasuresFormatRules.Save(XmlUtils.ChildNodeAdd(e, XML_SCATTER_NODE_MEASURES_FORMAT));
			}
			return e;
		}

		/// <summary>
		/// Writes the breakdown items under a Details child of the page and returns that child for
		/// the caller to append.
		/// </summary>
		private XmlNode ScatterParametersSave(XmlNode e) {
			return ItemsParametersSave(_Details, XmlUtils.ChildNodeCreate(e, XML_SCATTER_NODE_DETAILS));
		}

		/// <summary>
		/// A null selection leaves the Selection node empty, which Load reads back as a default
		/// selection.
		/// </summary>
		private XmlNode ScatterSelectionSave(XmlNode e) {
			if (_Selection == null) {
				return e;
			}
			if (_Selection.SelectedPageID != SCATTER_PAGEID_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_PAGEID, _Selection.SelectedPageID);
			}
			if (_Selection.Opacity != SCATTER_OPACITY_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_OPACITY, _Selection.Opacity);
			}
			if (_Selection.ShowTrails != SCATTER_SHOWTRAILS_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_SHOWTRAILS, _Selection.ShowTrails);
			}
			if (_Selection.ShowHints != SCATTER_SHOWHINTS_DEFAULT) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_SHOWHINTS, _Selection.ShowHints);
			}
			// The logarithmic flags default to false on load, so they are written only when true.
			if (_Selection.XLogarithmicScale) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_X_LOGARITHMIC_SCALE, _Selection.XLogarithmicScale);
			}
			if (_Selection.YLogarithmicScale) {
				XmlUtils.AttributeValueSet(e, XML_SCATTER_ATTRIBUTE_Y_LOGARITHMIC_SCALE, _Selection.YLogarithmicScale);
			}
			XmlNode details;
			XmlNode item;

			// Each detail hierarchy is written as a Hierarchy child holding only its ID; Load
			// reads these ids back in the same order.
			if (_Selection.Details.Length > 0) {
				details = XmlUtils.ChildNodeCreate(e, XML_SCATTER_NODE_DETAILS);

				foreach (string d in _Selection.Details) {
					item = XmlUtils.ChildNodeCreate(details, XML_HIERARCHY);
					XmlUtils.AttributeValueSet(item, XML_ID, d);
					details.AppendChild(item);
				}
				e.AppendChild(details);
			}
			// LevelID is written only together with at least one group, matching Load, which reads
			// it only when SelectedGroups exists.
			if (_Selection.SelectedGroups.Count > 0) {
				details = XmlUtils.ChildNodeCreate(e, XML_SCATTER_NODE_SELECTEDGROUPS);
				XmlUtils.AttributeValueSet(details, XML_SCATTER_ATTRIBUTE_LEVELID, _Selection.GroupSelectionLevelID);

				foreach (string i in _Selection.SelectedGroups) {
					item = XmlUtils.ChildNodeCreate(details, XML_SCATTER_NODE_GROUP);
					XmlUtils.AttributeValueSet(item, XML_ID, i);
					details.AppendChild(item);
				}
				e.AppendChild(details);
			}
			// Writes one Item per selected tuple; SelectionStartPageIDs and HintsLocationShift
			// must have at least as many entries as SelectedItems, as they are read by the same
			// index.
			if (_Selection.SelectedItems.Count > 0) {
				details = XmlUtils.ChildNodeCreate(e, XML_SCATTER_NODE_SELECTEDITEMS);
				for (int i = 0; i < _Selection.SelectedItems.Count; ++i) {
					XmlNode item2 = XmlUtils.ChildNodeCreate(e, XML_SCATTER_NODE_ITEM);
					if (_Selection.SelectionStartPageIDs[i] != SCATTER_ITEM_SELECTIONSTARTPAGEID_DEFAULT) {
						XmlUtils.AttributeValueSet(item2, XML_SCATTER_ATTRIBUTE_SELECTIONSTARTPAGEID, _Selection.SelectionStartPageIDs[i]);
					}
					// A hint shift of (0, 0) writes neither HintShiftX nor HintShiftY, and Load
					// turns missing values back into 0.
					if (_Selection.HintsLocationShift[i].X != SCATTER_ITEM_HINTSHIFT_X_DEFAULT) {
						XmlUtils.AttributeValueSet(item2, XML_SCATTER_ATTRIBUTE_HINTSHIFT_X, _Selection.HintsLocationShift[i].X);
					}
					if (_Selection.HintsLocationShift[i].Y != SCATTER_ITEM_HINTSHIFT_Y_DEFAULT) {
						XmlUtils.AttributeValueSet(item2, XML_SCATTER_ATTRIBUTE_HINTSHIFT_Y, _Selection.HintsLocationShift[i].Y);
					}
					foreach (string n in _Selection.SelectedItems[i]) {
						item = XmlUtils.ChildNodeCreate(details, XML_SCATTER_NODE_ELEMENT);
						XmlUtils.AttributeValueSet(item, XML_ID, n);
						item2.AppendChild(item);
					}
					details.AppendChild(item2);
				}
				e.AppendChild(details);
			}
			return e;
		}

		/// <summary>
		/// Saves an item under the given element name; a null item writes nothing, so Load returns
		/// null for it again.
		/// </summary>
		private void ScatterItemSave(ItemSettings e, XmlNode node, string aScatterXmlNode) {
			if (e == null) {
				return;
			}
			XmlNode xE = e.Save(XmlUtils.ChildNodeCreate(node, aScatterXmlNode));
			// Если нужно, очищаем значения элемента от значений чекбоксов элементов
			// #1626
			if (_saveToNRP && xE != null && xE.FirstChild != null && xE.FirstChild.FirstChild != null) {
				// XmlNode.RemoveAll drops both the attributes and the children of the item node's
				// first grandchild.
				xE.FirstChild.FirstChild.RemoveAll();
			}
			node.AppendChild(xE);
		}

		#endregion

		/// <summary>
		/// Malformed XML is rethrown as ExceptionFramework with the raw text in the message; the
		/// base settings are read before the scatter-specific parts, which come from the root
		/// element.
		/// </summary>
		public override void Load(string aXmlData) {
			if (aXmlData != null) {
				XmlDocument document = new XmlDocument();
				try {
					document.LoadXml(aXmlData);
				} catch (Exception ex) {
					throw new ExceptionFramework("ReportPageSettings.Load(): exception during document.LoadXml(aXmlData); aXmlData = \n" +
					                             aXmlData, ex);
				}
				Load(document);
				_EmptyPagesHide = XmlUtils.AttributeBoolGet(document.DocumentElement, XML_ATTRIBUTE_EMPTY_PAGES_HIDE, EMPTY_PAGES_HIDE_DEFAULT);
				ScatterParametersLoad(document.DocumentElement);
				ScatterDataLoad(XmlUtils.ChildNodeFind(document.DocumentElement, XML_SCATTER_PARAMETERS));
				ScatterSelectionLoad(XmlUtils.ChildNodeFind(document.DocumentElement, XML_SCATTER_NODE_SELECTION));
			} else {
				// A null string loads the base settings from no document and resets the sizes,
				// EmptyPagesHide, breakdown, format rules and selection.
				base.Load((XmlDocument) null);

				_MinSize = SCATTER_ITEM_MINSIZE_DEFAULT;
				_MaxSize = SCATTER_ITEM_MAXSIZE_DEFAULT;
				_SingleSize = SCATTER_ITEM_SINGLESIZE_DEFAULT;
				_EmptyPagesHide = EMPTY_PAGES_HIDE_DEFAULT;
				_Details = new List<ItemSettings>(0);
				_ScatterMeasuresFormatRules = new FormatRulesClass(null);

				_Selection = new OlapScatterSelection();
				_Selection.Opacity = SCATTER_OPACITY_DEFAULT;
				_Selection.ShowTrails = SCATTER_SHOWTRAILS_DEFAULT;
				_Selection.SelectedPageID = SCATTER_PAGEID_DEFAULT;
			}
		}

		/// <summary>
		/// Builds a new document with a single Page root; PageType is always written as Scatter,
		/// and any failure is rethrown as ExceptionFramework.
		/// </summary>
		public override string Save() {
			try {
				XmlDocument document = new XmlDocument();
				XmlNode page = document.CreateElement(XML_PAGE);
				document.AppendChild(page);

				if (EmptyPagesHide != EMPTY_PAGES_HIDE_DEFAULT) {
					XmlUtils.AttributeValueSet(page, XML_ATTRIBUTE_EMPTY_PAGES_HIDE, EmptyPagesHide);
				}
				XmlUtils.AttributeValueSet(page, XML_ATTRIBUTE_PAGETYPE, PageType.Scatter);
				// Для схемного файла удаляем некоторые настройки.
				if (!_saveToNRP) {
					page.AppendChild(InitParamsSave(XmlUtils.ChildNodeCreate(page, XML_INIT_PARAMS)));
					page.AppendChild(ItemsParametersSave(Items, XmlUtils.ChildNodeCreate(page, XML_ITEMS)));
					page.AppendChild(ScatterParametersSave(page));
				}
				// The Parameters and Selection nodes are written in both modes, so chart settings
				// and the user's selection survive a schema-file save.
				page.AppendChild(ScatterChartSettingsSave(XmlUtils.ChildNodeCreate(page, XML_SCATTER_PARAMETERS)));
				page.AppendChild(ScatterSelectionSave(XmlUtils.ChildNodeCreate(page, XML_SCATTER_NODE_SELECTION)));
				return document.OuterXml;
			} catch (Exception ex) {
				throw new ExceptionFramework("ReportPageSettings.ScatterSave crash", ex);
			}
		}

		#endregion

		/// <summary>
		/// Метод для добавления мер-признаков, размерностей из активных пустых кумулятивных страниц(определяется пользователем сохранением значений),
		/// вызвать перед загрузкой куба
		/// Добавляет следующие признаки:
		/// 1.Меры признаки из верхней части вкладки
		/// 2.Размерности из параметров "Разбиение пузырьков по элементам мер-признаков"
		/// 3.Измерения из пользовательских групп 
		/// 4.Измерения для заливок. Если заливка - мера (для Карт знаний не реализованно)см.#1258.
		/// 5.Размерности, выбраные пользователем в селекции и количество выбранных значений атрибутов
		/// </summary>
		public override void StructureAppend(CubeStructure aCubeStructure) {
			// The base structure is added first, then the measures and hierarchies this page
			// needs.
			base.StructureAppend(aCubeStructure);
			// из верхней части вкладки
			if (XItem != null) {
				aCubeStructure.MeasureAdd(XItem.ID);
			}
			if (YItem != null) {
				aCubeStructure.MeasureAdd(YItem.ID);
			}
			if (SizeItem != null) {
				aCubeStructure.MeasureAdd(SizeItem.ID);
			}
			if (ColorItem != null) {
				// A measure color item adds a measure, any other item that is not a set adds its
				// hierarchy, and a set item adds nothing here.
				if (ColorItem.IsMeasure) {
					aCubeStructure.MeasureAdd(ColorItem.ID);
				} else if (!ColorItem.IsSet) {
					aCubeStructure.DimensionHierarchyAppend(ColorItem.Hierarchy);
				}
			}
			// из "Разбиение пузырьков по измерениям"
			if (Details != null) {
				foreach (ItemSettings item in Details) {
					StructureFromItemsSettingsAppend(aCubeStructure, item);
				}
			}
			// из селекции
			if (Selection != null) {
				foreach (string i in Selection.Details) {
					// Everything after the last dot is cut off, so "A.B.C" adds hierarchy "A.B";
					// an entry with no dot makes Substring throw ArgumentOutOfRangeException,
					// because LastIndexOf returns -1.
					aCubeStructure.DimensionHierarchyAppend(i.Substring(0, i.LastIndexOf('.')));
				}
			}
			// формат отображения мер-признаков
			StructureFromFormatRulesAppend(aCubeStructure, ScatterMeasuresFormatRules);
		}

		#region Properties

		/// <summary>
		/// Saved under ColorItem; StructureAppend treats it either as a measure or as a hierarchy.
		/// </summary>
		public ItemSettings ColorItem {
			get { return _ColorItem; }
			set { _ColorItem = value; }
		}

		/// <summary>
		/// Размерности, по которым проводить разбиение
		/// </summary>
		public List<ItemSettings> Details {
			get { return _Details; }
			set { _Details = value; }
		}

		/// <summary>
		/// Only false reaches the saved XML, because true is the default.
		/// </summary>
		public bool EmptyPagesHide {
			get { return _EmptyPagesHide; }
			set { _EmptyPagesHide = value; }
		}

		/// <summary>
		/// A null gradient writes no ColorGradient node, and the next Load then falls back to the
		/// 3-color rainbow.
		/// </summary>
		public GradientKindClass Gradient {
			get { return _Gradient; }
			set { _Gradient = value; }
		}

		/// <summary>
		/// Saved as ItemMaxSize only when not 41; the setter does no checks.
		/// </summary>
		public int MaxSize {
			get { return _MaxSize; }
			set { _MaxSize = value; }
		}

		/// <summary>
		/// Saved as ItemMinSize only when not 14; the setter does no checks.
		/// </summary>
		public int MinSize {
			get { return _MinSize; }
			set { _MinSize = value; }
		}

		/// <summary>
		/// Saved under PagesItem; StructureAppend adds nothing for it in this class.
		/// </summary>
		public ItemSettings PagesItem {
			get { return _PagesItem; }
			set { _PagesItem = value; }
		}

		public FormatRulesClass ScatterMeasuresFormatRules {
			get { return _ScatterMeasuresFormatRules; }
			set { _ScatterMeasuresFormatRules = value; }
		}

		/// <summary>
		/// A null selection gives an empty Selection node on save and is skipped by
		/// StructureAppend.
		/// </summary>
		public OlapScatterSelection Selection {
			get { return _Selection; }
			set { _Selection = value; }
		}

		/// <summary>
		/// Saved as ItemSingleSize only when not 25.
		/// </summary>
		public int SingleSize {
			get { return _SingleSize; }
			set { _SingleSize = value; }
		}

		public ItemSettings SizeItem {
			get { return _SizeItem; }
			set { _SizeItem = value; }
		}

		public ItemSettings XItem {
			get { return _XItem; }
			set { _XItem = value; }
		}

		/// <summary>
		/// Мера на оси У.
		/// </summary>
		public ItemSettings YItem {
			get { return _YItem; }
			set { _YItem = value; }
		}

		#endregion
	}
}
