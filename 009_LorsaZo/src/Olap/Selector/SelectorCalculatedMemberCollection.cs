using System;
using System.Collections;
using System.Collections.Generic;
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Selector {
	/// <summary>
	/// Collection of business objects of type SelectorCalculatedMemberObject
	/// </summary>
	public class SelectorCalculatedMemberCollection : OlapMemberCollectionBase {

		/// <summary>
		/// Number of element level
		/// </summary>
    private int? checkedLevelNumber;




		/// <summary>
		/// Initializes an instance of the class.
		/// </summary>
		/// <param name="aConnectionInfo">Connection to DB</param>
		/// <param name="aDatabase">Database</param>
		/// <param name="aCube">Cube</param>
		/// <param name="aDimension">Dimension</param>
		/// <param name="aHierarchy">Hierarchy</param>
		/// <param name="aParentMember">Parent member</param>
		public SelectorCalculatedMemberCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aParentMember)
			: this(aConnectionInfo, aDatabase, aCube, aDimension, aHierarchy, aParentMember, null) {
		}




		/// <summary>
		/// Initializes an instance of the class.
		/// </summary>
		/// <param name="aConnectionInfo">Connection to DB</param>
		/// <param name="aDatabase">Database</param>
		/// <param name="aCube">Cube</param>
		/// <param name="aDimension">Dimension</param>
		/// <param name="aHierarchy">Hierarchy</param>
		/// <param name="aParentMember">Parent member</param>
		/// <param name="aCheckedLevelNumber">Checked member level</param>
    public SelectorCalculatedMemberCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aParentMember
			, int? aCheckedLevelNumber)
			: base(aConnectionInfo, typeof(SelectorCalculatedMemberObject), aDatabase, aCube, aDimension, aHierarchy, null, aParentMember
			) {
			// Null means no level restriction, and members then fall back to the base CanCheck
			// rule.
			this.checkedLevelNumber = aCheckedLevelNumber;
			// Marked as fetched at construction, so the collection counts as loaded even while it
			// is still empty.
			base.IsFetched = true;
		}




		/// <summary>
		/// Checked member level
		/// </summary>
    public int? CheckedLevelNumber {
      get { return this.checkedLevelNumber; }
    }




		/// <summary>
		/// Hashtable in format: id, caption (of members of this collection)
		/// </summary>
		public Dictionary<string, string> Members {
			get {
        // Dictionary.Add throws ArgumentException if two members share an ID. The result is a new
        // snapshot, so later changes to the collection are not reflected in it.
        Dictionary<string, string> e = new Dictionary<string, string>(this.Count);
				foreach (SelectorCalculatedMemberObject cmo in this.Values) {
					e.Add(cmo.ID, cmo.Caption);
				}
				return e;
			}
		}
	}
}
