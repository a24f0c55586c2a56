/*
 * Lays out a printout that can span several pages: InitPrint measures the header and signature
 * blocks, adds them to the content size, picks or clamps a scale, and works out how many pages
 * wide and high the scaled result needs. InitPage then steps through those pages left to right and
 * then top to bottom, updating PageRectangle to the slice of scaled content that belongs on the
 * current page. PrintHeader and PrintSignature draw their text with fonts scaled by the same
 * factor and skip any block that misses the given area. Margin and unit setters push their values
 * into DefaultPageSettings at once, so they should be set before InitPrint reads the page bounds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Printing;
using FormsFramework.Utils;
using OlapFormsFramework.Windows.Forms.Grid;
using FrameworkBase.Utils;
using System.Resources;

namespace OlapFormsFramework.Windows.Forms.Grid.Printing {
	public class PrintData : PrintDocument {
		#region constants
		
		public enum MarginUnits {
			muInches,
			muCentimeters
		}

		//signature spacing
		public const int DEFAULT_SIGNATURE_SPACING = 10;

		// maximum margin: 5.08cm (2 inches)
		public const float MARGIN_MAX = 5.08f;

		// header and signature fonts
		private static readonly Brush textBrush = Brushes.Black;
		private static readonly string fontName = "Verdana";
		/// <summary>
		/// Unscaled base fonts. InitPrint multiplies their Height by line counts to measure blocks,
		/// and the draw methods build scaled copies from them on each call.
		/// </summary>
		private static readonly Font reportFont = FontUtils.FontCreate(fontName, 18, FontStyle.Bold);
		private static readonly Font pageFont = FontUtils.FontCreate(fontName, 12, FontStyle.Bold);
		private static readonly Font commentFont = FontUtils.FontCreate(fontName, 12, FontStyle.Regular);
		private static readonly Font descriptionFont = FontUtils.FontCreate(fontName, 8, FontStyle.Regular);
		private static readonly Font signatureFont = FontUtils.FontCreate(fontName, 8, FontStyle.Regular);

		// text formats and folio's font
		private static readonly StringFormat textFormat = new StringFormat(StringFormat.GenericDefault);
		private static readonly Font folioFont = FontUtils.FontCreate(fontName, 8, FontStyle.Regular);
		private static readonly StringFormat folioFormat = new StringFormat(StringFormat.GenericDefault);
		/// <summary>
		/// Both formats keep text on one line and end it with an ellipsis when it is too long.
		/// Header and signature text is near-aligned, while folio text is far-aligned.
		/// </summary>
		static PrintData() {
			textFormat.Alignment = StringAlignment.Near;
			textFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			textFormat.Trimming = StringTrimming.EllipsisCharacter;

			folioFormat.Alignment = StringAlignment.Far;
			folioFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			folioFormat.Trimming = StringTrimming.EllipsisCharacter;
		}
		
		#endregion

		private MarginUnits units = MarginUnits.muCentimeters;
		/// <summary>
		/// Stored in the current Units and converted only by MarginsSet. Changing Units alone
		/// reinterprets these numbers instead of converting them.
		/// </summary>
		private float marginLeft = 2.54f;
		private float marginRight = 1.27f;
		private float marginTop = 1.27f;
		private float marginBottom = 1.27f;
		/// <summary>
		/// Zoom factor for the content, header and signature. InitPrint replaces it when fit is on
		/// and clamps it to 0.25–9.99.
		/// </summary>
		private float scale = 1.0f;
		/// <summary>
		/// Serves as the target page count for the fit calculation, then InitPrint overwrites it
		/// with the count the scaled content actually needs.
		/// </summary>
		private int pagesWidth = 1;
		private int pagesHeight = 1;
		private bool headerShowReport = true;
		private bool headerShowPage = true;
		private bool headerShowComment = true;
		private bool headerShowDescription = true;
		private string headerReport = "";
		private string headerPage = "";
		private string headerComment = "";
		private string headerDescription = "";
		private string signature = "";
		/// <summary>
		/// Printable page size, which is the page bounds minus the margins, in page-settings units.
		/// </summary>
		private Size printArea;
		private int headerReportHeight;
		private int headerPageHeight;
		private int headerCommentHeight;
		private int headerDescriptionHeight;
		private Size printSize;
		private int headerHeight;
		private int headerWidth;
		private int signatureHeight;
		private int signatureWidth;
		/// <summary>
		/// Column (X) and row (Y) of the current page, both counted from 1.
		/// </summary>
		private Point page;
		private Rectangle pageRectangle;
		
		private bool fit = false;

		private bool signatureShow = false;

		public PrintData() : 
				base() 
		{
			MarginsSet();
		}

		/// <summary>
		/// Converts to hundredths of an inch. For example, 2.54 cm gives 254 / 2.54 = 100, and 0.5
		/// in gives 50. The result is truncated toward zero.
		/// </summary>
		private int MarginGet(float aValue, MarginUnits Units) {
			float x = aValue * 100;
			if (Units == MarginUnits.muCentimeters) x = x / 2.54F;
			return (int)x;
		} 
	  
		// set the page margins
		private void MarginsSet() {
			// Called from the constructor and every margin or unit setter, so the page settings
			// always reflect the current fields.
			Margins lMargins = DefaultPageSettings.Margins;
			lMargins.Left = MarginGet(marginLeft, Units);
			DefaultPageSettings.Margins.Right = MarginGet(marginRight, Units);
			DefaultPageSettings.Margins.Top = MarginGet(marginTop, Units);
			DefaultPageSettings.Margins.Bottom = MarginGet(marginBottom, Units);
		}

		
		// init print
		public bool InitPrint(int aWidth, int aHeight) {
			printArea = new Size(DefaultPageSettings.Bounds.Width - DefaultPageSettings.Margins.Left - DefaultPageSettings.Margins.Right, DefaultPageSettings.Bounds.Height - DefaultPageSettings.Margins.Top - DefaultPageSettings.Margins.Bottom);
	        
			// asignar header
			headerHeight = 0;
			
			
			// Split with StringSplitOptions.None returns one element for an empty string, so a
			// shown but empty block still reserves one line. Two lines in the 18pt report font
			// reserve twice that font's Height.
			headerReportHeight = headerShowReport ? headerReport.Split(new string[]{Environment.NewLine}, StringSplitOptions.None).Length * reportFont.Height : 0;
			headerHeight += headerReportHeight;
			headerPageHeight = headerShowPage ? headerPage.Split(new string[]{Environment.NewLine}, StringSplitOptions.None).Length * pageFont.Height : 0;
			headerHeight += headerPageHeight;
			headerCommentHeight = headerShowComment ? headerComment.Split(new string[]{Environment.NewLine}, StringSplitOptions.None).Length * commentFont.Height : 0;
			headerHeight += headerCommentHeight;
			headerDescriptionHeight = headerShowDescription ? headerDescription.Split(new string[]{Environment.NewLine}, StringSplitOptions.None).Length * descriptionFont.Height : 0;
			headerHeight += headerDescriptionHeight;
			// The spacing is added to both the header and the signature, even when the signature
			// is hidden.
			headerHeight += DEFAULT_SIGNATURE_SPACING;
			signatureHeight = (signatureShow ? signature.Split(new string[]{Environment.NewLine}, StringSplitOptions.None).Length * signatureFont.Height : 0);
			signatureHeight += DEFAULT_SIGNATURE_SPACING;
			
			// ajustar el area de impresión
			aHeight += headerHeight + signatureHeight;

			if (fit) {
				// For example, a 700-wide print area, 2 target pages and 2800-wide content give
				// 1400 / 2800 = 0.5. The smaller of the two ratios is used so that both dimensions
				// fit.
				float xRatio = (float)(printArea.Width * pagesWidth) / aWidth;
				float yRatio = (float)(printArea.Height * pagesHeight) / aHeight;

				scale = Math.Min(xRatio, yRatio);
			}

			// asignar área real y númeos de página
			if (scale < 0.25f) {
				fit = false;
				scale = 0.25f;
			} else if (scale > 9.99f) {
				fit = false;
				scale = 9.99f;
			}
			
			headerReportHeight = (int)(headerReportHeight * scale);
			headerPageHeight = (int)(headerPageHeight * scale);
			headerCommentHeight = (int)(headerCommentHeight * scale);
			headerDescriptionHeight = (int)(headerDescriptionHeight * scale);
			printSize = new Size((int)(aWidth * scale), (int)(aHeight * scale));
			// For example, with a scaled width of 1500 and a print area 700 wide, Ceiling(2.14)
			// gives 3 pages across.
			pagesWidth = (int)Math.Ceiling((float)printSize.Width / printArea.Width);
			pagesHeight = (int)Math.Ceiling((float)printSize.Height / printArea.Height);

			// recalcular alturas
			headerHeight = (int)(headerHeight * scale);
			// Header and signature span the full width of all page columns, so they can be cut by
			// page rectangles just like the content.
			headerWidth = printArea.Width * pagesWidth;
			signatureHeight = (int)(signatureHeight * scale);
			signatureWidth = printArea.Width * pagesWidth;

			// primera página
			page = new Point(1, 1);
			pageRectangle = new Rectangle(0, 0, printArea.Width, printArea.Height);

			// Always returns false.
			return false;
		}

		//init page
		public bool InitPage() {
			bool result = false;

			// Advances along the current row first and wraps to column 1 of the next row. It
			// returns false after the last page, leaving page and pageRectangle unchanged.
			if (page.X < pagesWidth) {
				page.X += 1;
				result = true;
			} else if (page.Y < pagesHeight) {
				page.X = 1;
				page.Y += 1;
				result = true;
			}

			// For example, with a 700×1000 print area, page (2,1) gives the rectangle (700, 0,
			// 700, 1000) in scaled content coordinates.
			if (result) pageRectangle = new Rectangle(printArea.Width * (page.X-1), printArea.Height * (page.Y-1), printArea.Width, printArea.Height);

			return result;
		}

		// print header
		public void PrintHeader(Graphics aGraphics, Rectangle aArea) {
			float x = 0, y = 0;
			// informe
			RectangleF bounds = new RectangleF(x, y, headerWidth, headerReportHeight);
			if (headerShowReport && bounds.IntersectsWith(aArea)) {
				// The font size is floored at 1 so that a small scale never produces a zero or
				// negative size. Each scaled font is disposed right after drawing.
				using (Font lFont = FontUtils.FontCreate(reportFont.FontFamily, (float)Math.Max(1, reportFont.Size * scale), reportFont.Style)) {
					aGraphics.DrawString(headerReport, lFont, textBrush, bounds, textFormat);
				}
			}

			// página
			bounds.Offset(0, headerReportHeight);
			bounds.Height = headerPageHeight;
			if (headerShowPage && bounds.IntersectsWith(aArea)) {
				using (Font lFont = FontUtils.FontCreate(pageFont.FontFamily, (float) Math.Max(1, pageFont.Size * scale), pageFont.Style)) {
					aGraphics.DrawString(headerPage, lFont, textBrush, bounds, textFormat);
				}
			}

			// comentario
			bounds.Offset(0, headerPageHeight);
			bounds.Height = headerCommentHeight;
			if (headerShowComment && bounds.IntersectsWith(aArea)) {
				using (Font lFont = FontUtils.FontCreate(commentFont.FontFamily, (float) Math.Max(1, commentFont.Size * scale), commentFont.Style)) {
					aGraphics.DrawString(headerComment, lFont, textBrush, bounds, textFormat);
				}
			}

			// descripción
			bounds.Offset(0, headerCommentHeight);
			bounds.Height = headerDescriptionHeight;
			if (headerShowDescription && bounds.IntersectsWith(aArea)) {
				using (Font lFont = FontUtils.FontCreate(descriptionFont.FontFamily, (float) Math.Max(1, descriptionFont.Size * scale), descriptionFont.Style)) {
					aGraphics.DrawString(headerDescription, lFont, textBrush, bounds, textFormat);
				}
			}
		}

		// print signature
		public void PrintSignature(Graphics aGraphics, Rectangle aArea) {
			float x = 0, y = 0;
			// firma
			RectangleF bounds = new RectangleF(x, y, signatureWidth, signatureHeight);
			if (signatureShow && bounds.IntersectsWith(aArea)) {
				using (Font lFont = FontUtils.FontCreate(signatureFont.FontFamily, (float) Math.Max(1, signatureFont.Size * scale), signatureFont.Style)) {
					aGraphics.DrawString(signature, lFont, textBrush, bounds, textFormat);
				}
			}

		}		

		
		#region Propiedades
		public System.Drawing.Size Size
		{
			// Scaled size of the content plus header and signature, valid after InitPrint.
			get { return printSize; }
		}

		public int HeaderHeight
		{
			get { return headerHeight; }
		}

		public int HeaderWidth
		{
			get { return headerWidth; }
		}

		public int SignatureHeight
		{
			get { return signatureHeight; }
		}

		public int SignatureWidth
		{
			get { return signatureWidth; }
		}

		public Point Page
		{
			get { return page; }
		}

		public Rectangle PageRectangle
		{
			get { return pageRectangle; }
		}

		public Brush FolioBrush
		{
			get { return textBrush; }
		}

		public Font FolioFont
		{
			get { return folioFont; }
		}

		[System.ComponentModel.DefaultValue(MarginUnits.muCentimeters)]
		public MarginUnits Units
		{
			// Rewrites the page margins immediately, without converting the stored margin values.
			set { units = value; MarginsSet(); }
			get { return units; }
		}

		[System.ComponentModel.DefaultValue(2.54f)]
		public float MarginLeft
		{
			set { marginLeft = value; MarginsSet(); }
			get { return marginLeft; }
		}
		
		[System.ComponentModel.DefaultValue(1.27f)]
		public float MarginRight
		{
			set { marginRight = value; MarginsSet(); }
			get { return marginRight; }
		}

		[System.ComponentModel.DefaultValue(1.27f)]
		public float MarginTop
		{
			set { marginTop = value; MarginsSet(); }
			get { return marginTop; }
		}

		[System.ComponentModel.DefaultValue(1.27f)]
		public float MarginBottom
		{
			set { marginBottom = value; MarginsSet(); }
			get { return marginBottom; }
		}


		[System.ComponentModel.DefaultValue(false)]
		public bool Fit
		{
			set { fit = value; }
			get { return fit; }
		}
		
		[System.ComponentModel.DefaultValue(1f)]
		public float Scale
		{
			// Only takes effect as the final scale when fit is off, or when the fitted scale falls
			// outside the clamp range.
			set { scale = value; }
			get { return scale; }
		}

		[System.ComponentModel.DefaultValue(1)]
		public int PagesWidth
		{
			set { pagesWidth = value; }
			get { return pagesWidth; }
		}

		[System.ComponentModel.DefaultValue(1)]
		public int PagesHeight
		{
			set { pagesHeight = value; }
			get { return pagesHeight; }
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool HeaderShowReport
		{
			set { headerShowReport = value; }
			get { return headerShowReport; }
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool HeaderShowPage
		{
			set { headerShowPage = value; }
			get { return headerShowPage; }
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool HeaderShowComment
		{
			set { headerShowComment = value; }
			get { return headerShowComment; }
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool HeaderShowDescription
		{
			set { headerShowDescription = value; }
			get { return headerShowDescription; }
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool SignatureShow
		{
			set { signatureShow = value; }
			get { return signatureShow; }
		}
		[System.ComponentModel.DefaultValue("")]
		public string HeaderReport
		{
			// Null becomes an empty string so that the Split calls in InitPrint never see null.
			// The same applies to the other text setters.
			set { headerReport = value ?? ""; }
			get { return headerReport; }
		}

		[System.ComponentModel.DefaultValue("")]
		public string HeaderPage
		{
			set { headerPage = value ?? ""; }
			get { return headerPage; }
		}

		[System.ComponentModel.DefaultValue("")]
		public string HeaderComment
		{
			set { headerComment = value ?? ""; }
			get { return headerComment; }
		}

		[System.ComponentModel.DefaultValue("")]
		public string HeaderDescription
		{
			set { headerDescription = value ?? "";}
			get { return headerDescription; }
		}

		[System.ComponentModel.DefaultValue("")]
		public string Signature
		{
			set { signature = value ?? ""; }
			get { return signature; }
		}

		public System.Drawing.StringFormat FolioFormat
		{
			get { return folioFormat; }
		}

		public string FolioText
		{
			// Looked up from the assembly's resources on every read.
			get { return ResourceUtils.StringGet("PrintData_Folio_Text", typeof(PrintData).Assembly); }
		}
		#endregion
	}
}
