/*
 * A calculated set in the designer tree that adds a DBID, report version, cube, owner, custom
 * flag, MDX expression and wizard settings to DesignerSetObject. UniqueID is derived from DBID,
 * not from the ID given at construction. Whether the set is dynamic depends on its expression, and
 * whether it is tied to a cube depends on CubeID.
 */
using System.Xml;
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Business.CalculatedMembers;

namespace LorsaZo.Olap.Designer
{
	public class DesignerCalculatedSetObject : DesignerSetObject
	{
		#region Private Fields

		/// <summary>
		/// Only the first constructor sets this field. After the XML constructor it stays 0, and
		/// that 0 is what UniqueID is derived from.
		/// </summary>
		private int dbid;
		private int cubeID;
		private bool isCustom;
		private int reportVersionID;
		private int userID;
		private CalculatedMemberWizardSettings wizardState = null;

		#endregion

		#region Constructors

		public DesignerCalculatedSetObject(string aID, string aCaption, int aDBID, int aReportVersionID, int aCubeID,
										   bool aIsCustom, int aUserID, string aMDX, CalculatedMemberWizardSettings aWizardState) :
			base(aID, aCaption)
		{
			dbid = aDBID;
			ReportVersionID = aReportVersionID;
			CubeID = aCubeID;
			IsCustom = aIsCustom;
			UserID = aUserID;
			// The MDX text is stored in the inherited Expression property, which IsDynamicSets
			// reads.
			Expression = aMDX;
			WizardState = aWizardState;
		}

		public DesignerCalculatedSetObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode)
		{
		}

		#endregion

		#region Public Properties

		public int DBID
		{
			get
			{
				return this.dbid;
			}
		}

		public int CubeID
		{
			get
			{
				return this.cubeID;
			}
			set
			{
				this.cubeID = value;
			}
		}

		public bool IsCustom
		{
			get
			{
				return this.isCustom;
			}
			set
			{
				this.isCustom = value;
			}
		}

		public bool IsDynamicSets
		{
			get
			{
				// A null or empty expression returns false without calling IS_CALCULATION_DYNAMIC.
				if (!string.IsNullOrEmpty(this.Expression))
					return OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(this.Expression);
				else
					return false;
			}
		}

		public bool IsOnCube
		{
			get
			{
				// int.MinValue marks a set that is not bound to a cube. Any other CubeID counts as
				// on a cube, including 0, which is the value left by the XML constructor.
				return this.CubeID != int.MinValue;
			}
		}

		public int ReportVersionID
		{
			get
			{
				return this.reportVersionID;
			}
			set
			{
				this.reportVersionID = value;
			}
		}

		public override string UniqueID
		{
			get
			{
				return OlapFrameworkDefs.CALCULATED_SET_UNIQUE_ID_GET(this.DBID);
			}
		}

		public int UserID
		{
			get
			{
				return this.userID;
			}
			set
			{
				this.userID = value;
			}
		}

		public CalculatedMemberWizardSettings WizardState
		{
			get
			{
				return this.wizardState;
			}
			set
			{
				this.wizardState = value;
			}
		}

		#endregion
	}
}
