using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Represents one dimension attribute.
	/// </summary>
	[DesignerAttribute("Microsoft.AnalysisServices.Design.DimensionAttributeDesigner, Microsoft.AnalysisServices.Design", typeof(IDesigner))]
	[System.Runtime.InteropServices.GuidAttribute("DFCB3BDD-51BE-416d-9E6C-3655EBB2845D")]
	public sealed class DimensionAttribute : NamedComponent, ICloneable
	{
		string				attributeHierarchyDisplayFolder;
		bool				attributeHierarchyEnabled = true;
		OptimizationType	attributeHierarchyOptimizedState;
		bool				attributeHierarchyOrdered = true;
		bool				attributeHierarchyVisible = true;
		AttributeRelationshipCollection	attributeRelationships;
		DataItem			customRollupColumn;
		DataItem			customRollupPropertiesColumn;
		string				defaultMember;
		int					discretizationBucketCount;
		DiscretizationMethod	discretizationMethod;
		long				estimatedCount;
		GroupingBehavior	groupingBehavior;
		InstanceSelection	instanceSelection;
		bool				isAggregatable = true;
		DataItemCollection	keyColumns;
		bool				keyUniquenessGuarantee;
		bool				memberNamesUnique;
		MembersWithData		membersWithData = MembersWithData.NonLeafDataVisible;
		string				membersWithDataCaption;
		DataItem			nameColumn;
		string				namingTemplate;
		TranslationCollection	namingTemplateTranslations;
		OrderBy				orderBy = OrderBy.Name;
		string				orderByAttributeID;
		RootIfValue			rootMemberIf;
		DataItem			skippedLevelsColumn;
		Binding				source;
		AttributeTranslationCollection	translations;
		AttributeType		type = AttributeType.Regular;
		DataItem			unaryOperatorColumn;
		AttributeUsage		usage;
		DataItem			valueColumn;

		/// <summary>
		/// Initializes a new instance of the <see cref="DimensionAttribute"></see> class.
		/// </summary>
		public DimensionAttribute()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DimensionAttribute"></see> class.
		/// </summary>
		/// <param name="name">The name of the dimension attribute.</param>
		public DimensionAttribute(string name) : base(name)
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DimensionAttribute"></see> class.
		/// </summary>
		/// <param name="name">The name of the dimension attribute.</param>
		/// <param name="id">The ID of the dimension attribute.</param>
		public DimensionAttribute(string name, string id) : base(name, id)
		{
			Initialize();
		}

		#region private methods

		/// <summary>
		/// This method is called after this object is inserted into a collection.
		/// Updating the collection of cube attributes requires that the parent dimension is set.
		/// </summary>
		/// <param name="index">The new index of this object in the collection.</param>
		protected internal override void AfterInsert(int index)
		{
			Dimension dimension = ParentOrNull;
			// Cube attributes are only synchronised when the parent dimension's internal state is
			// Created. Before that, inserting an attribute changes nothing outside the dimension.
			if (dimension != null && dimension.InternalState == MajorObjectState.Ready)
			{
				UpdateDependents(index);
			}
		}

		/// <summary>
		/// This method is called after the object is moved in a collection.
		/// </summary>
		/// <param name="fromIndex">The index of this object in the collection prior to the move.</param>
		/// <param name="toIndex">The new index of this object in the collection.</param>
		protected internal override void AfterMove(int fromIndex, int toIndex)
		{
			Dimension dimension = ParentOrNull;
			Database database = ParentDatabaseOrNull;
			// Cube dimensions can only be reached through both a dimension and a database. A
			// detached attribute moves only within its own collection.
			if (dimension != null && database != null)
			{
				string		myID = ID;
				string		parentID = dimension.ID;
				foreach (Cube cube in database.Cubes)
				{
					foreach (CubeDimension cubeDimension in cube.Dimensions)
					{
						if (cubeDimension.DimensionID == parentID)
						{
							// Each cube dimension built on this dimension gets the same target
							// index, so cube attribute order follows the dimension's attribute
							// order.
							cubeDimension.Attributes.Move(myID, toIndex);
						}
					}
				}
			}
		}

		/// <summary>
		/// This method is called before this object is removed from a collection.
		/// </summary>
		/// <param name="cleanUp">true, if the object is removed from the collection, false if the object is moved.</param>
		protected internal override void BeforeRemove(bool cleanUp)
		{
			// cleanUp is false for a move. The attribute stays in the dimension, so every
			// reference to it is kept.
			if (cleanUp)
			{
				Dimension dimension = ParentOrNull;
				if (dimension != null)
				{
					string	 id = ID;
					// Remove it from AttributeRelationships collections.
					foreach (DimensionAttribute attribute in dimension.Attributes)
					{
						// This attribute is skipped, so its own relationships and ordering are not
						// touched while it is being removed.
						if (this != attribute)
						{
							attribute.AttributeRelationships.Remove(id, true, false);
							if (Utils.AreIDsEqual(id, attribute.orderByAttributeID))
							{
								attribute.OrderByAttributeID = null;
								// An attribute with no order-by attribute left cannot keep
								// AttributeKey or AttributeName ordering, because Validate reports
								// that combination. It falls back to Name.
								if (attribute.orderBy == OrderBy.AttributeKey
									|| attribute.orderBy == OrderBy.AttributeName)
								{
									attribute.orderBy = OrderBy.Name;
								}
							}
						}
					}
					// Remove it from HierarchyLevelCollections.
					foreach (Hierarchy hierarchy in dimension.Hierarchies)
					{
						LevelCollection	levels = hierarchy.Levels;
						// Walks backwards so RemoveAt does not shift levels that have not been
						// checked yet. With levels [A, X, X], removing index 2 and then 1 leaves
						// [A].
						for (int i = levels.Count - 1; i >= 0; i--)
						{
							if (Utils.AreIDsEqual(levels[i].SourceAttributeID, id))
							{
								levels.RemoveAt(i);
							}
						}
					}
					// Remove it from Dimension Permissions
					foreach (DimensionPermission permission in dimension.DimensionPermissions)
					{
						// Permissions for this attribute are dropped from every dimension
						// permission, so they do not outlive the attribute.
						permission.AttributePermissions.Remove(id, true, false);
					}
					// Remove it from CubeAttributeCollections.
					Database	parentDB = dimension.ParentOrNull;
					if (parentDB != null)
					{
						foreach (Cube cube in parentDB.Cubes)
						{
							foreach (CubeDimension cubeDimension in cube.Dimensions)
							{
								// Cube dimensions are matched by the resolved dimension object
								// here, while AfterMove and UpdateDependents compare dimension
								// IDs.
								if ( cubeDimension.DimensionOrNull == dimension )
								{
									cubeDimension.Attributes.Remove(id, true, false);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates a deep copy of this object.
		/// </summary>
		/// <returns>A new Object that is a copy of this instance.</returns>
		public DimensionAttribute Clone()
		{
			// Same result as ICloneable.Clone. Both copy into a new, parentless attribute, so the
			// Usage setter demotes nothing.
			return CopyTo(new DimensionAttribute());
		}

		/// <summary>
		/// Copies the content of the this object to the specified one.
		/// </summary>
		/// <param name="obj">The <see cref="DimensionAttribute"></see> object to copy information to.</param>
		/// <returns>The copy.</returns>
		public DimensionAttribute CopyTo(DimensionAttribute obj)
		{
			// The base members are copied first, then this attribute's own settings.
			base.CopyTo(obj);
			// Copy own properties.
			obj.Type = Type;
			obj.Usage = Usage;
			Binding		source = Source;
			// The binding is cloned, so the copy never shares this attribute's Source.
			obj.Source = (source == null) ? null : source.Clone();
			obj.EstimatedCount = EstimatedCount;
			// The collections are copied into obj's own collections, which every constructor
			// creates through Initialize.
			KeyColumns.CopyTo(obj.KeyColumns);
			obj.NameColumn = DataItem.CopyTo(NameColumn, obj.NameColumn);
			Translations.CopyTo(obj.Translations);
			AttributeRelationships.CopyTo(obj.AttributeRelationships);
			obj.DiscretizationMethod = DiscretizationMethod;
			obj.DiscretizationBucketCount = DiscretizationBucketCount;
			obj.RootMemberIf = RootMemberIf;
			obj.OrderBy = OrderBy;
			obj.DefaultMember = DefaultMember;
			obj.OrderByAttributeID = OrderByAttributeID;
			obj.SkippedLevelsColumn = DataItem.CopyTo(SkippedLevelsColumn, obj.SkippedLevelsColumn);
			obj.NamingTemplate = NamingTemplate;
			NamingTemplateTranslations.CopyTo(obj.NamingTemplateTranslations);
			obj.MembersWithData = MembersWithData;
			obj.MembersWithDataCaption = MembersWithDataCaption;
			obj.CustomRollupColumn = DataItem.CopyTo(CustomRollupColumn, obj.CustomRollupColumn);
			obj.CustomRollupPropertiesColumn = DataItem.CopyTo(CustomRollupPropertiesColumn, obj.CustomRollupPropertiesColumn);
			obj.UnaryOperatorColumn = DataItem.CopyTo(UnaryOperatorColumn, obj.UnaryOperatorColumn);
			obj.ValueColumn = DataItem.CopyTo(ValueColumn, obj.ValueColumn);
			obj.AttributeHierarchyOrdered = AttributeHierarchyOrdered;
			obj.MemberNamesUnique = MemberNamesUnique;
			obj.IsAggregatable = IsAggregatable;
			obj.AttributeHierarchyEnabled = AttributeHierarchyEnabled;
			obj.AttributeHierarchyOptimizedState = AttributeHierarchyOptimizedState;
			obj.AttributeHierarchyVisible = AttributeHierarchyVisible;
			obj.AttributeHierarchyDisplayFolder = AttributeHierarchyDisplayFolder;
			obj.KeyUniquenessGuarantee = KeyUniquenessGuarantee;
			obj.GroupingBehavior = GroupingBehavior;
			obj.InstanceSelection = InstanceSelection;
			return obj;
		}

		/// <summary>
		/// Initializes the new instance of the <see cref="DimensionAttribute"></see> class.
		/// </summary>
		private void Initialize()
		{
			// Every constructor calls this, so the four collections are never null and are all
			// owned by this attribute.
			attributeRelationships = new AttributeRelationshipCollection(this);
			keyColumns = new DataItemCollection(this);
			translations = new AttributeTranslationCollection(this);
			namingTemplateTranslations = new TranslationCollection(this);
		}

		/// <summary>
		/// Depth-first search over attribute relationships. Returns true when "to" is reachable
		/// from "from", including when they are the same object. Returns false if either is null.
		/// visitedAttributes records attributes already expanded, so a cycle of relationships ends
		/// instead of recursing forever. It must not be null when both ends are given.
		/// </summary>
		internal static bool PathExists(DimensionAttribute from, DimensionAttribute to, System.Collections.Hashtable visitedAttributes)
		{
			if (from != null && to != null)
			{
				if (from == to)
				{
					return true;
				}
				// Checked after the equality test, so an attribute seen earlier on another path
				// can still be the target.
				if (visitedAttributes.Contains(from))
				{
					return false;
				}
				visitedAttributes.Add(from, null);
				foreach (AttributeRelationship ar in from.AttributeRelationships)
				{
					// Relationships whose attribute cannot be resolved pass null and return false
					// without being followed.
					if (PathExists(ar.AttributeOrNull, to, visitedAttributes))
					{
						return true;
					}
				}
			}
			return false;
		}

		object System.ICloneable.Clone()
		{
			return CopyTo(new DimensionAttribute());
		}

		/// <summary>
		/// Updates the dependent objects.
		/// </summary>
		internal void UpdateDependents(int index)
		{
			// When the dimension sits in a component container, the attribute is registered there
			// too.
			IContainer	dimensionContainer = Container;
			if (dimensionContainer != null)
			{
				AddToContainer(dimensionContainer);
			}
			if ( Usage == AttributeUsage.Key )
			{ // This is to make sure no more than one attribute in a dimension has a unary key!
				// Reassigning Key runs the Usage setter again, now that the attribute is in a
				// dimension, so any other attribute still marked Key is demoted to Regular.
				Usage = AttributeUsage.Key;
			}
			Dimension dim = ParentOrNull;
			if (dim != null)
			{
				// Database-level changes.
				Database db = dim.ParentOrNull;
				if (db != null)
				{
					// Adding it to all relevant cubes.
					string	id = ID;
					string	newParentID = dim.ID;
					foreach (Cube cube in db.Cubes)
					{
						foreach (CubeDimension cubeDimension in cube.Dimensions)
						{
							if (Utils.AreIDsEqual(cubeDimension.DimensionID, newParentID))
							{
								CubeAttributeCollection	attributes = cubeDimension.Attributes;
								// An attribute already present in the cube dimension is moved
								// rather than inserted, so it is never listed twice.
								if (attributes.Contains(id))
								{
									// The index is clamped to the last cube attribute index.
									// Index 5 with 3 cube attributes becomes 2, which puts the
									// attribute at the end.
									attributes.Move(id, Math.Min(index, attributes.Count - 1));
								}
								else
								{
									attributes.Insert(Math.Min(index, attributes.Count), id);
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Verifies the consistency of the object after an update with respect to dependent objects.
		/// </summary>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			// The method returns true only if this call added no errors. The count is taken before
			// the base check.
			int			count = errors.Count;
			// If the base check fails, the method returns at once and none of the attribute checks
			// run.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
			{
				return false;
			}
			// Check for required properties.
			Dimension	parent = ParentOrException;

			DataSourceView	dsv = parent.DataSourceView;
			// An empty name is used in messages when the dimension has no data source view.
			string			dsvName = (dsv == null ? string.Empty : dsv.Name);
			DataSet			schema = (dsv == null ? null : dsv.Schema);
			DataTableCollection	tables = (schema == null ? null : schema.Tables);
			bool			isKeyAttribute = (usage == AttributeUsage.Key);

			// KeyColumns
			int		i, len;
			DataItem	keyColumn;
			Binding		db;

			// Every attribute needs at least one key column. An empty collection produces one
			// error, and the per-column checks are skipped.
			if ( keyColumns.Count == 0 )
			{
				errors.Add(this, ValidationSR.Attribute_KeyColumns_Empty);
			}
			else
			{
				for (i = 0, len = keyColumns.Count; i < len; i++)
				{
					keyColumn = keyColumns[i];
					db = keyColumn.Source;
					
					// Binary key columns are rejected. The error carries the column's index i.
					if (keyColumn.DataType == OleDbType.Binary)
					{
						errors.Add(this, ValidationSR.DataItems_DataType_IsInvalid(AllowedBindingsHelper.DimensionAttributeKeyColumns, i, keyColumn.DataType.ToString()));
					}
					// A key column that maps nulls to the unknown member is reported when the
					// dimension's UnknownMember is None.
					if (keyColumn.NullProcessing == NullProcessing.UnknownMember && parent.UnknownMember == UnknownMemberBehavior.None)
					{
						errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMemberForKey(AllowedBindingsHelper.DimensionAttributeKeyColumns, i));
					}
					if ( db != null )
					{
						if ( db is ColumnBinding )
						{
							// Column bindings are only checked against the data source view when
							// its schema has tables and the dimension has no mining model ID.
							if (tables != null && parent.MiningModelID == null)
							{
								ColumnBinding	cb = (ColumnBinding)db;
								string		tableID = cb.TableID;
								string		columnID = cb.ColumnID;
								switch (Utils.TestBinding(tables, tableID, columnID))
								{
									case BindingTestingResult.InvalidTable:
										errors.Add(this, ValidationSR.Attribute_KeyColumn_InvalidTable(i, tableID, dsvName));
										break;
									case BindingTestingResult.InvalidColumn:
										errors.Add(this, ValidationSR.Attribute_KeyColumn_InvalidColumn(i, tableID, columnID, dsvName));
										break;
								}
							}
						}
						else if ( !(db is TimeAttributeBinding) )
						{
							errors.Add(this, ValidationSR.Attribute_KeyColumn_InvalidSourceType(i, db.GetType().Name));
						}
					}
				}
			}

			if ( nameColumn != null )
			{
				// Name column values must be WChar. Any other data type is reported together with
				// the expected type.
				if ( nameColumn.DataType != OleDbType.WChar )
				{
					errors.Add(this, ValidationSR.DataItem_DataType_IsUnexpected(AllowedBindingsHelper.DimensionAttributeNameColumn, nameColumn.DataType.ToString(), OleDbType.WChar.ToString()));
				}
				if (nameColumn.NullProcessing == NullProcessing.UnknownMember)
				{
					errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMember(AllowedBindingsHelper.DimensionAttributeNameColumn));
				}
				Binding		db2 = nameColumn.Source;
				if ( db2 != null )
				{ // Only check for binding type.
					if ( db2 is ColumnBinding )
					{
						if (tables != null && parent.MiningModelID == null)
						{
							ColumnBinding	cb = (ColumnBinding)db2;
							string		tableID = cb.TableID;
							string		columnID = cb.ColumnID;
							switch (Utils.TestBinding(tables, tableID, columnID))
							{
								case BindingTestingResult.InvalidTable:
									errors.Add(this, ValidationSR.Attribute_NameColumn_InvalidTable(tableID, dsvName));
									break;
								case BindingTestingResult.InvalidColumn:
									errors.Add(this, ValidationSR.Attribute_NameColumn_InvalidColumn(tableID, columnID, dsvName));
									break;
							}
						}
					}
					else if ( !(db2 is TimeAttributeBinding) )
					{
						errors.Add(this, ValidationSR.Attribute_NameColumn_InvalidSourceType(db2.GetType().Name));
					}
				}
			}
			else if (keyColumns.Count > 1 && usage != AttributeUsage.Parent)
			{
				errors.Add(this, ValidationSR.NameColumnShouldBeDefinedIfMoreThanOneKeyColumnIsDefined);
			}
			if ( skippedLevelsColumn != null )
			{
				// The skipped-levels column must have an integer data type.
				if ( !skippedLevelsColumn.HasIntegerDataType )
				{
					errors.Add(this, ValidationSR.DataItem_DataType_IsInvalid(AllowedBindingsHelper.DimensionAttributeSkippedLevelsColumn, skippedLevelsColumn.DataType.ToString()));
				}
				if ( skippedLevelsColumn.NullProcessing == NullProcessing.UnknownMember )
				{
					errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMember(AllowedBindingsHelper.DimensionAttributeSkippedLevelsColumn));
				}
			}
			if ( customRollupColumn != null )
			{
				if ( customRollupColumn.DataType != OleDbType.WChar )
				{
					errors.Add(this, ValidationSR.DataItem_DataType_IsUnexpected(AllowedBindingsHelper.DimensionAttributeCustomRollupColumn, customRollupColumn.DataType.ToString(), OleDbType.WChar.ToString()));
				}
				if (customRollupColumn.NullProcessing == NullProcessing.UnknownMember)
				{
					errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMember(AllowedBindingsHelper.DimensionAttributeCustomRollupColumn));
				}
			}
			if ( customRollupPropertiesColumn != null )
			{
				if ( customRollupPropertiesColumn.DataType != OleDbType.WChar )
				{
					errors.Add(this, ValidationSR.DataItem_DataType_IsUnexpected(AllowedBindingsHelper.DimensionAttributeCustomRollupPropertiesColumn, customRollupPropertiesColumn.DataType.ToString(), OleDbType.WChar.ToString()));
				}
				if (customRollupPropertiesColumn.NullProcessing == NullProcessing.UnknownMember)
				{
					errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMember(AllowedBindingsHelper.DimensionAttributeCustomRollupPropertiesColumn));
				}
			}
			if ( unaryOperatorColumn != null )
			{
				if ( unaryOperatorColumn.DataType != OleDbType.WChar )
				{
					errors.Add(this, ValidationSR.DataItem_DataType_IsUnexpected(AllowedBindingsHelper.DimensionAttributeUnaryOperatorColumn, unaryOperatorColumn.DataType.ToString(), OleDbType.WChar.ToString()));
				}
				if (unaryOperatorColumn.NullProcessing == NullProcessing.UnknownMember)
				{
					errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMember(AllowedBindingsHelper.DimensionAttributeUnaryOperatorColumn));
				}
			}
			if ( valueColumn != null )
			{
				if (valueColumn.NullProcessing == NullProcessing.UnknownMember)
				{
					// This error names the column with a literal, not an AllowedBindingsHelper
					// constant.
					errors.Add(this, ValidationSR.DataItem_NullProcessing_UnknownMember("ValueColumn"));
				}
			}
			// Check each individual translation.
			for (i = 0, len = translations.Count; i < len; i++)
			{
				translations[i].Validate(errors, includeDetailedErrors, serverEdition);
			}
			// Attribute relationships require an enabled attribute hierarchy and are not allowed
			// on the Parent attribute.
			if (attributeRelationships.Count > 0)
			{
				bool	hasAttributeHierarchyEnabledRelatedAttributes = false;
				if (!attributeHierarchyEnabled)
				{
					errors.Add(this, ValidationSR.Attribute_AttributeRelationshipsRequireAttributeHierarchyEnabled);
				}
				if (usage == AttributeUsage.Parent)
				{
					errors.Add(this, ValidationSR.Attribute_ParentAttributeCannotHaveAttributeRelationships);
				}
				foreach (AttributeRelationship ar in attributeRelationships)
				{
					DimensionAttribute	relatedAttribute = ar.AttributeOrNull;
					if (relatedAttribute == null)
					{
						errors.Add(this, ValidationSR.Attribute_AttributeRelationshipIsUnknown(ar.AttributeID));
					}
					else
					{
						if (relatedAttribute.AttributeHierarchyEnabled)
						{
							hasAttributeHierarchyEnabledRelatedAttributes = true;
						}
						
					}
				}
				// If any related attribute has an enabled hierarchy, this attribute must be
				// aggregatable. Unresolved relationships are reported but do not count toward this
				// rule.
				if (hasAttributeHierarchyEnabledRelatedAttributes && !isAggregatable)
				{
					errors.Add(this, ValidationSR.Attribute_BrowsableRelatedAttributesRequireIsAggregatable);
				}
			}
			if (isKeyAttribute && !attributeHierarchyEnabled)
			{
				errors.Add(this, ValidationSR.Attribute_KeyRequiresAttributeHierarchyEnabled);
			}
			// An order-by attribute must be another attribute of the same dimension, and it must
			// appear in this attribute's relationships.
			if (orderByAttributeID != null)
			{
				if ( Utils.AreIDsEqual(orderByAttributeID, ID) )
				{
					errors.Add(this, ValidationSR.Attribute_OrderByAttribute_IsSelf);
				}
				else
				{
					DimensionAttribute	relatedAttribute = OrderByAttributeOrNull;
					if ( relatedAttribute == null )
					{
						errors.Add(this, ValidationSR.Attribute_OrderByAttribute_IsUnknown(orderByAttributeID));
					}
					else if ( !attributeRelationships.Contains(orderByAttributeID) )
					{
						errors.Add(this, ValidationSR.Attribute_OrderByAttribute_IsNotRelated(relatedAttribute.Name));
					}
				}
			}
			else if (orderBy == OrderBy.AttributeKey || orderBy == OrderBy.AttributeName)
			{
				errors.Add(this, ValidationSR.Attribute_OrderBy_IsSetWithoutOrderByAttributeID(orderBy.ToString()));
			}

			// The key attribute of a dimension whose source is a TimeBinding must have type Days.
			if (isKeyAttribute && (parent.Source is TimeBinding) && type != AttributeType.Days)
			{
				errors.Add(this, ValidationSR.Attribute_Type_ShouldBeDaysForTheKeyOfATimeDimension);
			}

			return count == errors.Count;
		}
		#endregion

		/// <summary>
		/// Adds design warnings, never errors, and only when AddWarnings is set. keyAttribute and
		/// parentAttribute come from the caller. A non-null parentAttribute marks a parent-child
		/// dimension.
		/// </summary>
		internal void Validate(ValidationResultCollection results, ValidationOptions flags, ServerEdition serverEdition, DismissedValidationRuleCollection dismissedRules, DismissedValidationResultCollection dismissedResults, DimensionAttribute keyAttribute, DimensionAttribute parentAttribute)
		{
			if ((flags & ValidationOptions.AddWarnings) != 0)
			{
				if (!isAggregatable && string.IsNullOrEmpty(defaultMember))
				{
					results.AddIfAllowed(this, ValidationRule.NonAggregatableAttributeNeedsDefaultMember, dismissedRules, dismissedResults);
				}
				if (parentAttribute != null && !isAggregatable && usage != AttributeUsage.Parent)
				{
					results.AddIfAllowed(this, ValidationRule.ParentChildDimensionWithNonAggregatableAttribute, dismissedRules, dismissedResults);
				}
				if (parentAttribute != null && usage == AttributeUsage.Key && attributeHierarchyVisible)
				{
					results.AddIfAllowed(this, ValidationRule.KeyAttributeOfParentChildHasVisibleHierarchy, dismissedRules, dismissedResults);
				}
				// The rule and the result dismissals are checked here directly. When either
				// applies, the size and key-type checks are skipped, and the warning is added with
				// Add instead of AddIfAllowed.
				if ((dismissedRules == null || !dismissedRules.Contains(ValidationRule.AttributeIsLargeWithNonNumericKey))
					&& (dismissedResults == null || !dismissedResults.Contains(this, ValidationRule.AttributeIsLargeWithNonNumericKey)))
				{
					// Warns above 500,000 estimated members when any key column is non-numeric.
					// 500,001 members with a string key warns. With no key columns, the key counts
					// as numeric.
					if ( EstimatedCount > 500000 && !AllKeyColumnsAreNumeric )
					{
						results.Add(this, ValidationRule.AttributeIsLargeWithNonNumericKey);
					}
				}
				
				// Warns for a non-key attribute with an enabled hierarchy and at least 1,000,000
				// estimated members. It requires the key attribute's estimate to be positive,
				// which keeps the division from dividing by zero.
				if (attributeHierarchyEnabled && estimatedCount >= 1000000 && usage != AttributeUsage.Key && keyAttribute != null && keyAttribute.estimatedCount > 0 && (estimatedCount / keyAttribute.estimatedCount) >= 0)
				{
					results.AddIfAllowed(this, ValidationRule.NonKeyLargeAttributeWithVisibleHierarchy, dismissedRules, dismissedResults);
				}
				// Throws if the attribute has no parent dimension.
				DimensionType		thisDimensionType = ParentOrException.Type;
				DimensionType		thisAttributeDimensionType = AttributeTypeCategory.GetDimensionType(type);
				// Attribute types in the Regular category never warn. Time and Accounts types use
				// their own rule when the dimension type differs. All other categories use the
				// general rule.
				switch (thisAttributeDimensionType)
				{
					case DimensionType.Regular:
						break;
					case DimensionType.Time:
					case DimensionType.Accounts:
						if (thisDimensionType != thisAttributeDimensionType)
						{
							results.AddIfAllowed(this, ValidationRule.AttributeTypeAccountOrTimeNeedsMatchingDimension, dismissedRules, dismissedResults, type.ToString(), thisDimensionType.ToString());
						}
						break;
					default:
						if (thisDimensionType != thisAttributeDimensionType)
						{
							results.AddIfAllowed(this, ValidationRule.AttributeTypeNeedsMatchingDimension, dismissedRules, dismissedResults, type.ToString(), thisDimensionType.ToString());
						}
						break;
				}
				// Redundancy is only checked when there are at least two relationships. A
				// dismissed rule skips every relationship, and a dismissed result skips only that
				// relationship.
				if (attributeRelationships.Count >= 2)
				{
					if (dismissedRules == null || !dismissedRules.Contains(ValidationRule.RedundantRelationship))
					{
						foreach (AttributeRelationship relationship in attributeRelationships)
						{
							if (dismissedResults == null || !dismissedResults.Contains(relationship, ValidationRule.RedundantRelationship))
							{
								if (relationship.IsRedundant)
								{
									results.Add(relationship, ValidationRule.RedundantRelationship);
								}
							}
						}
					}
				}
				if (dismissedRules == null || !dismissedRules.Contains(ValidationRule.AttributeRelationshipName))
				{
					foreach (AttributeRelationship relationship in attributeRelationships)
					{
						DimensionAttribute da = relationship.AttributeOrNull;
						if (da != null)
						{
							// The names are compared case-insensitively with the invariant
							// culture. A relationship named "year" on attribute "Year" does not
							// warn.
							if (string.Compare(relationship.Name, da.Name, StringComparison.InvariantCultureIgnoreCase) != 0)
							{	// If the names are not identical
								results.AddIfAllowed(relationship, ValidationRule.AttributeRelationshipName, dismissedRules, dismissedResults);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True for an empty key column collection, because no column fails the test.
		/// </summary>
		private bool AllKeyColumnsAreNumeric
		{
			get
			{
				foreach (DataItem o in KeyColumns)
				{
					if (!DataItem.IsNumericType(o.DataType))
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the display folder for the automatically created attribute hierarchy.
		/// </summary>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_AttributeHierarchyDisplayFolder")]
		[TypeConverter("Microsoft.AnalysisServices.Design.DisplayFolderConverter, Microsoft.AnalysisServices.Design")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public string AttributeHierarchyDisplayFolder
		{
			get
			{
				return(this.attributeHierarchyDisplayFolder);
			}
			set
			{
				this.attributeHierarchyDisplayFolder = Utils.Trim(value);
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the attribute hierarchy is enabled.
		/// </summary>
		/// <value>Default = True</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_AttributeHierarchyEnabled")]
		[DefaultValue(true)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public bool AttributeHierarchyEnabled
		{
			get
			{
				return(this.attributeHierarchyEnabled);
			}
			set
			{
				this.attributeHierarchyEnabled = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the attribute hierarchy is optimized.
		/// </summary>
		/// <value>Default = FullyOptimized</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_AttributeHierarchyOptimizedState")]
		[DefaultValue(OptimizationType.FullyOptimized)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public OptimizationType AttributeHierarchyOptimizedState
		{
			get
			{
				return(this.attributeHierarchyOptimizedState);
			}
			set
			{
				this.attributeHierarchyOptimizedState = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the attribute hierarchy is ordered.
		/// </summary>
		/// <value>Default = true</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_AttributeHierarchyOrdered")]
		[DefaultValue(true)]
		public bool AttributeHierarchyOrdered
		{
			get
			{
				return(this.attributeHierarchyOrdered);
			}
			set
			{
				this.attributeHierarchyOrdered = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether or not the attribute hierarchy is visible to client applications.
		/// </summary>
		/// <value>
		/// Default = true
		/// </value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_AttributeHierarchyVisible")]
		[DefaultValue(true)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public bool AttributeHierarchyVisible
		{
			get
			{
				return(this.attributeHierarchyVisible);
			}
			set
			{
				this.attributeHierarchyVisible = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="AttributeRelationship"></see> objects associated with this object.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		public AttributeRelationshipCollection AttributeRelationships
		{
			get
			{
				return(this.attributeRelationships);
			}
		}

		/// <summary>
		/// Gets or sets the custom rollup column of the dimension attribute.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_CustomRollupColumn")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_SourceRelated")]
		[DefaultValue(null)]
		[Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(true)]
		public DataItem CustomRollupColumn
		{
			get
			{
				return(this.customRollupColumn);
			}
			set
			{
				// Every DataItem column setter goes through DataItem.ChangeValue with this
				// attribute as owner, rather than storing the value directly.
				this.customRollupColumn = DataItem.ChangeValue(this, this.customRollupColumn, value);
			}
		}

		/// <summary>
		/// Gets or sets the custom rollup properties column of the dimension attribute.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_CustomRollupPropertiesColumn")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_SourceRelated")]
		[DefaultValue(null)]
		[Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(true)]
		public DataItem CustomRollupPropertiesColumn
		{
			get
			{
				return(this.customRollupPropertiesColumn);
			}
			set
			{
				this.customRollupPropertiesColumn = DataItem.ChangeValue(this, this.customRollupPropertiesColumn, value);
			}
		}

		/// <summary>
		/// Gets or sets the default member of the attribute.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_DefaultMember")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[Editor("Microsoft.AnalysisServices.Design.DefaultMemberTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		public string DefaultMember
		{
			get
			{
				return(this.defaultMember);
			}
			set
			{
				this.defaultMember = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of buckets used for discretization.
		/// </summary>
		/// <value>Default = 0</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_DiscretizationBucketCount")]
		[DefaultValue(0)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public int DiscretizationBucketCount
		{
			get
			{
				return this.discretizationBucketCount;
			}
			set
			{
				this.discretizationBucketCount = value;

			}
		}
	
		/// <summary>
		/// Gets or sets the discretization method used for the attribute. 
		/// </summary>
		/// <value>Default = None.</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_DiscretizationMethod")]
		[DefaultValue(DiscretizationMethod.None)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public DiscretizationMethod DiscretizationMethod
		{
			get
			{
				return(this.discretizationMethod);
			}
			set
			{
				this.discretizationMethod = value;
			}
		}

		/// <summary>
		/// Gets or sets an estimate of the number of members in the dimension attribute.
		/// </summary>
		/// <value>Default = 0</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_EstimatedCount")]
		[DefaultValue(0L)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public long EstimatedCount
		{
			get
			{
				return(this.estimatedCount);
			}
			set
			{
				this.estimatedCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether grouping is enabled for this attribute.
		/// </summary>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_GroupingBehavior")]
		[DefaultValue(GroupingBehavior.EncourageGrouping)]
		public GroupingBehavior GroupingBehavior
		{
			get
			{
				return(this.groupingBehavior);
			}
			set
			{
				this.groupingBehavior = value;
			}
		}

		/// <summary>
		/// Gets or sets the instance selection technique that is used to select the instances.
		/// </summary>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_InstanceSelection")]
		[DefaultValue(InstanceSelection.None)]
		public InstanceSelection InstanceSelection
		{
			get
			{
				return(this.instanceSelection);
			}
			set
			{
				this.instanceSelection = value;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the member of the attribute is aggregatable or not.
		/// </summary>
		/// <value>Default = true</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_IsAggregatable")]
		[DefaultValue(true)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public bool IsAggregatable
		{
			get
			{
				return(this.isAggregatable);
			}
			set
			{
				this.isAggregatable = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="DataItem"></see> objects associated with this object.
		/// </summary>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_KeyColumns")]
		[Editor("Microsoft.AnalysisServices.Design.KeyColumnsPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[TypeConverter("Microsoft.AnalysisServices.Design.KeyColumnsTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(true)]
		[MergableProperty(false)]
		[XmlArray]
		[XmlArrayItem("KeyColumn", typeof(DataItem))]
		[LocalizedCategory("PropertyCategory_SourceRelated")]
		public DataItemCollection KeyColumns
		{
			get
			{
				return(this.keyColumns);
			}
		}

		[Browsable(false)]
		[DefaultValue(false)]
		public bool KeyUniquenessGuarantee
		{
			get
			{
				return this.keyUniquenessGuarantee;
			}
			set
			{
				this.keyUniquenessGuarantee = value;

			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether member names are unique.
		/// </summary>
		/// <value>Default = False</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_MemberNamesUnique")]
		[DefaultValue(false)]
		public bool MemberNamesUnique
		{
			get
			{
				return(this.memberNamesUnique);
			}
			set
			{
				this.memberNamesUnique = value;
			}
		}

		/// <summary>
		/// Gets or sets the member data type of a parent attribute.
		/// </summary>
		/// <value>Default = NonLeafDataVisible</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_MembersWithData")]
		[DefaultValue(MembersWithData.NonLeafDataVisible)]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		public MembersWithData MembersWithData
		{
			get
			{
				return(this.membersWithData);
			}
			set
			{
				this.membersWithData = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the caption prefix added to the parent member
		/// for name calculation when dealing with non leaf data.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_MembersWithDataCaption")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		public string MembersWithDataCaption
		{
			get
			{
				return(this.membersWithDataCaption);
			}
			set
			{
				this.membersWithDataCaption = Utils.Trim(value);
			}
		}

		/// <summary>
		/// Gets or sets the column holding the name of the dimension attribute.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_NameColumn")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_SourceRelated")]
		[DefaultValue(null)]
		[Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(true)]
		public DataItem NameColumn
		{
			get
			{
				return(this.nameColumn);
			}
			set
			{
				this.nameColumn = DataItem.ChangeValue(this, this.nameColumn, value);
			}
		}

		/// <summary>
		/// Gets or sets the template used for generating the caption for the levels within this attribute's hierarchy.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_NamingTemplate")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		[Editor("Microsoft.AnalysisServices.Design.LevelNamingTemplateUITypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		public string NamingTemplate
		{
			get
			{
				return(this.namingTemplate);
			}
			set
			{
				this.namingTemplate = Utils.Trim(value);
			}
		}

		/// <summary>
		/// Gets the naming template Translation objects associated with this attribute.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		[XmlArrayItem("NamingTemplateTranslation", typeof(Translation))]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		public TranslationCollection NamingTemplateTranslations
		{
			get
			{
				return(this.namingTemplateTranslations);
			}
		}

		/// <summary>
		/// Gets or sets the source column that determines the order of instances of this attribute.
		/// </summary>
		/// <value>Default = Name</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_OrderBy")]
		[DefaultValue(OrderBy.Name)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		public OrderBy OrderBy
		{
			get
			{
				return(this.orderBy);
			}
			set
			{
				this.orderBy = value;
			}
		}

		/// <summary>
		/// The attribute that instances of this attribute will be ordered by, used when OrderBy is AttributeKey or AttributeName.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public DimensionAttribute OrderByAttribute
		{
			// Null only when no ID is set. With an ID set, the parent dimension is required and
			// the lookup goes through the exception-throwing path.
			get
			{
				return (this.orderByAttributeID == null) ? null : this.OrderByAttributeOrException;
			}
		}

		/// <summary>
		/// Gets or sets the attribute Id that instances of this attribute will be ordered by. Used when OrderBy is AttributeKey or AttributeName.
		/// </summary>
		/// <value>Default = empty</value>
		[Browsable(false)]
		[XmlElement(IsNullable=false)]
		public string OrderByAttributeID
		{
			get
			{
				return(this.orderByAttributeID);
			}
			set
			{
				this.orderByAttributeID = Utils.Trim(value);
			}
		}

		internal DimensionAttribute OrderByAttributeOrException
		{
			get
			{
				// Throws when the attribute has no parent dimension.
				DimensionAttributeCollection attrs = this.ParentOrException.Attributes;
				return attrs[this.orderByAttributeID];
			}
		}

		/// <summary>
		/// Null when the attribute has no parent dimension. Validate only calls this after checking
		/// that an order-by ID is set.
		/// </summary>
		internal DimensionAttribute OrderByAttributeOrNull
		{
			get
			{
				Dimension	dimension = ParentOrNull;
				if (dimension == null)
				{
					return null;
				}
				else
				{
					return(dimension.Attributes.Find(this.orderByAttributeID));
				}
			}
		}

		/// <summary>
		/// Gets the Dimension object that represents the parent dimension of this attribute.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Dimension Parent
		{
			get
			{
				return(ParentOrNull);
			}
		}

		/// <summary>
		/// Gets the Database object that represents the parent Database of this attribute.
		/// </summary>
		/// <value>The parent.</value>
		[XmlIgnore]
		[Browsable(false)]
		public Database ParentDatabase
		{
			get
			{
				return(ParentDatabaseOrNull);
			}
		}

		/// <summary>
		/// The exception names whichever level of the chain is missing: Dimension first, then
		/// Database.
		/// </summary>
		internal Database ParentDatabaseOrException
		{
			get
			{
				IModelComponent			parent = base.Parent;
				if ( parent == null )
				{
					throw Utils.CreateParentMissingException(this, typeof(Dimension));
				}
				parent = parent.Parent;
				if ( parent == null )
				{
					throw Utils.CreateParentMissingException(this, typeof(Database));
				}
				return((Database) parent);
			}
		}

		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent			parent = base.Parent;
				if ( parent == null )
				{
					return(null);
				}
				// A missing dimension yields null. A grandparent that is not a Database makes the
				// cast throw.
				return((Database) parent.Parent);
			}
		}

		internal Dimension ParentOrException
		{
			get
			{
				IModelComponent		parent = base.Parent;
				if ( parent == null )
				{
					throw Utils.CreateParentMissingException(this, typeof(Dimension));
				}
				return((Dimension) parent);
			}
		}

		internal Dimension ParentOrNull
		{
			get
			{
				return((Dimension) base.Parent);
			}
		}

		/// <summary>
		/// Gets the Server object that represents the parent server of this attribute.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Server ParentServer
		{
			get
			{
				return(ParentServerOrNull);
			}
		}

		/// <summary>
		/// Walks dimension, database, then server. The first missing level is named in the
		/// exception.
		/// </summary>
		internal Server ParentServerOrException
		{
			get
			{
				IModelComponent			parent = base.Parent;
				if ( parent == null )
				{
					throw Utils.CreateParentMissingException(this, typeof(Dimension));
				}
				parent = parent.Parent;
				if ( parent == null )
				{
					throw Utils.CreateParentMissingException(this, typeof(Database));
				}
				parent = parent.Parent;
				if ( parent == null )
				{
					throw Utils.CreateParentMissingException(this, typeof(Server));
				}
				return((Server) parent);
			}
		}

		/// <summary>
		/// Returns null as soon as any ancestor in the chain is missing.
		/// </summary>
		internal Server ParentServerOrNull
		{
			get
			{
				IModelComponent			parent = base.Parent;
				if ( parent == null )
				{
					return(null);
				}
				parent = parent.Parent;
				if ( parent == null )
				{
					return(null);
				}
				return((Server) parent.Parent);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating conditions that should cause this attribute to be a root member.
		/// </summary>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_RootMemberIf")]
		[DefaultValue(RootIfValue.NullValue)]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		public RootIfValue RootMemberIf
		{
			get
			{
				return(this.rootMemberIf);
			}
			set
			{
				this.rootMemberIf = value;
			}
		}

		/// <summary>
		/// Gets or sets the column containing the skipped level indicator.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_SkippedLevelsColumn")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		[DefaultValue(null)]
		[Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(false)]
		public DataItem SkippedLevelsColumn
		{
			get
			{
				return(this.skippedLevelsColumn);
			}
			set
			{
				this.skippedLevelsColumn = DataItem.ChangeValue(this, this.skippedLevelsColumn, value);
			}
		}

		/// <summary>
		/// Gets or sets the source table of data for this Dimension attribute.
		/// </summary>
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_Advanced")]
		[Browsable(false)]
		public Binding Source
		{
			get
			{
				return(this.source);
			}
			set
			{
				// The new binding goes through Binding.ChangeValue rather than being stored
				// directly.
				this.source = Binding.ChangeValue(this, this.source, value);
			}
		}

		/// <summary>
		/// Gets the localized translation objects associated with this object.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		[XmlArrayItem("Translation", typeof(AttributeTranslation))]
		public AttributeTranslationCollection Translations
		{
			get
			{
				return(this.translations);
			}
		}

		/// <summary>
		/// Gets or sets an AttributeType value that describes the dimension attribute type.
		/// </summary>
		/// <value>Default = Regular</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_Type")]
		[DefaultValue(AttributeType.Regular)]
		[LocalizedCategory("PropertyCategory_Basic")]
		[Editor("Microsoft.AnalysisServices.Design.AttributeTypePropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		public AttributeType Type
		{
			get
			{
				return(this.type);
			}
			set
			{
				this.type = value;
			}
		}

		/// <summary>
		/// Gets or sets the column containing the unary operator.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_UnaryOperatorColumn")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_ParentChildRelated")]
		[DefaultValue(null)]
		[Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(true)]
		public DataItem UnaryOperatorColumn
		{
			get
			{
				return(this.unaryOperatorColumn);
			}
			set
			{
				this.unaryOperatorColumn = DataItem.ChangeValue(this, this.unaryOperatorColumn, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the usage of the attribute within a dimension.
		/// </summary>
		/// <value>Default = Regular</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_Usage")]
		[DefaultValue(AttributeUsage.Regular)]
		[LocalizedCategory("PropertyCategory_Basic")]
		[TypeConverter("Microsoft.AnalysisServices.Design.TypeConverterForAttributeUsage, Microsoft.AnalysisServices.Design")]
		public AttributeUsage Usage
		{
			get
			{
				return(this.usage);
			}
			set
			{
				// Rule: a dimension holds at most one Key attribute. Making this one Key demotes
				// every other Key attribute to Regular. With no parent dimension, nothing is
				// demoted until UpdateDependents reapplies the value.
				if (value == AttributeUsage.Key)
				{
					// reset the usage of all other attributes
					Dimension	dim = ParentOrNull;
					if (dim != null)
					{
						foreach (DimensionAttribute dimAttr in dim.Attributes)
						{
							if ( dimAttr != this && dimAttr.Usage == AttributeUsage.Key )
							{
								// Assigning Regular does not enter this branch again, so the
								// demotion never recurses.
								dimAttr.Usage = AttributeUsage.Regular;
							}
						}
					}
				}
				usage = value;
			}
		}

		/// <summary>
		/// Gets or sets the column containing the distinct member identifier.
		/// </summary>
		/// <value>Default = empty</value>
		[LocalizedDescription("PropertyDescription_DimensionAttribute_ValueColumn")]
		[XmlElement(IsNullable=false)]
		[LocalizedCategory("PropertyCategory_SourceRelated")]
		[DefaultValue(null)]
		[Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
		[MergableProperty(false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
		[Browsable(true)]
		public DataItem ValueColumn
		{
			get
			{
				return(this.valueColumn);
			}
			set
			{
				this.valueColumn = DataItem.ChangeValue(this, this.valueColumn, value);
			}
		}

	}
}
