/*
 * Defines the abstract base for cube actions. It holds the caption, target, condition, invocation,
 * application and type settings, a translation collection, and the validation and copy logic that
 * its subclasses share. An action sits under a Cube, which sits under a Database and then a
 * Server, and the Parent* accessors climb that chain one IModelComponent.Parent step at a time.
 * Each level has an OrNull form that returns null at the first missing link and an OrException
 * form that throws, naming the type that was missing. Clone is left to subclasses, which can build
 * a new instance and pass it to the protected CopyTo.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Xml.Serialization;

    /// <include file='doc\Action.uex' path='docs/doc[@for="Action"]/*' />
    [Guid("346F355E-6A1D-4326-A7EE-EC1D99BD62A1")]
    [XmlInclude(typeof(Microsoft.AnalysisServices.ReportAction))]
    [XmlInclude(typeof(Microsoft.AnalysisServices.DrillThroughAction))]
    [XmlInclude(typeof(Microsoft.AnalysisServices.StandardAction))]
    public abstract class Action : NamedComponent, ICloneable
    {
        /// <summary>
        /// Plain backing fields for the public properties; no setter checks or converts its value,
        /// so any value, including null, is stored as given.
        /// </summary>
        private String         application;
        private String         caption;
        private bool           captionIsMdx;
        private String         condition;
        private ActionInvocation invocation;
        private String         target;
        private ActionTargetType targetType;
        private TranslationCollection translations;
        private ActionType         type;

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Action"]/*' />
        protected Action()
        {
            // Both constructors set type to Proprietary and call Initialize, so every instance
            // starts with that type and a non-null Translations collection; invocation is left at
            // the enum's default value.
            type = ActionType.Proprietary;
            Initialize();
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Action1"]/*' />
        protected Action(String name, string id) : base(name, id)
        {
            // Same setup as the parameterless constructor, after base(name, id) has run.
            type = ActionType.Proprietary;
            Initialize();
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Clone"]/*' />
        public abstract Action Clone();

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.CopyTo"]/*' />
        protected Action CopyTo(Action obj)
        {
            // Inherited NamedComponent state is copied first, then each Action setting.
            // Translations go through the collection's CopyTo into obj's own Translations, which
            // has no setter, so obj keeps its own collection object. Returning obj lets a subclass
            // Clone end with a single CopyTo call.
            base.CopyTo(obj);
            obj.Caption = Caption;
            obj.CaptionIsMdx = CaptionIsMdx;
            this.Translations.CopyTo((ModelComponentCollection)obj.Translations);        
            obj.TargetType = TargetType;
            obj.Target     = Target;
            obj.Condition  = Condition;
            obj.Type       = Type;
            obj.Invocation = Invocation;
            obj.Application= Application;

            return obj;
        }

        private void Initialize()
        {
            // Called from both constructors; this is the only assignment of translations, and
            // Translations exposes no setter.
            translations = new TranslationCollection(this);
        }

        object ICloneable.Clone()
        {
            // Routes the non-generic ICloneable call to the abstract typed Clone, so the subclass
            // decides the concrete type returned.
            return Clone();
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Validate"]/*' />
        public override bool Validate(ValidationErrorCollection errors,
                                      bool includeDetailedErrors,
                                      ServerEdition serverEdition)
        {
            Debug.Assert(errors != null);

            // If the inherited validation fails, the method returns false at once and the
            // action-specific checks below never run.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }

            // Errors already in the collection from other components don't count: with 3 entries
            // on entry, the result is true if the count is still 3 and false if the checks below
            // raised it to 4 or 5.
            int errorCount = errors.Count;

            // When Utils.IsStandardEdition reports the edition, any translation at all is an
            // error, whatever its content.
            if (Utils.IsStandardEdition(serverEdition) && Translations.Count > 0)
            {
                errors.Add(this, ValidationSR.Translation_NotAllow);
            }

            //if TargetType == MEMBER, level or dimension or HIERARCHY is expected. not validated
            if(this.target == null && this.targetType != ActionTargetType.Cells && this.targetType != ActionTargetType.None && this.targetType != ActionTargetType.Set)
            {
                // Only a null target is flagged, and only for target types other than Cells, None
                // and Set. For example, TargetType Cells with a null target passes, while any
                // other type with a null target adds Action_TargetNotDefined. A non-null target is
                // not checked against the type.
                errors.Add( this, ValidationSR.Action_TargetNotDefined);
            }

            return errorCount == errors.Count;
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Application"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_Application"),
        XmlElement(IsNullable = false)
        ]
        public String Application
        {
            // With IsNullable = false, XmlSerializer writes no element when the value is null,
            // rather than an xsi:nil element; the same applies to Caption, Condition and Target.
            get
            {
                return application;
            }
            set
            {
                application = value;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Caption"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_Caption"),
        Browsable(true),
        ReadOnly(true),
        XmlElement(IsNullable = false)
        ]
        public String Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.CaptionIsMdx"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_CaptionIsMdx"),
        DefaultValue(false)
        ]
        public bool CaptionIsMdx
        {
            // Because of DefaultValue(false), XmlSerializer omits this element when the value is
            // false.
            get
            {
                return captionIsMdx;
            }
            set
            {
                captionIsMdx = value;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Condition"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_Condition"),
        Browsable(true),
        ReadOnly(true),
        XmlElement(IsNullable = false)
        ]
        public String Condition
        {
            get
            {
                return condition;
            }
            set
            {
                condition = value;
            }   
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Invocation"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_Invocation"),
        DefaultValue(ActionInvocation.Interactive)
        ]
        public ActionInvocation Invocation
        {
            get
            {
                // DefaultValue(ActionInvocation.Interactive) also governs serialization, so the
                // element is omitted when the value equals Interactive.
                return invocation;
            }
            set
            {
                invocation = value;
            }   
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Parent"]/*' />
        [Browsable(false)]
        [XmlIgnore]
        public Cube Parent
        {
            get
            {
                // Returns null when there is no parent rather than throwing; the type check and
                // cast happen in ParentOrNull.
                return ParentOrNull;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.ParentDatabase"]/*' />
        [Browsable(false)]
        [XmlIgnore]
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
                // Walks Cube, then Database. The exception names the first level found missing, so
                // an action in a cube that has no database reports Database, not Cube.
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }

                return (Database)parent;
            }
        }

		internal Database ParentDatabaseOrNull
		{
			get
			{
				// Only the cube level is null-checked; if the cube has no parent, the cast of null
				// yields null, so the result is null either way.
				IModelComponent parent = Parent;
				if (parent == null)
				{
					return null;
				}
				else
				{
					return (Database)parent.Parent;
				}
			}
		}

        internal Cube ParentOrException
        {
            get
            {
                // Reads through Parent, so a parent that is not a Cube fails in ParentOrNull's
                // cast before this null check; a missing parent throws naming Cube.
                IModelComponent parent = Parent;

                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                return (Cube)parent;
            }
        }

        internal Cube ParentOrNull
        {
            get
            {
                // The assertion runs only in debug builds; in release, a parent of another type
                // makes the direct cast throw InvalidCastException instead of returning null.
                Debug.Assert(base.Parent == null || base.Parent is Cube);
                return (Cube)base.Parent;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.ParentServer"]/*' />
        [Browsable(false)]
        [XmlIgnore]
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
                // Three steps, Cube to Database to Server, each checked so the exception names the
                // missing level; the final cast assumes the database's parent is a Server.
                IModelComponent parent = Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }

                return (Server)parent;
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                // Same walk without exceptions: a null cube or database returns null, and a
                // database without a parent yields a null cast.
                IModelComponent parent = Parent;

                if (parent == null)
                {
                    return null;
                }

                parent = parent.Parent;
                if (parent == null)
                {
                    return null;
                }

                return (Server)parent.Parent;
            }
        }

		/// <include file='doc\Action.uex' path='docs/doc[@for="Action.Target"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_Target"),
        ReadOnly(true),
        XmlElement(IsNullable = false)
        ]
        public String Target
        {
            get
            {
                return target;
            }
            set
            {
                // No check against TargetType happens here; the pairing is only examined by
                // Validate.
                target = value;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.TargetType"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_TargetType"),
        ReadOnly(true)
        ]
        public ActionTargetType TargetType
        {
            get
            {
                return targetType;
            }
            set
            {
                targetType = value;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Translations"]/*' />
        [
        XmlArray,
        Browsable(false)
        ]
        public TranslationCollection Translations
        {
            get
            {
                // Read-only reference, so callers and XmlSerializer fill the existing collection
                // created in Initialize rather than replacing it.
                return translations;
            }
        }

        /// <include file='doc\Action.uex' path='docs/doc[@for="Action.Type"]/*' />
        [
        LocalizedDescription("PropertyDescription_Action_Type"),
        ReadOnly(true)
        ]
        public ActionType Type
        {
            get
            {
                return type;
            }
            set
            {
                // The constructors start this at Proprietary; nothing here ties it to the concrete
                // subclass, so a caller can set any ActionType.
                type = value;
            }
        }
    }
}
