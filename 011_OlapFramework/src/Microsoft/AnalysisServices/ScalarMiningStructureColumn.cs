/*
 * Models a mining structure column that holds one scalar value. It stores typing, content,
 * distribution, discretization, modeling flags, classified column IDs and translations, and it is
 * bound either by its own Source binding or by KeyColumns and NameColumn data items. Clone and
 * ICloneable.Clone both create an empty instance and fill it through CopyTo, which copies the
 * inherited state first and then each property. Validate compares the column's bindings with the
 * parent structure's Source binding, resolving cubes, attributes and measures through
 * BindingResolver, and records problems in the error collection instead of throwing. Every
 * constructor runs Initialize, so the collections that CopyTo, Validate and the Type getter read
 * are never null.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;

    [Guid("B09355EC-A733-4c99-A2B4-B5608929FE75")]
    public sealed class ScalarMiningStructureColumn : MiningStructureColumn, ICloneable
    {
        /// <summary>
        /// IDs exposed as ClassifiedColumns and serialized as ClassifiedColumnID elements; the list
        /// is changed in place because the property has no setter.
        /// </summary>
        private StringCollection classifiedColumnIDs;
        private string content;
        private int discretizationBucketCount;
        private string discretizationMethod;
        private string distribution;
        /// <summary>
        /// Becomes true once the Type setter runs. While it is false, the Type getter recomputes
        /// the type from the first key column on every read.
        /// </summary>
        private bool isColumnTypeSet;
        /// <summary>
        /// Decides the Usage set by CreateDerivedColumn and which content list
        /// GetAvailableContentType returns, and exempts the column from the algorithm content check
        /// in Validate.
        /// </summary>
        private bool isKey;
        /// <summary>
        /// Owned collection created with this column as its parent. Validate rejects it when the
        /// column also has a Source, or when the structure is cube-bound.
        /// </summary>
        private DataItemCollection keyColumns;
        private StringCollection modelingFlags;
        /// <summary>
        /// Always assigned through the NameColumn setter, which passes the old and new values to
        /// DataItem.ChangeValue.
        /// </summary>
        private DataItem nameColumn;
        /// <summary>
        /// The column's own binding, used in cube-bound structures. It is assigned through
        /// Binding.ChangeValue and resolved by SourceObject.
        /// </summary>
        private Binding source;
        private AttributeTranslationCollection translations;
        private string type;

        /// <summary>
        /// Each constructor calls Initialize after the base constructor, so the collections exist
        /// before any property is read.
        /// </summary>
        public ScalarMiningStructureColumn()
        {
            this.Initialize();
        }

        public ScalarMiningStructureColumn(string name) : base(name)
        {
            this.Initialize();
        }

        public ScalarMiningStructureColumn(string name, string id) : base(name, id)
        {
            this.Initialize();
        }

        /// <summary>
        /// Returns a new column filled by CopyTo, typed as the base column class.
        /// </summary>
        public override MiningStructureColumn Clone() => 
            this.CopyTo(new ScalarMiningStructureColumn());

        /// <summary>
        /// Copies this column into obj and returns obj. Collection properties have no setters, so
        /// their items are copied into obj's existing collections rather than replacing them.
        /// </summary>
        public ScalarMiningStructureColumn CopyTo(ScalarMiningStructureColumn obj)
        {
            base.CopyTo(obj);
            // Source is read once, so the null check and the Clone call use the same binding; obj
            // receives a clone, not this instance's reference.
            Binding source = this.Source;
            obj.IsKey = this.IsKey;
            // The Type setter always sets obj.isColumnTypeSet to true, and this read may return a
            // type derived from key columns.
            obj.Type = this.Type;
            // This runs after the Type assignment so the flag is overwritten with this column's
            // value. If the two lines were swapped, a copy of a column with a derived type would
            // report the type as set, and it would stop following its key columns.
            obj.isColumnTypeSet = this.isColumnTypeSet;
            obj.Source = (source == null) ? null : source.Clone();
            obj.Distribution = this.Distribution;
            Utils.Copy(this.ModelingFlags, obj.ModelingFlags);
            obj.Content = this.Content;
            Utils.Copy(this.ClassifiedColumns, obj.ClassifiedColumns);
            obj.DiscretizationMethod = this.DiscretizationMethod;
            obj.DiscretizationBucketCount = this.DiscretizationBucketCount;
            // The result of DataItem.CopyTo is assigned through the NameColumn setter, so
            // ownership passes through DataItem.ChangeValue.
            obj.NameColumn = DataItem.CopyTo(this.NameColumn, obj.NameColumn);
            this.KeyColumns.CopyTo(obj.KeyColumns);
            this.Translations.CopyTo(obj.Translations);
            return obj;
        }

        /// <summary>
        /// Starts from the model column built by the base class and sets Usage to "Key" when IsKey
        /// is true and to "Input" otherwise.
        /// </summary>
        public override MiningModelColumn CreateDerivedColumn()
        {
            MiningModelColumn column1 = base.CreateDerivedColumn();
            column1.Usage = this.IsKey ? "Key" : "Input";
            return column1;
        }

        /// <summary>
        /// Returns the content values allowed for this column. A key column uses the holdout list
        /// when either holdout limit is positive. For example, HoldoutMaxCases 0 with
        /// HoldoutMaxPercent 30 gives KeyHoldoutContents, and 0 with 0 gives KeyStandardContents.
        /// For key columns ParentMiningStructure is dereferenced, so it must be set.
        /// </summary>
        public StringCollection GetAvailableContentType()
        {
            if (this.IsKey)
            {
                if ((base.ParentMiningStructure.HoldoutMaxCases <= 0L) && (base.ParentMiningStructure.HoldoutMaxPercent <= 0))
                {
                    return Utils.GetCollectionFromArray(MiningStructureColumnContents.KeyStandardContents);
                }
                return Utils.GetCollectionFromArray(MiningStructureColumnContents.KeyHoldoutContents);
            }
            // Non-key columns get the standard contents for the current Type, which may be derived
            // from the first key column.
            return Utils.GetCollectionFromArray(MiningStructureColumnContents.GetStandardContents(this.Type));
        }

        /// <summary>
        /// Creates the four empty collections; the key column and translation collections receive
        /// this column as their owner.
        /// </summary>
        private void Initialize()
        {
            this.modelingFlags = new StringCollection();
            this.classifiedColumnIDs = new StringCollection();
            this.keyColumns = new DataItemCollection(this);
            this.translations = new AttributeTranslationCollection(this);
        }

        /// <summary>
        /// Same behaviour as Clone, returned as object for the ICloneable interface.
        /// </summary>
        object ICloneable.Clone() => 
            this.CopyTo(new ScalarMiningStructureColumn());

        /// <summary>
        /// Returns false at once if base validation fails or there is no parent structure.
        /// Otherwise it notes errors.Count and returns true only when this method added nothing, so
        /// errors already in the collection do not make the column fail. Most checks keep running
        /// after an error, so several can be reported together.
        /// </summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            MiningStructure parentMiningStructure = this.ParentMiningStructure;
            if (parentMiningStructure == null)
            {
                errors.Add(this, ValidationSR.ParentOfParticularTypeIsMissing(SR.MiningStructure));
                return false;
            }
            // This local is the parent structure's binding, not the column's own source field. The
            // branches below compare the kind of each.
            Binding source = parentMiningStructure.Source;
            int count = errors.Count;
            // On standard edition, any translation makes the column invalid.
            if (Utils.IsStandardEdition(serverEdition) && (this.Translations.Count > 0))
            {
                errors.Add(this, ValidationSR.Translation_NotAllow);
            }
            // A column with its own Source may not also have key columns or a name column, and the
            // structure must be cube-bound.
            if (this.source != null)
            {
                if (this.keyColumns.Count > 0)
                {
                    errors.Add(this, ValidationSR.PropertiesCannotBeSpecifiedInTheSameTime(AllowedBindingsHelper.ScalarMiningStructureColumnSource, AllowedBindingsHelper.ScalarMiningStructureColumnKeyColumns));
                }
                if (this.nameColumn != null)
                {
                    errors.Add(this, ValidationSR.PropertiesCannotBeSpecifiedInTheSameTime(AllowedBindingsHelper.ScalarMiningStructureColumnSource, AllowedBindingsHelper.ScalarMiningStructureColumnNameColumn));
                }
                // A relational structure does not accept a Source on the column. If the
                // structure's Source is of neither kind, no binding type checks run in this
                // branch.
                if (source is DataSourceViewBinding)
                {
                    errors.Add(this, ValidationSR.MiningStructureColumn_PropertyShouldNotBeDefinedInRelationalMiningStructure(AllowedBindingsHelper.ScalarMiningStructureColumnSource));
                }
                else if (source is CubeDimensionBinding)
                {
                    // An attribute binding must name the same cube as the structure's dimension
                    // binding, compared with Utils.AreIDsEqual.
                    if (this.source is CubeAttributeBinding)
                    {
                        CubeDimensionBinding cubeDimensionBinding = (CubeDimensionBinding) source;
                        CubeAttributeBinding cubeAttributeBinding = (CubeAttributeBinding) this.source;
                        if (Utils.AreIDsEqual(cubeAttributeBinding.CubeID, cubeDimensionBinding.CubeID))
                        {
                            if (cubeAttributeBinding.AttributeID == null)
                            {
                                errors.Add(this, ValidationSR.BindingProperty_UnspecifiedReference(AllowedBindingsHelper.ScalarMiningStructureColumnSource, SR.CubeAttribute));
                            }
                            else
                            {
                                // When the cube cannot be resolved, the attribute checks below are
                                // skipped and no error is added for it.
                                Cube cube = BindingResolver.GetCube(parentMiningStructure, source);
                                if (cube != null)
                                {
                                    CubeAttribute cubeAttribute = BindingResolver.GetCubeAttribute(cube, cubeAttributeBinding);
                                    if (cubeAttribute == null)
                                    {
                                        errors.Add(this, ValidationSR.BindingProperty_UnknownReference(AllowedBindingsHelper.ScalarMiningStructureColumnSource, SR.CubeAttribute, cubeAttributeBinding.AttributeID));
                                    }
                                    else
                                    {
                                        // The attribute hierarchy must be enabled. The message
                                        // uses the dimension attribute's name, or an empty string
                                        // when there is none.
                                        if (!cubeAttribute.AttributeHierarchyEnabled)
                                        {
                                            DimensionAttribute attributeOrNull = cubeAttribute.AttributeOrNull;
                                            errors.Add(this, ValidationSR.MiningStructureColumn_AttributeHierarchyNotEnabled((attributeOrNull != null) ? attributeOrNull.Name : string.Empty));
                                        }
                                        // When the underlying dimension attribute is discretized,
                                        // Content must be Discretized, Discrete, Key, Key Sequence
                                        // or Key Time. For example, Content "Continuous" on a
                                        // discretized attribute adds an incompatible content
                                        // error.
                                        if (((cubeAttribute.Attribute != null) && (cubeAttribute.Attribute.DiscretizationMethod != Microsoft.AnalysisServices.DiscretizationMethod.None)) && ((((this.Content != "Discretized") && (this.Content != "Discrete")) && ((this.Content != "Key") && (this.Content != "Key Sequence"))) && (this.Content != "Key Time")))
                                        {
                                            errors.Add(this, ValidationSR.MiningStructureColumn_IncompatibleContentType(this.Content));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            errors.Add(this, ValidationSR.MiningStructureColumn_SourceCubeNeedsToBeTheSameAsForTheMiningStructure);
                        }
                    }
                    else if (this.source is MeasureBinding)
                    {
                        MeasureBinding measureBinding = (MeasureBinding) this.source;
                        if (measureBinding.MeasureID == null)
                        {
                            errors.Add(this, ValidationSR.BindingProperty_UnspecifiedReference(AllowedBindingsHelper.ScalarMiningStructureColumnSource, SR.Measure));
                        }
                        else
                        {
                            Cube cube2 = BindingResolver.GetCube(parentMiningStructure, source);
                            if ((cube2 != null) && (BindingResolver.GetMeasure(cube2, measureBinding) == null))
                            {
                                errors.Add(this, ValidationSR.BindingProperty_UnknownReference(AllowedBindingsHelper.ScalarMiningStructureColumnSource, SR.Measure, measureBinding.MeasureID));
                            }
                        }
                    }
                    else if (!(this.source is CalculatedMeasureBinding))
                    {
                        string allowedBindingTypes = Utils.GetLocalizedList(new System.Type[] { typeof(CubeAttributeBinding), typeof(MeasureBinding), typeof(CalculatedMeasureBinding) });
                        errors.Add(this, ValidationSR.BindingProperty_InvalidType(AllowedBindingsHelper.ScalarMiningStructureColumnSource, this.source.GetType().Name, allowedBindingTypes));
                    }
                }
            }
            else
            {
                DataSet sourceSchema;
                // With no Source on the column in a cube-bound structure, key columns and a name
                // column are each reported as not allowed.
                if (source is CubeDimensionBinding)
                {
                    if (this.keyColumns.Count > 0)
                    {
                        errors.Add(this, ValidationSR.MiningStructureColumn_PropertyShouldNotBeDefinedInOlapMiningStructure(AllowedBindingsHelper.ScalarMiningStructureColumnKeyColumns));
                    }
                    if (this.nameColumn != null)
                    {
                        errors.Add(this, ValidationSR.MiningStructureColumn_PropertyShouldNotBeDefinedInOlapMiningStructure(AllowedBindingsHelper.ScalarMiningStructureColumnNameColumn));
                    }
                }
                else if (source is DataSourceViewBinding)
                {
                    // In a relational structure, key columns are checked against the tables of the
                    // structure's source schema. Tables is null when no schema is loaded.
                    sourceSchema = parentMiningStructure.SourceSchema;
                    DataTableCollection tables = (sourceSchema == null) ? null : sourceSchema.Tables;
                    string str4 = null;
                    bool flag = true;
                    Utils.ValidateDataItems(errors, this, AllowedBindingsHelper.ScalarMiningStructureColumnKeyColumns, this.keyColumns, tables, out flag, out str4);
                    if (this.nameColumn != null)
                    {
                        Binding nameColumnSource = this.nameColumn.Source;
                        // The name column must have the WChar data type. This check runs even when
                        // its source is missing.
                        if (this.nameColumn.DataType != OleDbType.WChar)
                        {
                            errors.Add(this, ValidationSR.DataItem_DataType_IsUnexpected(AllowedBindingsHelper.DimensionAttributeNameColumn, this.nameColumn.DataType.ToString(), OleDbType.WChar.ToString()));
                        }
                        // The name column's source must exist and be a ColumnBinding. Any other
                        // binding type is reported with the allowed types for this property.
                        if (nameColumnSource == null)
                        {
                            errors.Add(this, ValidationSR.DataItem_Source_NotSpecified(AllowedBindingsHelper.ScalarMiningStructureColumnNameColumn));
                        }
                        else if (nameColumnSource is ColumnBinding)
                        {
                            Utils.ValidateColumnBinding(errors, this, (ColumnBinding) nameColumnSource, tables, AllowedBindingsHelper.ScalarMiningStructureColumnNameColumn, -1);
                        }
                        else
                        {
                            string str6 = Utils.GetLocalizedList(AllowedBindingsHelper.GetAllowedBindingTypes(this, AllowedBindingsHelper.ScalarMiningStructureColumnNameColumn));
                            errors.Add(this, ValidationSR.DataItem_Source_InvalidType(AllowedBindingsHelper.ScalarMiningStructureColumnNameColumn, nameColumnSource.GetType().Name, str6));
                        }
                    }
                    else if (this.keyColumns.Count > 1)
                    {
                        errors.Add(this, ValidationSR.NameColumnShouldBeDefinedIfMoreThanOneKeyColumnIsDefined);
                    }
                }
            }
            // Runs for every binding kind: a name column with Content "Key" requires Type "Text",
            // and Type may be the value derived from the first key column.
            if (((this.nameColumn != null) && ("Key" == this.Content)) && (this.Type != "Text"))
            {
                errors.Add(this, ValidationSR.MiningStructureColumn_Columns_KeyNotTextType);
            }
            // Reads the content field directly. For a non-key column whose content is neither
            // Discrete nor Discretized, a null content also enters this check.
            if (!this.isKey && ((this.content != "Discrete") && (this.content != "Discretized")))
            {
                foreach (MiningModel model in parentMiningStructure.MiningModels)
                {
                    // Algorithm names are compared case-insensitively. Only the first model that
                    // uses one of the two algorithms and references this column adds an error,
                    // because the loop breaks after it.
                    if (((string.Compare(model.Algorithm, "Microsoft_Association_Rules", true, CultureInfo.InvariantCulture) == 0) || (string.Compare(model.Algorithm, "Microsoft_Naive_Bayes", true, CultureInfo.InvariantCulture) == 0)) && (model.FindRelatedColumn(this) != null))
                    {
                        errors.Add(this, ValidationSR.MiningStructure_ContentTypeNotSupportedMessage(this.Name, this.Content));
                        break;
                    }
                }
            }
            // True only if this method added no errors since count was taken.
            return (count == errors.Count);
        }

        /// <summary>
        /// Read-only collection; editors and serialization change its items in place.
        /// </summary>
        [LocalizedCategory("PropertyCategory_General"), XmlArrayItem(typeof(string), ElementName="ClassifiedColumnID"), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_ClassifiedColumns"), ReadOnly(false), TypeConverter("Microsoft.AnalysisServices.Design.MiningStructureColumnClassifiesTypeConverter, Microsoft.AnalysisServices.Design"), Editor("Microsoft.AnalysisServices.Design.MiningModelColumnClassifiedColumnsPropertyEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        public StringCollection ClassifiedColumns =>
            this.classifiedColumnIDs;

        /// <summary>
        /// The setter stores any string unchecked. Its validity against the attribute's
        /// discretization and the algorithms is checked only in Validate.
        /// </summary>
        [TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnContentTypeConverter, Microsoft.AnalysisServices.Design"), LocalizedCategory("PropertyCategory_DataType"), XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_Content"), RefreshProperties(RefreshProperties.All)]
        public string Content
        {
            get => 
                this.content;
            set
            {
                this.content = value;
            }
        }

        /// <summary>
        /// No range check on set; zero is the declared default.
        /// </summary>
        [DefaultValue(0), TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnDiscretizationBucketsTypeConverter, Microsoft.AnalysisServices.Design"), LocalizedCategory("PropertyCategory_DataType"), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_DiscretizationBucketCount")]
        public int DiscretizationBucketCount
        {
            get => 
                this.discretizationBucketCount;
            set
            {
                this.discretizationBucketCount = value;
            }
        }

        [LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_DiscretizationMethod"), LocalizedCategory("PropertyCategory_DataType"), XmlElement(IsNullable=false), TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnDiscretizationMethodTypeConverter, Microsoft.AnalysisServices.Design")]
        public string DiscretizationMethod
        {
            get => 
                this.discretizationMethod;
            set
            {
                this.discretizationMethod = value;
            }
        }

        [XmlElement(IsNullable=false), TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnDistributionTypeConverter, Microsoft.AnalysisServices.Design"), LocalizedCategory("PropertyCategory_General"), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_Distribution")]
        public string Distribution
        {
            get => 
                this.distribution;
            set
            {
                this.distribution = value;
            }
        }

        /// <summary>
        /// Changing this value changes the lists returned by GetAvailableContentType and the Usage
        /// of derived columns.
        /// </summary>
        [LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_IsKey"), DefaultValue(false), LocalizedCategory("PropertyCategory_General"), TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnUsageTypeConverter, Microsoft.AnalysisServices.Design"), RefreshProperties(RefreshProperties.All)]
        public bool IsKey
        {
            get => 
                this.isKey;
            set
            {
                this.isKey = value;
            }
        }

        /// <summary>
        /// Read-only collection. Its first item's DataType supplies Type until Type is set
        /// explicitly.
        /// </summary>
        [MergableProperty(false), XmlArray, LocalizedCategory("PropertyCategory_General"), TypeConverter("Microsoft.AnalysisServices.Design.KeyColumnsTypeConverter, Microsoft.AnalysisServices.Design"), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_KeyColumns"), XmlArrayItem(typeof(DataItem), ElementName="KeyColumn")]
        public DataItemCollection KeyColumns =>
            this.keyColumns;

        [XmlArray, TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnModelingFlagsTypeConverter, Microsoft.AnalysisServices.Design"), LocalizedCategory("PropertyCategory_General"), XmlArrayItem("ModelingFlag"), ReadOnly(false), Editor("Microsoft.AnalysisServices.Design.MiningModelColumnModelingFlagsPropertyEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor)), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_ModelingFlags")]
        public StringCollection ModelingFlags =>
            this.modelingFlags;

        /// <summary>
        /// ChangeValue receives this column as owner, together with the old and new items.
        /// </summary>
        [MergableProperty(false), XmlElement(IsNullable=false), TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design"), Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor)), DefaultValue((string) null), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_NameColumn")]
        public DataItem NameColumn
        {
            get => 
                this.nameColumn;
            set
            {
                this.nameColumn = DataItem.ChangeValue(this, this.nameColumn, value);
            }
        }

        /// <summary>
        /// Resolves the column's Source to the model object it refers to. Under a MiningStructure
        /// with a cube dimension source, it looks up a cube attribute in SourceCubeDimension or a
        /// measure in SourceCube. Under a TableMiningStructureColumn with a SourceMeasureGroup, it
        /// resolves through the parent database. In every other case, including calculated measure
        /// bindings, it returns null.
        /// </summary>
        internal ModelComponent SourceObject
        {
            get
            {
                if (this.source != null)
                {
                    IModelComponent parent = base.Parent;
                    if (parent is MiningStructure)
                    {
                        MiningStructure structure = (MiningStructure) parent;
                        if (structure.Source is CubeDimensionBinding)
                        {
                            if (this.source is CubeAttributeBinding)
                            {
                                return BindingResolver.GetCubeAttribute(structure.SourceCubeDimension, (CubeAttributeBinding) this.source);
                            }
                            if (this.source is MeasureBinding)
                            {
                                return BindingResolver.GetMeasure(structure.SourceCube, (MeasureBinding) this.source);
                            }
                        }
                    }
                    else if (parent is TableMiningStructureColumn)
                    {
                        TableMiningStructureColumn column = (TableMiningStructureColumn) parent;
                        if (column.SourceMeasureGroup != null)
                        {
                            if (this.source is CubeAttributeBinding)
                            {
                                return BindingResolver.GetCubeAttribute(BindingResolver.GetCube(column.ParentDatabase, column.SourceMeasureGroup), (CubeAttributeBinding) this.source);
                            }
                            if (this.source is MeasureBinding)
                            {
                                // If the measure group cannot be resolved, control falls through
                                // to the final null.
                                MeasureGroup measureGroup = BindingResolver.GetMeasureGroup(column.ParentDatabase, column.SourceMeasureGroup);
                                if (measureGroup != null)
                                {
                                    return measureGroup.Measures.Find(((MeasureBinding) this.source).MeasureID);
                                }
                            }
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Typed as TranslationCollection but backed by the AttributeTranslationCollection created
        /// in Initialize. Browsable(false) hides it from property grids.
        /// </summary>
        [XmlArrayItem(typeof(Translation), ElementName="Translation"), Browsable(false)]
        public TranslationCollection Translations =>
            this.translations;

        [TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnTypeTypeConverter, Microsoft.AnalysisServices.Design"), XmlElement(IsNullable=false), RefreshProperties(RefreshProperties.All), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_Type"), LocalizedCategory("PropertyCategory_DataType")]
        public string Type
        {
            // Until the setter runs, each read with key columns present overwrites the type field
            // with the type mapped from the first key column's DataType. With no key columns and
            // no explicit value, the field's default of null is returned.
            get
            {
                if (!this.isColumnTypeSet && (this.keyColumns.Count > 0))
                {
                    this.type = MiningStructureColumnTypes.GetColumnType(this.keyColumns[0].DataType);
                }
                return this.type;
            }
            set
            {
                // Any assignment, null included, marks the type as explicit, so later key column
                // changes no longer affect Type.
                this.isColumnTypeSet = true;
                this.type = value;
            }
        }

        /// <summary>
        /// ReadOnly(true) limits editing in property grids only; code can still assign the binding
        /// through the setter.
        /// </summary>
        [XmlElement(IsNullable=false), LocalizedDescription("PropertyDescription_ScalarMiningStructureColumn_Source"), TypeConverter("Microsoft.AnalysisServices.Design.BindingTypeConverter, Microsoft.AnalysisServices.Design"), ReadOnly(true), MergableProperty(false)]
        public Binding Source
        {
            get => 
                this.source;
            set
            {
                this.source = Binding.ChangeValue(this, this.source, value);
            }
        }
    }
}
