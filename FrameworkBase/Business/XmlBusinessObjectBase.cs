/*
 * Persists a business object as XML. Save, Fetch and Delete first raise EventSave, EventFetch or
 * EventDelete, and touch the file only when the returned args have UseFile set; otherwise a
 * handler does the work. The file holds an XmlBusinessObject root with an ID attribute and one
 * child element per XmlField property. XmlWrite and XmlRead recurse through ValueWrite and
 * ValueRead, so nested objects and collection items are written into, and read from, their owner's
 * element. OnBeforeSave runs for every object written and OnAfterFetch for every object read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.EventArgs;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Business object stored in an XML file (XmlFilePath). Each property with XmlFieldAttribute is an element; nested
	/// XML business objects and collections are written inside their owner's element, so a whole tree lives in one file.
	/// </summary>
	[Serializable]
	public abstract class XmlBusinessObjectBase : BusinessObjectBase
	{
		#region Variables
		private const string ELEMENT_ROOT = "XmlBusinessObject";
		private const string ATTRIBUTE_ID = "ID";
		private string _XmlFilePath;
		/// <summary>
		/// Handler fields are not serialized, so subscribers are not carried along when the object
		/// itself is serialized.
		/// </summary>
		[field: NonSerialized]
		public event EventHandlerSave EventSave;
		[field: NonSerialized]
		public event EventHandlerDelete EventDelete;
		[field: NonSerialized]
		public event EventHandlerFetch EventFetch;
		#endregion

		#region Construction
		protected XmlBusinessObjectBase() : this(NEW_ID, null) { }
		protected XmlBusinessObjectBase(int aID) : this(aID, null) { }
		protected XmlBusinessObjectBase(string aXmlFilePath) : this(NEW_ID, aXmlFilePath) { }

		protected XmlBusinessObjectBase(int aID, string aXmlFilePath) : base(aID)
		{
			_XmlFilePath = aXmlFilePath;
		}
		#endregion

		#region Properties
		public string XmlFilePath { get { return _XmlFilePath; } set { _XmlFilePath = value; } }

		/// <summary>
		/// True when the file exists and is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return !string.IsNullOrEmpty(_XmlFilePath) && File.Exists(_XmlFilePath) && (File.GetAttributes(_XmlFilePath) & FileAttributes.ReadOnly) != 0; }
		}
		#endregion

		#region Hooks
		/// <summary>
		/// Called after the values were read (also for objects nested in the file).
		/// </summary>
		protected virtual void OnAfterFetch() { }

		/// <summary>
		/// Called before the values are written (also for objects nested in the file).
		/// </summary>
		protected virtual void OnBeforeSave() { }
		#endregion

		#region Persistence
		/// <summary>
		/// Every handler of the multicast delegate gets the same args object, so the last handler
		/// to set UseFile decides; with no handler the args come back as constructed.
		/// </summary>
		private XmlBusinessObjectEventArgs EventRaise(Delegate aHandler)
		{
			XmlBusinessObjectEventArgs rArgs = new XmlBusinessObjectEventArgs();
			if (aHandler != null) aHandler.DynamicInvoke(this, rArgs);
			return rArgs;
		}

		private void FilePathCheck()
		{
			if (string.IsNullOrEmpty(_XmlFilePath)) throw new ExceptionXmlBusinessObject(GetType().Name + " has no XML file path.", null);
		}

		public override void Save()
		{
			// When UseFile is false only OnBeforeSave runs here; in the file branch XmlWrite calls
			// it instead.
			if (EventRaise(EventSave).UseFile)
			{
				FilePathCheck();
				XmlDocument tDocument = new XmlDocument();
				XmlElement tRoot = tDocument.CreateElement(ELEMENT_ROOT);
				tDocument.AppendChild(tRoot);
				XmlWrite(tRoot);
				// Any write failure, e.g. a read-only file (see IsReadOnly), is rethrown as
				// ExceptionXmlBusinessObject with the path and the original exception inside.
				try { tDocument.Save(_XmlFilePath); }
				catch (Exception e) { throw new ExceptionXmlBusinessObject("Cannot write '" + _XmlFilePath + "'.", e); }
			}
			else OnBeforeSave();
			StateSet(false, false, false);
		}

		public override void Fetch()
		{
			if (EventRaise(EventFetch).UseFile)
			{
				FilePathCheck();
				XmlDocument tDocument = new XmlDocument();
				try { tDocument.Load(_XmlFilePath); }
				catch (Exception e) { throw new ExceptionXmlBusinessObject("Cannot read '" + _XmlFilePath + "'.", e); }
				XmlRead(tDocument.DocumentElement);
			}
			StateSet(false, false, false);
		}

		public override void Delete()
		{
			// Unlike Save and Fetch, a missing path or missing file raises nothing here, and
			// StateSet runs either way.
			if (EventRaise(EventDelete).UseFile && !string.IsNullOrEmpty(_XmlFilePath) && File.Exists(_XmlFilePath)) File.Delete(_XmlFilePath);
			StateSet(IsNew, false, true);
		}
		#endregion

		#region XML
		internal void XmlWrite(XmlElement aElement)
		{
			OnBeforeSave();
			aElement.SetAttribute(ATTRIBUTE_ID, XmlConvert.ToString(ID));
			foreach (PropertyInfo tProperty in DataPropertiesGet())
			{
				XmlFieldAttribute tField = (XmlFieldAttribute)Attribute.GetCustomAttribute(tProperty, typeof(XmlFieldAttribute));
				// Properties without XmlField give null and are skipped like null values; since
				// nothing is written for null, reading the file back leaves such a property at its
				// current value instead of setting it to null.
				object tValue = tField == null ? null : tProperty.GetValue(this, null);
				if (tValue == null) continue;
				// EncodeLocalName turns any field name into a valid element name, e.g. "Order
				// Date" becomes "Order_x0020_Date"; XmlRead encodes the same way to find the
				// element again.
				XmlElement tElement = aElement.OwnerDocument.CreateElement(XmlConvert.EncodeLocalName(tField.FieldName));
				aElement.AppendChild(tElement);
				ValueWrite(tElement, tValue, tProperty.PropertyType);
			}
		}

		internal void XmlRead(XmlElement aElement)
		{
			string tID = aElement.GetAttribute(ATTRIBUTE_ID);
			// An element without an ID attribute leaves the object's current ID unchanged.
			if (tID.Length > 0) ID = XmlConvert.ToInt32(tID);
			foreach (PropertyInfo tProperty in DataPropertiesGet())
			{
				XmlFieldAttribute tField = (XmlFieldAttribute)Attribute.GetCustomAttribute(tProperty, typeof(XmlFieldAttribute));
				XmlElement tElement = tField == null ? null : aElement[XmlConvert.EncodeLocalName(tField.FieldName)];
				// The current value is passed along so that a nested object or collection is
				// filled in place rather than replaced.
				if (tElement != null) tProperty.SetValue(this, ValueRead(tElement, tProperty.PropertyType, tProperty.GetValue(this, null)), null);
			}
			StateSet(false, false, false);
			OnAfterFetch();
		}

		private static bool IsSimple(Type aType)
		{
			Type tType = Nullable.GetUnderlyingType(aType) ?? aType;
			// Nullable types count by their underlying type, so int? and DateTime? are written as
			// text just like int and DateTime.
			return tType.IsPrimitive || tType.IsEnum || tType == typeof(string) || tType == typeof(decimal) || tType == typeof(DateTime) || tType == typeof(Guid);
		}

		internal static void ValueWrite(XmlElement aElement, object aValue, Type aType)
		{
			// The order of checks matters: nested objects and collections write their own
			// children, simple values and ZipString become text, and anything else goes through
			// XmlSerializer. DateTime uses round-trip kind so its Kind survives; other values use
			// the invariant culture, so 1.5 is written "1.5" in every locale.
			if (aValue is XmlBusinessObjectBase) ((XmlBusinessObjectBase)aValue).XmlWrite(aElement);
			else if (aValue is XmlBusinessCollectionBase) ((XmlBusinessCollectionBase)aValue).XmlWrite(aElement);
			else if (aValue is ZipString || IsSimple(aValue.GetType()))
				aElement.InnerText = aValue is DateTime ? XmlConvert.ToString((DateTime)aValue, XmlDateTimeSerializationMode.RoundtripKind) : Convert.ToString(aValue, CultureInfo.InvariantCulture);
			else
			{
				XmlDocument tDocument = new XmlDocument();
				// The serializer writes into a scratch document, and its root is imported, because
				// a node of one XmlDocument cannot be appended to another.
				using (XmlWriter tWriter = tDocument.CreateNavigator().AppendChild()) new XmlSerializer(aType).Serialize(tWriter, aValue);
				aElement.AppendChild(aElement.OwnerDocument.ImportNode(tDocument.DocumentElement, true));
			}
		}

		/// <summary>
		/// The value of aElement as aType; nested objects and collections are read into aCurrent when it exists.
		/// </summary>
		internal static object ValueRead(XmlElement aElement, Type aType, object aCurrent)
		{
			if (typeof(XmlBusinessObjectBase).IsAssignableFrom(aType))
			{
				XmlBusinessObjectBase tObject = (XmlBusinessObjectBase)(aCurrent ?? Activator.CreateInstance(aType, true));
				tObject.XmlRead(aElement);
				return tObject;
			}
			if (typeof(XmlBusinessCollectionBase).IsAssignableFrom(aType))
			{
				XmlBusinessCollectionBase tCollection = (XmlBusinessCollectionBase)(aCurrent ?? Activator.CreateInstance(aType, true));
				tCollection.XmlRead(aElement);
				return tCollection;
			}
			// ZipString is stored as its plain text (via ToString), not compressed, and is rebuilt
			// from that text.
			if (aType == typeof(ZipString)) return new ZipString(aElement.InnerText);
			if (IsSimple(aType))
			{
				Type tType = Nullable.GetUnderlyingType(aType) ?? aType;
				if (tType == typeof(DateTime)) return XmlConvert.ToDateTime(aElement.InnerText, XmlDateTimeSerializationMode.RoundtripKind);
				// Convert.ToString writes enums by name, e.g. "Red", so they are parsed back from
				// that name.
				if (tType.IsEnum) return Enum.Parse(tType, aElement.InnerText);
				if (tType == typeof(Guid)) return new Guid(aElement.InnerText);
				return Convert.ChangeType(aElement.InnerText, tType, CultureInfo.InvariantCulture);
			}
			// An empty element gives null; otherwise its first child is the XmlSerializer root
			// that ValueWrite appended.
			if (aElement.FirstChild == null) return null;
			using (XmlReader tReader = new XmlNodeReader(aElement.FirstChild)) return new XmlSerializer(aType).Deserialize(tReader);
		}
		#endregion
	}
}
