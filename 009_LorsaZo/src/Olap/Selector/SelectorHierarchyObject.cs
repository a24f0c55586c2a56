/*
 * Represents one OLAP hierarchy as a root node of the selector tree and creates its first child
 * level. The overloaded constructors all chain into the last one and fill the unpassed arguments
 * with defaults: hierarchy type default, null levels, null calculated members, no checked level
 * and hidden items not shown. Depending on IsCollapsed, children are the top-level members or the
 * level list from level 0. The checked level, levels and calculated members are stored once and
 * handed on to that child collection, and the date-range interface is served by forwarding to the
 * inherited properties.
 */
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

using System.Collections.Generic;

namespace LorsaZo.Olap.Selector
{
	/// <summary>Objekt, ktorý reprezentuje položku v SelectorControl-e</summary>
	public class SelectorHierarchyObject : OlapHierarchyObjectBase, IDateRangeHierarchy
	{
		#region Members

		/// <summary>
		/// Passed only to the member collection, so calculated members appear only when the
		/// hierarchy is not collapsed.
		/// </summary>
		private readonly SelectorCalculatedMemberCollection _CalculatedMembers;

		/// <summary>
		/// Null means no checked-level limit; it is handed to the child collection, from which
		/// member and set nodes read it in CanCheck and CanChildrenSelect.
		/// </summary>
		private readonly int? _CheckedLevelNumber;

		private bool _IsCollapsed;

		private readonly List<OlapLevelObjectBase> _Levels;

		/// <summary>
		/// Used only on the member path of ChildCollectionCreate; the set collection does not
		/// receive it.
		/// </summary>
		private readonly bool _ShowHidden;

		#endregion
		#region Constructors

		/// <summary>Constructor</summary>
		public SelectorHierarchyObject( OlapConnectionInfo aConnectionInfo, string aDatabase
			, string aCube, string aDimension
			, string aID
			, string aCaption, bool aShowHidden ) : this( aConnectionInfo, aDatabase, aCube, aDimension, aID, aCaption
					, default( OlapHierarchyType ), null, null, null, aShowHidden ) {}
		
		/// <summary>Constructor</summary>
		public SelectorHierarchyObject( OlapConnectionInfo aConnectionInfo, string aDatabase
			, string aCube, string aDimension
			, string aID
			, string aCaption
			, OlapHierarchyType aHierarchyType
			, List<OlapLevelObjectBase> aLevels
			, SelectorCalculatedMemberCollection aCalculatedMembers ) : this( aConnectionInfo, aDatabase, aCube, aDimension, aID, aCaption
					, aHierarchyType, aLevels, aCalculatedMembers, null, false ) {}
		
		/// <summary>Constructor</summary>
		public SelectorHierarchyObject( OlapConnectionInfo aConnectionInfo, string aDatabase
			, string aCube, string aDimension
			, string aID
			, string aCaption
			, OlapHierarchyType aHierarchyType
			, List<OlapLevelObjectBase> aLevels
			, SelectorCalculatedMemberCollection aCalculatedMembers
			, int? aCheckedLevelNumber ) : this( aConnectionInfo, aDatabase, aCube, aDimension, aID, aCaption
					, aHierarchyType, aLevels, aCalculatedMembers, aCheckedLevelNumber, false ) {}
		
		/// <summary>Constructor</summary>
		public SelectorHierarchyObject( OlapConnectionInfo aConnectionInfo, string aDatabase
			, string aCube, string aDimension
			, string aID
			, string aCaption
			, OlapHierarchyType aHierarchyType
			, List<OlapLevelObjectBase> aLevels
			, SelectorCalculatedMemberCollection aCalculatedMembers
			, int? aCheckedLevelNumber, bool aShowHidden ) : base( aID, aCaption )
		{
			ConnectionInfo = aConnectionInfo;
			Database = aDatabase;
			Cube = aCube;
			Dimension = aDimension;
			HierarchyType = aHierarchyType;
			_Levels = aLevels;
			_CalculatedMembers = aCalculatedMembers;
			_CheckedLevelNumber = aCheckedLevelNumber;
			_ShowHidden = aShowHidden;
		}
		
		#endregion
		#region Methods

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// Collapsed starts the level list at level 0; otherwise members are fetched with a
			// null parent ID, meaning the hierarchy's top members, along with the level list,
			// calculated members, checked level and the hidden-items flag.
			return IsCollapsed ? new SelectorSetCollection( ConnectionInfo, Database, Cube, Dimension, ID, _Levels, 0, _CheckedLevelNumber )
				: new SelectorElementCollection( ConnectionInfo, Database, Cube, Dimension, ID, null, _Levels, _CalculatedMembers, _CheckedLevelNumber, _ShowHidden );
		}
		
		#endregion
		#region Properties

		/// <summary>Indikuje či Hierarchy má byť skolapsovaná a to tým spôsobom, že je na
		/// jej mieste zobrazený celý parent Dimension</summary>
		public bool IsCollapsed
		{
			get {return _IsCollapsed;}
			set
			{
				if( _IsCollapsed == value ) return;
				_IsCollapsed = value;
				// Children are reset only on a real change, since the flag decides which
				// collection type ChildCollectionCreate builds.
				ChildrenReset();
			}
		}

		/// <summary>Indikuje či je Hierarchy typu KeyRange</summary>
		public bool IsKeyRange { get {return !( KeyRangeLevelDay == null && KeyRangeLevelMonth == null && KeyRangeLevelYear == null && KeyRangeLevelWeek == null && KeyRangeLevelQuarter == null );} } 

		/// <summary>
		/// The interface members below only forward to the inherited properties of the same names,
		/// exposing them to code that works with IDateRangeHierarchy.
		/// </summary>
		string IDateRangeHierarchy.ID { get { return ID; } }
        bool IDateRangeHierarchy.IsDateRange { get { return IsDateRange; } }
		string IDateRangeHierarchy.KeyRangeLevelDay { get { return KeyRangeLevelDay; } }
		string IDateRangeHierarchy.KeyRangeLevelMonth { get { return KeyRangeLevelMonth; } }
		string IDateRangeHierarchy.KeyRangeLevelQuarter { get { return KeyRangeLevelQuarter; } }
		string IDateRangeHierarchy.KeyRangeLevelYear { get { return KeyRangeLevelYear; } }
        string IDateRangeHierarchy.KeyRangeLevelWeek { get { return KeyRangeLevelWeek; } }
		DateRangeSliceConfiguration IDateRangeHierarchy.SliceConfig
		{
			get { return SliceConfig; }
			set { SliceConfig = value; }
		}

		#endregion
	}
}
