
/*
 * Builds the level list of a hierarchy for the selector tree, one level per node, nested so that
 * each set node's child collection holds the next level. Fetch without arguments creates the
 * single set for the level number given at construction, while Fetch with an XmlNode rebuilds a
 * whole saved tree recursively from attributes. LevelNumbersSetRecursive renumbers an existing
 * tree and spreads the checked level down it. Set nodes read CheckedLevelNumber from their owning
 * collection to decide what can be checked.
 */
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

using System.Collections.Generic;
using System.Xml;

namespace LorsaZo.Olap.Selector
{
	/// <summary>Kolekcia objektov napĺňaná <b>BATMetaDataProvider</b>-om obsahuje info o
	/// Set-och pre SelectorControl</summary>
	public class SelectorSetCollection : OlapLevelCollectionBase
	{
		#region Members

		/// <summary>
		/// Optional deepest checked level; set nodes compare their LevelNumber with it, and
		/// LevelNumbersSetRecursive may replace it.
		/// </summary>
		private int? _CheckedLevelNumber;

		/// <summary>
		/// Index into _Levels of the level this collection shows.
		/// </summary>
		private int _LevelNumber;

		private List<OlapLevelObjectBase> _Levels;

		#endregion
		#region Constructors

		/// <summary>Constructor</summary>
		public SelectorSetCollection(
						OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube
						, string aDimension
						, string aHierarchy
						, List<OlapLevelObjectBase> aLevels
						, int aLevelNumber )
						: this( aConnectionInfo, aDatabase, aCube, aDimension
							, aHierarchy, aLevels, aLevelNumber, null )
		{}

		/// <summary>Constructor</summary>
		public SelectorSetCollection(
						OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube
						, string aDimension
						, string aHierarchy
						, List<OlapLevelObjectBase> aLevels
						, int aLevelNumber, int? aCheckedLevelNumber )
						: base( aConnectionInfo, typeof( SelectorSetObject )
								, aDatabase, aCube, aDimension, aHierarchy )
		{
			_Levels = aLevels;
			_LevelNumber = aLevelNumber;
			_CheckedLevelNumber = aCheckedLevelNumber;
		}
		#endregion
		#region Methods
		
		protected override void ItemTypeConstructorGreate() {}
		
		/// <summary>Naplní Setovú kolekciu</summary>
		public override void Fetch()
		{
			Clear();
			// A level number at or past the end of the level list gives an empty collection that
			// is still marked fetched.
			if( LevelNumber < _Levels.Count )
			{
				Capacity = 1;
				OlapLevelObjectBase mLevel = _Levels[LevelNumber];
				
				SelectorSetObject mBusinessObject
					= new SelectorSetObject( mLevel.ID, ConnectionInfo, Database, Cube, Dimension, Hierarchy, _Levels );
				BusinessObjectInitialize( mBusinessObject );
				mBusinessObject.Caption = mLevel.Caption;
				mBusinessObject.LevelNumber = mLevel.LevelNumber;
				// Only the last level reports no children: with 3 levels, level 1 gets an estimate
				// of 1 and level 2 gets 0.
				mBusinessObject.EstimatedChildrenCount = mLevel.LevelNumber < _Levels.Count - 1 ? 1 : 0;
				// When the first level's ID ends with "[(All)]", the image index equals the level
				// number; otherwise it is one higher, e.g. level 2 gets image 3.
				mBusinessObject.ImageIndexSet = _Levels[0].ID.EndsWith( "[(All)]" ) ? mLevel.LevelNumber : mLevel.LevelNumber + 1;
				mBusinessObject.FetchedSet();
				Add( mBusinessObject.ID, mBusinessObject );
			}
			IsFetched = true;
		}
		
		/// <summary>Naplní Setovú kolekciu a priradí ju k parent objektu</summary>
		/// <param name="aNode"></param>
		public override void Fetch( XmlNode aNode )
		{
			// Each child XML node becomes one set; missing attributes default to an empty ID and
			// caption, selected true and no children.
			foreach( XmlNode mNode in aNode )
			{
				SelectorSetObject mBusinessObject = new SelectorSetObject(
					FrameworkBase.Utils.XmlUtils.AttributeStringGet( mNode, "LevelID", string.Empty )
					, ConnectionInfo, Database, Cube, Dimension, Hierarchy, _Levels )
					{
						Caption = FrameworkBase.Utils.XmlUtils.AttributeStringGet( mNode, "Caption", string.Empty )
						, IsSelected = FrameworkBase.Utils.XmlUtils.AttributeBoolGet( mNode, "Selected", true )
						, EstimatedChildrenCount = FrameworkBase.Utils.XmlUtils.AttributeBoolGet( mNode, "HasChildNodes", false ) ? 1 : 0
						, LevelNumber = LevelNumber
					};
				Add( mBusinessObject.ID, mBusinessObject );
				// Nested XML nodes are loaded into the new set's own child collection, rebuilding
				// the tree depth-first.
				if( mNode.HasChildNodes ) mBusinessObject.Children.Fetch( mNode );
			}
			base.Fetch( aNode );
		}
		
		public override void LevelNumbersSetRecursive( int aLevelNumber, int? aCheckedLevelNumber )
		{
			// A null argument keeps the stored checked level and passes it on; a value overwrites
			// the stored one, so one call can push a new limit down the whole tree.
			if( aCheckedLevelNumber == null ) aCheckedLevelNumber = _CheckedLevelNumber;
			else _CheckedLevelNumber = aCheckedLevelNumber;
			
			// Same image rule as in Fetch, computed once because all sets in this collection share
			// one level.
			int mImageIndex = _Levels[0].ID.EndsWith( "[(All)]" ) ? aLevelNumber : aLevelNumber + 1;
			foreach( System.Collections.DictionaryEntry mDictionaryEntry in this )
			{
				SelectorSetObject mBusinessObject = ( SelectorSetObject ) mDictionaryEntry.Value;
				mBusinessObject.LevelNumber = aLevelNumber;
				mBusinessObject.ImageIndexSet = mImageIndex;
				// Children are renumbered one level deeper, so a tree starting at 0 ends up
				// numbered 0, 1, 2 by depth.
				mBusinessObject.Children
					.LevelNumbersSetRecursive( aLevelNumber + 1, aCheckedLevelNumber );
			}
		}
		
		#endregion
		#region Properties

		public int? CheckedLevelNumber { get { return _CheckedLevelNumber; } }
		
		public int LevelNumber { get { return _LevelNumber; } }

		#endregion
	}
}
