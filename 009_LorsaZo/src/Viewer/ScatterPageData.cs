/*
 * Extends the shared page data with what a scatter view needs: caption strings, the scatter data
 * and the page settings. All of them are plain get/set properties left null until assigned.
 */
using OlapFormsFramework.Windows.Forms.Grid.Scatter;
using LorsaZo.Business.Settings;

namespace LorsaZo.Viewer
{
    public class ScatterPageData : PageDataBase 
    {
        /// <summary>
        /// Indexes into Captions for the X, Y, size, color and pages items at positions 0 through
        /// 4, so an array read with all five needs at least five entries.
        /// </summary>
        public const int X_ITEM_CAPTION_ID = 0;
        public const int Y_ITEM_CAPTION_ID = 1;
        public const int SIZE_ITEM_CAPTION_ID = 2;
        public const int COLOR_ITEM_CAPTION_ID = 3;
        public const int PAGES_ITEM_CAPTION_ID = 4;

        private string[] scatterCaptions;
        private OlapScatterFormsData scatterData;
        private ScatterReportPageSettings scatterPageSettings;

        public ScatterPageData()
        {}

        public string[] Captions 
        {
            get { return scatterCaptions; }
            set { scatterCaptions = value; }
        }

        public OlapScatterFormsData Data 
        {
            get { return scatterData; }
            set { scatterData = value; }
        }
        

        public ScatterReportPageSettings Settings 
        {
            get { return scatterPageSettings; }
            set { scatterPageSettings = value; }
        }

    }
}
