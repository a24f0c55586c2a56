/*
 * A typed collection of PerspectiveMeasure items that belongs to a PerspectiveMeasureGroup, with
 * items keyed by measure ID. Each member forwards to ModelComponentCollection. Typed overloads
 * cast the item to ModelComponent or IModelComponent, string overloads pass the ID, and results
 * are cast back to PerspectiveMeasure. The string-based Add and Insert construct the item from the
 * ID, which runs it through the MeasureID setter.
 */
using System;
using System.Xml.Serialization;
using Microsoft.AnalysisServices;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    [Guid("D5D7FEBF-29F4-4965-94BE-08A9F064637E")]
    public sealed class PerspectiveMeasureCollection : ModelComponentCollection
    {
        internal PerspectiveMeasureCollection(PerspectiveMeasureGroup parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Casting to ModelComponent selects the base Add over this overload, which stops the call
        /// from recursing.
        /// </summary>
        public int Add(PerspectiveMeasure item)
        {
            return this.Add((ModelComponent)item);
        }

        /// <summary>
        /// Returns the created item, not the index that the typed Add gives.
        /// </summary>
        public PerspectiveMeasure Add(string measureId)
        {
            PerspectiveMeasure item = new PerspectiveMeasure(measureId);
            this.Add(item);
            return item;
        }

        public bool Contains(PerspectiveMeasure item)
        {
            return this.Contains((IModelComponent)item);
        }

        public bool Contains(string measureId)
        {
            return base.Contains(measureId);
        }

        /// <summary>
        /// Calls GetItem with false and no property name, where the string indexer passes true and
        /// "MeasureID".
        /// </summary>
        public PerspectiveMeasure Find(string measureId)
        {
            return (PerspectiveMeasure)this.GetItem(measureId, false, null);
        }

        public int IndexOf(PerspectiveMeasure item)
        {
            return this.IndexOf((IModelComponent)item);
        }

        public int IndexOf(string measureId)
        {
            return base.IndexOf(measureId);
        }

        public void Insert(int index, PerspectiveMeasure item)
        {
            this.Insert(index, (ModelComponent)item);
        }

        /// <summary>
        /// Validates the index before building anything, so an out-of-range call creates no item.
        /// Count is a valid position: with 2 items, index 2 appends and index 3 throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public PerspectiveMeasure Insert(int index, string measureId)
        {
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", (object)index, SR.Collections_IndexOutOfRangeException);
            }
            PerspectiveMeasure item = new PerspectiveMeasure(measureId);
            this.Insert(index, item);
            return item;
        }

        public void Move(PerspectiveMeasure item, int toIndex)
        {
            this.Move((IModelComponent)item, toIndex);
        }

        public PerspectiveMeasure Move(int fromIndex, int toIndex)
        {
            return (PerspectiveMeasure)base.Move(fromIndex, toIndex);
        }

        public PerspectiveMeasure Move(string measureId, int toIndex)
        {
            return (PerspectiveMeasure)base.Move(measureId, toIndex);
        }

        /// <summary>
        /// Overloads without a cleanUp argument always pass true.
        /// </summary>
        public void Remove(PerspectiveMeasure item)
        {
            this.Remove((IModelComponent)item, true);
        }

        public void Remove(string measureId)
        {
            base.Remove(measureId, true);
        }

        public void Remove(PerspectiveMeasure item, bool cleanUp)
        {
            this.Remove((IModelComponent)item, cleanUp);
        }

        public void Remove(string measureId, bool cleanUp)
        {
            base.Remove(measureId, cleanUp);
        }

        public PerspectiveMeasure this[int index] { get { return (PerspectiveMeasure)base[index]; } }

        public PerspectiveMeasure this[string measureId] { get { return (PerspectiveMeasure)this.GetItem(measureId, true, "MeasureID"); } }

        /// <summary>
        /// Tells the base collection that its elements are PerspectiveMeasure.
        /// </summary>
        protected override Type ItemsType
        {
            get { return typeof(PerspectiveMeasure); }
        }
    }
}
