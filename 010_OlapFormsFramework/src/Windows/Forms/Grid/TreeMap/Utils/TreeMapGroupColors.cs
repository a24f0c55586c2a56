using System.Drawing;

namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap.Utils
{
	/// <summary>
	/// Pens, brushes and font of one grouping level of a tree map skin, filled by
	/// TreeMapColors.GetGroupColors.
	/// </summary>
	struct TreeMapGroupColors
	{
		public Pen brdCaption;
		public Brush bkgBrush;
		public TextureBrush bkgImgBrush;
		public Brush bkgBrushHeader;
		public int headerHeight;
		public Brush headerForeBrush;
		public Font headerFont;
	}
}
