using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms
{
   public partial class OrientationControl: AdvancedUserControl
   {

      System.ComponentModel.IContainer components = null;
      AdvancedGroupControl _gcOrientation;
      OrientationLabel _olOrientation;
		AdvancedLabel _lblDegrees;
		DevExpress.XtraEditors.SpinEdit _seDegrees;

		public OrientationControl()
		{
			InitializeComponent();
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		void InitializeComponent()
		{
			this._gcOrientation = new AdvancedGroupControl();
			this._olOrientation = new OrientationLabel();
			this._lblDegrees = new AdvancedLabel();
			this._seDegrees = new DevExpress.XtraEditors.SpinEdit();
			((System.ComponentModel.ISupportInitialize)(this._seDegrees.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gcOrientation)).BeginInit();
			this._gcOrientation.SuspendLayout();
			this.SuspendLayout();
			// 
			// _gcOrientation
			// 
			this._gcOrientation.Controls.Add(this._olOrientation);
			this._gcOrientation.Controls.Add(this._seDegrees);
			this._gcOrientation.Controls.Add(this._lblDegrees);
			this._gcOrientation.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gcOrientation.Location = new System.Drawing.Point(0, 0);
			this._gcOrientation.MinimumSize = new System.Drawing.Size(139, 124);
			this._gcOrientation.Name = "_gcOrientation";
			this._gcOrientation.ResourceID = "OrientationControl_gcOrientation_Text";
			this._gcOrientation.TabIndex = 0;
			// 
			// _olOrientation
			// 
			this._olOrientation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._olOrientation.Location = new System.Drawing.Point(6, 26);
			this._olOrientation.Name = "_olOrientation";
			this._olOrientation.OrientationType = FormsFramework.Windows.Forms.OrientationControlType.octBottom;
			this._olOrientation.Size = new System.Drawing.Size(127, 66);
			this._olOrientation.TabIndex = 0;
			this._olOrientation.EventAngleChanged += delegate(object sender, EventArgs e) { _seDegrees_EditValueChanged(sender, e); };
			this._olOrientation.EventEditValueChanged += delegate(object sender, EventArgs e) { _olOrientation_EventEditValueChanged(sender, e); };
			// 
			// _lblDegrees
			// 
			this._lblDegrees.AutoSize = false;
			this._lblDegrees.Location = new System.Drawing.Point(69, 100);
			this._lblDegrees.Name = "_lblDegrees";
			this._lblDegrees.ResourceID = "OrientationControl_lblDegrees_Text";
			this._lblDegrees.Size = new System.Drawing.Size(60, 13);
			this._lblDegrees.TabIndex = 2;
			// 
			// _seDegrees
			// 
			this._seDegrees.AutoSize = false;
			this._seDegrees.EditValue = new decimal(new int[] {0,0,0,0});
			this._seDegrees.Location = new System.Drawing.Point(6, 98);
			this._seDegrees.Name = "_seDegrees";
			this._seDegrees.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
			this._seDegrees.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this._seDegrees.Size = new System.Drawing.Size(60, 20);
			this._seDegrees.Properties.Mask.EditMask = "D";
			this._seDegrees.Properties.MaxValue = new decimal(new int[] {180,0,0,0});
			this._seDegrees.Properties.MinValue = new decimal(new int[] {0,0,0,0});
			this._seDegrees.TabIndex = 1;
			this._seDegrees.EditValueChanged += new System.EventHandler(this._seDegrees_EditValueChanged);
			// 
			// OrientationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._gcOrientation);
			this.MinimumSize = new System.Drawing.Size(139, 124);
			this.Name = "OrientationControl";
			((System.ComponentModel.ISupportInitialize)(this._seDegrees.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcOrientation)).EndInit();
			this._gcOrientation.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		static readonly object _eventEditValueChanged = new object();

		public event EventHandler EventEditValueChanged
		{
			add { Events.AddHandler(_eventEditValueChanged, value); }
			remove { Events.RemoveHandler(_eventEditValueChanged, value); }
		}


		void _seDegrees_EditValueChanged(object sender, EventArgs e)
		{
			_olOrientation.Angle = OrientationType == OrientationControlType.octLeft ? (int)_seDegrees.Value + 180 : (int)_seDegrees.Value;
			if (Events[_eventEditValueChanged] != null)
				(Events[_eventEditValueChanged] as EventHandler).Invoke(this, e);
		}

		void _olOrientation_EventEditValueChanged(object sender, EventArgs e)
		{
			_seDegrees.EditValueChanged -= new EventHandler(_seDegrees_EditValueChanged);
			_seDegrees.Value = OrientationType == OrientationControlType.octLeft ? _olOrientation.Angle - 180 : _olOrientation.Angle;
			_seDegrees.EditValueChanged += new EventHandler(_seDegrees_EditValueChanged);
		}

		#region Public Properties

		public int Degrees
		{
			get { return (int)_seDegrees.Value; }
			set { _seDegrees.Value = value; }
		}

		public OrientationControlType OrientationType
		{
			get { return _olOrientation.OrientationType; }
			set
			{
				switch (value)
				{
					case OrientationControlType.octBottom:
						this.MinimumSize = new System.Drawing.Size(139, 124);
						this.Size = new System.Drawing.Size(139, 124);
						_gcOrientation.MinimumSize = new System.Drawing.Size(139, 124);
						_olOrientation.Size = new System.Drawing.Size(127, 66);
						_lblDegrees.Location = new System.Drawing.Point(69, 100);
						_seDegrees.Location = new System.Drawing.Point(6, 98);
						_seDegrees.Properties.MinValue = 0;
						_seDegrees.Properties.MaxValue = 180;
						break;

					case OrientationControlType.octLeft:
						this.MinimumSize = new System.Drawing.Size(135, 185);
						this.Size = new System.Drawing.Size(135, 185);
						_gcOrientation.MinimumSize = new System.Drawing.Size(135, 185);
						_olOrientation.Size = new System.Drawing.Size(66, 127);
						_lblDegrees.Location = new System.Drawing.Point(69, 161);
						_seDegrees.Location = new System.Drawing.Point(6, 159);
						_seDegrees.Properties.MinValue = -90;
						_seDegrees.Properties.MaxValue = 90;
						break;

					case OrientationControlType.octRight:
						this.MinimumSize = new System.Drawing.Size(135, 185);
						this.Size = new System.Drawing.Size(135, 185);
						_gcOrientation.MinimumSize = new System.Drawing.Size(135, 185);
						_olOrientation.Size = new System.Drawing.Size(66, 127);
						_lblDegrees.Location = new System.Drawing.Point(69, 161);
						_seDegrees.Location = new System.Drawing.Point(6, 159);
						_seDegrees.Properties.MinValue = -90;
						_seDegrees.Properties.MaxValue = 90;
						break;
				}
				_olOrientation.OrientationType = value;
				_olOrientation.Angle = OrientationType == OrientationControlType.octLeft ? (int)_seDegrees.Value + 180 : (int)_seDegrees.Value;
			}
		}

		#endregion

	}
}
