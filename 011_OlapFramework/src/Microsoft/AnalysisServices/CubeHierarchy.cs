#region Using directives

using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;

#endregion

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// The CubeHierarchy class represents an instance of a hierarchy in a cube dimension.
	/// </summary>
	/// <remarks>
	/// CubeHierarchy objects are contained within a CubeDimension.  You can get access
	/// to the hierarchies that appear in a cube dimensions through the Hierarchies
	/// collection on the CubeDimension.
	/// </remarks>
	[XmlType("Cube/Dimension/Hierarchy")]
	[Guid("91C12D80-3018-4e79-AB9B-3DA2A2EFE79B")]
	public sealed class CubeHierarchy : ModelComponent, ICloneable
	{
		/// <summary>
		/// Enabled and Visible default to true, matching their DefaultValue attributes, so
		/// serializers can omit them when unchanged.
		/// </summary>
		private bool enabled = true;
		private string hierarchyID;
		private OptimizationType optimizedState;
		private bool visible = true;
		
		/// <summary>
		/// Constructor
		/// </summary>
		public CubeHierarchy()
		{
			this.visible = true;
			this.enabled = true;
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hierarchyId">ID</param>
		public CubeHierarchy(string hierarchyId)
		{
			this.visible = true;
			this.enabled = true;
			this.HierarchyID = hierarchyId;
		}

		/// <summary>
		/// Dependents are updated only once the owning cube is Committed; a detached hierarchy, or
		/// one under an uncommitted cube, skips this step.
		/// </summary>
		protected internal override void AfterInsert(int index)
		{
			Cube cube = this.ParentCubeOrNull;
			if(cube != null)
			{
				if(cube.InternalState == MajorObjectState.Ready)
				{
					UpdateDependents(index);				
				}
			}
		}
		
		protected internal override void AfterMove(int fromIndex, int toIndex)
		{
			Cube cube = this.ParentCubeOrNull;
			if(cube != null)
			{
				if(cube.InternalState == MajorObjectState.Ready)
				{
					UpdateDependents(toIndex);				
				}
			}
		}

		/// <summary>
		/// With cleanUp, drops this hierarchy from every perspective of the cube that selects the
		/// same dimension, so no perspective still refers to it after removal. Without cleanUp,
		/// perspectives are left as they are.
		/// </summary>
		protected internal override void BeforeRemove(bool cleanUp)
		{
			if(cleanUp)
			{
				CubeDimension dim = this.ParentOrNull;
				if(dim != null)
				{
					Cube cube = dim.ParentOrNull;
					if(cube != null)
					{
						// Perspective dimensions are matched by cube dimension ID, and their
						// hierarchies by this HierarchyID.
						string dimID = dim.ID;
						string id = this.HierarchyID;
						foreach(Perspective persp in cube.Perspectives)
						{
							PerspectiveDimension selDim = persp.Dimensions.Find(dimID);
							if(selDim != null)
								selDim.Hierarchies.Remove(id, true, false);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Return a clone of this object.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public CubeHierarchy Clone()
		{
			// The copy is new and outside any collection, so CopyTo may set its HierarchyID.
			return (CubeHierarchy)this.CopyTo(new CubeHierarchy());
		}
		
		public CubeHierarchy CopyTo(CubeHierarchy obj)
		{
			base.CopyTo(obj);
			// Throws if obj is already in a collection and has a different HierarchyID, because
			// that ID is its collection key.
			obj.HierarchyID = this.HierarchyID;
			obj.OptimizedState = this.OptimizedState;
			obj.Visible = this.Visible;
			obj.Enabled = this.Enabled;
			return obj;
		}

		object ICloneable.Clone()
		{
			return (CubeHierarchy)this.CopyTo(new CubeHierarchy());
		}
		
		internal void UpdateDependents(int index)
		{
		}

		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			if(!base.Validate(errors, includeDetailedErrors, serverEdition))
				return false;
				
			// Uses the null-returning lookup, so a missing parent, dimension or hierarchy is
			// reported as an invalid reference rather than thrown.
			if(this.HierarchyOrNull == null)
			{
				errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.Hierarchy, this.hierarchyID, "HierarchyID"));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Whether the hierarchy is enabled in the cube dimension.
		/// </summary>
		[DefaultValue(true), LocalizedDescription("PropertyDescription_CubeHierarchy_Enabled")]
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
			}
		}
		
		protected internal override string FriendlyName
		{
			get
			{
				Hierarchy hier = HierarchyOrNull;
				// Falls back to the raw ID when the reference cannot be resolved.
				return hier != null ? hier.Name : this.hierarchyID;
			}
		}
		
		/// <summary>
		///  Reference to the hierarchy object that this object is based on.
		///  This object can be null if the reference has not been set.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public Hierarchy Hierarchy
		{
			get
			{
				// Null only when no ID is set; with an ID, a missing parent or dimension throws
				// instead of returning null.
				if(this.hierarchyID == null)
					return null;
				return HierarchyOrException;
			}
		}
		
		/// <summary>
		/// Reference to the hierarchy object that this object is based on.
		/// </summary>
		[LocalizedCategory("PropertyCategory_Basic"), LocalizedDescription("PropertyDescription_CubeHierarchy_HierarchyID"), ReadOnly(true), XmlElement(IsNullable=false)]
		public string HierarchyID
		{
			get
			{
				return this.hierarchyID;
			}
			set
			{
				// Assigning the current value is a no-op even inside a collection. Only a real
				// change is blocked there, since the ID is the collection key. Stored values are
				// trimmed.
				if (this.hierarchyID != value)
				{
					if (this.OwningCollection != null)
						throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("HierarchyID", typeof (CubeHierarchy).Name));
					this.hierarchyID = Utils.Trim(value);
				}
			}
		}
		
		internal Hierarchy HierarchyOrException
		{
			get
			{
				// Throws when the parent cube dimension or its dimension is missing.
				return ParentOrException.DimensionOrException.Hierarchies[this.hierarchyID];
			}
		}
		
		internal Hierarchy HierarchyOrNull
		{
			get
			{
				CubeDimension dim = ParentOrNull;
				if(dim == null)
					return null;
					
				Dimension dimension = dim.DimensionOrNull;
				if(dimension == null)
					return null;
					
				// Returns null for an ID that is not among the dimension's hierarchies.
				return dimension.Hierarchies.Find(this.hierarchyID);
			}
		}
		
		/// <summary>
		/// The collection key for the object.
		/// </summary>
		protected internal override string KeyForCollection
		{
			get
			{
				return this.HierarchyID;
			}
		}
		
		/// <summary>
		/// Stores the optimized state of the hierarchy
		/// </summary>
		[LocalizedDescription("PropertyDescription_CubeHierarchy_OptimizedState"), DefaultValue(OptimizationType.Regular)]
		public OptimizationType OptimizedState
		{
			get
			{
				return this.optimizedState;
			}
			set
			{
				this.optimizedState = value;
			}
		}
		
		/// <summary>
		/// Reference to the parent CubeDimension object.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public CubeDimension Parent
		{
			get
			{
				return this.ParentOrNull;
			}
		}
		
		/// <summary>
		/// Reference to the parent Cube object.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public Cube ParentCube
		{
			get
			{
				return this.ParentCubeOrNull;
			}
		}
		
		/// <summary>
		/// Walks two levels, hierarchy to CubeDimension to Cube. The exception names the first
		/// level that is missing.
		/// </summary>
		internal Cube ParentCubeOrException
		{
			get
			{
				IModelComponent obj = this.Parent;
					
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
					
				obj = obj.Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				
				return (Cube)obj;
			}
		}
		
		internal Cube ParentCubeOrNull
		{
			get
			{
				IModelComponent obj = this.Parent;
				if(obj == null)
					return null;
				// Null when either the dimension or the cube is missing.
				return (Cube)obj.Parent;
			}
		}
		
		/// <summary>
		/// Reference to the database that contains this cube hierarchy.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public Database ParentDatabase
		{
			get
			{
				return this.ParentDatabaseOrNull;
			}
		}
		
		/// <summary>
		/// Three levels up: CubeDimension, Cube, Database.
		/// </summary>
		internal Database ParentDatabaseOrException
		{
			get
			{
				IModelComponent obj = Parent;

				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
				
				obj = obj.Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				
				obj = obj.Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
					
				return (Database)obj;
			}
		}
		
		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent obj = Parent;
				if(obj == null)
					return null;

				obj = obj.Parent;
				return obj == null ? null : (Database)obj.Parent;
			}
		}
		
		internal CubeDimension ParentOrException
		{
			get
			{
				IModelComponent obj = Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
				return (CubeDimension)obj;
			}
		}
		
		internal CubeDimension ParentOrNull
		{
			get
			{
				return (CubeDimension)base.Parent;
			}
		}
		
		/// <summary>
		/// Reference to the parent Server object.
		/// </summary>
		[Browsable(false), XmlIgnore]
		public Server ParentServer
		{
			get
			{
				return this.ParentServerOrNull;
			}
		}
		
		/// <summary>
		/// Four levels up: CubeDimension, Cube, Database, Server. Each missing level raises its own
		/// exception.
		/// </summary>
		internal Server ParentServerOrException
		{
			get
			{
				IModelComponent obj = Parent;

				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(CubeDimension));
					
				obj = obj.Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				
				obj = obj.Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
					
				obj = obj.Parent;
				if(obj == null)
					throw Utils.CreateParentMissingException(this, typeof(Server));
					
				return (Server)obj;
			}
		}
		
		internal Server ParentServerOrNull
		{
			get
			{
				IModelComponent obj = Parent;
				if(obj == null)
					return null;
				
				obj = obj.Parent;
				if(obj == null)
					return null;
				
				obj = obj.Parent;
				return obj == null ? null : (Server)obj.Parent;
			}
		}
		
		/// <summary>
		/// Visibility state of an object in a non-visual model
		/// </summary>
		[DefaultValue(true), LocalizedDescription("PropertyDescription_CubeHierarchy_Visible")]
		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}
		
	}

}
