/*
 * Models the source side of a local-cube generation configuration: an Analysis Services server,
 * its measures and its dimension members. SourceObjectBase copies XmlSave-marked properties
 * between two objects of the same concrete type. A server or member fills its child list by
 * running a fetch action through ExecuteAction. Where the linked destination object already holds
 * a matching entry, it reuses that entry's source object in place of the freshly fetched one. A
 * member finds its server, database, cube and dimension by walking up the Parent chain. Reading
 * Server opens the connection lazily and resets ServerVersion.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using System.Xml;
using
OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using
OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;

namespace
OlapFramework.Olap.LocalCubes.Generation.Configuration
{
   [Serializable]
   public abstract class SourceObjectBase : StructureObjectBase
   {
      /// <summary>
      /// NonPublic is included so that private and protected properties marked XmlSave are also
      /// copied by PropertiesAssign.
      /// </summary>
      private const BindingFlags _bfAllInstanceProperties = BindingFlags.Instance |
                                                            BindingFlags.NonPublic |
                                                            BindingFlags.Public;

      protected SourceObjectBase()
      {
      }

      /// <summary>
      /// Every source object reports itself as savable, whatever its state.
      /// </summary>
      protected override bool ShouldSave
      {
         get { return true; }
      }

      /// <summary>
      /// Does nothing unless both objects have the same runtime type. It then assigns each instance
      /// property carrying XmlSave, public or not and including inherited attribute lookup, from
      /// aObject onto this object. Properties without XmlSave, such as Destination, Items or
      /// QueryAccessInfo, are left untouched.
      /// </summary>
      public virtual void PropertiesAssign(SourceObjectBase aObject)
      {
         if (aObject.GetType() != this.GetType())
            return;

         foreach (var property in this.GetType().GetProperties(SourceObjectBase._bfAllInstanceProperties))
         {
            var attributes = property.GetCustomAttributes(typeof(XmlSaveAttribute), true);
            if (attributes != null && attributes.Length > 0)
               property.SetValue(this, property.GetValue(aObject, null), null);
         }
      }
   }

   [Serializable]
   public class SourceObjectsCollection<T> : StructureCollectionBase<T>
      where T : SourceObjectBase, System.Xml.Serialization.IXmlSerializable
   {
      /// <summary>
      /// Starts as socsNotFetch and is exposed read-only through State.
      /// </summary>
      private SourceObjectsCollectionState _State = SourceObjectsCollectionState.socsNotFetch;

      public SourceObjectsCollection()
      {
      }

      public SourceObjectsCollection(StructureObjectBase aParent)
         : base(aParent)
      {
      }

      public SourceObjectsCollectionState State
      {
         get { return this._State; }
      }
   }
}

namespace
OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
   [Serializable]
   [XmlTagName("SourceServer")]
   public class SourceServerItem : SourceObjectBase, IDisposable
   {
      private string _ServerName;

      /// <summary>
      /// The live connection is not serialized. After deserialization it is null and is recreated
      /// on the next read of Server.
      /// </summary>
      [NonSerialized] private Microsoft.AnalysisServices.Server _serverPersistence;
      private DestinationServerItem _Destination;
      private SourceObjectsCollection<SourceDatabaseItem> _Items;

      private ASAccessInfo _QueryAccessInfo;
      private ASServerVersion _ServerVersion;

      public SourceServerItem()
      {
      }

      #region IDisposable Members

      /// <summary>
      /// Explicit implementation, so callers must cast to IDisposable. It releases the connection
      /// only if one was ever created.
      /// </summary>
      void IDisposable.Dispose()
      {
         if (this._serverPersistence != null)
            this._serverPersistence.Dispose();
      }

      #endregion

      /// <summary>
      /// Runs DatabasesFetchAction with the stored ServerName and ServerVersion. It then builds a
      /// parentless result list, which stays empty unless Server reports a connection. For each
      /// fetched database whose name matches a destination database, for example "Sales", the
      /// destination's own SourceDatabase object is added instead of the fetched one.
      /// </summary>
      private SourceObjectsCollection<SourceDatabaseItem> GetDatabasesCollection()
      {
         // Fetch the data at first.
         DatabasesFetchAction _Action = (DatabasesFetchAction)this.ExecuteAction(new DatabasesFetchAction(this.ServerName, this.ServerVersion));
         OlapFramework.Olap.LocalCubes.Generation.Configuration.SourceObjectsCollection<SourceDatabaseItem> _Databases = _Action.Databases;
         SourceObjectsCollection<SourceDatabaseItem> _Result = new SourceObjectsCollection<SourceDatabaseItem>();

         // Reading Server here may open the connection and reassigns ServerVersion. This happens
         // after the fetch action has already received the old version value.
         if (this.Server != null && this.Server.Connected)
         {
            foreach (SourceDatabaseItem _SourceDatabase in _Databases)
            {
               bool _Added = false;

               if (this.Destination != null)
                  foreach (DestinationDatabaseItem _DestinationDatabase in this.Destination.Items)
                     if (_DestinationDatabase.SourceDatabase.DatabaseName == _SourceDatabase.DatabaseName)
                     {
                        // The first matching destination entry wins. The break stops the scan, and
                        // _Added keeps the fetched duplicate out of the result.
                        _Result.Add(_DestinationDatabase.SourceDatabase);

                        _Added = true;
                        break;
                     }

               if (!_Added)
                  _Result.Add(_SourceDatabase);
            }
         }

         return _Result;
      }

      /// <summary>
      /// Fetches Items collection using the server connection.
      /// </summary>
      public void FetchItems()
      {
         // Replaces any earlier collection wholesale, including the parented empty one created by
         // Items.
         this._Items = this.GetDatabasesCollection();
      }

      public DestinationServerItem Destination
      {
         // Lazily creates a destination bound to this server, so the getter never returns null,
         // even after null is assigned.
         get { return this._Destination ?? (this._Destination = new DestinationServerItem(this)); }
         set { this._Destination = value; }
      }

      /// <summary>
      /// Gets collection of all the databases existed on the server.
      /// </summary>
      /// <remarks>It's always empty unless you call FetchItems() and connect to the server.</remarks>
      public SourceObjectsCollection<SourceDatabaseItem> Items
      {
         // Until FetchItems runs, this returns an empty collection parented to this server.
         get { return this._Items ?? (this._Items = new SourceObjectsCollection<SourceDatabaseItem>(this)); }
      }

      /// <summary>
      /// A Microsoft.AnalysisServices.Server instance which represents a connection to the server.
      /// </summary>
      public Microsoft.AnalysisServices.Server Server
      {
         get
         {
            // The Server object is created once. It connects only when it is not yet connected and
            // the _ServerName field is non-empty; the ServerName fallback to the connection string
            // is not used here.
            if (this._serverPersistence == null)
               this._serverPersistence = new Microsoft.AnalysisServices.Server();

            if (!this._serverPersistence.Connected && !String.IsNullOrEmpty(this._ServerName))
               this._serverPersistence.Connect(this._ServerName);

            // Runs on every read of Server, so reading Server overwrites any ServerVersion loaded
            // from settings. Major version 8 (for example "8.0.2039") maps to as2000; every
            // other major, such as "9.00.1399", maps to as2005.
            this._ServerVersion =
               new Version(this._serverPersistence.Version).Major == 8 ? ASServerVersion.as2000 : ASServerVersion.as2005;

            return this._serverPersistence;
         }
         // Assigning replaces the reference without disposing the previous connection object.
         set { this._serverPersistence = value; }
      }

      /// <summary>
      /// Gets or sets server's connection string.
      /// </summary>
      [XmlSave]
      public string ServerName
      {
         get
         {
            // Returns the explicit name first, then the live connection's connection string, and
            // otherwise an empty string, so it never returns null.
            if (!String.IsNullOrEmpty(this._ServerName)) return this._ServerName;

            if (this._serverPersistence != null)
               return this._serverPersistence.ConnectionString;

            return String.Empty;
         }
         set { this._ServerName = value; }
      }

      /// <summary>
      /// Gets or sets server's OLAP engine version.
      /// </summary>
      [XmlSave]
      public ASServerVersion ServerVersion
      {
         // Holds the value loaded from settings or assigned, until the next read of Server
         // recomputes it.
         get { return this._ServerVersion; }
         set { this._ServerVersion = value; }
      }

      /// <summary>
      /// Gets or sets servers's query access rights.
      /// </summary>
      public ASAccessInfo QueryAccessInfo
      {
         // Not marked XmlSave, so it is neither saved nor copied by PropertiesAssign. Members pass
         // it to MembersFetchAction.
         get { return this._QueryAccessInfo; }
         set { this._QueryAccessInfo = value; }
      }
   }

   [Serializable]
   [XmlTagName("SourceMeasure")]
   public class SourceMeasureItem : SourceObjectBase
   {
      private MeasureType _Type;
      private string _MeasureName;

      /// <summary>
      /// Not serialized. After loading, the Measure property resolves it again by name.
      /// </summary>
      [NonSerialized] private Microsoft.AnalysisServices.Measure _serverMeasure;
      private DestinationMeasureItem _Destination;
      private List<string> _DisplayFolders;

      private string _DisplayFoldersString;
      private DistinctCountMeasureProperties _DistinctCountMeasureProperties;

      public SourceMeasureItem()
      {
      }

      /// <summary>
      /// A null measure leaves every field at its default. Otherwise name, type and display folder
      /// are taken from the server measure, with DistinctCount mapping to mtDistinctCount.
      /// </summary>
      public SourceMeasureItem(Microsoft.AnalysisServices.Measure aMeasure)
      {
         if ((this._serverMeasure = aMeasure) != null)
         {
            this._MeasureName = this._serverMeasure.Name;
            this._Type = this._serverMeasure.AggregateFunction == Microsoft.AnalysisServices.AggregationFunction.DistinctCount
                            ? MeasureType.mtDistinctCount
                            : MeasureType.mtDefault;
            this.DisplayFoldersString = this._serverMeasure.DisplayFolder;
         }
      }

      public override string ToString()
      {
         return this._MeasureName;
      }

      public DestinationMeasureItem Destination
      {
         get { return this._Destination ?? (this._Destination = new DestinationMeasureItem(this)); }
         set { this._Destination = value; }
      }

      /// <summary>
      /// Splits DisplayFoldersString on backslashes and caches the result. For example,
      /// "Sales\Totals" gives ["Sales", "Totals"]. It returns null while the string is null or
      /// empty, and the cached list is not rebuilt if the string changes later.
      /// </summary>
      public List<string> DisplayFolders
      {
         get
         {
            if (this._DisplayFolders == null && !String.IsNullOrEmpty(this.DisplayFoldersString))
               return
                  this._DisplayFolders =
                  new List<string>(this.DisplayFoldersString.Split(new[] {'\\'}));

            return _DisplayFolders;
         }
      }

      [XmlSave]
      public string DisplayFoldersString
      {
         get { return this._DisplayFoldersString; }
         set { this._DisplayFoldersString = value; }
      }

      [XmlSave]
      public DistinctCountMeasureProperties DistinctCountMeasureProperties
      {
         get
         {
            // Created on first read only when the stored _Type is mtDistinctCount, with Parent set
            // to this measure. Otherwise it stays null unless assigned. The check uses the field,
            // so it reflects the last type stored rather than recomputing it.
            if (this._DistinctCountMeasureProperties == null && this._Type == MeasureType.mtDistinctCount)
               return this._DistinctCountMeasureProperties = new DistinctCountMeasureProperties {Parent = this};

            return this._DistinctCountMeasureProperties;
         }
         set { this._DistinctCountMeasureProperties = value; }
      }

      public Microsoft.AnalysisServices.Measure Measure
      {
         get
         {
            // Requires Parent to be a SourceMeasureGroupItem, or the cast throws. The measure is
            // looked up by the stored name in that group and cached.
            return this._serverMeasure ??
                   (this._serverMeasure = ((SourceMeasureGroupItem) Parent).MeasureGroup.Measures.GetByName(_MeasureName));
         }
      }

      [XmlSave]
      public string MeasureName
      {
         // Prefers the live measure's name over the stored one.
         get { return this._serverMeasure != null ? this._serverMeasure.Name : this._MeasureName; }
         set { this._MeasureName = value; }
      }

      [XmlSave]
      public MeasureType Type
      {
         get
         {
            // With no live measure, this returns the stored value. With one attached, it
            // recomputes the type from AggregateFunction and stores it, overwriting any value
            // assigned through the setter.
            if (this._serverMeasure == null)
               return this._Type;

            switch (this._serverMeasure.AggregateFunction)
            {
               case Microsoft.AnalysisServices.AggregationFunction.DistinctCount:
                  return this._Type = MeasureType.mtDistinctCount;

               default:
                  return this._Type = MeasureType.mtDefault;
            }
         }
         set { this._Type = value; }
      }
   }

   [Serializable]
   [XmlTagName("SourceMember")]
   public class SourceMemberItem : SourceObjectBase
   {
      private string _Caption;
      private int _ChildCount;

      private DestinationMemberItem _Destination;
      private string _UniqueName;

      private MembersFetchAction _currentFetchAction;
      private SourceObjectsCollection<SourceMemberItem> _Items;

      public SourceMemberItem()
      {
      }

      public SourceMemberItem(string aCaption, string aUniqueName, int aChildCount)
      {
         this._Caption = aCaption;
         this._UniqueName = aUniqueName;
         // ChildCount alone decides HasChildren; Items is not consulted.
         this.ChildCount = aChildCount;
      }

      /// <summary>
      /// Precondition: the member must sit under a dimension's hierarchy or attribute, inside cube,
      /// database and server parents. Otherwise ServerInfo or another context lookup yields null
      /// and building the action fails. The action is kept in _currentFetchAction only for the
      /// duration of ExecuteAction, so ItemsFetchCancel can reach it.
      /// </summary>
      private SourceObjectsCollection<SourceMemberItem> GetMembersCollection()
      {
         this._currentFetchAction = new MembersFetchAction(
            this.ServerInfo.ServerName,
            this.ServerInfo.ServerVersion,
            this.DatabaseInfo.DatabaseName,
            CubeInfo.CubeName,
            DimensionInfo.DimensionName,
            HierarchyInfo == null ? AttributeInfo.AttributeName : HierarchyInfo.HierarchyName,
            null,
            UniqueName,
            this.ServerInfo.QueryAccessInfo
            );

         // Fetch the data at first.
         OlapFramework.Olap.LocalCubes.Generation.Configuration.SourceObjectsCollection<SourceMemberItem> _Members =
            ((MembersFetchAction) this.ExecuteAction(this._currentFetchAction)).Members;

         this._currentFetchAction = null;

         // Parented to this member, unlike the parentless list built for server databases.
         SourceObjectsCollection<SourceMemberItem> _Result = new SourceObjectsCollection<SourceMemberItem>(this);

         foreach (var _SourceMember in _Members)
         {
            bool _Added = false;

            if (this.Destination != null)
               foreach (DestinationMemberItem _DestinationMember in this.Destination.Items)
                  if (_DestinationMember.Name == _SourceMember.UniqueName)
                  {
                     _Result.Add(_DestinationMember.SourceMember);

                     _Added = true;
                     break;
                  }

            if (!_Added)
               _Result.Add(_SourceMember);
         }

         return _Result;
      }

      /// <summary>
      /// A nested member delegates to its parent member until it reaches the top member, whose
      /// Parent is the attribute or the hierarchy.
      /// </summary>
      private SourceAttributeItem AttributeInfo
      {
         get
         {
            if (this.ParentMember != null)
               return this.ParentMember.AttributeInfo;

            return this.Parent as SourceAttributeItem;
         }
      }

      /// <summary>
      /// The dimension's Parent is cast to SourceCubeItem, so a different parent type throws.
      /// </summary>
      private SourceCubeItem CubeInfo
      {
         get { return this.DimensionInfo != null ? (SourceCubeItem) this.DimensionInfo.Parent : null; }
      }

      private SourceDatabaseItem DatabaseInfo
      {
         get { return this.CubeInfo != null ? (SourceDatabaseItem) this.CubeInfo.Parent : null; }
      }

      /// <summary>
      /// When both a hierarchy and an attribute are found, the hierarchy is preferred. The
      /// dimension is the Parent of whichever is used.
      /// </summary>
      private SourceDimensionItem DimensionInfo
      {
         get
         {
            if (this.HierarchyInfo != null)
               return (SourceDimensionItem) this.HierarchyInfo.Parent;

            if (this.AttributeInfo != null)
               return (SourceDimensionItem) this.AttributeInfo.Parent;

            return null;
         }
      }

      private SourceHierarchyItem HierarchyInfo
      {
         get
         {
            if (this.ParentMember != null)
               return this.ParentMember.HierarchyInfo;

            return this.Parent as SourceHierarchyItem;
         }
      }

      private SourceMemberItem ParentMember
      {
         get { return this.Parent as SourceMemberItem; }
      }

      /// <summary>
      /// The database's Parent is expected to be the SourceServerItem; the cast throws otherwise.
      /// </summary>
      private SourceServerItem ServerInfo
      {
         get { return this.DatabaseInfo != null ? (SourceServerItem) this.DatabaseInfo.Parent : null; }
      }

      /// <summary>
      /// Fetches Items collection using the server connection.
      /// </summary>
      public void ItemsFetch()
      {
         // Items is null before the first call. Each call builds a fresh collection and copies the
         // fetched members into it.
         this._Items = new SourceObjectsCollection<SourceMemberItem>(this);

         foreach (SourceMemberItem _Member in this.GetMembersCollection())
            this._Items.Add(_Member);
      }

      /// <summary>
      /// Has an effect only while GetMembersCollection is between creating and clearing the action;
      /// otherwise it does nothing.
      /// </summary>
      public void ItemsFetchCancel()
      {
         if (this._currentFetchAction != null)
            this.CancelAction(this._currentFetchAction);
      }

      public override string ToString()
      {
         return this._Caption;
      }

      [XmlSave]
      public string Caption
      {
         get { return this._Caption; }
         set { this._Caption = value; }
      }

      [XmlSave]
      public int ChildCount
      {
         get { return this._ChildCount; }
         set { this._ChildCount = value; }
      }

      public DestinationMemberItem Destination
      {
         get { return this._Destination ?? (this._Destination = new DestinationMemberItem(this)); }
         set { this._Destination = value; }
      }

      public bool HasChildren
      {
         // Reflects the count supplied at construction or loaded from settings, not the fetched
         // Items.
         get { return this.ChildCount > 0; }
      }

      /// <summary>
      /// Gets collection of the items owned by this member in the source OLAP system.
      /// </summary>
      /// <remarks>It's null unless you call ItemsFetch() and connect to the server.</remarks>
      public SourceObjectsCollection<SourceMemberItem> Items
      {
         get { return this._Items; }
      }

      public MemberType Type
      {
         get
         {
            // Only a top-level member, whose Parent is not a member, can be mtAll, and only when
            // its hierarchy or attribute has a level All. The hierarchy is checked first. For
            // example, a top member under a hierarchy with HasLevelAll is mtAll, while its
            // children are mtDefault.
            if (this.ParentMember == null)
               if (this.HierarchyInfo != null)
                  return this.HierarchyInfo.HasLevelAll ? MemberType.mtAll : MemberType.mtDefault;
               else if (this.AttributeInfo != null)
                  return this.AttributeInfo.HasLevelAll ? MemberType.mtAll : MemberType.mtDefault;

            return MemberType.mtDefault;
         }
      }

      [XmlSave]
      public string UniqueName
      {
         // Serves as the key for matching destination members and is passed to MembersFetchAction
         // to select which member's children are fetched.
         get { return this._UniqueName; }
         set { this._UniqueName = value; }
      }
   }
}
