/*
 * Represents one OLAP member shown as a node in the selector tree, built either from connection
 * and cube coordinates or by reading one member element from an XmlReader. Its child collection
 * depends on IsCollapsed: the member's own child members in one case, the hierarchy's level list
 * from the next level down in the other. CanCheck and CanChildrenSelect compare this member's
 * LevelNumber with the CheckedLevelNumber of the owning SelectorElementCollection to limit which
 * nodes can be checked or expanded.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Selector
{
	/// <summary>Objekt, ktorý reprezentuje položku v SelectorControl-e</summary>
	public class SelectorElementObject : OlapMemberObjectBase
{
		#region Members

		private bool _IsCollapsed;
		
		private bool _IsSelected;
		
		/// <summary>
		/// Level list of the hierarchy, handed on to every child collection this member creates;
		/// the XmlReader constructor leaves it unset until LevelsSet is called.
		/// </summary>
		private List<OlapLevelObjectBase> _Levels;
		
		#endregion
		#region Constructors

		/// <summary>Constructor</summary>
		/// <param name="aID">Identifier objektu, do ktorého je prepojený</param>
		/// <param name="aCaption">Caption objektu, do ktorého je prepojený</param>
		public SelectorElementObject( string aID, string aCaption )
			: base( aID, aCaption ) {}
		
		/// <summary>Constructor</summary>
		public SelectorElementObject(
			OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy
			, string aLevelID, string aID
			, List<OlapLevelObjectBase> aLevels
			, OlapMemberCollectionBase aCalculatedMembers )
			: this( aID, string.Empty )
		{
			ConnectionInfo = aConnectionInfo;
			Database = aDatabase;
			Cube = aCube;
			Dimension = aDimension;
			Hierarchy = aHierarchy;
			Level = aLevelID;
			_Levels = aLevels;
			CalculatedMembers = aCalculatedMembers;
		}
		
		/// <summary>Constructor</summary>
		public SelectorElementObject( XmlReader aReader ) : this( "MEMBER", string.Empty )
		{
			// The start depth is the loop's stop condition, so only elements nested inside this
			// member element are read.
			int mDepth = aReader.Depth;
			aReader.ReadStartElement();
			
			do
			{
				// Element names not listed here are skipped; ID keeps the "MEMBER" placeholder
				// until a UName element replaces it.
				switch( aReader.Name )
				{
				case "UName":	ID					= aReader.ReadString();	break;
				case "Caption":	Caption				= aReader.ReadString();	break;
				case "LName":	Level				= aReader.ReadString();	break;
				// Numbers are parsed with the invariant culture, so the server's number format
				// does not depend on the local settings; non-numeric text makes int.Parse throw a
				// FormatException.
				case "LNum":	LevelNumber			= int.Parse( aReader.ReadString(), CultureInfo.InvariantCulture );	break;
				case "MEMBER_TYPE":	MemberType		= ( OlapMemberTypeEnum ) int.Parse( aReader.ReadString(), CultureInfo.InvariantCulture );	break;
				case "CHILDREN_CARDINALITY":	EstimatedChildrenCountSet( int.Parse( aReader.ReadString(), CultureInfo.InvariantCulture ) );	break;
				}
			}
			while( aReader.Read() && mDepth < aReader.Depth );
			// Consumes the closing tag of the member element, leaving the reader on whatever
			// follows it.
			aReader.ReadEndElement();
		}
		
		#endregion
		#region Methods

		protected override OlapMetadataCollectionBase ChildCollectionCreate()
		{
			// The checked level comes from the owner collection; if the owner is not a
			// SelectorElementCollection, null is passed and children have no checked-level limit.
			SelectorElementCollection mSelectorElementCollection = OwnerCollection as SelectorElementCollection;
			
			if( IsCollapsed )
			{
				// In collapsed mode the children are the level list starting one level below this
				// member, e.g. a member on level 1 shows the set for level 2.
				return new SelectorSetCollection( ConnectionInfo, Database, Cube, Dimension, Hierarchy, _Levels,
					LevelNumber + 1, mSelectorElementCollection == null ? ( int? ) null : mSelectorElementCollection.CheckedLevelNumber );
			}
			else
			{
				// Otherwise this member's ID becomes the parent of the child members to be
				// fetched, together with the same levels and calculated members.
				return new SelectorElementCollection( ConnectionInfo, Database, Cube, Dimension, Hierarchy, ID
					, _Levels, CalculatedMembers
					, mSelectorElementCollection == null ? ( int? ) null : mSelectorElementCollection.CheckedLevelNumber );
			}
		}

		/// <summary>
		/// Supplies the level list after construction, which members read through the XmlReader
		/// constructor need before they create children.
		/// </summary>
		public void LevelsSet( List<OlapLevelObjectBase> aLevels ) {_Levels = aLevels;}
		
		#endregion
		#region Properties

		/// <summary>Vráti informáciu, či Object nieje potomkom nejakého vypnutého(Checked)
		/// Objektu</summary>
		public override bool CanCheck
		{
			get
			{
				SelectorElementCollection mSelectorElementCollection
					= OwnerCollection as SelectorElementCollection;
				
				// With a checked level set, only members exactly on it can be checked: with
				// checked level 2, a member on level 1 or 3 returns false; without one the base
				// rule applies.
				return mSelectorElementCollection != null
					&& mSelectorElementCollection.CheckedLevelNumber.HasValue
						? LevelNumber == mSelectorElementCollection.CheckedLevelNumber.Value
						: base.CanCheck;
			}
		}

		/// <summary>Vráti informáciu, či môžu byť potomkovia tohto Objektu selektovaní,
		/// resp. Checkovani(ked SelectorMode = SelectorMode.Check)</summary>
		public bool CanChildrenSelect
		{
			get
			{
				// A member that reports no children never allows selecting children, whatever the
				// checked level.
				if( EstimatedChildrenCount == 0 ) return false;
				
				SelectorElementCollection mSelectorElementCollection
					= OwnerCollection as SelectorElementCollection;
				
				// Children stay selectable down to the checked level: with checked level 2,
				// members on levels 0 to 2 return true and a member on level 3 returns false.
				return mSelectorElementCollection == null || !mSelectorElementCollection.CheckedLevelNumber.HasValue
					|| LevelNumber <= mSelectorElementCollection.CheckedLevelNumber.Value;
			}
		}

		/// <summary>Indikuje či Object je skolapsovaný a to tým spôsobom, že je na
		/// jeho mieste zobrazený celý dimenzion</summary>
		public bool IsCollapsed
		{
			get {return _IsCollapsed;}
			set
			{
				// Children are reset only on a real change, because ChildCollectionCreate picks a
				// different collection type for each value of this flag.
				if( _IsCollapsed == value ) return;
				_IsCollapsed = value;
				ChildrenReset();
			}
		}

		/// <summary>Indikuje či je Object selektovaný(teda Check-nutý)</summary>
		public bool IsSelected {get {return _IsSelected;} set {_IsSelected = value;}}
		
		#endregion
	}
}
