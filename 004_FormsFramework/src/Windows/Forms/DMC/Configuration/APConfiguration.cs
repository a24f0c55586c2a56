/*
 * Concrete action configuration that adds nothing of its own: it only exposes the two
 * ActionConfigurationBase constructors, one reading from a file with a resource assembly and one
 * from a node with a shared actions collection.
 */
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using FrameworkBase.Collections;
using FormsFramework.Windows.Forms.DMC.Configuration;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;

namespace FormsFramework.Windows.Forms.DMC.Configuration
  {
  public class APConfiguration : ActionConfigurationBase
    {
    public APConfiguration(string aConfigurationFile, Assembly aResourceAssembly)
              : base(aConfigurationFile, aResourceAssembly)
      {
      }
    public APConfiguration(XmlNode aXmlNode, NameValueCollectionEx aActions) : base(aXmlNode, aActions)
      {
      }
    }
  }
