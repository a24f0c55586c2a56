/*
 * Holds one calculated member: its calculation type, definition text, report version, cube, custom
 * flag and user, each exposed as a read-write property tagged with a DBField column name. The
 * constructor sets the delete and update procedure names and copies the ID into a read-only
 * session ID, which CalculatedMembersClass uses to find the item again.
 */
using System;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
    [Serializable]
    [DBTable("tblCalculatedMembers", "cmID")]
    public class CalculatedMemberClass : BATNonEditableBOBase, LorsaZo.Business.Interface.ICalculatedMember
    {
        private CalculationType _Type;
        private string _Definition;
        private int _ReportVersionID;
        private int _CubeID;
        private bool _IsCustom;
        private int _UserID;
        //Temporary properties used to Udpate.
        private readonly int _SessionID;

        public CalculatedMemberClass(int aID) : base(aID)
        {
            // _SessionID keeps the ID given at construction. CalculatedMembersClass.GetBy matches
            // on this value, so edits and deletes can reach items that are still only in NewItems.
            _SessionID = aID;
            base.DeleteSP = "sprCalculatedMember_Delete";
            base.UpdateSP = "sprCalculatedMember_Update";
        }

        [DBField("cmType")]
		[AllowNull(false)]
		public CalculationType Type
		{
			get
			{
				return _Type;
			}
			set
			{
				_Type = value;
			}
		}

        [AllowNull(false)]
		[DBField("cmDefinition")]
		[MaxLength(2147483647)]
		public System.String Definition
		{
			get
			{
				return _Definition;
			}
			set
			{
				_Definition = value;
			}
		}
		
		[AllowNull(true)]
		[DBField("rverID")]
		public System.Int32 ReportVersionID
		{
			get
			{
				return _ReportVersionID;
			}
			set
			{
				_ReportVersionID = value;
			}
		}
		
		[AllowNull(true)]
		[DBField("cubeID")]
		public System.Int32 CubeID
		{
			get
			{
				return _CubeID;
			}
			set
			{
				_CubeID = value;
			}
		}
		
		[DBField("cmIsCustom")]
		[AllowNull(false)]
		public System.Boolean IsCustom
		{
			get
			{
				return _IsCustom;
			}
			set
			{
				_IsCustom = value;
			}
		}
		
		[DBField("userID")]
		[AllowNull(false)]
		public System.Int32 UserID
		{
			get
			{
				return _UserID;
			}
			set
			{
				_UserID = value;
			}
		}

        #region Temporary properties used to Udpate.
        public override bool SupportsNewFeatures
        {
            get
            {
                return true;
            }
        }
        public int SessionID
        {
            get 
            {
                return _SessionID;
            }
        }
        #endregion
    }
}
