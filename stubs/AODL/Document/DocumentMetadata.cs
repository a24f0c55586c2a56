// Stand-in for AODL.Document.DocumentMetadata (AODL, OpenDocument library): the title and creator written to meta.xml.
namespace AODL.Document
{
	public class DocumentMetadata
	{
		public string Creator { get; set; }
		public string Title { get; set; }
	}
}
