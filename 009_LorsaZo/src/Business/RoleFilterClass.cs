/*
 * Carries a single role ID in a non-editable business object. It is built with ID -1, and its
 * table attribute has empty table and key names.
 */
using System;
using FrameworkBase.Business.Attributes;
using System.ComponentModel;

namespace LorsaZo.Business
{
	/// <summary>
    /// Implements role access business object (non editable mode).
	/// </summary>
	[Serializable]
    [DBTableAttribute("", "")]
	public class RoleFilterClass : BATNonEditableBOBase
	{
        #region Declarations
        private int _RoleID;
		#endregion
		#region Constructors
        public RoleFilterClass() : base(-1)
		{
        }
        #endregion
		#region Properties
        [DefaultValue(0)]
        [AllowNull(false)]
		public int RoleID
		{
			get { return _RoleID; }
			set
			{
				_RoleID = value; 
			}
		}
        #endregion
	}
}
