using System;
using System.Reflection;
using System.Xml;

using OlapFramework.Olap.Attributes;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Base class for metadata objects and collections.
	/// </summary>
	public abstract class OlapMetadataObjectBase
	{
#region metadata object properties

		private OlapConnectionInfo		_ConnectionInfo;
		private bool					_Enabled = true;
		private OlapMetadataObjectBase[]		_Ancestors;
		private string					_Caption;
		private OlapMetadataCollectionBase	_Children;
		/// <summary>
		/// Starts at -1 until set. XmlLoad replaces it with 0 when the attribute is missing, and
		/// once the child collection is fetched the EstimatedChildrenCount getter ignores this
		/// field.
		/// </summary>
		private int						_EstimatedChildrenCount = -1;
		private string					_ID;
		private bool					_IsFetched = false;
		private OlapMetadataCollectionBase	_OwnerCollection;
		private	OlapMetadataObjectBase			_ParentObject;

		#endregion

		protected abstract OlapMetadataCollectionBase ChildCollectionCreate();
		protected abstract string XmlNodeName { get; }

		/// <summary>
		/// Pořadí ikony pro daný uzel
		/// </summary>
		public abstract int ImageIndex { get; }

		/// <summary>
		/// Konstruktor třídy OlapMetadataObjectBase
		/// </summary>
		/// <param name="aCaption">Caption uzlu</param>
		/// <param name="aID">ID uzlu</param>
		public OlapMetadataObjectBase (string aID, string aCaption)
		{
			_ID			= aID;
			_Caption	= aCaption;
		}

		/// <summary>
		/// Konstruktor třídy OlapMetadataObjectBase
		/// </summary>
		/// <param name="aConnectionInfo">Info o konekci</param>
		/// <param name="aXmlNode">XML uzel</param>
		public OlapMetadataObjectBase (OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
		{
			_ConnectionInfo		= aConnectionInfo;
			// _ConnectionInfo must be assigned before XmlLoad, because XmlLoad passes it to the
			// restored child collection. XmlLoad is virtual, so overrides run here before the
			// derived constructor body.
			XmlLoad (aXmlNode);
		}

		internal void AncestorsSet (OlapMetadataObjectBase[] aAncestors)
		{
			_Ancestors = aAncestors;
		}

		/// <summary>
		/// Inicializační metoda
		/// </summary>
		/// <param name="aResultData">Map výsledku (vlastnosti objektu)</param>
		/// <param name="aOwnerCollectionData">ID kolekce, které objekt npaří (pokud je to kolekce bez argumentů)</param>
		internal virtual void Init (System.Collections.Generic.Dictionary<string, object> aResultData, System.Collections.Generic.Dictionary<string, object> aOwnerCollectionData)
		{
			// Only properties carrying MetadataObjectPropertyAttribute are filled, including
			// non-public ones, and only the first such attribute on a property is used.
			PropertyInfo[]						properties = GetType ().GetProperties (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty);

			foreach  (PropertyInfo property in properties)
			{
				// Zjistím si atributy property
				object[]						attributes = property.GetCustomAttributes (OlapFrameworkDefs.TYPE_MetadataObjectPropertyAttribute, false);

				if (attributes.Length > 0)
				{
					MetadataObjectPropertyAttribute		a = (MetadataObjectPropertyAttribute)attributes[0];

					// Hledám hodnotu property
					object						propertyValue = null;

					if (a.InitSource == InitSource.srcDataPortalResult)
					{
						// The Dictionary indexer throws KeyNotFoundException when the row lacks
						// the column. Owner-collection properties likewise need a non-null
						// aOwnerCollectionData that holds the key.
						propertyValue	= aResultData[a.PropertyName];
					}
					else if (a.InitSource == InitSource.srcOwnerCollection)
					{
						propertyValue	= aOwnerCollectionData[a.PropertyName];
					}

					// Nastavím property
					property.SetValue (this, (propertyValue == null) ? null : (property.PropertyType.IsEnum ? Enum.Parse (property.PropertyType, propertyValue.ToString ()) : propertyValue), null);
				}
			}
		}

		internal void ParentObjectSet (OlapMetadataObjectBase aParentObject)
		{
			_ParentObject	= aParentObject;
		}

		/// <summary>
		/// Přidá potomka do kolekce children
		/// </summary>
		/// <param name="aMetadataObject">Potomek</param>
		protected void ChildAdd(OlapMetadataObjectBase aMetadataObject)
		{
			// Reading Children creates the collection on demand, so this throws if
			// ChildCollectionCreate returns null. The child is keyed by its ID, then gets this
			// object's connection, owner collection and parent.
			Children.Add (aMetadataObject.ID, aMetadataObject);
			aMetadataObject.ConnectionInfo	= ConnectionInfo;
			aMetadataObject.OwnerCollectionSet (Children);
			aMetadataObject.ParentObjectSet (this);
		}

		/// <summary>
		/// Načtení metadatového objektu z XML uzlu
		/// </summary>
		/// <param name="aXmlNode">XML uzel z xml dokumentu</param>
		protected virtual void XmlLoad (XmlNode aXmlNode)
		{
			_ID						= XmlUtils.AttributeStringGet (aXmlNode, "ID", null);
			_Caption				= XmlUtils.AttributeStringGet (aXmlNode, "Caption", null);
			_IsFetched				= XmlUtils.AttributeBoolGet (aXmlNode, "IsFetched", false);
			EstimatedChildrenCountSet (XmlUtils.AttributeIntGet (aXmlNode, "EstimatedChildrenCount", 0));

			// Children is read only to learn the concrete collection type. That instance is
			// replaced by one built through its public (OlapConnectionInfo, XmlNode) constructor
			// from the first child node, which is where XmlSave writes the collection.
			if (Children != null)
			{
				Children			= (OlapMetadataCollectionBase)Children.GetType ().GetConstructor (new Type [] { typeof (OlapConnectionInfo), typeof (XmlNode) }).Invoke (new Object [] { _ConnectionInfo, aXmlNode.FirstChild });
			}
		}

		/// <summary>
		/// Uložení metadatového objektu do XML uzlu
		/// </summary>
		/// <param name="aXmlDocument">XML dokument, kde bude objekt uložen</param>
		/// <param name="aXmlNode">XML uzel, kam bude objekt uložen</param>
		protected virtual void XmlSave (XmlDocument aXmlDocument, XmlNode aXmlNode)
		{
			XmlUtils.AttributeValueSet (aXmlNode, "ID", ID);
			XmlUtils.AttributeValueSet (aXmlNode, "Caption", Caption);
			XmlUtils.AttributeValueSet (aXmlNode, "IsFetched", IsFetched);

            // The virtual getter is saved, so a fetched collection of 12 items is stored as 12
            // even while the field still holds -1.
            XmlUtils.AttributeValueSet(aXmlNode, "EstimatedChildrenCount", EstimatedChildrenCount);
			// Reading Children here creates an empty collection if none exists, so any type with a
			// child collection always writes one.
			if (Children != null)
			{
				aXmlNode.AppendChild (Children.XmlSave (aXmlDocument));
			}
		}

		/// <summary>
		/// Nastaví kolekci Children na null
		/// </summary>
		public void ChildrenReset()
		{
			// The next read of Children builds a fresh collection, and until then HasChildren is
			// false.
			_Children			= null;
		}

		/// <summary>
		/// Nastaví odhadovaný počet prvků v kolekci
		/// </summary>
		/// <param name="aEstimatedChildrenCount">Odadovaný počet prvků v kolekci</param>
		public void EstimatedChildrenCountSet(int aEstimatedChildrenCount)
		{
			_EstimatedChildrenCount = aEstimatedChildrenCount;
		}

		/// <summary>
		/// Nastaví flag IsFetched na true, aniž by se odesílal požadavek na načtení dat na server
		/// </summary>
		public void FetchedSet ()
		{
			// Only the flag changes and no data is loaded.
			_IsFetched			= true;
        }

		public virtual void ManualFetchModeSet (bool aRecursively)
		{
			FetchedSet ();

            // The field is used rather than Children so no new collections are created, and only
            // subtrees already built are marked.
            if (aRecursively && _Children != null)
			{
				_Children.ManualFetchModeSet (aRecursively);
			}
        }

		public void OwnerCollectionSet (OlapMetadataCollectionBase aOwnerCollection)
		{
			_OwnerCollection	= aOwnerCollection;
		}

		/// <summary>
		/// Uložení metadatového objektu do XML uzlu
		/// </summary>
		/// <param name="aXmlDocument">XML dokument, kde bude objekt uložen</param>
		public XmlNode XmlSave (XmlDocument aXmlDocument)
		{
			// The element is created in aXmlDocument but not appended, so the caller must insert
			// it.
			XmlNode			objectNode	= aXmlDocument.CreateElement (XmlNodeName);
			XmlSave (aXmlDocument, objectNode);

			return objectNode;
		}

		/// <summary>
		/// Info o konekci
		/// </summary>
		public OlapConnectionInfo ConnectionInfo
		{ 
			get { return _ConnectionInfo; } 
			set { _ConnectionInfo = value; }
		}

		/// <summary>
		/// Kolekce předků aktuálního NodeBase objektu
		/// </summary>
		public OlapMetadataObjectBase[] Ancestors 
		{ 
			get { return _Ancestors; } 
		}

		/// <summary>
		/// Určuje, zda je možné objekt checkovat
		/// </summary>
		public virtual bool CanCheck
		{
			get { return true; }
		}

		/// <summary>
		/// Popis uzlu
		/// </summary>
		public string Caption
		{ 
			get { return _Caption; } 
			set { _Caption = value; }
		}

		/// <summary>
		/// Kolekce potomků aktuálního NodeBase objektu
		/// </summary>
		public OlapMetadataCollectionBase Children
		{
			get
			{
				// ChildCollectionCreate may return null, in which case every read calls it again
				// and returns null.
				if (_Children == null)
				{
					_Children		= ChildCollectionCreate ();

					if (_Children != null)
					{
						_Children.ParentObjectSet (this);
					}
				}

				return _Children;
			}

			set
			{
				_Children = value;

				if (_Children != null)
				{
					_Children.ParentObjectSet (this);
				}
			}
		}

		/// <summary>
		/// Flag - zda je objekt povolen.
		/// </summary>
		public bool Enabled { get { return _Enabled; } set { _Enabled = value; } }

		/// <summary>
		/// Odhadovaný počet potomků
		/// </summary>
		public virtual int EstimatedChildrenCount
		{
			// Until the children are fetched the stored estimate is returned, and after that the
			// real count.
			get { return (_Children == null || !_Children.IsFetched) ? _EstimatedChildrenCount : _Children.Count; }
			set { _EstimatedChildrenCount = value; }
		}

		/// <summary>
		/// Určuje, zda kolekce children existuje.
		/// </summary>
		public bool HasChildren
		{
			get
			{
				// True once the collection exists, even if it is empty or unfetched, and reading
				// Children makes it true.
				return _Children != null;
			}
		}

		/// <summary>
		/// Id aktuálního OlapMetadataObjectBase
		/// </summary>
		public string ID { get { return _ID; } protected set { _ID = value; } }

		/// <summary>
		/// Určuje, jestli je otevřená kolekce children.
		/// </summary>
		public bool IsChildrenFetched
		{
			get	{ return _Children != null && _Children.IsFetched; }
		}

		/// <summary>
		/// Určuje, zda byla data objektu načtena.
		/// </summary>
		public bool IsFetched
		{
			get
			{
				return _IsFetched;
			}
		}

		/// <summary>
		/// Vrací kolekci v které je uložen potomek.
		/// </summary>
		public OlapMetadataCollectionBase OwnerCollection
		{
			get
			{
				return _OwnerCollection;
			}
		}

		/// <summary>
		/// Nadřazený objekt aktuálního NodeBase objektu
		/// </summary>
		public OlapMetadataObjectBase ParentObject
		{
			get { return _ParentObject; }
		}

		/// <summary>
		/// Globální Id aktuálního OlapMetadataObjectBase
		/// </summary>
		public virtual string UniqueID                 
		{ 
			get { return _ID; }
		}
	}
}
