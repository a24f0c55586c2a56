/*
 * Represents a KPI that belongs to a cube and holds its MDX-style expression strings (value, goal,
 * status, trend, weight), graphic names, display folder, time member, parent KPI reference,
 * associated measure group ID and translations. Navigation climbs the model tree from the KPI to
 * the cube, then the database, then the server through successive Parent links; each level has a
 * variant that returns null and one that throws when a link is missing. Validate adds edition,
 * measure group and required-value checks on top of the base checks. BeforeRemove strips the KPI
 * from the cube's perspectives, and Clone and CopyTo duplicate every property into another
 * instance.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.Serialization;
    using Microsoft.AnalysisServices;

    /// <summary>
    /// The fixed GUID gives the class a stable COM identity through the interop attribute.
    /// </summary>
    [Guid("8627F50A-070E-4501-86E0-1BB6CA124473")]
    public sealed class Kpi : NamedComponent, ICloneable
    {
        /// <summary>
        /// Holds the trimmed ID, which is later looked up in the parent cube's MeasureGroups; null
        /// means the KPI has no associated measure group.
        /// </summary>
        private string associatedMeasureGroupID;
        private string currentTimeMember;
        private string displayFolder;
        private string goal;
        private string parentKpiID;
        private string status;
        private string statusGraphic;
        /// <summary>
        /// Created once in Initialize and never replaced, because Translations has no setter;
        /// copies go into the target's own collection.
        /// </summary>
        private TranslationCollection translations;
        private string trend;
        private string trendGraphic;
        private string valueExpression;
        private string weight;

        /// <summary>
        /// Both constructors call Initialize, so Translations is never null after construction.
        /// </summary>
        public Kpi()
        {
            this.Initialize();
        }

        public Kpi(string name, string id) : base(name, id)
        {
            this.Initialize();
        }

        /// <summary>
        /// Removes this KPI by ID from every perspective of the parent cube, so no perspective
        /// keeps an entry for a KPI that is leaving the cube. A detached KPI has no perspectives to
        /// clean and returns at once; cleanUp is not used here.
        /// </summary>
        protected internal override void BeforeRemove(bool cleanUp)
        {
            Cube parentOrNull = this.ParentOrNull;
            if (parentOrNull == null)
            {
                return;
            }
            // The ID is read once before the loop and reused for every perspective.
            string id = base.ID;
            foreach (Perspective perspective in parentOrNull.Perspectives)
            {
                perspective.Kpis.Remove(id, true, false);
            }
        }

        public Kpi Clone()
        {
            return this.CopyTo(new Kpi());
        }

        /// <summary>
        /// Copies the base state first, then the translations, then each property; it returns obj
        /// so Clone can build and return the copy in one expression. The two ID setters trim again
        /// on assignment.
        /// </summary>
        public Kpi CopyTo(Kpi obj)
        {
            base.CopyTo(obj);
            // Translations is get-only, so entries are copied into obj's existing collection
            // instead of sharing this one.
            this.Translations.CopyTo(obj.Translations);
            obj.DisplayFolder = this.DisplayFolder;
            obj.AssociatedMeasureGroupID = this.AssociatedMeasureGroupID;
            obj.Value = this.Value;
            obj.Goal = this.Goal;
            obj.Status = this.Status;
            obj.Trend = this.Trend;
            obj.Weight = this.Weight;
            obj.TrendGraphic = this.TrendGraphic;
            obj.StatusGraphic = this.StatusGraphic;
            obj.CurrentTimeMember = this.CurrentTimeMember;
            obj.ParentKpiID = this.ParentKpiID;
            return obj;
        }

        private void Initialize()
        {
            this.translations = new TranslationCollection(this);
        }

        /// <summary>
        /// The explicit ICloneable implementation mirrors Clone but returns object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.CopyTo(new Kpi());
        }

        /// <summary>
        /// Fails fast when the base checks fail, without running the KPI checks. Otherwise it
        /// succeeds only if it added no new errors. For example, if errors already holds 2 entries
        /// and a Standard-edition server sees translations, the count becomes 3 and the result is
        /// false.
        /// </summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            // The snapshot matters because errors may already hold entries for other objects, and
            // success is judged only on errors added here.
            int count = errors.Count;
            if (Utils.IsStandardEdition(serverEdition) && (this.Translations.Count > 0))
            {
                errors.Add(this, ValidationSR.Translation_NotAllow);
            }
            string associatedMeasureGroupID = this.AssociatedMeasureGroupID;
            // The check runs only when an ID is set, and it uses the null-returning lookup so it
            // reports an error instead of throwing. A KPI not yet attached to a cube also gets
            // this error.
            if (associatedMeasureGroupID != null)
            {
                if (this.AssociatedMeasureGroupOrNull == null)
                {
                    errors.Add(this, ValidationSR.Kpi_AssociatedMeasureGroupIsUnknown(associatedMeasureGroupID));
                }
            }
            // Value is the only expression that is required; Goal, Status, Trend and Weight may
            // stay unset.
            if (Utils.Trim(this.Value) == null)
            {
                errors.Add(this, ValidationSR.Kpi_Value_Missing);
            }
            return (count == errors.Count);
        }

        /// <summary>
        /// Returns null when no ID is set. Otherwise it goes through ParentOrException, so an ID on
        /// a KPI with no parent cube throws instead of returning null.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public MeasureGroup AssociatedMeasureGroup
        {
            get
            {
                if (this.associatedMeasureGroupID != null)
                {
                    return this.AssociatedMeasureGroupOrException;
                }
                return null;
            }
        }

        [ReadOnly(true), XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_Kpi_AssociatedMeasureGroupID")]
        public string AssociatedMeasureGroupID
        {
            get
            {
                return this.associatedMeasureGroupID;
            }

            set
            {
                this.associatedMeasureGroupID = Utils.Trim(value);
            }
        }

        /// <summary>
        /// Uses the MeasureGroups indexer, unlike AssociatedMeasureGroupOrNull, which calls Find.
        /// </summary>
        internal MeasureGroup AssociatedMeasureGroupOrException
        {
            get
            {
                return this.ParentOrException.MeasureGroups[this.associatedMeasureGroupID];
            }
        }

        /// <summary>
        /// Returns null when the ID is unset or the KPI has no parent cube; otherwise it returns
        /// whatever Find yields for the ID.
        /// </summary>
        internal MeasureGroup AssociatedMeasureGroupOrNull
        {
            get
            {
                string associatedMeasureGroupID = this.AssociatedMeasureGroupID;
                if (associatedMeasureGroupID != null)
                {
                    Cube parentOrNull = this.ParentOrNull;
                    if (parentOrNull != null)
                    {
                        return parentOrNull.MeasureGroups.Find(associatedMeasureGroupID);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Stored as given, without the trimming applied to the ID properties.
        /// </summary>
        [ReadOnly(true), XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_Kpi_CurrentTimeMember")]
        public string CurrentTimeMember
        {
            get
            {
                return this.currentTimeMember;
            }

            set
            {
                this.currentTimeMember = value;
            }
        }

        /// <summary>
        /// Unlike most properties here, this one carries no ReadOnly attribute, so it stays
        /// editable in a property grid. The type converter is named by string and resolved only
        /// where that design assembly is loaded.
        /// </summary>
        [XmlElement(IsNullable=false), TypeConverter("Microsoft.AnalysisServices.Design.DisplayFolderConverter, Microsoft.AnalysisServices.Design"), LocalizedCategory("PropertyCategory_Advanced"), LocalizedDescription("PropertyDescription_Kpi_DisplayFolder")]
        public string DisplayFolder
        {
            get
            {
                return this.displayFolder;
            }

            set
            {
                this.displayFolder = value;
            }
        }

        [ReadOnly(true), XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_Kpi_Goal")]
        public string Goal
        {
            get
            {
                return this.goal;
            }

            set
            {
                this.goal = value;
            }
        }

        /// <summary>
        /// Uses the null-returning variant, so reading Parent on a detached KPI gives null instead
        /// of throwing.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Cube Parent
        {
            get
            {
                return this.ParentOrNull;
            }
        }

        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get
            {
                return this.ParentDatabaseOrNull;
            }
        }

        /// <summary>
        /// Climbs two levels and names the missing type, Cube or Database, in the exception at
        /// whichever level breaks. A grandparent that is not a Database fails the cast.
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent modelComponent = base.Parent;
                if (modelComponent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                modelComponent = modelComponent.Parent;
                if (modelComponent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                return (Database) modelComponent;
            }
        }

        /// <summary>
        /// Returns null only when the direct parent is missing. A missing grandparent also yields
        /// null through the cast, without a separate check.
        /// </summary>
        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent modelComponent = base.Parent;
                if (modelComponent == null)
                {
                    return null;
                }
                return (Database) modelComponent.Parent;
            }
        }

        /// <summary>
        /// Trimmed like AssociatedMeasureGroupID, but Validate never checks that it names an
        /// existing KPI.
        /// </summary>
        [XmlElement(IsNullable=false), ReadOnly(true), LocalizedDescription("PropertyDescription_Kpi_ParentKpiID")]
        public string ParentKpiID
        {
            get
            {
                return this.parentKpiID;
            }

            set
            {
                this.parentKpiID = Utils.Trim(value);
            }
        }

        /// <summary>
        /// Throws the parent-missing exception for Cube when detached. A parent of another type
        /// fails the cast.
        /// </summary>
        internal Cube ParentOrException
        {
            get
            {
                IModelComponent modelComponent = base.Parent;
                if (modelComponent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return (Cube) modelComponent;
            }
        }

        /// <summary>
        /// The direct cast keeps null as null but throws if the parent is not a Cube.
        /// </summary>
        internal Cube ParentOrNull
        {
            get
            {
                return (Cube) base.Parent;
            }
        }

        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }

        /// <summary>
        /// Climbs three levels, from cube to database to server, and throws at the first missing
        /// link with the type expected there.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent modelComponent = base.Parent;
                if (modelComponent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                modelComponent = modelComponent.Parent;
                if (modelComponent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                modelComponent = modelComponent.Parent;
                if (modelComponent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return (Server) modelComponent;
            }
        }

        /// <summary>
        /// Returns null at the first missing link; the final cast turns a null server level into
        /// null as well.
        /// </summary>
        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent modelComponent = base.Parent;
                if (modelComponent == null)
                {
                    return null;
                }
                modelComponent = modelComponent.Parent;
                if (modelComponent == null)
                {
                    return null;
                }
                return (Server) modelComponent.Parent;
            }
        }

        [XmlElement(IsNullable=false), ReadOnly(true), LocalizedDescription("PropertyDescription_Kpi_Status")]
        public string Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
            }
        }

        [ReadOnly(true), XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_Kpi_StatusGraphic")]
        public string StatusGraphic
        {
            get
            {
                return this.statusGraphic;
            }

            set
            {
                this.statusGraphic = value;
            }
        }

        /// <summary>
        /// Serialized as an XML array but hidden from the property grid; only the collection's
        /// contents can change.
        /// </summary>
        [XmlArray, Browsable(false)]
        public TranslationCollection Translations
        {
            get
            {
                return this.translations;
            }
        }

        [ReadOnly(true), LocalizedDescription("PropertyDescription_Kpi_Trend"), XmlElement(IsNullable=false)]
        public string Trend
        {
            get
            {
                return this.trend;
            }

            set
            {
                this.trend = value;
            }
        }

        [LocalizedDescription("PropertyDescription_Kpi_TrendGraphic"), ReadOnly(true), XmlElement(IsNullable=false)]
        public string TrendGraphic
        {
            get
            {
                return this.trendGraphic;
            }

            set
            {
                this.trendGraphic = value;
            }
        }

        /// <summary>
        /// Backs onto valueExpression; this is the expression Validate requires to be non-empty
        /// after trimming.
        /// </summary>
        [ReadOnly(true), LocalizedDescription("PropertyDescription_Kpi_Value"), XmlElement(IsNullable=false)]
        public string Value
        {
            get
            {
                return this.valueExpression;
            }

            set
            {
                this.valueExpression = value;
            }
        }

        [XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_Kpi_Weight"), ReadOnly(true)]
        public string Weight
        {
            get
            {
                return this.weight;
            }

            set
            {
                this.weight = value;
            }
        }
    }
}
