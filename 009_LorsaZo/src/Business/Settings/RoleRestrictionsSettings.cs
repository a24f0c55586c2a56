/*
 * Holds a role's restrictions on hierarchies, measures, KPIs and calculations, and converts them
 * to and from an XML document whose root is RoleRestrictions. Each category is a pair: a flag
 * saying it is unrestricted, and a list of IDs that only counts when the flag is false. Load
 * parses and validates the text, then has RestrictionsLoad fill each pair. Save builds the same
 * layout with RestrictionsSave and validates it before returning the text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using LorsaZo.Log;
using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.ReportDesigner;
using FrameworkBase.Log;
using FrameworkBase.Utils;

namespace LorsaZo.Business.Settings
{
  public class RoleRestrictionsSettings
  {
    /// <summary>
    /// Every category starts unrestricted with a null list, and stays that way until Load finds its
    /// group element or a caller sets it.
    /// </summary>
    private bool hierarchiesUnrestricted = true;
    private List<string> hierarchiesRestrictions;
    private bool measuresUnrestricted = true;
    private List<string> measuresRestrictions;
    private bool kpisUnrestricted = true;
    private List<string> kpisRestrictions;
    private bool calculationsUnrestricted = true;
    private List<string> calculationsRestrictions;

    /// <summary>
    /// Returns the unrestricted flag for one category. It returns true when the group element is
    /// missing or carries Unrestricted="true", and in that case the list passed by ref is left as
    /// it was. Otherwise the list is replaced with the ID attributes of the children named
    /// aItemName, in document order, and children without an ID are skipped.
    /// </summary>
    private bool RestrictionsLoad(XmlNode aParent, string aGroupName, string aItemName, ref List<string> aRestrictions)
    {
      XmlNode xmlNode = XmlUtils.ChildNodeFind(aParent, aGroupName);
      if (xmlNode != null)
      {
        if (XmlUtils.AttributeBoolGet(xmlNode, "Unrestricted", false))
          return true;
        aRestrictions = new List<string>();
        foreach (XmlNode childNode in xmlNode.ChildNodes)
        {
          if (childNode.Name == aItemName)
          {
            XmlAttribute attribute;
            if ((attribute = childNode.Attributes["ID"]) != null)
              aRestrictions.Add(attribute.Value);
          }
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// Writes the Unrestricted attribute or one item element per ID, never both. An empty
    /// restricted list therefore gives an empty group element, which RestrictionsLoad reads back as
    /// restricted with no IDs.
    /// </summary>
    private void RestrictionsSave(XmlNode aParent, string aGroupName, string aItemName, bool aUnrestricted, List<string> aRestrictions)
    {
      XmlNode xmlNode = XmlUtils.ChildNodeAdd(aParent, aGroupName);
      if (aUnrestricted)
      {
        XmlUtils.AttributeValueSet(xmlNode, "Unrestricted", true);
      }
      else
      {
        foreach (string str in aRestrictions)
        {
          XmlUtils.AttributeValueSet(XmlUtils.ChildNodeAdd(xmlNode, aItemName), "ID", str);
        }
      }
    }

    /// <summary>
    /// Copies the embedded RoleRestrictions.xsd into a temporary file, registers it on the document
    /// and validates the whole document against it.
    /// </summary>
    private void RestrictionsValidate(XmlDocument aRestrictions)
    {
      string schemaFile = FileTemp.Get();
      try
      {
        using (Stream manifestResourceStream = Assembly.GetAssembly(typeof (Designer)).GetManifestResourceStream("LorsaZo.Schemas.RoleRestrictions.xsd"))
        {
          int length = (int)manifestResourceStream.Length;
          byte[] buffer = new byte[length];
          manifestResourceStream.Read(buffer, 0, length);
          File.WriteAllBytes(schemaFile, buffer);
        }
        // A null namespace makes the schema's own target namespace apply.
        aRestrictions.Schemas.Add((string) null, schemaFile);
        // With a handler supplied, validation problems reach this logger instead of being thrown,
        // so Load and Save carry on with an invalid document.
        aRestrictions.Validate((aSender, aEventArgs) => {
          StringBuilder b = new StringBuilder();
          b.AppendLine("aEventArgs.Severity: " + (object)aEventArgs.Severity);
          b.AppendLine("aEventArgs.Message: " + aEventArgs.Message);
          b.AppendLine("aEventArgs.Exception: ----------------------------------------------------------");
          b.AppendLine(ExceptionUtils.ToString(aEventArgs.Exception));
          b.AppendLine("aRestrictions: -----------------------------------------------------------------");
          b.AppendLine(aRestrictions.OuterXml);
          AlviRen.Instance.Write(new LogRecord("RoleRestrictionSettings.RestrictionsValidate()", LogLevel.Error, aEventArgs.Message, b.ToString()));
        });
      }
      finally
      {
        // Runs even when reading the resource or validating fails, so the temporary schema file
        // does not outlive the call.
        if (File.Exists(schemaFile))
          File.Delete(schemaFile);
      }
    }

    public RoleRestrictionsSettings()
    {
    }

    /// <summary>
    /// A null or empty string changes nothing and keeps the current values. Validation runs before
    /// the categories are read, but it only logs, so reading proceeds either way.
    /// </summary>
    public void Load(string aXmlData)
    {
      if (!string.IsNullOrEmpty(aXmlData))
      {
        XmlDocument xmlDocument = new XmlDocument();
        // Without a resolver, the parser does not fetch external DTDs or entities named in the
        // input.
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(aXmlData);
        RestrictionsValidate(xmlDocument);
        XmlNode documentElement = xmlDocument.DocumentElement;
        HierarchiesUnrestricted = RestrictionsLoad(documentElement, "Hierarchies", "Hierarchy", ref hierarchiesRestrictions);
        MeasuresUnrestricted = RestrictionsLoad(documentElement, "Measures", "Measure", ref measuresRestrictions);
        KPIsUnrestricted = RestrictionsLoad(documentElement, "KPIs", "KPI", ref kpisRestrictions);
        CalculationsUnrestricted = RestrictionsLoad(documentElement, "Calculations", "Calculation", ref calculationsRestrictions);
      }
    }

    /// <summary>
    /// Produces the same group and item names that Load reads, so the output of Save can be passed
    /// back to Load.
    /// </summary>
    public string Save()
    {
      XmlDocument xmlDocument = new XmlDocument();
      XmlNode element = xmlDocument.CreateElement("RoleRestrictions");
      xmlDocument.AppendChild(element);
      RestrictionsSave(element, "Hierarchies", "Hierarchy", HierarchiesUnrestricted, HierarchiesRestrictions);
      RestrictionsSave(element, "Measures", "Measure", MeasuresUnrestricted, MeasuresRestrictions);
      RestrictionsSave(element, "KPIs", "KPI", KPIsUnrestricted, KPIsRestrictions);
      RestrictionsSave(element, "Calculations", "Calculation", CalculationsUnrestricted, CalculationsRestrictions);
      RestrictionsValidate(xmlDocument);
      return xmlDocument.OuterXml;
    }

    public List<string> HierarchiesRestrictions
    {
      get
      {
        return hierarchiesRestrictions;
      }
      set
      {
        hierarchiesRestrictions = value;
      }
    }

    public bool HierarchiesUnrestricted
    {
      get
      {
        return hierarchiesUnrestricted;
      }
      set
      {
        hierarchiesUnrestricted = value;
      }
    }

    public List<string> MeasuresRestrictions
    {
      get
      {
        return measuresRestrictions;
      }
      set
      {
        measuresRestrictions = value;
      }
    }

    public bool MeasuresUnrestricted
    {
      get
      {
        return measuresUnrestricted;
      }
      set
      {
        measuresUnrestricted = value;
      }
    }

    public List<string> KPIsRestrictions
    {
      get
      {
        return kpisRestrictions;
      }
      set
      {
        kpisRestrictions = value;
      }
    }

    public bool KPIsUnrestricted
    {
      get
      {
        return kpisUnrestricted;
      }
      set
      {
        kpisUnrestricted = value;
      }
    }

    public List<string> CalculationsRestrictions
    {
      get
      {
        return calculationsRestrictions;
      }
      set
      {
        calculationsRestrictions = value;
      }
    }

    public bool CalculationsUnrestricted
    {
      get
      {
        return calculationsUnrestricted;
      }
      set
      {
        calculationsUnrestricted = value;
      }
    }
  }
}
