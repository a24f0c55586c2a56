using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
    /// <summary>
    /// Children of a destination object; State turns docsOnline once they have all been created
    /// from the source.
    /// </summary>
    [Serializable]
    public class DestinationObjectsCollection<T> : StructureCollectionBase<T>
        where T : DestinationObjectBase, System.Xml.Serialization.IXmlSerializable
    {
        private DestinationObjectsCollectionState _State = DestinationObjectsCollectionState.docsOffline;

        public DestinationObjectsCollection()
        {
        }

        public DestinationObjectsCollection(StructureObjectBase aParent)
            : base(aParent)
        {
        }

        /// <summary>
        /// First item with this Name; null when there is none.
        /// </summary>
        public T GetByName(string aName)
        {
            foreach (T lItem in this)
                if (lItem.Name == aName)
                    return lItem;
            return null;
        }

        public void SetState(DestinationObjectsCollectionState aState)
        {
            this._State = aState;
        }

        public DestinationObjectsCollectionState State
        {
            get { return this._State; }
        }
    }
}
