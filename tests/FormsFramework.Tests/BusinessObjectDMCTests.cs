/*
 * Hosts a BusinessObjectDMC over a Person in a shown form and checks data both ways: editors show
 * the object's values, and the accept button validates before calling Save. Labels and combo items
 * take their texts from resource strings. Person counts its Save calls in Saves, which is how a
 * refused edit is told apart from an accepted one.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using Xunit;

[assembly: DefaultNamespace("FormsFramework.Tests")]

namespace FormsFramework.Tests
{
  public enum Shade { Light, Dark }

  /// <summary>A business object of the test: Name is mandatory, Note at most 8 characters.</summary>
  [Serializable]
  public class Person : BusinessObjectBase
  {
    public Person() : base(1) { }
    [AllowNull(false)] public string Name { get; set; }
    [AllowNull(true), MaxLength(8)] public string Note { get; set; }
    public Shade Shade { get; set; }
    /// <summary>
    /// Counts Save calls; the tests read it to learn whether the accept button reached Save.
    /// </summary>
    [NonSerialized] public int Saves;
    public override void Save() { Saves++; }
    public override void Fetch() { } public override void Delete() { }
  }

  /// <summary>
  /// A BusinessObjectDMC built from Config/Person.xml shows a business object, marks its mandatory field, refuses an
  /// empty mandatory or too long value and saves a valid edit; its captions and enum items come from the resources.
  /// </summary>
  public class BusinessObjectDMCTests
  {
    private static Form Host(Person aPerson, out BusinessObjectDMC aDmc)
    {
      var vForm = new Form { Size = new Size(500, 400) };
      // DataSource is set before the control is shown, and DataBind runs after Show. DoEvents then
      // lets queued layout and paint messages run before editor positions and colours are read.
      aDmc = new BusinessObjectDMC("Config.Person.xml", typeof(Person).Assembly) { DataSource = aPerson };
      vForm.Controls.Add(aDmc);
      vForm.Show();
      aDmc.DataBind();
      Application.DoEvents();
      return vForm;
    }

    [Fact]
    public void BusinessObjectDMC_ShowsEditsAndMarksTheMandatoryField()
    {
      var vPerson = new Person { Name = "Ann", Note = "first" };
      BusinessObjectDMC vDmc;
      using (Host(vPerson, out vDmc))
      {
        Assert.Equal("Ann", vDmc.EditorGet("Name").EditValue);
        Assert.Equal("first", vDmc.EditorGet("Note").EditValue);
        AdvancedLabel vAsterisk = Ui.Find<AdvancedLabel>(vDmc).Single(l => l.Text == "*");
        Assert.Equal(Color.Red, vAsterisk.ForeColor);
        Assert.Equal(vDmc.EditorGet("Name").Top, vAsterisk.Top);

        // Both rules fail on one click: Name is empty though mandatory, and Note has 12 characters
        // against the limit of 8. So Saves stays 0 and both editors turn MistyRose.
        vDmc.EditorGet("Name").EditValue = "";
        vDmc.EditorGet("Note").EditValue = "far too long";
        vDmc.AcceptButton.PerformClick();
        Assert.Equal(0, vPerson.Saves);
        Assert.Equal(Color.MistyRose, vDmc.EditorGet("Name").BackColor);
        Assert.Equal(Color.MistyRose, vDmc.EditorGet("Note").BackColor);
        Assert.False(string.IsNullOrEmpty(vDmc.EditorGet("Name").ToolTip));

        // With valid values the same click saves once, writes both values back into the Person and
        // clears the error colour.
        vDmc.EditorGet("Name").EditValue = "Bob";
        vDmc.EditorGet("Note").EditValue = "second";
        vDmc.AcceptButton.PerformClick();
        Assert.Equal(1, vPerson.Saves);
        Assert.Equal("Bob", vPerson.Name);
        Assert.Equal("second", vPerson.Note);
        Assert.NotEqual(Color.MistyRose, vDmc.EditorGet("Name").BackColor);
      }
    }

    [Fact]
    public void ResourceStrings_FoundByKeyAndEnumValue_ElseTheKeyOrMemberName()
    {
      BusinessObjectDMC vDmc;
      using (Host(new Person { Name = "Ann", Shade = Shade.Dark }, out vDmc))
      {
        Assert.Equal("Name:", vDmc.LabelGet("Name").Text);
        // Note has no caption of its own in the resources, so its label shows the lookup key
        // Person_Note with the same trailing colon.
        Assert.Equal("Person_Note:", vDmc.LabelGet("Note").Text);
        var vCombo = (AdvancedComboBox)vDmc.EditorGet("Shade");
        // Light has no resource text and shows its member name, while Dark shows its resource
        // text. EditValue stays the enum value, not the text.
        Assert.Equal(new[] { "Light", "Dark shade" }, vCombo.Properties.Items.Cast<object>().Select(i => i.ToString()));
        Assert.Equal(Shade.Dark, vCombo.EditValue);
      }
    }
  }
}
