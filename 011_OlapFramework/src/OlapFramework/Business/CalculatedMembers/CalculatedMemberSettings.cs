using System;
using System.Xml;
using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata;
using FrameworkBase.Business;

namespace OlapFramework.Business.CalculatedMembers {
	/// <summary>
	/// CalculatedMemberSettings are the basic settings for a calculation.  These represent
	/// the core information about the Calculation, and can be used to create a calculation.
	/// </summary>
	public class CalculatedMemberSettings {

		private string FName;
		private string FFormatString;
		private string FHierarchy;
		private bool FIsQuickCalculation;
		private string FLevel;
		private string FMDX;
		private string FParentMember;
		private string FParents;
		private QuickCalculationType FQuickCalculationType;
		private int FSolveOrder;
		private CalculatedMemberWizardSettings FWizardSettings;

		public CalculatedMemberSettings() {
			// Gives Load an object to restore wizard state into; with a null state Load skips it.
			this.FWizardSettings = new CalculatedMemberWizardSettings();
		}

		/// <summary>
		/// Constructor with the most common arguments of name, MDX, and Hierarchy.
		/// </summary>
		/// <param name="aName">Name of the calculation.</param>
		/// <param name="aMDX">MDX formula for the calculation.</param>
		/// <param name="aHierarchy">Hierarchy this calculation is being built for.</param>
		/// <param name="aWizardState">Saved state for the wizard.</param>
		public CalculatedMemberSettings(string aName, string aMDX, string aHierarchy, CalculatedMemberWizardSettings aWizardState): this(aName, null, aMDX, 0, aWizardState, aHierarchy, null, null, null) { }
		
		/// <summary>
		/// Constructor with more unique common Arguments.
		/// </summary>
		public CalculatedMemberSettings(string aName, string aFormatString, string aMDX, int aSolveOrder, CalculatedMemberWizardSettings aWizardState): this(aName, aFormatString, aMDX, aSolveOrder, aWizardState, null,null,null,null) { }

		/// <summary>
		/// Constructor for a quick calculation.
		/// </summary>
		public CalculatedMemberSettings(string aName, string aFormatString, string aMDX, int aSolveOrder, CalculatedMemberWizardSettings aWizardState, QuickCalculationType aQuickCalculationType): this(aName, aFormatString, aMDX, aSolveOrder, aWizardState, null, null, null, null) {
			// Set after the chained constructor, which leaves the quick-calculation fields at
			// their defaults.
			this.FIsQuickCalculation = true;
			this.FQuickCalculationType = aQuickCalculationType;
		}
		/// <summary>
		/// Constructor for all calculations.
		/// </summary>
		/// <param name="aName">The name of the calculation.</param>
		/// <param name="aFormatString">The format string for the calculation.</param>
		/// <param name="aMDX">The MDX relating to this calculation.</param>
		/// <param name="aSolveOrder">Solve order, where to place the calculation.</param>
		/// <param name="aWizardState">Saved wizard State object, used to load state.</param>
		public CalculatedMemberSettings(string aName, string aFormatString, string aMDX, int aSolveOrder, CalculatedMemberWizardSettings aWizardState, string aHierarchy, string aLevel, string aParentMember, string aParents) {
			// This constructor leaves IsQuickCalculation false and QuickCalculationType at its
			// default value.
			this.FName = aName;
			this.FFormatString = aFormatString;
			this.FHierarchy = aHierarchy;
			this.FLevel = aLevel;
			this.FMDX = aMDX;
			this.FParentMember = aParentMember;
			this.FParents = aParents;
			this.FSolveOrder = aSolveOrder;
			// May be null; Load and Save then skip the wizard data and IsDynamicMeasure returns
			// false.
			this.FWizardSettings = aWizardState;
		}

		#region Helpers

		/// <summary>
		/// Leaves aValue untouched when the child element is absent, so Load keeps whatever the
		/// field already held instead of clearing it.
		/// </summary>
		private static void getChangedValue(XmlNode aParentNode, string aChildNodeName, ref string aValue) {
			XmlNode xChildNode = XmlUtils.ChildNodeFind(aParentNode, aChildNodeName);
			if (xChildNode != null) {
				aValue = xChildNode.InnerText;
			}

		}
		private static void setChangedValue(XmlNode aParentNode, string aChildNodeName, string aValue) {
			XmlNode xChildNode = XmlUtils.ChildNodeAdd(aParentNode, aChildNodeName);
			xChildNode.InnerText = aValue;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Loads the settings information from an XML data string.
		/// </summary>
		public void Load(string aXmlData) {
			// Null or empty input changes no field.
			if (!string.IsNullOrEmpty(aXmlData)) {
				XmlDocument xDoc = new XmlDocument();
				// With no resolver, external DTDs and entities in the input are not fetched.
				xDoc.XmlResolver = null;
				xDoc.LoadXml(aXmlData);
				XmlNode xVirtualDimensionMemberNode = xDoc.DocumentElement;

				// Unlike the element values below, missing attributes reset these fields to empty,
				// false and qctNone.
				this.FName = XmlUtils.AttributeStringGet(xVirtualDimensionMemberNode, "Name", String.Empty);
				this.FIsQuickCalculation = XmlUtils.AttributeBoolGet(xVirtualDimensionMemberNode, "IsQuickCalculation", false);
				this.FQuickCalculationType = (QuickCalculationType)XmlUtils.AttributeEnumGet(xVirtualDimensionMemberNode, "QuickCalculationType", typeof(QuickCalculationType), QuickCalculationType.qctNone);

				// MDX, format, hierarchy and level are elements
				getChangedValue(xVirtualDimensionMemberNode, "MDX", ref this.FMDX);
				// Save omits empty FormatString, Hierarchy, Level, ParentMember and Parents, so
				// loading into an instance that already has values for them keeps those old values
				// rather than clearing them.
				getChangedValue(xVirtualDimensionMemberNode, "FormatString", ref this.FFormatString);
				getChangedValue(xVirtualDimensionMemberNode, "Hierarchy", ref this.FHierarchy);
				getChangedValue(xVirtualDimensionMemberNode, "Level", ref this.FLevel);
				getChangedValue(xVirtualDimensionMemberNode, "ParentMember", ref this.FParentMember);
				getChangedValue(xVirtualDimensionMemberNode, "Parents", ref this.FParents);

				XmlNode xSolveOrder = XmlUtils.ChildNodeFind(xVirtualDimensionMemberNode, "SolveOrder");
				// A missing SolveOrder resets to 0, but non-integer text makes XmlConvert.ToInt32
				// throw and abandons Load partway, with the earlier fields already overwritten.
				this.FSolveOrder = xSolveOrder != null ? XmlConvert.ToInt32(xSolveOrder.InnerText) : 0;
					
				// Saved wizard data is read only when this instance already holds a wizard
				// settings object; with null it is ignored.
				if (this.FWizardSettings != null) {
					this.FWizardSettings.Load(xVirtualDimensionMemberNode);
				}
			}
		}

		/// <summary>
		/// Saves out the calculation data to an XML string.
		/// </summary>
		public string Save() {
			XmlDocument xDoc = new XmlDocument();
			
			// Load reads whichever element is the document root, so this name is not checked on
			// the way back.
			XmlNode xVirtualDimensionMemberNode = xDoc.CreateElement("Calculation");
			
			xDoc.AppendChild(xVirtualDimensionMemberNode);
				XmlUtils.AttributeValueSet(xVirtualDimensionMemberNode, "Name", this.FName);
			// The quick-calculation attributes are written only when set; Load's defaults of false
			// and qctNone restore the unset case.
			if (this.FIsQuickCalculation){
					XmlUtils.AttributeValueSet(xVirtualDimensionMemberNode, "IsQuickCalculation", true);
					XmlUtils.AttributeValueSet(xVirtualDimensionMemberNode, "QuickCalculationType", this.FQuickCalculationType);
				}
				setChangedValue(xVirtualDimensionMemberNode, "MDX", this.FMDX);
				if (!string.IsNullOrEmpty(this.FFormatString)) {
					setChangedValue(xVirtualDimensionMemberNode, "FormatString", this.FFormatString);
				}
				// Zero and negative values are not written and both read back as 0; a solve order
				// of -5 saves nothing and loads as 0.
				if (this.FSolveOrder > 0) {
					setChangedValue(xVirtualDimensionMemberNode, "SolveOrder", this.FSolveOrder.ToString());
				}
				if (!String.IsNullOrEmpty(this.FHierarchy)) {
					setChangedValue(xVirtualDimensionMemberNode, "Hierarchy", this.FHierarchy);
				}
				if (!String.IsNullOrEmpty(this.FLevel)) {
					setChangedValue(xVirtualDimensionMemberNode, "Level", this.FLevel);
				}
				if (!String.IsNullOrEmpty(this.FParentMember)) {
					setChangedValue(xVirtualDimensionMemberNode, "ParentMember", this.FParentMember);
				}
				if (!String.IsNullOrEmpty(this.FParents)) {
					setChangedValue(xVirtualDimensionMemberNode, "Parents", this.FParents);
				}
				
			// A null wizard state writes no wizard data.
			if (this.FWizardSettings != null) {
				this.FWizardSettings.Save(xVirtualDimensionMemberNode);
			}

			// No XML declaration is emitted because none is added to the document.
			return xDoc.OuterXml;
		}
		#endregion

		#region Properties
		
		/// <summary>
		/// Property for the name of the calculated measure.  This simply returns the name supplied.
		/// </summary>
		public string Name {
			get { return this.FName; }
			set { this.FName = value; }
		}
		/// <summary>
		/// Property for the value format specified for this calculated measure.  Returns null if no Value has been set.
		/// </summary>
		public string FormatString {
			get { return this.FFormatString; }
			set { this.FFormatString = value; }
		}

		/// <summary>
		/// Property that returns the full name of the hierarchy that is dependent on the specified calculation.  E.g. Measures.[Reseller Sales Dollars].
		/// </summary>
		public string Hierarchy {
			get { return this.FHierarchy; }
			set { this.FHierarchy = value; }
		}

		/// <summary>
		/// Property that returns true if this is a dynamic computation, which means that its value will change depending
		/// on the regarded dimension.
		/// </summary>
		public bool IsDynamicMeasure {
			get {
				// True only for a relationship-wizard calculation with the ratio-of-sum-over
				// relationship; any other type or a null wizard state gives false.
				return (this.FWizardSettings != null) && (this.FWizardSettings.WizardType == CalculatedMemberWizard.cmwRelationship) && (this.FWizardSettings.RelationshipType == RelationshipType.rtRatioOfSumOver);
			}
		}

		/// <summary>
		/// Property that returns true if the calculation contains the keyword DYNAMIC.
		/// </summary>
		public bool IsDynamicSets {
			get {
				// A null formula short-circuits to false before the keyword check.
				return (this.FMDX != null) && (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(this.FMDX));
			}
		}
		/// <summary>
		/// Returns whether or not this is a quick calculation.
		/// </summary>
		public bool IsQuickCalculation {
			get { return this.FIsQuickCalculation; }
			set { this.FIsQuickCalculation = value; }
		}
		/// <summary>
		/// The level this calculation is being created at.  This will be blank if at the dimension level. 
		/// </summary>
		public string Level {
			get { return this.FLevel; }
			set { this.FLevel = value; }
		}

		/// <summary>
		/// The MDX formula for this calculated member.
		/// </summary>
		public string MDX {
			get { return this.FMDX; }
			set { this.FMDX = value; }
		}
		/// <summary>
		/// Property for the memberName of the Member that will be the parent of the new calculated member.
		/// </summary>
		public string ParentMember {
			get { return this.FParentMember; }
			set { this.FParentMember = value; }
		}
		/// <summary>
		/// Property for the role of Parent of the new calculated member. "[Cost].[Apples]"
		/// </summary>
		public string Parents {
			get { return this.FParents; }
			set { this.FParents = value; }
		}

		/// <summary>
		/// The type of quick calculation.
		/// </summary>
		public QuickCalculationType QuickCalculationType {
			get { return this.FQuickCalculationType; }
			set { this.FQuickCalculationType= value; }
		}

		/// <summary>
		/// The solve order is used to help AS in evaluating the MDX formula for this calculation. 
		/// </summary>
		public int SolveOrder {
			get { return this.FSolveOrder; }
			set { this.FSolveOrder = value; }
		}

		/// <summary>
		/// The settings used by the wizard to load the settings.  A null value 
		/// means that they are based off of advanced settings.
		/// </summary>
		public CalculatedMemberWizardSettings WizardState {
			get { return this.FWizardSettings; }
			set { this.FWizardSettings = value; }
		}
		#endregion
	}
}
