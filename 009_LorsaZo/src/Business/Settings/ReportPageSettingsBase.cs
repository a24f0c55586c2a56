using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFramework.Business;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap.LocalCubes.InitStructs;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using XmlUtils = FrameworkBase.Utils.XmlUtils;

namespace LorsaZo.Business.Settings
{
	/// <summary>
	/// Popisuje jednotlive prvky v reportu
	/// </summary>	
	[Serializable]
	public abstract class ReportPageSettingsBase
	{
		#region Constants
		/// <summary>
		/// Element, ktery ukazuje na konkretni typ prvku
		/// </summary>
		protected const string XML_CONTROL = "Control";
		/// <summary>
		/// Element, v kterem je serializovana hlavicka sloupce
		/// </summary>
		protected const string XML_CONTROLS = "Controls";
		/// <summary>
		/// Element obsahuje seznam hierarchie
		/// </summary>
		protected const string XML_HIERARCHIES = "Hierarchies";
		/// <summary>
		/// Element obsahuje seznam inicializacnich parametru
		/// </summary>
		protected const string XML_INIT_PARAMS = "InitParams";
		/// <summary>
		/// Element obsahuje jednotlive prvky reportu
		/// </summary>
		protected const string XML_ITEMS = "Items";

		#region Interface
		/// <summary>
		/// Element identifikujici sekci serializace hierarchie
		/// </summary>
		public const string XML_HIERARCHY = "Hierarchy";
		/// <summary>
		/// Element identifikujici sekci serializace urovne v hierarchii
		/// </summary>
		public const string XML_Level = "Level";

		/// <summary>
		/// Element zachycujici stranku
		/// </summary>
		public const string XML_PAGE = "Page";
		/// <summary>
		/// Atribut udavajici jednoznacny identifikator hierarchie
		/// </summary>
		public const string XML_ID = "ID";
		#endregion
		#endregion

		#region Fields
		/// <summary>
		/// Both fields stay null until Load or their setters run.
		/// </summary>
		private List<string> _InitParams;
		private List<ItemSettings> _Items;
		#endregion

		#region Ctor
		/// <summary>
		/// Inicializace instance
		/// </summary>
		protected ReportPageSettingsBase() { }
		#endregion

		#region Methods
		/// <summary>
		/// Nacte data do atributu _InitParams
		/// </summary>
		/// <param name="aNode">Zdroj dat</param>
		protected void InitParamsLoad(XmlNode aNode)
		{
			// The list is replaced on every load, so repeated loads do not accumulate.
			_InitParams = new List<string>();

			if (aNode != null && aNode.HasChildNodes)
			{
				XmlNode hierarchies = XmlUtils.ChildNodeFind(aNode, XML_HIERARCHIES);
				if (hierarchies != null && hierarchies.HasChildNodes)
				{
					foreach (XmlNode node in hierarchies.ChildNodes)
					{
						if (node.Name == XML_HIERARCHY)
						{
							XmlAttribute atrName;
							// Only Hierarchy elements carrying an ID are kept. Duplicates are kept
							// and order is preserved.
							if ((atrName = node.Attributes[XML_ID]) != null)
								_InitParams.Add(atrName.Value);
						}
					}
				}
			}		
		}
		/// <summary>
		/// Serializace atributu _InitParams
		/// </summary>
		/// <param name="aParentNode">Rodicovsky uzel, pro serializaci</param>
		/// <returns>Vraci plneho potomka z aParentNode</returns>
		protected XmlNode InitParamsSave(XmlNode aParentNode)
		{
			XmlNode parentNode = XmlUtils.ChildNodeAdd(aParentNode, XML_HIERARCHIES);

			// Requires _InitParams to be set. Load sets it on both paths.
			foreach (string str in  _InitParams)
				XmlUtils.AttributeValueSet(XmlUtils.ChildNodeAdd(parentNode, XML_HIERARCHY), XML_ID, str);
			
			// Returns the parent passed in, not the new Hierarchies node.
			return aParentNode;
		}
		/// <summary>
		/// Nacte data aSettings 
		/// </summary>
		/// <param name="aSettings">Reference, kam se maji ulozit nactena data</param>
		/// <param name="aNode">Uzel,z ktereho se maji nacist data</param>
		protected void ItemsParametersLoad(ref List<ItemSettings> aSettings, XmlNode aNode)
		{
			// A missing or empty node, or one without a Controls child, yields an empty list,
			// never null.
			aSettings = (aNode != null && aNode.HasChildNodes) ? SettingsLoad(XmlUtils.ChildNodeFind(aNode, XML_CONTROLS)) : new List<ItemSettings>(0);
		}
		/// <summary>
		/// Ulozi data z aSettings
		/// </summary>
		/// <param name="aSettings">Data na ulozeni</param>
		/// <param name="aParentNode">Rodicovsky uzel, do kterach bude serializace provedena</param>
		/// <returns>Vraci plne synchronizovany uzel z aParentNode</returns>
		protected XmlNode ItemsParametersSave(List<ItemSettings> aSettings, XmlNode aParentNode)
		{
			SettingsSave(aSettings, XmlUtils.ChildNodeAdd(aParentNode, XML_CONTROLS), XML_CONTROL);
			return aParentNode;
		}
		/// <summary>
		/// Nacte data z aNode
		/// </summary>
		/// <param name="aNode">Zdroj dat pro nacteni</param>
		/// <returns>Vraci nactenou kolekci <see cref="ItemSettings"/></returns>
		protected List<ItemSettings> SettingsLoad(XmlNode aNode)
		{
			if (aNode == null || !aNode.HasChildNodes)
				return new List<ItemSettings>(0);

			List<ItemSettings> pom_fields = new List<ItemSettings>();
			foreach (XmlNode node in aNode.ChildNodes)
			{
				// Children other than Control are skipped.
				if (node.Name == XML_CONTROL)
					pom_fields.Add(new ItemSettings(node));
			}
			return pom_fields;
		}
		/// <summary>
		/// Ulozi data z aSettings do uzlu aParentNode
		/// </summary>
		/// <param name="aSettings">Data pro serializaci</param>
		/// <param name="aParentNode">Uzel, do ktereho se maji data ulozit</param>
		/// <param name="aItemName">Nazev uzlu</param>
		protected void SettingsSave(IList aSettings, XmlNode aParentNode, string aItemName)
		{
			SettingsBase ss = null;
			try
			{
				if (aSettings != null)
				{					
					foreach (SettingsBase setting in aSettings)
					{
						// ss tracks the item whose save began last, so the exception can name it.
						// A failed cast in the foreach leaves it at the previous item.
						ss = setting;
						aParentNode.AppendChild(setting.Save(XmlUtils.ChildNodeCreate(aParentNode, aItemName)));
					}
				}
			}
			catch (Exception exc)
			{
				// The message embeds the failing item's XML and the whole parent XML. The original
				// exception is kept as the inner exception.
				throw new ExceptionFramework("ReportPageSettings.SettingsSave crash. item: " + (ss == null ? "null" : string.Concat("type=", ss.GetType(), ", XmlConfiguration=", (ss.XmlConfiguration == null ? "null" : "\n\n" + ss.XmlConfiguration.OuterXml + "\n\n"))) +  ". aItemName=" + aItemName + ". aParentNode:" + (aParentNode == null ? "null" : "\n\n" + aParentNode.OuterXml + "\n\n"), exc);
			}
		}

		/// <summary>
		/// Provede inicializaci struktury z aDocument
		/// </summary>
		/// <param name="aDocument">Nactene xml .</param>
		protected void Load(XmlDocument aDocument)
		{
			// A null document leaves both lists empty rather than null.
			if (aDocument != null)
			{
				XmlElement docElement = aDocument.DocumentElement;

				InitParamsLoad(XmlUtils.ChildNodeFind(docElement, XML_INIT_PARAMS));
				ItemsParametersLoad(ref _Items, XmlUtils.ChildNodeFind(docElement, XML_ITEMS));
			}
			else
			{
				_InitParams = new List<string>(0);
				_Items = new List<ItemSettings>(0);
			}	
		}

		#region Abstract
		/// <summary>
		/// Nacteni dat
		/// </summary>
		/// <param name="aXmlData">Zpracovavane vlastni data</param>
		public abstract void Load(string aXmlData);

		/// <summary>
		/// Ulozi data do xml a vrati do reportu
		/// </summary>
		/// <returns>Ulozi data do xml a vrati do reportu</returns>
		public abstract string Save();
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Prida strukturu na zaklade nactenych dat
		/// </summary>
		/// <param name="aCubeStructure">Kam se strukura promita</param>
		public virtual void StructureAppend(CubeStructure aCubeStructure)
		{
			// Items can be set to null through the property, hence the check.
			if (_Items != null)
			{
				foreach (ItemSettings item in _Items)
					StructureFromItemsSettingsAppend(aCubeStructure, item);
			}
		}

		/// <summary>
		/// Preda definice struktury na zaklade aItemsSettings
		/// </summary>
		/// <param name="aCubeStructure">Kam se struktura predava</param>
		/// <param name="aItemsSettings">Struktura dat</param>
		protected static void StructureFromItemsSettingsAppend(CubeStructure aCubeStructure, ItemSettings aItemsSettings)
		{
			if (aItemsSettings == null)
				return;

			#region Is Measure
			// Measures add only their ID, and sets add nothing. Any other item adds its hierarchy
			// plus whatever its filter and sorting reference.
			if (aItemsSettings.IsMeasure)
				aCubeStructure.MeasureAdd(aItemsSettings.ID);
			else if (!aItemsSettings.IsSet)
			#endregion
			{
				#region Is Items
				aCubeStructure.DimensionHierarchyAppend(aItemsSettings.Hierarchy);
				StructureFromFilterSortingAppend(aCubeStructure, aItemsSettings.XmlConfiguration);
				#endregion
			}
		}

		/// <summary>
		/// Preda data z filteru do inicializaci struktury
		/// </summary>
		/// <param name="aCubeStructure">Kam se maji zadrany data preadt</param>
		/// <param name="aNode">Uzel s daty pro predani</param>
		protected static void StructureFromFilterSortingAppend(CubeStructure aCubeStructure, XmlNode aNode)
		{
			#region Filter
			XmlNode filter = XmlUtils.ChildNodeFind(aNode, "Filter");
			if (filter != null)
			{		
				// The ID comes from aNode, the owner of the Filter element, not from the filter
				// itself. When it is absent, an empty string is appended.
				string filterId = XmlUtils.AttributeStringGet(aNode, XML_ID, string.Empty);
				aCubeStructure.DimensionHierarchyAppend(filterId);

				foreach (XmlNode node in filter.ChildNodes)
				{
					// Conditions sit two levels under Filter. Only those whose ConditionType is
					// Condition, or which have no ConditionType, register a measure and recurse.
					foreach (XmlNode litNode in node.ChildNodes)
						if ((FilterConditionType)XmlUtils.AttributeEnumGet(litNode, "ConditionType", typeof(FilterConditionType), FilterConditionType.fctMeasureValue) == FilterConditionType.fctMeasureValue)
						{
							string measure = XmlUtils.AttributeStringGet(litNode, "Measure", string.Empty);
							aCubeStructure.MeasureAdd(measure);

							XmlNode hierarchies = XmlUtils.ChildNodeFind(litNode, XML_HIERARCHIES);
							if (hierarchies != null)
							{
								// Nested Hierarchies children are walked last to first. Each child
								// is treated like an item node with its own ID, Filter and
								// Sorting, so appends follow reverse document order.
								for (int i = hierarchies.ChildNodes.Count - 1; i >= 0; i--)
								{
									StructureFromFilterSortingAppend(aCubeStructure, hierarchies.ChildNodes[i]);
								}
							}
						}
				}							
			}
			#endregion

			#region Sorting
			XmlNode sorting = XmlUtils.ChildNodeFind(aNode, "Sorting");
			if (sorting != null)
			{
				string id = XmlUtils.AttributeStringGet(aNode, XML_ID, string.Empty);
				aCubeStructure.DimensionHierarchyAppend(id);

				foreach (XmlNode node in sorting.ChildNodes)
				{
					// Only a MeasureDesc sort needs a measure. Other sort types register just the
					// owner's hierarchy.
					if ((SortOrderType)XmlUtils.AttributeEnumGet(node, "Type", typeof(SortOrderType), SortOrderType.sotProperty) == SortOrderType.sotMeasure)
					{
						string measure = XmlUtils.AttributeStringGet(node, "Measure", string.Empty);
						aCubeStructure.MeasureAdd(measure);

						XmlNode hierarchies = XmlUtils.ChildNodeFind(node, XML_HIERARCHIES);
						if (hierarchies != null)
						{
							for (int i = hierarchies.ChildNodes.Count - 1; i >= 0; i--)
							{
								StructureFromFilterSortingAppend(aCubeStructure, hierarchies.ChildNodes[i]);
							}
						}
					}
				}				
			}
			#endregion
		}

		/// <summary>
		/// Preda data z formatovacich definici do struktury
		/// </summary>
		/// <param name="aCubeStructure">Struktura do ktere se maji reference promitnout</param>
		/// <param name="aFormatRules">Data pro projektovani</param>
		protected static void StructureFromFormatRulesAppend(CubeStructure aCubeStructure, FormatRulesClass aFormatRules)
		{
			if (aFormatRules == null)
				return;

			foreach (FormatRuleClass rule in aFormatRules.Rules)
			{
				// An empty ID and the bare "[Measures]" contribute nothing. IDs starting with
				// "[Measures]" or "KPI" are added whole as measures.
				if (rule.ItemID != string.Empty && rule.ItemID != "[Measures]")
				{
					if (rule.ItemID.StartsWith("[Measures]") || rule.ItemID.StartsWith("KPI"))
						aCubeStructure.MeasureAdd(rule.ItemID);
					else
					{
						// Non-measure IDs are split by dots. For "[Dim].[Hier].[Member]", the part
						// after the last dot is dropped, giving "[Dim].[Hier]". That yields
						// dimension "Dim" and hierarchy "Hier". With no further dot, both names
						// come from the same text.
						string withoutMeasureID = rule.ItemID.LastIndexOf('.') >= 0 ? rule.ItemID.Substring(0, rule.ItemID.LastIndexOf('.')) : rule.ItemID;
						int dotIndex = withoutMeasureID.IndexOf('.');
						string dimensionName = (dotIndex > 0 ? withoutMeasureID.Substring(0, dotIndex) : withoutMeasureID).TrimStart('[');
						dimensionName = dimensionName.TrimEnd(']');
						string hierarchyName = (dotIndex > 0 ? withoutMeasureID.Substring(dotIndex + 1) : withoutMeasureID).TrimStart('[');
						// From here on, withoutMeasureID holds the bare hierarchy name used below.
						withoutMeasureID = hierarchyName.TrimEnd(']');

						DimensionStructure ds = aCubeStructure.DimensionGetByName(dimensionName);

						// A missing dimension is created. A hierarchy is added only if the
						// dimension does not already contain it, so repeated rules add no
						// duplicates.
						if (ds == null)
							aCubeStructure.Dimensions.Add(ds = new DimensionStructure { Name = dimensionName });

						if (!ds.ContainsHierarchy(withoutMeasureID))
							ds.Hierarchies.Add((HierarchyStructure)withoutMeasureID);
					}
				}
			}			
		}
		#endregion
		#region Properties

		/// <summary>
		/// Definice zobrazovanych prvku na reportu
		/// </summary>
		public List<ItemSettings> Items
		{
			// Returns the live list. Changes to it show up in later saves and structure building.
			get { return _Items; }
			set { _Items = value; }
		}

		/// <summary>
		/// Definice inicializacnich parametru
		/// </summary>
		public List<string> InitParams
		{
			get { return _InitParams; }
			set { _InitParams = value; }
		}
		#endregion
	}
}
