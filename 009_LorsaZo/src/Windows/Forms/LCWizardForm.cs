/*
 * Builds the LC generation wizard through a static factory, storing the caller's InitParams in its
 * WizardState and adding the steps in a fixed sequence from start to finish.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;

using OlapFormsFramework.Modules.Wizards.LCGeneration;

using FrameworkBase.Utils;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Steps;

using res = global::LorsaZo.Res.StringResources;
using LorsaZo.Res;

namespace LorsaZo.Windows.Forms
{
  public class LCWizardForm : BATWizardForm
  {
    /// <summary>
    /// Both constructors are private, so outside code obtains the form only through Create.
    /// </summary>
    private LCWizardForm()
      : base()
    {
    }

    private LCWizardForm(IWin32Window aParent, String aCaption, Image aIcon, Type aStateType)
      : base(aParent, aCaption, aIcon, aStateType)
    {
    }

    public static LCWizardForm Create(IWin32Window aParent, InitParams aParams, bool aOnlyGeneration)
    {
        LCWizardForm fWizardForm = new LCWizardForm(aParent, ResourceUtils.StringGet("LCWizard_Caption", typeof(LorsaZoDefs).Assembly), null, typeof(WizardState));

        // The cast holds because WizardState is the state type handed to the base constructor just
        // above.
        WizardState fState = (WizardState)fWizardForm.State;
        fState.InitParams = aParams;

    // Add pages...
        fWizardForm.PageAdd(new StepStart(), PageType.ptStart);
        fWizardForm.PageAdd(new StepDimensions(), PageType.ptNormal);
        fWizardForm.PageAdd(new StepMeasures(), PageType.ptNormal);
        fWizardForm.PageAdd(new StepSlice(), PageType.ptNormal);
        fWizardForm.PageAdd(new StepScripts(), PageType.ptNormal);
        // aOnlyGeneration reaches only the generation step; every other page is built the same way
        // regardless.
        fWizardForm.PageAdd(new StepGenerate(aOnlyGeneration), PageType.ptNormal);
        fWizardForm.PageAdd(new StepReport(), PageType.ptNormal);
        // Only the first page is marked ptStart and only this last one ptFinish; all pages between
        // are ptNormal.
        fWizardForm.PageAdd(new StepSaveSchema(), PageType.ptFinish);

        return fWizardForm;
    }
  }
}
