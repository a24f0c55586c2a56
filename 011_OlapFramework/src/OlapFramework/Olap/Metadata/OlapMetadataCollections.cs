/*
 * Defines the level and measure nodes of an OLAP metadata tree: collections that request their
 * items from the data portal, and the item objects those collections hold. Each collection keeps
 * the coordinates it was built with (database and cube, plus dimension and hierarchy for levels)
 * and adds them to the request in FetchProcessBegin along with a request kind. Item properties are
 * tagged with MetadataObjectProperty, naming either the owner collection or a data portal result
 * column as their source. Both item kinds return no child collection, so they are leaves. Measures
 * also persist extra XML attributes and derive an icon, a format and KPI flags from their measure
 * type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;
using FrameworkBase.Utils;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;

namespace OlapFramework.Olap.Metadata
{
	#region OlapLevelCollectionBase

	/// <summary>
	/// Level collection bound to one database, cube, dimension and hierarchy; the coordinates are
	/// fixed at construction and exposed read-only through the Olap interfaces.
	/// </summary>
	public abstract class OlapLevelCollectionBase : OlapMetadataCollectionBase,
		OlapInterfaces.IOlapCube, OlapInterfaces.IOlapDataBase, OlapInterfaces.IOlapDimension, OlapInterfaces.IOlapHierarchy
	{
		private string _Database;
		private string _Cube;
		private string _Dimension;
		private string _Hierarchy;

		public OlapLevelCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType,
			string aDatabase, string aCube, string aDimension, string aHierarchy) :
			base(aConnectionInfo, aItemType)
		{
			_Database = aDatabase;
			_Cube = aCube;
			_Dimension = aDimension;
			_Hierarchy = aHierarchy;
		}

		/// <summary>
		/// This constructor does not set the four private coordinate fields, so they stay null here
		/// and are sent as null by FetchProcessBegin unless set elsewhere.
		/// </summary>
		public OlapLevelCollectionBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) :
			base(aConnectionInfo, aXmlNode)
		{
		}

		#region Fetch override

		/// <summary>
		/// Builds on the base request parameters, switches the request kind to levels and adds the
		/// four coordinates as named parameters.
		/// </summary>
		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata lParameters = base.FetchProcessBegin();
			lParameters.RequestKind = OlapRequestKind.orLevels;
			lParameters.Parameters.Add("Database", _Database);
			lParameters.Parameters.Add("Cube", _Cube);
			lParameters.Parameters.Add("Dimension", _Dimension);
			lParameters.Parameters.Add("Hierarchy", _Hierarchy);
			return lParameters;
		}
		#endregion Fetch override

		#region xml save / load override

		protected override string XmlNodeName
		{
			get { return "Levels"; }
		}
		#endregion xml save / load override

		#region IOlapCube, IOlapDimension, IOlapHierarchy

		public string Cube
		{
			get { return _Cube; }
		}

		public string Database
		{
			get { return _Database; }
		}

		public string Dimension
		{
			get { return _Dimension; }
		}

		public string Hierarchy
		{
			get { return _Hierarchy; }
		}
		#endregion IOlapCube, IOlapDimension, IOlapHierarchy

	}
	#endregion OlapLevelCollectionBase

	#region OlapLevelObjectBase

	[MetadataObject("LEVEL_UNIQUE_NAME", "LEVEL_CAPTION", "LEVEL_CARDINALITY")]
	public class OlapLevelObjectBase : OlapMetadataObjectBase, 
		OlapInterfaces.IOlapCube, OlapInterfaces.IOlapDataBase, OlapInterfaces.IOlapDimension, OlapInterfaces.IOlapHierarchy, OlapInterfaces.IOlapLevel
	{
		public OlapLevelObjectBase(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		public OlapLevelObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode ) : base(aConnectionInfo, aXmlNode)
		{
		}

		#region collection instantiation

		/// <summary>
		/// Levels have no child collection, which ends the tree at this node.
		/// </summary>
		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return null;
		}

		#endregion collection instantiation

		#region xml save / load override

		protected override string XmlNodeName
		{
			get { return "Level"; }
		}
		#endregion xml save / load override

		#region properties

		/// <summary>
		/// Copies the OlapLevelObject properties to another Level of the same type.
		/// </summary>
		public void PropertiesCopyTo(OlapLevelObjectBase aLevel)
		{
			// A null target is ignored; the private fields are copied directly, so the
			// ImageIndexSet clamp is not applied again, and ID and Caption are not copied.
			if (aLevel != null)
			{
				aLevel._Database = _Database;
				aLevel._Cube = _Cube;
				aLevel._Dimension = _Dimension;
				aLevel._Hierarchy = _Hierarchy;
				aLevel._LevelNumber = _LevelNumber;
				aLevel._ImageIndex = _ImageIndex;
			}
		}

		private string _Database;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
		public string Database
		{
			get { return _Database; }
			set { _Database = value; }
		}

		private string _Cube;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
		public string Cube
		{
			get { return _Cube; }
			set { _Cube = value; }
		}

		private string _Dimension;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Dimension")]
		public string Dimension
		{
			get { return _Dimension; }
			set { _Dimension = value; }
		}

		/// <summary>
		/// Unlike database, cube and dimension, the hierarchy is read from a result column rather
		/// than taken from the owner collection.
		/// </summary>
		private string _Hierarchy;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "HIERARCHY_UNIQUE_NAME")]
		public string Hierarchy
		{
			get { return _Hierarchy; }
			set { _Hierarchy = value; }
		}

		private int _LevelNumber;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "LEVEL_NUMBER")]
		public int LevelNumber
		{
			get { return _LevelNumber; }
			set { _LevelNumber = value; }
		}

		private const int IMAGE_INDEX_OFFSET = 10;

		/// <summary>
		/// Adds the offset to the stored value; because the setter caps input at 10, a non-negative
		/// input gives 10 to 20, e.g. 3 gives 13 and 15 is capped to 10, giving 20. Math.Min leaves
		/// negatives unchanged, so -2 gives 8.
		/// </summary>
		public override int ImageIndex
		{
			get { return IMAGE_INDEX_OFFSET + _ImageIndex; }
		}

		private int _ImageIndex;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "IMAGE_INDEX")]
		public int ImageIndexSet
		{
			// Write-only; the result column value can be read back only through ImageIndex, with
			// the offset added.
			set { _ImageIndex = Math.Min(value, IMAGE_INDEX_OFFSET); }
		}
		#endregion properties

		#region IOlapLevel

		/// <summary>
		/// Explicit implementation: the level name is the object's ID, reachable only through an
		/// IOlapLevel reference.
		/// </summary>
		string OlapInterfaces.IOlapLevel.Level
		{
			get { return this.ID; }
		}

		#endregion

	}
	#endregion OlapLevelObjectBase

	#region OlapMeasureCollectionBase

	/// <summary>
	/// Collection of measures for one database and cube; dimension, hierarchy and level are the
	/// fixed measures names rather than stored values.
	/// </summary>
	public abstract class OlapMeasureCollectionBase : OlapMetadataCollectionBase,
		OlapInterfaces.IOlapCube, OlapInterfaces.IOlapDataBase, OlapInterfaces.IOlapDimension, OlapInterfaces.IOlapHierarchy, OlapInterfaces.IOlapLevel
	{
		public const string MEASURES_LEVEL = "[Measures].[MeasuresLevel]";
		private readonly string _Database;
		private readonly string _Cube;

		#region constructors

		public OlapMeasureCollectionBase(OlapConnectionInfo aConnectionInfo, Type aItemType, string aDatabase, string aCube)
			: base(aConnectionInfo, aItemType)
		{
			_Database = aDatabase;
			_Cube = aCube;
		}

		/// <summary>
		/// The readonly database and cube fields are not assigned here, so they stay null for
		/// collections built from XML.
		/// </summary>
		public OlapMeasureCollectionBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
			
		}

		#endregion constructors

		#region Fetch override

		/// <summary>
		/// Measures are requested by database and cube only; no dimension, hierarchy or level
		/// parameters are added.
		/// </summary>
		protected override OlapDataPortalParameterMetadata FetchProcessBegin()
		{
			OlapDataPortalParameterMetadata lParameters = base.FetchProcessBegin();
			lParameters.RequestKind = OlapRequestKind.orMeasures;
			lParameters.Parameters.Add("Database", _Database);
			lParameters.Parameters.Add("Cube", _Cube);
			return lParameters;
		}

		#endregion Fetch override

		#region xml save / load override

		protected override string XmlNodeName
		{
			get { return "Measures"; }
		}

		#endregion xml save / load override

		#region IOlapCube, IOlapDimension, IOlapHierarchy

		public string Cube
		{
			get { return _Cube; }
		}

		public string Database
		{
			get { return _Database; }
		}

		public string Dimension
		{
			get { return "[Measures]"; }
		}

		public string Hierarchy
		{
			get { return "[Measures]"; }
		}

		public string Level
		{
			get { return MEASURES_LEVEL; }
		}
		#endregion IOlapCube, IOlapDimension, IOlapHierarchy

		/// <summary>
		/// Removes measures not named in the restriction lists. A null list means no restriction
		/// for that kind, so passing two nulls changes nothing. Every item must be an
		/// OlapMeasureObjectBase or the cast throws.
		/// </summary>
		public void RestrictionsFilter(List<string> aMeasuresRestrictions, List<string> aKPIsRestrictions)
		{
			if ((aMeasuresRestrictions != null) || (aKPIsRestrictions != null))
			{
				IList lItems = this;
				// Walks backwards so RemoveAt does not shift items that are still to be checked.
				for (int i = lItems.Count - 1; i >= 0; i--)
				{
					OlapMeasureObjectBase lMeasure = (OlapMeasureObjectBase)lItems[i];
					if (lMeasure.IsKPI)
					{
						// The KPI name is taken from after the first double quote up to, but not
						// including, the last two characters. For an ID like K("Sales"), the quote
						// is at 2 and the length is 10, so Substring(3, 5) gives Sales. Without a
						// quote, IndexOf returns -1 and the name starts at index 0.
						int lKPISeparator = lMeasure.ID.IndexOf('"');
						if ((aKPIsRestrictions != null) && (!aKPIsRestrictions.Contains(lMeasure.ID.Substring(lKPISeparator + 1, lMeasure.ID.Length - lKPISeparator - 3))))
							lItems.RemoveAt(i);
					}
					else
						if ((aMeasuresRestrictions != null) && (!aMeasuresRestrictions.Contains(lMeasure.ID)))
							lItems.RemoveAt(i);
				}
			}
		}
	}
	#endregion OlapMeasureCollectionBase

	#region OlapMeasureObjectBase
	/// <summary>
	/// Abstract measure node whose measure type drives its KPI and calculation flags, its icon and,
	/// with the format string, its display format.
	/// </summary>
	[MetadataObject("MEASURE_UNIQUE_NAME", "MEASURE_CAPTION")]
	public abstract class OlapMeasureObjectBase : OlapMetadataObjectBase, 
		OlapInterfaces.IOlapCube, OlapInterfaces.IOlapDataBase, OlapInterfaces.IOlapDimension, OlapInterfaces.IOlapHierarchy, OlapInterfaces.IOlapLevel, OlapInterfaces.IOlapMember
	{
		private const string XML_MEASURE_TYPE = "MeasureType";
		private const string XML_MEASURE_VALUE_TYPE = "MeasureValueType";
		private const string XML_MEASURE_FORMAT = "MeasureFormat";
		private const string XML_DESCRIPTION = "Description";
		private const string XML_DISPLAY_FOLDER = "DisplayFolder";
		private const string XML_GRAPHIC = "Graphic";
		/// <summary>
		/// Calculation-disabled and current-measure share the value 43.
		/// </summary>
		private const int IMAGE_INDEX_MEASURE = 22;
		private const int IMAGE_INDEX_CALCULATED = 24;
		private const int IMAGE_INDEX_CALCULATION = 36;
		private const int IMAGE_INDEX_CALCULATION_DISABLED = 43;
		private const int IMAGE_INDEX_KPI = 30;
		private const int IMAGE_INDEX_CURRENT_MEASURE = 43;
		private const int IMAGE_INDEX_MEASURE_WRITE_ENABLED = 50;

		public OlapMeasureObjectBase(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		public OlapMeasureObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		#region collection instantiation

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			return null;
		}

		#endregion collection instantiation

		#region xml save / load override

		protected override string XmlNodeName
		{
			get { return "Measure"; }
		}

		/// <summary>
		/// Reads the measure attributes after the base data; a missing type or value type falls
		/// back to the Unknown members, and a missing display folder becomes empty. Coordinates and
		/// IsWriteEnabled are not read here.
		/// </summary>
		protected override void XmlLoad(XmlNode aXmlNode)
		{
			base.XmlLoad(aXmlNode);
			_MeasureType = (OlapMeasureType) XmlUtils.AttributeEnumGet(aXmlNode, XML_MEASURE_TYPE, typeof (OlapMeasureType), OlapMeasureType.mtUnknown);
			_MeasureValueType = (OlapMeasureValueType) XmlUtils.AttributeEnumGet(aXmlNode, XML_MEASURE_VALUE_TYPE, typeof (OlapMeasureValueType), OlapMeasureValueType.mvtUnknown);
			_FormatString = XmlUtils.AttributeStringGet(aXmlNode, XML_MEASURE_FORMAT);
			_Description = XmlUtils.AttributeStringGet(aXmlNode, XML_DESCRIPTION);
			_DisplayFolder = XmlUtils.AttributeStringGet(aXmlNode, XML_DISPLAY_FOLDER, String.Empty);
			_Graphic = XmlUtils.AttributeStringGet(aXmlNode, XML_GRAPHIC);
		}

		/// <summary>
		/// Writes the same attributes XmlLoad reads, so the two must be kept in step when an
		/// attribute is added.
		/// </summary>
		protected override void XmlSave(XmlDocument aXmlDocument, XmlNode aXmlNode)
		{
			base.XmlSave(aXmlDocument, aXmlNode);
			XmlUtils.AttributeValueSet(aXmlNode, XML_MEASURE_TYPE, _MeasureType);
			XmlUtils.AttributeValueSet(aXmlNode, XML_MEASURE_VALUE_TYPE, _MeasureValueType);
			XmlUtils.AttributeValueSet(aXmlNode, XML_MEASURE_FORMAT, _FormatString);
			XmlUtils.AttributeValueSet(aXmlNode, XML_DESCRIPTION, _Description);
			XmlUtils.AttributeValueSet(aXmlNode, XML_DISPLAY_FOLDER, _DisplayFolder);
			XmlUtils.AttributeValueSet(aXmlNode, XML_GRAPHIC, _Graphic);
		}

		#endregion xml save / load override

		#region IOlapCube, IOlapDimension, IOlapHierarchy

		private string _Database;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
		public string Database
		{
			get { return _Database; }
			set { _Database = value; }
		}

		private string _Cube;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
		public string Cube
		{
			get { return _Cube; }
			set { _Cube = value; }
		}

		private string _Dimension;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Dimension")]
		public string Dimension
		{
			get { return _Dimension; }
			set { _Dimension = value; }
		}

		private string _Hierarchy;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Hierarchy")]
		public string Hierarchy
		{
			get { return _Hierarchy; }
			set { _Hierarchy = value; }
		}

		private string _Level;
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Level")]
		public string Level
		{
			get { return _Level; }
			set { _Level = value; }
		}
		#endregion IOlapCube, IOlapDimension, IOlapHierarchy

		#region properties

		private OlapMeasureType _MeasureType;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "MEASURE_AGGREGATOR")]
		public OlapMeasureType MeasureType
		{
			get { return _MeasureType; }
			set { _MeasureType = value; }
		}

		private OlapMeasureValueType _MeasureValueType;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "DATA_TYPE")]
		public OlapMeasureValueType MeasureValueType
		{
			get { return _MeasureValueType; }
			set { _MeasureValueType = value; }
		}

		private string _FormatString;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "DEFAULT_FORMAT_STRING")]
		public string FormatString
		{
			get { return _FormatString; }
			set { _FormatString = value; }
		}

		private string _Description;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "DESCRIPTION")]
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		private string _DisplayFolder;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "MEASURE_DISPLAY_FOLDER")]
		public string DisplayFolder
		{
			get { return _DisplayFolder; }
			set { _DisplayFolder = value; }
		}

		private object _Graphic;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "MEASURE_GRAPHIC")]
		public object Graphic
		{
			get { return _Graphic; }
			set { _Graphic = value; }
		}

		private bool _IsWriteEnabled;
		[MetadataObjectProperty(InitSource.srcDataPortalResult, "MEASURE_IS_WRITE_ENABLED")]
		public bool IsWriteEnabled
		{
			get { return _IsWriteEnabled; }
			set { _IsWriteEnabled = value; }
		}

		public string CaptionShort
		{
			// For a KPI the caption must contain " - "; "Revenue - Goal" gives "Revenue", but
			// without it IndexOf returns -1 and Substring throws.
			get { return IsKPI ? Caption.Substring(0, Caption.IndexOf(" - ")) : Caption; }
		}

		/// <summary>
		/// Measures never report children; assignments are ignored.
		/// </summary>
		public override int EstimatedChildrenCount
		{
			get { return 0; }
			set { }
		}

		public override int ImageIndex
		{
			get
			{
				// Checks run in priority order: current measure, calculation, KPI, write-enabled,
				// calculated, then plain measure. Calculations and KPIs add the low 16 bits of the
				// measure type to their base, so with low bits of 2 an enabled calculation gives
				// 38 and a KPI gives 32.
				return
					(IsCurrentMeasure ? IMAGE_INDEX_CURRENT_MEASURE :
					(IsCalculation ? (Enabled ? IMAGE_INDEX_CALCULATION : IMAGE_INDEX_CALCULATION_DISABLED) + ((int)this._MeasureType & ushort.MaxValue) :
					((IsKPI ? IMAGE_INDEX_KPI + ((int)this._MeasureType & ushort.MaxValue) :
					(IsWriteEnabled ? IMAGE_INDEX_MEASURE_WRITE_ENABLED :
					(IsCalculated ? IMAGE_INDEX_CALCULATED :
					IMAGE_INDEX_MEASURE))))));
			}
		}

		public bool IsCalculated
		{
			// Exact equality, unlike IsCalculation and IsKPI, which test single bits and so stay
			// true when other flags are also set.
			get { return this._MeasureType == OlapMeasureType.mtCalculated; }
		}

		public bool IsCalculation
		{
			get { return (this._MeasureType & OlapMeasureType.mtCalculation) != 0; }
		}

		public bool IsCurrentMeasure
		{
			get { return this._MeasureType == OlapMeasureType.mtCurrent; }
		}

		public bool IsKPI
		{
			get { return (this._MeasureType & OlapMeasureType.mtKPI) != 0; }
		}

		public OlapMeasureFormat MeasureFormat
		{
			get
			{
				// A null or empty format string gives Unknown. Any string containing % is Percent
				// before the switch runs, so "0.00%" gives Percent; the remaining names must match
				// exactly, including case.
				if (!string.IsNullOrEmpty(this._FormatString))
				{
					if (this._FormatString.Contains("%")) return OlapMeasureFormat.mfPercent;

					switch (this._FormatString)
					{
						case "Standard": return OlapMeasureFormat.mfStandard;
						case "Currency": return OlapMeasureFormat.mfCurrency;
						case "Short Date": return OlapMeasureFormat.mfShortDate;
						case "Short Time": return OlapMeasureFormat.mfShortTime;
						case "Percent": return OlapMeasureFormat.mfPercent;
					}
				}

				return OlapMeasureFormat.mfUnknown;
			}
		}

		#endregion properties

		#region IMember Members

		/// <summary>
		/// Explicit implementation: the member name is the measure's ID, reachable only through an
		/// IOlapMember reference.
		/// </summary>
		string OlapInterfaces.IOlapMember.Memeber
		{
			get { return this.ID; }
		}

		#endregion
	}
	#endregion OlapMeasureObjectBase
}
