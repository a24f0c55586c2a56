/*
 * Loads a tree map skin from an XML resource embedded in the assembly and turns it into drawing
 * objects for each group. The constructor maps a skin name to a resource name, then Init reads the
 * root's way border colour, one set of colours, header image, text size and header height for each
 * Group element, and the Items element's colours. The values for each group go into parallel lists
 * that share an index. GetGroupColors later builds pens, brushes and fonts from those lists for
 * any number of groups, and the getters hand out the lists themselves.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using FormsFramework.Utils;

namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap.Utils
{
	sealed class TreeMapColors
	{
		private List<Color> borderColor;
		private List<Color> fillColor;
		private List<Bitmap> headerBackImage;
		private List<Color> headerBackColor;
		private List<int> headerHeight;
		private List<Color> headerTextColor;
		private List<float> headerTextSize;
		private Color wayBorderColor;
		private Color itemsBorderColor;
		private int groupCountMax;
		private Color itemsBackColor;

		public TreeMapColors(string theName)
		{
			string resName;
			// Several skin names share one resource; any name not listed, null included, falls to
			// the light-blue default.
			switch (theName)
			{
				case "Black":
				case "Office 2007 Black":
					resName = "OlapFormsFramework.Windows.Forms.Grid.TreeMap.Skins.Black.xml";
					break;
				case "Blue":
				case "London Liquid Sky":
					resName = "OlapFormsFramework.Windows.Forms.Grid.TreeMap.Skins.Blue.xml";
					break;
				case "Office 2000":
				case "Windows":
				case "WindowsXP":
				case "OfficeXP":
				case "Office 2007 Silver":
				case "The Asphalt World":
					resName = "OlapFormsFramework.Windows.Forms.Grid.TreeMap.Skins.Silver.xml";
					break;
				default:
					resName = "OlapFormsFramework.Windows.Forms.Grid.TreeMap.Skins.LightBlue.xml";
					break;
			}

			XmlDocument doc = new XmlDocument();
			// The named resource must be embedded in this assembly, because Load reads it from the
			// manifest stream.
			doc.Load(typeof(TreeMapColors).Assembly.GetManifestResourceStream(resName));

			Init(doc);

		}
		private void Init(XmlDocument theDoc)
		{
			// Group elements are taken in document order, and that order becomes the index
			// GetGroupColors uses.
			XmlNodeList allGroups = theDoc.GetElementsByTagName("Group");
			borderColor = new List<Color>(allGroups.Count);
			fillColor = new List<Color>(allGroups.Count);
			headerBackImage = new List<Bitmap>(allGroups.Count);
			headerBackColor = new List<Color>(allGroups.Count);
			headerTextColor = new List<Color>(allGroups.Count);
			headerTextSize = new List<float>(allGroups.Count);
			headerHeight = new List<int>(allGroups.Count);

			// Colours are parsed as HTML colour strings; each attribute read with Value must be
			// present, since a missing one yields a null node and the read throws.
			wayBorderColor = ColorTranslator.FromHtml(theDoc.DocumentElement.Attributes["WayBorderColor"].Value);
			groupCountMax = allGroups.Count;

			foreach (XmlNode allGroup in allGroups)
			{
				borderColor.Add(ColorTranslator.FromHtml(allGroup.Attributes["BorderColor"].Value));
				fillColor.Add(ColorTranslator.FromHtml(allGroup.Attributes["FillColor"].Value));

				Bitmap bmp = null;
				// The header image is optional: a missing attribute or an unknown resource stores
				// null, which keeps the lists aligned by index.
				XmlNode headerBackImageNode = allGroup.Attributes["HeaderBackImage"];
				if (headerBackImageNode != null)
				{
					System.IO.Stream stream = typeof(TreeMapColors).Assembly.GetManifestResourceStream(headerBackImageNode.Value);
					if (stream != null)
					{
						bmp = new Bitmap(stream);
					}
				}
				headerBackImage.Add(bmp);


				headerBackColor.Add(ColorTranslator.FromHtml(allGroup.Attributes["HeaderBackColor"].Value));
				headerTextColor.Add(ColorTranslator.FromHtml(allGroup.Attributes["HeaderTextColor"].Value));
				// float.Parse and int.Parse follow the current culture's number format.
				headerTextSize.Add(float.Parse(allGroup.Attributes["HeaderTextSize"].Value));
				headerHeight.Add(int.Parse(allGroup.Attributes["HeaderHeight"].Value));
			}

			XmlNode xmlItems = theDoc.DocumentElement["Items"];
			itemsBackColor = ColorTranslator.FromHtml(xmlItems.Attributes["BackColor"].Value);
			itemsBorderColor = ColorTranslator.FromHtml(xmlItems.Attributes["BorderColor"].Value);
		}
		public TreeMapGroupColors[] GetGroupColors(int groupCount,
			out Pen itemsBrdName, out Color itemsBkgName, out Pen wayPen)
		{

			TreeMapGroupColors[] res = new TreeMapGroupColors[groupCount];

			itemsBrdName = new Pen(itemsBorderColor, 1.0f);
			itemsBkgName = itemsBackColor;

			wayPen = new Pen(this.wayBorderColor);

			for (int i = 0; i < groupCount; i++)
			{
				// Groups beyond those the skin defines reuse its last group: with 4 groups in the
				// skin, i = 6 gives j = 3.
				int j = groupCountMax - 1 < i ? groupCountMax - 1 : i;
				res[i].brdCaption = new Pen(borderColor[j], 1.0f);

				// A pen built from a colour returns a solid brush of that colour.
				res[i].bkgBrush = new Pen(fillColor[j], 1.0f).Brush;

				// The header image is tiled when the skin has one; otherwise the brush is null.
				res[i].bkgImgBrush = this.headerBackImage[j] != null ? new TextureBrush(this.headerBackImage[j], WrapMode.Tile) : null;

				res[i].bkgBrushHeader = new Pen(headerBackColor[j]).Brush;
				res[i].headerHeight = headerHeight[j];
				res[i].headerForeBrush = new Pen(headerTextColor[j]).Brush;
				res[i].headerFont = FontUtils.FontCreate("Verdana", headerTextSize[j]);
			}

			return res;
		}
		/// <summary>
		/// This getter and the others below return the internal lists, so a caller's changes show
		/// up in later GetGroupColors results.
		/// </summary>
		public List<Color> GetBorderColor()
		{
			return borderColor;
		}
		public List<Color> GetFillColor()
		{
			return fillColor;
		}
		public List<Bitmap> GetHeaderBackImage()
		{
			return headerBackImage;
		}
		public List<Color> GetHeaderBackColor()
		{
			return headerBackColor;
		}
		public List<int> GetHeaderHeight()
		{
			return headerHeight;
		}
		public List<Color> GetHeaderTextColor()
		{
			return headerTextColor;
		}
		public List<float> GetHeaderTextSize()
		{
			return headerTextSize;
		}
		public Color GetItemsBorderColor()
		{
			return itemsBorderColor;
		}
		public Color GetItemsBackColor()
		{
			return itemsBackColor;
		}
		public Color GetWayBorderColor()
		{
			return wayBorderColor;
		}
	}
}
