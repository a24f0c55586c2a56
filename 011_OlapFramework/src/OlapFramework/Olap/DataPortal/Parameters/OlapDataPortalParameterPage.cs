using System;
using System.IO;
using System.Xml.Serialization;
using OlapFramework.Olap.MDX;
using System.Collections.Generic;

namespace OlapFramework.Olap.DataPortal.Parameters
{
    /// <summary>
    /// Defines object used for getting tuples from OLAP.
    /// </summary>
    [Serializable]
    public class OlapDataPortalParameterPage : OlapDataPortalParameterBase
    {
		#region _Calculations

		private Dictionary<string, CalculationMDX> _Calculations;

		#endregion

		#region _CompressionLevel
		/// <summary>
		/// The constructor does not take this value, so it stays 0 unless assigned.
		/// </summary>
		private int _CompressionLevel;
		#endregion

		#region _Cube
		private string _Cube;
		#endregion
		#region _FilenamePhysical
		/// <summary>
		/// Excluded from XML serialization, so a copy rebuilt from XML has null file names.
		/// </summary>
		[XmlIgnore]
		private string _FilenamePhysical;
		#endregion
		#region _FilenameWeb
		[XmlIgnore]
		private string _FilenameWeb;
		#endregion
		#region _IsChildrenCount
		private bool _IsChildrenCount;
		#endregion
		#region _PageConfigurationXML
		private string _PageConfigurationXML;
		#endregion

		#region _StreamToWriteInto
		/// <summary>
		/// The request only holds the caller's stream; this class never opens or disposes it.
		/// </summary>
		[XmlIgnore]
		private Stream _StreamToWriteInto;
		#endregion
		#region _SubSelect
        private bool _SubSelect;

		#endregion

		#region _UserID

		/// <summary>
		/// Stays 0 from the parameterless constructor until it is assigned.
		/// </summary>
		private int _UserID;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterPage"/> instance.
		/// </summary>
		public OlapDataPortalParameterPage()
            : base()
		{
		}

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterPage"/> instance.
		/// </summary>
		/// <param name="aConnection">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">The cube.</param>
		/// <param name="aPageConfigurationXML">The xml containing the configuration.</param>
		public OlapDataPortalParameterPage(OlapConnectionInfo aConnection, string aDatabase, string aCube, string aPageConfigurationXML, Dictionary<string, CalculationMDX> aCalculations, bool aIsChildrenCount, bool aSubSelect, Stream aStreamToWriteInto, int aUserID)
			: base(aConnection, aDatabase)
		{
			this._PageConfigurationXML = aPageConfigurationXML;
			// The dictionary is stored by reference and is not checked for null.
			this._Calculations = aCalculations;
			this._IsChildrenCount = aIsChildrenCount;
			this._SubSelect = aSubSelect;
			this._StreamToWriteInto = aStreamToWriteInto;
			this._UserID = aUserID;
			this._Cube = aCube;
		}

		#endregion
		#region Properties

		/// <summary>
		/// The property is read-only, but callers can still add or remove entries in the dictionary
		/// it returns.
		/// </summary>
		public Dictionary<string, CalculationMDX> Calculations
		{
			get
			{
				return _Calculations;
			}
		}
		/// <summary>
		/// Gets or sets compression level.
		/// </summary>
		public int CompressionLevel
		{
			get
			{
				return _CompressionLevel;
			}

			// No range check is made here; the stored value is passed on as given.
			set
			{
				_CompressionLevel = value;
			}
		}

		/// <summary>
		/// Unlike the other constructor inputs, Cube can be changed after construction.
		/// </summary>
		public string Cube
		{
			get
			{
				return _Cube;
			}

			set
			{
				this._Cube = value;
			}
		}
		/// <summary>
		/// Gets or sets the a <see cref="System.String"/> value that determines where the XML file will be stored.
		/// </summary>
		[XmlIgnore]
		public string FilenamePhysical
		{
			get
			{
				return _FilenamePhysical;
			}

			set
			{
				_FilenamePhysical = value;
			}
		}
		/// <summary>
		/// Gets or sets the URL of the file that will be acessed on the Web server.
		/// </summary>
		[XmlIgnore]
		public string FilenameWeb
		{
			get
			{
				return _FilenameWeb;
			}

			set
			{
				_FilenameWeb = value;
			}
		}
		/// <summary>
		/// Gets whether the children element sould be counted.
		/// </summary>
		public bool IsChildrenCount
		{
			get
			{
				return _IsChildrenCount;
			}
		}
		/// <summary>
		/// Gets the string containing the XML which defines the page containing all attributes and properties to be processed.
		/// </summary>
		public string PageConfigurationXML
		{
			get
			{
				return _PageConfigurationXML;
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="System.IO.Stream"/> where data will be written.
		/// </summary>
		[XmlIgnore]
		public Stream StreamToWriteInto
		{
			// Not written to XML; a copy rebuilt from XML has no stream to write into.
			get
			{
				return _StreamToWriteInto;
			}

			set
			{
				_StreamToWriteInto = value;
			}
		}
		/// <summary>
		/// Gets a value indicating whether a sub-select is used.
		/// </summary>
		public bool SubSelect
		{
			get
			{
				return _SubSelect;
			}
		}

		/// <summary>
		/// Gets or sets the User ID..
		/// </summary>
		public int UserID
		{
			get
			{
				return _UserID;
			}

			set
			{
				this._UserID = value;
			}
		}

	#endregion
	}
}
