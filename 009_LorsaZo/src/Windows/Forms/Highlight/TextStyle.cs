/*
 * TextStyle turns the two low bits of its ID into a FontStyle, and TextStyles builds the four
 * resulting styles with names read from string resources.
 */
using System;
using System.Reflection;
using FrameworkBase.Utils;

using FrameworkBase.Business.Attributes;
using LorsaZo.Business;

namespace LorsaZo.Windows.Forms.Highlight
{
	[global::System.Serializable]
	[DBTable("", "")]
	public class TextStyle : BATNonEditableBOBase
	{
		private global::System.Drawing.FontStyle _FontStyle;
		private string _Name;

		public TextStyle(int aID)
			: base(aID)
		{
			// Bit 0x02 adds Bold and bit 0x01 adds Italic; ID 3 gives Bold|Italic and ID 0 leaves
			// the default, Regular.
			if ((ID & 0x02) == 0x02)
				_FontStyle = _FontStyle | global::System.Drawing.FontStyle.Bold;
			if ((ID & 0x01) == 0x01)
				_FontStyle = _FontStyle | global::System.Drawing.FontStyle.Italic;
		}

		public global::System.Drawing.FontStyle FontStyle
		{
			get { return _FontStyle; }
		}

        public String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

	}

	/// <summary>
	///   Collection of the available text styles.
	/// </summary>
	[global::System.Serializable]
	public class TextStyles : global::FrameworkBase.Business.DataPortableBusinessCollection
	{
		public TextStyles() :
			base(typeof(TextStyle))
		{
            IsAutoFetched = false;
            Assembly lAssembly = Assembly.GetExecutingAssembly();
			// IDs 0 to 3 cover every combination of the two style bits.
			for (int i = 0; i < 4; i++)
			{
				TextStyle ls = new TextStyle(i);
                // Resource keys run from TextStyles_Class_Style0 to TextStyles_Class_Style3,
                // matching the IDs.
                ls.Name = ResourceUtils.StringGet("TextStyles_Class_Style" + i, lAssembly);
                Add(ls.ID, ls);
			}
		}
	}
}
