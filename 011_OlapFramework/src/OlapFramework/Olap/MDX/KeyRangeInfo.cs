/*
 * Serializable, mutable holder for a key range: the begin and end member strings plus a count.
 * Nothing here derives or checks the values, so callers fill and read them directly.
 */
namespace OlapFramework.Olap.MDX
{
    using System;
    using OlapFramework.Olap.MDX.Configuration;

    [Serializable]
    public class KeyRangeInfo
    {
        private string _BeginMember;
        private int _Count;
        private string _EndMember;

        public KeyRangeInfo()
        {
            // Count starts at zero while both member strings stay null until they are set.
            this._Count = 0;
        }

        public string BeginMember
        {
            get
            {
                return this._BeginMember;
            }
            set
            {
                this._BeginMember = value;
            }
        }

        public int Count
        {
            get
            {
                return this._Count;
            }
            set
            {
                this._Count = value;
            }
        }

        public string EndMember
        {
            get
            {
                return this._EndMember;
            }
            set
            {
                this._EndMember = value;
            }
        }
    }
}
