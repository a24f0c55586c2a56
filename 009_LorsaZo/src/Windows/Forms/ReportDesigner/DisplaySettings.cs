/*
 * Implements IDisplaySettings with a single integer, DrillThroughMaxRows, held in a plain field
 * that is read and written without any checks.
 */
#region

using System;
using System.Data.SqlClient;
using System.Drawing.Design;
using System.IO.Compression;
using System.Windows.Forms;
using FormsFramework.Common;
using FormsFramework.Windows.Forms;
using OlapFramework;
using OlapFormsFramework.Windows.Forms;
using AdvancedForm=FormsFramework.Windows.Forms.AdvancedForm;

#endregion

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public class DisplaySettings : Interface.IDisplaySettings
    {
        /// <summary>
        /// This is zero until set, and no range is enforced, so a negative value is stored as
        /// given.
        /// </summary>
        private Int32 _drillThroughMaxRows;

        public DisplaySettings()
        {
        }

        public Int32 DrillThroughMaxRows
        {
            set { this._drillThroughMaxRows = value; }
            get { return this._drillThroughMaxRows; }
        }
    }
}
