/*
 * Holds an ordered list of structure objects that is read from and written to XML as a single
 * "Collection" element, and gives its own Parent to every item added. ReadXml creates one item per
 * child element and adds it before the item reads itself, so the item already has its parent while
 * its content is read. WriteXml writes the wrapper element and then asks each item to write
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
    [Serializable]
    public class StructureCollectionBase<T> : IEnumerable<T>, IXmlSerializable where T : StructureObjectBase, IXmlSerializable
    {
        private readonly List<T> _innerList = new List<T>();
        /// <summary>
        /// Owner handed to items in Add; changing it later does not update items already in the
        /// list.
        /// </summary>
        private StructureObjectBase _Parent;
        public StructureCollectionBase()
        {
        }
        public StructureCollectionBase(StructureObjectBase aParent)
        {
            Parent = aParent;
        }
        protected void RemoveAt(int aIndex)
        {

            _innerList.RemoveAt(aIndex);
        }
        /// <summary>
        /// Sets the item's Parent to this collection's Parent, not to the collection itself, so
        /// items point at the object that owns the collection.
        /// </summary>
        public void Add(T aItem)
        {
            _innerList.Add(aItem);
            aItem.Parent = Parent;
        }
        public void Clear()
        {
            _innerList.Clear();
        }
        public bool Contains(T aItem)
        {
            return _innerList.Contains(aItem);
        }
        /// <summary>
        /// Remove and Clear leave the Parent of the dropped items as it was.
        /// </summary>
        public void Remove(T aItem)
        {
            _innerList.Remove(aItem);
        }
        public void Sort()
        {
            // Orders items by their ToString text, using the current culture's string comparison.
            _innerList.Sort((a, b) => string.Compare(a.ToString(), b.ToString()));
        }
        public T this[int aIndex]
        {
            get
            {
                return _innerList[aIndex];
            }
        }
        public int Count
        {
            get
            {
                return _innerList.Count;
            }
        }
        public StructureObjectBase Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }

        #region IEnumerable

        //Obalfminetoda pre Innerlist.GetEnumerator, lebo interface IEnumerable vyzaduje implementovanu metodu GetEnumerator()

        public IEnumerator<T> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IXmlSerializable

        // pre pouzitie IXmlSerializable nepotrebujeme
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }



        public virtual void ReadXml(System.Xml.XmlReader aReader)
        {

            // An empty element such as <Collection/> has no end tag, so it is skipped whole. Items
            // already in the list are kept in every case; items read here are appended.
            if (aReader.IsEmptyElement)
            {
                aReader.Skip();
                return;
            }
            aReader.ReadStartElement("Collection");
            while (aReader.IsStartElement())
            {
                T lNewObject = default(T);
                try
                {
                    // T needs a public parameterless constructor; any failure here propagates to
                    // the caller.
                    lNewObject = (T)Activator.CreateInstance(typeof(T));
                }
                catch (Exception)
                {

                    throw;
                }

                // Adding first sets the new item's Parent before its ReadXml runs, which
                // StructureObjectBase.ReadXml relies on when it assigns parents to nested objects.
                this.Add(lNewObject);
                ((StructureObjectBase)lNewObject).ReadXml(aReader);
            }
            aReader.ReadEndElement();
        }

        public virtual void WriteXml(System.Xml.XmlWriter aWriter)
        {
            aWriter.WriteStartElement("Collection");

            // Items whose ShouldSave is false write nothing, so the written collection can hold
            // fewer children than Count.
            foreach (IXmlSerializable lStructure in _innerList)
            {
                lStructure.WriteXml(aWriter);

            }

            aWriter.WriteEndElement();
        }

        #endregion

    }
}
