/*
 * Carries a page's configuration string and temporary file name, together with one kind of export
 * payload. Each constructor fills a different payload. A grid page gets ExportData plus its
 * measure. A tree-map page gets TreeMapExportData, and a scatter page gets ScatterExportData. The
 * fields a constructor does not assign stay null, so a reader can tell which kind of page was
 * copied by which export property is non-null. All values are set only in the constructors and
 * exposed through read-only properties.
 */
namespace LorsaZo.Windows.Forms.ReportDesigner
{
    using OlapFormsFramework.Windows.Forms.Grid;
    using OlapFramework.Olap.Metadata;

    public sealed class PageCopyData
    {
        private string mConfiguration;
        private ExportData mExportData;
        /// <summary>
        /// Set only by the grid constructor; it is null for tree-map and scatter copies.
        /// </summary>
        private OlapMeasureObjectBase mMeasure;
        private ScatterExportData mScatterExportData;
        private TreeMapExportData mTreeMapExportData;
        private string mTmpFileName;

        public PageCopyData(string aConfiguration, string aTmpFileName, ExportData aExportData, OlapMeasureObjectBase aMeasure)
        {
            this.mConfiguration = aConfiguration;
            this.mTmpFileName = aTmpFileName;
            this.mExportData = aExportData;
            this.mMeasure = aMeasure;
        }

        public PageCopyData(string aConfiguration, string aTmpFileName, TreeMapExportData aTreeMapExportData)
        {
            this.mConfiguration = aConfiguration;
            this.mTmpFileName = aTmpFileName;
            this.mTreeMapExportData = aTreeMapExportData;
        }

        public PageCopyData(string aConfiguration, string aTmpFileName, ScatterExportData aScatterExportData)
        {
            this.mConfiguration = aConfiguration;
            this.mTmpFileName = aTmpFileName;
            this.mScatterExportData = aScatterExportData;
        }

        public string Configuration
        {
            get
            {
                return this.mConfiguration;
            }
        }

        public ExportData ExportData
        {
            get
            {
                return this.mExportData;
            }
        }

        public OlapMeasureObjectBase Measure
        {
            get
            {
                return this.mMeasure;
            }
        }

        public ScatterExportData ScatterExportData
        {
            get
            {
                return this.mScatterExportData;
            }
        }

        public TreeMapExportData TreeMapExportData
        {
            get
            {
                return this.mTreeMapExportData;
            }
        }

        public string TmpFileName
        {
            get
            {
                return this.mTmpFileName;
            }
        }
    }
}
