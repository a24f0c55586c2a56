#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>Represents an aggregation instance to be materialized by the server.</summary>
    [Guid("22940FE2-7C38-4243-9996-2FC8054500B2")]
    [Designer("Microsoft.DataWarehouse.Design.EmptyComponentDesigner, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", typeof(IDesigner))]
    public class AggregationInstance : NamedComponent, ICloneable
    {
        private AggregationType aggregationType;
        private AggregationInstanceDimensionCollection dimensions;
        private AggregationInstanceMeasureCollection measures;
        private TabularBinding source;

        /// <summary>Initializes a new instance of the <see cref="AggregationInstance"/> class.</summary>
        public AggregationInstance()
        {
            // Every constructor sets Table as the default type and then calls Initialize; a new
            // constructor must do both.
            this.aggregationType = AggregationType.Table;
            this.Initialize();
        }

        /// <summary>Initializes a new instance of the <see cref="AggregationInstance"/> class.</summary>
        public AggregationInstance(string name) : base(name)
        {
            this.aggregationType = AggregationType.Table;
            this.Initialize();
        }

        /// <summary>Initializes a new instance of the <see cref="AggregationInstance"/> class.</summary>
        public AggregationInstance(string name, string id) : base(name, id)
        {
            this.aggregationType = AggregationType.Table;
            this.Initialize();
        }

        /// <summary>Creates an independent clone of this <see cref="AggregationInstance"/> object.</summary>
        /// <returns>The cloned <see cref="AggregationInstance"/>.</returns>
        public AggregationInstance Clone()
        {
            // Built on the parameterless constructor; name and ID come across through base.CopyTo.
            return CopyTo(new AggregationInstance());
        }

        /// <summary>Copies the properties and descendants of this <see cref="AggregationInstance"/> into another <see cref="AggregationInstance"/>.</summary>
        /// <param name="obj">The <see cref="AggregationInstance"/> to be updated.</param>
        /// <returns>The updated <see cref="AggregationInstance"/>.</returns>
        public AggregationInstance CopyTo(AggregationInstance obj)
        {
            base.CopyTo(obj);

            obj.AggregationType = this.AggregationType;
            // The binding is cloned rather than shared, so editing the copy's source leaves this
            // one untouched; a null source stays null. The assignment goes through the Source
            // setter.
            obj.Source = this.source == null ? null : (TabularBinding) this.Source.Clone();
            // Copies into the target's own collections, which its constructor has already created.
            this.Dimensions.CopyTo(obj.Dimensions);
            this.Measures.CopyTo(obj.Measures);
            return obj;
        }

        /// <summary>
        /// The child collections are created once, with this instance as their parent, and have no
        /// setters, so Dimensions and Measures are never null after construction.
        /// </summary>
        private void Initialize()
        {
            this.dimensions = new AggregationInstanceDimensionCollection(this);
            this.measures = new AggregationInstanceMeasureCollection(this);
        }

        #region Private interface implementations

        object ICloneable.Clone()
        {
            return CopyTo(new AggregationInstance());
        }

        #endregion

        /// <summary>The data type of this <see cref="AggregationInstance"/>.</summary>
        public AggregationType AggregationType
        {
            get
            {
                return this.aggregationType;
            }
            set
            {
                this.aggregationType = value;
            }
        }

        /// <summary>Collection of dimensions related to the aggregation instance.</summary>
        [Browsable(false)]
        [XmlArray, XmlArrayItem("Dimension", typeof(AggregationInstanceDimension))]
        public AggregationInstanceDimensionCollection Dimensions
        {
            get
            {
                return this.dimensions;
            }
        }

        /// <summary>Collection of measures related to the aggregation instance.</summary>
        [Browsable(false)]
        [XmlArray, XmlArrayItem("Measure", typeof(AggregationInstanceMeasure))]
        public AggregationInstanceMeasureCollection Measures
        {
            get
            {
                return this.measures;
            }
        }

        /// <summary>The binding to the source table for a non-user or user-defined aggregation type. This property does not apply to an <B>Index</B> aggregation type.</summary>
        [XmlElement(IsNullable = false)]
        public TabularBinding Source
        {
            get
            {
                return this.source;
            }
            set
            {
                // Stores whatever Binding.ChangeValue returns for this owner and the old and new
                // values, not the raw value.
                this.source = (TabularBinding) Binding.ChangeValue(this, this.source, value);
            }
        }

    }
}
