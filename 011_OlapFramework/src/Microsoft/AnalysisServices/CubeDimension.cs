namespace Microsoft.AnalysisServices
{
	using System;
	using System.ComponentModel;
	using System.Collections.Specialized;
	using System.Runtime.InteropServices;
	using System.Xml.Serialization;
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// A collection of attributes, which are the dimensions in the cube on which the measures depend
	/// </summary>
	[Guid("D245D11D-C3DD-4d75-9AF0-C90DB5094BCB")]
	[XmlType("Cube/Dimension")]
	public sealed class CubeDimension : NamedComponent, ICloneable
	{
		private AggregationUsage allMemberAggregationUsage;
		private CubeAttributeCollection attributes;
		private string dimensionID;
		private CubeHierarchyCollection hierarchies;
		private HierarchyUniqueNameStyle hierarchyUniqueNameStyle;
		private MemberUniqueNameStyle memberUniqueNameStyle;
		private TranslationCollection translations;
		private bool visible;

		// construction -----------------------------------------------------------------

		// - public -

		public CubeDimension()
		{
			this.visible = true;
			this.allMemberAggregationUsage = AggregationUsage.Default;

			// The collections are created with this instance as owner before any property is set.
			Initialize();
		}

		public CubeDimension(string dimensionId)
		{
			this.visible = true;
			this.allMemberAggregationUsage = AggregationUsage.Default;

			Initialize();

			DimensionID = dimensionId; // normalize
		}

		public CubeDimension(string dimensionId, string name, string id)
		{
			this.visible = true;
			this.allMemberAggregationUsage = AggregationUsage.Default;

			Initialize();

			DimensionID = dimensionId; // normalize
			ID = id; // normalize
			Name = name; // normalize
		}

		// operations[IModelComponent] ---------------------------------------------------


		// base

		protected internal override void AfterInsert(int index)
		{
			// NOTE: sometimes parent is set after insert, so we need to check & go ahead later
			Cube cube = ParentOrNull;

			if (cube != null)
			{
				// The dependents are synced only while the parent cube is in the Normal state. If
				// the parent is missing at insert time, or the cube is in any other state, nothing
				// is synced here, and UpdateDependents has to run later.
				if (cube.InternalState == MajorObjectState.Ready)
				{
					UpdateDependents();
				}
			}
		}

		// base

		protected internal override void BeforeRemove(bool cleanUp)
		{
			// proceed with the removal
			if (Container != null)
			{
				// The container is detached first. After that, every measure group, perspective
				// and permission entry that refers to this ID is removed.
				RemoveFromContainer(Container);
			}

			// clean up the cube model
			Cube cube = Parent;

			if (cube != null)
			{
				// The ID is read once and used for every removal below.
				String fixedCubeDimensionID = ID;

				// remove dependencies from measure groups
				StringCollection intermediateDims = new StringCollection();
				// For each measure group, the direct reference goes first. Then every reference
				// dimension whose intermediate dimension is this one goes too, because it cannot
				// stay valid without it.
				foreach (MeasureGroup measureGroup in
					cube.MeasureGroups)
				{
					MeasureGroupDimensionCollection measureGroupDimensions = measureGroup.Dimensions;
					measureGroupDimensions.Remove(fixedCubeDimensionID,
						true/* silent */, false/* allow decommission of any default IDs */);

					// make sure to remove intermediate dimension that depends on the cube we are removing
					foreach (MeasureGroupDimension item in measureGroupDimensions)
					{
						if (item is ReferenceMeasureGroupDimension &&
						    Utils.AreIDsEqual(((ReferenceMeasureGroupDimension)item).IntermediateCubeDimensionID, fixedCubeDimensionID))
						{
							// The IDs are only collected here and removed after the loop, so the
							// collection is not modified while it is being enumerated.
							intermediateDims.Add(item.CubeDimensionID);
						}
					}

					int intermediateCount = intermediateDims.Count;

					for (int i = 0; i < intermediateCount; i++)
					{
						// Remove with explicit dimension ID reference.
						measureGroupDimensions.Remove(intermediateDims[i],
														true/* silent */,
														false/* allow decommission of any default IDs */);
					}

					// The list is reused for every measure group, so it is cleared to keep IDs
					// from one group out of the next group's removals.
					intermediateDims.Clear();
				}

				// remove dependencies from perspectives
				foreach (Perspective item in cube.Perspectives)
				{
					item.Dimensions.Remove(fixedCubeDimensionID,
						true/* silent */, false/* allow decommission of any default IDs */);
				}

				// remove dependencies from cube permissions
				foreach (CubePermission item in cube.CubePermissions)
				{
					item.DimensionPermissions.Remove(fixedCubeDimensionID,
						true/* silent */, false/* allow decommission of any default IDs */);
				}
			}
		}

		// - public -

		/// <summary>
		/// Returns a clone of this object
		/// </summary>
		public new CubeDimension Clone()
		{
			// The clone is a fresh object with no parent, so DimensionOrNull is null on it until
			// it is attached.
			return (CubeDimension)CopyTo(new CubeDimension());
		}

		/// <summary>
		/// Copies the object to another object
		/// </summary>
		/// <param name="obj"></param>
		public CubeDimension CopyTo(CubeDimension obj)
		{
			// The base members are copied first. The collections are then copied into the target's
			// own collections, so the target keeps its owner links.
			base.CopyTo(obj);

			Translations.CopyTo(obj.Translations);
			obj.DimensionID = DimensionID;
			obj.Visible = Visible;
			Attributes.CopyTo(obj.Attributes);
			Hierarchies.CopyTo(obj.Hierarchies);
			obj.HierarchyUniqueNameStyle = this.HierarchyUniqueNameStyle;
			obj.MemberUniqueNameStyle = this.MemberUniqueNameStyle;
			obj.AllMemberAggregationUsage = this.AllMemberAggregationUsage;
			
			return obj;
		}

		// initialization [ctor helper]

		// - private -

		private void Initialize()
		{			
			this.translations = new TranslationCollection(this);
			this.attributes = new CubeAttributeCollection(this);
			this.hierarchies = new CubeHierarchyCollection(this);
		}

		// operations[ICloneable] --------------------------------------------------------

		// - explicit -

		object ICloneable.Clone()
		{
			return (CubeDimension)CopyTo(new CubeDimension());
		}

		// internal operations -------------------------------------------------

		/// <summary>
		/// Updates the cube model from the source dimension (e.g. when the cube dimension is newly created)
		/// </summary>
		internal void UpdateDependents()
		{
			Dimension dim = DimensionOrNull;

			if (dim != null)
			{
				// hierarchies
				{
					HierarchyCollection dimensionHierarchies = dim.Hierarchies;

					// add & reorder new hierarchies to reference existing ones
					CubeHierarchyCollection hierarchyCollection = Hierarchies;

					int count = dimensionHierarchies.Count;

					// Each source ID is moved or inserted at index i, so after the loop the first
					// count entries follow the dimension's order. Anything left from index count
					// onward has no match. Example: source [A,B] and cube [B,X,A] become [A,B,X]
					// after i=0, then redundantCount = 3 - 2 = 1, and X is removed.
					for (int i = 0; i < count; i++)
					{
						string id = dimensionHierarchies[i].ID;

						if (hierarchyCollection.Contains(id))
						{
							hierarchyCollection.Move(id, i);
						}
						else
						{
							hierarchyCollection.Insert(i, id);
						}
					}

					// delete unreferenced hierarchies
					int redundantCount = hierarchyCollection.Count - count;

					for (int i = 0; i < redundantCount; i++)
					{
						// This always removes at index count, because each removal shifts the next
						// surplus entry into that slot.
						hierarchyCollection.RemoveAt(count, true);
					}
				}

				// attributes
				{
					DimensionAttributeCollection dimensionAttributes = dim.Attributes;

					CubeAttributeCollection attributeCollection = Attributes;

					// add & reorder new attributes to reference existing ones
					int count = dimensionAttributes.Count;

					for (int i = 0; i < count; i++)
					{
						string id = dimensionAttributes[i].ID;

						if (attributeCollection.Contains(id))
						{
							attributeCollection.Move(id, i);
						}
						else
						{
							attributeCollection.Insert(i, id);
						}
					}

					// delete unreferenced attributes
					int redundantCount = attributeCollection.Count - count;

					for (int i = 0; i < redundantCount; i++)
					{
						// Same as for hierarchies: entries past count have no matching source
						// attribute and are dropped one by one from index count.
						attributeCollection.RemoveAt(count, true);
					}
				}

				// copy translations from dimension to cube dim if none exist and names are same
				if (Translations.Count == 0 &&
				    dim.Translations.Count > 0 &&
				    Name == dim.Name)
				{
					dim.Translations.CopyTo(Translations);
				}
			}
		}

		// base

		public override bool Validate(ValidationErrorCollection errors,
		                              bool includeDetailedErrors,
		                              ServerEdition serverEdition)
		{
			// validate dependencies first
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
			{
				return false;
			}

			// This snapshot lets the method return true only when none of the checks below added
			// an error.
			int count = errors.Count;

			// Translations on a cube dimension are reported as an error for the standard edition.
			if (Utils.IsStandardEdition(serverEdition) && Translations.Count > 0)
			{
				errors.Add(this, ValidationSR.Translation_NotAllow);
			}

			// validate the reference
			if (DimensionOrNull == null)
			{
				errors.Add(
					this,
					ValidationSR.ReferenceIsInvalid(SR.CubeDimension, dimensionID,
					                                "DimensionID"));
				// This stops at a broken dimension reference. Attributes and hierarchies are
				// validated only once the reference resolves.
				return false;
			}

			// validate the members
			foreach (CubeAttribute attribute in Attributes)
			{
				attribute.Validate(errors, includeDetailedErrors, serverEdition);
			}

			foreach (CubeHierarchy hier in Hierarchies)
			{
				hier.Validate(errors, includeDetailedErrors, serverEdition);
			}

			// inform we are done
			return count == errors.Count;
		}

		// operations -------------------------------------------

		// - accessors -

		/// <summary>
		/// Represents a usage type for the implicit aggregation of the selected dimension data available on a cube. Applies to server mode Analysis Services 2005 and later.
		/// </summary>
		[DefaultValue(AggregationUsage.Default)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_CubeDimension_AllMemberAggregationUsage")]
		public AggregationUsage AllMemberAggregationUsage
		{
			get
			{
				return this.allMemberAggregationUsage;
			}
			set
			{
				this.allMemberAggregationUsage = value;
			}
		}


		/// <summary>
		/// Represents the index of an attribute from dimension list of attributes
		/// that could be used as cube dimension attribute.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		[XmlArrayItem("Attribute")]
		public CubeAttributeCollection Attributes
		{
			get
			{
				return this.attributes;
			}
		}

		/// <summary>
		/// Returns the Dimension object of this cube dimension in a convenient way
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Dimension Dimension
		{
			get
			{
				// This is null only when DimensionID is null. Otherwise it resolves through the
				// parent chain, which throws when the cube or database is missing.
				return (this.dimensionID == null)
				       ? null
				       : DimensionOrException;
			}
		}

		/// <summary>
		/// Represents the identifier of the dimension on which this cube dimension is based.
		/// </summary>
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_CubeDimension_DimensionID")]
		[ReadOnly(true)]
		[XmlElement(IsNullable = false)]
		public string DimensionID
		{
			get { return this.dimensionID; }
			// Every write goes through Utils.Trim, which is why the constructors assign through
			// the property rather than the field.
			set { this.dimensionID = Utils.Trim(value); }
		}

		internal Dimension DimensionOrException
		{
			get
			{
				return ParentDatabaseOrException.Dimensions[this.dimensionID];
			}
		}

		internal Dimension DimensionOrNull
		{
			get
			{
				if (this.dimensionID == null)
				{
					return null;
				}

				Database db = ParentDatabaseOrNull;

				// This is null when DimensionID is null or the cube has no database parent. It
				// never throws for a missing parent.
				return (db == null) ? null : db.Dimensions.Find(this.dimensionID);
			}
		}

		/// <summary>
		/// Represents the index of memberships in the dimension of the attributes referenced in the CubeDimension. The CubeHierarchy.Level element models a specific Dimension attribute.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		[XmlArrayItem("Hierarchy")]
		public CubeHierarchyCollection Hierarchies
		{
			get
			{
				return this.hierarchies;
			}
		}

		/// <summary>
		/// Determines how unique names are to be assigned to hierarchy members on the cube dimension when the tabular OLE DB Provider exposes members.
		/// </summary>
		[DefaultValue(HierarchyUniqueNameStyle.None)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_CubeDimension_HierarchyUniqueNameStyle")]
		public HierarchyUniqueNameStyle HierarchyUniqueNameStyle
		{
			get { return this.hierarchyUniqueNameStyle; }
			set { this.hierarchyUniqueNameStyle = value; }
		}

		/// <summary>
		/// Determines how unique names are to be assigned to members when the tabular OLE DB Provider exposes members.
		/// </summary>
		[DefaultValue(MemberUniqueNameStyle.None)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_CubeDimension_MemberUniqueNameStyle")]
		public MemberUniqueNameStyle MemberUniqueNameStyle
		{
			get { return this.memberUniqueNameStyle; }
			set { this.memberUniqueNameStyle = value; }
		}

		/// <summary>
		/// Returns the parent cube object, or null if none is found
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Cube Parent
		{
			get { return ParentOrNull; }
		}

		/// <summary>
		/// Returns the parent database object, or null if none is found
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Database ParentDatabase
		{
			get { return ParentDatabaseOrNull; }
		}

		internal Database ParentDatabaseOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent != null)
				{
					parent = parent.Parent;
					if (parent == null)
					{
						// The exception names Cube when no parent cube is set, and Database when
						// the cube has no parent.
						throw Utils.CreateParentMissingException(this, typeof(Database));
					}
					return (Database)parent;
				}
				throw Utils.CreateParentMissingException(this, typeof(Cube));
			}
		}

		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				// This is null when not attached to a cube. The cube's parent is cast without a
				// null check.
				return (parent == null) ? null : (Database)parent.Parent;
			}
		}

		internal Cube ParentOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				}
				return (Cube)parent;
			}
		}

		internal Cube ParentOrNull
		{
			// The cast throws if the parent is something other than a Cube.
			get { return (Cube) base.Parent; }
		}

		/// <summary>
		/// Returns the parent server object, or null if none is found
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Server ParentServer
		{
			get { return ParentServerOrNull; }
		}

		internal Server ParentServerOrException
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent != null)
				{
					parent = parent.Parent; // this object's DB
					if (parent == null)
					{
						throw Utils.CreateParentMissingException(this, typeof(Database));
					}
					parent = parent.Parent; // this object's Server
					if (parent == null)
					{
						throw Utils.CreateParentMissingException(this, typeof(Server));
					}
					return (Server)parent;
				}
				throw Utils.CreateParentMissingException(this, typeof(Cube));
			}
		}

		internal Server ParentServerOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
				if (parent == null)
				{
					return null;
				}
				parent = parent.Parent; // this object's DB:
				return (parent == null) ? null : (Server)parent.Parent;
			}
		}

		/// <summary>
		/// Represents a collection of localized strings for an object's name.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		public TranslationCollection Translations
		{
			get
			{
				return this.translations;
			}
		}

		/// <summary>
		/// Determines whether a CubeDimension object is exposed through XML for Analysis (XMLA).
		/// </summary>
		[DefaultValue(true)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[LocalizedDescription("PropertyDescription_CubeDimension_Visible")]
		public bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}
	} // CubeDimension
}
