using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Business;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using LorsaZo.Business;
using LorsaZo.Business.Settings;
using LorsaZo.Exceptions;
using LorsaZo.Viewer;
using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.CalculatedMembers;
using OlapFramework;
using OlapFramework.AdomdClient;
using OlapFramework.Business.CalculatedMembers;
using OlapFramework.Olap;
using OlapFormsFramework.Windows.Forms.Grid;
using Xunit;

namespace LorsaZo.Tests
{
  /// <summary>FrameworkBase's jobs as 009's own classes use them: attribute validation, settings in XML, known exceptions.</summary>
  public class FrameworkJobTests
  {
        [Fact]
    public void DesignerProfileIsValidatedFromItsAttributes()
    {
      // The values a profile form hands over, as 004's BusinessObjectDMC loads them.
      DesignerProfileClass lProfile = new DesignerProfileClass(BusinessObjectBase.NEW_ID);
      Assert.True(lProfile.Load(new Hashtable { { "Name", "Analysts" }, { "Notes", null }, { "DrillthroughMaxRows", 1000 } }, null), string.Join(";", Failed(lProfile)));
      Assert.False(lProfile.HasErrors);

      Assert.False(lProfile.Load(new Hashtable { { "Name", "" }, { "Notes", new string('n', 1025) }, { "DrillthroughMaxRows", 0 } }, null));
      Assert.Equal(new[] { "DrillthroughMaxRows", "Name", "Notes" }, Failed(lProfile));

      Assert.False(lProfile.Load(new Hashtable { { "Name", new string('a', 129) }, { "Notes", new string('n', 1024) }, { "DrillthroughMaxRows", 1001 } }, null));
      Assert.Equal(new[] { "DrillthroughMaxRows", "Name" }, Failed(lProfile));
    }

    [Fact]
    public void DesignerProfileTakesTheAllowedActionsOfItsForm()
    {
      // A profile edited on its own, not in a DesignerProfilesClass, gets the allowed actions ticked on the form.
      DesignerProfileClass lProfile = new DesignerProfileClass(BusinessObjectBase.NEW_ID);
      Assert.True(lProfile.Load(new Hashtable { { "Name", "Analysts" }, { "AllowedActions", DesignerAction.daAllFunctions } }, null), string.Join(";", Failed(lProfile)));
      Assert.Equal(DesignerAction.daAllFunctions, lProfile.AllowedActions);
    }

    /// <summary>The properties that failed, as a form lists them.</summary>
    static string[] Failed(BusinessObjectBase aObject)
    {
      return aObject.ErrorMessagesGet().Keys.Cast<string>().OrderBy(k => k, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public void PageOptionsAndPageSettingsAreWrittenToXmlAndReadBackWithTheirDefaults()
    {
      DesignerPageOptions lOptions = new DesignerPageOptions();
      Assert.Equal(100, lOptions.Scale);
      lOptions.Scale = 75;
      lOptions.ShowSorting = false;
      DesignerPageOptions lRead = new DesignerPageOptions();
      lRead.Load(lOptions.Save());
      Assert.Equal(75, lRead.Scale);
      Assert.False(lRead.ShowSorting);
      Assert.True(lRead.ShowFilters && lRead.ShowContext && lRead.AutoUpdate);

      // A new table page's settings as the designer makes them (Load(null), Save), then read back.
      ReportPageSettings lDefaults = new ReportPageSettings();
      lDefaults.Load(null);
      ReportPageSettings lSettings = new ReportPageSettings();
      lSettings.Load(lDefaults.Save());
      Assert.True(lSettings.EmptyRowsHide && lSettings.EmptyColumnsHide);
      Assert.False(lSettings.TotalRows || lSettings.TotalColumns || lSettings.VisualTotals);
      Assert.Equal(OlapVisualizationMode.ovmPanel, lSettings.Mode);
      Assert.Equal(256, lSettings.PanelSize);
      Assert.Empty(lSettings.Rows);
      Assert.Empty(lSettings.HighlightRules);
      Assert.Equal(lDefaults.Save(), lSettings.Save());
    }

    [Fact]
    public void KnownExceptionCheckRecognisesConnectionFailuresInAChainOnly()
    {
      // Opening a workbook whose server is gone: the cube test fails, MainForm rethrows it from its worker thread.
      CubeInfo lCubeInfo = LorsaZoFixture.WorkbookNew().CubeInfo;
      lCubeInfo.Server = "nosuchserver";
      Exception lError;
      Assert.False(lCubeInfo.Test(out lError));
      string lMessage;
      Assert.True(MideLia.KnownExceptionCheck(new ExceptionInAnotherThread(new ExceptionFramework("Test failed", lError)), out lMessage));
      Assert.Equal(lError.Message, lMessage);
      SocketException lSocket = new SocketException((int)SocketError.ConnectionRefused);
      Assert.True(MideLia.KnownExceptionCheck(new ExceptionFramework("Fetch failed", lSocket), out lMessage));
      Assert.Equal(lSocket.Message, lMessage);

      // A file that is no report: NRPReader's own error is no connection failure.
      string lFile = Path.GetTempFileName();
      File.WriteAllText(lFile, "not a report");
      ExceptionNrpReader lNrpError = Assert.Throws<ExceptionNrpReader>(() => new NRPReader(null).Read(lFile));
      Assert.Equal(ExceptionNrpReaderType.enrtWrongSignature, lNrpError.Type);
      Assert.False(MideLia.KnownExceptionCheck(new ExceptionInAnotherThread(lNrpError), out lMessage));
      Assert.Equal(string.Empty, lMessage);
    }

    [Fact]
    public void AServerErrorOnAQueryIsShownAndTheProgramGoesOn()
    {
      // The server answers a query with an error while no window of the program is active: its message box is closed, the program runs on.
      LogRecord lFatal = null;
      Timer lTimer = new Timer { Interval = 300 };
      lTimer.Tick += delegate { foreach (Form lBox in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList()) lBox.DialogResult = DialogResult.Cancel; };
      MideLia.CustomFatalErrorHandler = r => lFatal = r;
      lTimer.Start();
      try { MideLia.ExceptionShow(new ExceptionFramework("Query failed", new AdomdErrorResponseException("The member does not exist."))); }
      finally { lTimer.Dispose(); MideLia.CustomFatalErrorHandler = null; }
      Assert.Null(lFatal);
      Assert.False(MideLia.Terminating);
    }

    [Fact]
    public void CustomMdxMeasureFormShowsItsButtonBarAndSavesTheMeasure()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        // Measures tree > New > Custom MDX > Next; the MDX editor must end above the button bar, whose Save adds the measure.
        Rectangle lEditor = Rectangle.Empty, lBar = Rectangle.Empty;
        lHost.Answer<CalculatedMeasureForm>(f => { f.WizardType = CalculatedMemberWizard.cmwCustomMDX; f.DialogResult = DialogResult.OK; });
        lHost.Answer<MemberEditForm>(f =>
        {
          ActionPanel lPanel = (ActionPanel)f.Controls.Find("_apMain", true)[0];
          lEditor = f.Controls.Find("_ameMDXEditor", true)[0].Bounds;
          lBar = lPanel.Bounds;
          f.MemberName = "Margin";
          f.MDX = "[Measures].[Sales Amount] - [Measures].[Cost]";
          lPanel.AcceptButton.PerformClick();
        });
        ((IActionListener)lHost.Metadata).ActionPerform("MeasureNewOnReport", null);
        Assert.True(lEditor.Bottom <= lBar.Top, lEditor + " overlaps " + lBar);
        Assert.True(lHost.Metadata.Measures.Contains("[Measures].[Margin]"));
        Assert.Empty(lHost.Dialogs);
      }
    }

    [Fact]
    public void CustomMdxMeasureWithItsFormatStringClearedIsSaved()
    {
      using (DesignerHost lHost = LorsaZoFixture.DesignerOpen(LorsaZoFixture.WorkbookNew(PageType.Table)))
      {
        // The user empties the format box before Save; the MDX test runs with no format string.
        lHost.Answer<CalculatedMeasureForm>(f => { f.WizardType = CalculatedMemberWizard.cmwCustomMDX; f.DialogResult = DialogResult.OK; });
        lHost.Answer<MemberEditForm>(f =>
        {
          f.MemberName = "Margin";
          f.MDX = "[Measures].[Sales Amount] - [Measures].[Cost]";
          ((DevExpress.XtraEditors.BaseEdit)f.Controls.Find("_cbFormatString", true)[0]).EditValue = null;
          ((ActionPanel)f.Controls.Find("_apMain", true)[0]).AcceptButton.PerformClick();
        });
        ((IActionListener)lHost.Metadata).ActionPerform("MeasureNewOnReport", null);
        Assert.True(lHost.Metadata.Measures.Contains("[Measures].[Margin]"));
        Assert.Empty(lHost.Dialogs);
      }
    }
  }
}
