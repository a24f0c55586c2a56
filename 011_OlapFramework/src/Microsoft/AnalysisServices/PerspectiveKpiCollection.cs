/*
 * A typed collection of PerspectiveKpi items that belongs to a Perspective, with each item keyed
 * by a string ID. Every member hands the work to ModelComponentCollection. Typed overloads cast
 * the item to ModelComponent or IModelComponent, string overloads call the base by ID, and results
 * are cast back to PerspectiveKpi. The string-based Add and Insert build a new PerspectiveKpi from
 * the ID before adding it.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    [Guid("5F57FF15-C507-47b2-BD7A-3CB299FA89C2")]
    public sealed class PerspectiveKpiCollection : ModelComponentCollection
    {
        internal PerspectiveKpiCollection(Perspective parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Casting to ModelComponent makes overload resolution pick the base Add instead of this
        /// method, so the call does not recurse into itself.
        /// </summary>
        public int Add(PerspectiveKpi item)
        {
            return this.Add((ModelComponent)item);
        }

        /// <summary>
        /// Returns the newly built item rather than the index that the typed Add reports.
        /// </summary>
        public PerspectiveKpi Add(string id)
        {
            PerspectiveKpi item = new PerspectiveKpi(id);
            this.Add(item);
            return item;
        }

        public bool Contains(PerspectiveKpi item)
        {
            return this.Contains((IModelComponent)item);
        }

        public bool Contains(string id)
        {
            return base.Contains(id);
        }

        /// <summary>
        /// Passes false and no property name to GetItem, whereas the string indexer below passes
        /// true and "KpiID".
        /// </summary>
        public PerspectiveKpi Find(string id)
        {
            return (PerspectiveKpi)this.GetItem(id, false, null);
        }

        public int IndexOf(PerspectiveKpi item)
        {
            return this.IndexOf((IModelComponent)item);
        }

        public int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        public void Insert(int index, PerspectiveKpi item)
        {
            this.Insert(index, (ModelComponent)item);
        }

        /// <summary>
        /// The range is checked before the item is built, so a bad index leaves no half-made item.
        /// An index equal to Count is allowed: with 3 items, index 3 appends and index 4 throws.
        /// </summary>
        public PerspectiveKpi Insert(int index, string id)
        {
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", (object)index, SR.Collections_IndexOutOfRangeException);
            }
            PerspectiveKpi item = new PerspectiveKpi(id);
            this.Insert(index, item);
            return item;
        }

        public void Move(PerspectiveKpi item, int toIndex)
        {
            this.Move((IModelComponent)item, toIndex);
        }

        public PerspectiveKpi Move(int fromIndex, int toIndex)
        {
            return (PerspectiveKpi)base.Move(fromIndex, toIndex);
        }

        public PerspectiveKpi Move(string id, int toIndex)
        {
            return (PerspectiveKpi)base.Move(id, toIndex);
        }

        /// <summary>
        /// Overloads without a cleanUp argument always pass true to the base Remove.
        /// </summary>
        public void Remove(PerspectiveKpi item)
        {
            this.Remove((IModelComponent)item, true);
        }

        public void Remove(string id)
        {
            base.Remove(id, true);
        }

        public void Remove(PerspectiveKpi item, bool cleanUp)
        {
            this.Remove((IModelComponent)item, cleanUp);
        }

        public void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        public PerspectiveKpi this[int index] { get { return (PerspectiveKpi)base[index]; } }

        public PerspectiveKpi this[string id] { get { return (PerspectiveKpi)this.GetItem(id, true, "KpiID"); } }

        /// <summary>
        /// Reports PerspectiveKpi to the base collection as the element type it holds.
        /// </summary>
        protected override Type ItemsType
        {
            get { return typeof(PerspectiveKpi); }
        }
    }
}
