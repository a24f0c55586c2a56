/*
 * Holds the parameters of one calculated-member wizard and round-trips them through a WizardState
 * XML element. Each constructor records the wizard kind plus only the fields that kind uses. Load
 * reads the kind from the Type attribute and then only the child element for that kind. Save
 * writes the same layout back, so fields the current wizard does not use keep their defaults and
 * are neither read nor written. Apart from the constructors, only Load and Save assign fields;
 * Save swaps mSet and mConfiguration for the copies it has just written.
 */
using System;
using System.Xml;
using FrameworkBase.Utils;
namespace OlapFramework.Business.CalculatedMembers
{
	public class CalculatedMemberWizardSettings
	{
		/// <summary>
		/// Name of the element holding the function-over-set selection; Load and Save use the same
		/// literal "Set".
		/// </summary>
		public const string XML_SET = "Set";
		/// <summary>
		/// Hierarchy element for cmwSetMemberSelector, held as a node reference rather than a copy
		/// until Save replaces it.
		/// </summary>
		private XmlNode mConfiguration;
		private FunctionType mFunction;
		private GrowthType mGrowth;
		private string mHierarchy;
		private string mLevel;
		private string mMeasure;
		private string mMeasureX;
		private string mMeasureY;
		private OperationType mOperation;
		private OverType mOverType;
		private ParallelPeriodType mParallelPeriod;
		/// <summary>
		/// Period count for the parallel-period and rolling wizards, written as text and read back
		/// with int.Parse.
		/// </summary>
		private int mPeriods;
		private RelationshipType mRelationshipType;
		private RunningTotalType mRunningTotal;
		private SelectionKindEnum mSelectionKind;
		/// <summary>
		/// Set element for cmwFunctionOverSet; Load stores the found node itself, which is null
		/// when the Set child is absent.
		/// </summary>
		private XmlNode mSet;
		/// <summary>
		/// Decides which fields are meaningful and which branch Load and Save take; everything else
		/// is interpreted through it.
		/// </summary>
		private CalculatedMemberWizard mWizardType;
		/// <summary>
		/// Leaves mWizardType at the enum's default value; Load sets the real kind.
		/// </summary>
		public CalculatedMemberWizardSettings()
		{
		}
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType)
		{
			this.mWizardType = aWizardType;
		}
		/// <summary>
		/// The fourth argument fills both mMeasureY and mHierarchy because Save later picks one of
		/// them by relationship type: Hierarchy for rtRatioOfParentMember, MeasureY for every other
		/// type except rtRatioOfSumOver.
		/// </summary>
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, RelationshipType aRelationshipType, string aMeasureX, string aMeasureYOrHierarchy) : this(aWizardType)
		{
			this.mRelationshipType = aRelationshipType;
			this.mMeasureX = aMeasureX;
			this.mMeasureY = aMeasureYOrHierarchy;
			this.mHierarchy = aMeasureYOrHierarchy;
		}
		/// <summary>
		/// Used for rtRatioOfSumOver, where an OverType takes the place of the second measure or
		/// hierarchy.
		/// </summary>
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, RelationshipType aRelationshipType, string aMeasureX, OverType aOverType) : this(aWizardType)
		{
			this.mRelationshipType = aRelationshipType;
			this.mMeasureX = aMeasureX;
			this.mOverType = aOverType;
		}
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, ParallelPeriodType aParallelPeriodType, string aMeasure, string aHierarchy, string aLevel, int aPeriods) : this(aWizardType)
		{
			this.mParallelPeriod = aParallelPeriodType;
			this.mMeasure = aMeasure;
			this.mHierarchy = aHierarchy;
			this.mLevel = aLevel;
			this.mPeriods = aPeriods;
		}
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, GrowthType aGrowthType, string aHierarchy, string aMeasure) : this(aWizardType)
		{
			this.mGrowth = aGrowthType;
			this.mHierarchy = aHierarchy;
			this.mMeasure = aMeasure;
		}
		/// <summary>
		/// Running-total settings; in the XML the RunningTotalType is stored under an attribute
		/// named "Hierarchy".
		/// </summary>
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, string aMeasure, RunningTotalType aRunningTotalType, OperationType aOperationType) : this(aWizardType)
		{
			this.mMeasure = aMeasure;
			this.mRunningTotal = aRunningTotalType;
			this.mOperation = aOperationType;
		}
		/// <summary>
		/// Same fields as the Rolling branch of Load; an int last argument selects this overload
		/// over the Level one below.
		/// </summary>
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, OperationType aOperationType, string aHierarchy, string aMeasure, int aPeriods) : this(aWizardType)
		{
			this.mOperation = aOperationType;
			this.mHierarchy = aHierarchy;
			this.mMeasure = aMeasure;
			this.mPeriods = aPeriods;
		}
		/// <summary>
		/// Same fields as the PeriodToDate branch of Load, with a level name instead of a period
		/// count.
		/// </summary>
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, OperationType aOperationType, string aHierarchy, string aMeasure, string aLevel) : this(aWizardType)
		{
			this.mOperation = aOperationType;
			this.mHierarchy = aHierarchy;
			this.mMeasure = aMeasure;
			this.mLevel = aLevel;
		}
		/// <summary>
		/// The set node is kept by reference; Save copies it into the output and then points mSet
		/// at the copy.
		/// </summary>
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, FunctionType aFunction, string aMeasure, SelectionKindEnum aSelectionKind, XmlNode aSet) : this(aWizardType)
		{
			this.mFunction = aFunction;
			this.mMeasure = aMeasure;
			this.mSelectionKind = aSelectionKind;
			this.mSet = aSet;
		}
		public CalculatedMemberWizardSettings(CalculatedMemberWizard aWizardType, XmlNode aConfiguration) : this(aWizardType)
		{
			this.mConfiguration = aConfiguration;
		}
		/// <summary>
		/// Leaves aValue untouched when the child is missing, so a value set earlier survives a
		/// partial document; ref lets callers pass a field directly.
		/// </summary>
		private static void XmlNodeStringCapture(XmlNode aParentNode, string aChildNode, ref string aValue)
		{
			XmlNode xmlNode = XmlUtils.ChildNodeFind(aParentNode, aChildNode);
			if (xmlNode != null)
			{
				aValue = xmlNode.InnerText;
			}
		}
		/// <summary>
		/// Counterpart of XmlNodeStringCapture: one child element per value, holding it as inner
		/// text.
		/// </summary>
		private static void XmlNodeStringCreate(XmlNode aParentNode, string aChildNode, string aValue)
		{
			XmlNode xmlNode = XmlUtils.ChildNodeAdd(aParentNode, aChildNode);
			xmlNode.InnerText = aValue;
		}
		/// <summary>
		/// Enums and ints arrive boxed and are written via ToString. For example, mPeriods 3
		/// becomes "3" and an enum becomes its member name, which int.Parse and Enum.Parse in Load
		/// turn back into the value.
		/// </summary>
		private static void XmlNodeValueCreate(XmlNode aParentNode, string aChildNode, ValueType aValue)
		{
			XmlNode xmlNode = XmlUtils.ChildNodeAdd(aParentNode, aChildNode);
			xmlNode.InnerText = aValue.ToString();
		}
		public void Load(XmlNode aNode)
		{
			// With no WizardState element the member counts as custom MDX, and every other field
			// keeps what it held.
			XmlNode xmlNode = XmlUtils.ChildNodeFind(aNode, "WizardState");
			if (xmlNode == null)
			{
				this.mWizardType = CalculatedMemberWizard.cmwCustomMDX;
				return;
			}
			// A missing Type attribute falls back to cmwCustomMDX, which stores nothing beyond the
			// kind.
			this.mWizardType = (CalculatedMemberWizard)XmlUtils.AttributeEnumGet(xmlNode, "Type", typeof(CalculatedMemberWizard), CalculatedMemberWizard.cmwCustomMDX);
			switch (this.mWizardType)
			{
			case CalculatedMemberWizard.cmwRelationship:
			{
				XmlNode xmlNode2 = XmlUtils.ChildNodeFind(xmlNode, "Relationship");
				// When the wizard-specific element is missing, Load stops with only the wizard
				// type set; this early return repeats for each kind below.
				if (xmlNode2 == null)
				{
					return;
				}
				this.mRelationshipType = (RelationshipType)XmlUtils.AttributeEnumGet(xmlNode2, "Type", typeof(RelationshipType), RelationshipType.rtRatioOfOtherMeasure);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode2, "MeasureX", ref this.mMeasureX);
				// Branch order mirrors Save: sum-over reads OverType, parent-member reads
				// Hierarchy, every other relationship type reads MeasureY.
				if (this.mRelationshipType == RelationshipType.rtRatioOfSumOver)
				{
					XmlNode xmlNode3 = XmlUtils.ChildNodeFind(xmlNode2, "OverType");
					if (xmlNode3 == null)
					{
						return;
					}
					// Enum.Parse is case-sensitive here and throws if the text is not an OverType
					// member name.
					this.mOverType = (OverType)Enum.Parse(typeof(OverType), xmlNode3.InnerText);
					return;
				}
				else if (this.mRelationshipType == RelationshipType.rtRatioOfParentMember)
				{
					CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode2, "Hierarchy", ref this.mHierarchy);
					return;
				}
				else
				{
					CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode2, "MeasureY", ref this.mMeasureY);
					return;
				}
			}
			case CalculatedMemberWizard.cmwParallelPeriod:
			{
				XmlNode xmlNode4 = XmlUtils.ChildNodeFind(xmlNode, "ParallelPeriod");
				if (xmlNode4 == null)
				{
					return;
				}
				this.mParallelPeriod = (ParallelPeriodType)XmlUtils.AttributeEnumGet(xmlNode4, "Type", typeof(ParallelPeriodType), ParallelPeriodType.pptValue);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode4, "Measure", ref this.mMeasure);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode4, "Hierarchy", ref this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode4, "Level", ref this.mLevel);
				XmlNode xmlNode5 = XmlUtils.ChildNodeFind(xmlNode4, "Periods");
				if (xmlNode5 == null)
				{
					return;
				}
				// int.Parse throws on non-numeric text, and an absent Periods element leaves
				// mPeriods unchanged.
				this.mPeriods = int.Parse(xmlNode5.InnerText);
				return;
			}
			case CalculatedMemberWizard.cmwGrowth:
			{
				XmlNode xmlNode6 = XmlUtils.ChildNodeFind(xmlNode, "Growth");
				if (xmlNode6 == null)
				{
					return;
				}
				this.mGrowth = (GrowthType)XmlUtils.AttributeEnumGet(xmlNode6, "Type", typeof(GrowthType), GrowthType.gtAbsolute);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode6, "Hierarchy", ref this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode6, "Measure", ref this.mMeasure);
				return;
			}
			case CalculatedMemberWizard.cmwRunningTotal:
			{
				XmlNode xmlNode7 = XmlUtils.ChildNodeFind(xmlNode, "RunningTotal");
				if (xmlNode7 == null)
				{
					return;
				}
				// Measure is an attribute here rather than a child element; when it is absent the
				// result is null, which matches Save omitting it when null or empty.
				this.mMeasure = XmlUtils.AttributeStringGet(xmlNode7, "Measure", null);
				// The "Hierarchy" attribute carries the running-total kind, not a hierarchy name,
				// matching what Save writes.
				this.mRunningTotal = (RunningTotalType)XmlUtils.AttributeEnumGet(xmlNode7, "Hierarchy", typeof(RunningTotalType), RunningTotalType.rttAll);
				// The operation is read from a "Function" attribute here, while Rolling and
				// PeriodToDate read it from "Type".
				this.mOperation = (OperationType)XmlUtils.AttributeEnumGet(xmlNode7, "Function", typeof(OperationType), OperationType.otTotal);
				return;
			}
			case CalculatedMemberWizard.cmwRolling:
			{
				XmlNode xmlNode8 = XmlUtils.ChildNodeFind(xmlNode, "Rolling");
				if (xmlNode8 == null)
				{
					return;
				}
				this.mOperation = (OperationType)XmlUtils.AttributeEnumGet(xmlNode8, "Type", typeof(OperationType), OperationType.otTotal);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode8, "Hierarchy", ref this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode8, "Measure", ref this.mMeasure);
				XmlNode xmlNode9 = XmlUtils.ChildNodeFind(xmlNode8, "Periods");
				if (xmlNode9 == null)
				{
					return;
				}
				this.mPeriods = int.Parse(xmlNode9.InnerText);
				return;
			}
			case CalculatedMemberWizard.cmwPeriodToDate:
			{
				XmlNode xmlNode10 = XmlUtils.ChildNodeFind(xmlNode, "PeriodToDate");
				if (xmlNode10 == null)
				{
					return;
				}
				this.mOperation = (OperationType)XmlUtils.AttributeEnumGet(xmlNode10, "Type", typeof(OperationType), OperationType.otTotal);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode10, "Hierarchy", ref this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode10, "Measure", ref this.mMeasure);
				CalculatedMemberWizardSettings.XmlNodeStringCapture(xmlNode10, "Level", ref this.mLevel);
				return;
			}
			case CalculatedMemberWizard.cmwFunctionOverSet:
			{
				XmlNode xmlNode11 = XmlUtils.ChildNodeFind(xmlNode, "FunctionOverSet");
				if (xmlNode11 == null)
				{
					return;
				}
				this.mFunction = (FunctionType)XmlUtils.AttributeEnumGet(xmlNode11, "Function", typeof(FunctionType), FunctionType.ftAggregate);
				// A missing Measure gives an empty string here, unlike null in the running-total
				// branch; Save omits the attribute in both cases.
				this.mMeasure = XmlUtils.AttributeStringGet(xmlNode11, "Measure", string.Empty);
				// The skTree default matches Save, which omits SelectionKind when it is skTree.
				this.mSelectionKind = (SelectionKindEnum)XmlUtils.AttributeEnumGet(xmlNode11, "SelectionKind", typeof(SelectionKindEnum), SelectionKindEnum.skTree);
				this.mSet = XmlUtils.ChildNodeFind(xmlNode11, "Set");
				return;
			}
			case CalculatedMemberWizard.cmwSetMemberSelector:
			{
				XmlNode xmlNode12 = XmlUtils.ChildNodeFind(xmlNode, "SetMemberSelector");
				if (xmlNode12 == null)
				{
					return;
				}
				// The stored configuration is the Hierarchy child itself, not a copy.
				this.mConfiguration = XmlUtils.ChildNodeFind(xmlNode12, "Hierarchy");
				return;
			}
			// Custom MDX carries no extra state, so nothing is read beyond the wizard type.
			case CalculatedMemberWizard.cmwCustomMDX:
				break;
			default:
				return;
			}
		}
		/// <summary>
		/// On every path this returns aNode, the parent passed in, not the WizardState element it
		/// adds.
		/// </summary>
		public XmlNode Save(XmlNode aNode)
		{
			XmlNode xmlNode = XmlUtils.ChildNodeAdd(aNode, "WizardState");
			XmlUtils.AttributeValueSet(xmlNode, "Type", this.mWizardType);
			switch (this.mWizardType)
			{
			case CalculatedMemberWizard.cmwRelationship:
			{
				XmlNode xmlNode2 = XmlUtils.ChildNodeAdd(xmlNode, "Relationship");
				XmlUtils.AttributeValueSet(xmlNode2, "Type", this.mRelationshipType);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode2, "MeasureX", this.mMeasureX);
				// Writes exactly the one branch-specific child that Load's matching branch reads
				// back.
				if (this.mRelationshipType == RelationshipType.rtRatioOfSumOver)
				{
					CalculatedMemberWizardSettings.XmlNodeValueCreate(xmlNode2, "OverType", this.mOverType);
					return aNode;
				}
				if (this.mRelationshipType == RelationshipType.rtRatioOfParentMember)
				{
					CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode2, "Hierarchy", this.mHierarchy);
					return aNode;
				}
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode2, "MeasureY", this.mMeasureY);
				return aNode;
			}
			case CalculatedMemberWizard.cmwParallelPeriod:
			{
				XmlNode xmlNode3 = XmlUtils.ChildNodeAdd(xmlNode, "ParallelPeriod");
				XmlUtils.AttributeValueSet(xmlNode3, "Type", this.mParallelPeriod);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode3, "Measure", this.mMeasure);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode3, "Hierarchy", this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode3, "Level", this.mLevel);
				CalculatedMemberWizardSettings.XmlNodeValueCreate(xmlNode3, "Periods", this.mPeriods);
				return aNode;
			}
			case CalculatedMemberWizard.cmwGrowth:
			{
				XmlNode xmlNode4 = XmlUtils.ChildNodeAdd(xmlNode, "Growth");
				XmlUtils.AttributeValueSet(xmlNode4, "Type", this.mGrowth);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode4, "Hierarchy", this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode4, "Measure", this.mMeasure);
				return aNode;
			}
			case CalculatedMemberWizard.cmwRunningTotal:
			{
				XmlNode xmlNode5 = XmlUtils.ChildNodeAdd(xmlNode, "RunningTotal");
				// An empty measure is left out, so Load reads it back as null rather than an empty
				// string.
				if (!string.IsNullOrEmpty(this.mMeasure))
				{
					XmlUtils.AttributeValueSet(xmlNode5, "Measure", this.mMeasure);
				}
				XmlUtils.AttributeValueSet(xmlNode5, "Hierarchy", this.mRunningTotal);
				XmlUtils.AttributeValueSet(xmlNode5, "Function", this.mOperation);
				return aNode;
			}
			case CalculatedMemberWizard.cmwRolling:
			{
				XmlNode xmlNode6 = XmlUtils.ChildNodeAdd(xmlNode, "Rolling");
				XmlUtils.AttributeValueSet(xmlNode6, "Type", this.mOperation);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode6, "Hierarchy", this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode6, "Measure", this.mMeasure);
				CalculatedMemberWizardSettings.XmlNodeValueCreate(xmlNode6, "Periods", this.mPeriods);
				return aNode;
			}
			case CalculatedMemberWizard.cmwPeriodToDate:
			{
				XmlNode xmlNode7 = XmlUtils.ChildNodeAdd(xmlNode, "PeriodToDate");
				XmlUtils.AttributeValueSet(xmlNode7, "Type", this.mOperation);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode7, "Hierarchy", this.mHierarchy);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode7, "Measure", this.mMeasure);
				CalculatedMemberWizardSettings.XmlNodeStringCreate(xmlNode7, "Level", this.mLevel);
				return aNode;
			}
			case CalculatedMemberWizard.cmwFunctionOverSet:
			{
				XmlNode xmlNode8 = XmlUtils.ChildNodeAdd(xmlNode, "FunctionOverSet");
				XmlUtils.AttributeValueSet(xmlNode8, "Function", this.mFunction);
				if (!string.IsNullOrEmpty(this.mMeasure))
				{
					XmlUtils.AttributeValueSet(xmlNode8, "Measure", this.mMeasure);
				}
				// For example, skTree writes no attribute and Load's default restores skTree,
				// which keeps the XML minimal for the common case.
				if (this.mSelectionKind != SelectionKindEnum.skTree)
				{
					XmlUtils.AttributeValueSet(xmlNode8, "SelectionKind", this.mSelectionKind);
				}
				// Copying the attributes and InnerXml into a new Set element, instead of appending
				// mSet, leaves the source node in its own tree; appending an existing node would
				// move it.
				XmlNode xmlNode9 = XmlUtils.ChildNodeAdd(xmlNode8, "Set");
				foreach (XmlAttribute xmlAttribute in this.mSet.Attributes)
				{
					XmlUtils.AttributeValueSet(xmlNode9, xmlAttribute.Name, xmlAttribute.Value);
				}
				xmlNode9.InnerXml = this.mSet.InnerXml;
				// From here on the Set property returns the node written under aNode, not the one
				// passed to the constructor or Load.
				this.mSet = xmlNode9;
				return aNode;
			}
			case CalculatedMemberWizard.cmwSetMemberSelector:
			{
				XmlNode xmlNode10 = XmlUtils.ChildNodeAdd(xmlNode, "SetMemberSelector");
				XmlNode xmlNode11 = XmlUtils.ChildNodeAdd(xmlNode10, "Hierarchy");
				// Same copy technique as for the set: attributes one by one, then the inner XML.
				foreach (XmlAttribute xmlAttribute2 in this.mConfiguration.Attributes)
				{
					XmlUtils.AttributeValueSet(xmlNode11, xmlAttribute2.Name, xmlAttribute2.Value);
				}
				xmlNode11.InnerXml = this.mConfiguration.InnerXml;
				// Configuration now refers to the freshly written Hierarchy element.
				this.mConfiguration = xmlNode11;
				return aNode;
			}
			// Custom MDX and unrecognised kinds get only the Type attribute written above.
			case CalculatedMemberWizard.cmwCustomMDX:
			default:
				return aNode;
			}
		}
		public XmlNode Configuration
		{
			get
			{
				return this.mConfiguration;
			}
		}
		public FunctionType Function
		{
			get
			{
				return this.mFunction;
			}
		}
		public GrowthType GrowthType
		{
			get
			{
				return this.mGrowth;
			}
		}
		/// <summary>
		/// For relationship settings built with the measure-or-hierarchy constructor, this holds
		/// the same string as MeasureY.
		/// </summary>
		public string Hierarchy
		{
			get
			{
				return this.mHierarchy;
			}
		}
		public string Level
		{
			get
			{
				return this.mLevel;
			}
		}
		public string Measure
		{
			get
			{
				return this.mMeasure;
			}
		}
		public string MeasureX
		{
			get
			{
				return this.mMeasureX;
			}
		}
		public string MeasureY
		{
			get
			{
				return this.mMeasureY;
			}
		}
		/// <summary>
		/// Shared by the running-total, rolling and period-to-date wizards.
		/// </summary>
		public OperationType OperationType
		{
			get
			{
				return this.mOperation;
			}
		}
		public OverType OverType
		{
			get
			{
				return this.mOverType;
			}
		}
		public ParallelPeriodType ParallelPeriodType
		{
			get
			{
				return this.mParallelPeriod;
			}
		}
		public int Periods
		{
			get
			{
				return this.mPeriods;
			}
		}
		public RelationshipType RelationshipType
		{
			get
			{
				return this.mRelationshipType;
			}
		}
		public RunningTotalType RunningTotalType
		{
			get
			{
				return this.mRunningTotal;
			}
		}
		public SelectionKindEnum SelectionKind
		{
			get
			{
				return this.mSelectionKind;
			}
		}
		public XmlNode Set
		{
			get
			{
				return this.mSet;
			}
		}
		public CalculatedMemberWizard WizardType
		{
			get
			{
				return this.mWizardType;
			}
		}
	}
}
