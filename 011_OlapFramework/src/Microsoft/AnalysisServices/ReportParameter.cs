using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents one pair of name and value passed as a parameter.
    /// </summary>
    [Guid("5FB65586-3697-4555-93C6-444F1C5F8A06")]
    public sealed class ReportParameter : ICloneable
    {
        // Private members
        private string name;
        /// <summary>
        /// Set and cleared only by ReportParameterCollection. While it is set, Name cannot change,
        /// so the collection's check for unique names stays valid.
        /// </summary>
        internal ReportParameterCollection owningCollection;
        private string theValue;

        /// <summary>
        /// Constructs an empty, uninitialized ReportParameter object.
        /// </summary>
        public ReportParameter()
        {
        }

        /// <summary>
        /// Constructs a ReportParameter object.
        /// </summary>
        public ReportParameter(string name, string value)
        {
            // Assigning through the properties means the name given here is trimmed just as it
            // would be through the setter.
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Makes a copy of this object and all its sub-objects.
        /// </summary>
        public ReportParameter Clone()
        {
            return CopyTo(new ReportParameter());
        }

        /// <summary>
        /// Copies the values of all the properties of this instance into the
        /// specified destination.
        /// </summary>
        public ReportParameter CopyTo(ReportParameter obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");
            if (obj == this) throw new InvalidOperationException(SR.Copy_DestinationIsSelf);
            // The destination's owningCollection is not copied. If the destination already belongs
            // to a collection and the names differ, the Name setter throws.
            obj.Name = Name;
            obj.Value = Value;
            return obj;
        }

        /// <summary>
        /// Explicit ICloneable member that returns the strongly typed copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Gets or sets a value that is used as the identifier in the collection.
        /// </summary>
        [XmlElement(IsNullable=false)]
		public string Name
		{
			get { return name; }
			set
			{
				// Compares against the stored, already trimmed name before trimming. Reassigning
				// that exact string is allowed while the parameter is in a collection. Any other
				// string throws while owned, even one that trims to the same name.
				if (name != value)
				{
					if (owningCollection != null) throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("Name", typeof(ReportParameter).Name));
					name = Utils.Trim(value);
				}
			}
		}

        /// <summary>
        /// Gets or sets a string containing the value.
        /// </summary>
        [XmlElement(IsNullable=false)]
		public string Value
		{
			get { return theValue; }
			set
			{
				this.theValue = value;
			}
		}
    }
}
