using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using FormsFramework.Common;
using FrameworkBase.Utils;
using DevExpress.XtraEditors;

namespace FormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// Summary description for AdvancedCheckEdit.
	/// </summary>
	public class AdvancedCheckEdit : CheckEdit, IMultiLanguage
	{
		private bool _isRotated90CounterClockwise = false;
		private Assembly _resourceAssembly;
		private string _resourceID;

		#region Constructors and Destructors

		public AdvancedCheckEdit()
		{
			// This is the assembly whose code called the constructor, and ResourceID strings are
			// looked up in it.
			_resourceAssembly = Assembly.GetCallingAssembly();

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Updates on the caption on language change
		/// </summary>
		private void ResourceUpdate()
		{
			// Text stays unchanged until both are set, and setting ResourceID back to null keeps
			// the last text.
			if (_resourceAssembly != null && _resourceID != null)
				Text = ResourceUtils.StringGet(_resourceID, _resourceAssembly);
		}

		protected override void OnPaint(PaintEventArgs aEventArgs)
		{
			if (_isRotated90CounterClockwise)
			{
				// The whole clip area is filled with BackColor under the current transform before
				// rotating.
				aEventArgs.Graphics.FillRectangle(
					new SolidBrush(BackColor),
					aEventArgs.Graphics.ClipBounds);
				// The saved transform is put back after painting, so later painting in this pass
				// is not rotated.
				Matrix tempMatrix = aEventArgs.Graphics.Transform.Clone();
				aEventArgs.Graphics.RotateTransform(-90f);
				// Integer division happens before the cast: with Width 101 and Height 20, the
				// shift is (40, 20) after the -90 degree turn.
				aEventArgs.Graphics.TranslateTransform((float) ((Width - Height) / 2), (float) Height, MatrixOrder.Append);
				base.OnPaint(aEventArgs);
				// The caption starts at x 16 and is centred vertically; with Height 20 and text
				// height 13.6, y is (20 - 13) / 2 = 3.
				aEventArgs.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor), 16f, (float) ((Height - ((int) aEventArgs.Graphics.MeasureString(Text, Font).Height)) / 2));
				aEventArgs.Graphics.Transform = tempMatrix;
				return;
			}
			base.OnPaint(aEventArgs);
		}

		#endregion

		#region Properties

		/// <summary>
		/// DefaultValue only affects designer serialization and reset; it does not set the font.
		/// </summary>
		[DefaultValue(typeof(Font), "Tahoma, 8.25pt, style=Regular")]
		public override System.Drawing.Font Font
		{
			get { return base.Font; }
			set { base.Font = value; }
		}

		//
		//	This property will rotate the control through 90 degrees
		//	CounterClockwise if true
		public bool IsRotated90CounterClockwise
		{
			get { return _isRotated90CounterClockwise; }
			set 
			{ 
				bool isRotate90CounterClockwise = value;
				_isRotated90CounterClockwise = isRotate90CounterClockwise;
				if (isRotate90CounterClockwise)
				{
					// Turning rotation on disables focus and auto sizing, and turning it off does
					// not restore them.
					Properties.AllowFocused = Properties.AutoHeight = Properties.AutoWidth = false;
				}
			}
		}

		/// <summary>
		/// Gets the explicit resource assembly for the control. The control
		/// will never change this assembly automatically.
		/// </summary>
		public Assembly ResourceAssembly
		{
			get { return _resourceAssembly; }
		}

		/// <summary>
		/// Controls the resource string ID used for setting the 
		/// <see cref="Control.Text"/> property of the control. Setting this property to
		/// a non-null value will cause the Text property to be replaced with
		/// the resource string. The control will take changes in language
		/// into account.
		/// </summary>
		public string ResourceID
		{
			get { return _resourceID; }
			set 
			{ 
				_resourceID = value; 
				ResourceUpdate();
			}
		}

		#endregion

		#region IMultiLanguage Members

		public void LanguageUpdate()
		{
			ResourceUpdate();
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Framework Generated Code

		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			// AdvancedCheckEdit
			components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
