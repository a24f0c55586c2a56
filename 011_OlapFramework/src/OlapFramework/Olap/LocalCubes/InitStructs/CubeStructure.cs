/*
 * Builds a description of a cube from bracketed names. MeasureAdd sorts each incoming name into a
 * KPI name or a measure name. DimensionHierarchyAppend files "[dimension].[hierarchy]" names under
 * dimensions it creates as needed. CalculatedMeasuresForm later splits the collected measure names
 * into plain and calculated measures, using a map supplied by the caller. The measure names wait
 * in a private list between those calls, so CalculatedMeasuresForm sees only names added before it
 * runs. Lookups compare names exactly and case-sensitively, while the parsing patterns ignore
 * case.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    public class CubeStructure
    {
        /// <summary>
        /// Matches a name that starts with KPI and ends in a quoted argument; for example,
        /// KPIGoal("Margin") yields kpi = Margin.
        /// </summary>
        private static readonly Regex RegKpi = new Regex(@"^KPI.+\(\""(?<kpi>.+)\""\)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Captures the final bracketed part of a measure name; for example, [Measures].[Sales]
        /// yields measure = Sales.
        /// </summary>
        public static readonly Regex RegMeasure = new Regex(@"^\[Measures\].\[(?<measure>.+)\]$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// The dimension prefix is optional. [Date].[Calendar] gives dimension Date and hierarchy
        /// Calendar, while [Product] gives only hierarchy Product.
        /// </summary>
        private static readonly Regex RegDimensionHierarchy = new Regex(@"^(\[(?<dimension>.+)\]\.){0,1}\[(?<hierarchy>.+)\]$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        
        #region Private fields

        /// <summary>
        /// Inner measure names gathered by MeasureAdd, held until CalculatedMeasuresForm classifies
        /// them.
        /// </summary>
        private List<string> mMeasureNamePartLastNames;
        
        private List<DimensionStructure> mDimensions;
        private List<MeasureStructure> mMeasures;
        private List<KpiStructure> mKpi;
        private List<CalculatedMeasureStructure> mCalculatedMeasures;
        
        private string mName;

        #endregion

        #region Constructors
        public CubeStructure() { }
        #endregion

        #region Private methods
        private List<string> MeasureNamePartLastNames
        {
            get { return mMeasureNamePartLastNames ?? (mMeasureNamePartLastNames = new List<string>()); }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Every Contains method compares with string.Equals, which is ordinal and case-sensitive,
        /// so "Sales" and "sales" count as different names.
        /// </summary>
        public bool ContainsDimension(string aName)
        {
            return Dimensions.Find(a => string.Equals(a.Name, aName)) != null;
        }
        
        public bool ContainsMeasure(string aName)
        {
            return Measures.Find(a => string.Equals(a.Name, aName)) != null;
        }
        
        public bool ContainsKpi(string aName)
        {
            return Kpis.Find(a => string.Equals(a.Name, aName)) != null;
        }

        public bool ContainsCalculation(string aName)
        {
            return CalculatedMeasures.Find(a => string.Equals(a.Name, aName)) != null;
        }

        /// <summary>
        /// KPI detection runs first, so a KPI name is never also recorded as a measure. Names that
        /// match neither pattern are dropped without notice.
        /// </summary>
        public void MeasureAdd(string aMeasureName)
        {
            if (string.IsNullOrEmpty(aMeasureName))
            {
                return;
            }

            Match match = RegKpi.Match(aMeasureName);
            if ((match != null) && (match.Groups["kpi"] != null) && match.Groups["kpi"].Success)
            {
                string kpiName = match.Groups["kpi"].Value;
                if (!ContainsKpi(kpiName))
                {
                    // The string converts implicitly to a KpiStructure.
                    Kpis.Add(kpiName);
                }
                return;
            }

            match = RegMeasure.Match(aMeasureName);
            if ((match != null) && (match.Groups["measure"] != null) && match.Groups["measure"].Success)
            {
                string measureNamePartLast = match.Groups["measure"].Value;
                // The same inner name arriving more than once is kept only once.
                if (!MeasureNamePartLastNames.Contains(measureNamePartLast))
                {
                    MeasureNamePartLastNames.Add(measureNamePartLast);
                }
            }
        }

        public void DimensionHierarchyAppend(string aHierarchyName)
        {
            if (string.IsNullOrEmpty(aHierarchyName))
            {
                return;
            }

            Match match = RegDimensionHierarchy.Match(aHierarchyName);
            string hierarchy = match.Groups["hierarchy"].Value;
            // Without a dimension prefix, the hierarchy name doubles as the dimension name.
            string dimension = match.Groups["dimension"].Success ? match.Groups["dimension"].Value : hierarchy;

            DimensionStructure dimension1 = DimensionGetByName(dimension);
            if (dimension1 == null)
            {
                // The new dimension is assigned inside the Add call so the hierarchy step below
                // can use it.
                Dimensions.Add(dimension1 = new DimensionStructure {Name = dimension});
            }
            
            if (!dimension1.ContainsHierarchy(hierarchy))
            {
                // The string converts implicitly to a HierarchyStructure, and the check above
                // keeps each hierarchy unique within its dimension.
                dimension1.Hierarchies.Add(hierarchy);
            }
        }

        /// <summary>
        /// Call this after the MeasureAdd calls. For collected names Sales, Profit and Ratio with
        /// the map {Profit: true, Ratio: false}, Sales becomes a plain measure, Profit becomes a
        /// visible custom calculated measure, and Ratio is skipped. The collected list is not
        /// cleared, so a second call walks it again but adds no duplicates.
        /// </summary>
        public void CalculatedMeasuresForm(IDictionary<string, bool> aCalculatedMembers)
        {
            foreach (string measureNamePartLast in MeasureNamePartLastNames)
            {
                if (aCalculatedMembers.ContainsKey(measureNamePartLast))
                {
                    if (aCalculatedMembers[measureNamePartLast] && !ContainsCalculation(measureNamePartLast))                    
                    {
                        CalculatedMeasures.Add(new CalculatedMeasureStructure {Name = measureNamePartLast, Type = CalculatedMeasureType.cmtCustom, Visible = true});
                    }
                }
                else if (!ContainsMeasure(measureNamePartLast))
                {
                    Measures.Add(measureNamePartLast);
                }
            }
        }

        public DimensionStructure DimensionGetByName(string aName)
        {
            return Dimensions.Find(a => string.Equals(a.Name, aName));
        }

        public CalculatedMeasureStructure CalculationGetByName(string aName)
        {
            // Matches either the exact name or the inner part of a [Measures].[X] name, so both
            // "Profit" and "[Measures].[Profit]" find a calculation named Profit. The pattern is
            // re-run for each list entry.
            return CalculatedMeasures.Find(a => string.Equals(a.Name, aName) || string.Equals(a.Name, RegMeasure.Match(aName).Groups["measure"].Value));
        }

        public void CalculationRemoveByName(string aName)
        {
            // Uses the same two-way match as CalculationGetByName, removing every entry that
            // matches either form.
            CalculatedMeasures.RemoveAll(a => string.Equals(a.Name, aName) || string.Equals(a.Name, RegMeasure.Match(aName).Groups["measure"].Value));
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Each list property creates its list on first read, so callers never see null and can add
        /// to it directly.
        /// </summary>
        public List<DimensionStructure> Dimensions
        {
            get { return mDimensions ?? (mDimensions = new List<DimensionStructure>()); }
        }

        public List<MeasureStructure> Measures
        {
            get { return mMeasures ?? (mMeasures = new List<MeasureStructure>()); }
        }

        public List<KpiStructure> Kpis
        {
            get { return mKpi ?? (mKpi = new List<KpiStructure>()); }
        }

        public List<CalculatedMeasureStructure> CalculatedMeasures
        {
            get { return mCalculatedMeasures ?? (mCalculatedMeasures = new List<CalculatedMeasureStructure>()); }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        #endregion
    }
}
