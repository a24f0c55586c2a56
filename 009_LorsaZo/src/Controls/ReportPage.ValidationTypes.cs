/*
 * Holds one validation result (the identifier checked, the kind of object, the action taken and
 * where it was found) and exposes them read-only. ToString builds a localized message by
 * formatting the assembly's "ValidationEntry_Format" resource with the resource texts for the
 * action and object kind plus the identifier; the location is not part of that text.
 */
using System.Reflection;
using LorsaZo.Windows.Forms.Validation;
using FrameworkBase.Utils;

namespace LorsaZo.Controls
{
    #region myValidationEntry

    internal sealed class myValidationEntry
    {
        ValidationAction _action;
        ValidationLocation _location;
        string _identifier;
        ValidationObject _tagID;

        public myValidationEntry(string identifier, ValidationObject tagID, ValidationAction action, ValidationLocation location)
        {
            _identifier = identifier;
            _location = location;
            _action = action;
            _tagID = tagID;
        }

        public override string ToString()
        {
            // Resources are looked up in this class's own assembly.
            Assembly asm = typeof(myValidationEntry).Assembly;
            return ResourceUtils.StringFormat(asm, "ValidationEntry_Format", new object[] { ResourceUtils.StringGet(_action), ResourceUtils.StringGet(_tagID), _identifier });
        }

        public ValidationAction ValidationAction
        {
            get
            {
                return _action;
            }
        }

        public ValidationLocation ValidationLocation
        {
            get
            {
                return _location;
            }
        }



        public string Identifier
        {
            get
            {
                return _identifier;
            }
        }

        public ValidationObject ValidationTagID
        {
            get
            {
                return _tagID;
            }
        }
    }

    #endregion myValidationEntry
}
