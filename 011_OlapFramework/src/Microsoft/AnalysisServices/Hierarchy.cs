#region using
using System;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
#endregion

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// A hierarchy of levels within a dimension.
    /// </summary>
    [GuidAttribute("DDF80B10-1300-436a-ACC8-E8EFF1AB8CB1")]
    public sealed class Hierarchy 
        : NamedComponent
        , ICloneable
    {
		#region Constructors..

        /// <summary>
        /// Default Contructor.
        /// </summary>
        public Hierarchy()
            : base()
        {
            // Matches the [DefaultValue(true)] on AllowDuplicateNames, so XmlSerializer leaves the
            // value out until it changes. Every constructor must also call Initialize, or the
            // collection properties stay null and CopyTo fails on them.
            this.allowDuplicateNames = true;

            // Initialize properties
            this.Initialize();
        }

        /// <summary>
        /// Contructor with Name property.
        /// </summary>
        /// <param name="name">Initial name.</param>
        public Hierarchy(string name)
            : base(name)
        {
            // Same default and the same Initialize call as the parameterless constructor.
            this.allowDuplicateNames = true;

            // Initialize properties
            this.Initialize();
        }

		/// <summary>
		/// Contructors with Name and ID properties.
		/// </summary>
		/// <param name="name">Initial name.</param>
		/// <param name="id">Initial ID.</param>
		public Hierarchy(string name, string id)
			: base(name, id)
		{
            // Same default and the same Initialize call as the parameterless constructor.
            this.allowDuplicateNames = true;

			// Initialize properties
			this.Initialize();
		}

		#endregion

        /// <summary>
        /// a hierarchy is inserted at the parent dimension's hierarchies collection;
        /// we handle updating dependent objects here
        /// </summary>
        /// <param name="index">the index in the hierarchies collection</param>
        protected internal override void AfterInsert(int index)
        {
            Dimension dim = Parent;
            if (dim != null)
            {
                // Cube dimensions are kept in step only while the parent dimension is in the
                // Normal state. In any other state the insert leaves them untouched.
                if (MajorObjectState.Ready == dim.InternalState)
                {
                    this.UpdateDependents(index);
                }
            }
        }

        /// <summary>
        /// a hierarchy is moved at the parent dimension's hierarchies collection;
        /// we handle updating dependent objects here
        /// </summary>
        /// <param name="fromIndex">the source index in the hierarchies collection</param>
        /// <param name="toIndex">the target index in the hierarchies collection</param>
        protected internal override void AfterMove(int fromIndex, int toIndex)
        {
            Dimension parentDimension = Parent;
            Database database = ParentDatabase;
            if (parentDimension != null && database != null)
            {
                // The IDs are read once before the loops. Every matching cube dimension receives
                // the same toIndex that the dimension's own collection received.
                string hierarchyID = ID;
                string dimensionID = parentDimension.ID;
                foreach (Cube cube in database.Cubes)
                {
                    foreach (CubeDimension cubeDimension in cube.Dimensions)
                    {
                        //compare dimension IDs, for moved hierarchy itself may 
                        //have not yet been moved
                        if (cubeDimension.DimensionID == dimensionID)
                        {
                            cubeDimension.Hierarchies.Move(hierarchyID, toIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A hierarchy is about to be removed from the parent dimension's hierarchies collection;
        /// we handle updating dependent objects here
        /// </summary>
        /// <param name="cleanUp">indicates if this object will be destroyed</param>
        protected internal override void BeforeRemove(bool cleanUp)
        {
            if (!cleanUp)
            {
                //dependents are removed only when the object itself is destroyed
                return;
            }
            Dimension parentDimension = Parent;
            if (parentDimension != null)
            {
                Database database = parentDimension.ParentOrNull;
                if (database != null)
                {
                    string id = ID;
                    foreach (Cube cube in database.Cubes)
                    {
                        foreach (CubeDimension cubeDimension in cube.Dimensions)
                        {
                            // Matches by reference to the parent dimension object, where
                            // UpdateDependents compares dimension IDs.
                            if (cubeDimension.DimensionOrNull == parentDimension)
                            {
                                CubeHierarchyCollection hierarchies = cubeDimension.Hierarchies;
                                // A cube dimension need not list every hierarchy, so removal is
                                // guarded by Contains. Passing true also cleans up the removed
                                // cube hierarchy.
                                if (hierarchies.Contains(id))
                                {
                                    hierarchies.Remove(id, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region ICloneable..

        #region ICloneable..
        /// <summary>
        /// Clone another instance of this object.
        /// </summary>
        public Hierarchy Clone()
        {
            // Same as the explicit ICloneable.Clone below: a fresh hierarchy filled by CopyTo.
            return (Hierarchy)this.CopyTo(new Hierarchy());
        }
        #endregion

        /// <summary>
        /// Copies all properties and children from this object to the target.
        /// </summary>
        /// <param name="obj">the target object</param>
        public Hierarchy CopyTo(Hierarchy obj)
        {
            // Copy base class(es) ...
            base.CopyTo(obj);
            
            // Copy properties ...
            obj.DisplayFolder = this.DisplayFolder;
            // Copy translations...
            this.Translations.CopyTo(obj.Translations);
            // The target's collections already exist because its constructor ran Initialize, so
            // translations and levels are copied into them rather than assigned. Levels are copied
            // last.
            obj.AllMemberName = this.AllMemberName;
            this.AllMemberTranslations.CopyTo(obj.AllMemberTranslations);
            obj.MemberNamesUnique = this.MemberNamesUnique;
            obj.MemberKeysUnique = this.MemberKeysUnique;
            obj.AllowDuplicateNames = this.AllowDuplicateNames;
            // Copy levels...
            this.Levels.CopyTo(obj.Levels);

            return obj;
        }

        object ICloneable.Clone()
        {
            return (Hierarchy)this.CopyTo(new Hierarchy());
        }
        #endregion

        /// <summary>
        /// Initializes properties that are collections.
        /// </summary>
        private void Initialize()
        {	
            // All three collections take this hierarchy as owner. The properties expose them
            // read-only, so callers fill these instances rather than replace them.
            this.translations = new TranslationCollection(this);
            this.allMemberTranslations = new TranslationCollection(this);
            this.levels = new LevelCollection(this);
        }

		/// <summary>
		/// Adds this hierarchy to its container, if any, and updates the hierarchies of
		/// the cube dimensions that are based on the parent dimension.
		/// </summary>
		internal void UpdateDependents(int index)
		{
			// Container registration comes first and happens even when there is no parent
			// dimension or database to update.
			System.ComponentModel.IContainer container = this.Container;
			if (container != null)
			{
				this.AddToContainer(container);
			}
            Dimension parentDimension = Parent;
            if (parentDimension != null)
            {
                Database database = parentDimension.ParentOrNull;
                if (database != null)
                {
                    string id = ID;
                    string dimensionID = parentDimension.ID;
                    foreach (Cube cube in database.Cubes)
                    {
                        foreach (CubeDimension cubeDimension in cube.Dimensions)
                        {
                            // Cube dimensions are matched by dimension ID, compared through
                            // Utils.AreIDsEqual.
                            if (Utils.AreIDsEqual(cubeDimension.DimensionID, dimensionID))
                            {
                                CubeHierarchyCollection hierarchies = cubeDimension.Hierarchies;
                                // An ID already present is moved instead of inserted, so this call
                                // never adds a second entry for the same hierarchy.
                                if (hierarchies.Contains(id))
                                {
                                    // The index is clamped to the cube dimension's last index.
                                    // Index 5 into a list of 3 places the hierarchy at position 2,
                                    // the end.
                                    hierarchies.Move(id, Math.Min(index, hierarchies.Count - 1));
                                }
                                else
                                {
                                    hierarchies.Insert(Math.Min(index, hierarchies.Count), id);
                                }
                            }
                        }
                    }
                }
            }
        }


        #region - Validation -

        #region Validate
        /// <summary>
        /// Validates tree definition for consistency and compliance with requirements of 
        /// a given edition. Results of validation will be added to a given collection of errors.
        /// </summary>
        /// <param name="errors">A collection where validation errors will be added to.</param>
        /// <param name="includeDetailedErrors">
        /// Indicates whether detailed errors, which may contain a lot of information, must be generated.
        /// </param>
        /// <param name="serverEdition">Server edition against whose requirements model must be validated.</param>
        /// <returns>False if validation is completed unsuccessfully; otherwise - true.</returns>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors,
        								ServerEdition serverEdition)
        {
            // If the base checks fail, none of the level rules below are run.
            if (!base.Validate(errors, includeDetailedErrors, serverEdition))
            {
                return false;
            }
            // Only errors added after this point decide the result, so the method returns true
            // exactly when the hierarchy checks add nothing.
            int countBefore = errors.Count;

            #region - Standard Edition -

            if (Utils.IsStandardEdition(serverEdition))
            {
                // Under Standard edition any translation of the hierarchy name is an error.
                // AllMemberTranslations are not checked here.
                if (this.Translations.Count > 0)
                {
                    errors.Add(this, ValidationSR.Translation_NotAllow);
                }
            }

            #endregion

            // Maps each source attribute to the levels using it, in level order, for the reuse
            // rule after the loop. Levels with no source attribute are left out of every hierarchy
            // check below.
            Hashtable sourceAttributeToLevels = new Hashtable();
            LevelCollection myLevels = this.Levels;
            int count = myLevels.Count;
            bool foundAnaggregatableLevel = false;
            for (int i = 0; i < count; ++i)
            {
                Level curLevel = myLevels[i];
                // Each level is validated on its own. Its result does not stop the hierarchy
                // checks that follow.
                curLevel.Validate(errors, includeDetailedErrors, serverEdition);
                DimensionAttribute attr = curLevel.SourceAttributeOrNull;
                if (attr != null)
                {
                    ArrayList levelsForThisAttr = (ArrayList)sourceAttributeToLevels[attr];
                    if (levelsForThisAttr == null)
                    {
                        levelsForThisAttr = new ArrayList();
                        sourceAttributeToLevels[attr] = levelsForThisAttr;
                    }
                    levelsForThisAttr.Add(curLevel);
                    //
                    //Attributes of usage type Parent must not be part of a hierarchy.
                    //
                    if (attr.Usage == AttributeUsage.Parent)
                    {
                        errors.Add(curLevel, ValidationSR.Hierarchy_LevelBasedOnAttributeMarkedAsParentMustNotBeInHierarchy);
                    }
                    //
                    // none-aggregatable attribute cannot be over any other level(aggregatable or not)
                    //
                    if (attr.IsAggregatable)
                    {
                        // Once an aggregatable level is seen, every later non-aggregatable level
                        // is an error. With A (aggregatable) above B (not), B is reported; B above
                        // A passes.
                        foundAnaggregatableLevel = true;
                    }
                    else
                    {
                        if (foundAnaggregatableLevel)
                        {
                            errors.Add(curLevel, ValidationSR.Hierarchy_NoneAggregatableLevelCantHaveLevelsAboveIt);
                        }
                    }
                }
            }

            //
            // Two levels cannot reuse the same attribute.
            //
            foreach (DictionaryEntry entry in sourceAttributeToLevels)
            {
                ArrayList levelsForTheAttr = (ArrayList)entry.Value;
                if (levelsForTheAttr.Count > 1)
                {
                    DimensionAttribute curAttr = (DimensionAttribute)entry.Key;
                    //
                    // gather names of the levels involved into one comma separated string
                    //
                    string levelNames = Utils.GetLocalizedList(levelsForTheAttr);

                    foreach (Level curLevel in levelsForTheAttr)
                    {
                        // Every level sharing the attribute gets its own error carrying the same
                        // name list, so three levels on one attribute give three errors.
                        errors.Add(curLevel, ValidationSR.Hierarchy_ManyLevelsReuseTheSameAttribute(levelNames, curAttr.Name));
                    }
                }
            }
            return (countBefore == errors.Count);
        }
        #endregion

        #region Validate [internal]
        internal void Validate
            (
            ValidationResultCollection results,
            ValidationOptions flags,
            ServerEdition serverEdition,
            DismissedValidationRuleCollection dismissedRules,
            DismissedValidationResultCollection dismissedResults,
            out TriStateBool isNatural
            )
        {
            // isNatural stays Undefined when warnings are not requested, or when the unnatural
            // rule is dismissed globally or for this hierarchy.
            isNatural = TriStateBool.Undefined;
            if (0 != (flags & ValidationOptions.AddWarnings))
            {
                if (dismissedRules == null ||
        			(!dismissedRules.Contains(ValidationRule.HierarchyIsUnNatural)))
                {
                    if (dismissedResults == null ||
        				(!dismissedResults.Contains(this, ValidationRule.HierarchyIsUnNatural)))
                    {
			            if (this.IsNatural)
			            {
				            isNatural = TriStateBool.True;
                        }
                        else
                        {
				            isNatural = TriStateBool.False;
				            results.Add(this, ValidationRule.HierarchyIsUnNatural);
			            }
                    }
                }
                // The member-count rule needs at least two levels. It runs whatever the
                // naturalness check found.
                if (this.levels.Count >= 2)
                {
		            if (dismissedRules == null ||
				        (!dismissedRules.Contains(ValidationRule.LevelHasFewerMembersThanUpperLevel)))
		            {
                        DimensionAttribute prev = this.levels[0].SourceAttributeOrNull;
			            for (int i = 1, n = this.levels.Count; i < n; ++i)
			            {
				            Level cur = this.levels[i];
				            DimensionAttribute curAttr = cur.SourceAttributeOrNull;
				            // A lower level estimated at zero or fewer members is skipped. An
				            // upper attribute of 12 members over a lower one of 4 gives the
				            // warning; 4 over 12 does not.
				            if (null != curAttr
				            &&  null != prev
				            &&  curAttr.EstimatedCount > 0
				            &&  curAttr.EstimatedCount < prev.EstimatedCount)
				            {
                                results.AddIfAllowed(cur, ValidationRule.LevelHasFewerMembersThanUpperLevel,
									null, dismissedResults);
				            }
                            // prev follows the level just read even when it has no source
                            // attribute, so such a level also suppresses the comparison for the
                            // level below it.
                            prev = curAttr;
 			            }
                    }
                }
            }
        }
        #endregion

        #region IsNatural [internal]
        internal bool IsNatural
        {
            get
            {
				// Fewer than two levels counts as natural. Otherwise each level and the one above
				// must pass DimensionAttribute.PathExists, pair by pair, with a fresh Hashtable
				// per call.
				int count = this.levels.Count;
				if (count >= 2)
				{
					DimensionAttribute prev = this.levels[0].SourceAttributeOrNull;
					DimensionAttribute cur = null;
					for (int i = 1; i < count; ++i)
						{
							cur = this.levels[i].SourceAttributeOrNull;
						// An upper level without a source attribute makes the hierarchy unnatural
						// at once.
						if (null == prev || !DimensionAttribute.PathExists(cur, prev, new Hashtable()))
							{
							return false;
							}
						prev = cur;
					}
				}
				return true;
            }
        }
        #endregion

        #endregion

        #region - Properties -

        #region AllowDuplicateNames
		/// <summary>
        /// Controls whether this hierarchy can have two identical or equivalent representations of 
        /// their 'All' member.
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("PropertyDescription_Hierarchy_AllowDuplicateNames")]
        public bool AllowDuplicateNames
        {
            get
            {
                return this.allowDuplicateNames;
            }
            set
            {
                this.allowDuplicateNames = value;
            }
        }
        private bool allowDuplicateNames;
		#endregion

        #region AllMemberName
        /// <summary>
        /// Name of the 'all' member that can be placed on top of the hierarchy.
        /// </summary>
        [LocalizedCategory("PropertyCategory_Advanced")]
		[XmlElement(IsNullable = false)]
        [LocalizedDescription("PropertyDescription_Hierarchy_AllMemberName")]
		public string AllMemberName
		{
			get
			{
				return this.allMemberName;
			}
			set
			{
				this.allMemberName = value;
			}
		}
		private string allMemberName;

		/// <summary>
		/// Translations of the 'all' member name placed on top of the hierarchy
		/// into different languages.
		/// </summary>
		[Browsable(false)]
		[XmlArray]
		[XmlArrayItem("AllMemberTranslation")]
		public TranslationCollection AllMemberTranslations
		{
			get
			{
				return this.allMemberTranslations;
			}
		}
		private TranslationCollection allMemberTranslations;
        #endregion

		#region DisplayFolder
		/// <summary>
		/// Specifies the named set list (Section 2.5.2) in OLEDB for OLAP client that contains the hierarchy.
		/// </summary>
		[LocalizedCategory("PropertyCategory_Advanced")]
		[XmlElement(IsNullable = false)]
		[TypeConverter("Microsoft.AnalysisServices.Design.DisplayFolderConverter, Microsoft.AnalysisServices.Design")]
		[LocalizedDescription("PropertyDescription_Hierarchy_DisplayFolder")]
		public string DisplayFolder
		{
			get
			{
				return displayFolder;
			}
			set
			{
				// The value is stored through Utils.Trim, so reading it back may not give exactly
				// what was set.
				displayFolder = Utils.Trim(value);
			}
		}
		private string displayFolder;
		#endregion

        #region Levels
        /// <summary>
        /// Zero based collection of Level objects corresponding to hierarchy levels.
        /// </summary>
        [Browsable(false)]
        [XmlArray]
		public LevelCollection Levels
        {
            get
            {
                return this.levels;
            }
        }
        private LevelCollection levels;
        #endregion

		#region MemberKeysUnique
		/// <summary>
		/// Indicates whether member keys for this hierarchy are unique, enabling server 
		/// to apply optimization when aggregating child members up to the parent.
		/// </summary>
		[XmlElement(Namespace="http://schemas.microsoft.com/analysisservices/2003/engine/2")]
		[DefaultValue(MemberKeysUnique.None)]
		[LocalizedDescription("PropertyDescription_Hierarchy_MemberKeysUnique")]
		public MemberKeysUnique MemberKeysUnique
		{
			get
			{
				return memberKeysUnique;
			}
			set
			{
                memberKeysUnique = value;
			}
		}
		private MemberKeysUnique memberKeysUnique;
		#endregion

		#region MemberNamesUnique
		/// <summary>
		/// Indicates that member captions in this hierarchy are unique, enabling the server 
		/// to apply optimization when aggregating child members up to the parent.
		/// </summary>
		[DefaultValue(false)]
		[LocalizedDescription("PropertyDescription_Hierarchy_MemberNamesUnique")]
		public bool MemberNamesUnique
		{
			get
			{
				return memberNamesUnique;
			}
			set
			{
                memberNamesUnique = value;
			}
		}
		private bool memberNamesUnique;
		#endregion

        #region Parent
        /// <summary>
        /// Reference getter to the parent.  Internal methods use this.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Dimension Parent
        {
            get
            {
                // Forwards to ParentOrNull, so it returns null instead of throwing when the
                // hierarchy is detached.
                return ParentOrNull;
            }
        }
        #endregion

        #region ParentDatabase
        /// <summary>
        /// Reference getter to the parent database.  Internal methods use this.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Database ParentDatabase
        {
            get
            {
                return ParentDatabaseOrNull;
            }
        }

        /// <summary>
        /// Walks hierarchy, dimension, database. The exception names the first parent type found
        /// missing.
        /// </summary>
        internal Database ParentDatabaseOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (null == component)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Dimension));
                }
                component = component.Parent;
                if (null == component)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                return (Database)component;
            }
        }

        internal Database ParentDatabaseOrNull
        {
            get
            {
                IModelComponent component = base.Parent;
                if (null == component)
                {
                    return null;
                }
                // Null when detached from a dimension or when the dimension has no parent. The
                // cast throws InvalidCastException if the dimension's parent is not a Database.
                return (Database)component.Parent;
            }
        }
        #endregion

        #region ParentOrException
        internal Dimension ParentOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (null == component)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Dimension));
                }
                return (Dimension)component;
            }
        }
        #endregion

        #region ParentOrNull
        internal Dimension ParentOrNull
        {
            get
            {
                // Direct cast: null when detached, InvalidCastException if the parent is not a
                // Dimension.
                return (Dimension)base.Parent;
            }
        }
        #endregion

        #region ParentServer
        /// <summary>
        /// Reference getter to the parent server.  Internal methods use this.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Server ParentServer
        {
            get
            {
                return this.ParentServerOrNull;
            }
        }

        /// <summary>
        /// Same walk as ParentDatabaseOrException, one step further up to the server.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                IModelComponent component = base.Parent;
                if (null == component)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Dimension));
                }
                component = component.Parent;
                if (null == component)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Database));
                }
                component = component.Parent;
                if (null == component)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return (Server)component;
            }
        }

        /// <summary>
        /// Any missing link in the hierarchy, dimension, database chain yields null rather than an
        /// exception.
        /// </summary>
        internal Server ParentServerOrNull
        {
            get
            {
                IModelComponent component = base.Parent;
                if (null == component)
                {
                    return null;
                }
                component = component.Parent;
                if (null == component)
                {
                    return null;
                }
                return (Server)component.Parent;
            }
        }
        #endregion

        #region Translations
        /// <summary>
        /// Translations of the hierarchy name into different languages.
        /// </summary>
        [Browsable(false)]
        [XmlArray]
        public TranslationCollection Translations
        {
            get
            {
                return this.translations;
            }
        }
        private TranslationCollection translations;
        #endregion

        #endregion
    }//EOF class Hierarchy
}
