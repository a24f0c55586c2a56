/*
 * Builds an Analysis Services KPI from a source KPI. Create adds a KPI with the same name and ID
 * to the parent destination cube's Cube and copies the source properties across, so the parent
 * cube's Cube object must exist before Create is called. The class also presents the KPI as an
 * IMeasureObject, whose group and subgroup come from its source's display folders. Validation
 * always succeeds and adds a line to the report.
 */
using System;
using System.Collections.Generic;

using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Validation;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
	[XmlTagName("DestinationKpi")]
    [Serializable]
	public class DestinationKpiItem : DestinationObjectBase, IValidatable, IDisposable, IMeasureObject
    {
        /// <summary>
        /// Set only by Create and not serialized, so it is null after deserialization until Create
        /// runs again.
        /// </summary>
        [NonSerialized] private Kpi _Kpi;

        private SourceKpiItem _SourceKpi;
        private bool _IsValid;

        #region Constructors and destructor

        public DestinationKpiItem()
        {
        }
				
		/// <summary>
        /// Создает объект назначения для KPI с указанным источником.
		/// </summary>
        /// <param name="aSource">Источник для создания объекта назначения.</param>
        public DestinationKpiItem(SourceKpiItem aSource)
        {
            // Goes through the property setter, and then the getter links the source back to this
            // destination.
            this.SourceKpi = aSource;
            this.SourceKpi.Destination = this;
		}

        #endregion

        #region Methods 
        /// <summary>
        /// Casts Parent to the cube type, so a KPI whose parent is not a DestinationCubeItem throws
        /// InvalidCastException here.
        /// </summary>
        private DestinationCubeItem GetParentCube()
        {
            return (DestinationCubeItem)this.Parent;
        }

        public CreationResult Create()
        {
            KpiCollection aKpis = GetParentCube().Cube.Kpis;
            // Name and ID come from the source KPI, so the new KPI keeps its source identity.
            _Kpi = aKpis.Add(SourceKpi.Kpi.Name, SourceKpi.Kpi.ID);
            // IDs such as AssociatedMeasureGroupID and ParentKpiID are copied unchanged, as are
            // the MDX expressions, so they keep referring to the same IDs as in the source.
            _Kpi.AssociatedMeasureGroupID = SourceKpi.Kpi.AssociatedMeasureGroupID;
            _Kpi.CurrentTimeMember = SourceKpi.Kpi.CurrentTimeMember;
            _Kpi.DisplayFolder = SourceKpi.Kpi.DisplayFolder;
            _Kpi.Goal = SourceKpi.Kpi.Goal;
            _Kpi.ParentKpiID = SourceKpi.Kpi.ParentKpiID;
            _Kpi.Status = SourceKpi.Kpi.Status;
            _Kpi.StatusGraphic = SourceKpi.Kpi.StatusGraphic;
            _Kpi.Trend = SourceKpi.Kpi.Trend;
            _Kpi.TrendGraphic = SourceKpi.Kpi.TrendGraphic;
            _Kpi.Value = SourceKpi.Kpi.Value;
            _Kpi.Weight = SourceKpi.Kpi.Weight;
            return CreationResult.CreationSuccessedResult;
        }
        #endregion

        #region Variables and properties 
        public override String Caption
        {
            get { return this.Name; }
        }

        public Kpi Kpi
        {
            get { return this._Kpi; }
        }

        public override String Name
        {
            get { return this.SourceKpi != null ? this.SourceKpi.KpiName : string.Empty; }
        }

        [XmlSave]
        [XmlPropertySource]
        protected override StructureObjectBase Source
        {
            get { return this.SourceKpi; }
        }

        public SourceKpiItem SourceKpi
        {
            get
            {
                SourceKpiItem s;

                // When no source is set, a blank SourceKpiItem linked back to this object is
                // created and cached.
                if ((s = this._SourceKpi) == null)
                {
                    SourceKpiItem i;

                    (i = new SourceKpiItem()).Destination = this; return this._SourceKpi = i;
                }
                return s;
            }
            set { this._SourceKpi = value; }
        }

        public MeasureObjectType Type
        {
            // Always mtKpi, which lets callers tell KPIs apart from other measure objects.
            get{ return MeasureObjectType.mtKpi; }
        }
        #endregion

        #region Implementation of IDisposable

        void IDisposable.Dispose()
        {
            this.SourceKpi.Destination = null;
        }

        #endregion

        #region Implementation of IMeasureObject

    	/// <summary>
    	/// Group is the first display folder and SubGroup the second. For example, folders
    	/// ["Sales", "Margins"] give Group "Sales" and SubGroup "Margins", while a single folder
    	/// leaves SubGroup null.
    	/// </summary>
    	string IMeasureObject.Group { get { return (((IMeasureObject) this).DisplayFolders != null && ((IMeasureObject) this).DisplayFolders.Count > 0 ? ((IMeasureObject) this).DisplayFolders[0] : null); } }
    	string IMeasureObject.SubGroup { get { return (((IMeasureObject) this).DisplayFolders != null && ((IMeasureObject) this).DisplayFolders.Count > 1 ? ((IMeasureObject) this).DisplayFolders[1] : null); } }
    	/// <summary>
    	/// A KPI has no children, so each call returns a new empty list.
    	/// </summary>
    	List<IMeasureObject> IMeasureObject.Childs { get { return new List<IMeasureObject>(0); } }
    	/// <summary>
    	/// Returns the enum name of Type, which is "mtKpi".
    	/// </summary>
    	string IMeasureObject.DataType { get { return Type.ToString(); } }

    	List<string> IMeasureObject.DisplayFolders
    	{
    		get { return this.SourceKpi != null ? this.SourceKpi.DisplayFolders : null; }
    	}

    	#endregion

        #region Implementation of IValidatable

        void IValidatable.Validate(ValidationArgs aArgs)
        {
            // Nothing is checked, so every KPI validates successfully and adds one report line.
            aArgs.Report.ItemAdd(String.Format("Kpi {0} validated successfully.", this.Caption));
            this._IsValid = true;
        }

        bool IValidatable.IsValid()
        {
            return this._IsValid;
        }
        #endregion
    }
}
