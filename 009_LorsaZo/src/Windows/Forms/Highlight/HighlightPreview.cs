/*
 * A label that shows its text in the colors and font of the assigned HighlightKindClass. Callers
 * set HighlightKind and then call Preview again after each change, because the label does not
 * redraw when the object changes.
 */
namespace LorsaZo.Windows.Forms.Highlight
{
	using FormsFramework.Windows.Forms;
	using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
	using System.ComponentModel;
	using FormsFramework.Utils;

	/// <summary>
	/// Implements a highlight preview label.
	/// </summary>
	[ToolboxItem(true)]
	public class HighlightPreview : AdvancedLabel
	{
		#region Standard Properties

		private HighlightKindClass _HighlightKind;

		#endregion

		#region Public Methods

		/// <summary>
		/// Previews the highlight kind.
		/// </summary>
		public void Preview()
		{
			// HighlightKind must be set first. The integer TextStyle is converted to a FontStyle
			// through TextStyle.
			ForeColor = HighlightKind.TextColor;
			BackColor = HighlightKind.BackColor;
			Font = FontUtils.FontCreate(HighlightKind.FontName, HighlightKind.FontSize,
				new TextStyle(HighlightKind.TextStyle).FontStyle);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The highlight kind.
		/// </summary>
		[Browsable(false)]
		public HighlightKindClass HighlightKind
		{
			set
			{
				_HighlightKind = value;
			}
			get
			{
				return _HighlightKind;
			}
		}

		#endregion
	}
}
