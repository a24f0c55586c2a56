/*
 * Builds the Analysis Services measure group dimension that links a copied cube dimension to a
 * copied measure group, and validates that configuration first. Each instance is paired with a
 * source item, and the constructor or the lazy SourceMeasureGroupDimension getter sets that
 * source's Destination back to this instance, so each side references the other. Create reads the
 * native cube and measure group through the Parent chain, so the parent measure group's native
 * object must already exist when Create runs. Validate stores a successful validation-case outcome
 * in _IsValid, and IsValid reports that stored value.
 */
using System;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    /// <summary>
    /// This class is represendation of the match type for <b>DestinationMeasureGroupDimension</b>.
    /// </summary>
    [XmlTagName("DestinationMeasureGroupDimension")]
    [Serializable]
    public class DestinationMeasureGroupDimensionItem : DestinationObjectBase, IValidatable, IDisposable
    {
        /// <summary>
        /// Native object made by Create. It is marked NonSerialized, so it is not kept across
        /// serialization, and it stays null unless a Create branch completes.
        /// </summary>
        [NonSerialized]
        private Microsoft.AnalysisServices.MeasureGroupDimension _MeasureGroupDimension;

        /// <summary>
        /// Paired source item. It may be null after the parameterless constructor until the
        /// SourceMeasureGroupDimension getter creates one.
        /// </summary>
        private SourceMeasureGroupDimensionItem _SourceMeasureGroupDimension;

        /// <summary>
        /// Set only from a validation case's outcome in Validate. Once it is true, later Validate
        /// calls return at once.
        /// </summary>
        private bool _IsValid;
        
        /// <summary>
        /// Creates <c>DestinationMeasureGroupDimensionItem</c> instance.
        /// </summary>
        public DestinationMeasureGroupDimensionItem()
        {
        }

        /// <summary>
        /// Creates <c>DestinationMeasureGroupDimensionItem</c> instance.
        /// </summary>
        /// <param name="aSource">Source measure group dimension.</param>
        public DestinationMeasureGroupDimensionItem(SourceMeasureGroupDimensionItem aSource)
        {
            // A null argument is stored as it is, and the SourceMeasureGroupDimension getter
            // replaces it with an empty source later.
            _SourceMeasureGroupDimension = aSource;
            if (_SourceMeasureGroupDimension != null)
            {
                _SourceMeasureGroupDimension.Destination = this;
            }
        }

        /// <summary>
        /// See <b>DestinationObjectBase.Source</b>.
        /// </summary>
        [XmlPropertySource]
        [XmlSave]
        protected override StructureObjectBase Source
        {
            // Going through the property instead of the field means the result is never null,
            // because the getter creates an empty source if needed.
            get { return SourceMeasureGroupDimension; }
        }

        /// <summary>
        /// See <b>IDestination</b>.
        /// </summary>
        public CreationResult Create()
        {
            try
            {
                // Looks up the destination cube's dimension by the source's CubeDimensionID. The
                // regular branch uses it to keep only attributes that the copied dimension still
                // contains.
                Microsoft.AnalysisServices.CubeDimension cubeDimension = ParentCube.Cube.Dimensions[SourceMeasureGroupDimension.Dimension.CubeDimensionID];
                Microsoft.AnalysisServices.MeasureGroup measureGroup = ParentMeasureGroup.MeasureGroup;

                // The source type chooses which native subclass is built. A type that matches no
                // case adds nothing and leaves _MeasureGroupDimension null.
                MeasureGroupDimensionItemType measureGroupDimensionItemType = SourceMeasureGroupDimension.Type;
                switch (measureGroupDimensionItemType)
                {
                    case MeasureGroupDimensionItemType.mgditManyToMany:
                        try
                        {
                            // Copies the cube dimension ID and the intermediate measure group ID
                            // from the source many-to-many dimension. If the source object is
                            // another subclass, the cast throws, the inner catch absorbs it, and
                            // nothing is added.
                            Microsoft.AnalysisServices.ManyToManyMeasureGroupDimension manyToManyMeasureGroupDimension = 
                                new Microsoft.AnalysisServices.ManyToManyMeasureGroupDimension(
                                    SourceMeasureGroupDimension.Dimension.CubeDimensionID, 
                                    ((Microsoft.AnalysisServices.ManyToManyMeasureGroupDimension)SourceMeasureGroupDimension.Dimension).MeasureGroupID);
                            manyToManyMeasureGroupDimension.DirectSlice = ((Microsoft.AnalysisServices.ManyToManyMeasureGroupDimension)SourceMeasureGroupDimension.Dimension).DirectSlice;                                                        
                            // The assignment inside Add stores the new object in the field in the
                            // same step, so MeasureGroupDimension returns it afterwards and the
                            // parent's FilterGet can read it.
                            measureGroup.Dimensions.Add(this._MeasureGroupDimension = manyToManyMeasureGroupDimension);
                        } 
                        catch (Exception) { }
                        break;

                    // Degenerate dimensions are rebuilt the same way as regular ones, as a regular
                    // measure group dimension.
                    case MeasureGroupDimensionItemType.mgditRegular:
                    case MeasureGroupDimensionItemType.mgditDegenerate:
                        try
                        {
                            Microsoft.AnalysisServices.RegularMeasureGroupDimension regularMeasureGroupDimension = new Microsoft.AnalysisServices.RegularMeasureGroupDimension(SourceMeasureGroupDimension.Dimension.CubeDimensionID);
                            foreach (Microsoft.AnalysisServices.MeasureGroupAttribute measureGroupAttribute in ((Microsoft.AnalysisServices.RegularMeasureGroupDimension)SourceMeasureGroupDimension.Dimension).Attributes)
                            {
                                // An attribute is copied only when its hierarchy is enabled and
                                // the destination cube dimension still contains it. For example,
                                // with source attributes A (enabled and present), B (disabled) and
                                // C (absent from the cube dimension), only A is added, and its
                                // Type is copied.
                                if (measureGroupAttribute.Attribute.AttributeHierarchyEnabled && cubeDimension.Attributes.Contains(measureGroupAttribute.AttributeID))
                                {
                                    Microsoft.AnalysisServices.MeasureGroupAttribute measureGroupAttributeNew = regularMeasureGroupDimension.Attributes.Add(measureGroupAttribute.AttributeID);
                                    measureGroupAttributeNew.Type = measureGroupAttribute.Type;
                                }
                            }
                            measureGroup.Dimensions.Add(this._MeasureGroupDimension = regularMeasureGroupDimension);
                        } 
                        catch (Exception) { }
                        break;

                    case MeasureGroupDimensionItemType.mgditReference:
                        try
                        {
                            // Only the cube dimension, intermediate dimension, materialization and
                            // intermediate granularity attribute are carried over to the new
                            // reference dimension.
                            Microsoft.AnalysisServices.ReferenceMeasureGroupDimension referenceMeasureGroupDimension = (Microsoft.AnalysisServices.ReferenceMeasureGroupDimension)SourceMeasureGroupDimension.Dimension;
                            Microsoft.AnalysisServices.ReferenceMeasureGroupDimension referenceMeasureGroupDimensionNew = new Microsoft.AnalysisServices.ReferenceMeasureGroupDimension()
                            {
                                CubeDimensionID = referenceMeasureGroupDimension.CubeDimensionID,
                                IntermediateCubeDimensionID = referenceMeasureGroupDimension.IntermediateCubeDimensionID,
                                Materialization = referenceMeasureGroupDimension.Materialization,
                                IntermediateGranularityAttributeID = referenceMeasureGroupDimension.IntermediateGranularityAttributeID
                            };
                            measureGroup.Dimensions.Add(this._MeasureGroupDimension = referenceMeasureGroupDimensionNew);
                        } 
                        catch (Exception) {    }
                        break;
                }
            }
            catch (Exception) { }
            // The success value is returned on every path, including when an exception was caught.
            // A branch that failed shows only as MeasureGroupDimension staying null.
            return CreationResult.CreationSuccessedResult;
        }

        /// <summary>
        /// See <b>IDestination.Validate</b>.
        /// </summary>
        void IValidatable.Validate(ValidationArgs aArgs)
        {
            // A successful earlier run returns at once, so validating an already valid item adds
            // no more report entries.
            if (this._IsValid)
            {
                return;
            }

            ValidationCaseBase validationCase = null;
            
            // Regular and degenerate types get a success entry without checks and leave _IsValid
            // false, so they are reported again on each call. Many-to-many and reference types run
            // a validation case.
            MeasureGroupDimensionItemType measureGroupDimensionItemType = SourceMeasureGroupDimension.Type;
            switch (measureGroupDimensionItemType)
            {
                case MeasureGroupDimensionItemType.mgditDegenerate:
                    aArgs.Report.ItemAdd(string.Format("Measure group dimension {0} validated successfully.", this.Caption));
                    break;
                case MeasureGroupDimensionItemType.mgditManyToMany:
                    validationCase = new ManyToManyDimensionValidator(this);
                    break;
                case MeasureGroupDimensionItemType.mgditReference:
                    validationCase = new ValidationCaseReferenceMeasureGroupDimension(this);
                    break;
                case MeasureGroupDimensionItemType.mgditRegular:
                    aArgs.Report.ItemAdd(string.Format("Measure group dimension {0} validated successfully.", this.Caption));
                    break;                
            }

            if (validationCase != null)
            {
                // The caller's change-request handler is attached before Validate runs, because
                // the case raises its requests during that call.
                if (aArgs.ChangeRequestDelegate != null)
                {
                    validationCase.OnChangeRequested += aArgs.ChangeRequestDelegate;
                }
                
                ValidationCaseResult validationResult = validationCase.Validate();
                // All messages are joined with newlines into one report item. Status both reports
                // the outcome and caches it, so only vcsSuccess makes IsValid true.
                aArgs.Report.ItemAdd(new ValidationReportItem()
                {
                    Message = String.Join(Environment.NewLine, validationResult.Messages.ToArray()),
                    Exception = validationResult.Exception,
                    Status = (this._IsValid = validationResult.State == ValidationCaseState.vcsSuccess)
                });
            }
        }

        /// <summary>
        /// See <b>IDestination.IsValid</b>.
        /// </summary>
        bool IValidatable.IsValid()
        {
            return this._IsValid;
        }

        /// <summary>
        /// See <b>IDestination.Caption</b>.
        /// </summary>
        public override string Caption
        {
            get { return Name; }
        }

        /// <summary>
        /// Returns native measure group dimension object after creation.
        /// </summary>
        public Microsoft.AnalysisServices.MeasureGroupDimension MeasureGroupDimension
        {
            get { return this._MeasureGroupDimension; }
        }

        /// <summary>
        /// See <b>DestinationObjectBase.Name</b>.
        /// </summary>
        public override string Name
        {
            // Reads the field directly, so asking for the name never creates a source. With no
            // paired source the name is empty.
            get { return _SourceMeasureGroupDimension == null ? string.Empty : _SourceMeasureGroupDimension.DimensionName; }
        }

        /// <summary>
        /// Returns an enclosed <b>DestinationCubeItem</b> instance.
        /// </summary>
        public DestinationCubeItem ParentCube
        {
            // Two levels up the Parent chain must be a DestinationCubeItem, otherwise the cast
            // throws.
            get { return (DestinationCubeItem)this.Parent.Parent; }
        }

        /// <summary>
        /// Returns an enclosed <b>ParentMeasureGroup</b> instance.
        /// </summary>
        public DestinationMeasureGroupItem ParentMeasureGroup
        {
            get { return (DestinationMeasureGroupItem)this.Parent; }
        }

        /// <summary>
        /// Returns an enclosed <b>SourceMeasureGroupDimension</b> instance.
        /// </summary>
        public SourceMeasureGroupDimensionItem SourceMeasureGroupDimension
        {
            get {
                // Creates and links an empty source on first access, so callers never receive
                // null.
                SourceMeasureGroupDimensionItem measureGruopDimenion = this._SourceMeasureGroupDimension;
                if (measureGruopDimenion == null)
                {
                    (measureGruopDimenion = new SourceMeasureGroupDimensionItem()).Destination = this;
                    this._SourceMeasureGroupDimension = measureGruopDimenion;
                }
                return measureGruopDimenion;
            }
        }

        /// <summary>
        /// See <b>IDisposable.Dispose</b>.
        /// </summary>
        void IDisposable.Dispose()
        {
        }
    }
}
