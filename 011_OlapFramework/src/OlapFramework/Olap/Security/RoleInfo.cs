/*
 * Describes a role by name, with drillthrough and write-back flags, named restriction sets and a
 * list of visual totals. A private helper swaps double and single quotes with their XML entities
 * inside the restriction arrays.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FrameworkBase.Collections;
using FrameworkBase.Data;

namespace OlapFramework.Olap.Security
{
    [Serializable]
    public class RoleInfo : XmlSerializableBase
    {
        private string _Name;

        private bool _DrillthroughEnabled;
        private bool _WriteBackEnabled;

        private NameValueCollectionEx _Restrictions;
        private List<string> _VisualTotals;

        /// <summary>
        /// Leaves Restrictions and VisualTotals null, which is why RoleBackupInfo.ToString checks
        /// them for null.
        /// </summary>
        public RoleInfo()
        {
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one creates empty Restrictions and
        /// VisualTotals collections.
        /// </summary>
        public RoleInfo(string aName, bool aDrillthroughEnabled, bool aWriteBackEnabled)
        {
            this._DrillthroughEnabled = aDrillthroughEnabled;
            this._Name = aName;

            this._Restrictions = new NameValueCollectionEx();
            this._VisualTotals = new List<string>();

            this._WriteBackEnabled = aWriteBackEnabled;
        }

        public bool DrillthroughEnabled
        {
            get { return _DrillthroughEnabled; }
            set { _DrillthroughEnabled = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Has no setter, so callers can change the contents but cannot swap in a new collection.
        /// </summary>
        public NameValueCollectionEx Restrictions
        {
            get { return _Restrictions; }
        }

        public List<string> VisualTotals
        {
            get { return _VisualTotals; }
        }

        public bool WriteBackEnabled
        {
            get { return _WriteBackEnabled; }
            set { _WriteBackEnabled = value; }
        }

        /// <summary>
        /// Handles only the two quote characters; ampersands and angle brackets are left unchanged.
        /// For example, Encode turns He said "it's" into He said &amp;quot;it&amp;apos;s&amp;quot;,
        /// and Decode reverses that.
        /// </summary>
        private static class XmlEscaper
        {
            public static string Decode(string aString)
            {
                // Calling Replace on a null string throws, so a null element in an array passed to
                // the array overload fails here.
                return aString.Replace("&quot;", "\"").Replace("&apos;", "'");
            }

            /// <summary>
            /// Rewrites the array's elements in place and returns the same array; a null array is
            /// returned unchanged.
            /// </summary>
            public static string[] Decode(string[] aStringArray)
            {
                if (aStringArray != null)
                {
                    for (int i = 0; i < aStringArray.Length; i++)
                        aStringArray[i] = XmlEscaper.Decode(aStringArray[i]);
                }
                return aStringArray;
            }

            public static string Encode(string aString)
            {
                return aString.Replace("\"", "&quot;").Replace("'", "&apos;"); ;
            }

            public static string[] Encode(string[] aStringArray)
            {
                if (aStringArray != null)
                {
                    for (int i = 0; i < aStringArray.Length; i++)
                        aStringArray[i] = XmlEscaper.Encode(aStringArray[i]);
                }
                return aStringArray;
            }
        }

        /// <summary>
        /// Each value must be a string[] or null, because the cast throws otherwise. The arrays are
        /// rewritten in place by XmlEscaper, while DictionaryEntry is a struct, so assigning to
        /// oUpdateEntry changes only the local copy.
        /// </summary>
        public void RestrictionsDecode()
        {
            foreach (DictionaryEntry oEntry in this.Restrictions)
            {
                DictionaryEntry oUpdateEntry = oEntry;
                oUpdateEntry.Value = XmlEscaper.Decode((string[])oEntry.Value);
            }
        }

        /// <summary>
        /// Mirror of RestrictionsDecode: it rewrites every restriction array in place with the
        /// quote characters replaced by entities.
        /// </summary>
        public void RestrictionsEncode()
        {
            foreach (DictionaryEntry oEntry in this.Restrictions)
            {
                DictionaryEntry oUpdateEntry = oEntry;
                oUpdateEntry.Value = XmlEscaper.Encode((string[])oEntry.Value);
            }
        }
    }
}
