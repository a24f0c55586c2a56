using System.Drawing;

namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap
{
	/// <summary>
	/// Drawing format of the group headers and bodies of one grouping level of the tree map.
	/// </summary>
	class GroupFormat
	{
		#region Properties
		public int Height { get; set; }
		/// <summary>Header background.</summary>
		public Brush FillBack { get; set; }
		/// <summary>Header highlight, tiled from the header's top left corner.</summary>
		public TextureBrush FillBackHot { get; set; }
		/// <summary>Body background below the header.</summary>
		public Brush FillBody { get; set; }
		public Pen PenHeaderHot { get; set; }
		public Font FontHeader { get; set; }
		public Brush FontHeaderBrush { get; set; }
		#endregion
	}
}
