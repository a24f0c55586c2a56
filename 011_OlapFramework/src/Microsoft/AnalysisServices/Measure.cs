#region Using directives

using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.OleDb;
using System.Drawing.Design;

#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents a measure of a cube using the Analysis Services Database. 
    /// </summary>
    /// <remarks>
    /// Measures can be <see cref="Visible" /> (available to client applications) or hidden. You can also create display folders to manage your measures.
    /// </remarks>
    [Guid("0BFFF8F1-34F2-4408-8218-29E5D6E66014")]
    [Designer("Microsoft.AnalysisServices.Design.MeasureDesigner, Microsoft.AnalysisServices.Design, PublicKeyToken=89845dcd8080cc91")]
    public sealed class Measure : NamedComponent, System.ICloneable
    {
        // Serialize fields in the same order as Yukon, whereever possible. New properties should be serialized at the end.

        private AggregationFunction aggregateFunction;
        private string backColor;
        private MeasureDataType dataType;
        private string displayFolder;
        private string fontFlags;
        private string fontName;
        private string fontSize;
        private string foreColor;
        private string formatString;
        private string measureExpression;
        private DataItem source;
        private TranslationCollection translations;
        private bool visible;

        /// <summary>
        /// Initializes a new instance of the Measure class.
        /// </summary>
        public Measure()
        {
            // set default values for any bindings, bools, enums that should not have a null, false or 0 default
            this.dataType = MeasureDataType.Inherited;
            this.visible = true;

            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the Measure class with a given name.
        /// </summary>
        /// <param name="name">The name of the measure.</param>
        public Measure(string name)
            : base(name)
        {
            // set default values for any bindings, bools, enums that should not have a null, false or 0 default
            this.dataType = MeasureDataType.Inherited;
            this.visible = true;

            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the Measure class with a given name and ID.
        /// </summary>
        /// <param name="name">The name of the measure.</param>
        /// <param name="id">The id of the measure.</param>
        public Measure(string name, string id)
            : base(name, id)
        {
            // set default values for any bindings, bools, enums that should not have a null, false or 0 default
            this.dataType = MeasureDataType.Inherited;
            this.visible = true;

            this.Initialize();
        }

        /// <summary>
        /// Runs before the measure is removed from its group. It drops this measure's entries from
        /// every perspective of the owning cube. It also drops measures in other cubes of the same
        /// database that are bound back to this measure, so no reference to the removed ID is left
        /// behind.
        /// </summary>
        protected internal override void BeforeRemove(bool cleanUp)
        {
            // Drop measures for perspectives.
            MeasureGroup measureGroup = this.Parent;
            // A measure with no group, a group with no cube, or a cube with no database skips the
            // matching part of the cleanup. Detached measures can be removed without error.
            if (measureGroup != null)
            {
                Cube cube = measureGroup.ParentOrNull;
                if (cube != null)
                {
                    // The IDs are read once up front and used as the match keys for every
                    // perspective and cube in the loops below.
                    string measureGroupId = measureGroup.ID;
                    string measureId = this.ID;

                    foreach (Perspective perspective in cube.Perspectives)
                    {
                        // Only perspectives that include this measure's group hold an entry for
                        // it. Perspectives without that group are left untouched.
                        PerspectiveMeasureGroup perspectiveMeasureGroup = perspective.MeasureGroups.Find(measureGroupId);
                        if (perspectiveMeasureGroup != null)
                        {
                            perspectiveMeasureGroup.Measures.Remove(measureId, true, false);
                        }
                    }

                    // Drop measure bindings in measure groups from other cubes that point to this measure.
                    Database database = cube.ParentOrNull;
                    // The cross-cube pass needs the database to enumerate sibling cubes. Without
                    // one, only the perspective cleanup above takes effect.
                    if (database != null)
                    {
                        string cubeId = cube.ID;

                        foreach (Cube otherCube in database.Cubes)
                        {
                            // The owning cube is skipped. Its own measure groups are not scanned
                            // here, only groups in other cubes.
                            if (object.ReferenceEquals(otherCube, cube))
                            {
                                continue;
                            }
                            foreach (MeasureGroup otherMeasureGroup in otherCube.MeasureGroups)
                            {
                                MeasureGroupBinding mgBinding = otherMeasureGroup.Source;
                                // A group counts as linked to this one only when its DataSourceID
                                // is "." and both CubeID and MeasureGroupID match this cube and
                                // group. Groups that match on IDs but carry any other DataSourceID
                                // are kept as they are.
                                if (mgBinding != null && mgBinding.DataSourceID == "." && Utils.AreIDsEqual(mgBinding.CubeID, cubeId) && Utils.AreIDsEqual(mgBinding.MeasureGroupID, measureGroupId))
                                {
                                    MeasureCollection measures = otherMeasureGroup.Measures;
                                    // The loop walks backwards because RemoveAt shifts later items
                                    // down. With a forward walk, removing index 2 of 5 would move
                                    // the old index 3 into slot 2, and that item would be skipped.
                                    for (int i = measures.Count - 1; i >= 0; i -= 1)
                                    {
                                        DataItem source = measures[i].Source;
                                        if (source != null)
                                        {
                                            Binding binding = source.Source;
                                            MeasureBinding mBinding;
                                            // Only measures whose source binding is a
                                            // MeasureBinding with this measure's ID are removed.
                                            // Measures with a missing source, a null binding or
                                            // any other binding type stay in the linked group.
                                            if (binding is MeasureBinding && Utils.AreIDsEqual((mBinding = (MeasureBinding)binding).MeasureID, measureId))
                                            {
                                                measures.RemoveAt(i);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies  the  property values of the current instance to another measure object.
        /// </summary>
        /// <returns>A new measure object.</returns>
        /// <remarks>
        /// Calls the method CopyTo with a new measure object.
        /// </remarks>
        public Measure Clone()
        {
            // The clone starts from a default Measure, so anything CopyTo does not set keeps the
            // constructor defaults.
            return (Measure)this.CopyTo(new Measure());
        }

        /// <summary>
        /// Copies all the measure's property values to another measure object.
        /// </summary>
        /// <param name="obj">A measure object to copy the property values to.</param>
        /// <returns>A measure object with the copied properties.</returns>
        public Measure CopyTo(Measure obj)
        {
            // Base properties are copied first, then the measure-specific ones.
            base.CopyTo(obj);

            obj.AggregateFunction = this.AggregateFunction;
            obj.DataType = this.DataType;
            // The existing target Source is handed to DataItem.CopyTo along with this Source. The
            // result is assigned through the Source setter, so DataItem.ChangeValue runs for the
            // clone as well.
            obj.Source = DataItem.CopyTo(this.Source, obj.Source);
            obj.Visible = this.Visible;
            obj.MeasureExpression = this.MeasureExpression;
            obj.DisplayFolder = this.DisplayFolder;
            obj.FormatString = this.FormatString;

            obj.BackColor = this.BackColor;
            obj.ForeColor = this.ForeColor;
            obj.FontName = this.FontName;
            obj.FontSize = this.FontSize;
            obj.FontFlags = this.FontFlags;

            // Translations are copied into the target's existing collection, which every
            // constructor creates through Initialize.
            this.Translations.CopyTo(obj.Translations);

            return obj;
        }

        /// <summary>
        /// Initializes the measure's internal values.
        /// </summary>
        private void Initialize()
        {
            // Every constructor calls this, so Translations is never null on a constructed
            // measure. Validate and CopyTo read it without a null check.
            this.translations = new TranslationCollection(this);
        }

        // Explicit implementation rather than:
        // public object Clone() ..., so that the type-specific public version
        // Clone() is the Intellesense default.

        object System.ICloneable.Clone()
        {
            return this.CopyTo(new Measure());
        }

        /// <summary>
        /// Verifies whether the measure has all required property values set and checks the values for allowed ranges.
        /// </summary>
        /// <param name="errors">A measure collection type list to contain the validation results.</param>
        /// <param name="includeDetailedErrors">Indicates whether to include detailed error messages in the validation results.  The flag that controls detailed error messages is considered "chatty" because, if you request the error messages, it may take a long time to get the results.</param>
        /// <param name="serverEdition">Specifies the edition of Analysis Services that hosts the metadata.</param> 
        /// <returns>Returns true if validation is successful.</returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            // The public entry point always includes the binding checks. Only internal callers can
            // turn them off.
            return this.Validate(errors, includeDetailedErrors, true /* validateBindings */, serverEdition);
        }

        /// <summary>
        /// Returns true only when the base checks pass and this method adds no errors of its own.
        /// Errors already in the collection before the call do not affect the result.
        /// </summary>
        internal bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, bool validateBindings, ServerEdition serverEdition)
        {
            // When the base checks fail, none of the measure-specific checks run, so their errors
            // are never reported in the same pass.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }

            // The count is taken after the base checks, so the final comparison only looks at
            // errors added below.
            int originalCount = errors.Count;

            // Feature restrictions that apply to Standard Edition only.
            if (Utils.IsStandardEdition(serverEdition))
            {
                // AggregateFunctions not supported.
                if (this.IsSemiadditive &&
                    this.aggregateFunction != AggregationFunction.LastChild)
                {
                    // On Standard Edition semiadditive functions other than LastChild are
                    // rejected. A measure using FirstChild, for example, gets an error
                    // here.
                    errors.Add(
                        this,
                        ValidationSR.Measure_AggregateFunctionNotAllow(this.AggregateFunction.ToString()));
                }

                // Translations not supported.
                if (this.Translations.Count > 0)
                {
                    // On Standard Edition any translation is an error, even a single one.
                    errors.Add(
                        this,
                        ValidationSR.Translation_NotAllow);
                }
            }

            // Verify source.
            if (this.source == null)
            {
                // A missing source is reported only when bindings are validated. An internal call
                // with validateBindings false accepts a measure without a source.
                if (validateBindings)
                    errors.Add(this, ValidationSR.SourceIsMissing);
            }
            else
            {
                // Checking for UnkownMemeber value
                if (this.source.NullProcessing == NullProcessing.UnknownMember)
                {
                    // UnknownMember and Error are rejected as null-processing values for a measure
                    // source. This check runs whether or not bindings are validated.
                    errors.Add(
                        this,
                        ValidationSR.Measure_Source_ValueNotSupportedForNullProcessing(NullProcessing.UnknownMember.ToString(), DataItem.NullProcessingPropertyName));
                }

                // Checking for Error value
                if (this.source.NullProcessing == NullProcessing.Error)
                {
                    errors.Add(
                        this,
                        ValidationSR.Measure_Source_ValueNotSupportedForNullProcessing(NullProcessing.Error.ToString(), DataItem.NullProcessingPropertyName));
                }

                // A DataItem with no inner binding counts as missing, the same as a null source.
                if (validateBindings)
                {
                    if (source.Source == null)
                    {
                        errors.Add(this, ValidationSR.SourceIsMissing);
                    }
                }
            }

            // Verify the combination of AggregateFunction and DataType.
            if (this.aggregateFunction == AggregationFunction.DistinctCount)
            {
                // DistinctCount needs a numeric type. With Inherited, the type comes from the
                // source's DataType, and a missing source fails the check too. Otherwise the
                // MeasureDataType value is cast straight to OleDbType, so the check depends on the
                // two enums sharing numeric values.
                if (this.dataType == MeasureDataType.Inherited)
                {
                    if (this.source == null || DataItem.IsNumericType(this.source.DataType) == false)
                    {
                        errors.Add(
                            this,
                            ValidationSR.Measure_DistinctCountRequiresNumericDataType);
                    }
                }
                else if (DataItem.IsNumericType((OleDbType)this.dataType) == false)
                {
                    errors.Add(
                        this,
                        ValidationSR.Measure_DistinctCountRequiresNumericDataType);
                }
            }

            // Equal counts mean this method added nothing, even if the collection already held
            // errors from earlier callers.
            return (originalCount == errors.Count);
        }

        /// <summary>
        /// Gets or sets the aggregation function.
        /// </summary>
        /// <value>The aggregation function.</value>
        [DefaultValue(AggregationFunction.Default)]
        [LocalizedDescription("PropertyDescription_Measure_AggregateFunction")]
        [LocalizedCategory("PropertyCategory_Advanced")]
        public AggregationFunction AggregateFunction
        {
            get { return this.aggregateFunction; }
            set { this.aggregateFunction = value; }
        }

        /// <summary>
        /// Gets or sets the background color of the measure as an Hypertext Markup Language color.
        /// </summary>
        /// <value>The background color of the measure.</value>
        /// <remarks>Unused.</remarks>
        [XmlElement(IsNullable = false)]
        [Editor("Microsoft.AnalysisServices.Design.MDXUITypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [LocalizedCategory("PropertyCategory_Advanced")]
        [Browsable(false)]
        public string BackColor
        {
            get { return this.backColor; }
            set { this.backColor = value; }
        }

        /// <summary>
        /// Gets or sets the data type of the measure.
        /// </summary>
        /// <value>The data type of the measure.</value>
        [DefaultValue(MeasureDataType.Inherited)]
        [LocalizedDescription("PropertyDescription_Measure_DataType")]
        [LocalizedCategory("PropertyCategory_Advanced")]
        public MeasureDataType DataType
        {
            get { return this.dataType; }
            set { this.dataType = value; }
        }

        /// <summary>
        /// Gets or sets the measure's display folders path.
        /// </summary>
        /// <value>An  empty string unless the measure has been added to a display folder; Otherwise, a string containing the path to the display folder.
        /// </value>
        /// <remarks> If the path is not empty, display folders are specified with '\' as the separator character.</remarks>
        [XmlElement(IsNullable = false)]
        [LocalizedDescription("PropertyDescription_Measure_DisplayFolder")]
        [LocalizedCategory("PropertyCategory_Advanced")]
        [TypeConverter("Microsoft.AnalysisServices.Design.DisplayFolderConverter, Microsoft.AnalysisServices.Design")]
        public string DisplayFolder
        {
            get { return this.displayFolder; }
            // The value is stored after Utils.Trim, so reading it back can differ from what was
            // assigned.
            set { this.displayFolder = Utils.Trim(value); }
        }

        /// <summary>
        /// Gets or sets font attributes.
        /// </summary>
        /// <value>The font attributes of the measure.</value>
        /// <remarks> Unused.</remarks>
        [Editor("Microsoft.AnalysisServices.Design.MDXUITypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [LocalizedCategory("PropertyCategory_Advanced")]
        [XmlElement(IsNullable = false)]
        [Browsable(false)]
        public string FontFlags
        {
            get { return this.fontFlags; }
            set { this.fontFlags = value; }
        }

        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        /// <value>The name of the measure's font.</value>
        /// <remarks>Unused..</remarks>
        [XmlElement(IsNullable = false)]
        [Editor("Microsoft.AnalysisServices.Design.MDXUITypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [LocalizedCategory("PropertyCategory_Advanced")]
        [Browsable(false)]
        public string FontName
        {
            get { return this.fontName; }
            set { this.fontName = value; }
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>The font size of the measure.</value>
        /// <remarks>Unused.</remarks>
        [XmlElement(IsNullable = false)]
        [Editor("Microsoft.AnalysisServices.Design.MDXUITypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [LocalizedCategory("PropertyCategory_Advanced")]
        [Browsable(false)]
        public string FontSize
        {
            get { return this.fontSize; }
            set { this.fontSize = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color of the measure as an Hypertext Markup Language color.
        /// </summary>
        /// <value>The foreground color of the measure.</value>
        /// <remarks>Unused.</remarks>
        [XmlElement(IsNullable = false)]
        [Editor("Microsoft.AnalysisServices.Design.MDXUITypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [LocalizedCategory("PropertyCategory_Advanced")]
        [Browsable(false)]
        public string ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the format string to  apply when displaying values for the measure on the client.
        /// </summary>
        /// <value>An empty string unless the measure uses formatting; otherwise, a string with the formatting information.</value>
        [XmlElement(IsNullable = false)]
        [LocalizedDescription("PropertyDescription_Measure_FormatString")]
        [LocalizedCategory("PropertyCategory_Basic")]
        [TypeConverter("Microsoft.AnalysisServices.Design.FormatStringConverter, Microsoft.AnalysisServices.Design")]
        public string FormatString
        {
            get { return this.formatString; }
            set { this.formatString = value; }
        }

        /// <summary>
        /// Gets whether metadata object is linked.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsLinked
        {
            // A measure that is not in a group reports false rather than throwing.
            get { return this.Parent != null ? this.Parent.IsLinked : false; }
        }

        /// <summary>
        /// True for the aggregation functions listed below. LastChild is both semiadditive and
        /// allowed on Standard Edition.
        /// </summary>
        internal bool IsSemiadditive
        {
            get
            {
                return
                    (this.aggregateFunction == AggregationFunction.ByAccount ||
                     this.aggregateFunction == AggregationFunction.AverageOfChildren ||
                     this.aggregateFunction == AggregationFunction.FirstChild ||
                     this.aggregateFunction == AggregationFunction.LastChild ||
                     this.aggregateFunction == AggregationFunction.FirstNonEmpty ||
                     this.aggregateFunction == AggregationFunction.LastNonEmpty);
            }
        }

        /// <summary>
        /// For calculated measures, gets or sets the MDX expression to compute the measure.
        /// </summary>
        /// <value>An empty string if the measure is not a calculated measure; otherwise, an expression to calculate the measure's numeric value.</value>
        [XmlElement(IsNullable = false)]
        [Editor("Microsoft.AnalysisServices.Design.MeasureExpressionTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [LocalizedDescription("PropertyDescription_Measure_MeasureExpression")]
        [LocalizedCategory("PropertyCategory_Advanced")]
        public string MeasureExpression
        {
            get { return this.measureExpression; }
            set { this.measureExpression = value; }
        }

        /// <summary>
        /// Gets the parent measure group.
        /// </summary>
        /// <value>The parent measure group.</value>
        [XmlIgnore]
        [Browsable(false)]
        public MeasureGroup Parent
        {
            get { return this.ParentOrNull; }
        }

        /// <summary>
        /// Gets the parent cube.
        /// </summary>
        /// <value>The parent cube.</value>
        [XmlIgnore]
        [Browsable(false)]
        public Cube ParentCube
        {
            get { return this.ParentCubeOrNull; }
        }

        /// <summary>
        /// Gets the parent cube.
        /// </summary>
        /// <value>The parent cube.</value>
        internal Cube ParentCubeOrException
        {
            get
            {
                IModelComponent parent;
                if ((parent = this.Parent) == null)
                {
                    // Each level is checked separately so the exception names the first missing
                    // ancestor: group, then cube.
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }
                
                if ((parent = parent.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                // The cast assumes the group's parent is a Cube. Any other parent type throws
                // InvalidCastException.
                return (Cube)parent;
            }
        }

        /// <summary>
        /// Gets the parent cube.
        /// </summary>
        /// <value>The parent cube.</value>
        internal Cube ParentCubeOrNull
        {
            get
            {
                IModelComponent parent;
                // Returns null when any ancestor is missing. Callers must handle null instead of
                // catching an exception.
                if ((parent = this.Parent ) == null || (parent = parent.Parent) == null)
                {
                    return null;
                }

                return (Cube)parent;
            }
        }

        /// <summary>
        /// Gets the parent database.
        /// </summary>
        /// <value>The parent database.</value>
        [XmlIgnore]
        [Browsable(false)]
        public Database ParentDatabase
        {
            get { return this.ParentDatabaseOrNull; }
        }

        /// <summary>
        /// Gets the parent database.
        /// </summary>
        /// <value>The parent database.</value>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent parent;
                if ((parent = this.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                if ((parent = parent.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                if ((parent = parent.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }

                return (Database)parent;
            }
        }

        /// <summary>
        /// Gets the parent database.
        /// </summary>
        /// <value>The parent database.</value>
        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent parent;
                // The chain is measure group, cube, database. A gap at any level gives null.
                if ((parent = this.Parent) == null || (parent = parent.Parent) == null || (parent = parent.Parent) == null)
                {
                    return null;
                }

                return (Database)parent;
            }
        }

        /// <summary>
        /// Gets the parent measure group.
        /// </summary>
        /// <value>The parent measure group.</value>
        internal MeasureGroup ParentOrException
        {
            get
            {
                IModelComponent parent;
                // This reads base.Parent directly instead of going through this.Parent.
                if ((parent = base.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                return (MeasureGroup)parent;
            }
        }

        /// <summary>
        /// Gets the parent measure group.
        /// </summary>
        /// <value>The parent measure group.</value>
        internal MeasureGroup ParentOrNull
        {
            // A missing parent casts to null. A parent of any other type throws
            // InvalidCastException.
            get { return (MeasureGroup)base.Parent; }
        }

        /// <summary>
        /// Gets the parent server.
        /// </summary>
        /// <value>The parent server.</value>
        [XmlIgnore]
        [Browsable(false)]
        public Server ParentServer
        {
            get { return this.ParentServerOrNull; }
        }

        /// <summary>
        /// Gets the parent server.
        /// </summary>
        /// <value>The parent server.</value>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent parent;
                if ((parent = this.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(MeasureGroup));
                }

                if ((parent = parent.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Cube));
                }

                if ((parent = parent.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }

                // The server is four levels up. Each missing level throws with the type expected
                // at that level.
                if ((parent = parent.Parent) == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }

                return (Server)parent;
            }
        }

        /// <summary>
        /// Gets the parent server.
        /// </summary>
        /// <value>The parent server.</value>
        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent parent;
                if ((parent = this.Parent) == null || (parent = parent.Parent) == null || (parent = parent.Parent) == null || (parent = parent.Parent) == null)
                {
                    return null;
                }

                return (Server)parent;
            }
        }

        /// <summary>
        /// Gets or sets the data item that returns the measure's data from the data source.
        /// </summary>
        /// <value>The data item that returns the measure's data.</value>
        [LocalizedCategory("PropertyCategory_Basic")]
        [LocalizedDescription("PropertyDescription_Measure_Source")]
        [TypeConverter("Microsoft.AnalysisServices.Design.DataItemTypeConverter, Microsoft.AnalysisServices.Design")]
        [Editor("Microsoft.AnalysisServices.Design.DataItemPropertyTypeEditor, Microsoft.AnalysisServices.Design", typeof(UITypeEditor))]
        [XmlElement(IsNullable = false)]
        [DefaultValue(null)]
        [MergableProperty(false)]
        public DataItem Source
        {
            get { return this.source; }
            // Assignments go through DataItem.ChangeValue rather than being stored directly,
            // including those made by CopyTo.
            set { this.source = DataItem.ChangeValue(this, this.source, value); }
        }

        /// <summary>
        /// Gets the collection of translations for the measure.
        /// </summary>
        /// <value>The collection of translations for the measure.</value>
        [XmlArray]
        [Browsable(false)]
        public TranslationCollection Translations
        {
            get { return this.translations; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the measure is visible to the client.
        /// </summary>
        /// <value>A Boolean indicating if the measure is visible to the client.</value>
        [DefaultValue(true)]
        [LocalizedDescription("PropertyDescription_Measure_Visible")]
        [LocalizedCategory("PropertyCategory_Advanced")]
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }
    }
}
