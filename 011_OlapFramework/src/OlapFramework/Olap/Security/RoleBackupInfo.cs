/*
 * Holds one role name and a dictionary of RoleInfo entries keyed by cube. It renders them as an
 * indented text report that lists each cube's flags, visual totals and allowed sets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FrameworkBase.Collections.Generic;
using System.Collections;

namespace OlapFramework.Olap.Security
{
    [Serializable]
    public class RoleBackupInfo
    {
        string _RoleName;

        /// <summary>
        /// Created lazily by RoleInfos, so it can stay null until it is first read.
        /// </summary>
        SerializableDictionary<string, RoleInfo> _RoleInfos;

        public RoleBackupInfo()
        {
        }

        public RoleBackupInfo(string aRoleName)
        {
            _RoleName = aRoleName;
        }

        /// <summary>
        /// For each cube the report prints the two flags, then visual totals and allowed sets only
        /// when those collections are not null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.AppendLine(string.Format("Role Name : {0}", _RoleName));
            foreach (KeyValuePair<string, RoleInfo> kvp in RoleInfos)
            {
                ret.AppendLine(string.Format("  Cube : {0}", kvp.Key));
                ret.AppendLine(string.Format("    DrillThrough : {0}", kvp.Value.DrillthroughEnabled));
                ret.AppendLine(string.Format("    WriteBack : {0}", kvp.Value.WriteBackEnabled));

                if (kvp.Value.VisualTotals != null)
                {
                    ret.AppendLine("    Visual Totals : ");
                    foreach (string vTotals in kvp.Value.VisualTotals)
                    {
                        ret.AppendLine(string.Format("      {0}", vTotals));
                    }
                }

                if (kvp.Value.Restrictions != null)
                {
                    ret.AppendLine("    Allowed Sets :");
                    foreach (DictionaryEntry allowedSet in kvp.Value.Restrictions)
                    {
                        // Continuation lines are indented by key length plus 10 spaces. For the
                        // key "Sales", the first item starts after 14 characters (6 spaces, 5
                        // letters, " : "), and the following items start after 15 spaces.
                        string separator = String.Format(",{0}{1}", Environment.NewLine, new string(' ', ((string)allowedSet.Key).Length + 10));

                        // A null value prints as Unrestricted. Any other value is cast to string[]
                        // and joined, so a value of another type throws InvalidCastException.
                        ret.AppendLine(string.Format("      {0} : {1}", allowedSet.Key, allowedSet.Value == null? "Unrestricted" : string.Join(separator, (string[])allowedSet.Value)));
                    }


                }
                
            }

            return ret.ToString();
        }

        public SerializableDictionary<string, RoleInfo> RoleInfos
        {
            // The getter never returns null, even after the setter has been given null, because
            // the next read creates an empty dictionary.
            get { 
                if (_RoleInfos == null)
                    _RoleInfos = new SerializableDictionary<string, RoleInfo>();
                
                return _RoleInfos; 
            }
            set { _RoleInfos = value; }
        }

        public string RoleName
        {
            get { return _RoleName; }
            set { _RoleName = value; }
        }
    }
}
