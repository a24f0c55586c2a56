using System;
using System.Xml.Serialization;
using FrameworkBase.Collections;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines meta data properties used for getting tuples from OLAP.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterMetadata : OlapDataPortalParameterBase
	{
		#region _ResultProcess
		/// <summary>
		/// Excluded from binary and XML serialization, so a deserialized copy always has a null
		/// ResultProcess.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		private readonly OlapDataPortalResultProcess _ResultProcess;
		#endregion
		#region _RequestKind
		/// <summary>
		/// Holds the enum's zero value until it is assigned.
		/// </summary>
		private OlapRequestKind _RequestKind;
		#endregion
		#region _Parameters
		private NameValueCollectionEx _Parameters;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterMetadata"/> instance.
		/// </summary>
		public OlapDataPortalParameterMetadata()
            : base()
		{
		}







		#region "2.13: OlapDataPortalParameterMetadata(OlapConnectionInfo, OlapDataPortalResultProcess)"

		/// <summary>
		/// Constructs a new instance of <see cref="OlapDataPortalParameterMetadata"/>.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aResultProcess">The <see cref="OlapDataPortalResultProcess"/>.</param>
		public OlapDataPortalParameterMetadata(OlapConnectionInfo aConnectionInfo, OlapDataPortalResultProcess aResultProcess)
			: this(aConnectionInfo, aResultProcess, false)
		{
		}

		#endregion
		#region "2.13: OlapDataPortalParameterMetadata(OlapConnectionInfo, OlapDataPortalResultProcess, bool)"

		/// <summary>
		/// Constructs a new instance of <see cref="OlapDataPortalParameterMetadata"/>.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aResultProcess">The <see cref="OlapDataPortalResultProcess"/>.</param>
		/// <param name="aKillExecutor">if set to <c>true</c> [a kill executor].</param>
		public OlapDataPortalParameterMetadata(OlapConnectionInfo aConnectionInfo, OlapDataPortalResultProcess aResultProcess, bool aKillExecutor) : base(aConnectionInfo, null, aKillExecutor)
		{
			// Database is passed as null, so metadata requests start without one. The result
			// process is readonly and cannot change after this.
			this._ResultProcess = aResultProcess;
		}

		#endregion
		#endregion
		#region Properties

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		/// <value>The parameters.</value>
		public NameValueCollectionEx Parameters
		{
			get
			{
				NameValueCollectionEx parameters = _Parameters;

				// Creates the collection on first read, so Parameters never returns null, even on
				// a copy deserialized without one.
				if (parameters == null)
				{
					// The field and the local are assigned together, so later reads return the
					// same instance.
					_Parameters = parameters = new NameValueCollectionEx();
				}

				return parameters;
			}

		}

		/// <summary>
		/// Gets <see cref="OlapDataPortalResultProcess"/> associated with this request.
		/// </summary>
		[XmlIgnore]
		public OlapDataPortalResultProcess ResultProcess
		{
			get
			{
				return _ResultProcess;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating what kind of OLAP resource should be returned.
		/// </summary>
		public OlapRequestKind RequestKind
		{
			get
			{
				return _RequestKind;
			}

			set
			{
				_RequestKind = value;
			}
		}

		#endregion
	}
}
