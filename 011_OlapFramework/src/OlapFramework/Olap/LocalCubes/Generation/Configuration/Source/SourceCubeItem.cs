using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using OlapFramework.Olap.LocalCubes.InitStructs;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
    /// <summary>
    /// Представляет описанный в конфиге куб, откуда будет происходитт экспорт
    /// </summary>
    [XmlTagName("SourceCube")]
    [Serializable]
    public class SourceCubeItem : SourceObjectBase
    {
        /// <summary>
        /// Matches one "Create [Dynamic] [Hidden] Member [CurrentCube.]Measures.&lt;name&gt; ...;"
        /// statement up to its first semicolon, so a semicolon inside the expression cuts the match
        /// short. The "name" group takes bracketed or bare parts joined by dots, e.g. "CREATE
        /// MEMBER CURRENTCUBE.[Measures].[Profit] AS 1;" gives "[Profit]".
        /// </summary>
        private const string REG_CALC = @"Create (Dynamic )?(HIDDEN )?Member (\[CurrentCube\]\.|CurrentCube\.)?(\[Measures\]|Measures)\.(?<name>(([^\;\)\(\s\[\]\.]+)|(\[([^\[\]]*)\]))(\.((([^\;\)\(\[\]\.]+)|(\[([^\[\]]*)\]))))*)[^;]*;";

        /// <summary>
        /// Вычисления, которые необходимо дотащить в целевой куб
        /// </summary>
        private SourceObjectsCollection<SourceCalculationItem> _Calculations;

        /// <summary>
        /// Метод для получения вычислений из куба
        /// </summary>
        private void _ScriptsAndCalculationsFetch()
        {
            List<SourceCalculationItem> calcs = new List<SourceCalculationItem>();
            // IgnoreCase lets the keywords match in any letter case, as script text is written.
            Regex p = new Regex(REG_CALC, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
            // The server is taken from Parent.Parent, so a cube must sit under a database that
            // sits under a server, or the casts throw. The action is given _CubeName, not
            // CubeName.
            ScriptsFetchAction scr = (ScriptsFetchAction)ExecuteAction(new ScriptsFetchAction(((SourceServerItem)this.Parent.Parent).ServerName, ((SourceServerItem)this.Parent.Parent).ServerVersion, ((SourceDatabaseItem)this.Parent).DatabaseName, this._CubeName));
            // Sets the stripped script as a side effect. The delegate also fills calcs in the
            // order the statements appear.
            _ScriptWithoutCalculations = p.Replace(scr.Scripts, delegate(Match m)
                {
                    // The name group occurs once per match, so its single capture is the whole
                    // dotted name.
                    string name = m.Groups["name"].Captures[0].Value;
                    // Only leading '[' and trailing ']' are trimmed: "[Profit]" becomes "Profit",
                    // while "[A].[B]" becomes "A].[B". The full matched statement is kept with the
                    // item.
                    calcs.Add(new SourceCalculationItem(name.Trim(new char[] { '[' }).Trim(new char[] { ']' }), m.Value, scr.CalculationSettings.Find(delegate(CalculationSettings s)
                    {
                        // Settings are matched by the full "[Measures].[Profit]" form, ignoring
                        // case.
                        return string.Equals(s.Name, string.Format("[Measures].[{0}]", name.Trim(new char[] { '[' }).Trim(new char[] { ']' })), StringComparison.InvariantCultureIgnoreCase);
                    })));
                    // Each statement is replaced by a marker comment between line breaks. The
                    // neighbouring statements stay on separate lines and the position of each
                    // removed calculation stays visible.
                    return string.Format("{0}/* Placeholder for {1} */{0}", Environment.NewLine, name);
                }
            );
            // The collection is rebuilt on every fetch, so calculations from an earlier fetch are
            // dropped.
            this._Calculations = new SourceObjectsCollection<SourceCalculationItem>(this);
            foreach (SourceCalculationItem c in calcs)
            {
                if ((this.Restrictions != null && this.Restrictions.KpiRestrictions != null) && this.Restrictions.KpiRestrictions.Contains(c.Caption))
                {
                    continue;
                }
                bool addit = false;
                // Destination creates a DestinationCubeItem on first read, so this check always
                // passes. Reading it here creates one if none was set.
                if (this.Destination != null)
                {
                    foreach (DestinationCalculationItem calculation in this.Destination.Calculations)
                    {
                        // A calculation already held by the target is reused in place of the newly
                        // parsed one. This keeps the settings made for the target across a
                        // refetch.
                        if (calculation.SourceCalculation.Caption == c.Caption)
                        {
                            this._Calculations.Add(calculation.SourceCalculation);
                            addit = true;
                            break;
                        }
                    }
                }
                if (!addit)
                {
                    this._Calculations.Add(c);
                }
            }
        }

        /// <summary>
        /// Метод для собственно получения вычислений из куба
        /// </summary>
        public void ScriptsAndCalculationsFetch()
        {
            this._ScriptsAndCalculationsFetch();
        }

        public SourceObjectsCollection<SourceCalculationItem> Calculations
        {
            get { return _Calculations; }
        }

        /// <summary>
        /// Внутрнний объект куба
        /// </summary>
        [NonSerialized]
        private Cube Cb;

        /// <summary>
        /// Внутрнний объект куба
        /// </summary>
        public Cube Cube
        {
            // Resolved by _CubeName from the parent database on first read and then cached. Cb is
            // not serialized, so it is looked up again after deserialization.
            get { return Cb ?? (this.Cb = ((SourceDatabaseItem)this.Parent).Database.Cubes.GetByName(this._CubeName)); }
        }

        /// <summary>
        /// Внутренняя переменная для хранения имени куба, если не используется внутренний куб
        /// </summary>
        private string _CubeName;
        /// <summary>
        /// Имя куба, если не используется закрывая объект <see cref="Cube"/>
        /// </summary>
        [XmlSave]
        public string CubeName
        {
            // Once a Cube object is held, its name wins over the stored one. The setter only
            // changes _CubeName, which the fetch actions and ToString use.
            get { return Cb != null ? Cb.Name : this._CubeName; }
            set { this._CubeName = value; }
        }

        /// <summary>
        /// Внутрнняя переменная для хранения объекта целевого куба <see cref="DestinationCubeItem"/>
        /// </summary>
        private DestinationCubeItem _Destination;
        /// <summary>
        /// Связанный целевой куб
        /// </summary>
        public DestinationCubeItem Destination
        {
            get { return this._Destination ?? (this._Destination = new DestinationCubeItem(this)); }
            set { this._Destination = value; }
        }

        /// <summary>
        /// Внутренняя переменная, хранящая ссылку на коллекцию объектов <see cref="SourceDimensionItem"/>
        /// </summary>
        private SourceObjectsCollection<SourceDimensionItem> _Dimensions;
        /// <summary>
        /// Перечень измерений
        /// </summary>
        public SourceObjectsCollection<SourceDimensionItem> Dimensions
        {
            get
            {
                return _Dimensions ?? (_Dimensions = new SourceObjectsCollection<SourceDimensionItem>(this));
            }
        }

        /// <summary>
        /// Внутрнняя переменная, хранящая коллекцию объектов <see cref="SourceKpiItem"/>, представляющих собой KPI
        /// </summary>
        private SourceObjectsCollection<SourceKpiItem> _Kpis;
        /// <summary>
        /// Перечень KPI
        /// </summary>
        public SourceObjectsCollection<SourceKpiItem> Kpis
        {
            get
            {
                return _Kpis ?? (_Kpis = new SourceObjectsCollection<SourceKpiItem>(this));
            }
        }

        /// <summary>
        /// Внутренняя переменная, хранящая ссылку на объект <see cref="SourceObjectsCollection"/>, представляющая собой перечень задействованных в OLAP QUERY групп мер
        /// </summary>
        private SourceObjectsCollection<SourceMeasureGroupItem> _MeasureGroups;
        /// <summary>
        /// Перечень задействованных в OLAP QUERY групп мер
        /// </summary>
        public SourceObjectsCollection<SourceMeasureGroupItem> MeasuresGroups
        {
            get
            {
                return _MeasureGroups ?? (_MeasureGroups = new SourceObjectsCollection<SourceMeasureGroupItem>(this));
            }
        }

        /// <summary>
        /// Внтренняя переменная, храняшаая скрипт с вычислениями
        /// </summary>
        private string _Script;

        /// <summary>
        /// скрипт с вычислениями
        /// </summary>
        public string Script
        {
            get { return this._Script; }
            set { this._Script = value; }
        }

        /// <summary>
        /// Внутренняя переменная, хранящая скрипт, из которого удалены вычисления
        /// </summary>
        private string _ScriptWithoutCalculations;

        /// <summary>
        /// скрипт, из которого удалены вычисления
        /// </summary>
        public string ScriptWithoutCalculations
        {
            get { return this._ScriptWithoutCalculations; }
            set { this._ScriptWithoutCalculations = value; }
        }

        /// <summary>
        /// Внутренняя переменная, хранящая в себе ссылку на объект, ограничивающий куб
        /// </summary>
        private CubeRestrictions Cr;

        /// <summary>
        /// Ограничение куба
        /// </summary>
        public CubeRestrictions Restrictions
        {
            get { return this.Cr; }
            set { this.Cr = value; }
        }

        /// <summary>
        /// Метод для получения всех измерений, которые относятся к указанному кубу
        /// </summary>
        private SourceObjectsCollection<SourceDimensionItem> _DimensionsFetch()
        {
            string sn = ((SourceServerItem)this.Parent.Parent).ServerName;
            DimensionsFetchAction dimFetchAction = (DimensionsFetchAction)ExecuteAction(new DimensionsFetchAction(sn, ((SourceServerItem)this.Parent.Parent).ServerVersion, ((SourceDatabaseItem)this.Parent).DatabaseName, this._CubeName));
            SourceObjectsCollection<SourceDimensionItem> objSrcDimC = dimFetchAction.Dimensions;
            SourceObjectsCollection<SourceDimensionItem> objSrcDims = new SourceObjectsCollection<SourceDimensionItem>(this);
            foreach (SourceDimensionItem objSrcDim in objSrcDimC)
            {
                if ((this.Restrictions != null) && (this.Restrictions.DimensionHierarchyRestrictions != null) && this.Restrictions.DimensionRestrictionFind(objSrcDim.DimensionName) == null) continue;
                bool addit = false;
                if (this.Destination != null)
                    foreach (DestinationDimensionItem objItm in this.Destination.Dimensions)
                        if (objItm.SourceDimension.DimensionName == objSrcDim.DimensionName)
                        {
                            // Unlike KPIs and measure groups, the kept dimension first gets
                            // PropertiesAssign with the fetched one and is then reused.
                            objItm.SourceDimension.PropertiesAssign(objSrcDim);
                            objSrcDims.Add(objItm.SourceDimension);
                            addit = true;
                            break;
                        }
                if (!addit) objSrcDims.Add(objSrcDim);
            }
            return objSrcDims;
        }

        /// <summary>
        /// Метод для получения KPI куба
        /// </summary>
        private SourceObjectsCollection<SourceKpiItem> _KpisFetch()
        {
            string sn = ((SourceServerItem)this.Parent.Parent).ServerName;
            KpisFetchAction kpiFetchAction = (KpisFetchAction)ExecuteAction(new KpisFetchAction(sn, ((SourceServerItem)this.Parent.Parent).ServerVersion, ((SourceDatabaseItem)this.Parent).DatabaseName, this._CubeName));
            SourceObjectsCollection<SourceKpiItem> objSrcKpiC = kpiFetchAction.Kpis;
            SourceObjectsCollection<SourceKpiItem> objSrcKpis = new SourceObjectsCollection<SourceKpiItem>(this);
            foreach (SourceKpiItem objSrcKpi in objSrcKpiC)
            {
                // Restrictions act as an allow-list: a KPI is kept when no list is set or when the
                // list names it. An empty list keeps none.
                if ((Restrictions == null) || (Restrictions.KpiRestrictions == null) || (Restrictions.KpiRestrictions.Contains(objSrcKpi.KpiName)))
                {
                    bool addit = false;
                    if (Destination != null)
                        foreach (DestinationKpiItem objItm in Destination.Kpis)
                            if (objItm.SourceKpi.KpiName == objSrcKpi.KpiName)
                            {
                                objSrcKpis.Add(objItm.SourceKpi);
                                addit = true;
                                break;
                            }
                    if (!addit) objSrcKpis.Add(objSrcKpi);
                }
            }
            return objSrcKpis;
        }

        /// <summary>
        /// Метод для получения задействованных в запросе групп мер
        /// </summary>
        private SourceObjectsCollection<SourceMeasureGroupItem> _MeasureGroupsFetch()
        {
            string sn = ((SourceServerItem)this.Parent.Parent).ServerName;
            MeasureGroupsFetchAction olapMgf = (MeasureGroupsFetchAction)ExecuteAction(new MeasureGroupsFetchAction(sn, ((SourceServerItem)this.Parent.Parent).ServerVersion, ((SourceDatabaseItem)this.Parent).DatabaseName, this._CubeName));
            SourceObjectsCollection<SourceMeasureGroupItem> objSrcColl = olapMgf.MeasureGroups;
            SourceObjectsCollection<SourceMeasureGroupItem> objCreatedColl = new SourceObjectsCollection<SourceMeasureGroupItem>(this);
            foreach (SourceMeasureGroupItem objSrc in objSrcColl)
            {
                bool addit = false;
                if (this.Destination != null)
                    foreach (DestinationMeasureGroupItem objDest in this.Destination.MeasureGroups)
                        if (objDest.SourceMeasureGroup.MeasureGroupName == objSrc.MeasureGroupName)
                        {
                            objCreatedColl.Add(objDest.SourceMeasureGroup);
                            addit = true;
                            break;
                        }
                if (!addit) objCreatedColl.Add(objSrc);
            }
            return objCreatedColl;
        }

        /// <summary>
        /// Метод для получения всех параметров куба
        /// </summary>
        public void ItemsFetch()
        {
            // Each call replaces its collection wholesale, so items added by hand to these
            // collections are lost.
            DimensionsFetch();
            MeasureGroupsFetch();
            KpisFetch();
            ScriptsAndCalculationsFetch();
        }
        /// <summary>
        /// Метод для получения всех измерений, которые относятся к указанному кубу
        /// </summary>
        public void DimensionsFetch()
        {
            _Dimensions = this._DimensionsFetch();
        }
        /// <summary>
        /// Метод для получения KPI куба
        /// </summary>
        public void KpisFetch()
        {
            _Kpis = this._KpisFetch();
        }
        /// <summary>
        /// Метод для получения задействованных в запросе групп мер
        /// </summary>
        public void MeasureGroupsFetch()
        {
            _MeasureGroups = this._MeasureGroupsFetch();
        }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public SourceCubeItem()
        {
        }

        /// <summary>
        /// Конструктор для создания объекта на основе существующего
        /// </summary>
        public SourceCubeItem(Cube aCube)
        {
            this.Cb = aCube;
            // Unlike SourceDatabaseItem, a null cube is not checked here and throws.
            this._CubeName = this.Cb.Name;
        }

        public override string ToString()
        {
            return this._CubeName;
        }
    }
}
