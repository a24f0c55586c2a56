using System.Drawing;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap
{
	/// <summary>
	/// Group formats of a tree map skin, read through TreeMapColors from the skin's XML resource.
	/// </summary>
	class GroupFormatSkin
	{
		private readonly TreeMapColors fColors;

		public GroupFormatSkin(string aSkinName)
		{
			fColors = new TreeMapColors(aSkinName);
		}

		/// <summary>
		/// One format per grouping level; the items' border pen, the items' back colour and the
		/// way (path) pen come back in the out parameters.
		/// </summary>
		public GroupFormat[] GroupFormatsGet(int aGroupCount, out Pen aLineDark, out Color aLineHot, out Pen aLineHotPen)
		{
			TreeMapGroupColors[] colors = fColors.GetGroupColors(aGroupCount, out aLineDark, out aLineHot, out aLineHotPen);
			GroupFormat[] result = new GroupFormat[aGroupCount];
			for (int i = 0; i < aGroupCount; i++)
			{
				TextureBrush hot = colors[i].bkgImgBrush;
				if (hot == null)
				{
					// Without a header image the highlight is the plain header colour.
					Bitmap bmp = new Bitmap(1, 1);
					bmp.SetPixel(0, 0, ((SolidBrush)colors[i].bkgBrushHeader).Color);
					hot = new TextureBrush(bmp);
				}
				result[i] = new GroupFormat
				{
					Height = colors[i].headerHeight,
					FillBack = colors[i].bkgBrushHeader,
					FillBackHot = hot,
					FillBody = colors[i].bkgBrush,
					PenHeaderHot = colors[i].brdCaption,
					FontHeader = colors[i].headerFont,
					FontHeaderBrush = colors[i].headerForeBrush
				};
			}
			return result;
		}
	}
}
