#region Using directives

using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

#endregion

namespace Microsoft.AnalysisServices
{
    #region AlgorithmParameter
    // **************************************************
    // Algorithm Parameter class
    // **************************************************
	/// <summary>
	/// This provides a way to pass arbitrary parameters to algorithms.
    /// The legal names and value types, and of course the meanings of this parameters are
    /// dependent on the algorithm used.
	/// </summary>
    [Guid("43F3DB34-4346-4848-BB4B-5C329A656E19")]
    public sealed class AlgorithmParameter : ICloneable
    {
        string name;
        object theValue;

        /// <summary>
        /// While this is non-null, Name cannot be changed.
        /// </summary>
        internal AlgorithmParameterCollection owningCollection = null;

        /// <summary>
        /// Make an independent copy of this Parameter. The copy is not owned by any collection.
        /// </summary>
        public AlgorithmParameter Clone()
        {
            return (CopyTo(new AlgorithmParameter()));
        }

        /// <summary>
        /// Copy the name and value of this Parameter to another Parameter.
        /// </summary>
        /// <param name="obj">The Parameter to copy to.</param>
        /// <returns>The Parameter copied to.</returns>
        /// <exception cref="System.InvalidOperationException">If this Parameter is same as the copy.</exception>
        /// <exception cref="System.ArgumentNullException">If the obj parameter is null.</exception>
        public AlgorithmParameter CopyTo(AlgorithmParameter obj)
        {
            // The null and self checks come first, so a bad target is rejected before anything is
            // written.
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (obj == this)
                throw new InvalidOperationException(Microsoft.AnalysisServices.SR.Copy_DestinationIsSelf);

            obj.Name = Name;
            // Copies the reference, so both parameters share the same value object afterwards.
            obj.Value = Value;

            return obj;
        }

        object ICloneable.Clone()
        {
            return (CopyTo(new AlgorithmParameter()));
        }

        /// <summary>
        /// Gets or sets the Name of the AlgorithmParameter.
        /// </summary>
        /// <remarks>
        /// Throws InvalidOperationException if owned by a collection.
        /// </remarks>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Compares before trimming, so "a " against a stored "a" counts as a change and
                // throws while owned. An identical string is a no-op.
                if (this.Name != value)
                {
                    if (owningCollection != null)
                        throw new System.InvalidOperationException(Microsoft.AnalysisServices.SR.PropertyCannotBeChangedForObjectInCollection("Name", typeof(Microsoft.AnalysisServices.AlgorithmParameter).Name));
                    name = Utils.Trim(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Value of the AlgorithmParameter.
        /// </summary>
        public object Value
        {
            get
            {
                return theValue;
            }
            set
            {
                theValue = value;
            }
        }

        public AlgorithmParameter()
        {
        }

        public AlgorithmParameter(string name, object value)
        {
            // The fields are set directly, so this name is kept as given, without the trim the
            // Name setter applies.
            this.name = name;
            this.theValue = value;
        }
    }

    #endregion AlgorithmParameter

}
