/*
 * Serializable holder for one name-value collection. The collection is created with the object and
 * can be filled but never replaced.
 */
using System;

using FrameworkBase.Collections;
using FrameworkBase.Data;

namespace OlapFramework.Olap.Security
{
    [Serializable]
    public class CollectionInfo : XmlSerializableBase
    {
        private NameValueCollectionEx _Items = new NameValueCollectionEx();

        public CollectionInfo()
        {
        }

        public NameValueCollectionEx Items
        {
            get { return _Items; }
        }
    }
}
