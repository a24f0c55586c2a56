/*
 * XML-backed calculated member that keeps only a definition string and a calculation type, both
 * mapped to XML fields. The other ICalculatedMember members return fixed values, and their setters
 * discard what is assigned.
 */
using System;
using LorsaZo.Business.Interface;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business.XML
{
    public class CalculatedMemberXBOBase : FrameworkBase.Business.XmlBusinessObjectBase, ICalculatedMember
    {
    #region private
        private string FDefinition;
        private CalculationType FType;
    #endregion
    #region public
    #region constructors
        public CalculatedMemberXBOBase()
        { }
        /// <summary>
        /// Chains to the ID constructor with -1, so members created from a definition alone start
        /// with ID -1.
        /// </summary>
        public CalculatedMemberXBOBase(string _Definition)
            : this(-1)
        {
            this.FDefinition = _Definition;
        }
        public CalculatedMemberXBOBase(int aID)
            : base(aID)
        { }
        public CalculatedMemberXBOBase(int aID, string aDefinition)
            : base(aID)
        {
            this.FDefinition = aDefinition;
        }
    #endregion
        #region properties
        public override bool SupportsNewFeatures
        {
            get { return true; }
        }
        #region ICalculatedMember Members
        /// <summary>
        /// Always reports Int32.MinValue; assigned values are ignored.
        /// </summary>
        public int CubeID
        {
            get { return Int32.MinValue; }
            set { }
        }
        [XmlField("Definition")]
        public string Definition
        {
            get { return FDefinition; }
            set { FDefinition = value; }
        }

        /// <summary>
        /// IsCustom, ReportVersionID and UserID below likewise return constants (false, 0 and 0)
        /// and ignore assignments.
        /// </summary>
        public bool IsCustom
        {
            get { return false; }
            set { }
        }

        public int ReportVersionID
        {
            get { return 0; }
            set { }
        }

        [XmlField("Type")]
        public CalculationType Type
        {
            get { return FType; }
            set { FType = value; }
        }

        public int UserID
        {
            get { return 0; }
            set { }
        }
        /// <summary>
        /// Read-only and returns the object's own ID, so SessionID and ID always agree.
        /// </summary>
        public int SessionID
        {
            get
            {
                return ID;
            }
        }
        #endregion
        #endregion
    #endregion
    }
}
