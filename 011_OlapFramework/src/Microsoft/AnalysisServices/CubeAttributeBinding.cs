/*
 * Describes a binding that names one attribute of one cube dimension in one cube by three IDs,
 * plus a binding type and an ordinal. The parameterless constructor leaves the IDs null, the type
 * All and the ordinal zero. The other constructors assign through the property setters, so their
 * IDs pass through Utils.Trim just as later assignments do. Clone rebuilds an equal binding from
 * the current property values, and ToString joins the three IDs with dots.
 */
namespace Microsoft.AnalysisServices 
{
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents a binding to an attribute of a cube dimension.
    /// </summary>
    [Guid("398A84EF-F7F5-405e-A642-3C3CE569257F")]
    public sealed class CubeAttributeBinding: Binding
    {
#region GENERATEDCODE - ENTIRE BLOCK
        string attributeID;
        string cubeDimensionID;
        string cubeID;
        int ordinal;
        AttributeBindingType type;

        /// <summary>
        /// Constructs a new CubeAttributeBinding
        /// </summary>
        public CubeAttributeBinding() 
        {
            this.cubeID = null;
            this.cubeDimensionID = null;
            this.attributeID = null;
            // The type starts as All here; the other constructors take it as an argument.
            this.type = AttributeBindingType.All;
            this.ordinal = 0;
        }

        /// <summary>
        /// Constructs a new CubeAttributeBinding
        /// </summary>
        public CubeAttributeBinding(string cubeId, string cubeDimensionId, string attributeId, AttributeBindingType type) 
        {
            this.CubeID = cubeId;
            this.CubeDimensionID = cubeDimensionId;
            this.AttributeID = attributeId;
            this.Type = type;
            // The ordinal defaults to 0 when not supplied, matching DefaultValue(0) on the
            // property.
            this.Ordinal = 0;
        }

        /// <summary>
        /// Constructs a new CubeAttributeBinding
        /// </summary>
        public CubeAttributeBinding(string cubeId, string cubeDimensionId, string attributeId, AttributeBindingType type, int ordinal) 
        {
            this.CubeID = cubeId;
            this.CubeDimensionID = cubeDimensionId;
            this.AttributeID = attributeId;
            this.Type = type;
            this.Ordinal = ordinal;
        }

        public override Binding Clone()
        {
            // Builds a new instance from the five property values rather than copying fields, so
            // each value goes through the setters again.
            return new CubeAttributeBinding(this.CubeID, this.CubeDimensionID, this.AttributeID, this.Type, this.Ordinal);
        }

        public override string ToString()
        {
            // Produces a dotted cube, dimension, attribute path; for example IDs Sales, Date and
            // Year give "Sales.Date.Year". A null ID adds an empty segment, because C# string
            // concatenation treats null as empty.
            return this.CubeID + "." + this.CubeDimensionID + "." + this.AttributeID;
        }

        [XmlElement(IsNullable = false), LocalizedDescription("PropertyDescription_CubeAttributeBinding_AttributeID"), ReadOnly(true)]
        public string AttributeID 
        {
            get 
            { 
                return attributeID;
            }
            set 
            { 
                // Each of the three ID setters stores the value as returned by Utils.Trim, not the
                // raw input.
                attributeID = Utils.Trim(value); 
            }
        }

        [XmlElement(IsNullable = false), LocalizedDescription("PropertyDescription_CubeAttributeBinding_CubeDimensionID"), ReadOnly(true)]
        public string CubeDimensionID 
        {
            get 
            { 
                return cubeDimensionID;
            }
            set 
            { 
                cubeDimensionID = Utils.Trim(value); 
            }
        }

        [XmlElement(IsNullable = false), LocalizedDescription("PropertyDescription_CubeAttributeBinding_CubeID"), ReadOnly(true)]
        public string CubeID 
        {
            get 
            { 
                return cubeID;
            }
            set 
            { 
                cubeID = Utils.Trim(value); 
            }
        }

        [LocalizedDescription("PropertyDescription_CubeAttributeBinding_Ordinal"), DefaultValue(0)]
        public int Ordinal 
        {
            get 
            { 
                return ordinal;
            }
            set 
            { 
                ordinal = value;
            }
        }

        [LocalizedDescription("PropertyDescription_CubeAttributeBinding_Type")]
        public AttributeBindingType Type 
        {
            get 
            { 
                return type;
            }
            set 
            { 
                type = value;
            }
        }
#endregion
    }
}
