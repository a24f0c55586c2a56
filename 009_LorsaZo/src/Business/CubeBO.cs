/*
 * Describes one cube by its string cube ID, name, type, description and last data update time. The
 * values are kept as plain properties with length and null rules, but with no DBField columns and
 * an empty DBTable, so they are filled through the full constructor or the setters.
 */
using System;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business
{
    [Serializable]
    [DBTable("", "")]
    public class CubeBO : BATNonEditableBOBase
    {
        //Any changes must be applied to contructors also dont forget default values!
        private string _CubeID;
        private string _Description;
        private DateTime _LastDataUpdate;
        private string _Name;
        private CubeType _Type;

        public CubeBO(int aID, string aCubeID, string aName, CubeType aType, string aDescription, DateTime aLastDataUpdate)
            : base(aID)
        {
            _CubeID = aCubeID;
            _Name = aName;
            _Type = aType;
            _Description = aDescription;
            _LastDataUpdate = aLastDataUpdate;
        }
        /// <summary>
        /// Leaves every field at its default: null strings, DateTime.MinValue and the enum's zero
        /// value. Callers still have to set CubeID, Name and Type, whose AllowNull is false.
        /// </summary>
        public CubeBO(int aID) : base(aID) { }

        [MaxLength(50)]
        [AllowNull(false)]
        public string CubeID
        {
            get { return _CubeID; }
            set { _CubeID = value; }
        }
        [MaxLength(50)]
        [AllowNull(true)]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        [AllowNull(true)]
        public DateTime LastDataUpdate
        {
            get { return _LastDataUpdate; }
            set { _LastDataUpdate = value; }
        }
        [MaxLength(50)]
        [AllowNull(false)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        [AllowNull(false)]
        public CubeType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
    }
}
