/*
 * Shows a group box whose caption is reloaded from assembly resources when the resource ID or
 * lookup mode changes, or when LanguageUpdate is called. It also records the visibility last
 * requested through SetVisibleCore and exposes it as VisibleInternal.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using System.Reflection;
using FrameworkBase.Utils;
using System.ComponentModel;
using FormsFramework.Common;

namespace FormsFramework.Windows.Forms
{
	/// <summary>
	/// このクラスは、多言語対応コントロールです。
	/// </summary>
	[ToolboxItem(true)]
	public class AdvancedGroupControl : GroupControl, IMultiLanguage
	{
		private bool _IsResourceIDCustom     = false;
		/// <summary>
		/// Defaults to the assembly that called the constructor.
		/// </summary>
		private Assembly _ResourceAssembly   = Assembly.GetCallingAssembly();
		private string _ResourceID = null;
		private bool _visibleInternal;

		public AdvancedGroupControl()
		{
			_visibleInternal = base.Visible;
		}

		#region Private Methods

		/// <summary>
		/// make multilanguage.
		/// </summary>
		private void ResouceAdapt()
		{
			// Nothing changes until both ResourceID and ResourceAssembly are set, so the current
			// Text is kept.
			if (_ResourceID != null && _ResourceAssembly != null)
			{
				this.Text = _IsResourceIDCustom ?
					ResourceUtils.CustomStringGet(_ResourceID, _ResourceAssembly) :
					ResourceUtils.StringGet(_ResourceID, _ResourceAssembly);
			}
		}
		#endregion

		/// <summary>
		/// overriden to monitor visibility of this object.
		/// </summary>
		protected override void SetVisibleCore(bool aValue)
		{
			// Holds the requested value, which can differ from Visible while a parent is hidden.
			_visibleInternal = aValue;
			base.SetVisibleCore(aValue);
		}

		#region IMultiLanguage メンバ

		public void LanguageUpdate()
		{
			ResouceAdapt();	
		}

		/// <summary>
		/// Assemblyに設定されたリソースから持ってくるかどうか。
		/// trueの場合は、ResourceUtils.CustomXXXXを使います。
		/// </summary>
		public bool IsResourceIDCustom
		{
			get{return _IsResourceIDCustom;}
			set{
				// Reloads the caption only when the mode actually changes.
				if(_IsResourceIDCustom != value){
					_IsResourceIDCustom = value;
					ResouceAdapt();
				}
			}
		}

		/// <summary>
		/// Resource文字列の取得や設定に利用されます。
		/// </summary>
		[ Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public Assembly ResourceAssembly
		{
			get{return _ResourceAssembly;}
			// Setting this does not reload the caption; call LanguageUpdate afterwards.
			set{_ResourceAssembly = value;}
		}

		public string ResourceID
		{
			get{return _ResourceID;}
			set
			{
				if(_ResourceID != value){
					_ResourceID = value;
					ResouceAdapt();
				}
			}
		}
		#endregion

		public bool VisibleInternal
		{
			get
			{
				return _visibleInternal;
			}
		}
	}
}
