/*
 * Models one attribute entry of a cube dimension: it points by AttributeID at a DimensionAttribute
 * of the underlying dimension and holds cube-level aggregation and hierarchy settings. The object
 * sits under a CubeDimension, which sits under a Cube, a Database and a Server. The Parent*
 * properties walk that chain through base.Parent; the OrNull forms return null at the first
 * missing level, and the OrException forms throw there. AttributeOrNull resolves the referenced
 * attribute, and ToString, FriendlyName, Validate and the effective AttributeHierarchyEnabled
 * value all build on that lookup. Removing the attribute outside a cleanup makes BeforeRemove
 * strip references to its ID from the rest of the cube, and UpdateDependents keeps perspective
 * ordering in step.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a Multidimensional database cube attribute.
    /// </summary>
    [Guid("B9D7DFD8-43B0-4d72-9D7E-1D1352B99196")]
    public sealed class CubeAttribute: ModelComponent, System.ICloneable
    {
#region GENERATEDCODE - ENTIRE BLOCK
        /// <summary>
        /// Backing fields for the public properties. attributeID both links to the source dimension
        /// attribute and serves as this object's key in its owning collection, through
        /// KeyForCollection.
        /// </summary>
        AggregationUsage aggregationUsage;
        bool attributeHierarchyEnabled;
        OptimizationType attributeHierarchyOptimizedState;
        bool attributeHierarchyVisible;
        string attributeID;

        /// <summary>
        /// Constructs a new instance of CubeAttribute.
        /// </summary>
        public CubeAttribute() 
        {
            // Both constructors set the same defaults: aggregation usage Default and both
            // hierarchy flags true. The optimized state keeps its field default.
            this.aggregationUsage = Microsoft.AnalysisServices.AggregationUsage.Default;
            this.attributeHierarchyEnabled = true;
            this.attributeHierarchyVisible = true;
        }

        /// <summary>
        /// Constructs a new instance of CubeAttribute.
        /// </summary>
        public CubeAttribute(string attributeId) 
        {
            this.aggregationUsage = Microsoft.AnalysisServices.AggregationUsage.Default;
            this.attributeHierarchyEnabled = true;
            this.attributeHierarchyVisible = true;

            // Assigned through the property, so the value passes through Utils.Trim like any later
            // assignment.
            this.AttributeID = attributeId;
        }

        protected internal override void AfterInsert(int index)
        {
            Cube parent = this.ParentCubeOrNull;
        }

        protected internal override void AfterMove(int fromIndex, int toIndex) 
        {
            Cube parent = this.ParentCubeOrNull;
        }

        /// <summary>
        /// Runs before this attribute leaves its collection. When cleanUp is true it does nothing.
        /// When cleanUp is false it removes the entries elsewhere in the cube that refer to this
        /// attribute. It returns early when there is no parent dimension or that dimension has no
        /// cube, since there is then nothing to search.
        /// </summary>
        protected internal override void BeforeRemove(bool cleanUp) 
        {
            if (!cleanUp)
            {
                CubeDimension dim = this.ParentOrNull;
                if (dim == null) 
                {
                    return;
                }
                Cube cube = dim.ParentOrNull;
                if (cube == null) 
                {
                    return;
                }
                // Both IDs are read once. The dimension ID selects the matching per-dimension
                // entry in each permission, perspective, measure group and aggregation, and the
                // attribute ID is the key removed from that entry.
                string dimId = dim.ID;
                string attributeId = this.AttributeID;
                foreach (CubePermission cubePerm in cube.CubePermissions)
                {
                    CubeDimensionPermission dimPerm = cubePerm.DimensionPermissions.Find(dimId);
                    if (dimPerm != null)
                    {
                        dimPerm.AttributePermissions.Remove(attributeId, true, false);
                    }
                }
                foreach (Perspective persp in cube.Perspectives)
                {
                    PerspectiveDimension perspDim = persp.Dimensions.Find(dimId);
                    if (perspDim != null)
                    {
                        perspDim.Attributes.Remove(attributeId, true, false);
                    }
                }
                foreach (MeasureGroup measureGroup in cube.MeasureGroups)
                {
                    MeasureGroupDimensionCollection mgdims = measureGroup.Dimensions;
                    // Only regular measure group dimensions are handled here; the 'as' cast gives
                    // null for other kinds, and those are skipped. Contains is checked before
                    // Remove, so measure groups that never listed the attribute are left alone.
                    RegularMeasureGroupDimension mgdim = mgdims.Find(dimId) as RegularMeasureGroupDimension;
                    if (mgdim != null)
                    {
                        MeasureGroupAttributeCollection mgattribs = mgdim.Attributes;
                        if (mgattribs.Contains(attributeId))
                        {
                            mgattribs.Remove(attributeId, true);
                        }
                    }
                    // Reference dimensions that use this attribute as their intermediate
                    // granularity attribute are removed whole. RemoveAt shifts later items down,
                    // so the cached count and the index are both decremented and the same slot is
                    // checked again. Example: with 3 dimensions and a match at n=1, the item
                    // formerly at 2 moves to 1, mgndims becomes 2, and n returns to 1 after the
                    // loop increment.
                    for (int n = 0, mgndims = mgdims.Count; n < mgndims; n++)
                    {
                        ReferenceMeasureGroupDimension refdim = mgdims[n] as ReferenceMeasureGroupDimension;
                        if (refdim != null && refdim.IntermediateGranularityAttributeOrNull == this)
                        {
                            mgdims.RemoveAt(n, true);
                            mgndims--;
                            n--;
                        }
                    }
                    // Each aggregation in a design has its own per-dimension attribute list, and
                    // so does the design; both are pruned of this attribute.
                    foreach (AggregationDesign aggDesign in measureGroup.AggregationDesigns)
                    {
                        foreach (Aggregation agg in aggDesign.Aggregations)
                        {
                            AggregationDimension aggdim = agg.Dimensions.Find(dimId);
                            if (aggdim != null)
                            {
                                aggdim.Attributes.Remove(attributeId, true, false);
                            }
                        }
                        AggregationDesignDimension aggDesDim = aggDesign.Dimensions.Find(dimId);
                        if (aggDesDim != null)
                        {
                            aggDesDim.Attributes.Remove(attributeId, true, false);
                        }
                    } // foreach (AggregationDesign aggDesign in measureGroup.AggregationDesigns)
                } // foreach (MeasureGroup measureGroup in cube.MeasureGroups)
            } // if (!cleanUp)
        }

        /// <summary>
        /// Copies into a fresh default instance through CopyTo. The explicit ICloneable.Clone below
        /// does the same but returns object.
        /// </summary>
        public CubeAttribute Clone()
        {
            return this.CopyTo(new CubeAttribute());
        }

        /// <summary>
        /// Copies base-class state first, then this class's five settings, and returns the target.
        /// The target's AttributeID setter throws if the target is already in a collection and the
        /// ID differs. Enabling its hierarchy can throw if the target's cube is Ready and the
        /// source attribute is disabled. The values read here are the effective ones, so
        /// AttributeHierarchyEnabled may copy as false even when this object's stored flag is true.
        /// </summary>
        public CubeAttribute CopyTo(CubeAttribute obj) {
            base.CopyTo(obj);

            obj.AttributeID = this.AttributeID;
            obj.AggregationUsage = this.AggregationUsage;
            obj.AttributeHierarchyEnabled = this.AttributeHierarchyEnabled;
            obj.AttributeHierarchyOptimizedState = this.AttributeHierarchyOptimizedState;
            obj.AttributeHierarchyVisible = this.AttributeHierarchyVisible;

            return obj;
        }

        object System.ICloneable.Clone()
        {
            return this.CopyTo(new CubeAttribute());
        }

        /// <summary>
        /// Returns the object name or ID.
        /// </summary>
        public override string ToString() 
        {
            // Prefers the resolved dimension attribute's Name and falls back to the raw ID when
            // the lookup fails, for example when the object is not attached to a cube dimension.
            DimensionAttribute attr = AttributeOrNull;
            if (attr == null)
            {
                return this.attributeID;
            }
            else
            {
                return attr.Name;
            }
        }

        /// <summary>
        /// Places this attribute's ID at position index in the attribute list of every perspective
        /// that includes this dimension. An ID already present is moved there; an absent one is
        /// inserted there. Perspectives without the dimension are untouched. Nothing happens unless
        /// both the parent dimension and the cube are present.
        /// </summary>
        internal void UpdateDependents(int index) 
        {
            CubeDimension dim = this.ParentOrNull;
            if (dim == null)
            {
                return;
            }
            Cube cube = this.ParentCubeOrNull;
            if (cube == null)
            {
                return;
            }
            string dimID = dim.ID;
            string attrID = this.AttributeID;
            foreach (Perspective persp in cube.Perspectives)
            {
                PerspectiveDimension perspdim = persp.Dimensions.Find(dimID);
                if (perspdim != null)
                {
                    PerspectiveAttributeCollection perspattrs = perspdim.Attributes;
                    if (perspattrs.Contains(attrID))
                    {
                        perspattrs.Move(attrID, index);
                    }
                    else
                    {
                        perspattrs.Insert(index, attrID);
                    }
                }
            }
        }

        /// <summary>
        /// A failure in base validation returns false at once, skipping the reference check. After
        /// that the ID must resolve to an attribute of the source dimension. If it does not, one
        /// ReferenceIsInvalid error naming the AttributeID property is added and false is returned.
        /// </summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition)) 
            {
                return false;
            }
            if (this.AttributeOrNull == null) 
            {
                errors.Add(
                    this, 
                    ValidationSR.ReferenceIsInvalid(SR.DimensionAttribute,
                        this.attributeID,
                        "AttributeID")
                    );
                return false;
            }
            return true;
        }
#endregion 

        [LocalizedCategory("PropertyCategory_Advanced"), DefaultValue(AggregationUsage.Default)]
        [LocalizedDescription("PropertyDescription_CubeAttribute_AggregationUsage")]
        public AggregationUsage AggregationUsage 
        {
            get 
            { 
                return aggregationUsage;
            }
            set 
            { 
                aggregationUsage = value;
            }
        }

        /// <summary>
        /// Corresponding DimensionAttribute object.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public DimensionAttribute Attribute 
        {
            get
            {
                // Returns null only when no ID is set. With an ID set it goes through
                // AttributeOrException, so a missing parent or source dimension throws instead of
                // yielding null.
                if (this.attributeID != null)
                {
                    return this.AttributeOrException;
                }
                return null;
            }
        }

        /// <summary>
        /// Specifies if AttributeHierarchy is enabled on attribute.
        /// </summary>
        [LocalizedCategory("PropertyCategory_Advanced"), DefaultValue(true)]
        [LocalizedDescription("PropertyDescription_CubeAttribute_AttributeHierarchyEnabled")]
        public bool AttributeHierarchyEnabled 
        {
            // Returns the effective value. While the parent cube is Ready and the source attribute
            // has its hierarchy disabled, this reads false whatever the stored flag holds;
            // otherwise the stored flag is returned. Example: stored true, source disabled and
            // cube Ready gives false; the same with the cube not Ready gives true.
            get
            {
                Cube cube = this.ParentCubeOrNull;
                if (cube != null && cube.internalState == MajorObjectState.Ready)
                {
                    DimensionAttribute attr = this.AttributeOrNull;
                    if (attr != null && !attr.AttributeHierarchyEnabled)
                    {
                        return false;
                    }
                }
                return this.attributeHierarchyEnabled; 
            }
            set 
            {
                // Only enabling is checked. Under the same Ready-cube condition, true is refused
                // with ArgumentException when the source attribute's hierarchy is disabled.
                // Disabling is always stored, and outside the Ready state any value is stored
                // unchecked.
                if (value)
                {
                    Cube cube = this.ParentCubeOrNull;
                    if (cube != null && cube.internalState == MajorObjectState.Ready)
                    {
                        DimensionAttribute attr = this.AttributeOrNull;
                        if (attr != null && !attr.AttributeHierarchyEnabled)
                        {
                            throw new ArgumentException(SR.CubeAttribute_AttributeHierarchyEnabled_CannotBeTrueIfSourceDisabled(attr.Name));
                        }
                    }
                }
                this.attributeHierarchyEnabled = value; 
            }
        }

        [LocalizedCategory("PropertyCategory_Advanced"), DefaultValue(OptimizationType.FullyOptimized)]
        [LocalizedDescription("PropertyDescription_CubeAttribute_AttributeHierarchyOptimizedState")]
        public OptimizationType AttributeHierarchyOptimizedState 
        {
            get 
            { 
                return attributeHierarchyOptimizedState;
            }
            set 
            { 
                attributeHierarchyOptimizedState = value;
            }
        }

        /// <summary>
        /// Specifies if hierarchy is visible.
        /// </summary>
        [LocalizedCategory("PropertyCategory_Advanced"), DefaultValue(true)]
        [LocalizedDescription("PropertyDescription_CubeAttribute_AttributeHierarchyVisible")]
        public bool AttributeHierarchyVisible 
        {
            get 
            { 
                return attributeHierarchyVisible;
            }
            set 
            { 
                attributeHierarchyVisible = value;
            }
        }

        [XmlElement(IsNullable = false), LocalizedCategory("PropertyCategory_Basic")]
        [LocalizedDescription("PropertyDescription_CubeAttribute_AttributeID"), ReadOnly(true)]
        public string AttributeID 
        {
            get 
            { 
                return attributeID;
            }
            set 
            { 
                // Assigning the current value is a no-op even inside a collection. A different
                // value is refused while the object belongs to a collection, because the ID is its
                // key there; otherwise the trimmed value is stored.
                if (attributeID != value) 
                {
                    if (this.OwningCollection != null)
                    {
                        throw new InvalidOperationException(
                            SR.PropertyCannotBeChangedForObjectInCollection("AttributeID", typeof(CubeAttribute).Name));
                    }
                    attributeID = Utils.Trim(value); 
                }
            }
        }

        internal DimensionAttribute AttributeOrException
        {
            get
            {
                // Throws when there is no parent cube dimension or, through DimensionOrException,
                // no resolvable source dimension. It then looks the ID up with the Attributes
                // indexer.
                return this.ParentOrException.DimensionOrException.Attributes[this.attributeID];
            }
        }

        internal DimensionAttribute AttributeOrNull
        {
            get
            {
                // Returns null when the object is unparented, when the cube dimension has no
                // resolvable source dimension, or when Find has no match for the ID.
                CubeDimension dim = this.ParentOrNull;
                if (dim != null) 
                {
                    Dimension sdim = dim.DimensionOrNull;
                    if (sdim != null) 
                    {
                        return sdim.Attributes.Find(this.attributeID);
                    }
                }
                return null;
            }
        }

        override protected internal string FriendlyName
        { 
            get 
            {
                // Same resolution as ToString: the source attribute's name, or the bare ID when
                // the attribute cannot be found.
                DimensionAttribute attr = AttributeOrNull;
                if (attr == null) 
                {
                    return this.attributeID;
                }
                else
                {
                    return attr.Name;
                }
            }
        }

        override protected internal string KeyForCollection
        { 
            get 
            {
                // This ID is the key the owning collection uses, which is why the AttributeID
                // setter refuses changes while the object is in a collection.
                return this.AttributeID; 
            }
        }

        /// <summary>
        /// Provides the client with access to the object's parent.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public CubeDimension Parent
        {
            get
            {
                // The public parent accessors use the null-returning variants, so a detached
                // object yields null here rather than an exception.
                return this.ParentOrNull;
            }
        }

        /// <summary>
        /// Provides the client with access to the object's grandparent.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Cube ParentCube
        {
            get
            {
                return this.ParentCubeOrNull;
            }
        }
        
        internal Cube ParentCubeOrException
        {
            get
            {
                // Walks two levels up. A missing first level is reported as a missing
                // CubeDimension and a missing second level as a missing Cube.
                IModelComponent component = base.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
                }
                component = component.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return (Cube)component;
            }
        }

        internal Cube ParentCubeOrNull
        {
            get
            {
                // Returns null when there is no parent; the grandparent is cast to Cube, and a
                // null grandparent passes through as null.
                IModelComponent component = base.Parent;
                if (component == null)
                { 
                    return null;
                }
                return (Cube)component.Parent;
            }
        }

        /// <summary>
        /// Provides the client with access to the object's database.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Database ParentDatabase
        {
            get
            {
                return this.ParentDatabaseOrNull;
            }
        }
        
        internal Database ParentDatabaseOrException
        {
            get
            {
                // Walks three levels up, and the exception names the first of CubeDimension, Cube
                // or Database that is absent.
                IModelComponent component = base.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
                }
                component = component.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                component = component.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                return (Database)component;
            }
        }

        internal Database ParentDatabaseOrNull
        {
            get
            {
                // Null-returning form of the three-level walk; it stops at the first missing
                // level.
                IModelComponent component = base.Parent;
                if (component == null)
                { 
                    return null;
                }
                component = component.Parent;
                if (component == null)
                {
                    return null;
                }
                return (Database)component.Parent;
            }
        }
        
        internal CubeDimension ParentOrException
        {
            get
            {
                // Throws when there is no parent; otherwise the parent is cast to CubeDimension.
                IModelComponent component = base.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
                }
                return (CubeDimension)component;
            }
        }

        internal CubeDimension ParentOrNull
        {
            get
            {
                // Plain cast of the parent, so an unparented attribute gives null.
                return (CubeDimension)base.Parent;
            }
        }

        /// <summary>
        /// Provides the client with access to the object's server.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Server ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }
        
        internal Server ParentServerOrException
        {
            get
            {
                // Walks four levels up to the Server, reporting the first missing level by its
                // expected type.
                IModelComponent component = base.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
                }
                component = component.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                component = component.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                component = component.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return (Server)component;
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                // Null-returning form of the four-level walk.
                IModelComponent component = base.Parent;
                if (component == null)
                { 
                    return null;
                }
                component = component.Parent;
                if (component == null)
                {
                    return null;
                }
                component = component.Parent;
                if (component == null)
                {
                    return null;
                }
                return (Server)component.Parent;
            }
        }
    }
}
