/*
 * Stores a tree map report page's settings and converts them to and from an XML string. Load
 * parses the string with external resolving off, passes the document to the Load(XmlDocument)
 * overload, then reads the hide-empty flag, group count and levels from the root and the measures,
 * gradient and format rules from its TreeMap child. Save builds a new document the other way round
 * and omits some values that equal their defaults, so Load's fallbacks restore them.
 * StructureAppend registers every level and measure these settings reference with a cube
 * structure. TreeMapPageOptions exposes three named boolean options kept in the base class's
 * property store.
 */
using System;
using System.Xml;
using LorsaZo.Business;
using FrameworkBase.Business.Settings;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.LocalCubes.InitStructs;
using System.Windows.Forms;
using System.Collections.Generic;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

namespace LorsaZo.Business.Settings
{
	[Serializable()]
	public class TreeMapReportPageSettings : ReportPageSettingsBase
	{
		// Constants -----

		private const bool EMPTY_ITEMS_HIDE_DEFAULT = true;
		/// <summary>
		/// A two-colour gradient built once by the static constructor: Load falls back to it when
		/// no ColorGradient node exists, and Save writes no gradient that equals it.
		/// </summary>
		static public readonly GradientKindClass DEFAULT_GRADIENT;
		static TreeMapReportPageSettings()
		{
			GradientKindClass gradientClass = new GradientKindClass();
			gradientClass.GradientType = GradientType.gtTwoColors;
			DEFAULT_GRADIENT = gradientClass;
		}

		public const string XML_DATA = "Data";
		public const string XML_ATTRIBUTE_EMPTY_ITEMS_HIDE = "EmptyItemsHide";
		public const string XML_ATTRIBUTE_PAGETYPE = "PageType";
		public const string XML_TREEMAP_DATA = XML_DATA;
		public const string XML_TREEMAP_DATA_LEVEL = "Level";
		public const string XML_TREEMAP_DATA_LEVELS = "Levels";
		public const string XML_TREEMAP_NODE_MEASURE = "Measure";
		public const string XML_TREEMAP_NODE_MEASURES_FORMAT = "MeasuresFormatRules";
		public const string XML_TREEMAP_NODE_TEXTMEASURES = "TextMeasures";
		public const string XML_TREEMAP_PARAMETERS = "TreeMap";
		public const string XML_TREEMAP_PARAMETERS_GRADIENT = "ColorGradient";
		public const string XML_TREEMAP_ATTRIBUTE_GROUPCOUNT = "GroupCount";
		public const string XML_TREEMAP_ATTRIBUTE_SIZE_MEASUREID = "SizeMeasureID";
		public const string XML_TREEMAP_ATTRIBUTE_COLOR_MEASUREID = "ColorMeasureID";

		// Content -----

		private bool _EmptyItemsHide;
		/// <summary>
		/// Stays null until Load reads the TreeMap parameters; Save checks it for null.
		/// </summary>
		private GradientKindClass _TreeMapGradient;
		private Int32 _TreeMapGroupCount;
		private List<ItemSettings> _TreeMapLevels;
		private String _TreeMapMeasureColor;
		private FormatRulesClass _TreeMapMeasuresFormatRules;
		private String _TreeMapMeasureSize;
		/// <summary>
		/// Measure IDs, in document order, read from the XML_ID attribute of each child of the
		/// TextMeasures node.
		/// </summary>
		private IList<String> _TreeMapTextMeasures;

		// Contructors -----

		public TreeMapReportPageSettings()
		{
		}

		// Helpers ----

		private void TreeMapItemsLoad(XmlNode aNode)
		{
			// A missing GroupCount attribute gives 0.
			TreeMapGroupCount = XmlUtils.AttributeIntGet(aNode, XML_TREEMAP_ATTRIBUTE_GROUPCOUNT, 0);
			// Passed by ref so the base helper can replace the level list with one read from the
			// Data child.
			ItemsParametersLoad(ref _TreeMapLevels, XmlUtils.ChildNodeFind(aNode, XML_TREEMAP_DATA));
		}

		private XmlNode TreeMapItemsSave(XmlNode aNode)
		{
			// The group count goes on the passed node itself, which Save passes as the page root,
			// not on the Data child.
			XmlUtils.AttributeValueSet(aNode, XML_TREEMAP_ATTRIBUTE_GROUPCOUNT, this._TreeMapGroupCount);
			return ItemsParametersSave(_TreeMapLevels, XmlUtils.ChildNodeCreate(aNode, XML_TREEMAP_DATA));
		}

		private void TreeMapParametersLoad(XmlNode aNode)
		{
			// A null default means a missing attribute leaves the measure null, and Save then
			// writes no attribute for it.
			_TreeMapMeasureSize = XmlUtils.AttributeStringGet(aNode, XML_TREEMAP_ATTRIBUTE_SIZE_MEASUREID, null);
			_TreeMapMeasureColor = XmlUtils.AttributeStringGet(aNode, XML_TREEMAP_ATTRIBUTE_COLOR_MEASUREID, null);
			XmlNode textMeasureNode = XmlUtils.ChildNodeFind(aNode, XML_TREEMAP_NODE_TEXTMEASURES);
			if (textMeasureNode != null)
			{
				List<string> list = new List<string>(textMeasureNode.ChildNodes.Count);
				foreach (XmlNode textMeasureItemNode in textMeasureNode.ChildNodes)
				{
					list.Add(textMeasureItemNode.Attributes[XML_ID].Value);
				}
				this._TreeMapTextMeasures = list;
			}
			else
			{
				// A missing TextMeasures node yields an empty list rather than null.
				_TreeMapTextMeasures = new List<string>(0);
			}
			XmlNode gradientNode = XmlUtils.ChildNodeFind(aNode, XML_TREEMAP_PARAMETERS_GRADIENT);
			_TreeMapGradient = gradientNode != null ? new GradientKindClass(gradientNode) : new GradientKindClass(DEFAULT_GRADIENT);
			// Format rules are always built here, from the found child, just as the null branch of
			// Load builds them from null.
			_TreeMapMeasuresFormatRules = new FormatRulesClass(XmlUtils.ChildNodeFind(aNode, XML_TREEMAP_NODE_MEASURES_FORMAT));
		}

		private XmlNode TreeMapParametersSave(XmlNode aNode)
		{
			// TreeMapMeasureSize
			if (TreeMapMeasureSize != null)
			{
				XmlUtils.AttributeValueSet(aNode, XML_TREEMAP_ATTRIBUTE_SIZE_MEASUREID, TreeMapMeasureSize);
			}
			// TreeMapMeasureColor
			if (TreeMapMeasureColor != null)
			{
				// The gradient is written only when a colour measure is set and the gradient
				// differs from DEFAULT_GRADIENT; a missing node is read back as that default, so
				// the round trip keeps it.
				XmlUtils.AttributeValueSet(aNode, XML_TREEMAP_ATTRIBUTE_COLOR_MEASUREID, TreeMapMeasureColor);
				// TreeMapGradient
				if (TreeMapGradient != null)
				{
					GradientKindClass gradientClassDefault = new GradientKindClass(DEFAULT_GRADIENT);
					if (!TreeMapGradient.Equals(gradientClassDefault))
					{
						aNode.AppendChild(TreeMapGradient.Save(XmlUtils.ChildNodeCreate(aNode, XML_TREEMAP_PARAMETERS_GRADIENT)));
					}
				}
			}
			// TreeMapTextMeasures
			if (TreeMapTextMeasures != null && TreeMapTextMeasures.Count > 0)
			{
				// Mirrors TreeMapParametersLoad: one Measure element per ID under TextMeasures. An
				// empty list writes nothing, and Load then gives an empty list.
				XmlDocument document = aNode.OwnerDocument;
				XmlNode textMeasureNode = document.CreateElement(XML_TREEMAP_NODE_TEXTMEASURES);
				foreach (String measureOID in TreeMapTextMeasures)
				{
					XmlNode textMeasureItemNode = document.CreateElement(XML_TREEMAP_NODE_MEASURE);
					XmlUtils.AttributeValueSet(textMeasureItemNode, XML_ID, measureOID);
					textMeasureNode.AppendChild(textMeasureItemNode);
				}
				aNode.AppendChild(textMeasureNode);
			}
			// TreeMapMeasuresFormatRules
			if (TreeMapMeasuresFormatRules != null)
			{
				TreeMapMeasuresFormatRules.Save(XmlUtils.ChildNodeAdd(aNode, XML_TREEMAP_NODE_MEASURES_FORMAT));
			}
			return aNode;
		}

		// Override members ----

		public override void Load(String aXmlData)
		{
			// A null string resets to defaults: items hidden, no levels, empty format rules. Text
			// measures and gradient are not set here, which is why Save and StructureAppend test
			// them for null.
			if (aXmlData == null)
			{
			  base.Load ((XmlDocument) null);
			  this._EmptyItemsHide = true;
			  _TreeMapLevels = new List<ItemSettings>(0);
			  _TreeMapMeasuresFormatRules = new FormatRulesClass(null);
			}
			else
			{
				XmlDocument document = new XmlDocument();
				// With no resolver, parsing never fetches external resources such as DTDs.
				document.XmlResolver = null;
				try
		{
					document.LoadXml(aXmlData);
		}
				catch (Exception exc)
		{
		  // The failing XML is put in the message to show which input could not be parsed.
		  throw new ExceptionFramework(
		  ("ReportPageSettings.Load(): exception during document.LoadXml(aXmlData); aXmlData = \n"
		  + aXmlData),
		  exc);
				}
				Load(document);
				// Defaults to true when the attribute is absent; Save writes it only when false.
				this._EmptyItemsHide = XmlUtils.AttributeBoolGet(document.DocumentElement, XML_ATTRIBUTE_EMPTY_ITEMS_HIDE, EMPTY_ITEMS_HIDE_DEFAULT);
				TreeMapItemsLoad(document.DocumentElement);
				TreeMapParametersLoad(XmlUtils.ChildNodeFind(document.DocumentElement, XML_TREEMAP_PARAMETERS));
			}
		}

		public override String Save()
		{
			// i counts finished steps for the error message: "place 3" means the document and root
			// exist and writing the page attributes failed.
			int i = 0;
			try
			{
				XmlDocument document = new XmlDocument();
				i++;
				XmlNode pageNode = document.CreateElement(XML_PAGE);
				i++;
				document.AppendChild(pageNode);
				i++;
				if (!EmptyItemsHide)
				{
					XmlUtils.AttributeValueSet(pageNode, XML_ATTRIBUTE_EMPTY_ITEMS_HIDE, this.EmptyItemsHide);
				}
				i++;
				// PageType is always written as TreeMap.
				XmlUtils.AttributeValueSet(pageNode, XML_ATTRIBUTE_PAGETYPE, PageType.TreeMap);
				pageNode.AppendChild(this.InitParamsSave(XmlUtils.ChildNodeCreate(pageNode, XML_INIT_PARAMS)));
					i++;
				pageNode.AppendChild(this.ItemsParametersSave(this.Items, XmlUtils.ChildNodeCreate(pageNode, XML_ITEMS)));
				i++;
				pageNode.AppendChild(this.TreeMapItemsSave(pageNode));
				i++;
				// Parameters go into a TreeMap child, the same node Load reads them from.
				pageNode.AppendChild(this.TreeMapParametersSave(XmlUtils.ChildNodeCreate(pageNode, XML_TREEMAP_PARAMETERS)));
				i++;
				return document.OuterXml;
			}
			catch (Exception exc)
			{
				throw new ExceptionFramework("ReportPageSettings.TreeMapSave crash: place " + i, exc);
			}
		}

		/// <summary>
		/// Adds each level's structure, then the colour and size measures, the text measures and
		/// the measures used by the format rules.
		/// </summary>
		public override void StructureAppend(CubeStructure aCubeStructure)
		{
			if (this._TreeMapLevels != null)
			{
				foreach (ItemSettings item in this._TreeMapLevels)
				{
					ReportPageSettingsBase.StructureFromItemsSettingsAppend(aCubeStructure, item);
				}
			}
			aCubeStructure.MeasureAdd(_TreeMapMeasureColor);
			aCubeStructure.MeasureAdd(_TreeMapMeasureSize);
			if (_TreeMapTextMeasures != null)
			{
				foreach (String measuteID in _TreeMapTextMeasures)
				{
					aCubeStructure.MeasureAdd(measuteID);
				}
			}
			ReportPageSettingsBase.StructureFromFormatRulesAppend(aCubeStructure, _TreeMapMeasuresFormatRules);
		}

		// Propertes -------



		public Boolean EmptyItemsHide
		{
			get { return _EmptyItemsHide; }
			set { _EmptyItemsHide = value; }
		}

		public List<ItemSettings> TreeMapLevels
		{
			get { return _TreeMapLevels; }
			set { _TreeMapLevels = value; }
		}

		public String TreeMapMeasureSize
		{
			get { return _TreeMapMeasureSize; }
			set { _TreeMapMeasureSize = value; }
		}

		public FormatRulesClass TreeMapMeasuresFormatRules
		{
			get { return _TreeMapMeasuresFormatRules; }
			set { _TreeMapMeasuresFormatRules = value; }
		}

		public String TreeMapMeasureColor
		{
			get { return _TreeMapMeasureColor; }
			set { _TreeMapMeasureColor = value; }
		}

		/// <summary>
		/// Null is accepted here; Save and StructureAppend skip a null list.
		/// </summary>
		public IList<String> TreeMapTextMeasures
		{
			get { return _TreeMapTextMeasures; }
			set { _TreeMapTextMeasures = value; }
		}

		public Int32 TreeMapGroupCount
		{
			get { return _TreeMapGroupCount; }
			set { _TreeMapGroupCount = value; }
		}

		public GradientKindClass TreeMapGradient
		{
			get { return _TreeMapGradient; }
			set { _TreeMapGradient = value; }
		}
	}

	/// <summary>
	/// Each property reads and writes the base store under the key also given in its PropertyName
	/// attribute; DefaultValue declares true for all three.
	/// </summary>
	public class TreeMapPageOptions : ReportPageOptionsBase
	{
		// Construcotr -----

		public TreeMapPageOptions()
		{
		}

		// Content ------

		[PropertyName("ShowContext")]
		[System.ComponentModel.DefaultValueAttribute(true)]
		public Boolean ShowContext
		{
			get { return PropertyValueGet<Boolean>("ShowContext"); }
			set { PropertyValueSet<Boolean>("ShowContext", value); }
		}

		[PropertyName("ShowParameters")]
		[System.ComponentModel.DefaultValueAttribute(true)]
		public Boolean ShowParameters
		{
			get { return PropertyValueGet<Boolean>("ShowParameters"); }
			set { PropertyValueSet<Boolean>("ShowParameters", value); }
		}

		[PropertyName("ShowLevels")]
		[System.ComponentModel.DefaultValueAttribute(true)]
		public Boolean ShowLevels
		{
			get { return PropertyValueGet<Boolean>("ShowLevels"); }
			set { PropertyValueSet<Boolean>("ShowLevels", value); }
		}
	}
}
