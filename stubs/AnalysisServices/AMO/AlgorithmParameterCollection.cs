// Stand-in for the AMO core (Microsoft.AnalysisServices): AlgorithmParameterCollection, the algorithm parameters of a mining model.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;

    /// <summary>The algorithm parameters of a mining model, keyed by name.</summary>
    public sealed class AlgorithmParameterCollection : CollectionBase
    {
        /// <summary>The parameter at the index.</summary>
        public AlgorithmParameter this[int index]
        {
            get { return (AlgorithmParameter)List[index]; }
        }

        /// <summary>Adds the parameter; its name may not change while it is in the collection.</summary>
        public int Add(AlgorithmParameter item)
        {
            if (item.owningCollection != null)
            {
                throw new InvalidOperationException(SR.Collections_ItemIsAlreadyInAnotherCollection(typeof(AlgorithmParameter).Name, GetType().Name));
            }
            int index = List.Add(item);
            item.owningCollection = this;
            return index;
        }

        /// <summary>Tells whether a parameter has the name.</summary>
        public bool Contains(string name)
        {
            foreach (AlgorithmParameter item in List)
            {
                if (string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            ((AlgorithmParameter)value).owningCollection = null;
        }

        protected override void OnClearComplete()
        {
            foreach (AlgorithmParameter item in InnerList)
            {
                item.owningCollection = null;
            }
        }
    }
}
