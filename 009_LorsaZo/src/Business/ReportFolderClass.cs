/*
 * Maps a row of tblReportFolders, keyed by rpfID, to a logged business object holding a folder's
 * name, parent and status. Besides the base select, update and delete procedures, DeleteCheck runs
 * a separate count query for this folder and a given user.
 */
using System;
using System.Data;
using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
    [Serializable]
    [DBTableAttribute("tblReportFolders", "rpfID")]
    public class ReportFolderClass : BATLoggedBOBase
	{
		#region declaration
		private string _Name;
        private int _ParentID;
        private FolderStatus _Status;
		#endregion

		public ReportFolderClass (int aID):base(aID)
		{
			SelectSP = "sprReportFolder_Select";
			UpdateSP = "sprReportFolder_Update";
			DeleteSP = "sprReportFolder_Delete";
		}

        public bool DeleteCheck(int aUserID)
        {
            DBParameterCollection p = new DBParameterCollection();
            p.Add("@rpfID", ID);
            p.Add("@usrID", aUserID);

            // The scalar is cast straight to int; any count above zero gives true, and 0 gives
            // false.
            int count = (int)DataPortableBusinessObject.ScalarExecute("sprReportFolder_DeleteCheck", CommandType.StoredProcedure, p);

            return count > 0;
        }

        /// <summary>
        /// Always 0, so every folder reports the same image index.
        /// </summary>
        public int ImageIndex
        {
            get { return 0; }
        }

		[AllowNull(false)]
		[MaxLength(255)]
		[DBFieldAttribute("rpfName")]
		public string Name
		{
			get	{ return _Name;	}
			set	{ _Name = value; }
		}

        /// <summary>
        /// ParentID is the only mapped field here without AllowNull(false).
        /// </summary>
        [DBFieldAttribute("rpfParent_rpfID")]
		public int ParentID
		{
			get	{ return _ParentID;	}
			set	{ _ParentID = value; }
		}

		[AllowNull(false)]
		[DBFieldAttribute("rpfStatus")]
		public FolderStatus Status
		{
			get	{ return _Status; }
			set	{ _Status = value; }
		}
	}
}
