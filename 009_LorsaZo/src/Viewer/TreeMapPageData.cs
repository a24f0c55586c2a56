/*
 * Carries the data a tree map view needs on top of the shared page data: the tree itself, the
 * gradient, a group count and level captions keyed by string. It also holds per-measure lists of
 * captions, formats, IDs and value types, plus the measure format rules. Every member is a plain
 * get/set property with no checks, so values stay null, or zero for the count, until a caller sets
 * them.
 */
using System;
using System.Collections.Generic;
using OlapFramework.Data;
using System.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Viewer
{
    /// <summary>
    /// Данные страницы дерева
    /// </summary>
    public class TreeMapPageData : PageDataBase 
    {
        private GradientKindClass Gradient_;
        /// <summary>
        /// GroupCount is not checked against the tree or any list held here.
        /// </summary>
        private int groupCount;
        private Dictionary<string, string> levelsCaptions;
        /// <summary>
        /// The four measure lists are separate fields, and nothing here ties their lengths or order
        /// together. A caller that indexes them in parallel must keep them aligned.
        /// </summary>
        private List<String> measuresCaptions;
        private List<OlapMeasureFormat> measuresFormats;
        private List<string> measuresIDs;
        private List<OlapMeasureValueType> measuresValueTypes;
        private FormatRulesClass treeMapMeasuresFormatRules;
        private OlapTreeMapTree treeMapTree;

        public TreeMapPageData()
        {}

        public GradientKindClass Gradient 
        {
            get { return Gradient_; }
            set { Gradient_ = value; }
        }

        public int GroupCount 
        {
            get { return groupCount; }
            set { groupCount = value; }
        }

        public Dictionary<string, string> LevelsCaptions 
        {
            get { return levelsCaptions; }
            set { levelsCaptions = value; }
        }

        public List<String> MeasuresCaptions 
        {
            get { return measuresCaptions; }
            set { measuresCaptions = value; }
        }

        public List<OlapMeasureFormat> MeasuresFormats 
        {
            get { return measuresFormats; }
            set { measuresFormats = value; }
        }

        public List<string> MeasuresIDs 
        {
            get { return measuresIDs; }
            set { measuresIDs = value; }
        }

        public List<OlapMeasureValueType> MeasuresValueTypes 
        {
            get { return measuresValueTypes; }
            set { measuresValueTypes = value; }
        }

        public FormatRulesClass TreeMapMeasuresFormatRules 
        {
            get { return treeMapMeasuresFormatRules; }
            set { treeMapMeasuresFormatRules = value; }
        }

        public OlapTreeMapTree TreeMapTree 
        {
            get { return treeMapTree; }
            set { treeMapTree = value; }
        }
    }
}
