namespace LorsaZo.Windows.Forms.Validation
{
	/// <summary>
	/// Standard objects and functions.
	/// </summary>
	public static class ValidationDefs
	{
		#region Properties

		/// <summary>
		/// Validation calculated members message.
		/// </summary>
		public static string CalculatedMemberMessage
		{
			// Each access looks the text up again by resource key in this assembly, so every key
			// must exist in its resources.
			get { return FrameworkBase.Utils.ResourceUtils.StringGet("ValidationDefs_CalculatedMember_Message", typeof(ValidationDefs).Assembly); }
		}

		/// <summary>
		/// Validation calculated sets message
		/// </summary>
		public static string CalculatedSetMessage
		{
			get { return FrameworkBase.Utils.ResourceUtils.StringGet("ValidationDefs_CalculatedSet_Message", typeof(ValidationDefs).Assembly); }
		}

		/// <summary>
		/// Validation report caption.
		/// </summary>
		public static string Caption
		{
			// This is the caption for the validation report and is looked up by key like the
			// messages.
			get { return FrameworkBase.Utils.ResourceUtils.StringGet("ValidationDefs_Caption", typeof(ValidationDefs).Assembly); }
		}

		/// <summary>
		/// Validation message.
		/// </summary>
		public static string Message
		{
			get { return FrameworkBase.Utils.ResourceUtils.StringGet("ValidationDefs_Message", typeof(ValidationDefs).Assembly); }
		}
	
		#endregion Properties
	}
}
