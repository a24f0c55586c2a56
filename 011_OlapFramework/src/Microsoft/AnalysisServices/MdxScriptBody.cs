/*
 * Holds an MdxScript's loadable data: its commands, its calculation properties, and a
 * default-script flag that starts true. MdxScript reads and writes this data through its Body
 * property.
 */
namespace Microsoft.AnalysisServices
{
    using System.Xml.Schema;
    using System.Xml.Serialization;
    
    internal class MdxScriptBody : MajorObjectBody
    {
        public CalculationPropertyCollection calculationProperties;
        public CommandCollection commands;
        public bool defaultScript;

        public MdxScriptBody(MdxScript parent) : base(parent)
        {
            this.defaultScript = true;
            this.commands = new CommandCollection();
            this.calculationProperties = new CalculationPropertyCollection(parent);
        }
    }
}
