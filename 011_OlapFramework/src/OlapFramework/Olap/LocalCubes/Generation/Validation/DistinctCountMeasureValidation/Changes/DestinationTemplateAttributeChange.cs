/*
 * Change raised when a distinct count measure has no destination attribute. It offers either
 * adding the template attribute or removing the measure, with removal as the default.
 */
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Action;

namespace OlapFramework.Olap.LocalCubes.Generation.Validation.DistinctCountMeasureValidation.Changes
{
    /// <summary>
    /// Change for measure, in the destination template attribute for distinct attribute is not found
    /// </summary>
    public class DestinationTemplateAttributeChange : ChangeBase
    {
        #region Fields

        private readonly string caption;

        #endregion

        #region Constructors

        public DestinationTemplateAttributeChange(DestinationMeasureItem aMeasure)
        {
            // The caption is fixed at construction, so a later rename of the source measure is not
            // reflected.
            caption = string.Format("Destination attribute is not found for distinct measure {0}", aMeasure.SourceMeasure.Measure.Name);
            Actions.Add(new DestinationAttributeAddAction(aMeasure, aMeasure.SourceMeasure.DistinctCountMeasureProperties.TemplateAttributeName));
            // Order matters to anyone listing the actions: index 0 is the add action and index 1
            // is the removal, which is also the default.
            Actions.Add(DefaultAction = new MeasureRemoveAction(aMeasure));
        }
        #endregion

        #region Methods

        public override string Caption
        {
            get
            {
                return caption;
            }
        }
        #endregion
    }
}
