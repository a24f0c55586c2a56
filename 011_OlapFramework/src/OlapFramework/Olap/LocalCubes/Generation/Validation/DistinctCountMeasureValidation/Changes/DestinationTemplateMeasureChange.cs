/*
 * Change raised when the template measure group for a distinct count measure is missing. Its
 * single action removes the measure and is also the default.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Changes
{
    /// <summary>
    /// Change for measure, when in destination template is defined required attribute, but measure is not found
    /// </summary>
    public class DestinationTemplateMeasureChange : ChangeBase
    {
        #region Fields

        /// <summary>
        /// Kept only to build the caption; the action holds its own reference to the measure.
        /// </summary>
        private DestinationMeasureItem measure;

        #endregion

        #region Constructors

        public DestinationTemplateMeasureChange(DestinationMeasureItem aMeasure)
        {
            measure = aMeasure;
            Actions.Add(DefaultAction = new MeasureRemoveAction(aMeasure));
        }
        #endregion

        #region Methods

        public override string Caption
        {
            // The caption is built from the source measure's name on every read, so it follows
            // later renames.
            get { return string.Format("Template measuregroup for distinct count measure {0} is not found", measure.SourceMeasure.Measure.Name); }
        }
        #endregion
    }
}
