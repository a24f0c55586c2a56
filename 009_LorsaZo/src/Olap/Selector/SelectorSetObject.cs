using System.Collections.Generic;

using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Selector
{
	/// <summary>Objekt, ktorý reprezentuje položku v SelectorControl-e</summary>
	public class SelectorSetObject : OlapLevelObjectBase
	{
		#region Members

		private bool _IsSelected;

		private List<OlapLevelObjectBase> _Levels;
		
		#endregion
		#region Constructors

		/// <summary>Constructor</summary>
		/// <param name="aID">Identifier objektu, do ktorého je prepojený</param>
		/// <param name="aCaption">Caption objektu, do ktorého je prepojený</param>
		public SelectorSetObject( string aID, string aCaption ) : base( aID, aCaption ) {}
		
		/// <summary>Constructor</summary>
		public SelectorSetObject(
			string aID, OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube
			, string aDimension
			, string aHierarchy
			, List<OlapLevelObjectBase> aLevels )
			: this( aID, string.Empty )
		{
			ConnectionInfo = aConnectionInfo;
			Database = aDatabase;
			Cube = aCube;
			Dimension = aDimension;
			Hierarchy = aHierarchy;
			_Levels = aLevels;
		}
		
		#endregion
		#region Methods

		/// <summary>
		/// Children are always the next level of the same hierarchy, one number deeper. They
		/// inherit the owner's checked level, or null when the owner is not a
		/// SelectorSetCollection.
		/// </summary>
		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			SelectorSetCollection mSelectorSetCollection = OwnerCollection as SelectorSetCollection;
			
			return new SelectorSetCollection( ConnectionInfo, Database, Cube, Dimension, Hierarchy
					, _Levels, LevelNumber + 1, mSelectorSetCollection == null ? ( int? ) null : mSelectorSetCollection.CheckedLevelNumber );
		}
		
		#endregion
		#region Properties

		/// <summary>Vráti informáciu, či Object nieje potomkom nejakého vypnutého(Checked)
		/// Objektu</summary>
		public override bool CanCheck
		{
			get
			{
				SelectorSetCollection mSelectorSetCollection
					= OwnerCollection as SelectorSetCollection;
				
				// With a checked level set, only items at exactly that level can be checked;
				// otherwise the base rule decides.
				return mSelectorSetCollection != null
					&& mSelectorSetCollection.CheckedLevelNumber.HasValue
						? LevelNumber == mSelectorSetCollection.CheckedLevelNumber.Value
						: base.CanCheck;
			}
		}

		/// <summary>Vráti informáciu, či môžu byť potomkovia tohto Objektu selektovaní,
		/// resp. Checkovani(ked SelectorMode = SelectorMode.Check)</summary>
		public bool CanChildrenSelect
		{
			get
			{
				// An item estimated to have no children never allows selecting below it.
				if( EstimatedChildrenCount == 0 ) return false;
				
				SelectorSetCollection mSelectorSetCollection
					= OwnerCollection as SelectorSetCollection;

				// Children stay selectable while this item is at or above the checked level. For
				// example, level 1 with checked level 2 returns true.
				return mSelectorSetCollection == null
					   || !mSelectorSetCollection.CheckedLevelNumber.HasValue
					   || LevelNumber <= mSelectorSetCollection.CheckedLevelNumber.Value;
			}
		}

		/// <summary>Indikuje či je Object selektovaný(teda Check-nutý)</summary>
		public bool IsSelected {get {return _IsSelected;} set {_IsSelected = value;}}
		
		#endregion
	}
}
