using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.AnalysisServices;



using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;


namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
    {
    /// <summary>
    /// Represents an OLAP source KPI.
    /// </summary>
    [global::System.Serializable]
    [XmlTagName("SourceKpi")]
public class SourceKpiItem : SourceObjectBase
        {
        #region Attributes
        /// <summary>
        /// The destination KPI.
        /// </summary>
        private DestinationKpiItem _Destination;
        /// <summary>
        /// The display folders.
        /// </summary>
        private List<string> _DisplayFolders;
        /// <summary>
        /// The KPI.
        /// </summary>
        [NonSerialized]
	private Kpi aKpi;
        /// <summary>
        /// The KPI name.
        /// </summary>
        private string _KpiName;
        /// <summary>
        /// The display folders string.
        /// </summary>
        private string aDisplayFoldersString;
        #endregion Attributes
        #region Constructors
        /// <summary>
        /// Creates a new source KPI.
        /// </summary>
        public SourceKpiItem()
            {
            }
        /// <summary>
        /// Creates a new source KPI object.
        /// </summary>
        /// <param name="aKPI">The assigned KPI.</param>
        public SourceKpiItem(Kpi aKPI)
            : base()
            {
            // The assignment inside the test keeps the KPI even when null; a null KPI leaves the
            // name and folder string unset, so ToString and KpiName return null.
            if ((aKpi = aKPI) != null)
                {
                _KpiName = aKpi.Name;
                // Only the raw folder string is stored here; DisplayFolders splits it on first
                // read.
                DisplayFoldersString = aKpi.DisplayFolder;
                }
            }
        #endregion Constructors
        #region Methods
        /// <summary>
        /// Returns a textual description/identification of a source KPI.
        /// </summary>
        /// <returns>A textual description/identification of a source KPI.</returns>
        public override string ToString()
            {
            return _KpiName;
            }
        #endregion Methods
        #region Properties
        /// <summary>
        /// Returns destination part of current source KPI object.
        /// </summary>
        public DestinationKpiItem Destination
            {
            get
                {
                // Created on first read with this item as its source, so a loaded configuration
                // without a destination still gets one.
                if (_Destination == null)
                    _Destination = new DestinationKpiItem(this);
                return _Destination;
                }
            set
                {
                _Destination = value;
                }
            }
        /// <summary>
        /// Returns the display folders of current KPI object.
        /// </summary>
        public List<string> DisplayFolders
            {
            get
                {
                // Splits on single backslashes, e.g. "Sales\Margins" gives ["Sales", "Margins"].
                // An empty or null string returns null and caches nothing. Once built, the list is
                // kept, and a later change to DisplayFoldersString does not rebuild it.
                if (_DisplayFolders == null)
                    if (!(string.IsNullOrEmpty(DisplayFoldersString)))
                        return (_DisplayFolders = new List<string>(DisplayFoldersString.Split(new char[] { '\\' })));
                    else
                        return null;
                return _DisplayFolders;
                }
            }
        /// <summary>
        /// Returns the display folders string of current KPI object.
        /// </summary>
        [XmlSave]
        public string DisplayFoldersString
            {
            get
                {
                return aDisplayFoldersString;
                }
            set
                {
                aDisplayFoldersString = value;
                }
            }
        /// <summary>
        /// Returns KPI of current source KPI object.
        /// </summary>
        public Kpi Kpi
            {
            get
                {
                // After XML loading only the name is known, so the KPI is looked up by name in the
                // parent cube and cached. Parent must be a SourceCubeItem.
                if (aKpi == null)
                    return (aKpi = ((SourceCubeItem)Parent).Cube.Kpis.GetByName(_KpiName));
                return aKpi;
                }
            }
        /// <summary>
        /// Returns KPI name of current source KPI object.
        /// </summary>
        [XmlSave]
        public string KpiName
            {
            get
                {
                // The name of an attached KPI wins over the stored name, so setting KpiName has no
                // visible effect while a KPI is attached.
                if (aKpi != null)
                    return aKpi.Name;
                return _KpiName;
                }
            set
                {
                _KpiName = value;
                }
            }
        #endregion Properties
        }
    }
