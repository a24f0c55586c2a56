using System;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Events;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
    /// <summary>
    /// Base for the objects of the local cube being built. Each wraps a source object (Source) and
    /// is generated only when Selected.
    /// </summary>
    [Serializable]
    public abstract class DestinationObjectBase : StructureObjectBase
    {
        private bool _Selected = false;

        /// <summary>
        /// Raised by ChildAddedRaise when a child is created under this object. Handlers are not serialized.
        /// </summary>
        [field: NonSerialized]
        public event EventHandlerChildAdded ChildAdded;

        protected DestinationObjectBase()
        {
        }

        protected void ChildAddedRaise(DestinationObjectBase aChild)
        {
            if (ChildAdded != null)
                ChildAdded(this, aChild);
        }

        /// <summary>
        /// Unselected objects are not saved unless a derived class says otherwise.
        /// </summary>
        protected override bool ShouldSave
        {
            get { return this.Selected; }
        }

        public abstract string Caption { get; }

        public abstract string Name { get; }

        [XmlSave]
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }
    }
}
