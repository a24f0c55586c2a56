/*
 * Maps one row that pairs a user parameter with a role, stating whether the parameter applies to
 * that role. Only Applicable and RoleID can be written back, through the
 * sprRoleUserParameter_Update procedure. The parameter's name and notes are read with the row but
 * marked as not updatable.
 */
namespace LorsaZo.Business
{
	using System;
	using FrameworkBase.Business.Attributes;

	/// <summary>
	/// Klasa parametru użytkownika w kontekście roli
	/// </summary>
	[Serializable]
	[DBTable("tblRoleParamApplicable", "prmID")]
	public class RoleUserParameterClass : BATNonEditableBOBase
	{
		#region Fields

		private bool _Applicable;
		private string _ParameterName;
		private string _ParameterNotes;
		private Int32 _RoleID;

		#endregion
		#region Constructors

		public RoleUserParameterClass(Int32 aID)
			: base(aID)
		{
			UpdateSP = "sprRoleUserParameter_Update";
		}

		#endregion
		#region Properties

		/// <summary>
		/// Null is not allowed here, so every row must say yes or no.
		/// </summary>
		[AllowNull(false)]
		[DBField("rpa_applicable")]
		public bool Applicable
		{
			get
			{
				return _Applicable;
			}
			set
			{
				_Applicable = value;
			}
		}

		/// <summary>
		/// Shown only; an update does not write this field.
		/// </summary>
		[MaxLength(255)]
		[Updatable(UpdateType.None)]
		[DBField("prmName")]
		public string ParameterName
		{
			get
			{
				return _ParameterName;
			}
			set
			{
				_ParameterName = value;
			}
		}

		[MaxLength(1024)]
		[DBField("prmNotes")]
		[Updatable(UpdateType.None)]
		public string ParameterNotes
		{
			get
			{
				return _ParameterNotes;
			}
			set
			{
				_ParameterNotes = value;
			}
		}

		[AllowNull(false)]
		[DBField("rpa_roleID")]
		public Int32 RoleID
		{
			get
			{
				return _RoleID;
			}
			set
			{
				_RoleID = value;
			}
		}

		#endregion

	}
}
