/*
 * Wizard state for the LCGeneration wizard, subclassing WizardStateBase. It holds the destination
 * cube, init parameters, LC path, LC schema path, LC action choice and model source choice.
 */
using FormsFramework.Windows.Forms.Wizards;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration
{
  public class WizardState : WizardStateBase
  {
    private DestinationCubeItem cube;
    private InitParams initParams;
    private string lcPath;
    private string lcSchemaPath;
    private LCActionChoise lcAction;
    private ModelSourceChoise modelSource;


    /// <summary>
    /// Each property passes straight through to its field with no validation or change
    /// notification, so null or unset values come back exactly as they were stored.
    /// </summary>
    public DestinationCubeItem Cube
    {
      get {return this.cube;}
      set {this.cube = value;}
    }
    public InitParams InitParams
    {
      get {return this.initParams;}
      set {this.initParams = value;}
    }
    public string LCPath
    {
      get {return this.lcPath;}
      set {this.lcPath = value;}
    }
    public string LCSchemaPath
    {
      get {return this.lcSchemaPath;}
      set {this.lcSchemaPath = value;}
    }
    public LCActionChoise LCAction
    {
      get {return this.lcAction;}
      set {this.lcAction = value;}
    }
    public ModelSourceChoise ModelSource
    {
      get {return this.modelSource;}
      set {this.modelSource = value;}
    }
  }
}
