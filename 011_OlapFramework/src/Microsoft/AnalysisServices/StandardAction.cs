using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

namespace Microsoft.AnalysisServices {
    /// <summary>
    /// Standard action definition.
    /// </summary>
    [Guid("BE6D7E2F-AE93-4389-95C0-0B9689338C80")]
    public sealed class StandardAction : Action
    {
        private string expression;
        
        public StandardAction()
        {
        }

        public StandardAction(string name, string id)
            : base(name, id)
        {
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        public override Action Clone() {
            // CopyTo fills a fresh instance, so the clone carries the inherited Action state and
            // the Expression.
            return this.CopyTo(new StandardAction());
        }

        /// <summary>
        /// Copies to a given object from this object.
        /// </summary>
        /// <param name="obj">
        /// The object to copy to.
        /// </param>
        /// <returns>
        /// The object.
        /// </returns>
        public StandardAction CopyTo(StandardAction obj) {
            // The base class copies the inherited Action state first; only Expression is added
            // here.
            Action base_obj = base.CopyTo(obj);
            obj.Expression = this.Expression;
            return obj;
        }

        /// <summary>
        /// Validates the standard action.
        /// </summary>
        /// <param name="errors">
        /// Validation errors.
        /// </param>
        /// <param name="includeDetailedErrors">If true, 
        /// we will run costlier validations if required. The trade-off is performance v/s
        /// thoroughness of errors discovered</param>
        /// <param name="serverEdition">
        /// The server edition.
        /// </param>
        /// <returns>
        /// True if the object validated OK, otherwise false.
        /// </returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors ,ServerEdition serverEdition) {
            // A failed base check returns at once, so no Expression error is added to an action
            // that is already invalid.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition)) {
                return false;
            }

            // Only null is rejected; an empty Expression passes this check.
            if (this.Expression == null) {
                errors.Add(this, ValidationSR.Action_ExpressionNotDefined);
                return false;
            }

            return true;
        }
    
        /// <summary>
        /// StandardAction Expression
        /// </summary>
        [ReadOnlyAttribute(true)]
        [BrowsableAttribute(true)]
        [XmlElement(IsNullable=false)]
        public string Expression
        {
            get { return this.expression; }
            set { this.expression = value; }
        }
    }
}
