/*
 * Holds layout metrics for buttons, items and spacing in static fields, with a static get/set
 * property for each. Every value is shared across the whole process, so assigning one changes what
 * every later reader gets.
 */
namespace FormsFramework.Windows.Forms
{
    using System.Resources;
	using System.Windows.Forms;

	public class AdvancedStyles
	{
		/// <summary>
		/// These fields are static and writable through the public setters, so they work as global
		/// settings rather than constants.
		/// </summary>
		private static int buttonHeightDefault = 23;
		private static int buttonWidthDefault = 75;
		private static int itemHeightDefault = 20;
		/// <summary>
		/// Evaluates to 300.
		/// </summary>
		private static int itemWidthDefault = 150*2;
		private static int spacerBorderHeight = 10;
		private static int spacerBorderWidth = 13;
		private static int spacerButtonHeight = 5;
		private static int spacerButtonWidth = 10;
		private static int spacerHeight = 5;

		/// <summary>
		/// The instance constructor sets up no state; every member of the class is static.
		/// </summary>
		public AdvancedStyles()
		{
		}


		public static int BUTTON_HEIGHT_DEFAULT
		{
			get{ return AdvancedStyles.buttonHeightDefault; }
			set{ AdvancedStyles.buttonHeightDefault = value; }
		}
		public static int BUTTON_WIDTH_DEFAULT
		{
			get{ return AdvancedStyles.buttonWidthDefault; }
			set{ AdvancedStyles.buttonWidthDefault = value; }
		}
		public static int ITEM_HEIGHT_DEFAULT
		{
			get{ return AdvancedStyles.itemHeightDefault; }
			set{ AdvancedStyles.itemHeightDefault = value; }
		}
		public static int ITEM_WIDTH_DEFAULT
		{
			get{ return AdvancedStyles.itemWidthDefault; }
			set{ AdvancedStyles.itemWidthDefault = value; }
		}
		public static int SPACER_BORDER_HEIGHT
		{
			get{ return AdvancedStyles.spacerBorderHeight; }
			set{ AdvancedStyles.spacerBorderHeight = value; }
		}
		public static int SPACER_BORDER_WIDTH
		{
			get{ return AdvancedStyles.spacerBorderWidth; }
			set{ AdvancedStyles.spacerBorderWidth = value; }
		}
		public static int SPACER_BUTTON_HEIGHT
		{
			get{ return AdvancedStyles.spacerButtonHeight; }
			set{ AdvancedStyles.spacerButtonHeight = value; }
		}
		public static int SPACER_BUTTON_WIDTH
		{
			get{ return AdvancedStyles.spacerButtonWidth; }
			set{ AdvancedStyles.spacerButtonWidth = value; }
		}
		public static int SPACER_HEIGHT
		{
			get{ return AdvancedStyles.spacerHeight; }
			set{ AdvancedStyles.spacerHeight = value; }
		}

	}
}
