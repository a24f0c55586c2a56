using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.AnalysisServices;
using System.Collections.Generic;

namespace Microsoft.AnalysisServices {
	// Database.Perspectives.Item(i).Dimensions
	
	/// <summary>
	/// Represents a view of an SSAS 2005 dimension that is focused on a specific subject or business problem.
	/// </summary>
	[Guid("C442A40A-EF2C-496e-AED9-24C865DF2738")] 
	public sealed class PerspectiveDimension : ModelComponent, ICloneable {

		private PerspectiveAttributeCollection attributes;
		private string cubeDimensionID = null;
		private PerspectiveHierarchyCollection hierarchies;

		/// <summary>
		/// Constructs a new PerspectiveDimension object. The new object is not associated with a PerspectiveCollection parent.
		/// </summary>
		public PerspectiveDimension() {
			Initialize();
		}

		/// <summary>
		/// Constructs a new PerspectiveDimension object for a specified dimension. The new object is not associated with a PerspectiveCollection parent.
		/// </summary>
		public PerspectiveDimension(string cubeDimensionId) {
			Initialize();
			// The ID is set before the object joins any collection, because the setter refuses a
			// changed ID once the object has an owning collection.
			CubeDimensionID = cubeDimensionId;
		}

		protected internal override void AfterInsert(int index) {
			Perspective perspective = ParentOrNull;
		}

		/// <summary>
		/// Creates a new PerspectiveDimension object, and makes a copy of this object.
		/// </summary>
		/// <returns>A copy of the current PerspectiveDimension object, which is the same data type as the original.</returns>
		public PerspectiveDimension Clone() {
			return CopyTo(new PerspectiveDimension());
		}

		/// <summary>
		/// Copies the current PerspectiveDimension object and assigns it to the given PerspectiveDimension object.
		/// </summary>
		/// <param name="obj">The destination PerspectiveDimension object.</param>
		/// <returns>A copy of the current PerspectiveDimension object, which is the same data type as the original.</returns>
		public PerspectiveDimension CopyTo(PerspectiveDimension obj) {
			// Base state is copied first; then the ID; then the attribute and hierarchy
			// collections owned by obj.
			base.CopyTo(obj);
			// The ID is copied through the property setter. If obj already sits in a collection
			// and has a different ID, this throws, after the base copy has already been applied.
			obj.CubeDimensionID = CubeDimensionID;
			Attributes.CopyTo(obj.Attributes);
			Hierarchies.CopyTo(obj.Hierarchies);
			return obj;
		}

		private void Initialize() {
			// Both collections are created with this object as their owner. Both constructors run
			// this before anything else touches Attributes or Hierarchies.
			attributes = new PerspectiveAttributeCollection(this);
			hierarchies = new PerspectiveHierarchyCollection(this);
		}

		object ICloneable.Clone() {
			return CopyTo(new PerspectiveDimension());
		}

		/// <summary>
		/// Reorders the perspective attributes to mirror the cube dimension's attributes. After the
		/// first loop, the first caColl.Count entries are the cube attributes in cube order, and
		/// anything left after them has no matching cube attribute. If the cube dimension cannot be
		/// resolved, the attributes are left untouched.
		/// </summary>
		internal void UpdateDependents() {
			CubeDimension cubeDim = CubeDimensionOrNull;
			if (cubeDim != null) {
				PerspectiveAttributeCollection paColl = Attributes;
				CubeAttributeCollection caColl = cubeDim.Attributes;
				// Example: the cube has A,B and the perspective has C,B. At i=0, A is missing and
				// is inserted, giving A,C,B. At i=1, B is moved to index 1, giving A,B,C. The
				// second loop then drops C.
				for (int i = 0, s = caColl.Count; i < s; i++) {
					string id = caColl[i].AttributeID;
					if (paColl.Contains(id))
						paColl.Move(id, i);
					else
						paColl.Insert(i, id);
				}

				// Trailing entries are removed from the end backwards so the indexes still to be
				// visited stay valid. The loop runs zero times when the counts already match.
				for (int x = paColl.Count - 1, y = caColl.Count; x >= y; x--)
					paColl.RemoveAt(x, true);
			}
		}

		/// <summary>
		/// Checks the model component for errors.
		/// </summary>
		/// <param name="errors">A ValidationErrorCollection containing a collection of validation error objects.</param>
		/// <param name="includeDetailedErrors">This parameter indicates whether hierarchical errors should be returned.</param>
		/// <param name="serverEdition">The ServerEdition of the SSAS 2005 server containing the model component.</param>
		/// <returns>True if no errors are found, otherwise false.</returns>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition) {
			// A failure in the base checks returns at once, without adding this object's own
			// errors.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
				return false;

			// Success is judged by whether the error count grew, not by the hierarchies' own
			// return values. Errors already in the collection do not affect the result.
			int oldErrorCount = errors.Count;
			// An unresolved cube dimension is reported once, and the hierarchies are not validated
			// because they have nothing to check against.
			if (CubeDimensionOrNull == null) {
				errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.CubeDimension, cubeDimensionID, "CubeDimensionID"));
				return false;
			}

			PerspectiveHierarchyCollection hCollection = Hierarchies;
			for (int i = 0, ct = hCollection.Count; i < ct; i++)
				hCollection[i].Validate(errors, includeDetailedErrors, serverEdition);
			return oldErrorCount == errors.Count;
		}

		/// <summary>
		/// Retrieves the attribute collection of the model component.
		/// </summary>
		[XmlArray]
		[XmlArrayItem("Attribute")] 
		[Browsable(false)]
		public PerspectiveAttributeCollection Attributes {
			get { return attributes; }
		}

		/// <summary>
		/// Retrieves the CubeDimension object represented by this PerspectiveDimension object.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">The CubeDimensionID property has not been set.</exception>
		[Browsable(false)]
		[XmlIgnore]
		public CubeDimension CubeDimension {
			get {
				// Returns null when no ID has been set. With an ID set, the lookup requires the
				// full parent chain, and a missing Perspective or Cube parent throws.
				if (cubeDimensionID == null)
					return null;
				return CubeDimensionOrException;
			}
		}

		/// <summary>
		/// Gets or sets the unique identifier of the Analysis Services CubeDimension object represented by this PerspectiveDimension object.
		/// </summary>
		[XmlElement(IsNullable=false)] 
		[ReadOnly(true)]
		public string CubeDimensionID {
			get { return cubeDimensionID; }
			set {
				// An equal value is accepted even while in a collection. A different value throws
				// there, because the ID is this item's collection key (see KeyForCollection).
				// Changing it in place would leave the collection indexed under the old key.
				if (value != cubeDimensionID) {
					if (OwningCollection != null)
						throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("CubeDimensionID", typeof(PerspectiveDimension).Name));
					// The comparison above uses the untrimmed value, so a value differing only by
					// surrounding spaces still counts as a change.
					cubeDimensionID = Utils.Trim(value);
				}
			}
		}

		internal CubeDimension CubeDimensionOrException {
			get { return ParentCubeOrException.Dimensions[cubeDimensionID]; }
		}

		internal CubeDimension CubeDimensionOrNull {
			get {
				// Returns null when detached, or when Find does not locate the ID in the cube. It
				// never throws for a missing parent.
				Cube cube = ParentCubeOrNull;
				if (cube != null)
					return cube.Dimensions.Find(cubeDimensionID);
				else
					return null;
			}
		}

		/// <summary>
		/// Retrieves the Analysis Services Dimension object represented by this PerspectiveDimension object.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">The CubeDimensionID property has not been set.</exception>
		[XmlIgnore]
		[Browsable(false)]
		public Dimension Dimension {
			get {
				if (cubeDimensionID == null)
					return null;
				return DimensionOrException;
			}
		}

		/// <summary>
		/// Both steps throw rather than return null when the chain or reference cannot be resolved.
		/// </summary>
		internal Dimension DimensionOrException {
			get { return CubeDimensionOrException.DimensionOrException; }
		}

		internal Dimension DimensionOrNull {
			get {
				// A null at either step yields null.
				CubeDimension cubeDim = CubeDimensionOrNull;
				if (cubeDim != null)
					return cubeDim.DimensionOrNull;
				else
					return null;
			}
		}

		protected internal override string FriendlyName {
			get {
				CubeDimension cubeDim = CubeDimensionOrNull;
				// Falls back to the raw ID, which may be null, so an unresolved dimension still
				// has a display name.
				if (cubeDim != null)
					return cubeDim.Name;
				else
					return cubeDimensionID;
			}
		}

		/// <summary>
		/// Retrieves the hierarchy collection of the model component.
		/// </summary>
		[Browsable(false)]
		[XmlArray()]
		[XmlArrayItem("Hierarchy")] 
		public PerspectiveHierarchyCollection Hierarchies {
			get { return hierarchies; }
		}

		protected internal override string KeyForCollection {
			get { return CubeDimensionID; }
		}

		/// <summary>
		/// Gets the Perspective object to which this PerspectiveDimension belongs.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Perspective Parent {
			get { return ParentOrNull; }
		}

		/// <summary>
		/// Gets the Cube object to which this PerspectiveDimension belongs.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Cube ParentCube {
			get { return ParentCubeOrNull; }
		}

		internal Cube ParentCubeOrException {
			get {
				// Each level is checked separately so the exception names the level that is
				// missing.
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Perspective));

				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				return (Cube) parent;
			}
		}

		internal Cube ParentCubeOrNull {
			get {
				// Returns null at the first missing level instead of throwing.
				IModelComponent parent = base.Parent;
				if (parent == null)
					return null;
				// Assumes the Perspective's parent is a Cube. The cast fails if another component
				// type sits there.
				return (Cube) parent.Parent;
			}
		}

		/// <summary>
		/// Gets the Database object to which this PerspectiveDimension belongs.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Database ParentDatabase {
			get { return ParentDatabaseOrNull; }
		}

		internal Database ParentDatabaseOrException {
			get {
				// Same walk as ParentCubeOrException with one more level, so the exception names
				// whichever of Perspective, Cube or Database is missing.
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Perspective));

				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));

				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
				return (Database) parent;
			}
		}

		internal Database ParentDatabaseOrNull {
			get {
				// Walks Perspective, then Cube, then Database, stopping with null at the first
				// missing level.
				IModelComponent parent = base.Parent;
				if (parent == null)
					return null;

				parent = parent.Parent;
				if (parent == null)
					return null;
				return (Database) parent.Parent;
			}
		}

		internal Perspective ParentOrException {
			get {
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				return (Perspective) parent;
			}
		}

		internal Perspective ParentOrNull {
			get { return (Perspective) base.Parent; }
		}

		/// <summary>
		/// Gets the Server object to which this PerspectiveDimension belongs.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Server ParentServer {
			get { return ParentServerOrNull; }
		}

		internal Server ParentServerOrException {
			get {
				// Same walk extended to the Server. Each missing level raises its own exception
				// type name.
				IModelComponent parent = base.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Perspective));

				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));

				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));

				parent = parent.Parent;
				if (parent == null)
					throw Utils.CreateParentMissingException(this, typeof(Server));
				return (Server) parent;
			}
		}

		internal Server ParentServerOrNull {
			get {
				// Walks Perspective, Cube and Database up to the Server, stopping with null at the
				// first missing level.
				IModelComponent parent = base.Parent;
				if (parent == null)
					return null;

				parent = parent.Parent;
				if (parent == null)
					return null;

				parent = parent.Parent;
				if (parent == null)
					return null;
				return (Server) parent.Parent;
			}
		}
	}
	
	// Database.Perspectives.Item(i).Dimensions
	
	/// <summary>
	/// Represents the collection of PerspectiveDimension objects in a Perspective object.
	/// </summary>
	[Guid("B85775C3-4E48-4d77-A134-9ACE4A55EF77")] 
	public sealed class PerspectiveDimensionCollection : ModelComponentCollection {

		internal PerspectiveDimensionCollection(Perspective parent) : base(parent) {
		}

		/// <summary>
		/// Appends a perspective dimension.
		/// </summary>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <returns>The Index of the newly added item.</returns>
		public int Add(PerspectiveDimension item) {
			return Add((ModelComponent) item);
		}
		
		///<summary>
		/// Creates a new perspective dimension for the specified cube dimension and appends it to the collection.
		///</summary> 
		///<param name="cubeDimensionId">The perspective dimension ID for the perspective dimension. </param>
		///<returns>A newly created perspective dimension that was added to the Analysis Services database. </returns>
		public PerspectiveDimension Add(string cubeDimensionId) {
			// The object is built with its ID already in place, since the ID cannot be changed
			// after the object is added.
			PerspectiveDimension dimension = new PerspectiveDimension(cubeDimensionId);
			base.Add(dimension);
			return dimension;
		}
	
		/// <summary>
		/// Determines if a perspective dimension is in the collection.
		/// </summary>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <returns>True if the PerspectiveDimension belongs to the collection, otherwise false.</returns>
		public bool Contains(PerspectiveDimension item) {
			return Contains((IModelComponent) item);
		}

		///<summary>
		/// Determines if a perspective dimension with the specified cube dimension ID exists in the collection.
		///</summary> 
		///<param name="cubeDimensionId">The cube dimension ID for the perspective dimension. </param>
		///<returns>True if a PerspectiveDimension with the specified ID exists in the collection, otherwise false. </returns>
		public bool Contains(string cubeDimensionId) {
			// The lookup key is the cube dimension ID, which is the item's KeyForCollection.
			return base.Contains(cubeDimensionId);
		}

		/// <summary>
		/// Retrieves a PerspectiveDimension by its CubeDimension.ID.
		/// </summary>
		/// <param name="cubeDimensionId">The ID of the CubeDimension.</param>
		/// <returns>A PerspectiveDimension object if it is found or null if not found.</returns>
		public PerspectiveDimension Find(string cubeDimensionId) {
			// Passes false where the indexer passes true and a property name, so a missing ID
			// returns null here per the summary.
			return (PerspectiveDimension) GetItem(cubeDimensionId, false, null);
		}

		/// <summary>
		/// Returns the index in the collection of an item.
		/// </summary>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <returns>The zero-based index of the PerspectiveDimension object in the collection, or -1 if the object is not in the collection.</returns>
		public int IndexOf(PerspectiveDimension item) {
			return IndexOf((IModelComponent) item);
		}

		///<summary>
		///Returns the zero-based index of an item with a specified ID in the collection.
		///</summary>
		/// <param name="cubeDimensionId">The cube dimension ID for the perspective dimension </param>
		///<returns>The zero-based index of an item with the specified ID in the collection, or -1 if the object is not in the collection.</returns>
		public int IndexOf(string cubeDimensionId) {
			return base.IndexOf(cubeDimensionId);
		}

		/// <summary>
		/// Inserts a PerspectiveDimension object in the PerspectiveDimensionCollection at a specified index.
		/// </summary>
		/// <param name="index">The index of the dimension relative to the collection.</param>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">Index is less than 0 or greater than the collection count.</exception>
		/// <exception cref="System.ArgumentException">An item with the same key already exists in the collection.</exception>
		/// <exception cref="System.ArgumentNullException">Dimension is a null reference.</exception>
		/// <exception cref="System.InvalidOperationException">The PerspectiveDimensionCollection is not associated to a PerspectiveCollection parent.</exception>
		public void Insert(int index, PerspectiveDimension item) {
			Insert(index, (ModelComponent) item);
		} 

		///<summary>
		///Inserts a new perspective dimension at a specified index in the collection.
		///</summary>
		/// <param name="index">The index of the dimension relative to the collection.</param>
		/// <param name="cubeDimensionId">The cube dimension ID for the new perspective dimension </param>
		/// <exception cref="System.ArgumentOutOfRangeException">Index is less than 0 or greater than the collection count.</exception>
		///<returns>A newly created perspective dimension that was added to the Analysis Services database.</returns>
		public PerspectiveDimension Insert(int index, string cubeDimensionId) {
			// The index is checked before an object is created, so a bad index leaves nothing
			// half-built. An index equal to Count appends.
			if (index < 0 || index > Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

			PerspectiveDimension dimension = new PerspectiveDimension(cubeDimensionId);
			Insert(index, dimension);
			return dimension;
		}

		/// <summary>
		/// Moves a PerspectiveDimension from its current index in the collection to the specified index.
		/// </summary>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <param name="toIndex">The zero-based row index in the collection where the item should be moved to.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">toIndex is less than zero or toIndex is greater than Count - 1.</exception>
		/// <exception cref="System.ArgumentException">A PerspectiveDimension object with the same key already exists in the collection.</exception>
		public void Move(PerspectiveDimension item, int toIndex) {
			Move((IModelComponent) item, toIndex);
		}

		/// <summary>
		/// Moves a PerspectiveDimension object in the collection.
		/// </summary>
		/// <param name="fromIndex">The zero-based row index in the collection of the item to be moved.</param>
		/// <param name="toIndex">The zero-based row index in the collection where the item should be moved to.</param>
		/// <returns>A PerspectiveDimension object that was selected to be moved.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">fromIndex or toIndex is less than 0, fromIndex or toIndex is greater than Count - 1.</exception>
		public PerspectiveDimension Move(int fromIndex, int toIndex) {
			return (PerspectiveDimension) base.Move(fromIndex, toIndex);
		}

		///<summary>
		/// Moves a perspective dimension with a specific ID to the specified index.
		///</summary>
		///<param name="cubeDimensionId">The cube dimension ID of the perspective dimension to be moved.</param>
		///<param name="toIndex">The index to move the perspective dimension to.</param>
		public PerspectiveDimension Move(string cubeDimensionId, int toIndex) {
			return (PerspectiveDimension) base.Move(cubeDimensionId, toIndex);
		}

		/// <summary>
		/// Removes the specified perspective dimension from the collection. Also remove any references to the dimension by any perspective calculations or KPIs.
		/// </summary>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <exception cref="System.ArgumentNullException">PerspectiveDimension is null.</exception>
		/// <exception cref="System.InvalidOperationException">The PerspectiveDimensionCollection is not associated to a PerspectiveCollection parent.</exception>
		public void Remove(PerspectiveDimension item) {
			// Defaults to cleaning up related perspective calculations and KPIs.
			Remove(item, true);
		}

		///<summary>
		/// Removes the perspective dimension with the specified cube dimension ID from the collection. Also remove any references to the dimension by any perspective calculations or KPIs.
		///</summary>
		///<param name="cubeDimensionId">The cube dimension ID for the perspective dimension </param>
		public void Remove(string cubeDimensionId) {
			// Defaults to cleaning up related perspective calculations and KPIs, as the item
			// overload does.
			Remove(cubeDimensionId, true);
		}

		/// <summary>
		/// Removes the specified PerspectiveDimension from the collection, and optionally removes any references to the dimension by any perspective calculations or KPIs.
		/// </summary>
		/// <param name="item">A PerspectiveDimension object.</param>
		/// <param name="cleanUp">A Boolean value that indicates whether perspective calculations or KPIs referencing the PerspectiveDimension should also be removed.</param>
		/// <exception cref="System.ArgumentNullException">PerspectiveDimension is a null reference.</exception>
		/// <exception cref="System.InvalidOperationException">The PerspectiveDimensionCollection is not associated to a PerspectiveCollection parent.</exception>
		public void Remove(PerspectiveDimension item, bool cleanUp) {
			base.Remove((IModelComponent) item, cleanUp);
		}

		///<summary>
		/// Removes the perspective dimension with the specified cube dimension ID from the collection; optionally clean up related perspective calculations and KPIs.
		///</summary>
		///<param name="cubeDimensionId">The cube dimension ID for the perspective dimension </param>
		///<param name="cleanUp">If true, and if the perpsective dimension has been removed from he collection, any related perspective calculations or KPIs that exist. If false, do not make an attempt to remove perspective calculations and KPIs</param>
		public void Remove(string cubeDimensionId, bool cleanUp) {
			base.Remove(cubeDimensionId, cleanUp);
		}

		/// <summary>
		/// Accesses a PerspectiveDimension in the PerspectiveDimensionCollection by index.
		/// </summary>
		public PerspectiveDimension this[int index] {
			get { return (PerspectiveDimension) base[index]; }
		}
		
		///<summary>
		/// Accesses a perspective dimension with a specified cube dimension ID.
		///</summary>
		///<param name="cubeDimensionId">The cube dimension ID for the perspective dimension. </param>
		///<exception cref="System.ArgumentException">No PerspectiveDimension with the specified cube dimension ID exists in this collection.</exception>
		/// <returns>If a PerspectiveDimension with the specified ID exists in this collection, the PerspectiveDimension with the specified ID; otherwise, an exception is thrown. </returns>
		public PerspectiveDimension this[string cubeDimensionId] {
			// The property name passed in is used for the error when the ID is not found.
			get { return (PerspectiveDimension) GetItem(cubeDimensionId, true, "CubeDimensionID"); }
		}
	
		protected override Type ItemsType {
			get { return typeof(PerspectiveDimension); }
		}
	}
}
