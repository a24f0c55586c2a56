/*
 * Represents the target server of local cube generation and turns the configured databases into
 * one XMLA batch. Create first asks each database item to build its definition. It then scripts a
 * create command for the first database of the in-memory Server, followed by full processing of
 * every dimension and cube in it. It sends the batch to the data source given by ServerName
 * through OLE DB, or through the ADOMD client when no OLE DB provider is found. Validation and
 * generation run as actions started from this item.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Xml;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Actions;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    [Serializable]
    [XmlTagName("DestinationServer")]
    public class DestinationServerItem : DestinationObjectBase, IValidatable, IDisposable
    {
        #region Internal data

        /// <summary>
        /// Created on first read of Items, or replaced through its setter.
        /// </summary>
        DestinationObjectsCollection<DestinationDatabaseItem> _Items = null;

        /// <summary>
        /// Left out of binary serialization, so after deserialization it is null until the Server
        /// getter creates a new one.
        /// </summary>
        [NonSerialized]
        Microsoft.AnalysisServices.Server _Server = null;

        #region ServerName

        string _ServerName = string.Empty;

        #endregion

        #region SourceServer

        SourceServerItem _SourceServer;

        #endregion

        #region IsValid

        bool _IsValid = false;

        #endregion

        bool _WritebackOnly = false;

        #endregion

        #region Constructor

        public DestinationServerItem() : base()
        {
        }

        public DestinationServerItem(SourceServerItem aSource)
            : base()
        {
            _SourceServer = aSource;
            // Links both ways through the source's Destination property.
            _SourceServer.Destination = this;
        }

        #endregion

        /// <summary>
        /// A writeback-only destination is generated without validation.
        /// </summary>
        [XmlSave]
        public bool WritebackOnly
        {
            get { return _WritebackOnly; }
            set { _WritebackOnly = value; }
        }

        #region Source

        [XmlPropertySource]
        [XmlSave]
        protected override StructureObjectBase Source
        {
            get { return SourceServer; }
        }

        #endregion

        #region Create

        public CreationResult Create(CreationParameter aParameter)
        {
            // Databases are created in collection order; the first result that is not success is
            // returned at once, and no batch is sent.
            foreach (DestinationDatabaseItem vDatabase in _Items)
            {
                CreationResult vResult = vDatabase.Create(aParameter);
                if (vResult != CreationResult.CreationSuccessedResult)
                    return vResult;
            }

            StringBuilder vSummaryBuilder = new StringBuilder();

            using (StringWriter vXmlWriter = new StringWriter(vSummaryBuilder))
            using (XmlTextWriter x = new XmlTextWriter(vXmlWriter))
            {
              Scripter.WriteStartBatch(x, true);
              // Only Databases[0] is scripted and processed, so the Server must already hold at
              // least one database at this point.
              Scripter.WriteCreate(x, Server, Server.Databases[0], true, true);

              // Process commands follow the create in one batch, dimensions before cubes, each as
              // ProcessFull.
              foreach (Dimension vDimension in Server.Databases[0].Dimensions)
                Scripter.WriteProcess(x, vDimension, ProcessType.ProcessFull);

              foreach (Cube vCube in Server.Databases[0].Cubes )
                Scripter.WriteProcess(x, vCube, ProcessType.ProcessFull);

              Scripter.WriteEndBatch(x);
            }

            // Without an installed MSOLAP provider (Mono has no OLE DB at all) the batch goes
            // through the ADOMD client, which writes the .cub named by the data source.
            if (OleDbProvider.NewestProvider == null)
            {
                // Uses the _ServerName field directly, not the ServerName property, so its
                // fallback to the connection string does not apply here.
                using (OlapFramework.AdomdClient.AdomdConnection cn = new OlapFramework.AdomdClient.AdomdConnection("Data Source=" + _ServerName))
                {
                    cn.Open();
                    new OlapFramework.AdomdClient.AdomdCommand(vSummaryBuilder.ToString(), cn).ExecuteNonQuery();
                }
                return CreationResult.CreationSuccessedResult;
            }

            OleDbConnectionStringBuilder vBuilder = new OleDbConnectionStringBuilder();
            // "Timeout" 0 here and CommandTimeout 0 below remove the time limits on connecting and
            // on running the batch.
            vBuilder.Provider = "MSOLAP.4";
            vBuilder.DataSource = _ServerName;
            vBuilder.Add("Timeout", "0");

            using (OleDbConnection cn = new OleDbConnection(vBuilder.ToString()))
            using (OleDbCommand cmd = new OleDbCommand(vSummaryBuilder.ToString(), cn))
            {
              cmd.CommandTimeout = 0;

              cn.Open();
                cmd.ExecuteNonQuery();
            }

            return CreationResult.CreationSuccessedResult;
        }

        #endregion

        #region CreateActionExecute

        public GenerationAction CreateActionExecute()
        {
            // Passes null access info to the overload.
            return CreateActionExecute(null);
        }

        public GenerationAction CreateActionExecute(ASAccessInfo aAccessInfo)
        {
            // ExecuteAction returns the action it was given, so the cast matches the object
            // created here.
            return (GenerationAction) ExecuteAction(new GenerationAction(this, aAccessInfo));
        }

        #endregion

        #region ValidationActionExecute

        public ValidationAction ValidationActionExecute()
        {
            return (ValidationAction) ExecuteAction(new ValidationAction(this));
        }

        #endregion

        #region Caption

        public override string Caption
        {
            get { return Name; }
        }

        #endregion

        #region Items

        [XmlSave]
        public DestinationObjectsCollection<DestinationDatabaseItem> Items
        {
            get { return _Items ?? (_Items = new DestinationObjectsCollection<DestinationDatabaseItem>(this)); }
            set { this._Items = value; }
        }

        #endregion

        #region Name

        public override string Name
        {
            get { return ServerName; }
        }

        #endregion

        #region ServerName

        [XmlSave]
        public string ServerName
        {
            get
            {
                // Falls back to the Server's connection string and then to an empty string when no
                // name is set.
                if (!string.IsNullOrEmpty(_ServerName))
                    return _ServerName;
                else
                    if (_Server != null)
                        return _Server.ConnectionString;
                    else
                        return string.Empty;
            }
            set { _ServerName = value; }
        }

        #endregion

        #region Server

        public Microsoft.AnalysisServices.Server Server
        {
            get
            {
                if (_Server == null)
                    _Server = new Microsoft.AnalysisServices.Server();

                return _Server;
            }
        }

        #endregion

        #region SourceServer

        public SourceServerItem SourceServer
        {
            get
            {
                if (_SourceServer == null)
                {
                    _SourceServer = new SourceServerItem();
                    _SourceServer.Destination = this;
                }

                return _SourceServer;
            }
        }
        #endregion

        #region IValidatable Members

        void IValidatable.Validate(ValidationArgs aParams)
        {
            // Only selected databases are validated; the server marks itself valid afterwards,
            // whatever their results.
            foreach (DestinationDatabaseItem i in Items)
                if (i.Selected)
                    ((IValidatable) i).Validate(aParams);

            _IsValid = true;
        }

        bool IValidatable.IsValid()
        {
            return _IsValid;
        }

        #endregion

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            // Disposes the Server only if one was created, since the getter would otherwise create
            // one just to dispose it.
            if (_Server != null)
                _Server.Dispose();

            if (_SourceServer != null)
                _SourceServer.Destination = null;
        }

        #endregion
    }

}
