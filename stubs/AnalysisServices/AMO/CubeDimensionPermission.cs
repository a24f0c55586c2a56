// Stand-in for the AMO core (Microsoft.AnalysisServices): CubeDimensionPermission, the permission of a role on a cube dimension.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml.Serialization;

    /// <summary>The permission of a role on a cube dimension.</summary>
    public sealed class CubeDimensionPermission : ModelComponent, ICloneable
    {
        #region Fields
        internal string cubeDimensionID;
        internal ReadAccess read;
        internal WriteAccess write;
        internal string description;
        internal AttributePermissionCollection attributePermissions;
        #endregion

        /// <summary>Creates an empty object.</summary>
        public CubeDimensionPermission()
        {
            attributePermissions = new AttributePermissionCollection(this);
        }

        /// <summary>Creates the object for the ID.</summary>
        public CubeDimensionPermission(string cubeDimensionId)
        {
            cubeDimensionID = cubeDimensionId;
            attributePermissions = new AttributePermissionCollection(this);
        }

        /// <summary>The ID of the object this one stands for.</summary>
        public string CubeDimensionID
        {
            get { return cubeDimensionID; }
            set { cubeDimensionID = Utils.Trim(value); }
        }

        protected internal override string FriendlyName
        {
            get { return cubeDimensionID; }
        }

        protected internal override string KeyForCollection
        {
            get { return cubeDimensionID; }
        }

        /// <summary>The read access.</summary>
        public ReadAccess Read
        {
            get { return read; }
            set { read = value; }
        }

        /// <summary>The write access.</summary>
        public WriteAccess Write
        {
            get { return write; }
            set { write = value; }
        }

        /// <summary>The description.</summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>The permissions on the attributes of the dimension.</summary>
        public AttributePermissionCollection AttributePermissions
        {
            get { return attributePermissions; }
        }

        /// <summary>The cube permission the dimension permission belongs to.</summary>
        [XmlIgnore]
        public new CubePermission Parent
        {
            get { return (CubePermission)base.Parent; }
        }

        /// <summary>The cube dimension, or null.</summary>
        internal CubeDimension CubeDimensionOrNull
        {
            get
            {
                CubePermission permission = Parent;
                Cube cube = permission == null ? null : permission.Parent;
                return cube == null ? null : cube.Dimensions.Find(cubeDimensionID);
            }
        }

        /// <summary>The database dimension of the cube dimension, or null.</summary>
        internal Dimension DimensionOrNull
        {
            get
            {
                CubeDimension dimension = CubeDimensionOrNull;
                return dimension == null ? null : dimension.Dimension;
            }
        }

        /// <summary>The database dimension of the cube dimension; an exception when it is missing.</summary>
        internal Dimension DimensionOrException
        {
            get
            {
                CubePermission permission = Parent;
                if (permission == null || permission.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }
                return permission.Parent.Dimensions[cubeDimensionID].DimensionOrException;
            }
        }

        /// <summary>Checks the attribute permissions.</summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            int count = errors.Count;
            foreach (AttributePermission item in attributePermissions)
            {
                item.Validate(errors, includeDetailedErrors, serverEdition);
            }
            return count == errors.Count;
        }

        /// <summary>Makes a copy.</summary>
        public CubeDimensionPermission Clone()
        {
            CubeDimensionPermission copy = new CubeDimensionPermission(cubeDimensionID);
            CopyTo(copy);
            copy.read = read;
            copy.write = write;
            copy.description = description;
            attributePermissions.CopyTo(copy.attributePermissions);
            return copy;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
