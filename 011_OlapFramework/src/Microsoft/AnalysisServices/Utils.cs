using System;
using System.Xml;
using System.Globalization;
using System.Xml.Serialization;
using System.Security.Permissions;
using System.Collections;


namespace Microsoft.AnalysisServices {
    /// <summary>
    /// StringGenerator - for generating unique string names
    /// </summary>
    internal class StringGenerator {
        private int counter = 0;
        private string prefix;
        private int maxLength;

        internal StringGenerator(string prefix, int maxLength) {
            // A prefix longer than maxLength is cut to maxLength before any name is built.
            if (prefix.Length > maxLength) {
                prefix = prefix.Substring(0, maxLength);
            }

            this.prefix = prefix;
            this.counter = 0;
            this.maxLength = maxLength;
        }

        /// <summary>
        /// Gets the next unique string.
        /// </summary>
        /// <value>
        /// The next unique string.
        /// </value>
        internal string Next {
            get {
                // The counter is incremented before use, so the first name ends in 1.
                counter++;
                string newName = prefix + " " + counter.ToString(CultureInfo.InvariantCulture);

                // Code to trim the prefix to accomodate the length specified
                if (newName.Length > maxLength) {
                    counter = 0;
                    newName = prefix = Utils.Trim(prefix.Substring(0, prefix.Length - 1));
                }

                return newName;
            }
        }
    }

    internal sealed class StructMapping : TypeMapping {
        internal NameTable attributes = new NameTable();
        internal NameTable elements = new NameTable();
        internal ArrayList members = new ArrayList(); // list of fields for this type (types have 0 or more fields)

        public StructMapping() {
        }

        internal void AddMember(string name, string ns, MemberMapping member) {
            // A member with the same name and namespace replaces the earlier one in both the
            // lookup and the ordered list. The replacement moves to the end.
            MemberMapping existingElement = (MemberMapping)this.elements[name, ns];
            if (existingElement != null) {
                this.members.Remove(existingElement);
            }
            this.elements[name, ns] = member;
            this.members.Add(member);
        }

        public MemberMapping GetElement(string name, string ns) {
            return (MemberMapping)this.elements[name, ns];
        }

        public ArrayList Members { get { return members; } }
    }
}
