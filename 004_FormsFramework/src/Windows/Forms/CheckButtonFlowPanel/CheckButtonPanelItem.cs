/*
 * Holds one selectable entry's caption, image and attached value, plus an enabled flag. Only
 * Enabled can change after construction, and the three-argument constructor always creates the
 * item enabled.
 */
using System.Drawing;
namespace FormsFramework.Windows.Forms.CheckButtonFlowPanel
{
	public class CheckButtonPanelItem
	{
		private bool _enabled;
		private Image _image;
		private string _text;
		private object _value;
		public CheckButtonPanelItem(string aText, object aValue, Image aImage) : this(aText, aValue, aImage, true)
		{
		}
		/// <summary>
		/// The caption, value and image are stored as given, with no null checks.
		/// </summary>
		public CheckButtonPanelItem(string aText, object aValue, Image aImage, bool aEnabled)
		{
			_enabled = aEnabled;
			_text = aText;
			_value = aValue;
			_image = aImage;
		}
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}
		public Image Image
		{
			get
			{
				return _image;
			}
		}
		public string Text
		{
			get
			{
				return _text;
			}
		}
		public object Value
		{
			get
			{
				return _value;
			}
		}
	}
}
