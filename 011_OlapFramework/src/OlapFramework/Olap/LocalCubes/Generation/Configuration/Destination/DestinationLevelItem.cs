/*
 * Builds an Analysis Services level from a source level. Create adds a level with the same name
 * and ID to the parent destination hierarchy's Hierarchy and copies its source attribute ID.
 * DestinationHierarchyItem.Create calls this for each selected level, after it has created its own
 * Hierarchy. Validation always succeeds.
 */
using System;

using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Attributes;
using OlapFramework.Olap.LocalCubes.Generation.Validation;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination
{
    [XmlTagName("DestinationLevel")]
    [Serializable]
    public class DestinationLevelItem : DestinationObjectBase, IValidatable, IDisposable
    {
        /// <summary>
        /// Set only by Create and not serialized, so it is null after deserialization until Create
        /// runs again.
        /// </summary>
        [NonSerialized]
        private Level _Level;

        private SourceLevelItem _SourceLevel;
        private bool _IsValid;

        #region Constructors and destructor
        public DestinationLevelItem()
        {
        }

        /// <summary>
        /// Создает объект назначения для уровня иерархии с указанным источником.
        /// </summary>
        /// <param name="aSource">Источник для создания объекта назначения.</param>
        public DestinationLevelItem(SourceLevelItem aSource)
        {
            this._SourceLevel = aSource;
            // The link runs both ways, so the source can reach this destination.
            this._SourceLevel.Destination = this;
        }
        #endregion

        #region Methods 
        private DestinationHierarchyItem GetParentHierarchy()
        {
            // Casts Parent to the hierarchy type, so a level whose parent is not a
            // DestinationHierarchyItem throws InvalidCastException here.
            return (DestinationHierarchyItem)this.Parent;
        }

        [XmlSave]
        [XmlPropertySource]
        protected override StructureObjectBase Source
        {
            get { return SourceLevel; }
        }

        public CreationResult Create()
        {
            // Requires the parent's Hierarchy to have been created already, because it is null
            // until DestinationHierarchyItem.Create runs.
            LevelCollection aLevels = this.GetParentHierarchy().Hierarchy.Levels;
            _Level = aLevels.Add(SourceLevel.Level.Name, SourceLevel.Level.ID);
            // Only the name, the ID and the source attribute ID are copied, and the level is tied
            // to the attribute with that ID in the target dimension.
            _Level.SourceAttributeID = SourceLevel.Level.SourceAttributeID;

            return CreationResult.CreationSuccessedResult;
        }
        #endregion

        #region Variables and properties 

        public override String Caption
        {
            get { return this.Name; }
        }

        public Level Level
        {
            get { return this._Level; }
        }

        public override String Name
        {
            get { return this.SourceLevel != null ? this.SourceLevel.LevelName : string.Empty; }
        }

        public SourceLevelItem SourceLevel
        {
            get
            {
                SourceLevelItem s;
                // When no source is set, a blank SourceLevelItem linked back to this object is
                // created and cached.
                if ((s = this._SourceLevel) == null)
                {
                    SourceLevelItem i;

                    (i = new SourceLevelItem()).Destination = this; return this._SourceLevel = i;
                }
                return s;
            }
        }
        #endregion

        #region Implementation of IDisposable

        void IDisposable.Dispose()
        {
            // Unlinks the source from this destination.
            this._SourceLevel.Destination = null;
        }

        #endregion
        #region Implementation of IValidatable

        void IValidatable.Validate(ValidationArgs aArgs)
        {
            // Unlike the hierarchy and KPI versions, this adds no report line and just marks the
            // level as valid.
            this._IsValid = true;
        }

        bool IValidatable.IsValid()
        {
            return this._IsValid;
        }
        #endregion

    }
}
