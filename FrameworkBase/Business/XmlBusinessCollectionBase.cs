using System;
using System.Collections;
using System.Xml;
using FrameworkBase.Collections;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Collection of XML business objects of ItemType keyed by int, stored inside the element of its owner
	/// (one &lt;Item Key="..."&gt; per item).
	/// </summary>
	[Serializable]
	public abstract class XmlBusinessCollectionBase : CollectionBaseEx, IBusinessCollection
	{
		#region Variables
		private const string ELEMENT_ITEM = "Item";
		private const string ATTRIBUTE_KEY = "Key";
		private readonly Type _ItemType;
		private readonly ArrayList _NewKeys = new ArrayList();
		private bool _IsFetched;
		#endregion

		protected XmlBusinessCollectionBase(Type aItemType)
		{
			_ItemType = aItemType;
		}

		#region Properties
		public Type ItemType { get { return _ItemType; } }
		public bool IsFetched { get { return _IsFetched; } set { _IsFetched = value; } }
		public virtual bool SupportsNewFeatures { get { return false; } }

		/// <summary>
		/// True when an item is new, changed or marked deleted (what Save would write).
		/// </summary>
		public bool IsDirty
		{
			get
			{
				foreach (BusinessObjectBase tItem in base.Values) if (tItem.IsDirty || tItem.IsNew) return true;
				return false;
			}
		}
		public BusinessObjectBase this[int aKey] { get { return (BusinessObjectBase)base[aKey]; } }
		#endregion

		#region Methods
		public virtual void Add(int aKey, object aValue)
		{
			base.Add(aKey, aValue);
		}

		/// <summary>
		/// A new item of ItemType under the next free key, which is also its ID.
		/// </summary>
		public virtual BusinessObjectBase New()
		{
			int tKey = 0;
			foreach (object tExisting in Keys) tKey = Math.Max(tKey, (int)tExisting + 1);
			BusinessObjectBase rItem = (BusinessObjectBase)Activator.CreateInstance(_ItemType, true);
			rItem.ID = tKey;
			rItem.DirtyMark();
			Add(tKey, rItem);
			_NewKeys.Add(tKey);
			return rItem;
		}

		private object KeyGet(BusinessObjectBase aItem)
		{
			foreach (DictionaryEntry tEntry in this) if (tEntry.Value == aItem) return tEntry.Key;
			return null;
		}

		public void Remove(BusinessObjectBase aItem)
		{
			object tKey = KeyGet(aItem);
			if (tKey != null) Remove(tKey);
		}

		public void DeletedMark(BusinessObjectBase aItem)
		{
			aItem.DeletedMark();
		}

		/// <summary>
		/// The items are read with their owner; this only marks the collection fetched.
		/// </summary>
		public virtual void Fetch()
		{
			_IsFetched = true;
		}

		/// <summary>
		/// Deletes the items marked deleted and saves the changed ones (through their events when they live in the owner's file).
		/// </summary>
		public virtual void Save()
		{
			foreach (object tKey in Keys)
			{
				BusinessObjectBase tItem = (BusinessObjectBase)base[tKey];
				if (tItem.IsDeleted) { tItem.Delete(); Remove(tKey); }
				else if (tItem.IsDirty || tItem.IsNew) tItem.Save();
			}
			_NewKeys.Clear();
		}

		public void EditCancel()
		{
			foreach (object tKey in _NewKeys) Remove(tKey);
			_NewKeys.Clear();
		}

		internal void XmlWrite(XmlElement aElement)
		{
			foreach (DictionaryEntry tEntry in this)
			{
				XmlBusinessObjectBase tItem = tEntry.Value as XmlBusinessObjectBase;
				if (tItem == null || tItem.IsDeleted) continue;
				XmlElement tElement = aElement.OwnerDocument.CreateElement(ELEMENT_ITEM);
				tElement.SetAttribute(ATTRIBUTE_KEY, XmlConvert.ToString((int)tEntry.Key));
				aElement.AppendChild(tElement);
				tItem.XmlWrite(tElement);
			}
		}

		internal void XmlRead(XmlElement aElement)
		{
			Clear();
			_NewKeys.Clear();
			foreach (XmlNode tNode in aElement.ChildNodes)
			{
				XmlElement tElement = tNode as XmlElement;
				if (tElement == null || tElement.Name != ELEMENT_ITEM) continue;
				XmlBusinessObjectBase tItem = (XmlBusinessObjectBase)Activator.CreateInstance(_ItemType, true);
				tItem.XmlRead(tElement);
				Add(XmlConvert.ToInt32(tElement.GetAttribute(ATTRIBUTE_KEY)), tItem);
			}
			_IsFetched = true;
		}
		#endregion
	}
}
