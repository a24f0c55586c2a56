using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Metadata for a dimension belonging to a specific version of an aggregation design. 
    /// </summary>
    /// <seealso cref="AggregationDesignDimensionCollection"/>
    /// <seealso cref="AggregationDesignAttribute"/>
    /// <seealso cref="AggregationDesignAttributeCollection"/>
    [Designer("Microsoft.DataWarehouse.Design.EmptyComponentDesigner, Microsoft.DataWarehouse, PublicKeyToken=89845dcd8080cc91", typeof(System.ComponentModel.Design.IDesigner))]
    [System.Runtime.InteropServices.Guid("CB295954-22BF-4446-B173-4B3FC0930737")]
    public sealed class AggregationDesignDimension : ModelComponent, ICloneable
    {
        private AggregationDesignAttributeCollection attributes;
        private string cubeDimensionID;

        /// <summary>
        /// Performs a deep copy of this object. 
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public AggregationDesignDimension Clone() 
        {
            // The fresh instance has its own attribute collection from Initialize, so the copy
            // does not share attribute objects with this one.
            return (AggregationDesignDimension) CopyTo(new AggregationDesignDimension());
        }

        /// <summary>
        /// Initializes a new instance of the AggregationDesignDimension class.
        /// </summary>
        public AggregationDesignDimension()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the AggregationDesignDimension class.
        /// </summary>
        /// <param name="cubeDimensionId">The value to assign to CubeDimensionID</param>
        public AggregationDesignDimension(string cubeDimensionId)
        {
            Initialize();
            // A new instance has no owning collection, so this assignment cannot hit the
            // in-collection check.
            this.CubeDimensionID = cubeDimensionId;
        }

        /// <summary>
        /// Initializes properties.
        /// </summary>
        private void Initialize()
        {
            // Both constructors run this, so Attributes is never null. The collection is owned by
            // this dimension.
            this.attributes = new AggregationDesignAttributeCollection(this);
        }

        object ICloneable.Clone() 
        {
            return CopyTo(new AggregationDesignDimension());
        }

        /// <summary>
        /// Performs a deep copy of this instance. 
        /// </summary>
        /// <param name="obj">The AggregationDesignDimension object that receives the child objects 
        /// of this instance.</param>
        /// <returns>A deep copy of this instance.</returns>
        public AggregationDesignDimension CopyTo(AggregationDesignDimension obj)
        {
            // Base state is copied first, then the ID, then the attributes into the target's
            // existing attribute collection.
            base.CopyTo(obj);
            // Setting the ID on the target throws if the target already belongs to a collection
            // and has a different ID, so copy into a detached instance.
            obj.CubeDimensionID = this.CubeDimensionID;
            this.Attributes.CopyTo(obj.Attributes);
            return obj;
        }

        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            // If the base checks fail, nothing further is validated and nothing is added here.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
                return false;

            // The collection may already hold errors from other objects, so success means this
            // call added none. With 2 errors on entry and 1 attribute error added, 3 differs from
            // 2 and the result is false.
            int initialErrorCount = errors.Count;

            // A cube dimension that cannot be found, including one on a detached instance with no
            // cube above it, is reported once as an invalid reference. Its attributes are then
            // skipped.
            if (this.CubeDimensionOrNull == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.CubeDimension, cubeDimensionID, "CubeDimensionID"));
                return false;
            }

            // Attribute results are ignored individually. Any error they add shows up in the count
            // comparison below.
            foreach (AggregationDesignAttribute attribute in this.Attributes)
                attribute.Validate(errors, includeDetailedErrors, serverEdition);

            return initialErrorCount == errors.Count;
        }

        //
        // friendly properties
        //

        /// <summary>
        /// Gets the collection of aggregation design attributes that belong to this 
        /// Microsoft.AnalysisServices.AggregationDesignDimension instance.
        /// </summary>
        /// <value>An AggregationDesignAttributeCollection object.</value>
        [XmlArrayItem("Attribute"), XmlArray]
        public AggregationDesignAttributeCollection Attributes
        {
            get
            {
                // The property is read-only. XML deserialization fills this existing collection
                // rather than replacing it.
                return this.attributes;
            }
        }

        /// <summary>
        /// Gets the Microsoft.AnalysisServices.CubeDimension object that is the provider of 
        /// this Microsoft.AnalysisServices.AggregationDesignDimension object.
        /// </summary>
        /// <value>The CubeDimension object that is the provider of this AggregationDesignDimension.</value>
        /// <example>
        /// <code>
        /// Server as = new Server();
        /// as.Connect(@"localhost\OlapInstance");
        /// Database db = as.Databases.GetByName("Adventure Works DW");
        /// AggregationDesign agg = db.Cubes.GetByName("Adventure Works Cube").MeasureGroups.GetByName("Sales Summary").
        ///     AggregationDesigns.GetByName("Default");
        /// 
        /// // Determine the related cube dimensions of the aggregation design.
        /// foreach(AggregationDesignDimension aggDim in agg.Dimensions)
        /// {
        ///     Console.WriteLine("Aggregation design version ID = " + aggDim.Parent.ID + 
        ///         ", Cube dimension ID = " + aggDim.CubeDimension.ID + ", Cube dimension name = " + 
        ///         aggDim.CubeDimension.Name);
        /// }
        /// 
        /// as.Disconnect();
        /// </code>
        /// </example>
        [XmlIgnore, Browsable(false)]
        public CubeDimension CubeDimension
        {
            get
            {
                // An unset ID yields null. A set ID goes through the throwing path when the cube
                // or the cube dimension is missing.
                if (this.cubeDimensionID == null)
                    return null;
                return this.CubeDimensionOrException;
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the cube dimension on which this aggregation design is based.
        /// </summary>
        /// <value>An identifier to a cube dimension that can produce non-empty roll-ups across 
        /// a set of related attributes at detailed levels, thereby making this dimension 
        /// eligible for aggregating. </value>
        /// <remarks>
        /// The identifier cannot be changed while this instance belongs to a collection.
        /// </remarks>
        /// <example>
        /// <code>
        /// Server as = new Server();
        /// as.Connect(@"localhost\OlapInstance");
        /// Database db = as.Databases.GetByName("Adventure Works DW");
        /// AggregationDesign agg = db.Cubes.GetByName("Adventure Works Cube").MeasureGroups.GetByName("Sales Summary").
        ///     AggregationDesigns.GetByName("Default");
        /// 
        /// // Determine the related cube dimensions of the aggregation design.
        /// foreach(AggregationDesignDimension aggDim in agg.Dimensions)
        /// {
        ///     aggDim.CubeDimensionID = "Customer";
        /// }
        /// 
        /// as.Disconnect();
        /// </code>
        /// </example>
        [XmlElement(IsNullable=false)]
        public string CubeDimensionID
        {
            get
            {
                return this.cubeDimensionID;
            }

            set
            {
                if (this.cubeDimensionID == value) 
                    return;
                // KeyForCollection returns this ID, so changing it while the item is in a
                // collection would put the item under a key that no longer matches. Assigning the
                // current value returns early above and is allowed.
                if (this.OwningCollection != null)
                    throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("CubeDimensionID", typeof(AggregationDimension).Name));

                // The stored value is trimmed, but the equality check above compares the value as
                // given.
                this.cubeDimensionID = Utils.Trim(value);
            }
        }

        /// <summary>
        /// Gets the CubeDimension if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The CubeDimension if present, and an exception otherwise.</value>
        internal CubeDimension CubeDimensionOrException
        {
            get
            {
                // Walks three owners up to the cube, then looks up the cube dimension under the
                // same ID.
                return this.ParentCubeOrException.Dimensions[this.cubeDimensionID];
            }
        }

        /// <summary>
        /// Gets the CubeDimension if it exists, and null otherwise.
        /// </summary>
        /// <value>The CubeDimension if it exists, and null otherwise.</value>
        internal CubeDimension CubeDimensionOrNull
        {
            get
            {
                Cube c = this.ParentCubeOrNull;
                if (c != null)
                    return (c.Dimensions.Find(cubeDimensionID));
                return null;
            }
        }

        /// <summary>
        /// Gets Microsoft.AnalysisServices.Dimension that is the provider of the referenced cube 
        /// dimension. This property returns null when CubeDimensionID is null.
        /// </summary>
        /// <value>The dimension provider of the cube dimension.</value>
        [XmlIgnore, Browsable(false)]
        public Dimension Dimension
        {
            get
            {
                // As with CubeDimension, only an unset ID yields null. Otherwise a broken chain
                // throws.
                if (this.cubeDimensionID == null)
                    return null;
                return this.DimensionOrException;
            }
        }

        /// <summary>
        /// Gets the Dimension if it is available, and returns an exception otherwise.
        /// </summary>
        internal Dimension DimensionOrException
        {
            get 
            {
                return this.CubeDimensionOrException.DimensionOrException;
            }
        }

        /// <summary>
        /// Gets the Dimension if it is available, and returns null otherwise.
        /// </summary>
        internal Dimension DimensionOrNull 
        {
            get 
            { 
                CubeDimension cubeDim = this.CubeDimensionOrNull;
                if (cubeDim != null)
                    return cubeDim.DimensionOrNull;
                return null;
            }
        }

        protected internal override string FriendlyName
        {
            get 
            {
                CubeDimension cubeDim = this.CubeDimensionOrNull;
                // When the cube dimension cannot be resolved, for example on a detached instance,
                // the raw ID is shown instead of a name.
                return (cubeDim != null) ? cubeDim.Name : this.cubeDimensionID;               
            }
        }

        protected internal override string KeyForCollection
        {
            // The collection key is the cube dimension ID. This is why the setter refuses changes
            // while the item is owned.
            get { return this.CubeDimensionID; }
        }

        /// <summary>
        /// Gets the MeasureGroupDimension, if present. Returns null otherwise.
        /// </summary>
        /// <value>The MeasureGroupDimension, if present. Returns null otherwise.</value>
        [XmlIgnore, Browsable(false)]
        public MeasureGroupDimension MeasureGroupDimension
        {
            get
            {
                if (this.cubeDimensionID == null)
                    return null;
                // Returns null only for an unset ID. A set ID with no measure group or no matching
                // entry takes the throwing path.
                return this.MeasureGroupDimensionOrException;
            }
        }

        /// <summary>
        /// Gets the MeasureGroupDimension if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The MeasureGroupDimension if present, and an exception otherwise.</value>
        internal MeasureGroupDimension MeasureGroupDimensionOrException
        {
            get
            {
                // The measure group's dimensions are keyed by the same cube dimension ID.
                return this.ParentMeasureGroupOrException.Dimensions[this.cubeDimensionID];
            }
        }

        /// <summary>
        /// Gets the MeasureGroupDimension if it exists, and returns null otherwise.
        /// </summary>
        /// <value>The MeasureGroupDimension if it exists, and returns null otherwise.</value>
        internal MeasureGroupDimension MeasureGroupDimensionOrNull
        {
            get
            {
                MeasureGroup mg = this.ParentMeasureGroupOrNull;
                if (mg != null)
                    return (mg.Dimensions.Find(cubeDimensionID));
                return null;
            }
        }

        /// <summary>
        /// Gets the Microsoft.AnalysisServices.AggregationDesign object that is that owner of 
        /// this instance.
        /// </summary>
        /// <value>The AggregationDesign object that is the parent of this instance.</value>
        [XmlIgnore, Browsable(false)]
        public AggregationDesign Parent
        {
            get
            {
                return this.ParentOrNull;
            }
        }

        /// <summary>
        /// Gets the Microsoft.AnalysisServices.Cube object that is that owner of this instance.
        /// </summary>
        /// <value>The Microsoft.AnalysisServices.Cube object that is the parent of this instance. 
        /// null is returned if a recognized owner is not found.</value>
        /// <remarks>
        /// Use the ParentCube property instead of using a type conversion expression that includes
        /// the instance and its Parent property.
        /// </remarks>
        [XmlIgnore, Browsable(false)]
        public Cube ParentCube
        {
            get
            {
                return this.ParentCubeOrNull;
            }
        }

        /// <summary>
        /// Gets the Cube if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The Cube if present, and an exception otherwise.</value>
        internal Cube ParentCubeOrException
        {
            get
            {
                // The owner chain is design, then measure group, then cube. Each missing level
                // throws with the type expected at that level.
                IModelComponent c = base.Parent;
                // AggregationDesignDimensionCollection
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                // AggregationDesign
                c = c.Parent;
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                // MeasureGroup
                c = c.Parent;
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                return (Cube)c;
            }
        }

        /// <summary>
        /// Gets the Cube if present, and returns null otherwise.
        /// </summary>
        /// <value>The Cube if present, and null otherwise.</value>
        internal Cube ParentCubeOrNull
        {
            get
            {
                // Stops at the first missing owner and returns null. There are three levels up to
                // the cube.
                IModelComponent c = base.Parent;
                // AggregationDesignDimensionCollection
                if (c == null)
                    return null;
                // AggregationDesign
                c = c.Parent;
                if (c == null)
                    return null;
                // MeasureGroup
                return (Cube)c.Parent;
            }
        }

        /// <summary>
        /// Gets the Microsoft.AnalysisServices.Database object that is that owner of this instance.
        /// </summary>
        /// <value>The Microsoft.AnalysisServices.Database object that is the parent of this instance. 
        /// null is returned if a recognized owner is not found.</value>
        /// <remarks>
        /// Use the ParentDatabase property instead of using a type conversion expression that includes 
        /// the instance and its Parent property.
        /// </remarks>
        [XmlIgnore, Browsable(false)]
        public Database ParentDatabase
        {
            get
            {
                return this.ParentDatabaseOrNull;
            }
        }

        /// <summary>
        /// Gets the Database if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The Database if present, and an exception otherwise.</value>
        internal Database ParentDatabaseOrException
        {
            get
            {
                // Four levels: design, measure group, cube, database.
                IModelComponent c = base.Parent;
                // AggregationDesignDimensionCollection
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                // AggregationDesign
                c = c.Parent;
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                // MeasureGroup
                c = c.Parent;
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                // Cube
                c = c.Parent;
                if (c == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                return (Database)c;
            }
        }

        /// <summary>
        /// Gets the Database if present, and returns null otherwise.
        /// </summary>
        /// <value>The Database if present, and null otherwise.</value>
        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent c = base.Parent;
                // AggregationDesignDimensionCollection
                if (c == null)
                    return null;
                // AggregationDesign
                c = c.Parent;
                if (c == null)
                    return null;
                // MeasureGroup
                c = c.Parent;
                if (c == null)
                    return null;
                // Cube
                return (Database)c.Parent;
            }
        }

        /// <summary>
        /// Gets the Microsoft.AnalysisServices.MeasureGroup object that is that owner of this instance.
        /// This property returns null a valid <c>MeasureGroup</c> is not found above this instance.
        /// </summary>
        /// <value>The Microsoft.AnalysisServices.MeasureGroup object that is the parent of this instance.</value>
        [XmlIgnore, Browsable(false)]
        public MeasureGroup ParentMeasureGroup
        {
            get
            {
                return this.ParentMeasureGroupOrNull;
            }
        }

        /// <summary>
        /// Gets the parent MeasureGroup if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The parent MeasureGroup if present, and an exception otherwise.</value>
        internal MeasureGroup ParentMeasureGroupOrException
        {
            get
            {
                IModelComponent mg = base.Parent;
                // AggregationDesignDimensionCollection
                if (mg == null)
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                // AggregationDesign
                mg = mg.Parent;
                if (mg == null)
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));

                return (MeasureGroup)mg;
            }
        }

        /// <summary>
        /// Gets the parent MeasureGroup if present, and returns null otherwise.
        /// </summary>
        /// <value>The parent MeasureGroup if present, and null otherwise.</value>
        internal MeasureGroup ParentMeasureGroupOrNull
        {
            get
            {
                // Two levels: design, then measure group.
                IModelComponent mg = base.Parent;
                // AggregationDesignDimensionCollection
                if (mg == null)
                    return null;
                // AggregationDesign
                return (MeasureGroup)mg.Parent;
            }
        }

        /// <summary>
        /// Gets the AggregationDesign object if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The AggregationDesign object if present, and an exception otherwise.</value>
        internal AggregationDesign ParentOrException
        {
            get 
            {
                IModelComponent mg = base.Parent;
                if (mg == null)
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));

                return (AggregationDesign)mg;
            }
        }

        /// <summary>
        /// Gets the AggregationDesign object if present, and returns null otherwise.
        /// </summary>
        /// <value>The AggregationDesign object if present, and null otherwise.</value>
        internal AggregationDesign ParentOrNull
        {
            get 
            {
                // The direct owner is the AggregationDesign itself, one level up.
                return (AggregationDesign)base.Parent; 
            }
        }

        /// <summary>
        /// Gets the Microsoft.AnalysisServices.Server object that is that owner of this instance.
        /// </summary>
        /// <value>The Microsoft.AnalysisServices.Server object that is the parent of this instance. 
        /// null is returned if a recognized owner is not found.</value>
        [XmlIgnore, Browsable(false)]
        public Server ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }

        /// <summary>
        /// Gets the Server if present, and returns an exception otherwise.
        /// </summary>
        /// <value>The Server if present, and an exception otherwise.</value>
        internal Server ParentServerOrException
        {
            get
            {
                // Five levels: design, measure group, cube, database, server. The first gap
                // decides which type the exception names.
                IModelComponent s = base.Parent;
                // AggregationDesignDimensionCollection
                if (s == null)
                    throw Utils.CreateParentMissingException(this, typeof(AggregationDesign));
                // AggregationDesign
                s = s.Parent;
                if (s == null)
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                // MeasureGroup
                s = s.Parent;
                if (s == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                // Cube
                s = s.Parent;
                if (s == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                // Database
                s = s.Parent;
                if (s == null)
                    throw Utils.CreateParentMissingException(this, typeof(Server));

                return (Server)s;
            }
        }

        /// <summary>
        /// Gets the Server if present, and returns null otherwise.
        /// </summary>
        /// <value>The Server if present, and null otherwise.</value>
        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent s = base.Parent;
                // AggregationDesignDimensionCollection
                if (s == null)
                    return null;
                // AggregationDesign
                s = s.Parent;
                if (s == null)
                    return null;
                // MeasureGroup
                s = s.Parent;
                if (s == null)
                    return null;
                // Cube
                s = s.Parent;
                if (s == null)
                    return null;
                // Database
                return (Server)s.Parent;
            }
        }
    }
}
