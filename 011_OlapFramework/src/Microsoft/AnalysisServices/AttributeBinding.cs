/*
 * Binding that points at a dimension attribute by ID, together with a binding Type that is Name
 * unless set otherwise and an Ordinal that defaults to 0. Clone builds a new instance from these
 * three values through the public setters.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
    [Guid("A590CCBA-97D1-4ce7-8D8A-9D593313B2C3")]
    public sealed class AttributeBinding : Binding
    {
        private string attributeID;
        private int ordinal;
        private AttributeBindingType type;

        public AttributeBinding()
        {
            type = AttributeBindingType.Name;
        }

        public AttributeBinding(string attributeId, AttributeBindingType type)
        {
            this.type = AttributeBindingType.Name;
            AttributeID = attributeId;
            Type = type;
        }

        public AttributeBinding(string attributeId, AttributeBindingType type, int ordinal)
        {
            this.type = AttributeBindingType.Name;
            AttributeID = attributeId;
            Type = type;
            Ordinal = ordinal;
        }

        public override Binding Clone()
        {
            return new AttributeBinding(AttributeID, Type, Ordinal);
        }

        /// <summary>
        /// Returns the attribute ID, which is null when none has been assigned.
        /// </summary>
        public override string ToString()
        {
            return AttributeID;
        }

        [LocalizedDescription("PropertyDescription_AttributeBinding_AttributeID")]
        [XmlElement(IsNullable = false)]
        public string AttributeID
        {
            get { return attributeID; }
            // Every assignment passes through Utils.Trim, including the one Clone makes when it
            // copies the ID.
            set { attributeID = Utils.Trim(value); }
        }

        [DefaultValue(0)]
        [LocalizedDescription("PropertyDescription_AttributeBinding_Ordinal")]
        public int Ordinal
        {
            get { return ordinal; }
            // The DefaultValue of 0 matches the field's initial value, so a binding that never
            // sets Ordinal carries the default.
            set { ordinal = value; }
        }

        [LocalizedDescription("PropertyDescription_AttributeBinding_Type")]
        public AttributeBindingType Type
        {
            get { return type; }
            set { type = value; }
        }
    }
}
