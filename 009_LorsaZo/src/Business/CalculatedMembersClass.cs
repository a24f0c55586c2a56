/*
 * Loads and edits a set of calculated members. The constructors chain so that the select procedure
 * is set first, then the report version, cube, custom and user parameters, and optionally the
 * type. Edit and Delete find an existing item through GetBy by session ID and mark it dirty or
 * deleted. New builds an item through the base New and fills in its fields.
 */
using System;
using FrameworkBase.Business;
using LorsaZo.Business.Interface;

namespace LorsaZo.Business
{
    [Serializable]
    public class CalculatedMembersClass : BATBusinessCollectionBase, ICalculatedMembers
    {
        public CalculatedMembersClass() : base(typeof(CalculatedMemberClass)) 
        {
            base.SelectSP = "sprCalculatedMembers_SelectAll";
        }

        public CalculatedMembersClass(int aCubeID, int aReportVersion, bool aIsCustom, int aUserID) : this() 
        {
            base.Params.Add(new DBParameter("@rverID", aReportVersion));
            base.Params.Add(new DBParameter("@cubeID", aCubeID));
            base.Params.Add(new DBParameter("@cmIsCustom", aIsCustom));
            base.Params.Add(new DBParameter("@userID", aUserID));
        }
        public CalculatedMembersClass(CalculationType aType, int aCubeID, int aReportVersion, bool aIsCustom, int aUserID) : this(aCubeID, aReportVersion, aIsCustom, aUserID)
        {
            base.Params.Add(new DBParameter("@cmType", aType));
        }

        #region Implements ICalculatedMembers
        public override bool SupportsNewFeatures
        {
            get
            {
                return true;
            }
        }
        void ICalculatedMembers.Edit(int aSessionID, CalculationType aType, string aDefintion, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID)
        {
            // If no item has this session ID, GetBy returns null and the first assignment throws
            // NullReferenceException. Delete fails the same way on an unknown ID.
            CalculatedMemberClass lCM = GetBy(aSessionID);
            lCM.Type = aType;
            lCM.Definition = aDefintion;
            lCM.ReportVersionID = aReportVersionID;
            lCM.CubeID = aCubeID;
            lCM.IsCustom = aIsCustom;
            lCM.UserID = aUserID;
            lCM.DirtyMark();
        }
        void ICalculatedMembers.Delete(int aSessionID)
        {
            GetBy(aSessionID).DeletedMark();
        }
        ICalculatedMember ICalculatedMembers.New(CalculationType aType, string aDefintion, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID)
        {
            CalculatedMemberClass lCM = (CalculatedMemberClass)New();
            lCM.Type = aType;
            lCM.Definition = aDefintion;
            lCM.ReportVersionID = aReportVersionID;
            lCM.CubeID = aCubeID;
            lCM.IsCustom = aIsCustom;
            lCM.UserID = aUserID;
            return lCM;
        }
        #endregion

        #region Sub functions
        /// <summary>
        /// Searches NewItems before Values and returns the first item whose SessionID matches. An
        /// unsaved item therefore wins over a loaded one with the same ID. Returns null when
        /// neither set holds a match.
        /// </summary>
        private CalculatedMemberClass GetBy(int aSessionID)
        {
            foreach (CalculatedMemberClass lCMItem in NewItems)
            {
                if (lCMItem.SessionID == aSessionID)
                {
                    return lCMItem;
                }
            }
            foreach (CalculatedMemberClass lCMItem in this.Values) 
            {
                if (lCMItem.SessionID == aSessionID)
                {
                    return lCMItem;
                }
            }
            return null;
        }
        #endregion
    }
}
