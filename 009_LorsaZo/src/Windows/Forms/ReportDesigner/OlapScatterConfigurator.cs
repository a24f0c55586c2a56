/*
 * Provides a scatter-chart configurator that inherits all its behaviour from OlapConfiguratorBase
 * and adds no members of its own.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using LorsaZo.Olap.Selector;
    using LorsaZo.Windows.Forms;
    using OlapFramework.Data;
    using OlapFramework.Olap.Metadata;
    using OlapFramework.Olap.MDX;

    /// <summary>
    /// Cannot be instantiated, because its only constructor is private.
    /// </summary>
    public sealed class OlapScatterConfigurator : OlapConfiguratorBase
    {
        private OlapScatterConfigurator()
        {
        }
    }
}
