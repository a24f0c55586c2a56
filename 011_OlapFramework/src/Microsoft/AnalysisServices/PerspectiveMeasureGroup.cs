/*
 * Represents a cube measure group that is included in a perspective, referenced by its ID, along
 * with the perspective's measures for that group. The measure group and the perspective, cube,
 * database and server above it are all reached by walking Parent links upward. Each lookup comes
 * in an OrNull form, which returns null when a link is missing, and an OrException form, which
 * throws and names the first missing ancestor type. Because the ID is also the key in the owning
 * collection, it can only be changed while the object is outside a collection. Validation first
 * checks that the ID resolves to a measure group in the parent cube, and only then validates each
 * perspective measure.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.InteropServices;


namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents a measure group in a perspective.</summary>
    [Guid("DB17C295-0EBA-45c7-B426-EBC4E3C193DB")]
    public sealed class PerspectiveMeasureGroup : ModelComponent, ICloneable
    {
        /// <summary>
        /// Holds the collection key and the measure group reference; it stays null until it is
        /// assigned through MeasureGroupID.
        /// </summary>
        string measureGroupID;
        /// <summary>
        /// Created once in Initialize with this object as its owner and never replaced, so Measures
        /// always returns the same instance.
        /// </summary>
        PerspectiveMeasureCollection measures;


        /// <summary>
        /// Initializes a new instance of PerspectiveMeasureGroup.</summary>
        public PerspectiveMeasureGroup()
        {
            // Both constructors must call Initialize, because CopyTo and Validate use Measures
            // without checking it for null.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of PerspectiveMeasureGroup.</summary>
        /// <param name="measureGroupId">ID of the measure group being added to the perspective.</param>
        public PerspectiveMeasureGroup(string measureGroupId)
        {
            Initialize();
            
            // Goes through the property setter so the value gets the same Utils.Trim treatment; a
            // new object has no OwningCollection, so the setter cannot throw here.
            MeasureGroupID = measureGroupId;
        }

        /// <summary>
        /// Copies PerspectiveMeasureGroup object.</summary>
        /// <returns>A deep copy of PerspectiveMeasureGroup object.</returns>
        public PerspectiveMeasureGroup Clone()
        {
            return CopyTo(new PerspectiveMeasureGroup());
        }

        /// <summary>
        /// Copies PerspectiveMeasureGroup object.</summary>
        /// <param name="obj">PerspectiveMeasureGroup object to which the values are copied.</param>
        /// <returns>Destination PerspectiveMeasureGroup object.</returns>
        public PerspectiveMeasureGroup CopyTo(PerspectiveMeasureGroup obj)
        {
            // Copies the ModelComponent state first, then the ID, then the measures into the
            // destination's existing collection.
            base.CopyTo(obj);
            // Goes through the setter, so the call throws if obj is already in a collection and
            // has a different ID; Clone avoids this by passing a fresh object.
            obj.MeasureGroupID = MeasureGroupID;
            Measures.CopyTo(obj.Measures);

            return obj;
        }

        void Initialize()
        {
            measures = new PerspectiveMeasureCollection(this);
        }

        /// <summary>
        /// Explicit ICloneable implementation; it does the same work as the public typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return CopyTo(new PerspectiveMeasureGroup());
        }

        #region Validation

        /// <summary>
        /// Validates current PerspectiveMeasureGroup.</summary>
        /// <param name="errors">Collection where warnings and errors are reported.</param>
        /// <param name="includeDetailedErrors">If true, detailed validation errors are reported.</param>
        /// <param name="serverEdition">Server edition for analyzing Alter dependencies.</param>
        /// <returns>True, if validation succeeds, false otherwise.</returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            // If base validation fails, this returns at once and the measures are never validated.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
                return false;

            // The result depends on whether new entries appear in errors, not on what each
            // measure's Validate returns: one entry added by any measure makes this method return
            // false.
            int countBefore = errors.Count;

            // Null when there is no perspective, no cube, or no group with this ID in the cube;
            // the invalid reference is reported and the measures are skipped.
            if (MeasureGroupOrNull == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.MeasureGroup, measureGroupID, "MeasureGroupID"));
                return false;
            }

            foreach (PerspectiveMeasure measure in Measures)
                measure.Validate(errors, includeDetailedErrors, serverEdition);

            return (countBefore == errors.Count);
        }
        #endregion
        
        /// <summary>
        /// Falls back to the raw ID when the group cannot be resolved, for example while this
        /// object is detached from a cube.
        /// </summary>
        internal protected override string FriendlyName
        {
            get
            {
                MeasureGroup mg = MeasureGroupOrNull;

                if (mg == null)
                    return measureGroupID;

                return mg.Name;
            }
        }

        /// <summary>
        /// The ID is the collection key, which is why the MeasureGroupID setter refuses changes
        /// while the object is in a collection.
        /// </summary>
        internal protected override string KeyForCollection
        {
            get
            {
                return MeasureGroupID;
            }
        }

        /// <summary>
        /// Specifies the referenced measure group.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public MeasureGroup MeasureGroup
        {
            get
            {
                // Returns null only when the ID is unset; otherwise the lookup goes through
                // MeasureGroupOrException, which throws when the perspective or cube parent is
                // missing.
                if (measureGroupID == null)
                    return null;

                return MeasureGroupOrException;
            }
        }

        /// <summary>
        /// Specifies the ID of the measure group</summary>
        [ReadOnly(true)]
        [XmlElementAttribute(IsNullable=false)]
        public string MeasureGroupID
        {
            get
            {
                return measureGroupID;
            }

            set
            {
                // Assigning the current value does nothing, even while the object is in a
                // collection; this comparison uses the untrimmed value.
                if (value != measureGroupID)
                {
                    // Changing the key of an item that is already in a collection would leave the
                    // collection keyed by a stale ID.
                    if (OwningCollection != null)
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("MeasureGroupID", typeof(PerspectiveMeasureGroup).Name));

                    measureGroupID = Utils.Trim(value);
                }
            }
        }

        internal MeasureGroup MeasureGroupOrException
        {
            get
            {
                // Uses the cube's string indexer, whereas MeasureGroupOrNull uses Find, so these
                // two lookups can differ when the group is absent.
                return ParentCubeOrException.MeasureGroups[measureGroupID];
            }
        }

        internal MeasureGroup MeasureGroupOrNull
        {
            get
            {
                Cube parentCube = ParentCubeOrNull;

                if (parentCube == null)
                    return null;

                return parentCube.MeasureGroups.Find(measureGroupID);
            }
        }

        /// <summary>
        /// List of the measures being used by the measure group</summary>
        [XmlArrayAttribute]
        [XmlArrayItem("Measure")]
        [Browsable(false)]
        public PerspectiveMeasureCollection Measures
        {
            get
            {
                return measures;
            }
        }

        /// <summary>
        /// Parent perspective.</summary>
        [Browsable(false)]
        [XmlIgnore]
        public Perspective Parent
        {
            get
            {
                return ParentOrNull;
            }
        }

        /// <summary>
        /// Parent cube.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Cube ParentCube
        {
            get
            {
                return ParentCubeOrNull;
            }
        }

        /// <summary>
        /// Walks exactly two levels up, from perspective to cube; the exception names the first
        /// level that is missing.
        /// </summary>
        internal Cube ParentCubeOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                parent = parent.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                // A grandparent that is not a Cube would fail this cast with InvalidCastException,
                // not with the missing-parent exception.
                return (Cube)parent;
            }
        }

        internal Cube ParentCubeOrNull
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    return null;

                // Returns null both when there is no perspective and when the perspective has no
                // parent, because casting a null reference yields null.
                return (Cube)parent.Parent;
            }
        }

        /// <summary>
        /// Parent database.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Database ParentDatabase
        {
            get
            {
                return ParentDatabaseOrNull;
            }
        }

        /// <summary>
        /// Three levels up, from perspective to cube to database; for example, a perspective with
        /// no cube throws naming Cube.
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                parent = parent.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                parent = parent.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                return (Database)parent;
            }
        }

        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    return null;

                parent = parent.Parent;

                if (parent == null)
                    return null;

                // Casting null yields null, so a cube with no parent gives null rather than an
                // exception.
                return (Database)parent.Parent;
            }
        }

        internal Perspective ParentOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                return (Perspective)parent;
            }
        }

        internal Perspective ParentOrNull
        {
            get
            {
                // Casting a null base.Parent yields null, so this never throws for a detached
                // object.
                return (Perspective)base.Parent;
            }
        }

        /// <summary>
        /// Parent server.</summary>
        [XmlIgnore]
        [Browsable(false)]
        public Server ParentServer
        {
            get
            {
                return ParentServerOrNull;
            }
        }

        /// <summary>
        /// Four levels up, to the server; each missing link throws naming the type expected at that
        /// level.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                parent = parent.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                parent = parent.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                parent = parent.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Server));

                return (Server)parent;
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    return null;

                parent = parent.Parent;

                if (parent == null)
                    return null;

                parent = parent.Parent;

                if (parent == null)
                    return null;

                // As with the other OrNull lookups, a missing database parent comes back as null
                // through the cast.
                return (Server)parent.Parent;
            }
        }
    }
}
