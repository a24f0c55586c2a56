/*
 * A calculated measure in the designer tree. It extends DesignerMeasureObject with a DBID, report
 * version, cube, owner, MDX text, solve order, quick-calculation settings and the wizard settings
 * behind it. UniqueID comes from DBID, not from the ID passed in. IsDynamic, OverType and
 * QuickCalculationEquals read the wizard settings, while IsDynamicSets reads the MDX. The XML
 * constructor sets none of the private fields, so after it they keep their default values: 0,
 * false and null.
 */
using System.Xml;
using OlapFramework;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;

using OlapFramework.Business.CalculatedMembers;

namespace LorsaZo.Olap.Designer
{
	public class DesignerCalculationObject : DesignerMeasureObject
	{
		#region Private Fields

		/// <summary>
		/// The field is readonly, so DBID, and with it UniqueID, cannot change after construction.
		/// </summary>
		private readonly int dbid;
		private int cubeID;
		private bool isCustom;
		/// <summary>
		/// Neither constructor sets this or quickCalculationType. They stay false and the enum's
		/// default value until they are assigned through their properties.
		/// </summary>
		private bool isQuickCalculation;
		private QuickCalculationType quickCalculationType;
		private string mdx = null;
		private int reportVersionID;
		private int solveOrder;
		private int userID;
		private CalculatedMemberWizardSettings wizardState = null;
		#endregion

		#region Constructors

		public DesignerCalculationObject(string aID, string aCaption, int aDBID, int aReportVersionID, int aCubeID,
										 bool aIsCustom, int aUserID, string aMDX, string aFormatString,
										 int aSolveOrder, CalculatedMemberWizardSettings aWizardState)
			: base(aID, aCaption)
		{
			dbid = aDBID;
			reportVersionID = aReportVersionID;
			cubeID = aCubeID;
			isCustom = aIsCustom;
			userID = aUserID;
			mdx = aMDX;
			// FormatString is inherited, so it is set through the base property rather than stored
			// in this class.
			FormatString = aFormatString;
			solveOrder = aSolveOrder;
			wizardState = aWizardState;
		}

		public DesignerCalculationObject(OlapConnectionInfo aConnectionInfo, XmlNode aXmlNode)
			: base(aConnectionInfo, aXmlNode)
		{
		}

		#endregion

		#region Public Methods
		public bool QuickCalculationEquals(string aMeasure, QuickCalculationType aType)
		{
			// Both the wizard's Measure and the quick-calculation type must match. wizardState is
			// dereferenced without a null check, so it must be set before this is called, which
			// the XML constructor does not do.
			if (this.wizardState.Measure == aMeasure && this.quickCalculationType == aType)
				return true;
			else
				return false;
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

		public override string UniqueID
		{
			get
			{
				return OlapFrameworkDefs.CALCULATED_MEMBER_UNIQUE_ID_GET(this.DBID);
			}
		}

		public string MDX
		{
			get
			{
				return this.mdx;
			}
			set
			{
				this.mdx = value;
			}
		}

		public int SolveOrder
		{
			get
			{
				return this.solveOrder;
			}
			set
			{
				this.solveOrder = value;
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

		public bool IsQuickCalculation
		{
			get
			{
				return this.isQuickCalculation;
			}
			set
			{
				this.isQuickCalculation = value;
			}
		}

		public QuickCalculationType QuickCalculationType
		{
			get
			{
				return this.quickCalculationType;
			}
			set
			{
				this.quickCalculationType = value;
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


		public bool IsDynamic
		{
			get
			{
				// This returns true only for a parallel-period wizard whose RelationshipType, cast
				// to the enum, is ratio of sum over. A null wizardState returns false.
				if (this.wizardState != null && this.wizardState.WizardType == CalculatedMemberWizard.cmwParallelPeriod)
					return ((RelationshipType)this.wizardState.RelationshipType == RelationshipType.rtRatioOfSumOver);
				else
					return false;
			}

		}
		
		public bool IsDynamicSets
		{
			get
			{
				// Unlike the calculated-set version, only null is screened here. An empty MDX
				// string is still passed to IS_CALCULATION_DYNAMIC.
				if (this.MDX != null)
					return OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(this.MDX);
				else
					return false;
			}
		}
		
		public bool IsOnCube
		{
			get
			{
				// int.MinValue means no cube. Every other value, including 0, counts as on a cube.
				return this.cubeID != int.MinValue;
			}
		}

		public OverType OverType
		{
			// This requires a non-null wizardState, the same as QuickCalculationEquals.
			get { return wizardState.OverType; }
		}

		#endregion



	}
}
