/*
 * Maps one row of tblParamDynamicLookup, keyed by ID, to a caption and the ID of the parameter it
 * belongs to, and names sprParameterLookup_Update for saving.
 */
using System;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
	/// <summary>
	/// Summary description for ParameterLookupClass.
	/// </summary>
	[Serializable()]
	[DBTable("tblParamDynamicLookup", "ID")]
	public class ParameterLookupClass:BATNonEditableBOBase
	{
		#region Fields

		private string _Caption;
		private int _UserParameterID;

		#endregion
		#region .ctor

		public ParameterLookupClass(int aID):base(aID)
		{
			UpdateSP = "sprParameterLookup_Update";
		}
		#endregion
		#region Properties

		[DBField("pdlCaptionValue")]
		[AllowNull(false)]
		[MaxLength(255)]
		public string Caption
		{
			get {return _Caption;}
			set {_Caption = value;}
		}
		
		/// <summary>
		/// The required pdl_prmID column ties this lookup to its parameter.
		/// </summary>
		[DBField("pdl_prmID")]
		[AllowNull(false)]
		public int UserParameterID
		{
			get {return _UserParameterID;}
			set {_UserParameterID = value;}
		}

        #endregion

    }
}
