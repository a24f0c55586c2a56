/*
 * Holds the destination database configuration. In Create it adds the AMO database to the parent
 * server, attaches an OLAP data source that points back at the source server, and then creates
 * each cube item. The parent must be a DestinationServerItem whose Server exists. Cube creation
 * depends on the Database set here, so it happens only inside this method. The link to the source
 * database runs both ways and Dispose clears it.
 */
using System;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
	[XmlTagName("DestinationDatabase")]
	[Serializable] //to be operated under cross process remoting context
	public class DestinationDatabaseItem
		: DestinationObjectBase, IValidatable, IDisposable
	{
		#region Private members
		
		/// <summary>
		/// Not serialized and null until Create runs. ToString reads _AmoDatabase.Name, so it also
		/// needs Create to have run first.
		/// </summary>
		[NonSerialized()]
		Database _AmoDatabase;

		[NonSerialized()]
		DataSource _AmoDataSource;

		DestinationObjectsCollection<DestinationCubeItem> _Items;

		/// <summary>
		///  when using DestinationDatabaseItem as standalone
		/// </summary>
		SourceDatabaseItem _SourceDatabase;
		

		#endregion
		#region Ctor

		public DestinationDatabaseItem()
		{
		}

		public DestinationDatabaseItem(SourceDatabaseItem aSourceDatabase)
		{
			_SourceDatabase = aSourceDatabase;
			if (_SourceDatabase != null)
			{
				_SourceDatabase.Destination = this;
			}
		}

		#endregion

		#region Public methods

		public CreationResult Create(CreationParameter aParameter)
		{
			string connStrFormat;

			// Both the name and the ID of the new database are taken from the source database's
			// name.
			_AmoDatabase = ((DestinationServerItem)this.Parent).Server.Databases.Add(SourceDatabase.Database.Name, SourceDatabase.Database.Name);
			_AmoDatabase.ReadWriteMode = ReadWriteMode.ReadWrite;
			_AmoDatabase.Collation = SourceDatabase.Database.Collation;
			_AmoDatabase.Language = SourceDatabase.Database.Language;

			_AmoDataSource = new OlapDataSource("dsOlap", "dsOlap");
			// {0} is the source server name and {1} the new database name. string.Format ignores
			// arguments that have no placeholder.
			connStrFormat = "Provider=MSOLAP.4;Initial Catalog={1};Data Source={0};Integrated Security=SSPI;Timeout=0;";

			// Roles take precedence: with SecurityRoles "Reader", ";Roles=Reader" is appended and
			// any EffectiveUserName is left out. The user name is used only when no roles are
			// given.
			if (!string.IsNullOrEmpty(aParameter.SecurityRoles)) 
			{
				connStrFormat += "Roles={2}";
			}
			else if (!string.IsNullOrEmpty(aParameter.EffectiveUserName))
			{
				connStrFormat += "effectiveUserName={3}";
			}

			_AmoDataSource.ConnectionString = string.Format(connStrFormat, ((DestinationServerItem)this.Parent).SourceServer.ServerName, this._AmoDatabase.Name, aParameter.SecurityRoles, aParameter.EffectiveUserName);
			_AmoDataSource.Timeout = TimeSpan.Zero;
			// The data source is registered before any cube is created.
			_AmoDatabase.DataSources.Add(_AmoDataSource);
			_AmoDataSource.ImpersonationInfo = new ImpersonationInfo(ImpersonationMode.Default);
			// Cubes are created in Items order; an exception from one stops the cubes after it.
			foreach (DestinationCubeItem cubeItem in this.Items)
			{
				cubeItem.Create();
			}
			return CreationResult.CreationSuccessedResult;
		}


		#endregion

		#region Device methods

		public override string ToString()
		{
			return _AmoDatabase.Name;
		}

		#endregion

		#region Properties

		public override string Caption
		{
			get { return this.Name; }
		}

		public Database Database
		{
			get { return _AmoDatabase; }
		}

		public DataSource DataSource
		{
			get { return _AmoDataSource; }
		}

		/// <summary>
		/// Used by XML serializer !
		/// </summary>
		[XmlSave]
		public DestinationObjectsCollection<DestinationCubeItem> Items
		{
			get
			{
				if (_Items == null)
					_Items = new DestinationObjectsCollection<DestinationCubeItem>(this); //to be operated under cross process remoting context
				
				return _Items;
			}
		}


		public override string Name
		{
			get { return SourceDatabase == null ? string.Empty : SourceDatabase.DatabaseName; }
		}

		#region References To Source Objects

		[XmlSave]
		[XmlPropertySource]
		protected override StructureObjectBase Source
		{
			get { return SourceDatabase; }
		}

		/// <summary>
		///  when using DestinationDatabaseItem as standalone
		/// </summary>
		public SourceDatabaseItem SourceDatabase
		{
            // Like SourceCube on the cube item, it creates a linked empty SourceDatabaseItem on
            // first read instead of returning null.
            get { return this._SourceDatabase ?? (this._SourceDatabase = new SourceDatabaseItem {Destination = this}); }
		}

		#endregion

		#endregion

		#region IDisposable implementation

		void IDisposable.Dispose()
		{
			if (this._SourceDatabase != null) this._SourceDatabase.Destination = null;
		}

		#endregion
		#region Validation related

		#region IValidatable Members

		/// <summary>
		/// Validates every cube with no selection filter. _IsValid becomes true only after all
		/// cubes return without throwing.
		/// </summary>
		void IValidatable.Validate(ValidationArgs aArgs)
		{
			foreach (DestinationCubeItem item in Items)
			{
				((IValidatable)item).Validate(aArgs);
			}
			_IsValid = true;
		}
		bool _IsValid;

		bool IValidatable.IsValid()
		{
			return _IsValid;
		}

		#endregion

		#endregion

	}
}
