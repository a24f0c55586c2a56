using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
#region PerspectiveKpi

	/// <summary>
	/// Represents a cube KPI element in a perspective.
	/// </summary>
	[Guid("2A455141-E3C6-435b-808D-8F3D8EAB120D")]
	public sealed class PerspectiveKpi : ModelComponent, ICloneable
	{
		/// <summary>
		/// Trimmed ID of the referenced cube KPI. It is also the collection key, and it may be
		/// null.
		/// </summary>
		private string kpiID;

		/// <summary>
		/// Initializes a new instance of the <see cref="PerspectiveKpi"/> class.
		/// </summary>
		public PerspectiveKpi()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="PerspectiveKpi"/> class,
		/// with the specified ID.
		/// </summary>
		/// <param name="kpiId">The ID of the new perspective KPI.</param>
		[ReadOnly(true)]
		public PerspectiveKpi(string kpiId)
		{
			// The setter trims the ID. There is no owning collection yet, so it cannot throw here.
			KpiID = kpiId;
		}

		#region Clone

		/// <summary>
		/// Creates a copy of this KPI.
		/// </summary>
		public new PerspectiveKpi Clone()
		{
			return CopyTo(new PerspectiveKpi());
		}

		/// <summary>
		/// Copies the properties of the KPI to the target KPI.
		/// </summary>
		public PerspectiveKpi CopyTo(PerspectiveKpi obj)
		{
			// Base properties are copied first. The ID assignment throws if obj is in a collection
			// and holds a different ID.
			base.CopyTo(obj);
			obj.KpiID = KpiID;
			return obj;
		}

		object ICloneable.Clone()
		{
			return CopyTo(new PerspectiveKpi());
		}
		#endregion

		#region Validate

		/// <summary>
		/// Validates the perspective KPI and checks that the referenced KPI can be found.
		/// </summary>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			// A failed base validation stops here, and the KPI reference is left unchecked.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
			{
				return false;
			}
			// The non-throwing lookup turns a missing perspective, cube or KPI into a validation
			// error.
			Kpi kpi = this.KpiOrNull;

			if (kpi == null)
			{
				errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.Kpi, this.kpiID, "KpiID"));
				return false;
			}

			return true;
		}
		#endregion // Validate

		/// <summary>
		/// If this perspective KPI has an underlying KPI, returns its name,
		/// Otherwise, returns the KPI ID.
		/// </summary>
		protected internal override string FriendlyName
		{
			get 
			{
				// Never throws. It falls back to the raw ID, which may be null.
				Kpi kpi = KpiOrNull;
				return (kpi == null) ? this.kpiID : kpi.Name;
			}
		}

		/// <summary>
		/// The ID of the KPI, used to locate or store the KPI in its collection.
		/// </summary>
		protected internal override string KeyForCollection
		{
			// Must not change while the item is in a collection; the KpiID setter enforces that.
			get { return KpiID; }
		}

		/// <summary>
		/// The ID of the underlying KPI.
		/// </summary>
		[XmlElement(IsNullable = false)]
		public string KpiID
		{
			get { return this.kpiID; }
			set 
			{
				// The comparison runs before trimming, so only an exact match returns early. This
				// allows reassigning the same ID while in a collection.
				if (value == this.kpiID) return;
				// The collection keys items by this ID, so changing it in place would leave a
				// stale key.
				if (OwningCollection != null)
					throw new InvalidOperationException (SR.PropertyCannotBeChangedForObjectInCollection ("KpiID", typeof(PerspectiveKpi).Name));

				this.kpiID = Utils.Trim(value);
			}
		}

		/// <summary>
		/// The underlying KPI that this perspective KPI refers to,
		/// or null if no KPI ID is set. 
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Kpi Kpi
		{
			get { 
				// A null ID gives null. Any other ID takes the throwing path.
				return (this.kpiID == null) ? null : this.KpiOrException; 
			}
		}

		/// <summary>
		/// The underlying KPI that this perspective KPI refers to.
		/// Throws an exception if the parent cube can't be found. 
		/// </summary>
		internal Kpi KpiOrException
		{
			get { 
				// KPIs are looked up on the cube two levels up, not on the perspective.
				KpiCollection kpis = this.ParentCubeOrException.Kpis;
				return kpis[kpiID]; 
			}
		}

		/// <summary>
		/// The underlying KPI that this perspective KPI refers to.
		/// Returns null if this KPI has no parent cube, or
		/// the underlying KPI can't be found. 
		/// </summary>
		internal Kpi KpiOrNull
		{
			get {
				Cube cube = this.ParentCubeOrNull;
				if (cube == null) return null;
				return cube.Kpis.Find(kpiID); 
			}
		}

		#region Readonly Parent gets

		/// <summary>
		/// The parent perspective of this KPI, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public new Perspective Parent
		{
			get { return this.ParentOrNull; }
		}

		/// <summary>
		/// The parent cube of this KPI, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Cube ParentCube
		{
			get { return this.ParentCubeOrNull; }
		}

		/// <summary>
		/// The parent cube of this KPI.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Cube ParentCubeOrException
		{
			get
			{
				// The chain is KPI -> perspective -> cube, one level shorter than for a
				// perspective hierarchy.
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				}
				parent = parent.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				}
				return (Cube)parent;
			}	
		}

		/// <summary>
		/// The parent cube of this KPI.
		/// Returns null if any parent objects are missing. 
		/// </summary>
		internal Cube ParentCubeOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null) return null;
				// The final ancestor is not null-checked; casting null gives null.
				return (Cube)parent.Parent;
			}	
		}

		/// <summary>
		/// The parent database of this KPI, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Database ParentDatabase
		{
			get { return this.ParentDatabaseOrNull; }
		}

		/// <summary>
		/// The parent database of this KPI.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Database ParentDatabaseOrException
		{
			get
			{
				// Three levels up: perspective, cube, database.
				IModelComponent parent = base.Parent;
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
		/// The parent database of this KPI.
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
				return (Database)parent.Parent;
			}	
		}

		/// <summary>
		/// The parent perspective of this KPI. Throws an exception if the parent is missing.
		/// </summary>
		internal Perspective ParentOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Perspective));
				}
				return (Perspective)parent; 
			}	
		}

		/// <summary>
		/// The parent perspective of this KPI, possibly null.
		/// </summary>
		internal Perspective ParentOrNull
		{
			// A detached KPI gives null. A parent of another type throws InvalidCastException.
			get { return (Perspective)base.Parent; }	
		}

		/// <summary>
		/// The parent server of this KPI, possibly null.
		/// </summary>
		[Browsable(false), XmlIgnore()]
		public Server ParentServer
		{
			get { return this.ParentServerOrNull; }
		}

		/// <summary>
		/// The parent server of this KPI.
		/// Throws an exception if any parent objects are missing. 
		/// </summary>
		internal Server ParentServerOrException
		{
			get
			{
				// Four levels up, ending at the server.
				IModelComponent parent = base.Parent;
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
		/// The parent server of this KPI.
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
				// A missing server gives null through the unchecked final cast.
				return (Server)parent.Parent;
			}	
		}
		#endregion
	}
	#endregion
}
