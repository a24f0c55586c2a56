/*
 * Refers, within a perspective, to one measure by its ID. The measure is resolved through the
 * Measures collection of the measure group that the parent PerspectiveMeasureGroup points at. The
 * type can also climb the parent chain from PerspectiveMeasureGroup to Perspective, Cube, Database
 * and Server. Each level comes in two flavours. The OrNull form returns null at the first missing
 * link, and the OrException form throws an exception that names the type of the missing level. The
 * public navigation properties use the OrNull forms. MeasureID is also the collection key, so it
 * is fixed once the item has an owning collection.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
namespace Microsoft.AnalysisServices
{
    [Guid("D739F326-6B36-4683-B859-DE64F230F422")]
    public sealed class PerspectiveMeasure : ModelComponent, ICloneable
    {

        /// <summary>
        /// Holds the measure ID as stored by the MeasureID setter after Utils.Trim. It stays null
        /// when the parameterless constructor is used.
        /// </summary>
        private string measureID;

        public PerspectiveMeasure()
        {
        }

        /// <summary>
        /// Goes through the MeasureID setter, so the ID passes through Utils.Trim. A new object has
        /// no owning collection, so the setter's guard does not fire here.
        /// </summary>
        public PerspectiveMeasure(string measureId)
        {
            this.MeasureID = measureId;
        }

        public PerspectiveMeasure Clone()
        {
            return this.CopyTo(new PerspectiveMeasure());
        }
		
        /// <summary>
        /// Copies the base ModelComponent state first and then the ID. Returns obj so that Clone
        /// can return the result directly. If obj already sits in a collection and holds a
        /// different ID, the MeasureID setter throws.
        /// </summary>
        public PerspectiveMeasure CopyTo(PerspectiveMeasure obj)
        {
            base.CopyTo((ModelComponent)obj);
            obj.MeasureID = this.MeasureID;
            return obj;
        }
		
        /// <summary>
        /// Explicit ICloneable form that does the same copy as Clone but is typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.CopyTo(new PerspectiveMeasure());
        }
		
        /// <summary>
        /// Stops at a failed base validation without checking the reference. Otherwise it fails
        /// whenever MeasureOrNull is null, which happens with no parent, with no resolvable measure
        /// group, or with no measure under the ID. The error message quotes the raw measureID
        /// field.
        /// </summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            if (this.MeasureOrNull == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.Measure, this.measureID, "MeasureID"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the measure's Name when it resolves. Otherwise it falls back to the stored ID, so
        /// an unresolved reference can still be shown.
        /// </summary>
        protected internal override string FriendlyName
        {
            get
            {
                Measure measure = this.MeasureOrNull;
                if (measure == null)
                {
                    return this.measureID;
                }
                return measure.Name;
            }
        }

        /// <summary>
        /// The ID doubles as the lookup key in PerspectiveMeasureCollection. The MeasureID setter
        /// refuses changes while OwningCollection is set.
        /// </summary>
        protected internal override string KeyForCollection
        {
            get { return MeasureID; }
        }

        /// <summary>
        /// Null only when no ID is set. Otherwise it resolves through MeasureOrException, so a
        /// missing parent or measure group throws instead of yielding null.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Measure Measure
        {
            get
            {
                if (this.measureID == null)
                {
                    return null;
                }
                return this.MeasureOrException;
            }
        }

        [XmlElement(IsNullable = false)]
        [ReadOnly(true)]
        public string MeasureID
        {
            get { return this.measureID; }
            // The comparison uses the untrimmed value, so assigning the current value is allowed
            // even inside a collection. Any value that differs before Utils.Trim counts as a
            // change and throws while the item is owned.
            set
            {
                if (value != this.measureID)
                {
                    if (this.OwningCollection != null)
                    {
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("MeasureID", typeof(PerspectiveMeasure).Name));
                    }
                    this.measureID = Utils.Trim(value);
                }
            }
        }

        /// <summary>
        /// Goes through ParentOrException, then MeasureGroupOrException, then the string indexer of
        /// Measures. Each step in the path can raise its own exception.
        /// </summary>
        internal Measure MeasureOrException
        {
            get
            {
                return this.ParentOrException.MeasureGroupOrException.Measures[this.measureID];
            }
        }

        /// <summary>
        /// Returns null at each missing link and ends with Find, which is the lookup Validate and
        /// FriendlyName depend on.
        /// </summary>
        internal Measure MeasureOrNull
        {
            get
            {
                PerspectiveMeasureGroup pmg = this.ParentOrNull;
                if (pmg == null)
                {
                    return null;
                }
                MeasureGroup mg = pmg.MeasureGroupOrNull;
                if (mg == null)
                {
                    return null;
                }
                return mg.Measures.Find(this.measureID);
            }
        }

        /// <summary>
        /// This property and the other public navigation properties wrap the OrNull forms, so an
        /// incomplete chain gives null rather than an exception.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public PerspectiveMeasureGroup Parent
        {
            get
            {
                return this.ParentOrNull;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Cube ParentCube
        {
            get
            {
                return this.ParentCubeOrNull;
            }
        }

        /// <summary>
        /// Climbs three levels: measure group, then perspective, then cube. The exception names the
        /// level that is absent. For example, a measure group with no parent throws naming
        /// Perspective, and no parent at all throws naming PerspectiveMeasureGroup.
        /// </summary>
        internal Cube ParentCubeOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (component != null)
                {
                    component = component.Parent;
                    if (component == null)
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Perspective));
                    }
                    component = component.Parent;
                    if (component == null)
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
                    }
                    return (Cube)component;
                }
                throw Utils.CreateParentMissingException(this, typeof(PerspectiveMeasureGroup));
            }
        }

        /// <summary>
        /// Returns null when the measure group or perspective is missing. The final Parent is cast
        /// directly, so a missing cube also comes back as null.
        /// </summary>
        internal Cube ParentCubeOrNull
        {
            get
            {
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
                return (Cube)component.Parent;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Database ParentDatabase
        {
            get
            {
                return this.ParentDatabaseOrNull;
            }
        }

        /// <summary>
        /// The same walk as ParentCubeOrException extended to a fourth level. A cube with no parent
        /// throws naming Database.
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (component != null)
                {
                    component = component.Parent;
                    if (component == null)
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Perspective));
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
                throw Utils.CreateParentMissingException(this, typeof(PerspectiveMeasureGroup));
            }
        }

        /// <summary>
        /// Four steps up; the first two missing links return null early, and the last two fall out
        /// of the final cast.
        /// </summary>
        internal Database ParentDatabaseOrNull
        {
            get
            {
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
                return (Database)component.Parent;
            }
        }

        /// <summary>
        /// Throws naming PerspectiveMeasureGroup when the item is detached. MeasureOrException
        /// relies on this property.
        /// </summary>
        internal PerspectiveMeasureGroup ParentOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (component == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(PerspectiveMeasureGroup));
                }
                return (PerspectiveMeasureGroup)component;
            }
        }

        /// <summary>
        /// A plain cast of base.Parent, which gives null when the item is detached.
        /// </summary>
        internal PerspectiveMeasureGroup ParentOrNull
        {
            get
            {
                return (PerspectiveMeasureGroup)base.Parent;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Perspective ParentPerspective
        {
            get
            {
                return this.ParentPerspectiveOrNull;
            }
        }

        /// <summary>
        /// Two levels up. A measure group with no perspective throws naming Perspective.
        /// </summary>
        internal Perspective ParentPerspectiveOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (component != null)
                {
                    component = component.Parent;
                    if (component == null)
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Perspective));
                    }
                    return (Perspective)component;
                }
                throw Utils.CreateParentMissingException(this, typeof(PerspectiveMeasureGroup));
            }
        }

        /// <summary>
        /// Returns null when detached. Otherwise it casts the measure group's parent, which is null
        /// when that group has no perspective.
        /// </summary>
        internal Perspective ParentPerspectiveOrNull
        {
            get
            {
                IModelComponent parent = base.Parent;
                if (parent == null)
                {
                    return null;
                }
                return (Perspective)parent.Parent;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Server ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }

        /// <summary>
        /// The longest walk: measure group, perspective, cube, database, server. Each missing level
        /// throws an exception naming its type.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (component != null)
                {
                    component = component.Parent;
                    if (component == null)
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Perspective));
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
                throw Utils.CreateParentMissingException(this, typeof(PerspectiveMeasureGroup));
            }
        }

        /// <summary>
        /// Five steps up. The final cast yields null when the database has no server.
        /// </summary>
        internal Server ParentServerOrNull
        {
            get
            {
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
