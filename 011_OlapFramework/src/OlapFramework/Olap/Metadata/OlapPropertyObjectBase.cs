/*
 * Represents one property of an OLAP metadata object, filled in two ways: from a saved XML node,
 * or by the base Init reflecting over the attribute-tagged properties below. It adds the property
 * kind and value type to the base XML attributes, reports no children, and uses a fixed icon
 * index.
 */
using System.Xml;
using FrameworkBase.Utils;

using OlapFramework.Olap.Attributes;
using OlapFramework.Olap.Metadata.OlapInterfaces;

namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Základní třída vlastnosti metadatového objektu.
	/// </summary>
	[MetadataObject ("PROPERTY_NAME", "PROPERTY_CAPTION")]
	public abstract class OlapPropertyObjectBase : OlapMetadataObjectBase, IOlapQueryResultItemTuplePart, IOlapCube, IOlapDataBase, IOlapDimension, IOlapHierarchy, IOlapLevel
	{
		#region constants

		const string		XML_PROPERTY_TYPE		= "PropertyType";
		const string		XML_PROPERTY_VALUE_TYPE	= "PropertyValueType";
		const int			IMAGE_INDEX_OFFSET		= 43;

		#endregion

		private	string					_Database;
		private	string					_Cube;
		private	string					_Dimension;
		private	string					_Hierarchy;
		private	string					_Level;
		private	OlapPropertyType		_PropertyType;
		private	OlapPropertyValueType	_PropertyValueType;

		public OlapPropertyObjectBase(string aID, string aCaption) : base(aID, aCaption)
		{
		}

		public OlapPropertyObjectBase(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode) : base(aConnectionInfo, aXmlNode)
		{
		}

		protected override void XmlLoad(XmlNode aXmlNode)
		{
			// The base call runs first so ID, Caption, IsFetched and EstimatedChildrenCount are
			// read before the two enum attributes.
			base.XmlLoad (aXmlNode);
			_PropertyType		= (OlapPropertyType)(XmlUtils.AttributeEnumGet (aXmlNode, XML_PROPERTY_TYPE, typeof (OlapPropertyType), OlapPropertyType.ptNone));
			// A node without this attribute loads as pvtUnknown, the value
			// OlapPropertyCollectionBase.FetchProcessEnd uses to leave an item out of the
			// collection.
			_PropertyValueType	= (OlapPropertyValueType)(XmlUtils.AttributeEnumGet (aXmlNode, XML_PROPERTY_VALUE_TYPE, typeof (OlapPropertyValueType), OlapPropertyValueType.pvtUnknown));
		}

		protected override void XmlSave(XmlDocument aXmlDocument, XmlNode aXmlNode)
		{
			base.XmlSave (aXmlDocument, aXmlNode);
			// These attribute names must match the ones read in XmlLoad, or a save and reload
			// loses the enum values.
			XmlUtils.AttributeValueSet (aXmlNode, XML_PROPERTY_TYPE,				_PropertyType);
			XmlUtils.AttributeValueSet (aXmlNode, XML_PROPERTY_VALUE_TYPE,			_PropertyValueType);
		}

		/// <summary>
		/// Název XML uzlu objektu.
		/// </summary>
		protected override string XmlNodeName
		{
			get { return "Property"; }
		}

		#region metadata object properties

		/// <summary>
		/// Metadata properties used for object Initialization (aka Fetch)
		/// </summary>
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Database")]
		public string Database { get { return _Database; } set { _Database = value; } }

		/// <summary>
		/// Database and Cube come from the owner collection's dictionary and the rest from the
		/// result row; Init indexes both dictionaries directly, so a missing key throws
		/// KeyNotFoundException.
		/// </summary>
		[MetadataObjectProperty(InitSource.srcOwnerCollection, "Cube")]
		public string Cube { get { return _Cube; } set { _Cube = value; } }

		[MetadataObjectProperty (InitSource.srcDataPortalResult, "DIMENSION_UNIQUE_NAME")]
		public string Dimension { get { return _Dimension; } set { _Dimension = value;} }

		[MetadataObjectProperty (InitSource.srcDataPortalResult, "HIERARCHY_UNIQUE_NAME")]
		public string Hierarchy { get { return _Hierarchy; } set { _Hierarchy = value;} }

		[MetadataObjectProperty (InitSource.srcDataPortalResult, "LEVEL_UNIQUE_NAME")]
		public string Level { get { return _Level; } set { _Level = value;} }

		/// <summary>
		/// Init turns the result value into this enum with Enum.Parse on its ToString, so the value
		/// must be an enum member name or a numeric string.
		/// </summary>
		[MetadataObjectProperty (InitSource.srcDataPortalResult, "PROPERTY_TYPE")]
		public OlapPropertyType PropertyType { get { return _PropertyType; } set { _PropertyType = value; } }
		
		[MetadataObjectProperty (InitSource.srcDataPortalResult, "DATA_TYPE")]
		public OlapPropertyValueType PropertyValueType { get { return _PropertyValueType; } set { _PropertyValueType = value; } }

		#endregion

		/// <summary>
		/// Metadatové vlastnosti nevlastní děti
		/// </summary>
		public override int EstimatedChildrenCount
		{
			// Always 0, so XmlSave writes 0, and the setter and EstimatedChildrenCountSet have no
			// effect on what is read back.
			get { return 0; }
			set { }
		}

		/// <summary>
		/// Pořadí ikony pro daný uzel
		/// </summary>
		public override int ImageIndex
		{
			get { return IMAGE_INDEX_OFFSET; }
		}

		#region Implementation of IOlapQueryResultItemTuplePart

		/// <summary>
		/// Je bezpodmínečně součástí metadatové adresy
		/// </summary>
		string IOlapQueryResultItemTuplePart.UniqueName { get { return ID; } }

		#endregion


	}
}
