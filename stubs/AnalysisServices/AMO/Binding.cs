// Stand-in for the AMO core (Microsoft.AnalysisServices): Binding, the base of the bindings of objects to their data.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;

    /// <summary>The base of the bindings that say where an object reads its data.</summary>
    public abstract class Binding : Component, ICloneable
    {
        #region Fields
        internal IModelComponent owner;
        #endregion

        /// <summary>Creates a binding without an owner.</summary>
        protected Binding()
        {
        }

        /// <summary>The object the binding belongs to.</summary>
        public IModelComponent Parent
        {
            get { return owner; }
        }

        /// <summary>Makes a copy without an owner.</summary>
        public abstract Binding Clone();

        /// <summary>Copies what all bindings share (nothing but the type) to the destination.</summary>
        protected Binding CopyTo(Binding obj)
        {
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Hands the binding from the old value to the new: the old loses its owner, the new gets this one.</summary>
        internal static Binding ChangeValue(IModelComponent owner, Binding oldValue, Binding newValue)
        {
            if (oldValue == newValue)
            {
                return newValue;
            }
            if (newValue != null && newValue.owner != null && newValue.owner != owner)
            {
                throw new InvalidOperationException(SR.Collections_ItemIsAlreadyInAnotherCollection(newValue.GetType().Name, owner.GetType().Name));
            }
            if (oldValue != null)
            {
                oldValue.owner = null;
            }
            if (newValue != null)
            {
                newValue.owner = owner;
            }
            return newValue;
        }

        /// <summary>Same as ChangeValue for an owner that is not a model component (a data item, proactive caching).</summary>
        internal static Binding ChangeValue(object owner, Binding oldValue, Binding newValue)
        {
            return ChangeValue(owner as IModelComponent, oldValue, newValue);
        }
    }
}
