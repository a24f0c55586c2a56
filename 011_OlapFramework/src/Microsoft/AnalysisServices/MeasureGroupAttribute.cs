using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// This class describes a relationship between a measure group dimension and a measure group. 
    /// </summary>
    [Guid("7B6B477F-41B9-4310-84E0-E0C4F57A55D9")]
    public sealed class MeasureGroupAttribute : ModelComponent, ICloneable
    {
        private string attributeID = null;
        private DataItemCollection keyColumns;
        private MeasureGroupAttributeType type = MeasureGroupAttributeType.RegularMeasureGroupAttribute;

        #region Constructors and initialization
        
        /// <summary>
        /// Creates a new measure group attribute.
        /// </summary>
        public MeasureGroupAttribute()
        {
            // keyColumns must exist before any property is used, because CopyTo and Validate read
            // it without a null check.
            Initialize();
        }
        /// <summary>
        /// Initializes a new instance of the <code>MeasureGroupAttribute</code> class.
        /// </summary>
        /// <param name="attributeId">The referenced attribute ID.</param>
        public MeasureGroupAttribute(string attributeId)
        {
            Initialize();
            // A newly built object is not yet in a collection, so this assignment never hits the
            // in-collection guard.
            AttributeID = attributeId;
        }
        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        public MeasureGroupAttribute Clone()
        {			
            return CopyTo( new MeasureGroupAttribute());
        }

        /// <summary>
        /// Copies this object and its children into the object passed.
        /// </summary>
        /// <param name="obj">The target object.</param>
        /// <returns>A copy of this object.</returns>
        public MeasureGroupAttribute CopyTo(MeasureGroupAttribute obj)
        {
            // The base state is copied first, then this type's own fields. If obj already sits in
            // a collection, assigning a different AttributeID below throws.
            base.CopyTo(obj);
            obj.AttributeID = AttributeID;
            obj.Type = Type;
            // Key columns are copied into obj's own collection, so they stay owned by obj rather
            // than being shared with this instance.
            KeyColumns.CopyTo(obj.KeyColumns);
            return obj;
        }

        private void Initialize()
        {
            keyColumns = new DataItemCollection(this);
        }

        #endregion

    #region ICloneable Members
        /// <summary>
        /// Clones this object.
        /// </summary>
        /// <returns>A copy of this object.</returns>
        object ICloneable.Clone()
        {
            return CopyTo( new MeasureGroupAttribute());
        }
        #endregion

        /// <summary>
        /// Validates the current object
        /// </summary>
        /// <param name="errors">The validation errors collection</param>
        /// <param name="includeDetailedErrors">True if detailed error validation should be done</param>
        /// <param name="serverEdition">Enterprise or Standard edition</param>
        /// <returns>True if validation was successful. False otherwise. </returns> 
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {            
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))            
                return false;
                        
            // Success is judged by whether this call added errors, not by whether the collection
            // was empty. For example, with 3 prior errors and 1 new one, 4 != 3 gives false.
            int initialErrorsCount = errors.Count;

            // An unresolved reference ends validation with a single error, because every later
            // check needs the dimension attribute.
            DimensionAttribute dimAtt = AttributeOrNull;
            if (dimAtt == null) 
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.DimensionAttribute, attributeID, "AttributeID"));
                return false;
            }

            int numCols = keyColumns.Count;
            // An empty KeyColumns means the dimension attribute's own key columns apply, so there
            // is nothing to compare.
            if (numCols > 0) 
            {
                DataItemCollection keyCols = dimAtt.KeyColumns;
                // On a count mismatch, only that one error is reported and the per-column checks
                // are skipped, because positions would not line up.
                if (numCols != keyCols.Count) 
                {
                    errors.Add(this, ValidationSR.MeasureGroupAttribute_KeyColumnsCountDontMatch(numCols, keyCols.Count));
                }
                else 
                {
                    Dimension parentDim = dimAtt.Parent;
                    // With no parent dimension, unknown members are treated as impossible.
                    bool unknownReferenceMembersMayExist = parentDim != null &&
                        (parentDim.UnknownMember == UnknownMemberBehavior.Hidden ||
                        parentDim.UnknownMember == UnknownMemberBehavior.Visible);

                    // Columns are paired by position: measure group key column i is checked
                    // against dimension key column i.
                    for (int i = 0; i < numCols; i++) 
                    {
                        DataItem keyCol = keyColumns[i];
                        DataItem keyColDim = keyCols[i];

                        if (keyCol.DataType != keyColDim.DataType) 
                        {
                            errors.Add(this, ValidationSR.MeasureGroupAttribute_KeyColumnDataTypeDoesnMatch(i, keyCol.DataType.ToString(), keyColDim.DataType.ToString()));
                        }

                        // If UnknownMember is not specified on a parent dimension, KeyNotFound should not be 
                        // specified on this key column, since AS will not create the UnknownMemberId value unless
                        // this dimension has reference relationships (or the UnknownMember is specified in the dimension).
                        if (keyCol.NullProcessing == NullProcessing.UnknownMember &&
                            !unknownReferenceMembersMayExist) {
                            errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMemberForKey(AllowedBindingsHelper.MeasureGroupAttributeKeyColumns, i));
                        }
                    }
                }
            }

            // Granularity checks still run after key column errors, so one call reports every
            // problem.
            if (Type == MeasureGroupAttributeType.Granularity)
            {
                CubeAttribute cubeAtt = CubeAttributeOrNull;
                if (dimAtt.Usage == AttributeUsage.Parent)
                {
                    errors.Add(this, ValidationSR.MeasureGroupAttribute_AParentAttributeCannotBeGranularity);
                }

                // We require the attribute hierarchy for granularity attributes so that SE knows what to group the rows by. 
                if (cubeAtt != null) 
                {
                    if (!cubeAtt.AttributeHierarchyEnabled)
                    {
                        errors.Add(this, ValidationSR.MeasureGroupAttribute_GranularityRequiresAttributeHierarchyEnabled);
                    }
                }
                else 
                {
                    if (!dimAtt.AttributeHierarchyEnabled)
                    {
                        errors.Add(this, ValidationSR.MeasureGroupAttribute_GranularityRequiresAttributeHierarchyEnabled);
                    }
                }
            }
            return (initialErrorsCount == errors.Count);
        }

    #region Properties
        /// <summary>
        /// Gets the referenced dimension attribute. Returns null if 
        /// the referenced attribute does not exist. If the referenced 
        /// attribute does not exist and if the serialized object is 
        /// written out to XML, the XML produced will be illegal</summary>
        [XmlIgnore]
        [Browsable(false)]
        public DimensionAttribute Attribute 
        {
            get
            {
                // Returns null only when AttributeID is null. Otherwise it goes through the
                // raising path, so a missing parent throws instead of returning null.
                return attributeID == null ? null : AttributeOrException;
            }
        }
        /// <summary>Gets or sets the referenced attribute ID.</summary>
        [XmlElement(IsNullable=false)]
        public string AttributeID 
        {
            get { return attributeID; }
            set
            {
                // Assigning the same value is a no-op, so an item already in a collection can be
                // given its current ID (as CopyTo does) without throwing.
                if( value != attributeID)
                {
                    // AttributeID is the collection key, so changing it in place would leave the
                    // collection's key lookup out of step.
                    if( OwningCollection != null)
                        throw new InvalidOperationException( SR.PropertyCannotBeChangedForObjectInCollection("AttributeID", typeof(MeasureGroupAttribute).Name));
                    attributeID = Utils.Trim(value);
                }
            }
        }

        internal DimensionAttribute AttributeOrException
        {
            get
            {
                // Resolution path: parent measure group dimension, then its dimension, then that
                // dimension's attributes by ID.
                return ParentOrException.DimensionOrException.Attributes[attributeID];
            }
        }
        
        internal DimensionAttribute AttributeOrNull
        {
            get
            {
                if (attributeID == null)
                {
                    return null;
                }

                // Every missing link yields null rather than an exception, so Validate and
                // FriendlyName can run on detached objects.
                MeasureGroupDimension parent = ParentOrNull;
                if (parent == null) return null;
                Dimension p = parent.DimensionOrNull;
                if (p == null) return null;
                return p.Attributes.Find(attributeID);
            }
        }

        /// <summary>
        /// Gets the referenced cube attribute. Returns null if the referenced attribute
        /// AttributeID property is null.
        /// </summary>
        /// <exception cref="AsException">If the referenced attribute does not exist.</exception>
        [Browsable(false)]
        [XmlIgnore]
        public CubeAttribute CubeAttribute
        {
            get
            {
                return attributeID == null ? null : CubeAttributeOrException;
            }
        }

        internal CubeAttribute CubeAttributeOrException
        {
            get
            {
                // This mirrors AttributeOrException, but resolves against the cube dimension
                // instead of the database dimension.
                return ParentOrException.CubeDimensionOrException.Attributes[attributeID];
            }
        }
        
        internal CubeAttribute CubeAttributeOrNull
        {
            get
            {
                if (attributeID == null)
                {
                    return null;
                }

                MeasureGroupDimension parent = ParentOrNull;
                if (parent == null) return null;
                CubeDimension p = parent.CubeDimensionOrNull;
                if (p == null) return null;
                return p.Attributes.Find(attributeID);
            }
        }

        /// <summary>
        /// Gets a user friendly name.
        /// Could be the object name, or a unique ID of it.
        /// </summary>
        protected internal override string FriendlyName
        {
            get
            {
                DimensionAttribute att = AttributeOrNull;
                // Falls back to the raw ID when the reference cannot be resolved, which is null
                // when no ID is set.
                return (att != null)? att.Name: attributeID;
            }
        }


        /// <summary>
        /// Gets the referenced attribute's key columns. If the sequence of key 
        /// columns in the collection is empty, the key columns in the 
        /// referenced dimension attribute are used instead.
        /// </summary>
        [XmlArrayItem("KeyColumn")]
        [TypeConverter("Microsoft.AnalysisServices.Design.KeyColumnsTypeConverter, Microsoft.AnalysisServices.Design")]
        [XmlArray]
        [MergableProperty(false)] 
        public DataItemCollection KeyColumns 
        { 
            get { return keyColumns; }
        }

        /// <summary>
        /// Gets the key of the object in the collection.
        /// </summary>
        protected internal override string KeyForCollection
        {
            get
            {
                // The collection looks items up by this key, which is why AttributeID is frozen
                // while the object is in a collection.
                return this.AttributeID;
            }
        }

        /// <summary>
        /// Gets the parent measure group dimension.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public MeasureGroupDimension Parent
        {
            get { return ParentOrNull; }
        }

        /// <summary>
        /// Gets the parent cube.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Cube ParentCube
        {
            get
            {
                return ParentCubeOrNull;
            }
        }
        internal Cube ParentCubeOrException
        {
            get
            {
                // The ownership chain is this, then MeasureGroupDimension, MeasureGroup, Cube,
                // Database, Server. Each missing level throws naming the type expected there.
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroupDimension));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return (Cube)ic;
            }
        }
        internal Cube ParentCubeOrNull
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    return null;
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    return null;
                }
                // A missing third level gives null through the cast. A parent of another type
                // fails the cast instead.
                return (Cube)ic.Parent;
            }
        }

        /// <summary>
        /// Gets the parent database. 
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Database ParentDatabase
        {
            get
            {
                return ParentDatabaseOrNull;
            }
        }
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroupDimension));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                return (Database)ic;
            }
        }
        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    return null;
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    return null;
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    return null;
                }
                // The fourth ancestor is the Database. It is null when absent.
                return (Database)ic.Parent;
            }
        }


        /// <summary>
        /// Gets the parent measure group.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public MeasureGroup ParentMeasureGroup
        {
            get
            {
                return ParentMeasureGroupOrNull;
            }
        }
        internal MeasureGroup ParentMeasureGroupOrException
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroupDimension));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }
                return (MeasureGroup)ic;
            }
        }

        internal MeasureGroup ParentMeasureGroupOrNull
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    return null;

                }
                // The grandparent is the MeasureGroup.
                return (MeasureGroup)ic.Parent;
            }
        }

        internal MeasureGroupDimension ParentOrException
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroupDimension));
                }
                return (MeasureGroupDimension)ic;
            }
        }
        internal MeasureGroupDimension ParentOrNull
        {
            get
            {
                // A parent that is not a MeasureGroupDimension fails this cast rather than
                // returning null.
                return (MeasureGroupDimension)base.Parent;
            }
        }

        /// <summary>
        /// Gets the parent server.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Server ParentServer
        {
            get
            {
                return ParentServerOrNull;
            }
        }
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroupDimension));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return (Server)ic;
            }
        }
        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent ic = base.Parent;
                if (ic == null)
                {
                    return null;
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    return null;
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    return null;
                }
                ic = ic.Parent;
                if (ic == null)
                {
                    return null;
                }
                return (Server)ic.Parent;
            }
        }

        /// <summary>
        /// Gets or sets the type of the measure group attribute.
        /// <list type="table">
        ///     <listheader>
        ///         <term>Type Value</term>
        ///         <description>Description</description>
        ///     </listheader>
        ///     <item>
        ///         <term>RegularMeasureGroupAttribute</term>
        ///         <description>The default type.</description>
        ///     </item>
        ///     <item>
        ///         <term>Granularty</term>
        ///         <description>If specified, allows you to reference the measure group
        ///         to a non-default granularity. This involves a DataSlice on the partition, and
        ///         Granularity relationship to for every partition  use in the measure group.</description>
        ///     </item>
        /// </list>
        /// </summary>
        [DefaultValue(MeasureGroupAttributeType.RegularMeasureGroupAttribute)]
        public MeasureGroupAttributeType Type 
        {
            get { return type; }
            // No check is made here. Granularity constraints are enforced only in Validate.
            set { type = value; }
        }

    #endregion
    }
}
