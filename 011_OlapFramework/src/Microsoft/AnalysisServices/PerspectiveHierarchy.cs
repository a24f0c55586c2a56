using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace Microsoft.AnalysisServices
{
#region PerspectiveHierarchy

	/// <summary>
	/// Represents a cube hierarchy element in a perspective.
	/// </summary>
	[Guid("6AD99CE6-D74C-4d95-9222-4BE09FC9F052")]
	public sealed class PerspectiveHierarchy : ModelComponent, ICloneable
	{
		/// <summary>
		/// Trimmed ID of the referenced hierarchy. It is also the key this object is stored under
		/// in its collection, and it may be null.
		/// </summary>
		private string hierarchyID;

		/// <summary>
		/// Initializes a new instance of the <see cref="PerspectiveHierarchy"/> class.
		/// </summary>
		public PerspectiveHierarchy()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PerspectiveHierarchy"/> class,
		/// with the specified ID.
		/// </summary>
		/// <param name="hierarchyId">The ID of the new hierarchy.</param>
		public PerspectiveHierarchy(string hierarchyId)
		{
			// Goes through the setter so the ID is trimmed. A new instance has no owning
			// collection, so the setter cannot throw here.
			HierarchyID = hierarchyId;
		}

		#region Clone

		/// <summary>
		/// Creates a copy of this hierarchy.
		/// </summary>
		public new PerspectiveHierarchy Clone()
		{
			return CopyTo(new PerspectiveHierarchy());
		}

		/// <summary>
		/// Copies the properties of the hierarchy to the target hierarchy.
		/// </summary>
		public PerspectiveHierarchy CopyTo(PerspectiveHierarchy obj)
		{
			// Base properties are copied first, then the ID. The ID assignment throws if obj
			// already sits in a collection and holds a different ID.
			base.CopyTo(obj);
			obj.HierarchyID = HierarchyID;
			return obj;
		}

		/// <summary>
		/// Explicit interface form, so ICloneable callers get the same fresh copy as the typed
		/// Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return CopyTo(new PerspectiveHierarchy());
		}
		#endregion

		#region Validate

		/// <summary>
		/// Validates the hierarchy and checks that the referenced cube hierarchy can be found.
		/// </summary>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			// When base validation fails, the hierarchy reference is never checked, so only the
			// base errors are reported.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
			{
				return false;
			}
			// The non-throwing lookup turns a missing parent, cube dimension or hierarchy into a
			// validation error instead of an exception.
			CubeHierarchy cubeHierarchy = this.CubeHierarchyOrNull;

			if (cubeHierarchy == null)
			{
				errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.CubeHierarchy, this.hierarchyID, "HierarchyID"));
				return false;
			}

			return true;
		}
		#endregion // Validate

		/// <summary>
		/// The ID of the underlying cube hierarchy. 
		/// </summary>
		[ReadOnly(true), XmlElement(IsNullable = false)]
		public string HierarchyID
		{
			get { return this.hierarchyID; }
			set
			{
				// The comparison runs before trimming, so only an exact match returns early. This
				// lets an unchanged assignment pass even while the item is in a collection.
				if (value == this.hierarchyID) return;
				// The collection keys items by this ID through KeyForCollection, so changing it in
				// place would leave the item under a stale key.
				if (OwningCollection != null)
					throw new InvalidOperationException (SR.PropertyCannotBeChangedForObjectInCollection ("HierarchyID", typeof(PerspectiveHierarchy).Name));

				this.hierarchyID = Utils.Trim(value);
			}
		}

		/// <summary>
		/// The cube hierarchy that this perspective hierarchy refers to, or null if no
		/// hierarchy ID is set. 
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public CubeHierarchy CubeHierarchy
		{
			get 
			{ 
				// A null ID yields null. Any other ID takes the throwing path, so a dangling ID
				// raises instead of returning null.
				return (this.hierarchyID == null) ? null : this.CubeHierarchyOrException; 
			}
		}

		/// <summary>
		/// The cube hierarchy that this perspective hierarchy refers to.
		/// Throws an exception if this hierarchy does not have a parent dimension,
		/// or the cube hierarchy can't be found. 
		/// </summary>
		internal CubeHierarchy CubeHierarchyOrException
		{
			get 
			{ 
				// Resolved against the cube dimension's hierarchies. HierarchyOrException resolves
				// the same ID against the database dimension instead.
				CubeHierarchyCollection hierarchies = this.ParentOrException.CubeDimensionOrException.Hierarchies;
				return hierarchies[hierarchyID]; 
			}
		}

		/// <summary>
		/// The cube hierarchy that this perspective hierarchy refers to.
		/// Returns null if this hierarchy has no parent dimension, or
		/// the cube hierarchy can't be found. 
		/// </summary>
		internal CubeHierarchy CubeHierarchyOrNull
		{
			get 
			{ 
				PerspectiveDimension dim = this.ParentOrNull;
				if (dim == null) return null;
				CubeDimension cubeDim = dim.CubeDimensionOrNull;
				if (cubeDim == null) return null;
				// Null at any step of the chain (parent, cube dimension, hierarchy) ends in null.
				return cubeDim.Hierarchies.Find(this.hierarchyID);
			}
		}

		/// <summary>
		/// The underlying hierarchy that this perspective hierarchy refers to,
		/// or null if no hierarchy ID is set. 
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Hierarchy Hierarchy
		{
			get { 
				return (this.hierarchyID == null) ? null : this.HierarchyOrException; 
			}
		}

		/// <summary>
		/// The underlying hierarchy that this perspective hierarchy refers to.
		/// Throws an exception if the parent hierarchy can't be found. 
		/// </summary>
		internal Hierarchy HierarchyOrException
		{
			get { 
				// Same ID as CubeHierarchyOrException, but searched in the dimension's own
				// hierarchies rather than the cube dimension's.
				HierarchyCollection hierarchies = this.ParentOrException.DimensionOrException.Hierarchies;
				return hierarchies[hierarchyID]; 
			}
		}

		/// <summary>
		/// The underlying hierarchy that this perspective hierarchy refers to.
		/// Returns null if this hierarchy has no parent dimension, or
		/// the underlying hierarchy can't be found. 
		/// </summary>
		internal Hierarchy HierarchyOrNull
		{
			get {
				PerspectiveDimension dim = this.ParentOrNull;
				if (dim == null) return null;
				Dimension dimOrNull = dim.DimensionOrNull;
				if (dimOrNull == null) return null;
				return dimOrNull.Hierarchies.Find(hierarchyID); 
			}
		}

		/// <summary>
		/// If the underlying hierarchy can be found, returns its name,
		/// Otherwise, returns the hierarchy ID.
		/// </summary>
		protected internal override string FriendlyName
		{
			get 
			{
				// Uses the non-throwing lookup so a display name is always available. It falls
				// back to the raw ID, which may be null.
				Hierarchy hier = HierarchyOrNull;
				return (hier == null) ? this.hierarchyID : hier.Name;
			}
		}

		/// <summary>
		/// The ID of the hierarchy, used to locate or store the hierarchy in its collection.
		/// </summary>
		protected internal override string KeyForCollection
		{
			// Must stay stable while the item is in a collection; the HierarchyID setter enforces
			// that.
			get { return HierarchyID; }
		}

		#region Readonly Parent gets

		/// <summary>
		/// The parent dimension of this hierarchy, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public new PerspectiveDimension Parent
		{
			get { return this.ParentOrNull; }
		}

		/// <summary>
		/// The parent cube of this hierarchy, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Cube ParentCube
		{
			get { return this.ParentCubeOrNull; }
		}

		/// <summary>
		/// The parent cube of this hierarchy.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Cube ParentCubeOrException
		{
			get
			{
				// The chain is hierarchy -> perspective dimension -> perspective -> cube. Each
				// missing link reports the type expected at that level.
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				}

				// Throws InvalidCastException if the third ancestor is not a Cube.
				return (Cube)parent;
			}	
		}

		/// <summary>
		/// The parent cube of this hierarchy.
		/// Returns null if any parent objects are missing. 
		/// </summary>
		internal Cube ParentCubeOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				// The last ancestor is not null-checked. Casting a null reference yields null, so
				// a missing cube still returns null.
				return (Cube)parent.Parent;
			}	
		}

		/// <summary>
		/// The parent database of this hierarchy, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Database ParentDatabase
		{
			get { return this.ParentDatabaseOrNull; }
		}

		/// <summary>
		/// The parent database of this hierarchy.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Database ParentDatabaseOrException
		{
			get
			{
				// Four levels up: perspective dimension, perspective, cube, database.
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Database));
				}
				return (Database)parent;
			}	
		}

		/// <summary>
		/// The parent database of this hierarchy.
		/// Returns null if any parent objects are missing. 
		/// </summary>
		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				// Same unchecked final cast as ParentCubeOrNull, so a missing database gives null.
				return (Database)parent.Parent;
			}	
		}

		/// <summary>
		/// The parent dimension of this hierarchy. Throws an exception if the parent is missing.
		/// </summary>
		internal PerspectiveDimension ParentOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));
				}
				return (PerspectiveDimension)parent; 
			}	
		}

		/// <summary>
		/// The parent dimension of this hierarchy, possibly null.
		/// </summary>
		internal PerspectiveDimension ParentOrNull
		{
			// A detached hierarchy gives null. A parent of another type throws
			// InvalidCastException.
			get { return (PerspectiveDimension)base.Parent; }	
		}

		/// <summary>
		/// The parent perspective of this hierarchy, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Perspective ParentPerspective
		{
			get { return this.ParentPerspectiveOrNull; }
		}

		/// <summary>
		/// The parent perspective of this hierarchy.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Perspective ParentPerspectiveOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				}
				return (Perspective)parent;
			}	
		}

		/// <summary>
		/// The parent perspective of this hierarchy.
		/// Returns null if any parent objects are missing. 
		/// </summary>
		internal Perspective ParentPerspectiveOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				return (Perspective)parent;
			}	
		}

		/// <summary>
		/// The parent server of this hierarchy, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Server ParentServer
		{
			get { return this.ParentServerOrNull; }
		}

		/// <summary>
		/// The parent server of this hierarchy.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Server ParentServerOrException
		{
			get
			{
				// Five levels up, ending at the server; each gap names the first missing ancestor
				// type.
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(PerspectiveDimension));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Database));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Server));
				}
				return (Server)parent;
			}	
		}

		/// <summary>
		/// The parent server of this hierarchy.
		/// Returns null if any parent objects are missing. 
		/// </summary>
		internal Server ParentServerOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				parent = parent.Parent;
				if (parent == null) return null;
				// A missing server gives null through the unchecked final cast.
				return (Server)parent.Parent;
			}	
		}
		#endregion
	}
	#endregion
}
