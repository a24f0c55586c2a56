/*
 * Holds the security settings for one attribute inside a dimension permission or a cube dimension
 * permission: allowed and denied sets, a default member, visual totals and a description. The
 * attribute is identified by AttributeID, which is also the key the owning collection uses, so the
 * ID may not change while the object sits in a collection. The attribute is resolved by walking up
 * to the parent. A DimensionPermission leads to its dimension, and a CubeDimensionPermission leads
 * to its dimension or its cube dimension. Validate reports an invalid reference when that lookup
 * fails.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
    [Guid("28E086A9-7107-40d6-A878-77DA5BD59E12")]
    public sealed class AttributePermission : ModelComponent, ICloneable
    {
        private string allowedSet;
        private string attributeID;
        private string defaultMember;
        private string deniedSet;
        private string description;
        private string visualTotals;

        /// <summary>
        /// VisualTotals starts as "0", which matches its DefaultValue attribute.
        /// </summary>
        public AttributePermission()
        {
            visualTotals = "0";
        }

        public AttributePermission(string attributeId)
        {
            visualTotals = "0";
            AttributeID = attributeId;
        }

        public AttributePermission Clone()
        {
            return CopyTo(new AttributePermission());
        }

        /// <summary>
        /// Base state is copied first, then the six properties. The values go through obj's
        /// setters, so setting AttributeID throws if obj already belongs to a collection and the ID
        /// differs.
        /// </summary>
        public AttributePermission CopyTo(AttributePermission obj)
        {
            base.CopyTo(obj);
            obj.AttributeID = AttributeID;
            obj.Description = Description;
            obj.AllowedSet = AllowedSet;
            obj.DeniedSet = DeniedSet;
            obj.DefaultMember = DefaultMember;
            obj.VisualTotals = VisualTotals;
            return obj;
        }

        object ICloneable.Clone()
        {
            return CopyTo(new AttributePermission());
        }

        /// <summary>
        /// Base validation runs first, and a failure there ends the check. Under a
        /// CubeDimensionPermission the ID must resolve among the cube dimension's attributes. Under
        /// any other parent, or with no parent, it must resolve among the dimension's attributes,
        /// which fails when the parent is missing or is neither permission type.
        /// </summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
                return false;

            if (Parent is CubeDimensionPermission)
            {
                if (CubeAttributeOrNull == null)
                {
                    errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.CubeAttribute, attributeID, "AttributeID"));
                    return false;
                }
            }
            else if (AttributeOrNull == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.DimensionAttribute, attributeID, "AttributeID"));
                return false;
            }
            return true;
        }

        [XmlElement(IsNullable = false)]
        public string AllowedSet
        {
            get { return allowedSet; }
            set { allowedSet = Utils.Trim(value); }
        }

        [Browsable(false)]
        [XmlIgnore]
        public DimensionAttribute Attribute
        {
            get
            {
                // A null ID yields null. Otherwise the lookup goes through AttributeOrException,
                // which throws when the parent is missing.
                if (attributeID == null)
                    return null;
                return AttributeOrException;
            }
        }

        [XmlElement(IsNullable = false)]
        public string AttributeID
        {
            get { return attributeID; }
            set
            {
                // Assigning the current value does nothing, even inside a collection. Any other
                // value is rejected there, because KeyForCollection returns this ID.
                if (value != attributeID)
                {
                    if (OwningCollection != null)
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("AttributeID", typeof(AttributePermission).Name));
                    attributeID = Utils.Trim(value);
                }
            }
        }

        internal DimensionAttribute AttributeOrException
        {
            get
            {
                // Under a CubeDimensionPermission this resolves against the underlying dimension,
                // not the cube dimension. A parent of any type other than the two permission
                // classes fails the cast.
                IModelComponent parent = ParentOrException;
                if (parent is DimensionPermission)
                    return ((DimensionPermission)parent).ParentOrException.Attributes[attributeID];
                return ((CubeDimensionPermission)parent).DimensionOrException.Attributes[attributeID];
            }
        }

        internal DimensionAttribute AttributeOrNull
        {
            get
            {
                IModelComponent parent = ParentOrNull;
                Dimension dimension = null;
                // Returns null instead of throwing when the parent, its dimension or the attribute
                // is absent.
                if (parent is DimensionPermission)
                    dimension = ((DimensionPermission)parent).ParentOrNull;
                else if (parent is CubeDimensionPermission)
                    dimension = ((CubeDimensionPermission)parent).DimensionOrNull;

                if (dimension == null)
                    return null;
                return dimension.Attributes.Find(attributeID);
            }
        }

        internal CubeAttribute CubeAttributeOrNull
        {
            get
            {
                // Only a CubeDimensionPermission parent can yield a cube attribute; any other
                // parent, or none, gives null.
                IModelComponent parent = ParentOrNull;
                if (!(parent is CubeDimensionPermission))
                    return null;
                CubeDimension cubeDimension = ((CubeDimensionPermission)parent).CubeDimensionOrNull;
                if (cubeDimension == null)
                    return null;
                return cubeDimension.Attributes.Find(attributeID);
            }
        }

        [XmlElement(IsNullable = false)]
        public string DefaultMember
        {
            get { return defaultMember; }
            set { defaultMember = Utils.Trim(value); }
        }

        [XmlElement(IsNullable = false)]
        public string DeniedSet
        {
            get { return deniedSet; }
            set { deniedSet = Utils.Trim(value); }
        }

        /// <summary>
        /// Unlike the other string properties, Description is stored without going through
        /// Utils.Trim.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        protected internal override string FriendlyName
        {
            get
            {
                // Falls back to the raw ID when the attribute cannot be resolved, for example
                // while the permission has no parent yet.
                DimensionAttribute attribute = AttributeOrNull;
                if (attribute != null)
                    return attribute.Name;
                return attributeID;
            }
        }

        protected internal override string KeyForCollection
        {
            get { return AttributeID; }
        }

        internal IModelComponent ParentOrException
        {
            get
            {
                IModelComponent parent = Parent;
                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(IModelComponent));
                return parent;
            }
        }

        internal IModelComponent ParentOrNull
        {
            get { return Parent; }
        }

        [XmlElement(IsNullable = false)]
        [DefaultValue("0")]
        public string VisualTotals
        {
            get { return visualTotals; }
            set { visualTotals = Utils.Trim(value); }
        }
    }
}
