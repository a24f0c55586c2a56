/*
 * Holds a single password value of up to 50 characters as a non-editable business object with ID
 * -1 that maps to no table.
 */
using System;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
	/// <summary>
	/// Summary description for PasswordClass.
	/// </summary>
	[Serializable()]
	[DBTable("", "")]
	public class PasswordClass:BATNonEditableBOBase
	{
		#region .ctor

		public PasswordClass():base(-1)	
		{
		}

		#endregion

		#region Fields 

		string _Password; 

		#endregion

		#region Properties

		[MaxLength(50)]
		public string Password
		{
			get {return _Password;}
			set {_Password = value;}
		}

	
		#endregion
	}
}
