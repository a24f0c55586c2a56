#region Using directives

using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>Represents a hierarchy level for which aggregations should be preexisting.</summary>
    [Guid("91F2336D-3E5C-4CA5-A6E7-658AC0DE87A1")]
    [Designer("Microsoft.DataWarehouse.Design.EmptyComponentDesigner, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", typeof(IDesigner))]
    public class AggregationInstanceAttribute : ModelComponent, ICloneable
    {
        private string attributeID;
        private DataItemCollection keyColumns;

        /// <summary>Initializes a new instance of the <see cref="AggregationInstanceAttribute"/> class.</summary>
        public AggregationInstanceAttribute()
        {
            this.attributeID = null;
            // Both constructors create KeyColumns with this as parent, so it is never null; the
            // parameterless one leaves the ID null.
            this.keyColumns = new DataItemCollection(this);
        }

        /// <summary>Initializes a new instance of the <see cref="AggregationInstanceAttribute"/> class.</summary>
        public AggregationInstanceAttribute(string attributeId)
        {
            // Trimmed the same way as the AttributeID setter, so the stored key does not depend on
            // how it was set.
            this.attributeID = Utils.Trim(attributeId);
            this.keyColumns = new DataItemCollection(this);
        }

        /// <summary>Creates an independent clone of this <see cref="AggregationInstanceAttribute"/> object.</summary>
        /// <returns>The cloned <see cref="AggregationInstanceAttribute"/>.</returns>
        public AggregationInstanceAttribute Clone()
        {
            return CopyTo(new AggregationInstanceAttribute());
        }

        /// <summary>Copies the properties and descendants of this <see cref="AggregationInstanceAttribute"/> into another <see cref="AggregationInstanceAttribute"/>.</summary>
        /// <param name="obj">The <see cref="AggregationInstanceAttribute"/> to be updated.</param>
        /// <returns>The updated <see cref="AggregationInstanceAttribute"/>.</returns>
        public AggregationInstanceAttribute CopyTo(AggregationInstanceAttribute obj)
        {
            base.CopyTo(obj);

            // Goes through the setter, which throws if obj sits in a collection and its ID
            // differs; Clone passes a fresh object, so it never hits that.
            obj.AttributeID = this.AttributeID;
            this.KeyColumns.CopyTo(obj.KeyColumns);
            return obj;
        }

        #region Private interface implementations

        object ICloneable.Clone()
        {
            return CopyTo(new AggregationInstanceAttribute());
        }

        #endregion

        /// <summary>The object ID (object key for an attribute) for the attribute of the dimension in the measure group.</summary>
        [XmlElement(IsNullable = false)]
        public string AttributeID
        {
            get
            {
                return this.attributeID;
            }
            set
            {
                // The comparison is made before trimming: with "A1" stored, assigning " A1" counts
                // as a change and throws while the attribute is in a collection.
                if (value != this.attributeID)
                {
                    // KeyForCollection returns attributeID, so changing it while owned would leave
                    // the collection keyed on the old value.
                    if (OwningCollection != null)
                    {
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("AttributeID", typeof(AggregationInstanceAttribute).Name));
                    }
                    this.attributeID = Utils.Trim(value);
                }
            }
        }

        internal DimensionAttribute AttributeOrNull
        {
            get
            {
                return null;
            }
        }

        protected internal override string FriendlyName
        {
            get
            {
                // Falls back to the raw ID, which is null for an attribute built without one.
                DimensionAttribute attribute = this.AttributeOrNull;
                return attribute != null ? attribute.Name : this.attributeID;
            }
        }

        /// <summary>Collection of attributes that define a key of a dimension table.</summary>
        [Browsable(true)]
        [MergableProperty(false)]
        [LocalizedCategory("PropertyCategory_SourceRelated")]
        [TypeConverter("Microsoft.AnalysisServices.Design.KeyColumnsTypeConverter, Microsoft.AnalysisServices.Design")]
        [XmlArray, XmlArrayItem("KeyColumn", typeof(DataItem))]
        public DataItemCollection KeyColumns
        {
            get
            {
                return this.keyColumns;
            }
        }

        protected internal override string KeyForCollection
        {
            get
            {
                return this.attributeID;
            }
        }
    }

}
