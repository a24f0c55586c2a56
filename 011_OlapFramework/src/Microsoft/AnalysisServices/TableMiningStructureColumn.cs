/*
 * Defines a nested-table mining structure column. It owns its nested columns, foreign key columns
 * and translations, and may have a binding to a source measure group. Every constructor calls
 * Initialize, so the three collections exist before any other member uses them. CopyTo fills an
 * existing instance, and both Clone methods pass it a fresh one. CreateDerivedColumn builds a
 * model column with or without its nested children. Validate checks the parent structure, the
 * edition, the source and the nested key column, and returns true only when it added no errors.
 */
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Data;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices {
    /// <summary>
    /// TableMiningStructureColumn defines a nested table (Join).
    /// </summary>
    [Guid("99043B0B-15AC-4d2c-9786-E5622A4354D0")]
    public sealed class TableMiningStructureColumn : MiningStructureColumn, System.ICloneable {
        private MiningStructureColumnCollection columns;
        private DataItemCollection foreignKeyColumns;
        /// <summary>
        /// Unlike the collections, this starts as null; a null value means the column takes its
        /// data through ForeignKeyColumns instead of a measure group.
        /// </summary>
        private MeasureGroupBinding sourceMeasureGroup;
        private TranslationCollection translations;

        /// <summary>
        /// Every constructor ends in Initialize, so Columns, ForeignKeyColumns and Translations are
        /// never null after construction; CopyTo and Validate depend on this.
        /// </summary>
        public TableMiningStructureColumn() {
            Initialize();
        }

        public TableMiningStructureColumn(string name)
            : base(name) {
            Initialize();
        }

        public TableMiningStructureColumn(string name, string id)
            : base(name, id) {
            Initialize();
        }

        /// <summary>
        /// Creates a clone of this object.
        /// </summary>
        /// <returns>
        /// A clone of this object.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override MiningStructureColumn Clone() {
            return this.CopyTo(new TableMiningStructureColumn());
        }
        /// <summary>
        /// Copies to a given object.
        /// </summary>
        /// <param name="obj">
        /// The object to copy to.
        /// </param>
        /// <returns>
        /// The object.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1061:DoNotHideBaseClassMethods")]
        public TableMiningStructureColumn CopyTo(TableMiningStructureColumn obj) {
            MiningStructureColumn base_obj = base.CopyTo(obj);
            // The binding is cloned rather than assigned, so the copy does not share one binding
            // instance with this object; a null binding stays null.
            MeasureGroupBinding smg = this.SourceMeasureGroup;
            // Copies into the target's own collection, which its constructor already created.
            this.ForeignKeyColumns.CopyTo(obj.ForeignKeyColumns);
            obj.SourceMeasureGroup = smg == null ? null : (MeasureGroupBinding)smg.Clone();
            // FilterComponent has no field and is stored as annotation text, so it is copied
            // through its property on both objects.
            obj.FilterComponent = this.FilterComponent;
            // nested columns
            this.Columns.CopyTo(obj.Columns);
            this.Translations.CopyTo(obj.Translations);
            return obj;
        }

        /// <summary>
        /// Creates the derived column.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public override MiningModelColumn CreateDerivedColumn() {
            // Starts from the base derived column, then appends one derived child for each nested
            // column, in order; three nested columns give three children in col.Columns.
            MiningModelColumn col = base.CreateDerivedColumn();
            for (int i = 0; i < this.Columns.Count; i++) {
                col.Columns.Add(this.Columns[i].CreateDerivedColumn());
            }
            return col;
        }

        /// <summary>
        /// Creates the derived column.
        /// </summary>
        /// <param name="includeNestedColumns">if set to <c>true</c> [include nested columns].</param>
        /// <returns></returns>
        public MiningModelColumn CreateDerivedColumn(bool includeNestedColumns) {
            // True goes to the override above, which adds nested children; false returns only the
            // base column with no nested children.
            if (includeNestedColumns) {
                return this.CreateDerivedColumn();
            } else {
                return base.CreateDerivedColumn();
            }
        }

        /// <summary>
        /// Initializes the internal data structures of the object.
        /// </summary>
        private void Initialize() {
            // Each collection is created with this column as its owner.
            this.columns = new MiningStructureColumnCollection(this);
            this.foreignKeyColumns = new DataItemCollection(this);
            this.translations = new TranslationCollection(this);
        }

        /// <summary>
        /// The explicit ICloneable member produces the same copy as Clone but returns it typed as
        /// object.
        /// </summary>
        object System.ICloneable.Clone() {
            return this.CopyTo(new TableMiningStructureColumn());
        }

        /// <summary>
        /// Validates the table binding.
        /// </summary>
        /// <param name="errors">
        /// Validation errors.
        /// </param>
        /// <param name="includeDetailedErrors">If true, 
        /// we will run costlier validations if required. The trade-off is performance v/s
        /// thoroughness of errors discovered</param>
        /// <param name="serverEdition">
        /// The server edition.
        /// </param>
        /// <returns>
        /// True if the object validated OK, otherwise false.
        /// </returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition) {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition)) {
                return false;
            }
            // A parent structure is required, because the source checks below read ms.Source and
            // ms.SourceSchema; without one the method returns at once.
            MiningStructure ms = this.ParentMiningStructure;
            if (ms == null) {
                errors.Add(this, ValidationSR.ParentOfParticularTypeIsMissing(SR.MiningStructure));
                return false;
            }

            // The result at the end compares against this count, so any error added from here on
            // makes Validate return false. This includes errors from nested columns.
            int prevErrorCount = errors.Count;
            // Translations only add an error in standard edition; validation still continues.
            if (Utils.IsStandardEdition(serverEdition) && this.Translations.Count > 0) {
                errors.Add(this, ValidationSR.Translation_NotAllow);
            }

            // source
            bool isDataSourceMappingViewSchema;
            DataTableCollection availableTables;
            bool isFkBindingToDataSet;
            string fkTableID;
            // With a measure group source there is no schema to check. isFkBindingToDataSet is
            // true but fkTableID is null, so the foreign-key path check below is skipped.
            if (this.sourceMeasureGroup != null) {
                isDataSourceMappingViewSchema = false;
                availableTables = null;
                isFkBindingToDataSet = true;
                fkTableID = null;
                // check binding
                this.sourceMeasureGroup.Validate(this, AllowedBindingsHelper.TableMiningStructureColumnSourceMeasureGroup, this.ParentDatabase, errors, serverEdition);
                // MeasureGroupBinding
                if (this.foreignKeyColumns.Count > 0) {
                    // A measure group source and foreign key columns must not both be set; having
                    // both is reported as an error.
                    errors.Add(this, ValidationSR.PropertiesCannotBeSpecifiedInTheSameTime(AllowedBindingsHelper.TableMiningStructureColumnSourceMeasureGroup, "ForeignKeyColumns"));
                }
            } else {
                DataSet ds;
                // Only a DataSourceViewBinding source gives a schema to check paths against; a
                // null SourceSchema leaves availableTables null.
                if ((ms.Source as DataSourceViewBinding) != null) {
                    ds = ms.SourceSchema;
                    isDataSourceMappingViewSchema = true;
                    availableTables = ds == null ? null : ds.Tables;
                } else {
                    isDataSourceMappingViewSchema = false;
                    availableTables = null;
                }
                // The result is true only if the foreign key checks added no errors; fkTableID
                // receives the table of the foreign key columns.
                isFkBindingToDataSet = this.ValidateForeignKeyColumns(errors, ms, availableTables, out fkTableID);
            }

            // keys gets every scalar key column, valid or not. columns gets only valid non-key
            // columns. isValid turns false only when a key column fails.
            ArrayList keys = new ArrayList(1);
            ArrayList columns = new ArrayList(this.columns.Count);
            bool isValid = true;
            foreach (MiningStructureColumn col in this.columns) {
                ScalarMiningStructureColumn sc = col as ScalarMiningStructureColumn;
                if (sc != null) {
                    bool sub_isValid = col.Validate(errors, includeDetailedErrors, serverEdition);
                    if (sc.IsKey) {
                        keys.Add(col);
                        if (!sub_isValid) {
                            isValid = false;
                        }
                    } else if (sub_isValid) {
                        columns.Add(col);
                    }
                } else {
                    // A nested column that is not scalar is reported and is not validated itself.
                    errors.Add(col, ValidationSR.MiningStructureColumn_UnexpectedType(col.GetType().Name, typeof(ScalarMiningStructureColumn).Name));
                }
            }

            // Exactly one nested key is required. With two keys, one error is added that lists
            // both of them.
            if (keys.Count == 0) {
                errors.Add(this, ValidationSR.MiningStructureColumns_KeyColumnNotDefined);
            } else if (keys.Count > 1) {
                errors.Add(this, ValidationSR.MiningStructureColumns_MultipleKeyColumnsDefined(Utils.GetLocalizedList(keys)));
            } else if (isDataSourceMappingViewSchema) {
                // Path checks run only with a single valid key and a schema that has tables.
                if (isValid && availableTables != null) {
                    if (columns.Count > 0) {
                        // Checks the data source view paths from the one key column to each other
                        // valid nested column.
                        Utils.CheckThePathsBetweenTheKeyAndTheOtherColumns(errors, (ScalarMiningStructureColumn)keys[0], columns, this.DataSourceViewOrNull);
                    }
                    // This runs only when the foreign key columns validated without error and
                    // named a table. It then looks for relationship paths between the nested key's
                    // table and the foreign key table.
                    if (isFkBindingToDataSet && fkTableID != null) {
                        string nestedTbl = Utils.GetTableID(((ScalarMiningStructureColumn)keys[0]).KeyColumns);
                        if (nestedTbl != null) {
                            // Exactly one path is accepted; several paths or no path each add an
                            // error.
                            switch (Utils.CheckIfPathExists(availableTables, nestedTbl, fkTableID)) {
                                case PathSearchResult.Multiple:
                                    errors.Add(this, ValidationSR.TableMiningStructureColumn_ForeignKeyColumns_MultiPathsFromTheNestedKey(fkTableID, nestedTbl));
                                    break;
                                case PathSearchResult.None:
                                    errors.Add(this, ValidationSR.TableMiningStructureColumn_ForeignKeyColumns_NoPathFromTheNestedKey(fkTableID, nestedTbl));
                                    break;
                            }
                        }
                    }
                }
            }

            return prevErrorCount == errors.Count;
        }

        /// <summary>
        /// Validates ForeignKeyColumns against the tables and against the parent structure's
        /// primary key. It returns true only when it added no errors.
        /// </summary>
        private bool ValidateForeignKeyColumns(ValidationErrorCollection errors, MiningStructure parentStructure, DataTableCollection tables, out string foreignKeyColumnsTable) {
            // The out value is set first so that it is null on the early return for an empty
            // collection.
            foreignKeyColumnsTable = null;

            // With no foreign key columns it returns true and a null table, which skips the path
            // check in Validate.
            if (this.foreignKeyColumns.Count <= 0) {
                return true;
            }

            int prevErrorCount = errors.Count;
            bool isTableStructureDefined;
            // Reports errors on the data items and outputs the table they belong to;
            // isTableStructureDefined is not used afterwards.
            Utils.ValidateDataItems(errors, this, "ForeignKeyColumns", this.foreignKeyColumns, tables, out isTableStructureDefined, out foreignKeyColumnsTable);
            // When the parent has no primary key column, or its key has no key columns, the count
            // and type checks are skipped.
            ScalarMiningStructureColumn key = parentStructure.PrimaryKeyColumn;

            // Add check for the number of fk columns and their datatypes must match with the pk of the parent miningstructure.
            if (key != null) {
                DataItemCollection parentStructureKeyColumns = key.KeyColumns;
                if (parentStructureKeyColumns.Count > 0) {
                    // Counts must match: a parent key with 2 columns and 1 foreign key column adds
                    // one error naming 1 and 2.
                    if (parentStructureKeyColumns.Count != this.foreignKeyColumns.Count) {
                        errors.Add(this, ValidationSR.MiningStructureColumn_ForeignKeyColumns_Count(key.Name, this.foreignKeyColumns.Count, parentStructureKeyColumns.Count));
                    } else {
                        // Columns are paired by position, and an error is added for each index
                        // whose data types differ.
                        for (int index = 0, size = this.foreignKeyColumns.Count; index < size; index++) {
                            DataItem li = this.foreignKeyColumns[index];
                            DataItem ri = parentStructureKeyColumns[index];

                            if (li.DataType != ri.DataType) {
                                errors.Add(this, ValidationSR.MiningStructureColumn_ForeignKeyColumns_DataType(key.Name, index, li.DataType.ToString(), ri.DataType.ToString()));
                            }
                        }
                    }
                }
            }

            return prevErrorCount == errors.Count;
        }

        /// <summary>
        /// Nested columns.
        /// </summary>
        [XmlArrayItem("Column")]
        [XmlArray]
        [Browsable(false)]
        public MiningStructureColumnCollection Columns {
            get {
                return this.columns;
            }
        }

        /// <summary>
        /// Returns null when the column has no parent mining structure.
        /// </summary>
        internal DataSourceView DataSourceViewOrNull {
            get {
                MiningStructure ms = this.ParentMiningStructure;
                return ms == null ? null : ms.DataSourceView;
            }
        }
        
        /// <summary>
        /// The columns used as the direct foreign key
        /// </summary>
        [XmlArrayItem("ForeignKeyColumn")]
        [XmlArray]
        [MergableProperty(false)]
        [LocalizedDescription("PropertyDescription_TableMiningStructureColumn_ForeignKeyColumns")]
        [System.ComponentModel.TypeConverter("Microsoft.AnalysisServices.Design.KeyColumnsTypeConverter, Microsoft.AnalysisServices.Design")]
        public DataItemCollection ForeignKeyColumns {
            get {
                return this.foreignKeyColumns;
            }
        }

        /// <summary>
        /// XmlIgnore keeps this property out of XML serialization as its own element; its value
        /// lives in Annotations under "MDXFilterComponent".
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string FilterComponent
        {
            get
            {
                return this.Annotations.GetText("MDXFilterComponent");
            }
            set
            {
                this.Annotations.SetText("MDXFilterComponent", value);
            }
        }
        /// <summary>
        /// MiningStructureColumn SourceMeasureGroup defines the source measure group for associated columns.
        /// </summary>
        [XmlElement(IsNullable = false)]
        [ReadOnly(true)]
        [MergableProperty(false)]
        [LocalizedDescription("PropertyDescription_TableMiningStructureColumn_SourceMeasureGroup")]
        [System.ComponentModel.TypeConverter("Microsoft.AnalysisServices.Design.BindingTypeConverter, Microsoft.AnalysisServices.Design")]
        public MeasureGroupBinding SourceMeasureGroup {
            get {
                return this.sourceMeasureGroup;
            }
            set {
                // The new value goes through Binding.ChangeValue together with this owner and the
                // old binding, and the result is stored after a cast to MeasureGroupBinding.
                this.sourceMeasureGroup = (MeasureGroupBinding)Binding.ChangeValue(this, this.sourceMeasureGroup, value);
            }
        }

        /// <summary>
        /// The translations of the column.
        /// </summary>
        [XmlArrayItem(typeof(Translation), ElementName="Translation")]
        [Browsable(false)]
        public TranslationCollection Translations {
            get {
                return this.translations;
            }
        }

    }
}
