using System;
using Microsoft.AnalysisServices;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source
{
    /// <summary>
    /// Описывает базу данных, из которой необходимо получить кубы
    /// </summary>
    [XmlTagName("SourceDatabase")]
    [Serializable]
    public class SourceDatabaseItem : SourceObjectBase
    {
        /// <summary>
        /// Внутрнняя переменная для хранения объекта базы данных
        /// </summary>
        [NonSerialized]
        private Database db;

        /// <summary>
        /// Внутренняя переменная для хранения имени базы данных, если не используется внутренний объект <see cref="db"/>
        /// </summary>
        private string _DatabaseName;
        /// <summary>
        /// Имя базы данных, если не используется объект <see cref="db"/>
        /// </summary>
        [XmlSave]
        public string DatabaseName
        {
            get
            {
                // A held Database object wins over the stored name. The setter only changes
                // _DatabaseName.
                if (db == null)
                    return this._DatabaseName;
                else
                    return db.Name;
            }
            set { this._DatabaseName = value; }
        
        }

        /// <summary>
        /// Внутренняя перемеенная для хранения целевой базы данных
        /// </summary>
        private DestinationDatabaseItem _Destination;
        /// <summary>
        /// целевой базы данных
        /// </summary>
        public DestinationDatabaseItem Destination
        {
            // Created on first read, so this getter never returns null.
            get { return this._Destination ?? (this._Destination = new DestinationDatabaseItem(this)); }
            set { this._Destination = value; }
        }

        /// <summary>
        /// Внутренняя переменная для хранения коллекции объектов, представляющих собой кубы
        /// </summary>
        private SourceObjectsCollection<SourceCubeItem> _Items;
        /// <summary>
        /// кубы
        /// </summary>
        public SourceObjectsCollection<SourceCubeItem> Items
        {
            get { return _Items ?? (_Items = new SourceObjectsCollection<SourceCubeItem>(this)); }
        }

        /// <summary>
        /// внутренний объект базы данных
        /// </summary>
        public Database Database
        {
            // Resolved by _DatabaseName from the parent server on first read and cached. db is not
            // serialized, so it is looked up again after deserialization.
            get { return this.db ?? (this.db = ((SourceServerItem)this.Parent).Server.Databases.GetByName(_DatabaseName)); }
        }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public SourceDatabaseItem()
        {
        }

        /// <summary>
        /// Конструктор для создания объекта на основе базы данных <see cref="Database"/>
        /// </summary>
        public SourceDatabaseItem(Database aDatabase)
        {
            this.db = aDatabase;
            // A null database is accepted and leaves the name unset.
            if (this.db != null) this._DatabaseName = this.db.Name;
        }

        /// <summary>
        /// Метод для получения перечня кубов
        /// </summary>
        private SourceObjectsCollection<SourceCubeItem> _ItemsFetch()
        {
            string sn = ((SourceServerItem)this.Parent).ServerName;
            // The action gets _DatabaseName, not DatabaseName. A name set only through a Database
            // object's rename is not used here.
            CubesFetchAction objCubeFetch = (CubesFetchAction)ExecuteAction(new CubesFetchAction(sn, ((SourceServerItem)this.Parent).ServerVersion, _DatabaseName));
            SourceObjectsCollection<SourceCubeItem> objSrcCubeC = objCubeFetch.Cubes;
            SourceObjectsCollection<SourceCubeItem> objSrcCubes = new SourceObjectsCollection<SourceCubeItem>(this);
            foreach (SourceCubeItem objSrcCube in objSrcCubeC)
            {
                bool addit = false;
                // Always true, since the Destination getter creates the item when missing.
                if (this.Destination != null)
                    foreach (DestinationCubeItem objItm in this.Destination.Items)
                        if (objItm.SourceCube.CubeName == objSrcCube.CubeName)
                        {
                            objSrcCubes.Add(objItm.SourceCube);
                            addit = true;
                            break;
                        }
                if (!addit) objSrcCubes.Add(objSrcCube);
            }
            return objSrcCubes;
        }


        /// <summary>
        /// Метод для получения перечня кубов
        /// </summary>
        public void ItemsFetch()
        {
            // Replaces the whole cube list, so cubes added earlier are dropped.
            this._Items = _ItemsFetch();
        }

        public override string ToString()
        {
            return this.DatabaseName;
        }
    }
}
