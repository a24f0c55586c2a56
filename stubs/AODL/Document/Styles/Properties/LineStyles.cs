// Stand-in for AODL.Document.Styles.Properties.LineStyles (AODL, OpenDocument library): values of the line style attributes.
namespace AODL.Document.Styles.Properties
{
	public static class LineStyles
	{
		public const string none = "none";
		public const string solid = "solid";
	}
}
