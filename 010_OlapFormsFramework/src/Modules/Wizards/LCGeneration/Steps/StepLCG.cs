/*
 * Names the eight LCGeneration wizard steps, numbered 0 through 7 in declaration order.
 */
namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Steps
{
    public enum StepLCG
    {
        StepStart = 0,
        StepDimensions = 1,
        StepMeasures = 2,
        StepSlice = 3,
        StepScripts = 4,
        StepGenerate = 5,
        StepReport = 6,
        StepSaveSchema = 7
    }
}
