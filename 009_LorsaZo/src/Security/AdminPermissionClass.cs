/*
 * Maps one row of the user permissions table, loaded and saved through the stored procedure names
 * set in the constructor and the column attributes on the properties. Setting NameResourceID also
 * resolves the display Name from the resources of this type's assembly, and LanguageUpdate repeats
 * that lookup when the language changes.
 */
using System.Data;
using System.Reflection;
using FormsFramework.Common;
using LorsaZo.Business;
using LorsaZo.Res;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils;

namespace LorsaZo.Security
{
	/// <summary>Objekt repesentujúci záznam v tabuľke s právami použivateľov</summary>
	[
		System.Serializable
		, DBTable("tblAdminPermissions", "amID")
	]
	public class AdminPermissionClass : BATNonEditableBOBase, IMultiLanguage
	{
		#region Members

		private int _AdminUserID;
		
		private string _Name;
		
		private string _NameResourceID;
		
		private AdminPermission _Permission;
		
		#endregion
		#region Constructors

		/// <summary>Constructor</summary>
		/// <param name="aID">Identifikátor objektu</param>
		public AdminPermissionClass( int aID ) : base( aID )
		{
			UpdateSP = "sprAdminPermission_Update";
			SelectSP = "sprAdminPermission_Select";
		}
		
		#endregion
		#region Properties

		[
			AllowNull(false), DBField("auamp_ausrID")
		]
		public int AdminUserID {get {return _AdminUserID;} set {_AdminUserID = value;}}
		
		/// <summary>
		/// Read-only; filled only by the NameResourceID setter and LanguageUpdate.
		/// </summary>
		public string Name {get {return _Name;}}
		
		[
			MaxLength(50), AllowNull(false), DBField("amResourceID"), Updatable(default(UpdateType))
		]
		public string NameResourceID
		{
			get {return _NameResourceID;}
			set
			{
				_NameResourceID = value;
				// Name is recomputed at each assignment, so it always matches the current resource
				// ID.
				_Name = ResourceUtils.StringGet( NameResourceID, ( ( IMultiLanguage ) this ).ResourceAssembly );
			}
		}
		
		/// <summary>
		/// The enum is stored in the database as a single byte.
		/// </summary>
		[
			AllowNull(false), DBField("auampPermission"), DBFieldType(DbType.Byte)
		]
		public AdminPermission Permission {get {return _Permission;} set {_Permission = value;}}
		
		/// <summary>
		/// Recomputes Name with the same lookup as the NameResourceID setter so a language switch
		/// updates the cached text.
		/// </summary>
		void IMultiLanguage.LanguageUpdate() {_Name = ResourceUtils.StringGet( NameResourceID, ( ( IMultiLanguage ) this ).ResourceAssembly );}
		Assembly IMultiLanguage.ResourceAssembly {get {return GetType().Assembly;}}
		
		#endregion
	}
}
