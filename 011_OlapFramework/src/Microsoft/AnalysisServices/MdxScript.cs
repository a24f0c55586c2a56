/*
 * Models an MDX script that sits under a Cube, which sits under a Database, which sits under a
 * Server. The script's data lives in a separate body object created by CreateBody: its commands,
 * its calculation properties and its default-script flag. The public properties read and write
 * that data through the Body property. Copying, validation, dependency checks and the reference
 * and path builders all work by walking the parent chain one level at a time, casting each level
 * to its expected type.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [XmlRoot(Namespace="http://schemas.microsoft.com/analysisservices/2003/engine")]
    public sealed class MdxScript : MajorObject, IComponent, IMajorObject, IModelComponent, INamedComponent, ICloneable, IDisposable
    {
        public MdxScript() : base() {}
        public MdxScript(string name, string id) : base(name, id) {}

        public MdxScript Clone()
        {
            // Goes through CopyTo(MdxScript), which forces body loading, so a public clone always
            // carries commands and calculation properties.
            return (MdxScript)this.CopyTo(new MdxScript());
        }

        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MdxScript result = new MdxScript();
            // When forceBodyLoading is false and this script's body is not loaded, only the
            // base-class state reaches the new object.
            this.CopyTo(result, forceBodyLoading);
            return result;
        }

        public MdxScript CopyTo(MdxScript obj)
        {
            this.CopyTo(obj, true);
            return obj;
        }

        protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            // The null check comes before the type check, so a null destination raises
            // ArgumentNullException rather than ArgumentException.
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            MdxScript typedDestination = destination as MdxScript;
            if (typedDestination == null)
            {
                throw new ArgumentException(SR.Copy_InvalidDestination, "destination");
            }
            
            // Base state is copied first. Body members are copied only when the body is loaded or
            // loading is forced, so an unloaded source does not overwrite the destination's body.
            base.CopyTo(destination, forceBodyLoading);

            if (this.IsLoaded || forceBodyLoading)
            {
                this.Commands.CopyTo(typedDestination.Commands);
                typedDestination.DefaultScript = this.DefaultScript;
                // The cast picks the ModelComponentCollection overload of CopyTo.
                this.CalculationProperties.CopyTo((ModelComponentCollection)typedDestination.CalculationProperties);
            }
        }

        #region IMajorObject Members

        void IMajorObject.CreateBody()
        {
            // A new body starts with DefaultScript true and empty command and calculation-property
            // collections.
            this.body = new MdxScriptBody(this);
        }

        bool IMajorObject.DependsOn(IMajorObject obj)
        {
            if (obj == null)
            {
                return false;
            }

            Cube parent = this.Parent;
            // True only when obj is, by reference, the owning cube, database or server. Any other
            // object, or a missing parent level, gives false.
            return parent == obj || this.ParentDatabase == obj || this.ParentServer == obj;
        }

        void IMajorObject.WriteRef(XmlWriter writer)
        {
            // The parent's reference elements are written before MdxScriptID. With no parent, only
            // the MdxScriptID element is written.
            if (this.Parent != null)
            {
                ((IMajorObject)this.Parent).WriteRef(writer);
            }

            writer.WriteElementString("MdxScriptID", this.ID);
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion

        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            // If base validation fails, the method returns at once and does not check commands or
            // calculation properties.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }

            // The result counts only errors added after this point. For example, with 2 errors
            // before and 3 after, the method returns false even though the caller's list already
            // held errors.
            int errorCount = errors.Count;

            CommandCollection commands = this.Commands;

            for (int i = 0, countI = commands.Count; i < countI; i++)
            {
                // Only a null Text is reported. The index i is passed in so the message can name
                // the offending command.
                if (commands[i].Text == null)
                {
                    errors.Add(this, ValidationSR.MdxScript_CommandHasNoText(i));
                }
            }

            CalculationPropertyCollection cp = this.CalculationProperties;
            for (int i = 0; i < cp.Count; i++)
            {
                // Each property's own return value is ignored; any errors it adds still make the
                // final count differ.
                cp[i].Validate(errors, includeDetailedErrors, serverEdition);
            }

            return errorCount == errors.Count;
        }
        #region Properties

        private MdxScriptBody Body
        {
            get { return (MdxScriptBody)base.Body; }
        }

        [XmlArray]
        [Browsable(false)]
        public CalculationPropertyCollection CalculationProperties
        {
            get { return this.Body.calculationProperties; }
        }

        [XmlArray]
        [XmlArrayItem("Command", typeof(Command))]
        [Browsable(false)]
        public CommandCollection Commands
        {
            get { return this.Body.commands; }
        }

        /// <summary>
        /// Matches the true that the body constructor assigns.
        /// </summary>
        [DefaultValue(true)]
        public bool DefaultScript
        {
            get { return this.Body.defaultScript; }
            set { this.Body.defaultScript = value; }
        }

        #region IMajorObject Implementation

        Type IMajorObject.BaseType
        {
            get { return typeof(MdxScript); }
        }

        ObjectReference IMajorObject.ObjectReference
        {
            get
            {
                // Asks the parent for its reference and sets MdxScriptID on it. Returns null when
                // there is no parent or when the parent yields no reference.
                IMajorObject parent = this.Parent;

                if (parent != null)
                {
                    ObjectReference objRef = ((IMajorObject)parent).ObjectReference;
                    
                    if (objRef != null)
                    {
                        objRef.MdxScriptID = this.ID;
                        return objRef;
                    }
                }
                return null;
            }
        }

        string IMajorObject.Path
        {
            get
            {
                IMajorObject parent = this.Parent;

                // With no parent, the path is just the script element; for ID "S1" it is
                // "<MdxScriptID>S1</MdxScriptID>".
                return ((parent != null) ? parent.Path : String.Empty) +
                    "<MdxScriptID>" + this.ID + "</MdxScriptID>";
            }
        }

        #endregion

        [Browsable(false), XmlIgnore]
        public Cube Parent { get { return this.ParentOrNull; } }

        [Browsable(false), XmlIgnore]
        public Database ParentDatabase { get { return this.ParentDatabaseOrNull; } }

        /// <summary>
        /// Each missing level throws an exception naming that level's type: Cube when the script
        /// has no parent, Database when the cube has none.
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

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
                IModelComponent parent = base.Parent;

                // Yields null when there is no cube. Otherwise it yields the cube's parent cast to
                // Database, which may itself be null.
                return ((parent != null) ? (Database)parent.Parent : null);
            }
        }

        internal Cube ParentOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                return (Cube)parent;
            }
        }

        internal Cube ParentOrNull
        {
            // A plain cast, so a parent that is not a Cube raises InvalidCastException.
            get { return (Cube)base.Parent; }
        }

        [Browsable(false), XmlIgnore]
        public Server ParentServer { get { return this.ParentServerOrNull; } }

        /// <summary>
        /// Climbs three levels: cube, then database, then server, checking each one for null before
        /// moving up.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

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
                IModelComponent parent = base.Parent;

                if (parent == null)
                {
                    return null;
                }
                parent = parent.Parent;
                if (parent == null)
                {
                    return null;
                }

                // The database's parent may be null, and that null is returned as is.
                return (Server)parent.Parent;
            }
        }
        #endregion
    }
}
