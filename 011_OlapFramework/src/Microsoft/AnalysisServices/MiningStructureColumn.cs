using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Defines a column of a mining structure. 
    /// </summary>
    /// <remarks>
    /// <para>A mining structure column contains information stored directly or derived from a data source,
    /// the distribution and spread of data in columns, and clues about how the data is to be interpreted in
    /// the model columns that are base on the structure column.</para>
    /// <para>To add a column to a structure, call Add, Insert, or AddNew on the Structure.Columns
    /// collection.</para>
    /// </remarks>
    [XmlInclude(typeof(ScalarMiningStructureColumn))]
    [Guid("BEFEC6F2-9837-433d-AC2D-C13D05AAAC46")]
    [XmlInclude(typeof(TableMiningStructureColumn))]
    public abstract class MiningStructureColumn : NamedComponent
    {
        /// <summary>
        /// Creates a deep copy of the current object.
        /// </summary>
        /// <returns>A copy of the current object.</returns>
        public abstract MiningStructureColumn Clone();
		
		/// <summary>
        /// Initializes a new instance of the <see cref="MiningStructureColumn"/> class.
        /// </summary>
        protected MiningStructureColumn() : base() {}
        /// <summary>
        /// Initializes a new instance of the <see cref="MiningStructureColumn"/> class, with the specified name.
        /// </summary>
        /// <param name="name">Value assigned to the Name property of the object.</param>
        protected MiningStructureColumn(string name) : base(name) {}
        /// <summary>
        /// Initializes a new instance of the <see cref="MiningStructureColumn"/> class,
        /// with the specified name and identifier.
        /// </summary>
        /// <param name="name">Value assigned to the Name property of the object.</param>
        /// <param name="id">Value assigned to the ID property of the object.</param>
        protected MiningStructureColumn(string name, string id) : base(name, id) {}
        
        /// <summary>
        /// Called before the item is removed from the collection.
        /// </summary>
        /// <param name="cleanUp">Indicates whether the references to this column are to be removed as well.</param>
        protected internal override void BeforeRemove(bool cleanUp)
        {
            // With cleanUp false, the column is removed without touching anything that refers to
            // it.
            if (cleanUp)
            {
                MiningStructure structure = this.ParentMiningStructure;
                // A column not attached to a structure has nothing to clean up.
                if (structure != null)
                {
                    // The ID is captured once, and every comparison below uses it.
                    string removedID = this.ID;

                    MiningModelCollection models = structure.MiningModels;

                    // remove any columns which might reference these columns
                    foreach (MiningStructureColumn column in structure.Columns)
                    {
                        // if this column is the column to be deleted, skip it
                        if (this == column)
                        {
                            continue;
                        }

                        // Only scalar columns carry ClassifiedColumns. Only the structure's
                        // top-level columns are scanned, so the nested columns of table columns
                        // are not visited here.
                        if (column is ScalarMiningStructureColumn)
                        {
                            // remove all related columns
                            Utils.RemoveIdFromCollection(((ScalarMiningStructureColumn)column).ClassifiedColumns, removedID);
                        }
                    }

                    // cascading delete the model columns which reference this column
                    if (models.Count > 0)
                    {
                        // The path runs from this column up to, but not including, the structure.
                        // For column C inside table column T, path = [C, T]. For a top-level
                        // column, path = [C].
                        StringCollection path = new StringCollection();
                        path.Add(removedID);
                        NamedComponent parent = (NamedComponent)this.Parent;
                        // Every parent between this column and the structure is cast to
                        // NamedComponent.
                        while (parent != structure)
                        {
                            path.Add(parent.ID);
                            parent = (NamedComponent)parent.Parent;
                        }

                        foreach (MiningModel model in structure.MiningModels)
                        {
                            // The search starts at the outermost entry, path.Count - 1, and works
                            // inward to this column's ID.
                            this.RemoveDependentMiningModelColumns(model.Columns, path, path.Count - 1);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Copies the <see cref="CloneableComponent.Default"/> properties of the current mining structure column
        /// to the specified object.
        /// </summary>
        /// <param name="obj">The mining structure column into which this mining structure column is to be copied.</param>
        /// <returns>A mining structure column into which the default properties are copied.</returns>
        protected MiningStructureColumn CopyTo(MiningStructureColumn obj)
        {
            base.CopyTo(obj);
            return obj;
        }

        /// <summary>
        /// Creates a new <see cref="MiningModelColumn"/> object from this instance of <see cref="MiningStructureColumn"/>.
        /// </summary>
        /// <returns>A default instance of a <see cref="MiningModelColumn"/> based on this structure column.</returns>
        public virtual MiningModelColumn CreateDerivedColumn()
        {
            MiningModelColumn column = new MiningModelColumn();
            column.Name = this.Name;
            // New model columns default to Input usage. SourceColumnID is the link that the
            // cascading delete matches on.
            column.Usage = "Input";
            column.SourceColumnID = this.ID;
            return column;
        }

        /// <summary>
        /// Removes all MiningModelColumns which are related to this MiningStructureColumn.
        /// </summary>
        /// <param name="columns">A collection of columns from which to remove the dependent columns.</param>
        /// <param name="path">The path of MiningStructures and MiningModels which containg
        /// the parent of this column.</param>
        /// <param name="pathPosition">The index for the current position in the path.</param>
        private void RemoveDependentMiningModelColumns(MiningModelColumnCollection columns, StringCollection path, int pathPosition)
        {
            // Position 0 always holds the removed column's ID; higher positions hold its enclosing
            // table columns.
            string compareId = path[pathPosition];

            // if we are at the end of the list of parent columns remove all that point
            // to this column, otherwise remove any matching child columns
            if (pathPosition == 0)
            {
                // The loop runs backwards so that RemoveAt does not shift items not yet visited.
                for (int index = columns.Count - 1; index >= 0; --index)
                {
                    // IDs are compared case-insensitively using the invariant culture.
                    if (string.Compare(columns[index].SourceColumnID, compareId, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        columns.RemoveAt(index);
                    }
                }
            }
            else
            {
                // This descends one level. For path [C, T], model columns sourced from T are
                // searched at position 0, and only their children sourced from C are removed. The
                // T model column itself stays.
                --pathPosition;
                for (int index = columns.Count - 1; index >= 0; --index)
                {
                    MiningModelColumn column = columns[index];
                    if (string.Compare(column.SourceColumnID, compareId, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        this.RemoveDependentMiningModelColumns(column.Columns, path, pathPosition);
                    }
                }
            }
        }
		
		/// <summary>
		/// Gets a reference to the <see cref="Database"/> instance with which this object is associated.
		/// </summary>
        [Browsable(false)]
        [XmlIgnore]
		public Database ParentDatabase
		{
			get
			{
				IModelComponent mc = this.Parent;
				if (mc != null)
				{
					// A top-level column's parent is the structure, whose parent is the database.
					// A nested column asks its table column. Any other parent yields null.
					return (mc is MiningStructure) ? (Database) mc.Parent : (mc is MiningStructureColumn) ? ((MiningStructureColumn) mc).ParentDatabase : null;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets a reference to the parent <see cref="MiningStructure"/> instance that  owns the current <see cref="MiningStructureColumn"/>
		/// </summary>
        [XmlIgnore]
		[Browsable(false)]
		public MiningStructure ParentMiningStructure
		{
			get
			{
				IModelComponent mc = this.Parent;
				if (mc != null)
				{
					// The lookup recurses through table columns until it reaches a
					// MiningStructure; any other parent type yields null.
					return (mc is MiningStructure) ? (MiningStructure) mc : (mc is MiningStructureColumn) ?((MiningStructureColumn) mc).ParentMiningStructure : null;
				}
				return null;
			}
		}

        /// <summary>
        /// Gets the instance of <see cref="Server"/> that contains this object.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Server ParentServer
        {
            get
            {
                Database db = this.ParentDatabase;
                // The result is null whenever the column is not yet attached to a database.
                return  (db == null) ? null : db.Parent;
            }
        }

    }
}
