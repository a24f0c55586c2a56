/*
 * Holds part of the object model for a cube perspective. It has a typed collection of perspective
 * actions, a perspective attribute that refers by ID to a dimension attribute and to a cube
 * attribute, a typed collection of those attributes, and an internal body that owns a
 * perspective's child collections. Each collection method forwards to the ModelComponentCollection
 * base and casts what comes back. The string overloads first build a new item from an ID and then
 * add or insert it. A perspective attribute resolves its targets and ancestors by walking Parent
 * links upward: PerspectiveDimension, then Perspective, Cube, Database and Server.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using MD = Microsoft.AnalysisServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Defines the actions that can be included in a perspective
    /// </summary>
    [Guid("A09ADC02-7F33-4961-9B6D-F37C2021CA29")]
    public sealed class PerspectiveActionCollection : ModelComponentCollection
    {
        /// <summary>
        /// The owning Perspective is passed to the base, so every action added through this
        /// collection belongs to that perspective.
        /// </summary>
        internal PerspectiveActionCollection(Perspective parent) : base(parent) { }

        /// <summary>
        /// add
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(PerspectiveAction item)
        {
            // Returns the base collection's result for the added item; no extra checks are made
            // here.
            return base.Add(item);
        }
        /// <summary>
        /// add
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public PerspectiveAction Add(string actionId)
        {
            // A new PerspectiveAction is built from the ID alone, and the caller receives that
            // instance rather than an index.
            PerspectiveAction item = new PerspectiveAction(actionId);
            base.Add(item);
            return item;
        }

        /// <summary>
        /// contains
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(PerspectiveAction item)
        {
            return base.Contains(item);
        }
        /// <summary>
        /// contains
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public bool Contains(string actionId)
        {
            // Looks the action up by its ID key, which is the string the base collection indexes
            // items by.
            return base.Contains(actionId);
        }

        /// <summary>
        /// find
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public PerspectiveAction Find(string actionId)
        {
            // Passes false and no property name to GetItem. The string indexer below passes true
            // and "ActionID" instead, so the two lookups differ only in those arguments.
            return (PerspectiveAction)GetItem(actionId, false, null);
        }

        /// <summary>
        /// indexof
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(PerspectiveAction item)
        {
            return base.IndexOf(item);
        }
        /// <summary>
        /// indexof
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public int IndexOf(string actionId)
        {
            return base.IndexOf(actionId);
        }

        /// <summary>
        /// insert
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, PerspectiveAction item)
        {
            base.Insert(index, item);
        }
        /// <summary>
        /// insert
        /// </summary>
        /// <param name="index"></param>
        /// <param name="actionId"></param>
        /// <returns></returns>
        public PerspectiveAction Insert(int index, string actionId)
        {
            // The check allows index == Count, which appends; with 3 items, index 3 appends and
            // index 4 throws. It runs before the item is built, so a bad index creates nothing.
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            PerspectiveAction item = new PerspectiveAction(actionId);
            base.Insert(index, item);
            return item;
        }

        /// <summary>
        /// move
        /// </summary>
        /// <param name="item"></param>
        /// <param name="toIndex"></param>
        public void Move(PerspectiveAction item, int toIndex)
        {
            // Moves an existing item to toIndex; the other Move overloads locate the item by
            // position or by ID and return it cast to PerspectiveAction.
            base.Move(item, toIndex);
        }
        /// <summary>
        /// move
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        public PerspectiveAction Move(int fromIndex, int toIndex)
        {
            return (PerspectiveAction)base.Move(fromIndex, toIndex);
        }
        /// <summary>
        /// move
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        public PerspectiveAction Move(string actionId, int toIndex)
        {
            return (PerspectiveAction)base.Move(actionId, toIndex);
        }

        /// <summary>
        /// remove
        /// </summary>
        /// <param name="item"></param>
        public void Remove(PerspectiveAction item)
        {
            // The one-argument Remove always passes true for cleanUp; use the two-argument
            // overload to choose false.
            base.Remove(item, true);
        }
        /// <summary>
        /// remove
        /// </summary>
        /// <param name="actionId"></param>
        public void Remove(string actionId)
        {
            base.Remove(actionId, true);
        }

        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cleanUp"></param>
        public void Remove(PerspectiveAction item, bool cleanUp)
        {
            // Forwards the caller's cleanUp flag unchanged to the base removal.
            base.Remove(item, cleanUp);
        }
        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="cleanUp"></param>
        public void Remove(string actionId, bool cleanUp)
        {
            base.Remove(actionId, cleanUp);
        }

        /// <summary>
        /// indexer
        /// </summary>
        public PerspectiveAction this[int index] { get { return (PerspectiveAction)base[index]; } }
        /// <summary>
        /// indexer
        /// </summary>
        public PerspectiveAction this[string actionId] { get { return (PerspectiveAction)GetItem(actionId, true, "ActionID"); } }

        /// <summary>
        /// Items Type
        /// </summary>
        protected override Type ItemsType { get { return typeof(PerspectiveAction); } }
    }

    /// <summary>
    /// Defines an attribute that is included in a perspective.
    /// </summary>
    [Guid("1B4B4AC8-BA66-47c2-914E-F3ECABD54C05")]
    public sealed class PerspectiveAttribute : ModelComponent, ICloneable
    {
        /// <summary>
        /// initialization
        /// </summary>
        public PerspectiveAttribute()
        {
            // Starts at true to match the DefaultValue(true) on AttributeHierarchyVisible, so a
            // serializer that honours DefaultValue leaves out an unchanged flag. Keep the two in
            // step.
            attributeHierarchyVisible = true;
        }
        /// <summary>
        /// initialization
        /// </summary>
        /// <param name="attributeId"></param>
        public PerspectiveAttribute(string attributeId)
        {
            // The visibility default is set here too because this constructor does not chain to
            // the parameterless one.
            attributeHierarchyVisible = true;
            // Goes through the AttributeID setter, so the ID is passed through Utils.Trim before
            // it is stored.
            AttributeID = attributeId;
        }

        /// <summary>
        /// clone
        /// </summary>
        /// <returns></returns>
        public PerspectiveAttribute Clone()
        {
            // Clone builds a fresh, parentless instance and fills it through CopyTo, so the copy
            // is never in a collection.
            return CopyTo(new PerspectiveAttribute());
        }
        /// <summary>
        /// clone
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public PerspectiveAttribute CopyTo(PerspectiveAttribute obj)
        {
            // Base members are copied first, then the three fields specific to this type.
            base.CopyTo(obj);
            // Assignment goes through the target's setter, so if obj is in a collection and the
            // IDs differ, this throws InvalidOperationException.
            obj.AttributeID = AttributeID;
            obj.DefaultMember = DefaultMember;
            obj.AttributeHierarchyVisible = AttributeHierarchyVisible;
            return obj;
        }
        /// <summary>
        /// clone
        /// </summary>
        /// <returns></returns>
        object ICloneable.Clone()
        {
            // Same as the typed Clone, exposed through ICloneable with an object return type.
            return CopyTo(new PerspectiveAttribute());
        }

        /// <summary>
        /// Backing field for AttributeHierarchyVisible; both constructors set it to true.
        /// </summary>
        private bool attributeHierarchyVisible;
        /// <summary>
        /// Holds the ID of the referenced attribute. It is also this object's key in its owning
        /// collection, through KeyForCollection.
        /// </summary>
        private string attributeID;
        /// <summary>
        /// Holds the default member text as given; unlike the ID it is not trimmed.
        /// </summary>
        private string defaultMember;

        /// <summary>
        /// A reference to the underlying object that this perspective attribute is a perspective
        /// of. The returned object will be of type DimensionAttribute.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public DimensionAttribute Attribute { get { return attributeID != null ? AttributeOrException : null; } }

        /// <summary>
        /// AttributeHierarchyVisible
        /// </summary>
        [DefaultValue(true)]
        public bool AttributeHierarchyVisible
        {
            get { return attributeHierarchyVisible; }
            set { attributeHierarchyVisible = value; }
        }

        /// <summary>
        /// AttributeID
        /// </summary>
        [ReadOnly(true), XmlElement(IsNullable = false)]
        public string AttributeID
        {
            // Returns the stored ID, which is already trimmed by the setter.
            get { return attributeID; }
            set
            {
                // An unchanged value is ignored, so re-assigning the current ID is allowed even
                // while the object is in a collection. The comparison uses the value as passed,
                // before Utils.Trim is applied.
                if (value != attributeID)
                {
                    // The ID is the collection key, so changing it while the object is in a
                    // collection would leave the collection's lookup out of step with the item.
                    if (OwningCollection != null)
                    {
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("AttributeID", typeof(PerspectiveAttribute).Name));
                    }
                    // Stores the trimmed form; later lookups such as Attributes[attributeID] and
                    // Find(attributeID) use that trimmed value.
                    attributeID = Utils.Trim(value);
                }
            }
        }

        /// <summary>
        /// AttributeOrException
        /// </summary>
        internal DimensionAttribute AttributeOrException { get { DimensionAttributeCollection attrs = ParentOrException.DimensionOrException.Attributes; return attrs[this.attributeID]; } }
        /// <summary>
        /// AttributeOrNull
        /// </summary>
        internal DimensionAttribute AttributeOrNull { get { PerspectiveDimension dim = ParentOrNull; if (dim != null) { Dimension dimension = dim.DimensionOrNull; if (dimension != null) { return dimension.Attributes.Find(attributeID); } } return null; } }

        /// <summary>
        /// A reference to the underlying cube attribute that this perspective attribute is a perspective
        /// of. The returned object will be of type CubeAttribute.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public CubeAttribute CubeAttribute { get { return attributeID != null ? CubeAttributeOrException : null; } }

        /// <summary>
        /// CubeAttributeOrException
        /// </summary>
        internal CubeAttribute CubeAttributeOrException { get { CubeAttributeCollection attrs = ParentOrException.CubeDimensionOrException.Attributes; return attrs[this.attributeID]; } }
        /// <summary>
        /// CubeAttributeOrNull
        /// </summary>
        internal CubeAttribute CubeAttributeOrNull { get { PerspectiveDimension dim = ParentOrNull; if (dim != null) { CubeDimension dimension = dim.CubeDimensionOrNull; if (dimension != null) { return dimension.Attributes.Find(attributeID); } } return null; } }

        /// <summary>
        /// Specifies the default dimension member for this attribute.
        /// 
        /// If there is no default member, then the value is null.
        /// </summary>
        [Browsable(false)]
        [XmlElement(IsNullable = false)]
        public string DefaultMember { get { return defaultMember; } set { defaultMember = value; } }

        /// <summary>
        /// FriendlyName
        /// </summary>
        protected internal override string FriendlyName { get { DimensionAttribute attr = AttributeOrNull; return attr == null ? attributeID : attr.Name; } }
        /// <summary>
        /// KeyForCollection
        /// </summary>
        protected internal override string KeyForCollection { get { return AttributeID; } }

        /// <summary>
        /// A reference to the object's parent.
        /// </summary>
        [XmlIgnore(), Browsable(false)]
        public PerspectiveDimension Parent { get { return ParentOrNull; } }
        /// <summary>
        /// A reference to the object's parent cube.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public Cube ParentCube { get { return ParentCubeOrNull; } }
        /// <summary>
        /// ParentCubeOrException
        /// </summary>
        internal Cube ParentCubeOrException
        {
            // Walks three levels up: the PerspectiveDimension, then the Perspective, then the
            // Cube. Each missing level throws an exception that names the type expected at that
            // level.
            get
            {
                // The first parent is the PerspectiveDimension that holds this attribute.
                IModelComponent grandParentOrException = base.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                // After three steps the ancestor is cast to Cube; an ancestor of another type
                // would raise InvalidCastException here.
                return (Cube)grandParentOrException;
            }
        }
        /// <summary>
        /// ParentCubeOrNull
        /// </summary>
        internal Cube ParentCubeOrNull
        {
            // Same three-level walk as ParentCubeOrException, but a missing link yields null
            // instead of throwing.
            get
            {
                IModelComponent grandParentOrNull = base.Parent;
                if (grandParentOrNull == null)
                    return null;

                grandParentOrNull = grandParentOrNull.Parent;
                if (grandParentOrNull == null)
                    return null;

                // The last step needs no null check, because casting a null Parent to Cube simply
                // gives null.
                return (Cube)grandParentOrNull.Parent;
            }
        }
        /// <summary>
        /// A reference to the object's parent database.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public Database ParentDatabase { get { return ParentDatabaseOrNull; } }
        /// <summary>
        /// ParentDatabaseOrException
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            // Walks four levels, from PerspectiveDimension through Perspective and Cube up to
            // Database, and throws at the first level that is missing.
            get
            {
                IModelComponent grandParentOrException = base.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                // The fourth ancestor is cast to Database.
                return (Database)grandParentOrException;
            }
        }
        /// <summary>
        /// ParentDatabaseOrNull
        /// </summary>
        internal Database ParentDatabaseOrNull
        {
            // Four-level walk like ParentDatabaseOrException that returns null at the first
            // missing link.
            get
            {
                IModelComponent grandParentOrNull = base.Parent;
                if (grandParentOrNull == null)
                    return null;

                grandParentOrNull = grandParentOrNull.Parent;
                if (grandParentOrNull == null)
                    return null;

                grandParentOrNull = grandParentOrNull.Parent;
                if (grandParentOrNull == null)
                    return null;

                // As in ParentCubeOrNull, the final step relies on a null cast returning null.
                return (Database)grandParentOrNull.Parent;
            }
        }
        /// <summary>
        /// ParentOrException
        /// </summary>
        internal PerspectiveDimension ParentOrException
        {
            // Direct parent only. It throws when this attribute has not been added to a
            // PerspectiveDimension; the Attribute and CubeAttribute lookups go through this
            // property.
            get
            {
                IModelComponent parentOrException = base.Parent;
                if (parentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));

                // The parent is cast to PerspectiveDimension, so this attribute must be held by a
                // collection whose parent is a perspective dimension.
                return (PerspectiveDimension)parentOrException;
            }
        }
        /// <summary>
        /// ParentOrNull
        /// </summary>
        internal PerspectiveDimension ParentOrNull { get { return (PerspectiveDimension)base.Parent; } }
        /// <summary>
        /// A reference to the object's parent perspective.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public Perspective ParentPerspective { get { return ParentPerspectiveOrNull; } }
        /// <summary>
        /// ParentPerspectiveOrException
        /// </summary>
        internal Perspective ParentPerspectiveOrException
        {
            // Two-level walk, PerspectiveDimension then Perspective, throwing at the first missing
            // link.
            get
            {
                IModelComponent parentOrException = base.Parent;
                if (parentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));

                parentOrException = parentOrException.Parent;
                if (parentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                // The grandparent is cast to Perspective.
                return (Perspective)parentOrException;
            }
        }
        /// <summary>
        /// ParentPerspectiveOrNull
        /// </summary>
        internal Perspective ParentPerspectiveOrNull
        {
            // Two-level walk that returns null if the PerspectiveDimension is missing. It also
            // returns null if that dimension has no parent, because the cast of null gives null.
            get
            {
                IModelComponent parentOrNull = base.Parent;
                if (parentOrNull == null)
                    return null;

                return (Perspective)parentOrNull.Parent;
            }
        }
        /// <summary>
        /// A reference to the object's parent server.
        /// </summary>
        [Browsable(false), XmlIgnore()]
        public Server ParentServer { get { return ParentServerOrNull; } }
        /// <summary>
        /// ParentServerOrException
        /// </summary>
        internal Server ParentServerOrException
        {
            // Walks five levels, from PerspectiveDimension up to Server. Each missing level throws
            // an exception that names the type expected at that level.
            get
            {
                IModelComponent grandParentOrException = base.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                grandParentOrException = grandParentOrException.Parent;
                if (grandParentOrException == null)
                    throw Utils.CreateParentMissingException(this, typeof(Server));

                // The fifth ancestor is cast to Server.
                return (Server)grandParentOrException;
            }
        }
        /// <summary>
        /// ParentServerOrNull
        /// </summary>
        internal Server ParentServerOrNull
        {
            // Five-level walk matching ParentServerOrException, with null at the first gap instead
            // of an exception.
            get
            {
                IModelComponent grandParentOrNull = base.Parent;
                if (grandParentOrNull == null)
                    return null;

                grandParentOrNull = grandParentOrNull.Parent;
                if (grandParentOrNull == null)
                    return null;

                grandParentOrNull = grandParentOrNull.Parent;
                if (grandParentOrNull == null)
                    return null;

                grandParentOrNull = grandParentOrNull.Parent;
                if (grandParentOrNull == null)
                    return null;

                // The final Parent is cast without a check, since a null parent casts to null.
                return (Server)grandParentOrNull.Parent;
            }
        }
    }

    /// <summary>
    /// Defines a collection of PerspectiveAttribute objects.
    /// </summary>
    [Guid("5D7B553C-E189-419e-888B-A803060363C7")]
    public sealed class PerspectiveAttributeCollection : ModelComponentCollection
    {
        /// <summary>
        /// The owning PerspectiveDimension is passed to the base, which is the parent that
        /// ParentOrException and ParentOrNull later read back from each item.
        /// </summary>
        internal PerspectiveAttributeCollection(PerspectiveDimension parent) : base(parent) { }

        /// <summary>
        /// add
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int Add(PerspectiveAttribute item)
        {
            // Adds an existing attribute. Its AttributeID becomes its key in this collection and
            // cannot change afterwards.
            return base.Add(item);
        }
        /// <summary>
        /// add
        /// </summary>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        public PerspectiveAttribute Add(string attributeId)
        {
            // The ID is given to the constructor before the item enters the collection, because
            // the AttributeID setter throws once OwningCollection is set.
            PerspectiveAttribute item = new PerspectiveAttribute(attributeId);
            base.Add(item);
            return item;
        }

        /// <summary>
        /// contains
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(PerspectiveAttribute item)
        {
            return base.Contains(item);
        }
        /// <summary>
        /// contains
        /// </summary>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        public bool Contains(string attributeId)
        {
            // Looks the attribute up by its ID key, which is the trimmed ID stored by the setter.
            return base.Contains(attributeId);
        }

        /// <summary>
        /// find
        /// </summary>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        public PerspectiveAttribute Find(string attributeId)
        {
            // Passes false and no property name to GetItem, while the string indexer passes true
            // and "AttributeID".
            return (PerspectiveAttribute)GetItem(attributeId, false, null);
        }

        /// <summary>
        /// indexof
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(PerspectiveAttribute item)
        {
            return base.IndexOf(item);
        }
        /// <summary>
        /// indexof
        /// </summary>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        public int IndexOf(string attributeId)
        {
            return base.IndexOf(attributeId);
        }

        /// <summary>
        /// insert
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, PerspectiveAttribute item)
        {
            base.Insert(index, item);
        }
        /// <summary>
        /// insert
        /// </summary>
        /// <param name="index"></param>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        public PerspectiveAttribute Insert(int index, string attributeId)
        {
            // Accepts 0 through Count inclusive, so index == Count appends. The check runs before
            // the new attribute is constructed.
            if (index < 0 || index > Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            PerspectiveAttribute item = new PerspectiveAttribute(attributeId);
            base.Insert(index, item);
            return item;
        }

        /// <summary>
        /// move
        /// </summary>
        /// <param name="item"></param>
        /// <param name="toIndex"></param>
        public void Move(PerspectiveAttribute item, int toIndex)
        {
            base.Move(item, toIndex);
        }
        /// <summary>
        /// move
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        public PerspectiveAttribute Move(int fromIndex, int toIndex)
        {
            // Returns the item that was moved from fromIndex, cast to PerspectiveAttribute.
            return (PerspectiveAttribute)base.Move(fromIndex, toIndex);
        }
        /// <summary>
        /// move
        /// </summary>
        /// <param name="attributeId"></param>
        /// <param name="toIndex"></param>
        /// <returns></returns>
        public PerspectiveAttribute Move(string attributeId, int toIndex)
        {
            return (PerspectiveAttribute)base.Move(attributeId, toIndex);
        }

        /// <summary>
        /// remove
        /// </summary>
        /// <param name="item"></param>
        public void Remove(PerspectiveAttribute item)
        {
            // The short Remove overloads always request cleanup by passing true.
            base.Remove(item, true);
        }
        /// <summary>
        /// remove
        /// </summary>
        /// <param name="attributeId"></param>
        public void Remove(string attributeId)
        {
            base.Remove(attributeId, true);
        }

        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cleanUp"></param>
        public void Remove(PerspectiveAttribute item, bool cleanUp)
        {
            // Forwards the caller's cleanUp choice unchanged to the base removal.
            base.Remove(item, cleanUp);
        }
        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="attributeId"></param>
        /// <param name="cleanUp"></param>
        public void Remove(string attributeId, bool cleanUp)
        {
            base.Remove(attributeId, cleanUp);
        }

        /// <summary>
        /// indexer
        /// </summary>
        public PerspectiveAttribute this[int index] { get { return (PerspectiveAttribute)base[index]; } }
        /// <summary>
        /// indexer
        /// </summary>
        public PerspectiveAttribute this[string attributeId] { get { return (PerspectiveAttribute)GetItem(attributeId, true, "AttributeID"); } }

        /// <summary>
        /// ItemsType
        /// </summary>
        protected override Type ItemsType { get { return typeof(PerspectiveAttribute); } }
    }

    /// <summary>
    /// PerspectiveBody
    /// </summary>
    internal class PerspectiveBody : MajorObjectBody
    {
        /// <summary>
        /// These fields are public on an internal type, so the Perspective class reads and replaces
        /// them directly rather than through properties.
        /// </summary>
        public PerspectiveActionCollection actions;
        public PerspectiveCalculationCollection calculations;
        /// <summary>
        /// The default measure is kept as a plain string, not as a reference to a measure object.
        /// </summary>
        public string defaultMeasure;
        public PerspectiveDimensionCollection dimensions;
        public PerspectiveKpiCollection kpis;
        public PerspectiveMeasureGroupCollection measureGroups;
        public TranslationCollection translations;

        /// <summary>
        /// The body needs its Perspective so that each child collection can be parented to it.
        /// </summary>
        public PerspectiveBody(Perspective parent)
            : base(parent)
        {
            // Every collection gets the Perspective itself as parent, not the body. That is why
            // PerspectiveActionCollection's constructor takes a Perspective, and why items walk up
            // to the Perspective through Parent.
            translations = new TranslationCollection(parent);
            dimensions = new PerspectiveDimensionCollection(parent);
            measureGroups = new PerspectiveMeasureGroupCollection(parent);
            calculations = new PerspectiveCalculationCollection(parent);
            kpis = new PerspectiveKpiCollection(parent);
            actions = new PerspectiveActionCollection(parent);
        }
    }

}
