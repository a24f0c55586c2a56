/*
 * Holds three caption maps, keyed and valued by strings, for the columns, context and rows of an
 * export.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace LorsaZo.Utils
{
    public class ExportHierarchyCaptions
    {
        public ExportHierarchyCaptions()
        {
        }
        Dictionary<String, String> FColumnsHash;
        /// <summary>
        /// Each map is created empty on first read and the same instance is returned afterwards, so
        /// callers can add entries directly and never receive null.
        /// </summary>
        public Dictionary<String, String> Columns
        {
            get 
            {
                if (FColumnsHash == null)
                    FColumnsHash = new Dictionary<String, String>();
                return FColumnsHash;
            }
        }
        Dictionary<String, String> FContextHash;
        public Dictionary<String, String> Context
        {
            get
            {
                if (FContextHash == null)
                    FContextHash = new Dictionary<String, String>();
                return FContextHash;
            }
        }
        Dictionary<String, String> FRowsHash;
        public Dictionary<String, String> Rows
        {
            get
            {
                if (FRowsHash == null)
                    FRowsHash = new Dictionary<String, String>();
                return FRowsHash;
            }
        }

    }
}
