#region Using directives
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents an internal binding that connects a measure to another measure. 
    /// </summary>
    [Guid("44BCBE23-6AD5-4320-9347-EACD396123E4")]
    public sealed class MeasureBinding : Binding
    {
        // Serialize fields in the same order as Yukon, whereever possible. New properties should be serialized at the end.

        private string measureID;

        /// <summary>
        /// Initializes a new instance of the MeasureBinding class.
        /// </summary>
        public MeasureBinding()
        {
        }

        /// <summary>
        /// Initializes a new instance of the MeasureBinding class with a measure identifier.
        /// </summary>
        /// <param name="measureId"> The identifier of the source measure.</param>
        public MeasureBinding(string measureId)
        {
            // Assigning through the property means the constructor argument is trimmed the same
            // way as later assignments.
            this.MeasureID = measureId;
        }

        /// <summary>
        /// Copies the binding properties values of the current instance.
        /// </summary>
        /// <returns>A new MeasureBinding instance.</returns>
        public override Binding Clone()
        {
            // The clone only carries MeasureID. The field is used directly because it was already
            // trimmed when it was set.
            return new MeasureBinding(this.measureID);
        }

        /// <summary>
        /// Gets the managed object identifier. 
        /// </summary>
        /// <returns>The identifier of the managed object that the current instance binds to.</returns>
        public override string ToString()
        {
            // Returns MeasureID unchanged, so it is null when no ID has been set.
            return this.MeasureID;
        }

        /// <summary>
        /// Gets or sets the identifier of the source measure.
        /// </summary>
        /// <value>The identifier of the source measure.</value>
        [XmlElement(IsNullable = false)]
        [LocalizedDescription("PropertyDescription_MeasureBinding_MeasureID")]
        public string MeasureID
        {
            get { return this.measureID;  }
            // IDs are stored trimmed, which keeps comparisons against this ID consistent.
            set { this.measureID = Utils.Trim(value); }
        }
    }
}
