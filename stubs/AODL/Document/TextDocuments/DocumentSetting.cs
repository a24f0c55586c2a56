// Stand-in for AODL.Document.TextDocuments.DocumentSetting (AODL, OpenDocument library): the settings.xml document.
using System.Xml;

namespace AODL.Document.TextDocuments
{
	public class DocumentSetting
	{
		internal DocumentSetting(XmlDocument aSettings)
		{
			Settings = aSettings;
		}

		public XmlDocument Settings { get; private set; }
	}
}
