using System;
using System.Collections;

namespace FormsFramework.Common.EventArguments
{
    /// <summary>
    /// EventArgs для перехвата события формирования списка связанных объектов.
    /// </summary>
    public class EventArgsLookupPrepare : EventArgs
    {
        private readonly IDictionary mLookupCollection;
        private readonly bool mIsNew;
        /// <summary>
        /// Конструктор классса EventArgsLookupPrepare
        /// </summary>
        /// <param name="aIsNew">Объект только что создан?</param>
        /// <param name="aLookupCollection">Коллекция связей-справочников. Туда нужно прописать свои значения.</param>
        public EventArgsLookupPrepare(bool aIsNew, IDictionary aLookupCollection)
        {
            mIsNew = aIsNew;
            mLookupCollection = aLookupCollection;
        }

        /// <summary>
        /// Объект только что создан?
        /// </summary>
        public bool IsNew
        {
            get
            {
                return mIsNew;
            }
        }

        /// <summary>
        /// Коллекция связей-справочников. Туда нужно прописать свои значения.
        /// </summary>
        public IDictionary LookupCollection
        {
            get
            {
                return mLookupCollection;
            }
        }
    }
}
