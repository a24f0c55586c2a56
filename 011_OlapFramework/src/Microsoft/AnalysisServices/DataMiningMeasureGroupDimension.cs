namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Measure group dimension relationship to a a source mining structure column
    /// </summary>
    [GuidAttribute("D4E938F5-4649-4BAE-8A02-B4EDF58BFCAB")]
    public sealed class DataMiningMeasureGroupDimension : MeasureGroupDimension
    {
        #region Private data members
        /// <summary>
        /// Held in trimmed form because the CaseCubeDimensionID setter trims it.
        /// </summary>
        private string caseCubeDimensionID;
        #endregion Private data members

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public DataMiningMeasureGroupDimension()
        {
        }

        /// <summary>
        /// Constructor with cube dimension id and case cube dimension id
        /// </summary>
        /// <param name="cubeDimensionId">dimension for the grain</param>
        /// <param name="caseCubeDimensionId">case dimension for the grain</param>
        public DataMiningMeasureGroupDimension(string cubeDimensionId, string caseCubeDimensionId)
            : base(cubeDimensionId)
        {
            // Assigned through the property so the ID is trimmed.
            CaseCubeDimensionID = caseCubeDimensionId;
        }
        #endregion Constructors

        #region Xml serialization

        #region Dimensionality
        /// <summary>
        /// Creates a copy of this instance
        /// </summary>
        /// <returns>the copy</returns>
        override public MeasureGroupDimension Clone()
        {
            return CopyTo(new DataMiningMeasureGroupDimension());
        }

        /// <summary>
        /// Copy values to recipient.
        /// </summary>
        /// <param name="obj">recipient object.</param>
        /// <returns>recipient object.</returns>
        new public DataMiningMeasureGroupDimension CopyTo(DataMiningMeasureGroupDimension obj)
        {
            // The base fields are copied first, then the case cube dimension ID.
            base.CopyTo(obj);
            obj.CaseCubeDimensionID = CaseCubeDimensionID;
            return obj;
        }

        /// <summary>
        /// Determine whether this instance has the same dimensionality and granularity as another instance.
        /// </summary>
        /// <param name="obj">the other measure group dimension to test against</param>
        /// <returns>true if equal, else false </returns>
        override internal bool HasSameDimensionalityAndGranularity(MeasureGroupDimension obj)
        {
            // Only another data mining measure group dimension can match. The result rests on the
            // base comparison and the trimmed case cube dimension IDs.
            DataMiningMeasureGroupDimension dmobj = obj as DataMiningMeasureGroupDimension;
            if (dmobj == null)
                return false;
            return
                base.HasSameDimensionalityAndGranularity(obj) &&
                Utils.AreTrimmedIDsEqual(this.caseCubeDimensionID, dmobj.caseCubeDimensionID);
        }
        #endregion Dimensionality

        #region Validation
        /// <summary>
        /// Validate me
        /// </summary>
        /// <param name="errors">additional validation errors </param>
        /// <param name="includeDetailedErrors">true means enumerate all errors at levels/columns </param>
        /// <param name="serverEdition">server edition to validate against</param>
        /// <returns> true if there are no errors, else false</returns>
        override public bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            // If the base checks fail, the method stops before the case dimension checks run.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }

            // The error collection may already hold entries, so the result depends only on whether
            // this method adds any.
            int initialCount = errors.Count;
            // The OrNull lookups let a missing cube or dimension become a validation error instead
            // of an exception.
            CubeDimension caseCubeDimension = CaseCubeDimensionOrNull;
            Dimension dimension = DimensionOrNull;

            // validate case dimension ID
            if (caseCubeDimension == null)
            {
                // The method still goes on to check the cube dimension, so both errors can be
                // reported together.
                errors.Add(this, ValidationSR.DataMiningMeasureGroupDimension_CaseCubeDimensionIsInvalid);
            }

            // cube dimension must be a mining dimension
            if (dimension != null)
            {
                MiningModel model = dimension.MiningModelOrNull;
                if (model == null)
                {
                    errors.Add(this, ValidationSR.DataMiningMeasureGroupDimension_CubeDimensionShouldBeDataMiningDimension(CubeDimensionOrException.Name));
                }
                else if (caseCubeDimension != null)
                {
                    // Starts false, so a break anywhere in the chain below reports a mismatch.
                    bool match = false;

                    // must trace to a nested table, and that table must be the same dimension
                    Dimension caseDimension = caseCubeDimension.DimensionOrNull;
                    if (caseDimension != null)
                    {
                        // Path: model key column, then scalar structure column, then source cube
                        // attribute, then that attribute's cube dimension's dimension. That last
                        // dimension must be the very object behind the case cube dimension.
                        MiningModelColumn key = model.KeyColumn;
                        if (key != null)
                        {
                            ScalarMiningStructureColumn smsc = key.SourceColumnOrNull as ScalarMiningStructureColumn;
                            if (smsc != null)
                            {
                                ModelComponent source = smsc.SourceObject;
                                if (source is CubeAttribute)
                                {
                                    // This is a reference comparison of the two Dimension objects.
                                    match = (caseDimension == ((CubeAttribute)source).ParentOrException.DimensionOrNull);
                                }
                            }
                        }
                    }
                    if (!match)
                    {
                        errors.Add(this, ValidationSR.DataMiningMeasureGroupDimension_CaseDimensionsShouldMatch);
                    }
                }
            }

            return initialCount == errors.Count;
        }
        #endregion Validation

        #region Public Properties
        /// <summary>
        /// Case cube dimension for this grain (not serialized)
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public CubeDimension CaseCubeDimension
        {
            get
            {
                // A null ID gives null. Any other ID goes through the lookup that may throw.
                return (this.caseCubeDimensionID != null ? CaseCubeDimensionOrException : null);
            }
        }

        /// <summary>
        /// Identifier for the case cube dimension. (Serialized.)
        /// </summary>
        [Browsable(false)]
        [XmlElement(IsNullable = false)]
        public string CaseCubeDimensionID
        {
            get
            {
                return this.caseCubeDimensionID;
            }
            set
            {
                this.caseCubeDimensionID = Utils.Trim(value);
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Cube dimension of the case grain this references
        /// </summary>
        internal CubeDimension CaseCubeDimensionOrException
        {
            get
            {
                // Throws when there is no parent cube.
                return this.ParentCubeOrException.Dimensions[this.caseCubeDimensionID];
            }
        }

        /// <summary>
        /// Case cube dimension, or null if it cannot be found
        /// </summary>
        internal CubeDimension CaseCubeDimensionOrNull
        {
            get
            {
                Cube cube = this.ParentCubeOrNull;
                // Gives null when there is no parent cube.
                return (cube != null ? cube.Dimensions.Find(this.caseCubeDimensionID) : null);
            }
        }

        /// <summary>
        /// Actual dimension being referenced by the case grain
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        internal Dimension CaseDimensionOrException
        {
            get
            {
                // Only the cube dimension lookup can throw; the dimension returned may still be
                // null.
                return this.CaseCubeDimensionOrException.DimensionOrNull;
            }
        }

        /// <summary>
        /// Case dimension of the attribute
        /// </summary>
        internal Dimension CaseDimensionOrNull
        {
            get
            {
                CubeDimension caseCubeDimension = this.CaseCubeDimensionOrNull;
                return (caseCubeDimension != null ? caseCubeDimension.DimensionOrNull : null);
            }
        }
        #endregion Internal Properties
        #endregion  Xml Serialization
    }
}
