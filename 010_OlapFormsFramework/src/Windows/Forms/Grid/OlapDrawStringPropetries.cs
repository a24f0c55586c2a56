/*
 * Carries the colours, font, string format and orientation used to draw text in a grid cell, and
 * creates solid brushes on demand. Font and StringFormat fall back to the grid properties until
 * either one is set directly, and setting either one drops the grid link for both. Disposing
 * releases the brushes and any font or string format assigned through the setters.
 */
using System;

using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using FrameworkBase.Debug;

namespace OlapFormsFramework.Windows.Forms.Grid
{
	public class OlapDrawStringPropetries : ManualDisposed, IDisposable
	{
		private SolidBrush backBrush;
		private SolidBrush textBrush;
		private SolidBrush selectedBackBrush;
		private SolidBrush selectedTextBrush;
		private bool isFontCloned;
		private bool isStringFormatCloned;
		private Font font;
		private StringFormat stringFormat;
		private OlapGridProperties gridProperties;
		private Color backColor;
		private Color selectedBackColor;
		private Color selectedTextColor;
		private Color textColor;
		private Formatting.Orientation _orientation;

		public OlapDrawStringPropetries()
		{
		}

		public Color BackColor
		{
			set{this.backColor = value;}
			get{ return this.backColor;}
		}

		public Color TextColor
		{
			set{this.textColor = value;}
			get{ return this.textColor;}
		}
		public Color SelectedBackColor
		{
			set{this.selectedBackColor = value;}
			get{ return this.selectedBackColor;}
		}

		public Color SelectedTextColor
		{
			set{this.selectedTextColor = value;}
			get{ return this.selectedTextColor;}
		}

		/// <summary>
		/// Each brush is made from its colour on first read and then kept, so changing the colour
		/// afterwards does not change a brush that already exists.
		/// </summary>
		public SolidBrush BackBrush
		{
			get
			{
				if (this.backBrush == null)
					this.backBrush = new SolidBrush(this.BackColor);

				return this.backBrush;
			}
		}

		public SolidBrush TextBrush
		{
			get
			{
				if (this.textBrush == null)
					this.textBrush = new SolidBrush(this.TextColor);

				return this.textBrush;
			}
		}

		public SolidBrush SelectedBackBrush
		{
			get
			{
				if (this.selectedBackBrush == null)
					this.selectedBackBrush = new SolidBrush(this.SelectedBackColor);

				return this.selectedBackBrush;
			}
		}

		public SolidBrush SelectedTextBrush
		{
			get
			{
				if (this.selectedTextBrush == null)
					this.selectedTextBrush = new SolidBrush(this.SelectedTextColor);

				return this.selectedTextBrush;
			}
		}
		
		public Font Font
		{
			get
			{
				if (this.font != null)
					return this.font;
				if ( this.gridProperties == null)
					return null;
				return this.gridProperties.Font;
			}
			set
			{
				// Only a font assigned earlier through this setter is disposed here; a font read
				// from gridProperties is never held in the field.
				if ( this.font != null)
				{
					if ( this.isFontCloned)
					{
						this.font.Dispose();
					}
				} 
				this.isFontCloned = true;
				// Clearing gridProperties also ends StringFormat's fallback: after setting only
				// Font, StringFormat returns null unless it was set as well.
				this.gridProperties = null;
				this.font = value;
			}

		}

		public Formatting.Orientation Orientation
		{
			get{return this._orientation;}
			set{this._orientation = value;}
		}

		public StringFormat StringFormat
		{
			get
			{
				if (this.stringFormat != null)
					return this.stringFormat;
				if ( this.gridProperties == null)
					return null;
				return this.gridProperties.StringFormat;
			}
			set
			{
				if ( this.stringFormat != null)
				{
					if ( this.isStringFormatCloned)
					{
						this.stringFormat.Dispose();
					}
				} 
				
				this.isStringFormatCloned = true;
				this.gridProperties = null;
				this.stringFormat = value;
			}
		}

		public OlapGridProperties GridProperties
		{
			set
			{
				// Font is cleared first because its setter nulls gridProperties; doing it after
				// the assignment would wipe the new grid link.
				this.Font = null;
				this.gridProperties = value; 
			}
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			if ( this.font != null)
			{
				if ( this.isFontCloned)
					this.font.Dispose();

			} 
			if ( this.stringFormat != null)
			{
				// stringFormat is non-null at this point, so the property returns the field
				// itself.
				if ( this.isStringFormatCloned)
					this.StringFormat.Dispose();

			} 
			if (this.backBrush != null)
				this.backBrush.Dispose();

			if (this.textBrush != null)
				this.textBrush.Dispose();

			if (this.selectedBackBrush != null)
				this.selectedBackBrush.Dispose();

			if (this.selectedTextBrush != null)
				this.selectedTextBrush.Dispose();
		
			this.gridProperties = null;

			// This runs only through an IDisposable reference, because Dispose is an explicit
			// interface member.
			GC.SuppressFinalize(this);
		}

		#endregion

	}
}
