/*
 * Base user control that hides several inherited appearance and layout properties from the
 * designer's property grid and from IntelliSense without changing how they behave. Every override
 * only forwards to the base member; the overrides exist so that Browsable(false) and
 * EditorBrowsable(Never) can be attached, because those attributes only take effect on a member
 * declared here. The class carries the same pair, so it is hidden from those same listings too.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using FormsFramework.Windows.Forms;

namespace OlapFormsFramework.Common
{
	/// <summary>
	/// Summary description for UserControlBase.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class UserControlBase : AdvancedUserControl
	{
		/// <summary>
		/// 
		/// </summary>
		public UserControlBase()
			: base()
		{

		}


		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AllowDrop
		{
			// Forwarding to base keeps runtime behaviour identical; removing an override would
			// bring that property back into the designer.
			get	{return(base.AllowDrop);}
			set {base.AllowDrop = value;}
		}



		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Color ForeColor
		{
			get {return(base.ForeColor);}
			set {base.ForeColor = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override RightToLeft RightToLeft
		{
			get {return(base.RightToLeft);}
			set {base.RightToLeft = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage
		{
			get {return(base.BackgroundImage);}
			set {base.BackgroundImage = value;}
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Font Font
		{
			get { return(base.Font); }
			set { base.Font = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			// Text stays fully usable from code; only its visibility in the editor and designer
			// changes.
			get { return(base.Text); }
			set { base.Text = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool AutoScroll
		{
			get { return(base.AutoScroll); }
			set { base.AutoScroll = value; }
		}
	}
}
