/*
 * Models the calculations listed in a perspective, their collection, and the collection of
 * perspectives owned by a cube. A PerspectiveCalculation is a trimmed name plus a
 * PerspectiveCalculationType; the name is its collection key, so it is frozen while the object
 * sits in a collection. The calculation reaches its perspective, cube, database and server by
 * walking Parent links, in a null-returning form and an exception-throwing form.
 * PerspectiveCollection supplies generated names and IDs when callers omit them. Its IsValidID and
 * IsValidName reject a value that collides with the owning cube, a sibling cube in the same
 * database, or a perspective in a sibling cube.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// The collection looks items up by Name through KeyForCollection, so set the name before
    /// adding the object to a PerspectiveCalculationCollection.
    /// </summary>
    [GuidAttribute("72E82EA3-C8F6-4b75-A3A1-44D4BF91FB06")]
    public sealed class PerspectiveCalculation : ModelComponent, ICloneable
    {
        /// <summary>
        /// Stores the trimmed name; FriendlyName reads this field directly rather than going
        /// through the property.
        /// </summary>
        string name;
        PerspectiveCalculationType type;

        /// <summary>
        /// Leaves name null and type at the enum's default value; Clone and ICloneable.Clone start
        /// from this blank object.
        /// </summary>
        public PerspectiveCalculation() { }

        public PerspectiveCalculation(string name)
        {
            // Goes through the Name setter so the value is trimmed; a new object has no owning
            // collection, so the guard cannot throw here.
            Name = name;
        }

        public PerspectiveCalculation(string name, PerspectiveCalculationType type)
        {
            Name = name;
            Type = type;
        }

        public PerspectiveCalculation Clone()
        {
            // The target is new and unowned, so the Name assignment inside CopyTo never meets the
            // collection guard.
            return CopyTo(new PerspectiveCalculation());
        }

        /// <summary>
        /// Base state is copied first, then name and type. If obj already belongs to a collection
        /// and its name differs, the Name assignment throws InvalidOperationException.
        /// </summary>
        public PerspectiveCalculation CopyTo(PerspectiveCalculation obj)
        {
            base.CopyTo(obj);
            obj.Name = Name;
            obj.Type = Type;
            return obj;
        }

        object ICloneable.Clone()
        {
            return CopyTo(new PerspectiveCalculation());
        }

        protected internal override string FriendlyName
        {
            get { return name; }
        }

        /// <summary>
        /// This key is why the Name setter refuses changes while OwningCollection is set.
        /// </summary>
        protected internal override string KeyForCollection
        {
            get { return Name; }
        }

        [ReadOnly(true), XmlElement(IsNullable = false)]
        public string Name
        {
            get { return name; }
            set
            {
                // The comparison uses the untrimmed value. Assigning the current name is a no-op
                // even when owned. Assigning " Sales" over "Sales" counts as a change, so it
                // throws when owned and stores "Sales" otherwise.
                if (value != name)
                {
                    if (OwningCollection != null)
                        throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("Name", typeof(PerspectiveCalculation).Name));
                    name = Utils.Trim(value);
                }
            }
        }

        /// <summary>
        /// Public parent accessors use the OrNull variants, so a detached calculation yields null
        /// instead of an exception.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public Perspective Parent
        {
            get { return ParentOrNull; }
        }

        [Browsable(false), XmlIgnore]
        public Cube ParentCube
        {
            get { return ParentCubeOrNull; }
        }

        /// <summary>
        /// Walks perspective then cube. The exception names the first level found missing:
        /// Perspective if detached, Cube if the perspective has no parent.
        /// </summary>
        internal Cube ParentCubeOrException
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));
                p = p.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                return (Cube)p;
            }
        }

        /// <summary>
        /// Returns null only when there is no perspective; otherwise it returns the perspective's
        /// parent cast to Cube, which may itself be null.
        /// </summary>
        internal Cube ParentCubeOrNull
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    return null;
                return (Cube)p.Parent;
            }
        }

        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return ParentDatabaseOrNull; }
        }

        /// <summary>
        /// Three levels up. For a calculation in a perspective of a cube not yet added to a
        /// database, the first two steps succeed and the third throws naming Database.
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));
                p = p.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                p = p.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                return (Database)p;
            }
        }

        /// <summary>
        /// Each missing level returns null; the final step returns the cube's parent, cast to
        /// Database, without a separate check.
        /// </summary>
        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    return null;
                p = p.Parent;
                if (p == null)
                    return null;
                return (Database)p.Parent;
            }
        }

        internal Perspective ParentOrException
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));
                return (Perspective)p;
            }
        }

        /// <summary>
        /// A plain cast of the direct parent: null when detached, and an InvalidCastException if
        /// the parent is not a Perspective.
        /// </summary>
        internal Perspective ParentOrNull
        {
            get
            {
                return (Perspective)base.Parent;
            }
        }

        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return ParentServerOrNull; }
        }

        /// <summary>
        /// Four levels, Perspective → Cube → Database → Server, each checked in turn so the error
        /// names the exact missing ancestor.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Perspective));
                p = p.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                p = p.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                p = p.Parent;
                if (p == null)
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                return (Server)p;
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent p = base.Parent;
                if (p == null)
                    return null;
                p = p.Parent;
                if (p == null)
                    return null;
                p = p.Parent;
                if (p == null)
                    return null;
                return (Server)p.Parent;
            }
        }

        /// <summary>
        /// Unlike Name, Type has no ownership guard because it is not the collection key.
        /// </summary>
        [ReadOnly(true)]
        public PerspectiveCalculationType Type
        {
            get { return type; }
            set { type = value; }
        }
    }

    /// <summary>
    /// Typed wrappers over ModelComponentCollection. Items are keyed by calculation name, not by an
    /// ID.
    /// </summary>
    [GuidAttribute("B811B01F-DBDF-44b8-BA4F-09708BEF1146")]
    public sealed class PerspectiveCalculationCollection : ModelComponentCollection
    {
        /// <summary>
        /// Internal, so these collections are created inside the assembly with their Perspective as
        /// parent.
        /// </summary>
        internal PerspectiveCalculationCollection(Perspective parent) : base(parent) { }

        public int Add(PerspectiveCalculation item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// The name is set in the constructor before base.Add, so the ownership guard is not
        /// involved. The new object is returned instead of its index.
        /// </summary>
        public PerspectiveCalculation Add(string name)
        {
            PerspectiveCalculation obj = new PerspectiveCalculation(name);
            base.Add(obj);
            return obj;
        }

        public PerspectiveCalculation Add(string name, PerspectiveCalculationType type)
        {
            PerspectiveCalculation obj = new PerspectiveCalculation(name, type);
            base.Add(obj);
            return obj;
        }

        public bool Contains(PerspectiveCalculation item)
        {
            return base.Contains(item);
        }

        public bool Contains(string name)
        {
            return base.Contains(name);
        }

        /// <summary>
        /// Find and the string indexer differ only in what they pass to GetItem: Find passes false
        /// and no property name, while the indexer passes true and "Name".
        /// </summary>
        public PerspectiveCalculation Find(string name)
        {
            return (PerspectiveCalculation)GetItem(name, false, null);
        }

        public int IndexOf(PerspectiveCalculation item)
        {
            return base.IndexOf(item);
        }

        public int IndexOf(string name)
        {
            return base.IndexOf(name);
        }

        public void Insert(int index, PerspectiveCalculation item)
        {
            base.Insert(index, item);
        }

        /// <summary>
        /// Valid indexes run from 0 to Count inclusive, and Count appends. The check runs before
        /// the object is built.
        /// </summary>
        public PerspectiveCalculation Insert(int index, string name)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            PerspectiveCalculation obj = new PerspectiveCalculation(name);
            base.Insert(index, obj);
            return obj;
        }

        public PerspectiveCalculation Insert(int index, string name, PerspectiveCalculationType type)
        {
            PerspectiveCalculation obj = new PerspectiveCalculation(name, type);
            base.Insert(index, obj);
            return obj;
        }

        public void Move(PerspectiveCalculation item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        public PerspectiveCalculation Move(int fromIndex, int toIndex)
        {
            return (PerspectiveCalculation)base.Move(fromIndex, toIndex);
        }

        public PerspectiveCalculation Move(string name, int toIndex)
        {
            return (PerspectiveCalculation)base.Move(name, toIndex);
        }

        /// <summary>
        /// Overloads without cleanUp always pass true to the base Remove.
        /// </summary>
        public void Remove(PerspectiveCalculation item)
        {
            base.Remove(item, true);
        }

        public void Remove(string name)
        {
            base.Remove(name, true);
        }

        public void Remove(PerspectiveCalculation item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        public void Remove(string name, bool cleanUp)
        {
            base.Remove(name, cleanUp);
        }

        public PerspectiveCalculation this[int index]
        {
            get { return (PerspectiveCalculation)base[index]; }
        }

        public PerspectiveCalculation this[string name]
        {
            get { return (PerspectiveCalculation)GetItem(name, true, "Name"); }
        }

        /// <summary>
        /// Tells the base collection which item type it holds.
        /// </summary>
        protected override Type ItemsType
        {
            get { return typeof(PerspectiveCalculation); }
        }
    }

    /// <summary>
    /// Perspectives are keyed by ID. FindByName and GetByName provide lookup by name.
    /// </summary>
    [GuidAttribute("417A2A43-AFEE-40ee-BCE5-88B703120A54")]
    public sealed class PerspectiveCollection : MajorObjectCollection
    {
        internal PerspectiveCollection(Cube parent) : base(parent) { }

        /// <summary>
        /// Both name and ID are generated; the ID comes from GetNewID() rather than being derived
        /// from the new name.
        /// </summary>
        public Perspective Add()
        {
            string name = GetNewName();
            return Add(name, GetNewID());
        }

        public int Add(Perspective item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// The ID is derived from the given name by GetNewID(name).
        /// </summary>
        public Perspective Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        public Perspective Add(string name, string id)
        {
            Perspective obj = new Perspective(name, id);
            base.Add(obj);
            return obj;
        }

        public bool Contains(Perspective item)
        {
            return base.Contains(item);
        }

        /// <summary>
        /// The string argument is an ID, not a name; use FindByName for names.
        /// </summary>
        public bool Contains(string id)
        {
            return base.Contains(id);
        }

        public Perspective Find(string id)
        {
            return (Perspective)GetItem(id, false, null);
        }

        /// <summary>
        /// FindByName passes false to BaseGetByName and GetByName passes true; otherwise they are
        /// identical.
        /// </summary>
        public Perspective FindByName(string name)
        {
            return (Perspective)BaseGetByName(name, false);
        }

        public Perspective GetByName(string name)
        {
            return (Perspective)BaseGetByName(name, true);
        }

        public int IndexOf(Perspective item)
        {
            return base.IndexOf(item);
        }

        public int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        /// <summary>
        /// Checks the range before generating a name and ID, then delegates to the three-argument
        /// Insert, which checks it again.
        /// </summary>
        public Perspective Insert(int index)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return Insert(index, GetNewName(), GetNewID());
        }

        public void Insert(int index, Perspective item)
        {
            base.Insert(index, item);
        }

        public Perspective Insert(int index, string name)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return Insert(index, name, GetNewID(name));
        }

        public Perspective Insert(int index, string name, string id)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            Perspective obj = new Perspective(name, id);
            base.Insert(index, obj);
            return obj;
        }

        public override bool IsValidID(string id, out string error)
        {
            // Trimmed before all comparisons. For example, " Sales " becomes "Sales" and then
            // matches a cube ID "SALES", because comparisons ignore case under the invariant
            // culture.
            id = Utils.Trim(id);
            if (!IsValidID(id, typeof(Perspective), out error))
                return false;

            // check the parent of the collection - make sure there are no duplicates
            Cube cube = (Cube)Parent;
            // With no parent cube, only the type-level check from the base IsValidID applies.
            if (cube != null)
            {
                if (String.Compare(id, cube.ID, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    error = SR.PerspectiveIDIsAlreadyUsedByACube(id);
                    return false;
                }
                // When the owning cube is Ready, every sibling cube's perspectives are searched.
                // Otherwise only siblings with IsLoaded true are searched, so an unloaded
                // sibling's perspective IDs are not compared.
                bool parentIsReady = cube.InternalState == MajorObjectState.Ready;

                Database db = cube.Parent;
                if (db != null)
                {
                    // The owning cube is skipped by reference. Its ID was tested above, and its
                    // own perspectives are not searched in this loop.
                    foreach (Cube c in db.Cubes)
                    {
                        if (!Object.ReferenceEquals(c, cube))
                        {
                            // A sibling cube's own ID also blocks the perspective ID, so
                            // perspectives and cubes in one database cannot share an ID.
                            if (String.Compare(id, c.ID, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                            {
                                error = SR.PerspectiveIDIsAlreadyUsedByACube(id);
                                return false;
                            }
                            else
                            {
                                if (parentIsReady || c.IsLoaded)
                                {
                                    // Matches on ID within the sibling's PerspectiveCollection.
                                    if (c.Perspectives.Contains(id))
                                    {
                                        error = SR.PerspectiveIDIsAlreadyUsedInAnotherCube(c.Name, id);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Also reached when the cube has no database, in which case only the owning cube's ID
            // was compared.
            return true;
        }

        /// <summary>
        /// Mirrors IsValidID, comparing against cube names and using ContainsName on sibling
        /// collections, with the same Ready/IsLoaded rule.
        /// </summary>
        public override bool IsValidName(string name, out string error)
        {
            name = Utils.Trim(name);
            if (!IsValidName(name, typeof(Perspective), out error))
                return false;

            // check the parent of the collection - make sure there are no duplicates
            Cube cube = (Cube)Parent;
            if (cube != null)
            {
                // Case-insensitive under the invariant culture, so "sales" is rejected when the
                // owning cube is named "Sales".
                if (String.Compare(name, cube.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    error = SR.PerspectiveNameIsAlreadyUsedByACube(name);
                    return false;
                }
                bool parentIsReady = cube.InternalState == MajorObjectState.Ready;

                Database db = cube.Parent;
                if (db != null)
                {
                    foreach (Cube c in db.Cubes)
                    {
                        if (!Object.ReferenceEquals(c, cube))
                        {
                            if (String.Compare(name, c.Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                            {
                                error = SR.PerspectiveNameIsAlreadyUsedByACube(name);
                                return false;
                            }
                            else
                            {
                                // Same rule as for IDs: a sibling's perspective names are checked
                                // only if the owning cube is Ready or the sibling is loaded.
                                if (parentIsReady || c.IsLoaded)
                                {
                                    if (c.Perspectives.ContainsName(name))
                                    {
                                        error = SR.PerspectiveNameIsAlreadyUsedInAnotherCube(c.Name, name);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        public void Move(Perspective item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        public Perspective Move(int fromIndex, int toIndex)
        {
            return (Perspective)base.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// Moves the perspective found by ID and returns it.
        /// </summary>
        public Perspective Move(string id, int toIndex)
        {
            return (Perspective)base.Move(id, toIndex);
        }

        public void Remove(Perspective item)
        {
            base.Remove(item, true);
        }

        /// <summary>
        /// Removes by ID with cleanUp set to true.
        /// </summary>
        public void Remove(string id)
        {
            base.Remove(id, true);
        }

        public void Remove(Perspective item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        public void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        public Perspective this[int index]
        {
            get { return (Perspective)base[index]; }
        }

        /// <summary>
        /// Looks up by ID, passing true and "ID" to GetItem; the int indexer is positional.
        /// </summary>
        public Perspective this[string id]
        {
            get { return (Perspective)GetItem(id, true, "ID"); }
        }

        /// <summary>
        /// Tells the base collection which item type it holds.
        /// </summary>
        protected override Type ItemsType
        {
            get { return typeof(Perspective); }
        }
    }
}
