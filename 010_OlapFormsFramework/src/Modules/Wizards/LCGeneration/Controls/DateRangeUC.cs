/*
 * Subclass of the general DateRangeUC that adds nothing and inherits all of its behaviour.
 */
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Controls
{
    public class DateRangeUC : OlapFormsFramework.Windows.Forms.DateRangeUC
    {

    }
}
