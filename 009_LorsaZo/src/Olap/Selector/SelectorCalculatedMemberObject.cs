using System;
using System.Windows.Forms;
using OlapFramework;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;
using OlapFramework.Business.CalculatedMembers;

namespace LorsaZo.Olap.Selector {
	/// <summary>
	/// Business object of selector object in type of calculated member
	/// </summary>
	public class SelectorCalculatedMemberObject : OlapMemberObjectBase {
		/// <summary>
		/// DB ID of this member
		/// </summary>
    private readonly int dbID;

		/// <summary>
		/// Olap cube ID
		/// </summary>
    private int cubeID;

		/// <summary>
		/// Formatstring of this member
		/// </summary>
    private string formatString;

		/// <summary>
		/// Is member editable
		/// </summary>
    private bool isCustom;

		/// <summary>
		/// MDX query
		/// </summary>
    private string mdx;

		/// <summary>
		/// OlapMemberCollectionBase collection which owns child collection
		/// </summary>
		private SelectorCalculatedMemberCollection ownerSelectorCollection;

		/// <summary>
		/// String with IDs of the parents
		/// </summary>
    private string parents;

		/// <summary>
		/// Report version ID.
		/// </summary>
    private int reportVersionID;

		/// <summary>
		/// Order of the calculated members to be solved.
		/// </summary>
    private int solveOrder;

		/// <summary>
		/// User ID
		/// </summary>
    private int userID;

		/// <summary>
		/// Calculated member
		/// </summary>
    private CalculatedMemberWizardSettings wizardState;




		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="aID">Member ID</param>
		/// <param name="aCaption">Caption</param>
		/// <param name="aDBID">Member DB ID</param>
		/// <param name="aReportVersionID">Report version ID</param>
    /// <param name="aCubeID">Cube ID</param>
		/// <param name="aIsCustom">True if is Custom</param>
		/// <param name="aUserID">User ID</param>
		/// <param name="aMDX">MDX query string</param>
		/// <param name="aFormatString">Formatstring</param>
		/// <param name="aParents">String with IDs of the parents</param>
    /// <param name="aSolveOrder">Order of the calculated members to be solved</param>
		/// <param name="aWizardState">Calculated member wizard state</param>
    public SelectorCalculatedMemberObject(string aID, string aCaption, int aDBID, int aReportVersionID, int aCubeID, bool aIsCustom, int aUserID, string aMDX
			, string aFormatString, string aParents, int aSolveOrder, CalculatedMemberWizardSettings aWizardState)
			: base(aID, aCaption) {
			// Only the DB ID is read-only. UniqueID is derived from it, so it stays stable while
			// the other fields can be reassigned through their setters.
			this.dbID = aDBID;
			this.reportVersionID = aReportVersionID;
			this.cubeID = aCubeID;
			this.isCustom = aIsCustom;
			this.userID = aUserID;
			this.mdx = aMDX;
			this.formatString = aFormatString;
			this.solveOrder = aSolveOrder;
			this.parents = aParents;
			this.wizardState = aWizardState;
		}




		/// <summary>
		/// Calculated member has no child objects.
		/// </summary>
		protected override OlapMetadataCollectionBase ChildCollectionCreate() {
			// Calculated members never have children, so callers get null instead of an empty
			// collection.
			return null;
		}




		/// <summary>
		/// Can this member get checked when displayed in selector.
		/// </summary>
		public override bool CanCheck {
			get {
				// When the owning collection limits checking to one level, only members at exactly
				// that level can be checked. For example, with CheckedLevelNumber 2, members at
				// level 1 or 3 cannot be checked. Without an owner or a limit, the base rule
				// applies.
				if (this.ownerSelectorCollection != null)
					if (this.ownerSelectorCollection.CheckedLevelNumber != null)
						return (base.LevelNumber == this.ownerSelectorCollection.CheckedLevelNumber.Value);
				return base.CanCheck;
			}
		}




		/// <summary>
		/// Number of estimated childs of this member
		/// </summary>
		public override int EstimatedChildrenCount {
			get {
				// Always zero, matching the null child collection.
				return 0;
			}
		}




		/// <summary>
		/// Member DB ID.
		/// </summary>
		public int DBID {
			get {
				return this.dbID;
			}
		}




		/// <summary>
		/// Cube ID.
		/// </summary>
		public int CubeID {
			get {
				return this.cubeID;
			}
			set {
				this.cubeID = value;
			}
		}




		/// <summary>
		/// Formatstring of this member
		/// </summary>
		public string FormatString {
			get {
				return this.formatString;
			}
			set {
				this.formatString = value;
			}
		}




		/// <summary>
		/// Is member editable
		/// </summary>
		public bool IsCustom {
			get {
        return this.isCustom;
			}
			set {
        this.isCustom = value;
			}
		}




		/// <summary>
		/// Is member on the current cube.
		/// </summary>
		public bool IsOnCube {
			get {
        // int.MinValue marks a member not bound to a cube. Any other value, including zero or a
        // negative number, counts as on the cube.
        return this.cubeID != int.MinValue;
			}
		}




		/// <summary>
		/// MDX query
		/// </summary>
		public string MDX {
			get {
        return this.mdx;
			}
			set {
        this.mdx = value;
			}
		}




		/// <summary>
		/// OlapMemberCollectionBase collection which owns child collection
		/// </summary>
		public SelectorCalculatedMemberCollection OwnerSelectorCollection {
			get {
        return this.ownerSelectorCollection;
			}
			set {
        // The constructor does not set this. Until it is assigned, CanCheck uses the base rule.
        this.ownerSelectorCollection = value;
			}
		}




		/// <summary>
		/// String with IDs of the parents
		/// </summary>
		public string Parents {
			get {
        return this.parents;
			}
			set {
        this.parents = value;
			}
		}




		/// <summary>
		/// Report version ID.
		/// </summary>
		public int ReportVersionID {
			get {
        return this.reportVersionID;
			}
			set {
        this.reportVersionID = value;
			}
		}




		/// <summary>
		/// Order of the calculated members to be solved.
		/// </summary>
		public int SolveOrder {
			get {
        return this.solveOrder;
			}
			set {
        this.solveOrder = value;
			}
		}




		/// <summary>
		/// Unique ID of this object
		/// </summary>
		public override string UniqueID {
			get {
        // Built from the DB ID, not from the ID passed to the constructor, so two objects with the
        // same DB ID get the same unique ID.
        return OlapFrameworkDefs.CALCULATED_MEMBER_UNIQUE_ID_GET(this.dbID);
			}
		}




		/// <summary>
		/// User ID
		/// </summary>
		public int UserID {
			get {
        return this.userID;
			}
			set {
        this.userID = value;
			}
		}




		/// <summary>
		/// Calculated member
		/// </summary>
		public CalculatedMemberWizardSettings WizardState {
			get {
        return this.wizardState;
			}
			set {
        this.wizardState = value;
			}
		}
	}
}
