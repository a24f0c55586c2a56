/*
 * Stores settings for one calculation that is identified by its CalculationReference: format
 * string, colours, font, solve order, visibility, language, display folder, description and
 * translations. The object is a model component whose parent chain runs MdxScript, Cube, Database,
 * Server. CalculationReference is the key the owning collection uses, so it cannot be changed
 * while the object is in a collection. Every constructor calls Initialize first, so the
 * translation collection exists before any property is set, and Clone, CopyTo and Validate depend
 * on that. The Parent* properties walk up the chain: the OrNull forms return null at the first
 * gap, and the OrException forms throw an exception naming the missing type.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Web;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.AnalysisServices;

namespace  Microsoft.AnalysisServices
{
    [Guid("B76F2594-6867-4e8a-B314-FA8372C31760")]
    sealed public class CalculationProperty : ModelComponent, ICloneable
    {
        /// <summary>
        /// Most string settings pass through Utils.Trim in their setters. Description is the
        /// exception and is stored exactly as given.
        /// </summary>
        private string associatedMeasureGroupID;
        private string backColor;
        private string calculationReference;
        private CalculationType calculationType;
        private string description;
        private string displayFolder;
        private string fontFlags;
        private string fontName;
        private string fontSize;
        private string foreColor;
        private string formatString;
        private int language;
        private string nonEmptyBehavior;
        private int solveOrder;
        /// <summary>
        /// Assigned only in Initialize, with this object passed as its owner, and exposed without a
        /// setter. CopyTo copies entries into the target's own collection rather than handing the
        /// target this one.
        /// </summary>
        private TranslationCollection translations;
        private bool visible;

        public CalculationProperty()
        {
            Initialize();
        }
        /// <summary>
        /// The reference is assigned through the property after Initialize, so it goes through
        /// Utils.Trim like any later assignment.
        /// </summary>
        public CalculationProperty(string calculationReference)
        {
            Initialize();
            this.CalculationReference = calculationReference;
        }
        public CalculationProperty(string calculationReference, CalculationType type)
        {
            Initialize();
            this.CalculationReference = calculationReference;
            this.CalculationType = type;
        }
        /// <summary>
        /// Builds a new instance and fills it through CopyTo, so a clone carries exactly what
        /// CopyTo copies, including the base ModelComponent state.
        /// </summary>
        public CalculationProperty Clone()
        {
            return (CalculationProperty) this.CopyTo(new CalculationProperty());
        }

        /// <summary>
        /// Copies base state first, then each setting through the target's public setters, so the
        /// target re-trims string values. Because CalculationReference is assigned through its
        /// setter, the call throws if the target is already in a collection and holds a different
        /// reference. Translations are copied into the target's existing collection, and the target
        /// is returned.
        /// </summary>
        public CalculationProperty CopyTo(CalculationProperty obj)
        {
            base.CopyTo(obj);

            obj.CalculationReference = this.CalculationReference;
            obj.CalculationType = this.CalculationType;
            this.Translations.CopyTo(obj.Translations);
            obj.Language = this.Language;
            obj.Description = this.Description;
            obj.Visible = this.Visible;
            obj.SolveOrder = this.SolveOrder;
            obj.FormatString = this.FormatString;
            obj.ForeColor = this.ForeColor;
            obj.BackColor = this.BackColor;
            obj.FontName = this.FontName;
            obj.FontSize = this.FontSize;
            obj.FontFlags = this.FontSize;
            obj.FontFlags = this.FontFlags;
            obj.NonEmptyBehavior = this.NonEmptyBehavior;
            obj.AssociatedMeasureGroupID = this.AssociatedMeasureGroupID;
            obj.DisplayFolder = this.DisplayFolder;

            return obj;
        }

        /// <summary>
        /// Called first by every constructor. Without it, Translations would be null and CopyTo and
        /// Validate would fail when they dereference it.
        /// </summary>
        private void Initialize()
        {
            this.translations = new TranslationCollection(this);
		}

        /// <summary>
        /// The explicit ICloneable implementation forwards to the typed Clone, so callers using the
        /// interface get the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Stops with false if base validation fails. Otherwise it records the error count before
        /// its own checks and returns true only if none were added, so earlier errors from other
        /// objects do not affect the result. Example: errors holds 2 entries, the edition is
        /// standard and there is 1 translation, so the count becomes 3 and the method returns
        /// false.
        /// </summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition)) { return false; }

            int originalCount = errors.Count;

            if (Utils.IsStandardEdition(serverEdition))
            {
                if (this.Translations.Count > 0)
                {
                    errors.Add(this, ValidationSR.Translation_NotAllow);
                }
            }
            return originalCount == errors.Count;
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_AssociatedMeasureGroupID"),
        XmlElement(IsNullable = false)]
        public string AssociatedMeasureGroupID
        {
            get { return associatedMeasureGroupID; }
            set { associatedMeasureGroupID = Utils.Trim(value); }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_BackColor"),
        XmlElement(IsNullable = false)]
        public string BackColor
        {
            get { return backColor; }
            set { backColor = Utils.Trim(value); }
        }

        // Calculation name
        [LocalizedDescription("PropertyDescription_CalculationProperty_CalculationReference"),
        XmlElement(IsNullable = false)]
        public string CalculationReference
        {
            get { return calculationReference; }
            // Compares the raw incoming value with the stored one, which was trimmed when it was
            // stored. Assigning an equal value does nothing even inside a collection. A different
            // value throws InvalidOperationException while OwningCollection is set, because
            // KeyForCollection returns this value.
            set
            {
                if (value != calculationReference)
                {
                    if (base.OwningCollection != null)
                    {
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection(
                                                            "CalculationReference",
                                                            typeof(CalculationProperty).Name));
                    }
                    calculationReference = Utils.Trim(value);
                }
			}
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_CalculationType")]
        public CalculationType CalculationType
        {
            get { return calculationType; }
            set { calculationType = value; }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_Description"),
        XmlElement(IsNullable = false)]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_DisplayFolder"),
        XmlElement(IsNullable = false)]
        public string DisplayFolder
        {
            get { return displayFolder; }
            set { displayFolder = Utils.Trim(value); }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_FontFlags"),
        XmlElement(IsNullable = false)]
        public string FontFlags
        {
            get { return fontFlags; }
            set { fontFlags = Utils.Trim(value); }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_FontName"),
        XmlElement(IsNullable = false)]
        public string FontName
        {
            get { return fontName; }
            set { fontName = Utils.Trim(value); }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_FontSize"),
        XmlElement(IsNullable = false)]
        public string FontSize
        {
            get { return fontSize; }
            set { fontSize = Utils.Trim(value); }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_ForeColor"),
        XmlElement(IsNullable = false)]
        public string ForeColor
        {
            get { return foreColor; }
            set { foreColor = Utils.Trim(value); }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_FormatString"),
        XmlElement(IsNullable = false)]
        public string FormatString
        {
            get { return formatString; }
            set { formatString = Utils.Trim(value); }
        }

        protected internal override string FriendlyName
        {
            get { return this.calculationReference; }
        }

        /// <summary>
        /// The owning collection keys this object by its CalculationReference, and FriendlyName
        /// above returns the same field.
        /// </summary>
        protected internal override string KeyForCollection
        {
            get { return this.CalculationReference; }
        }

        /// <summary>
        /// XmlSerializer leaves out a value equal to DefaultValue when writing. The attribute does
        /// not initialise the field, which starts at the CLR default of 0.
        /// </summary>
        [LocalizedDescription("PropertyDescription_CalculationProperty_Language"),
        DefaultValue(0)]
        public int Language
        {
            get { return language; }
            set { language = value; }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_NonEmptyBehavior"),
        XmlElement(IsNullable = false)]
        public string NonEmptyBehavior
        {
            get { return nonEmptyBehavior; }
            set { nonEmptyBehavior = Utils.Trim(value); }
        }

        /// <summary>
        /// ParentOrNull casts base.Parent to MdxScript, so a parent of any other type raises
        /// InvalidCastException.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public MdxScript Parent
        {
            get { return this.ParentOrNull; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Cube ParentCube { get { return this.ParentCubeOrNull; } }


        /// <summary>
        /// Goes two levels up, through the MdxScript to its Cube. It throws naming MdxScript when
        /// there is no parent at all, and naming Cube when the script has no parent.
        /// </summary>
        internal Cube ParentCubeOrException 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj != null) 
                {
                    obj = obj.Parent;
                    if (obj == null) 
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
                    }
                    return (Cube) obj;
                }
                throw Utils.CreateParentMissingException(this, typeof(MdxScript));
            }
        }

        /// <summary>
        /// Returns null only when there is no MdxScript. The script's parent is cast directly, and
        /// a null parent casts to null.
        /// </summary>
        internal Cube ParentCubeOrNull 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj == null) 
                {
                    return null;
                }
                return (Cube)  (obj.Parent);
            }
        }

        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return this.ParentDatabaseOrNull; }
        }

        /// <summary>
        /// Goes three levels up (script, cube, database), and each missing level throws an
        /// exception naming that level's type.
        /// </summary>
        internal Database ParentDatabaseOrException 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj != null) 
                {
                    obj = obj.Parent;
                    if (obj == null) 
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
                    }
                    obj = obj.Parent;
                    if (obj == null) 
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Database));
                    }
                    return  (Database) obj;
                }
                throw Utils.CreateParentMissingException(this, (typeof(MdxScript)));
            }
        }


        /// <summary>
        /// Returns null at the first missing link among script, cube and database.
        /// </summary>
        internal Database ParentDatabaseOrNull 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj == null) 
                {
                    return null;
                }
                obj = obj.Parent;
                if (obj == null) 
                {
                    return null;
                }
                return (Database) obj.Parent;
            }
        }

        /// <summary>
        /// Goes one level up and throws naming MdxScript when the object has no parent.
        /// </summary>
        internal MdxScript ParentOrException 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj != null) 
                {
                    return (MdxScript) obj;
                }
                throw Utils.CreateParentMissingException(this, typeof(MdxScript));
            }
        }

        internal MdxScript ParentOrNull
        {
            get { return (MdxScript) base.Parent; }
        }

        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return this.ParentServerOrNull; }
        }

        /// <summary>
        /// Goes four levels up to the Server, and the exception names the first missing level among
        /// MdxScript, Cube, Database and Server.
        /// </summary>
        internal Server ParentServerOrException 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj != null) 
                {
                    obj = obj.Parent;
                    if (obj == null) 
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
                    }
                    obj = obj.Parent;
                    if (obj == null) 
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Database));
                    }
                    obj = obj.Parent;
                    if (obj == null) 
                    {
                        throw Utils.CreateParentMissingException(this, typeof(Server));
                    }
                    return (Server) obj;
                }
                throw Utils.CreateParentMissingException(this, typeof(MdxScript));
            }
        }

        /// <summary>
        /// Returns null at the first missing link on the way up to the Server.
        /// </summary>
        internal Server ParentServerOrNull 
        {
            get
            {
                IModelComponent obj = base.Parent;
                if (obj == null) 
                {
                    return null;
                }
                obj = obj.Parent;
                if (obj == null) 
                {
                    return null;
                }
                obj = obj.Parent;
                if (obj == null) 
                {
                    return null;
                }
                return (Server) obj.Parent;
            }
        }

        [LocalizedDescription("PropertyDescription_CalculationProperty_SolveOrder"),
        DefaultValue(0)]
        public int SolveOrder
        {
            get { return solveOrder; }
            set { solveOrder = value; }
        }

        /// <summary>
        /// Has no setter, so the collection object stays the same for the life of this instance and
        /// callers change only its contents.
        /// </summary>
        [Browsable(false), XmlElement(IsNullable = false)]
        public TranslationCollection Translations 
        {
            get { return translations; }
        }

        /// <summary>
        /// As with Language, DefaultValue(false) only affects serialization. The field starts false
        /// by CLR default.
        /// </summary>
        [LocalizedDescription("PropertyDescription_CalculationProperty_Visible"),
        DefaultValue(false)]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
