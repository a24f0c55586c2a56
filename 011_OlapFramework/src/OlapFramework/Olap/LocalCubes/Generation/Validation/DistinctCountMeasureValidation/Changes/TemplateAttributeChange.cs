/*
 * Change raised when a distinct count measure's template attribute is missing altogether. Removing
 * the measure is both its only action and its default.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Changes
{
    /// <summary>
    /// Change for measure, in the destination template attribute is not found at all
    /// </summary>
    public class TemplateAttributeChange : ChangeBase
    {
        #region Fields

        private DestinationMeasureItem measure;

        #endregion

        #region Constructors

        public TemplateAttributeChange(DestinationMeasureItem aMeasure)
        {
            measure = aMeasure;
            // One MeasureRemoveAction instance serves as both the list entry and DefaultAction.
            Actions.Add(DefaultAction = new MeasureRemoveAction(aMeasure));
        }
        #endregion

        #region Methods

        public override string Caption
        {
            // Formatted on each read from measure.SourceMeasure.Measure.Name, so SourceMeasure and
            // Measure must be non-null whenever the caption is shown.
            get { return string.Format("Template attribute is not found for distinct measure {0}", measure.SourceMeasure.Measure.Name); }
        }
        #endregion
    }
}
