/*
 * Identifies a user's application session by a user ID plus an identifier object, and treats two
 * instances as equal when both match. The verification time is kept only in memory, because it is
 * excluded from serialization.
 */
using System;

namespace LorsaZo.Utils
{
    [Serializable]
    public class UserAppInfo
    {
        // It is an identifier (for SharePoint - a session ID) by which we can identify a user's web browser session.
        private object _UniqueAppIdentifier;

        private int _UserID;
        /// <summary>
        /// After deserialization this field holds default(DateTime).
        /// </summary>
        [NonSerialized]
        private DateTime _VerifiedOn;

        public UserAppInfo(int aUserID, object aUniqueAppIdentifier)
        {
            _UserID = aUserID;
            _UniqueAppIdentifier = aUniqueAppIdentifier;
        }

        public override bool Equals(object aObject)
        {
            UserAppInfo item = aObject as UserAppInfo;
            if(item != null)
                if(this._UserID == item.UserID)
                    return _UniqueAppIdentifier.Equals(item.UniqueAppIdentifier);
            return false;

        }
        /// <summary>
        /// Hashes the identifier alone, which stays consistent with Equals because equal instances
        /// always share that identifier.
        /// </summary>
        public override int GetHashCode()
        {
            return _UniqueAppIdentifier.GetHashCode();
        }

        public object UniqueAppIdentifier { get { return _UniqueAppIdentifier; } }
        public int UserID { get { return _UserID; } }
        public DateTime VerifiedOn { get { return _VerifiedOn; } set { _VerifiedOn = value; } }


    }
}
