using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using Microsoft.AnalysisServices.XmlaSerialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// <para>Represents a column within a mining model.
    /// <para>A model column represents an unrestricted view of the data from a mining structure column.</para>
    /// <para>A model column must include a reference to its source column.</para>
    /// <para>A model column has an indicator of the usage of the column, i.e. how the algorithm uses it but this member is ignored</para>
    /// <para>when a parse error occurs. The usage is inferred by the algorithm from the source column type stored in  the</para>
    /// <para>structure.</para>
    /// <para>You should not create or modify  mining model objects stored in Analysis Services instance. If you do, </para>
    /// <para>you may render them unusable and potentially cause your Analysis Services projects or server to stop functioning or stop loading.</para>
    /// </summary>
    [Guid("686D369C-BFD1-4d56-8A2C-C7041904167B")]
    [TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnTypeConverter, Microsoft.AnalysisServices.Design")]
    [Designer("Microsoft.AnalysisServices.Design.MiningModelColumnDesigner, Microsoft.AnalysisServices.Design", typeof(IDesigner))]
    public sealed class MiningModelColumn : NamedComponent, ICloneable
    {
        private MiningModelColumnCollection columns;
        private string filter;
        private StringCollection modelingFlags;
        private string sourceColumnID;
        private TranslationCollection translations;
        private string usage;

        /// <summary>
        /// Constructor for MiningModelColumn object.
        /// </summary>
        public MiningModelColumn() : base()
        {
            // This must stay equal to the DefaultValue on Usage. The XML serializer omits Usage
            // when it equals that value, and on reading, the missing element leaves whatever this
            // constructor set.
            this.usage = XMLConstants.UsageInput;
            this.modelingFlags = new StringCollection();
            Initialize();
        }

        /// <summary>
        /// Constructor for MiningModelColumn object.
        /// </summary>
        /// <param name="name">The name of the instance.</param>
        /// <param name="id">The id of the instance.</param>
        public MiningModelColumn(string name, string id)
            : base(name, id)
        {
            // This must match the DefaultValue on Usage for the same reason as in the
            // parameterless constructor.
            this.usage = XMLConstants.UsageInput;
            this.modelingFlags = new StringCollection();
            Initialize();
        }

        /// <summary>
        /// Clone the object <see cref="MiningModelColumn"/>.
        /// </summary>
        /// <returns>Newly created deep copy clone of the original instance.</returns>
        public MiningModelColumn Clone()
        {
            // Both Clone paths go through CopyTo on a fresh instance, so anything CopyTo does not
            // copy is also absent from clones.
            return (MiningModelColumn)CopyTo(new MiningModelColumn());
        }

        /// <summary>
        /// Copy to another MiningModelColumn.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public MiningModelColumn CopyTo(MiningModelColumn obj)
        {
            // The target's collections already exist because its constructor ran Initialize.
            // Translations, nested columns and modeling flags are copied into them rather than
            // replaced.
            base.CopyTo(obj);
            obj.SourceColumnID = this.SourceColumnID;
            obj.Usage = this.Usage;
            this.Translations.CopyTo(obj.Translations);
            this.Columns.CopyTo(obj.Columns);
            Utils.Copy(this.ModelingFlags, obj.ModelingFlags);
            obj.Filter = this.Filter;
            return obj;
        }

        /// <summary>
        /// Initializes the MiningModelColumn by creating all the collections
        /// </summary>
        private void Initialize()
        {
            this.translations = new TranslationCollection(this);
            this.columns = new MiningModelColumnCollection(this);
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.CopyTo(new MiningModelColumn());
        }

        #endregion

        /// <summary>
        /// <para>Returns True if the object and all its descendants are valid.</para>
        /// <para>If false is returned the ValidationErrorList object is populated with descriptive warning and error messages.</para>
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="includeDetailedErrors"></param>
        /// <param name="serverEdition"></param>
        /// <returns></returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            // A base failure returns false at once, so the column-specific checks run only when
            // the base checks pass.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition)) return false;

            // The errors collection may already hold entries for other objects. Validity depends
            // only on whether this call added any. For example, 3 entries on entry and 4 on exit
            // gives false.
            int originalCount = errors.Count;

            MiningModel model = this.ParentMiningModel;

            // This is null both when the ID does not resolve and when there is no parent
            // structure, so a detached column always gets the invalid-reference error below.
            MiningStructureColumn sourceColumn = this.SourceColumnOrNull;

            // This is reported as an error, but the remaining checks still run.
            if (Utils.IsStandardEdition(serverEdition) && this.Translations.Count > 0)
            {
                errors.Add(this, ValidationSR.Translation_NotAllow);
            }
            if (sourceColumn == null)
            {
                errors.Add(this, ValidationSR.ReferenceIsInvalid(SR.MiningStructureColumn, this.sourceColumnID, XMLConstants.XMLEL_SourceColumnID));
            }
            else if (sourceColumn is ScalarMiningStructureColumn)
            {
                // A scalar source allows neither nested columns nor a filter; each violation is
                // reported separately.
                if (this.columns.Count > 0)
                {
                    errors.Add(this, ValidationSR.MiningModelColumn_NoNestedColumnShouldBeDefinedBecauseSourceIsScalar);
                }
                if (!string.IsNullOrEmpty(this.Filter))
                {
                    errors.Add(this, ValidationSR.MiningModelColumn_NoFilterShouldBeDefinedBecauseSourceIsScalar);
                }
            }
            else if (sourceColumn is TableMiningStructureColumn)
            {
                // A table source needs at least one nested column whose Usage is Key, compared
                // case-insensitively, so an empty Columns collection fails. Each nested column
                // must also reference a scalar column inside that table.
                bool keyFound = false;
                MiningStructureColumn nestedSourceColumn;
                foreach (MiningModelColumn nestedColumn in columns)
                {
                    nestedSourceColumn = nestedColumn.SourceColumnOrNull;
                    if (string.Compare(nestedColumn.Usage, XMLConstants.UsageKey, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        keyFound = true;
                    }
                    if (nestedSourceColumn == null)
                    {
                        errors.Add(nestedColumn, ValidationSR.ReferenceIsInvalid(SR.MiningStructureColumn, nestedColumn.sourceColumnID, XMLConstants.XMLEL_SourceColumnID));
                    }
                    else if (!(nestedSourceColumn is ScalarMiningStructureColumn))
                    {
                        errors.Add(nestedColumn, ValidationSR.MiningModelColumn_UnexpectedType(nestedSourceColumn.GetType().Name, typeof(ScalarMiningStructureColumn).Name));
                    }
                }
                if (!keyFound)
                {
                    errors.Add(this, ValidationSR.MiningModelColumn_Columns_KeyNotDefined);
                }
            }
            return originalCount == errors.Count;
        }

        // Properties
        #region Properties

        /// <summary>
        /// Hierarchical columns. This collection contains MiningModelColumn objects.
        /// </summary>
        [XmlArrayItem(typeof(MiningModelColumn), ElementName = XMLConstants.XMLEL_Column)]
        [Browsable(false)]
        public MiningModelColumnCollection Columns
        {
            get { return this.columns; }
        }
        /// <summary>
        /// Which member from Source column or from Source table is to be used
        /// </summary>
        [System.Xml.Serialization.XmlElement(Namespace = "http://schemas.microsoft.com/analysisservices/2008/engine/100/100")]
        [Editor("Microsoft.AnalysisServices.Design.FilterPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_MiningModel_NestedTable_Filter")]
        [DefaultValue(null)]
        [TypeConverter(typeof(System.ComponentModel.StringConverter))]
        public string Filter
        {
            // A filter is only allowed when the source is a table column; Validate reports a
            // scalar-sourced column with a non-empty filter.
            get { return this.filter; }
            set { this.filter = value; }
        }

        internal bool HasPredictableColumn
        {
            get
            {
                // Only direct nested columns are checked, not deeper levels, and an empty
                // collection gives false.
                foreach (MiningModelColumn column in this.Columns)
                {
                    if (column.IsPredictable) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// true if ColumnUsageEnum.Key
        /// </summary>
        internal bool IsKey
        {
            // The match is case-insensitive and culture-invariant, and a null usage gives false.
            get { return string.Compare(this.usage, XMLConstants.UsageKey, true, System.Globalization.CultureInfo.InvariantCulture) == 0; }
        }
        /// <summary>
        /// true if either ColumnUsageEnum.Predict or ColumnUsageEnum.PredictOnly
        /// </summary>
        internal bool IsPredictable
        {
            get
            {
                // Predict or PredictOnly both count, in any letter case, and a null usage gives
                // false.
                if (string.Compare(this.usage, XMLConstants.UsagePredict, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
                return (string.Compare(this.usage, XMLConstants.UsagePredictOnly, true, System.Globalization.CultureInfo.InvariantCulture) == 0);
            }
        }
        /// <summary>
        /// Collection of flags like Boolean, Discrete and Content detector algorithm may depend on. 
        /// The flags in this collection are in use only when the algorithm can not infer the flag from the table definition 
        /// and they overwritten them only when parsing errors occur.
        ///     KEY      = Key,Digit
        ///     KEY TIME = Key,Time,Digit
        ///     ORDERED  = Ordered,Digit
        ///     CYCLICAL = Cyclical,Digit
        /// </summary>
        [Editor("Microsoft.AnalysisServices.Design.MiningModelColumnModelingFlagsPropertyEditor, Microsoft.AnalysisServices.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [LocalizedDescription("PropertyDescription_MiningModelColumn_ModelingFlags")]
        [LocalizedCategory("PropertyCategory_Basic")]
        [TypeConverter("Microsoft.AnalysisServices.Design.MiningModelColumnModelingFlagsTypeConverter, Microsoft.AnalysisServices.Design")]
        [XmlArray]
        [XmlArrayItem("ModelingFlag")]
        [ReadOnly(false)]
        public StringCollection ModelingFlags
        {
            get { return this.modelingFlags; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Database ParentDatabase
        {
            get
            {
                MiningStructure miningStructure = this.ParentMiningStructureOrNull;
                if (miningStructure != null) return miningStructure.Parent;
                return null;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public MiningModel ParentMiningModel
        {
            get
            {
                IModelComponent parentComponent = this.Parent;
                if (parentComponent == null)
                {
                    return null;
                }
                // This walks up through nested columns until a MiningModel is reached. Any parent
                // that is not a MiningModel is cast to MiningModelColumn. The result is null if
                // the chain ends without a parent.
                if (parentComponent is MiningModel)
                {
                    return (MiningModel)parentComponent;
                }
                return ((MiningModelColumn)parentComponent).ParentMiningModel;
            }
        }

        /// <summary>
        /// The MiningStructure object that contains this MiningModelColumn object.
        /// This is an alias for ParentMiningStructureOrNull.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public MiningStructure ParentMiningStructure
        {
            get
            {
                return this.ParentMiningStructureOrNull;
            }
        }

        internal MiningStructure ParentMiningStructureOrException
        {
            get
            {
                IModelComponent parent = this.Parent;
                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(MiningStructure));
                // This recurses through nested columns and throws as soon as some level has no
                // parent, whereas ParentMiningStructureOrNull returns null.
                if (parent is MiningModelColumn)
                {
                    return ((MiningModelColumn)parent).ParentMiningStructureOrException;
                }
                return ((MiningModel)parent).ParentOrException;
            }
        }

        internal MiningStructure ParentMiningStructureOrNull
        {
            get
            {
                IModelComponent parent = this.Parent;
                if (parent == null) return null;
                if (parent is MiningModelColumn)
                {
                    return ((MiningModelColumn)parent).ParentMiningStructureOrNull;
                }
                return ((MiningModel)parent).ParentOrNull;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Server ParentServer
        {
            get
            {
                MiningStructure miningStructure = this.ParentMiningStructureOrNull;
                if (miningStructure != null) return miningStructure.ParentServer;
                return null;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public MiningStructureColumn SourceColumn
        {
            get
            {
                // When an ID is set this uses the throwing lookup, so a detached column raises an
                // exception instead of returning null. Only a null ID yields null.
                if (this.sourceColumnID != null) return this.SourceColumnOrException;
                return null;
            }
        }

        /// <summary>
        /// <para>By default it's the same as   ParentOrException.Columns[ColumnID]</para>
        /// <para>but it can be different when two or more mining models are merged.</para>
        /// <para>Mixed cases are not supported: you cannot have two models with scalar and table column having same ID.</para>
        /// <para>Two tables having the same ID are allowed, although it's not useful for mining models to have many nested tables.</para>
        /// </summary>
        [LocalizedDescription("PropertyDescription_MiningModelColumn_SourceColumnID")]
        [ReadOnly(true)]
        [LocalizedCategory("PropertyCategory_Basic")]
        [XmlElement(IsNullable = false)]
        public string SourceColumnID
        {
            get { return this.sourceColumnID; }
            set
            {
                // The value is stored through Utils.Trim, so reading it back may not return the
                // exact string assigned.
                this.sourceColumnID = Utils.Trim(value);
            }
        }

        internal MiningStructureColumn SourceColumnOrException
        {
            get
            {
                MiningStructure parent = this.ParentMiningStructureOrException;
                IModelComponent parentComponent = this.Parent;
                // A top-level column resolves against the structure's columns. A nested column
                // resolves inside the table column named by its parent's SourceColumnID, which is
                // looked up among the structure's top-level columns, so only one level of nesting
                // is resolved.
                if (parentComponent is MiningModel)
                {
                    return parent.Columns[this.sourceColumnID];
                }
                else
                {
                    TableMiningStructureColumn tableColumn = (TableMiningStructureColumn)parent.Columns[((MiningModelColumn)parentComponent).SourceColumnID];
                    return tableColumn.Columns[this.sourceColumnID];
                }
            }
        }

        internal MiningStructureColumn SourceColumnOrNull
        {
            get
            {
                MiningStructure parent = this.ParentMiningStructureOrNull;
                IModelComponent parentComponent = this.Parent;
                // This check runs before the lookups, so a detached column returns null.
                if (parent == null) return null;
                if (parentComponent is MiningModel)
                {
                    return parent.Columns.Find(this.sourceColumnID);
                }
                else
                {
                    TableMiningStructureColumn tableColumn = parent.Columns.Find(((MiningModelColumn)parentComponent).SourceColumnID) as TableMiningStructureColumn;
                    if (tableColumn == null) return null;
                    return tableColumn.Columns.Find(this.sourceColumnID);
                }
            }
        }

        [Browsable(false)]
        [XmlArrayItem(typeof(Translation), ElementName = XMLConstants.XMLEL_Translation)]
        public TranslationCollection Translations
        {
            get { return this.translations; }
        }

        /// <summary>
        /// <para>This is not exposed in the later versions of the XML data mining schema. But it's not ignored by current algorithms during</para>
        /// <para> parse errors.</para>
        /// </summary>
        [LocalizedDescription("PropertyDescription_MiningModelColumn_Usage")]
        [LocalizedCategory("PropertyCategory_Basic")]
        [TypeConverter("Microsoft.AnalysisServices.Design.DerivedMiningModelColumnUsageTypeConverter, Microsoft.AnalysisServices.Design")]
        [DefaultValue(XMLConstants.UsageInput)]
        [XmlElement(IsNullable = false)]
        public string Usage
        {
            get { return this.usage; }
            set { this.usage = value; }
        }
        #endregion
    }
}
