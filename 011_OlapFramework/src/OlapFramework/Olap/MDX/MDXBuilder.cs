/*
 * Builds MDX query text for an OLAP page whose PageConfiguration lists column, row and slice
 * hierarchies along with axis filters and sort orders. The first read of MDX, MDXFromAndWhere,
 * MDXWitnComponents, MDXForParentMembers, MDXForChildrenCounts, MDXForHighlight or Description
 * runs Initialize. Initialize creates one SetInfo per hierarchy in mSets and turns slice
 * selections into WHERE and WITH components. It then composes each axis through OptionalMeasure,
 * FiltersMDXGet and OrderMDXGet, and caches the main select together with the parent-member,
 * children-count and highlight queries. Calculations are expanded through the nested WithBuilder,
 * which maps placeholder names to axis set MDX; those pairs go back to the front of the WITH list.
 * Static helpers build drill-by and set-element queries directly from page XML.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using OlapFramework;
using OlapFramework.Olap.MDX.Configuration;
using OlapFramework.Exceptions;
using OlapFramework.Olap.Metadata;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Business.CalculatedMembers;

using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX
{
	public partial class MDXBuilder : MDXBuilderBase
	{
		#region Indexers

		/// <summary>
		/// Indexed by casting an AxisKind to int, so the order of these entries has to follow
		/// AxisKind's numeric values. The text serves both as the axis keyword after ON in
		/// GenerateAxisCode and inside every generated set and member name, such as
		/// SET_&lt;axis&gt;_AXIS_... and [SET_&lt;axis&gt;_FILTER].
		/// </summary>
		private readonly string[] mAxisName = new string[] 
		{
			"ROWS",
			"COLUMNS",
			"SLICE"
		};

		#endregion

		#region Private data members

		/// <summary>
		/// Complete columns axis expression after filters, measure crossjoin and every sort order.
		/// Empty when the columns axis has no hierarchies or no usable set.
		/// </summary>
		private string mAxisColumnsMDX;
		/// <summary>
		/// Columns set built with measures excluded and no VisualTotals. ApplyCalculations hands it
		/// to WithBuilder as the text behind the columns placeholder.
		/// </summary>
		private string mColumnsSet;
		/// <summary>
		/// Columns axis after filters but before sort orders. Highlight queries use it, so they
		/// skip the ORDER wrapping.
		/// </summary>
		private string mAxisColumns;

		private string mAxisRowsMDX;
		private string mRowsSet;
		private string mAxisRows;

		/// <summary>
		/// First and last non-measure hierarchy IDs on each axis. CalculationDynamicSetsReplacer
		/// substitutes them for hierarchy tokens, and they stay null when the axis holds only
		/// measures.
		/// </summary>
		private string mFirstOnColumns;
		private string mFirstOnRows;
		private string mLastOnColumns;
		private string mLastOnRows;

		/// <summary>
		/// Set at the start of Initialize, so every lazy property runs it at most once. After an
		/// exception part way through, the flag stays true and later reads return whatever was
		/// built by then.
		/// </summary>
		private bool mInitialized;

		/// <summary>
		/// One highlight query per highlight measure, keyed by that measure's text. It stays null
		/// when the page has no Highlight section.
		/// </summary>
		private NameValueCollectionEx mMDXForHighlight;

		private string mMDX;
		private string mDescription;
		/// <summary>
		/// FROM/WHERE text built with the flag false; the main select embeds the variant built with
		/// true. ParentSetBuild reuses this one so parent queries see the page slice.
		/// </summary>
		private string mMDXFromAndWhere;

		/// <summary>
		/// Set while scanning hierarchies. They decide whether a fake measure is needed, how an
		/// empty columns axis is handled, and whether highlight axes swap in the highlight measure.
		/// </summary>
		private bool mAxisColumnsHasMeasure;
		private bool mAxisRowsHasMeasure;
		private bool mSliceHasMeasure;

		private PageConfiguration mPageConfig;

		/// <summary>
		/// True when the axis holds at least one non-measure hierarchy. GenerateAxisCode then wraps
		/// the axis in EXTRACT before crossjoining the highlight measure.
		/// </summary>
		private bool mAxisColumnsHasHierarchies;
		private bool mAxisRowsHasHierarchies;

		/// <summary>
		/// WITH section alone, taken before SELECT is appended. It prefixes parent-member and
		/// children-count queries for hierarchies flagged IsSet.
		/// </summary>
		private string mMDXWithComponents;

		/// <summary>
		/// Lazy cache for SelectMDXGetAggregate; null until MDXForGridSelectGet first runs.
		/// </summary>
		private string mMDXForGridSelect;

		private WithBuilder mWithBuilder;

		/// <summary>
		/// All SetInfo objects keyed by names from NameSet, NameFilter and NameSortOrder. Later
		/// lookups rebuild the same key from axis, index and hierarchy ID, so those naming methods
		/// and the loops that fill this collection must produce identical names.
		/// </summary>
		private NameValueCollectionEx mSets = new NameValueCollectionEx();

		/// <summary>
		/// WHERE entries in slice order, plus a fake measure when none is used. mWithComponents
		/// collects calculated members and named sets: slice setup, FilteredHierarchiesMDXGet
		/// during axis creation and ApplyCalculations all append to it, and context sets are
		/// inserted at its front.
		/// </summary>
		private List<WhereComponent> mWhereComponents = new List<WhereComponent>();
		private List<WithComponent> mWithComponents = new List<WithComponent>();

		#region Get parent members MDX

		/// <summary>
		/// Parent-member queries keyed by hierarchy ID. A hierarchy is only present when
		/// SetInfoMDXGetParentMembers returned non-empty text.
		/// </summary>
		private NameValueCollectionEx mParentMembersMDX;

		#endregion

		#region Get fully expanded children counts MDX

		/// <summary>
		/// Children-count queries keyed by hierarchy ID, for non-measure hierarchies whose query
		/// came back non-empty.
		/// </summary>
		private NameValueCollectionEx mChildrenCountsMDXFullyExpanded;

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// Stores the already parsed configuration; no MDX is built until a property that calls
		/// Initialize is read.
		/// </summary>
		public MDXBuilder(PageConfiguration aPageConfig, Dictionary<string, CalculationMDX> aCalculations, bool aSubSelect, ASServerVersion aServerVersion) 
			: base(aCalculations, aSubSelect, aServerVersion)
		{
			this.mPageConfig = aPageConfig;
		}

		/// <summary>
		/// Same as the XML constructor with no calculations and sub-select turned off.
		/// </summary>
		public MDXBuilder(string aPageConfigXML, ASServerVersion aServerVersion) : this(aPageConfigXML, null, false, aServerVersion)
		{			
		}

		/// <summary>
		/// The base constructor runs first. Malformed XML then makes LoadXml throw, so no builder
		/// is returned, and the document element becomes the PageConfiguration.
		/// </summary>
		public MDXBuilder(string aPageConfigXML, Dictionary<string, CalculationMDX> aCalculations, bool aSubSelect, ASServerVersion aServerVersion) 
			: base(aCalculations, aSubSelect, aServerVersion)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(aPageConfigXML);

			this.mPageConfig = new PageConfiguration(xmlDocument.DocumentElement);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Writes one axis clause for a highlight query. Without a measure the axis MDX goes in
		/// unchanged; with one, the measure is replaced by aMeasure alone. Example: hierarchies
		/// [Time], [Measures], [Product] give "NON EMPTY {{EXTRACT(&lt;axis&gt;,[Time],[Product])}
		/// * {aMeasure}} DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON " plus
		/// the axis name.
		/// </summary>
		private void GenerateAxisCode(StringBuilder aStringBuilder, string aMeasure, AxisKind aAxisKind, string aAxisMDX, bool aHasMeasure, bool aHasHierarchies, HierarchiesConfiguration aAxisHierarchies)
		{
			// An empty axis contributes nothing at all, so the caller decides on its own whether
			// to write the separating comma.
			if (string.IsNullOrEmpty(aAxisMDX))
			{
				return;
			}

			aStringBuilder.Append("\n");

			aStringBuilder.Append("\t");

			aStringBuilder.Append("NON EMPTY ");

			if (!aHasMeasure)
			{
				aStringBuilder.Append(aAxisMDX);
			}
			else
			{
				if (aHasHierarchies)
				{
					// EXTRACT keeps only the non-measure hierarchies of each axis tuple, so
					// crossjoining the single highlight measure back in cannot duplicate the
					// measures dimension.
					aStringBuilder.Append("{{EXTRACT(");

					aStringBuilder.Append(aAxisMDX);

					foreach (HierarchyConfiguration lHierarchyConfig in aAxisHierarchies)
					{
						if (lHierarchyConfig.Kind != HierarchyKindEnum.hkMeasures)
						{
							aStringBuilder.Append(",");
							aStringBuilder.Append(lHierarchyConfig.ID);
						}
					}

					aStringBuilder.Append(")} * ");
				}

				aStringBuilder.Append("{");

				aStringBuilder.Append(aMeasure);

				aStringBuilder.Append("}");

				// Closes the extra opening brace written with "{{EXTRACT(" so the braces stay
				// balanced.
				if (aHasHierarchies)
				{
					aStringBuilder.Append("}");
				}
			}

			aStringBuilder.Append(" DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON ");

			aStringBuilder.Append(mAxisName[(int) aAxisKind]);
		}

		/// <summary>
		/// Describes the page: one line per hierarchy of the columns, rows and slice that has a
		/// filter or a sorting, "[Dim].[Hier]: filter sorting".
		/// </summary>
		private void DescriptionInitialize()
		{
			StringBuilder lResult = new StringBuilder();
			foreach (AxisConfiguration lAxis in new AxisConfiguration[] { this.mPageConfig.Columns, this.mPageConfig.Rows, this.mPageConfig.Slice })
				foreach (HierarchyConfiguration lHierarchyConfig in lAxis.Hierarchies)
				{
					string lText = ((lHierarchyConfig.Filter == null ? "" : lHierarchyConfig.Filter.ToString()) + " " + (lHierarchyConfig.Sorting == null ? "" : lHierarchyConfig.Sorting.ToString())).Trim();
					if (lText.Length > 0)
						lResult.AppendLine(lHierarchyConfig.ID + ": " + lText);
				}
			this.mDescription = lResult.ToString();
		}

		private void Initialize()
		{
			this.mInitialized = true;

			this.mWithBuilder = new WithBuilder();

			#region Sets creation

			// Counts only non-measure hierarchies, starting at -1. The first non-measure hierarchy
			// becomes mFirstOnColumns even when a measures hierarchy comes before it.
			int lIndex = -1;

			foreach (HierarchyConfiguration lHierarchyConfig in this.mPageConfig.Columns.Hierarchies)
			{
				if (lHierarchyConfig.Kind == HierarchyKindEnum.hkMeasures)
				{
					this.mAxisColumnsHasMeasure = true;

					SelectionTreeElementConfigurationList lSelectionTreeElementConfigurationList = lHierarchyConfig.SelectionTree.ElementConfigurationList;

					// First and last selected measure in tree order. The rows loop below runs
					// later and overwrites these when rows also hold measures, and the slice loop
					// overwrites both again.
					FirstMeasure = lSelectionTreeElementConfigurationList[0].MemberID;
					LastMeasure = lSelectionTreeElementConfigurationList[lSelectionTreeElementConfigurationList.Count - 1].MemberID;
				}
				else
				{
					this.mAxisColumnsHasHierarchies = true;
					lIndex++;

					if (lIndex == 0)
					{
						this.mFirstOnColumns = lHierarchyConfig.ID;
					}
				}
			}

			if (this.mAxisColumnsHasHierarchies)
			{
				// Only runs when a non-measure hierarchy was seen, so mLastOnColumns is never set
				// to null by an axis of measures only.
				this.mLastOnColumns = LastNonMeasureIDGet(this.mPageConfig.Columns.Hierarchies);
			}

			lIndex = -1;

			foreach (HierarchyConfiguration lHierarchyConfig in this.mPageConfig.Rows.Hierarchies)
			{
				if (lHierarchyConfig.Kind == HierarchyKindEnum.hkMeasures)
				{
					this.mAxisRowsHasMeasure = true;

					SelectionTreeElementConfigurationList lSelectionTreeElementConfigurationList = lHierarchyConfig.SelectionTree.ElementConfigurationList;

					FirstMeasure = lSelectionTreeElementConfigurationList[0].MemberID;
					LastMeasure = lSelectionTreeElementConfigurationList[lSelectionTreeElementConfigurationList.Count - 1].MemberID;
				}
				else
				{
					this.mAxisRowsHasHierarchies = true;
					lIndex++;

					if (lIndex == 0)
					{
						this.mFirstOnRows = lHierarchyConfig.ID;
					}
				}
			}

			if (this.mAxisRowsHasHierarchies)
			{
				this.mLastOnRows = LastNonMeasureIDGet(this.mPageConfig.Rows.Hierarchies);
			}

			foreach (HierarchyConfiguration lHierarchyConfig in this.mPageConfig.Slice.Hierarchies)
			{
				if (lHierarchyConfig.Kind == HierarchyKindEnum.hkMeasures)
				{
					this.mSliceHasMeasure = true;

					SelectionTreeElementConfigurationList lSelectionTreeElementConfigurationList = lHierarchyConfig.SelectionTree.ElementConfigurationList;

					// A slice measure is a single member, so first and last both take the first
					// selected element and override anything the axes set.
					LastMeasure = FirstMeasure = lSelectionTreeElementConfigurationList[0].MemberID;
				}
			}

			// Unlike lIndex, i counts every hierarchy including measures. WithBuilder's first/last
			// set can therefore be the measures hierarchy. Example: columns [Measures],[Time] give
			// FirstOnColumnsSet the measures SetInfo while mFirstOnColumns is [Time].
			int i = 0;

			// columns

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Columns.Hierarchies)
			{
				string lName = NameSet(AxisKind.akColumns, lHierarchyConfiguration.ID);

				// When a leaf-level handler is attached, non-measure hierarchies get a SetInfo
				// carrying the leaf level ID the handler returns; measures use the plain
				// constructor.
				SetInfo lSetInfo = lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures && this.EventLeafLevelIDRequiredIsSet ? 
					new SetInfo(lHierarchyConfiguration, this.EventLeafLevelIDRequiredRaise(lHierarchyConfiguration.ID), ServerVersion) : new SetInfo(lHierarchyConfiguration, ServerVersion);
				
				// FirstMeasure is already final here because the measure scans above ran first.
				// Moving this loop before them would pass a stale or null measure.
				lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);
				lSetInfo.FilterLevelAllowed = true;

				this.mSets.Add(lName, lSetInfo);

				// WithBuilder keys its sets by hierarchy ID through Dictionary.Add, so one
				// hierarchy ID placed on two axes throws ArgumentException.
				this.mWithBuilder.ContextDictionaryAdd(lSetInfo);

				if (i == 0)
				{
					this.mWithBuilder.FirstOnColumnsSet(lSetInfo);
				}

				// With a single hierarchy both branches fire, so first and last point to the same
				// SetInfo; ContextDictionaryGet later collapses the repeated text.
				if (i == this.mPageConfig.Columns.Hierarchies.Count - 1)
				{
					this.mWithBuilder.LastOnColumnsSet(lSetInfo);
				}

				i++;
			}

			// rows

			i = 0;

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Rows.Hierarchies)
			{
				string lName = NameSet(AxisKind.akRows, lHierarchyConfiguration.ID);

				SetInfo lSetInfo = lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures && this.EventLeafLevelIDRequiredIsSet ? 
					new SetInfo(lHierarchyConfiguration, this.EventLeafLevelIDRequiredRaise(lHierarchyConfiguration.ID), ServerVersion) : new SetInfo(lHierarchyConfiguration, ServerVersion);

				lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);
				lSetInfo.FilterLevelAllowed = true;
			
				this.mSets.Add(lName, lSetInfo);

				this.mWithBuilder.ContextDictionaryAdd(lSetInfo);

				if (i == 0)
				{
					this.mWithBuilder.FirstOnRowsSet(lSetInfo);
				}

				if (i == this.mPageConfig.Rows.Hierarchies.Count - 1)
				{
					this.mWithBuilder.LastOnRowsSet(lSetInfo);
				}

				i++;
			}

			// slice

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Slice.Hierarchies)
			{
				string lName = NameSet(AxisKind.akSlice, lHierarchyConfiguration.ID);

				// Slice sets always use the plain constructor and join the context dictionary but
				// never become a first/last set.
				SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);

				lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);
				lSetInfo.FilterLevelAllowed = true;

				this.mSets.Add(lName, lSetInfo);

				this.mWithBuilder.ContextDictionaryAdd(lSetInfo);
			}

			// filters

			i = 0;

			// Only visual filters get per-hierarchy sets, yet i advances for every filter. The
			// names therefore match the index FiltersMDXGet passes to FilterMDXGet, which counts
			// all filters. These sets are not added to WithBuilder.
			foreach (AxisFilterConfiguration lFilters in this.mPageConfig.Columns.Filters)
			{
				if (lFilters.Kind == AxisFilterKindEnum.afkVisual)
				{
					foreach (HierarchyConfiguration lHierarchyConfiguration in lFilters.Hierarchies)
					{
						string lName = NameFilter(AxisKind.akColumns, i, lHierarchyConfiguration.ID);

						SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);

						lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);

						this.mSets.Add(lName, lSetInfo);
					}
				}

				i++;
			}

			i = 0;

			foreach (AxisFilterConfiguration lFilters in this.mPageConfig.Rows.Filters)
			{
				if (lFilters.Kind == AxisFilterKindEnum.afkVisual)
				{
					foreach (HierarchyConfiguration lHierarchyConfiguration in lFilters.Hierarchies)
					{
						string lName = NameFilter(AxisKind.akRows, i, lHierarchyConfiguration.ID);

						SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);

						lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);

						this.mSets.Add(lName, lSetInfo);
					}
				}

				i++;
			}

			// sort orders

			i = 0;

			// As with filters, i counts every sort order so names line up with the index
			// AxisMDXCreate hands to OrderMDXGet.
			foreach (AxisSortOrderConfiguration lSortOrders in this.mPageConfig.Columns.SortOrders)
			{
				if (lSortOrders.Kind == AxisSortOrderKindEnum.asokVisual)
				{
					foreach (HierarchyConfiguration lHierarchyConfiguration in lSortOrders.Hierarchies)
					{
						string lName = NameSortOrder(AxisKind.akColumns, i, lHierarchyConfiguration.ID);

						SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);

						lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);

						this.mSets.Add(lName, lSetInfo);
					}
				}

				i++;
			}

			i = 0;

			foreach (AxisSortOrderConfiguration lSortOrders in this.mPageConfig.Rows.SortOrders)
			{
				if (lSortOrders.Kind == AxisSortOrderKindEnum.asokVisual)
				{
					foreach (HierarchyConfiguration lHierarchyConfiguration in lSortOrders.Hierarchies)
					{
						string lName = NameSortOrder(AxisKind.akRows, i, lHierarchyConfiguration.ID);

						SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);

						lSetInfo.Initialize(lName, this.KeyRangeInfos, this.FirstMeasure);

						this.mSets.Add(lName, lSetInfo);
					}
				}

				i++;
			}

			#endregion

			#region Context and sets for update cube

			// Collects the WHERE members of non-measure slice hierarchies; they are crossjoined
			// into ContextContent below.
			List<string> lDPSets = new List<string>();

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Slice.Hierarchies)
			{
				string lName = NameSet(AxisKind.akSlice, lHierarchyConfiguration.ID);

				SetInfo lSetInfo = (SetInfo) this.mSets[lName];

				// Name of the calculated member declared when the selection cannot sit in WHERE
				// directly: "<hierarchy ID>.[" + NameMember(slice, ID) + "]".
				string lSetMember = lHierarchyConfiguration.ID + ".[" + NameMember(AxisKind.akSlice, lHierarchyConfiguration.ID) + "]";

				string lMember = string.Empty;

				// Kept unless a tree selection without IsSet and without a filter replaces it with
				// the aggregate element count.
				int lLevelIndex = 1000;

				if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skTree)
				{
					// The aggregate set goes straight into WHERE when the hierarchy is not IsSet
					// and either the server supports sets in WHERE or at most one element is
					// selected without a filter. Otherwise AggregateMember becomes a WITH member
					// that WHERE references by name.
					if (!lHierarchyConfiguration.IsSet && 
						(this.SupportsWhereSets || lSetInfo.AggregateMemberElementsCount <= 1 && lSetInfo.HierarchyConfiguration.Filter == null))
					{
						lMember = lSetInfo.AggregateSet;
					}
					else
					{
						this.mWithComponents.Add(new WithComponent(WithComponentType.wkMember, lSetMember, lSetInfo.AggregateMember, false));

						lMember = lSetMember;
					}

					if (!lHierarchyConfiguration.IsSet && lSetInfo.HierarchyConfiguration.Filter == null)
					{
						lLevelIndex = lSetInfo.AggregateMemberElementsCount;
					}
				}
				else if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
				{
					// An empty key-range set leaves lMember empty, so the hierarchy adds nothing
					// to WHERE or the context.
					if (lSetInfo.Set != string.Empty)
					{
						if (this.SupportsWhereSets)
						{
							lMember = lSetInfo.Set;
						}
						else
						{
							this.mWithComponents.Add(new WithComponent(WithComponentType.wkMember, lSetMember, AggregateMemberPlainBuild(lSetInfo.Set), false));

							lMember = lSetMember;
						}
					}
				}
				else if (lSetInfo.Set != string.Empty)
				{
					this.mWithComponents.Add(new WithComponent(WithComponentType.wkSet, lName, lSetInfo.Set));
					this.mWithComponents.Add(new WithComponent(WithComponentType.wkMember, lSetMember, AggregateMemberStupidBuild(lName, lHierarchyConfiguration.ID), false));

					lMember = lSetMember;
				}

				if (lMember != string.Empty)
				{
					this.mWhereComponents.Add(new WhereComponent(lHierarchyConfiguration.Kind, lMember, lLevelIndex));

					// Measures still go into WHERE, but the context crossjoin only takes other
					// hierarchies.
					if (lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures)
					{
						lDPSets.Add(lMember);
					}
				}
			}

			// Braces each member set and crossjoins them. Members A and B give "{{A} * {B}}"; a
			// single member A gives "{A}".
			if (lDPSets.Count > 0)
			{
				StringBuilder lSB = new StringBuilder();

				if (lDPSets.Count > 1)
				{
					lSB.Append("{");
				}

				int lSetIndex = 0;

				foreach (string lString in lDPSets)
				{
					if (++lSetIndex > 1)
					{
						lSB.Append(" * ");
					}

					lSB.Append("{");

					lSB.Append(lString);

					lSB.Append("}");
				}

				if (lDPSets.Count > 1)
				{
					lSB.Append("}");
				}

				this.ContextContent = lSB.ToString();
			}

			// When no axis or slice uses a measure, a calculated measure with value null is
			// declared and put in WHERE with level index 1, so the query still names a measure.
			if (!this.mAxisColumnsHasMeasure && !this.mAxisRowsHasMeasure && !this.mSliceHasMeasure)
			{
				// no measure used

				string lFakeMeasure = "[Measures].[EMPTY_MEASURE]";

				this.mWithComponents.Add(new WithComponent(HierarchyKindEnum.hkMeasures, WithComponentType.wkMember, lFakeMeasure, "null"));
				this.mWhereComponents.Add(new WhereComponent(HierarchyKindEnum.hkMeasures, lFakeMeasure, 1));
			}

			#endregion

			#region Full select creation

			StringBuilder lFull = new StringBuilder();

			// Besides the full axis this fills the unsorted axis and the measure-free set. It must
			// run before ApplyCalculations, which hands mColumnsSet and mRowsSet to WithBuilder.
			this.mAxisColumnsMDX = this.AxisMDXCreate(this.mPageConfig.Columns, AxisKind.akColumns, out this.mAxisColumns, out this.mColumnsSet);
			this.mAxisRowsMDX = this.AxisMDXCreate(this.mPageConfig.Rows, AxisKind.akRows, out this.mAxisRows, out this.mRowsSet);
			
			// Runs after the axes because FilteredHierarchiesMDXGet has already appended WITH
			// components while they were built, and before the WITH text below is written.
			if (Calculations != null && Calculations.Count > 0)
			{
				this.ApplyCalculations();
			}

			bool lFirst = false;

			// WITH text from each SetInfo comes first, then the builder's own list. !lFirst is
			// true only for the first non-empty group appended.
			foreach (SetInfo lSetInfo in this.mSets.Values)
			{
				if (lSetInfo.WithComponents.Count != 0)
				{
					MDXBuilderBase.WithContentAppend(lFull, lSetInfo.WithComponents, !lFirst);
					lFirst = true;
				}
			}

			MDXBuilderBase.WithContentAppend(lFull, this.mWithComponents, !lFirst);

			this.mMDXWithComponents = lFull.ToString();

			bool lHierarchyViewed = false;

			lFull.Append("SELECT");

			// With an empty columns axis and no measure anywhere, "{} ON COLUMNS" is written. With
			// a measure, nothing is written and lHierarchyViewed makes the rows axis go out as ON
			// COLUMNS. Example: only rows with measures give "SELECT\n\t<rows> DIMENSION
			// PROPERTIES ... ON COLUMNS".
			if (!string.IsNullOrEmpty(this.mAxisColumnsMDX) || !string.IsNullOrEmpty(this.mAxisRowsMDX))
			{
				bool lForcedToSort = this.mSliceHasMeasure || this.mAxisColumnsHasMeasure || this.mAxisRowsHasMeasure;

				if (string.IsNullOrEmpty(this.mAxisColumnsMDX))
				{
					if (!lForcedToSort)
					{
						lFull.Append(ENTER_TAB);
						lFull.Append("{} ON COLUMNS");
					}
					else
					{
						lHierarchyViewed = true;
					}
				}
				else
				{
					lFull.Append(ENTER_TAB);

					if (this.mPageConfig.ReportParameters.HideEmptyColumns)
					{
						lFull.Append("NON EMPTY ");
					}

					lFull.Append(this.mAxisColumnsMDX);

					HierarchyCodeAppend(lFull, this.mPageConfig.Columns.Hierarchies);

					lFull.Append(" ON COLUMNS");
				}

				// An empty rows axis becomes ", {} ON ROWS" only when no measure is used; with
				// measures the rows clause is left out.
				if (string.IsNullOrEmpty(this.mAxisRowsMDX))
				{
					if (!lForcedToSort)
					{
						lFull.Append(",");
						lFull.Append(ENTER_TAB);
						lFull.Append("{} ON ROWS");
					}
				}
				else
				{
					// The comma is only needed when a columns clause was written before.
					if (!lHierarchyViewed)
					{
						lFull.Append(",");
					}

					lFull.Append(ENTER_TAB);

					if (this.mPageConfig.ReportParameters.HideEmptyRows)
					{
						lFull.Append("NON EMPTY ");
					}

					lFull.Append(this.mAxisRowsMDX);

					HierarchyCodeAppend(lFull, this.mPageConfig.Rows.Hierarchies);

					lFull.Append(!lHierarchyViewed ? " ON ROWS" : " ON COLUMNS");
				}
			}

			lFull.Append("\n");

			// Two FROM/WHERE variants differ only in the fourth argument: the false one is cached
			// for ParentSetBuild, the true one goes into the main query.
			this.mMDXFromAndWhere = MDXBuilderBase.MDXFromAndWhereGet(this.mWhereComponents, this.CubeWithBrackets, ServerVersion, false, this.SubSelect);
			lFull.Append(MDXBuilderBase.MDXFromAndWhereGet(this.mWhereComponents, this.CubeWithBrackets, ServerVersion, true, this.SubSelect));

			lFull.Append("\n");

			this.mMDX = lFull.ToString();

			#endregion

			#region Parent members creation

			this.mParentMembersMDX = new NameValueCollectionEx();

			// SetInfoMDXGetParentMembers returns null for measures, so those never get an entry.
			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Columns.Hierarchies)
			{
				string lMDX = this.SetInfoMDXGetParentMembers(AxisKind.akColumns, lHierarchyConfiguration, this.CubeWithBrackets);

				if (!string.IsNullOrEmpty(lMDX))
				{
					this.mParentMembersMDX.Add(lHierarchyConfiguration.ID, lMDX);
				}
			}

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Rows.Hierarchies)
			{
				string lMDX = this.SetInfoMDXGetParentMembers(AxisKind.akRows, lHierarchyConfiguration, this.CubeWithBrackets);

				if (!string.IsNullOrEmpty(lMDX))
				{
					this.mParentMembersMDX.Add(lHierarchyConfiguration.ID, lMDX);
				}
			}

			#endregion

			#region Children counts

			this.mChildrenCountsMDXFullyExpanded = new NameValueCollectionEx();

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Columns.Hierarchies)
			{
				if (lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures)
				{
					string lMDX = this.SetInfoMDXGetChildrenCountsFullyExpanded(AxisKind.akColumns, lHierarchyConfiguration, this.CubeWithBrackets);

					if (lMDX != string.Empty)
					{
						this.mChildrenCountsMDXFullyExpanded.Add(lHierarchyConfiguration.ID, lMDX);
					}
				}
			}

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Rows.Hierarchies)
			{
				if (lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures)
				{
					string lMDX = this.SetInfoMDXGetChildrenCountsFullyExpanded(AxisKind.akRows, lHierarchyConfiguration, this.CubeWithBrackets);

					if (lMDX != string.Empty)
					{
						this.mChildrenCountsMDXFullyExpanded.Add(lHierarchyConfiguration.ID, lMDX);
					}
				}
			}

			#endregion

			#region Highlight creation

			// Without a Highlight section the method stops here and mMDXForHighlight stays null;
			// every query above is already cached.
			if (this.mPageConfig.Highlight == null)
			{
				// not needed

				return;
			}

			this.mMDXForHighlight = new NameValueCollectionEx();

			// For each highlight measure, reuses the page's WITH text, writes the unsorted axes
			// with the measure swapped for this one, and rebuilds WHERE by replacing each measures
			// entry with the same measure.
			foreach (string lMeasure in this.mPageConfig.Highlight.Measures)
			{
				StringBuilder lSB = new StringBuilder();

				// with

				bool lIsFirst = false;

				foreach (SetInfo lSetInfo in this.mSets.Values)
				{
					if (lSetInfo.WithComponents.Count > 0)
					{
						MDXBuilderBase.WithContentAppend(lSB, lSetInfo.WithComponents, !lIsFirst);
						lIsFirst = true;
					}
				}

				MDXBuilderBase.WithContentAppend(lSB, this.mWithComponents, !lIsFirst);

				lSB.Append("SELECT");

				this.GenerateAxisCode(lSB, lMeasure, AxisKind.akColumns, this.mAxisColumns, this.mAxisColumnsHasMeasure, this.mAxisColumnsHasHierarchies, this.mPageConfig.Columns.Hierarchies);

				if (!lHierarchyViewed && !string.IsNullOrEmpty(this.mAxisRows))
				{
					lSB.Append(",");
				}

				this.GenerateAxisCode(lSB, lMeasure, !lHierarchyViewed ? AxisKind.akRows : AxisKind.akColumns, this.mAxisRows, this.mAxisRowsHasMeasure, this.mAxisRowsHasHierarchies, this.mPageConfig.Rows.Hierarchies);

				lSB.Append("\n");

				// from

				lSB.Append("FROM ");

				lSB.Append(this.CubeWithBrackets);

				// where

				if (this.mWhereComponents.Count > 0)
				{
					lSB.Append("\n");

					lSB.Append("WHERE (");

					int lComponentIndex = 0;

					foreach (WhereComponent lWhereComponent in this.mWhereComponents)
					{
						if (lComponentIndex++ > 0)
						{
							lSB.Append(",");
						}

						if (lWhereComponent.HierarchyKind == HierarchyKindEnum.hkMeasures)
						{
							lSB.Append(lMeasure);
						}
						else
						{
							lSB.Append(lWhereComponent.Member);
						}
					}

					lSB.Append(")");
				}

				this.mMDXForHighlight.Add(lMeasure, lSB.ToString());
			}

			#endregion
		}

		private void ApplyCalculations()
		{
			// WithBuilder needs these before any calculation is processed, because
			// DictionaryInitialize reads them the first time a placeholder is requested.
			this.mWithBuilder.SetColumns = this.mColumnsSet;
			this.mWithBuilder.SetRows = this.mRowsSet;
			this.mWithBuilder.SetContext = this.ContextContent;

			foreach (KeyValuePair<string, CalculationMDX> lKeyValuePair in this.Calculations)
			{
				CalculationMDX lCalc = lKeyValuePair.Value;

				string lMDX;

				// Dynamic calculations are format strings whose {0} gets the set named by
				// OverType. For a table with both axes the text is the columns placeholder * the
				// rows placeholder. An OverType outside the three cases leaves lOver null, which
				// string.Format writes as empty text.
				if (lCalc.IsDynamic)
				{
					string lOver = null;

					switch ((OverType)lCalc.OverType)
					{
						case OverType.otRows:
							lOver = this.mWithBuilder.DictionaryInitialize(SET_ROWS_NAME);
							break;
						case OverType.otColumns:
							lOver = this.mWithBuilder.DictionaryInitialize(SET_COLUMNS_NAME);
							break;
						case OverType.otTable:
							if (!string.IsNullOrEmpty(this.mColumnsSet) && !string.IsNullOrEmpty(this.mRowsSet))
							{
								lOver = string.Format("{0} * {1}", this.mWithBuilder.DictionaryInitialize(SET_COLUMNS_NAME), this.mWithBuilder.DictionaryInitialize(SET_ROWS_NAME));
							}
							else if (!string.IsNullOrEmpty(this.mColumnsSet))
							{
								lOver = this.mWithBuilder.DictionaryInitialize(SET_COLUMNS_NAME);
							}
							else
							{
								lOver = this.mWithBuilder.DictionaryInitialize(SET_ROWS_NAME);
							}
							break;
					}

					lMDX = string.Format(lCalc.MDX, lOver);
				}
				else if (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(lCalc.MDX))
				{
					// A static calculation containing dynamic-set tokens has each regex match
					// replaced through CalculationDynamicSetsReplacer; any other calculation is
					// used verbatim.
					lMDX = MDXBuilderBase.CalculationDynamicSetsRegex.Replace(lCalc.MDX, new MatchEvaluator(this.CalculationDynamicSetsReplacer));
				}
				else
				{
					lMDX = lCalc.MDX;
				}

				MDXBuilderBase.CalculationMDXAdd(this.mWithComponents, lKeyValuePair.Key, lMDX, lCalc, ServerVersion, FirstMeasure);
			}

			#region append context dictionary sets

			// Each context set is inserted at index 0, so all of them precede the calculations
			// that reference them, and they end up in reverse dictionary enumeration order.
			Dictionary<string, string> lContext = this.mWithBuilder.ContextDictionaryGet();

			if (lContext.Count > 0)
			{
				foreach (KeyValuePair<string, string> lPair in lContext)
				{
					this.mWithComponents.Insert(0, new WithComponent(WithComponentType.wkSet, lPair.Key, lPair.Value));
				}
			}

			#endregion
		}

		/// <summary>
		/// Crossjoins the sets of an axis's hierarchies, optionally skipping measures. For a later
		/// hierarchy whose SetInfo IsGenerate, the result so far is wrapped instead. Example A, B,
		/// then generating C: "Generate(A *\nB&lt;sep&gt;{A.CurrentMember} * {B.CurrentMember} *
		/// C)". Output is braced when more than one set was joined.
		/// </summary>
		private string OptionalMeasure(AxisKind aAxis, HierarchiesConfiguration aConfig, bool aIncludeMeasures, bool aVisualTotalsAllowed, out string aMeasureSet, out bool aMeasureFirst)
		{
			int lHierarchyIndex = 0;
			StringBuilder lResult = new StringBuilder();

			List<string> lIds = new List<string>();

			foreach (HierarchyConfiguration lHierarchyConfiguration in aConfig)
			{
				if (aIncludeMeasures || (lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures))
				{
					string lName = NameSet(aAxis, lHierarchyConfiguration.ID);

					object lSetInfoObject;
					// The set must already exist in mSets, so this only works after Initialize has
					// registered the axis sets.
					this.mSets.Find(lName, out lSetInfoObject);

					SetInfo lSetInfo = (SetInfo) lSetInfoObject;
					// Both are set before lSetInfo.Set is read below. The list is a copy of the
					// hierarchies already placed to the left, so later additions to lIds do not
					// change it.
					lSetInfo.GenerateAllowed = true;

					lSetInfo.GenerateHierarchyIDs = new List<string>(lIds);

					if (lSetInfo.Set != string.Empty)
					{
						lHierarchyIndex++;

						if (lHierarchyIndex > 1 && lSetInfo.IsGenerate)
						{
							StringBuilder lSB = new StringBuilder();

							lSB.Append("Generate(");
							lSB.Append(lResult.ToString());
							lSB.Append(TOOLTIPS_SEPARATOR);

							foreach (string lID in lIds)
							{
								lSB.Append("{");
								lSB.Append(lID);
								lSB.Append(".CurrentMember}");
								lSB.Append(" * ");
							}

							// VisualTotals wraps only non-measure sets, and only when the caller
							// allows it and the report enables it; AxisMDXCreate passes false for
							// the measure-free WithBuilder set.
							lSB.Append(aVisualTotalsAllowed && this.mPageConfig.ReportParameters.VisualTotals && 
								lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures ? 
								string.Format("{{VisualTotals({0})}}", lSetInfo.Set) : lSetInfo.Set);

							lSB.Append(")");

							lResult = lSB;
						}
						else
						{
							if (lHierarchyIndex > 1)
							{
								lResult.Append(" *");

								lResult.Append("\n");
							}

							lResult.Append(aVisualTotalsAllowed && this.mPageConfig.ReportParameters.VisualTotals && 
								lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures ? 
								string.Format("{{VisualTotals({0})}}", lSetInfo.Set) : lSetInfo.Set);
						}

						lIds.Add(lHierarchyConfiguration.ID);
					}
				}
			}

			// When measures were excluded, reports the first measures hierarchy's set and whether
			// it stood at position 0. Without any measures hierarchy aMeasureSet stays null.
			aMeasureSet = null;
			aMeasureFirst = false;

			if (!aIncludeMeasures)
			{
				int lIndex = 0;

				foreach (HierarchyConfiguration lHierarchyConfiguration in aConfig)
				{
					if (lHierarchyConfiguration.Kind == HierarchyKindEnum.hkMeasures)
					{
						string lName = NameSet(aAxis, lHierarchyConfiguration.ID);

						aMeasureSet = ((SetInfo) this.mSets[lName]).Set;
						break;
					}

					lIndex++;
				}

				aMeasureFirst = lIndex == 0;
			}

			if (lHierarchyIndex > 1)
			{
				return "{" + lResult.ToString() + "}";
			}
				
			return lResult.ToString();
		}

		/// <summary>
		/// Every continuation line gets two more tabs so nested sets line up inside the surrounding
		/// SELECT text.
		/// </summary>
		private static string Indentation(string aMDX)
		{
			return aMDX.Replace("\n", "\n\t\t");
		}

		/// <summary>
		/// Keeps overwriting with each non-measure ID, so the last one wins. Returns null for an
		/// empty list or one of measures only.
		/// </summary>
		private static string LastNonMeasureIDGet(HierarchiesConfiguration aHierarchies)
		{
			string lResult = null;

			foreach (HierarchyConfiguration lHierarchyConfig in aHierarchies)
			{
				if (lHierarchyConfig.Kind != HierarchyKindEnum.hkMeasures)
				{
					lResult = lHierarchyConfig.ID;
				}
			}

			return lResult;
		}

		/// <summary>
		/// All comparison-style functions map to Filter; any other value throws a fatal
		/// ExceptionMDXBuilder.
		/// </summary>
		private static string OperatorNameGet(AxisFilterFunctionEnum aFunction)
		{
			switch (aFunction)
			{
				case AxisFilterFunctionEnum.affTopCount:
					return "TopCount";
				case AxisFilterFunctionEnum.affBottomCount:
					return "BottomCount";
				case AxisFilterFunctionEnum.affTopSum:
					return "TopSum";
				case AxisFilterFunctionEnum.affBottomSum:
					return "BottomSum";
				case AxisFilterFunctionEnum.affTopPercent:
					return "TopPercent";
				case AxisFilterFunctionEnum.affBottomPercent:
					return "BottomPercent";
				case AxisFilterFunctionEnum.affFilterEqual:
				case AxisFilterFunctionEnum.affFilterNotEqual:
				case AxisFilterFunctionEnum.affFilterGreaterNotEqual:
				case AxisFilterFunctionEnum.affFilterGreater:
				case AxisFilterFunctionEnum.affFilterLessNotEqual:
				case AxisFilterFunctionEnum.affFilterLess:
				case AxisFilterFunctionEnum.affFilterBetween:
					return "Filter";
			}

			throw new ExceptionMDXBuilder("Filter " + aFunction.ToString() + " is not supported.", ExceptionKind.Fatal);
		}

		/// <summary>
		/// Example: fjtOr with L and R gives "Union(\nL,\nR)". FiltersMDXGet only reaches this when
		/// the join type is neither And nor After.
		/// </summary>
		private static string JoinMDXGet(string aLeft, string aRight, FilterJoinType aJoinType)
		{
			StringBuilder lStringBuilder = new StringBuilder();
			
			switch (aJoinType)
			{
				case FilterJoinType.fjtAnd:
					lStringBuilder.Append("Intersect(");
					break;
				case FilterJoinType.fjtOr:
					lStringBuilder.Append("Union(");
					break;
				case FilterJoinType.fjtExcept:
					lStringBuilder.Append("Except(");
					break;
			}

			lStringBuilder.Append("\n");

			lStringBuilder.Append(aLeft);

			lStringBuilder.Append(",");
			lStringBuilder.Append("\n");

			lStringBuilder.Append(aRight);

			lStringBuilder.Append(")");

			return lStringBuilder.ToString();
		}

		/// <summary>
		/// Visual filters call the function on the input set, naming it with AS when aWithSetName
		/// is given. Count/Sum/Percent then pass Parameter1 and the value tuple from
		/// FilteredHierarchiesMDXGet; Between gives "p1&lt;=tuple AND tuple&lt;=p2". MDX filters
		/// substitute the input for "&lt;&lt;SET&gt;&gt;".
		/// </summary>
		private string FilterMDXGet(AxisKind aAxis, int aIndex, AxisFilterConfiguration aFilterConfig, string aInSetMDX, string aWithSetName)
		{
			string lMDX = string.Empty;

			StringBuilder lFilter = new StringBuilder();

			if (aFilterConfig.Kind == AxisFilterKindEnum.afkVisual)
			{
				lFilter.Append(OperatorNameGet(aFilterConfig.Function));

				lFilter.Append("(");

				lFilter.Append("\n");

				lFilter.Append(aInSetMDX);

				if (!string.IsNullOrEmpty(aWithSetName))
				{
					lFilter.Append(" AS ");
					lFilter.Append(aWithSetName);
				}

				lFilter.Append(TOOLTIPS_SEPARATOR);

				lFilter.Append("\n");

				// Invariant culture keeps a dot as the decimal separator whatever the thread
				// culture, since the numbers go straight into MDX text.
				string lParameter1 = aFilterConfig.Parameter1.ToString(System.Globalization.CultureInfo.InvariantCulture);
				string lParameter2 = aFilterConfig.Parameter2.ToString(System.Globalization.CultureInfo.InvariantCulture);

				// Building the tuple can append WITH members to mWithComponents as a side effect.
				string lListMDX = this.FilteredHierarchiesMDXGet(aAxis, true, aIndex, aFilterConfig.Hierarchies, aFilterConfig.Measure);

				switch (aFilterConfig.Function)
				{
					case AxisFilterFunctionEnum.affTopCount:
					case AxisFilterFunctionEnum.affBottomCount:
					case AxisFilterFunctionEnum.affTopSum:
					case AxisFilterFunctionEnum.affBottomSum:
					case AxisFilterFunctionEnum.affTopPercent:
					case AxisFilterFunctionEnum.affBottomPercent:
						lFilter.Append(lParameter1);
						lFilter.Append(TOOLTIPS_SEPARATOR);
						lFilter.Append(lListMDX);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterEqual:
						lFilter.Append(lParameter1);
						lFilter.Append("=");
						lFilter.Append(lListMDX);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterNotEqual:
						lFilter.Append(lParameter1);
						lFilter.Append("<>");
						lFilter.Append(lListMDX);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterGreaterNotEqual:
						lFilter.Append(lParameter1);
						lFilter.Append("<");
						lFilter.Append(lListMDX);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterGreater:
						lFilter.Append(lParameter1);
						lFilter.Append("<=");
						lFilter.Append(lListMDX);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterLessNotEqual:
						lFilter.Append(lListMDX);
						lFilter.Append("<");
						lFilter.Append(lParameter1);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterLess:
						lFilter.Append(lListMDX);
						lFilter.Append("<=");
						lFilter.Append(lParameter1);
						lFilter.Append(")");
						break;
					case AxisFilterFunctionEnum.affFilterBetween:
						lFilter.Append(lParameter1);
						lFilter.Append("<=");
						lFilter.Append(lListMDX);
						lFilter.Append(" AND ");
						lFilter.Append(lListMDX);
						lFilter.Append("<=");
						lFilter.Append(lParameter2);
						lFilter.Append(")");
						break;
				}

				lFilter.Append("\n");

				lMDX = lFilter.ToString();
			}
			else if (aFilterConfig.Kind == AxisFilterKindEnum.afkMDX)
			{
				lMDX = "{" + aFilterConfig.MDX.Replace("<<SET>>", aInSetMDX) + "}";
			}

			// The hide method turns the kept set into the removed one:
			// "{EXCEPT(<input><sep><filtered>)}".
			if (aFilterConfig.Method == AxisFilterMethodEnum.afmHide)
			{
				lMDX = "{EXCEPT(" + aInSetMDX + TOOLTIPS_SEPARATOR + lMDX + ")}";
			}

			return lMDX;
		}

		/// <summary>
		/// A single filter, or several joined by AND or AFTER, are chained so each filters the
		/// previous output. For OR or EXCEPT, the first filter names its input inline as
		/// [SET_&lt;axis&gt;_FILTER]. The later filters run on that named input and are joined left
		/// to right, as in Union(Union(F1, F2), F3).
		/// </summary>
		private string FiltersMDXGet(string aInSetMDX, AxisFiltersConfiguration aAxisFilters, AxisKind aAxis)
		{
			// Missing input or no filters returns the input unchanged.
			if (string.IsNullOrEmpty(aInSetMDX))
			{
				return aInSetMDX;
			}

			if (aAxisFilters.Count <= 0)
			{
				return aInSetMDX;
			}

			if (aAxisFilters.Count == 1 || aAxisFilters.JoinType == FilterJoinType.fjtAnd || aAxisFilters.JoinType == FilterJoinType.fjtAfter)
			{
				int lIndex = 0;
				foreach (AxisFilterConfiguration lFilterConfig in aAxisFilters)
				{
					aInSetMDX = this.FilterMDXGet(aAxis, lIndex++, lFilterConfig, aInSetMDX, null);
				}
			}
			else
			{
				string lWithSet = "[SET_" + mAxisName[(int) aAxis] + "_FILTER]";

				// Filter 0 carries the alias; every later filter uses the alias as input, and each
				// growing join is re-indented by turning newlines into ENTER_TAB.
				aInSetMDX = this.FilterMDXGet(aAxis, 0, aAxisFilters[0], aInSetMDX, lWithSet);

				for (int i = 1; i < aAxisFilters.Count; i++)
				{
					aInSetMDX = MDXBuilder.JoinMDXGet(aInSetMDX, 
						FilterMDXGet(aAxis, i, aAxisFilters[i], lWithSet, null), aAxisFilters.JoinType).Replace("\n", ENTER_TAB);
				}
			}

			return aInSetMDX;
		}

		/// <summary>
		/// Builds the value tuple "(member, ..., measure)" for a filter or sort order. A tree
		/// selection with one element and no filter appears inline; other selections become WITH
		/// members or sets added to mWithComponents. Callers must therefore run before the WITH
		/// text is assembled.
		/// </summary>
		private string FilteredHierarchiesMDXGet(AxisKind aAxis, bool aIsFilter, int aIndex, HierarchiesConfiguration aHierarchies, string aMeasure)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("(");

			int lCount = 0;
			ArrayList lIds = new ArrayList();
			bool lHasMeasures = false;

			foreach (HierarchyConfiguration lHierarchyConfiguration in aHierarchies)
			{
				// An exact "[Measures]" ID means the tuple already carries a measure, so no
				// fallback measure is appended.
				if (lHierarchyConfiguration.ID == "[Measures]")
				{
					lHasMeasures = true;
				}

				string lName = aIsFilter ? NameFilter(aAxis, aIndex, lHierarchyConfiguration.ID) : NameSortOrder(aAxis, aIndex, lHierarchyConfiguration.ID);

				SetInfo lSetInfo = (SetInfo) this.mSets[lName];

				string lSetMember = lHierarchyConfiguration.ID + ".[" + 
					(aIsFilter ? NameFilterMember(aAxis, aIndex, lHierarchyConfiguration.ID) : NameSortOrderMember(aAxis, aIndex, lHierarchyConfiguration.ID)) + "]";

				string lMember = string.Empty;

				if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skTree)
				{
					lMember = lSetInfo.AggregateMember;

					if (lSetInfo.AggregateMemberElementsCount > 1 || lSetInfo.HierarchyConfiguration.Filter != null)
					{
						this.mWithComponents.Add(new WithComponent(WithComponentType.wkMember, lSetMember, lMember, false));

						lMember = lSetMember;
					}
				}
				else if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
				{
					if (lSetInfo.Set != string.Empty)
					{
						this.mWithComponents.Add(new WithComponent(WithComponentType.wkMember, lSetMember, AggregateMemberPlainBuild(lSetInfo.Set), false));

						lMember = lSetMember;
					}
				}
				else if (lSetInfo.Set != string.Empty)
				{
					this.mWithComponents.Add(new WithComponent(WithComponentType.wkSet, lName, lSetInfo.Set));
					this.mWithComponents.Add(new WithComponent(WithComponentType.wkMember, lSetMember, AggregateMemberStupidBuild(lName, lHierarchyConfiguration.ID), false));

					lMember = lSetMember;
				}

				if (lMember != string.Empty)
				{
					if (lCount++ > 0)
					{
						lSB.Append(",");
					}

					lSB.Append(lMember);

					lIds.Add(lHierarchyConfiguration.ID);
				}
			}

			HierarchiesConfiguration lAxisHierarchies;

			if (aAxis == AxisKind.akColumns)
			{
				lAxisHierarchies = this.mPageConfig.Columns.Hierarchies;
			}
			else
			{
				lAxisHierarchies = this.mPageConfig.Rows.Hierarchies;
			}

			// For sort orders only, a [Measures] hierarchy on the axis that is not already in the
			// tuple contributes [Measures].CurrentMember, so each position sorts by its own
			// measure.
			if (!aIsFilter)
			{
				foreach (HierarchyConfiguration lHierarchyConfiguration in lAxisHierarchies)
				{
					if (lHierarchyConfiguration.ID == "[Measures]" && !lIds.Contains(lHierarchyConfiguration.ID))
					{
						lHasMeasures = true;

						if (lCount++ > 0)
						{
							lSB.Append(",");
						}

						lSB.Append(lHierarchyConfiguration.ID);
						lSB.Append(".CurrentMember");
						break;
					}
				}
			}

			// Fallback chain: aMeasure, then FirstMeasure, then MEASURE_DEFAULT. Example: a sort
			// with no measure anywhere on the page ends the tuple with MEASURE_DEFAULT.
			if (!lHasMeasures)
			{
				if (lCount > 0)
				{
					lSB.Append(",");
				}

				lSB.Append(!string.IsNullOrEmpty(aMeasure) ? aMeasure : !string.IsNullOrEmpty(FirstMeasure) ? FirstMeasure : MEASURE_DEFAULT);
			}

			lSB.Append(")");

			return lSB.ToString();
		}

		/// <summary>
		/// Registers key-range preparation queries for one axis's hierarchies under their NameSet
		/// names.
		/// </summary>
		private void WithInitialize(IDictionary<string, string> aWithNamedSets, AxisKind aAxis, HierarchiesConfiguration aHierarchies)
		{
			foreach (HierarchyConfiguration lHierarchyConfigurationT in aHierarchies)
			{
				this.WithSetAdd(aWithNamedSets, lHierarchyConfigurationT, NameSet(aAxis, lHierarchyConfigurationT.ID));
			}
		}

		private void WithInitialize(IDictionary<string, string> aWithNamedSets, AxisKind aAxis, AxisFiltersConfiguration aFilters)
		{
			int lIndex = 0;

			foreach (AxisFilterConfiguration lFilterConfig in aFilters)
			{
				if (lFilterConfig.Kind == AxisFilterKindEnum.afkVisual)
				{
					foreach (HierarchyConfiguration lHierarchyConfigurationT in lFilterConfig.Hierarchies)
					{
						this.WithSetAdd(aWithNamedSets, lHierarchyConfigurationT, NameFilter(aAxis, lIndex, lHierarchyConfigurationT.ID));
					}
				}

				lIndex++;
			}
		}

		/// <summary>
		/// Adds a preparation query for the hierarchy itself when it is a key range, and for
		/// key-range hierarchies inside filter conditions or sort orders that override context.
		/// lConditionIndex advances only for overriding conditions, while group and sort indexes
		/// count every entry; generated names depend on this. A repeated name makes Dictionary.Add
		/// throw.
		/// </summary>
		private void WithSetAdd(IDictionary<string, string> aWithNamedSets, HierarchyConfiguration aHierarchyConfiguration, string aName)
		{
			if (aHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
			{
				aWithNamedSets.Add(aName, SetInfoBase.KeyRangePrepareMDXGet(this.CubeWithBrackets, aHierarchyConfiguration.ID, aHierarchyConfiguration.SelectionKeyRange));
			}

			if (aHierarchyConfiguration.Filter != null)
			{
				int lGroupIndex = 0;

				foreach (FilterGroupClass lFilterGroup in aHierarchyConfiguration.Filter.Groups.Values)
				{
					int lConditionIndex = 0;

					foreach (FilterConditionClass lCondition in lFilterGroup.Conditions.Values)
					{
						if (lCondition.ContextIsOverridden())
						{
							HierarchiesConfiguration lHierarchies = new HierarchiesConfiguration(lCondition.HierarchiesData.FirstChild);

							foreach (HierarchyConfiguration lHierarchyConfiguration in lHierarchies)
							{
								if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
								{
									aWithNamedSets.Add(this.NameSetFromInternalFilterBuild(aName, lGroupIndex, lConditionIndex, lHierarchyConfiguration.ID), SetInfoBase.KeyRangePrepareMDXGet(this.CubeWithBrackets, lHierarchyConfiguration.ID, lHierarchyConfiguration.SelectionKeyRange));
								}
							}

							lConditionIndex++;
						}
					}

					lGroupIndex++;
				}
			}

			if (aHierarchyConfiguration.Sorting != null)
			{
				int lSortOrderIndex = 0;

				foreach (SortOrderClass lSortOrder in aHierarchyConfiguration.Sorting.SortOrders.Values)
				{
					if (lSortOrder.ContextIsOverridden())
					{
						HierarchiesConfiguration lHierarchies = new HierarchiesConfiguration(lSortOrder.HierarchiesData.FirstChild);

						foreach (HierarchyConfiguration lHierarchyConfiguration in lHierarchies)
						{
							if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
							{
								aWithNamedSets.Add(this.NameSortOrderFromInternalBuild(aName, lSortOrderIndex, lHierarchyConfiguration.ID), SetInfoBase.KeyRangePrepareMDXGet(this.CubeWithBrackets, lHierarchyConfiguration.ID, lHierarchyConfiguration.SelectionKeyRange));
							}
						}
					}

					lSortOrderIndex++;
				}
			}
		}

		private void WithInitialize(IDictionary<string, string> aWithNamedSets, AxisKind aAxis, AxisSortOrdersConfiguration aSortOrders)
		{
			int lIndex = 0;

			foreach (AxisSortOrderConfiguration lSortOrdersConfig in aSortOrders)
			{
				if (lSortOrdersConfig.Kind == AxisSortOrderKindEnum.asokVisual)
				{
					foreach (HierarchyConfiguration lHierarchyConfigurationT in lSortOrdersConfig.Hierarchies)
					{
						this.WithSetAdd(aWithNamedSets, lHierarchyConfigurationT, NameSortOrder(aAxis, lIndex, lHierarchyConfigurationT.ID));
					}
				}

				lIndex++;
			}
		}

		/// <summary>
		/// Pattern MEMBER_&lt;axis&gt;_AXIS_&lt;stripped ID&gt;; the filter and order variants
		/// below insert _FILTER_&lt;n&gt;_ or _ORDER_&lt;n&gt;_ instead of _AXIS_.
		/// </summary>
		private string NameMember(AxisKind aAxisKind, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("MEMBER_");

			lSB.Append(mAxisName[(int) aAxisKind]);

			lSB.Append("_AXIS_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		private string NameFilterMember(AxisKind aAxisKind, int aFilterIndex, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("MEMBER_");

			lSB.Append(mAxisName[(int) aAxisKind]);

			lSB.Append("_FILTER_");

			lSB.Append(aFilterIndex.ToString());

			lSB.Append("_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		private string NameSortOrderMember(AxisKind aAxisKind, int aSortOrderIndex, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("MEMBER_");

			lSB.Append(mAxisName[(int) aAxisKind]);

			lSB.Append("_ORDER_");

			lSB.Append(aSortOrderIndex.ToString());

			lSB.Append("_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		private string NameSet(AxisKind aAxisKind, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("SET_");

			lSB.Append(mAxisName[(int) aAxisKind]);

			lSB.Append("_AXIS_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		/// <summary>
		/// Appends _SORTORDER_&lt;index&gt;_HIERARCHY_&lt;stripped ID&gt; to the owning set name,
		/// tying the name to the sort order's position in Sorting.SortOrders.
		/// </summary>
		private string NameSortOrderFromInternalBuild(string aName, int aSortOrderIndex, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append(aName);

			lSB.Append("_SORTORDER_");

			lSB.Append(aSortOrderIndex);

			lSB.Append("_HIERARCHY_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		private string NameFilter(AxisKind aAxisKind, int aFilterIndex, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("SET_");

			lSB.Append(mAxisName[(int) aAxisKind]);

			lSB.Append("_FILTER_");

			lSB.Append(aFilterIndex.ToString());
			
			lSB.Append("_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		private string NameSortOrder(AxisKind aAxisKind, int aSortOrderIndex, string aHierarchyID)
		{
			StringBuilder lSB = new StringBuilder();

			lSB.Append("SET_");

			lSB.Append(mAxisName[(int) aAxisKind]);

			lSB.Append("_ORDER_");

			lSB.Append(aSortOrderIndex.ToString());
			
			lSB.Append("_");

			lSB.Append(NameHierarchyStrippedGet(aHierarchyID));

			return lSB.ToString();
		}

		/// <summary>
		/// Returns empty text when the selection has no set. Otherwise: a WITH section (the page
		/// WITH for IsSet, else calculations only), a ChildrenCount measure, the set ON COLUMNS and
		/// ChildrenCount ON ROWS from the cube, without WHERE.
		/// </summary>
		private string SetInfoMDXGetChildrenCountsFullyExpanded(AxisKind aAxis, HierarchyConfiguration aConfig, string aFromCube)
		{
			StringBuilder lChildrenCounts = new StringBuilder();

			string lName = NameSet(aAxis, aConfig.ID);

			SetInfo lSetInfo = (SetInfo) this.mSets[lName];

			string lChildrenCountsSet;

			if (aConfig.SelectionKind == HierarchySelectionKindEnum.skTree)
			{
				// Tree selections count over ChildrenCountsSet; every other kind uses the
				// unfiltered set.
				lChildrenCountsSet = lSetInfo.ChildrenCountsSet;
			}
			else
			{
				lChildrenCountsSet = lSetInfo.SetNotFiltered;
			}

			if (lChildrenCountsSet != string.Empty)
			{
				if (aConfig.IsSet)
				{
					if (!string.IsNullOrEmpty(this.mMDXWithComponents))
					{
						lChildrenCounts.Append(this.mMDXWithComponents);
					}
					else
					{
						lChildrenCounts.Append("WITH");
						lChildrenCounts.Append("\n");
					}
				}
				else
				{
					lChildrenCounts.Append("WITH");
					lChildrenCounts.Append("\n");

					string lCalc = MDXBuilderBase.CalculationsMDXGet(Calculations, ServerVersion, FirstMeasure);

					if (!string.IsNullOrEmpty(lCalc))
					{
						lChildrenCounts.Append(lCalc);
					}
				}

				// Parent-child hierarchies whose LeafLevelNumberGet() is above 3 take this
				// S/R/C/PC route. ChildrenCount is 1 when the current member is in PC, the parents
				// of C, and 0 otherwise.
				if (aConfig.IsParentChild && aConfig.LeafLevelNumberGet() > 3)
				{
					lChildrenCounts.Append("SET S AS '");
					lChildrenCounts.Append(lChildrenCountsSet);
					lChildrenCounts.Append("'");
					lChildrenCounts.Append("\n");

					lChildrenCounts.Append("SET R AS 'Generate(S, {S.Current.FirstSibling})'");
					lChildrenCounts.Append("\n");

					lChildrenCounts.Append("SET C AS 'Generate(S, Head(Descendants(S.Current, 1), 1)) + {Generate(R, R.Current.Hierarchy.Levels(R.Current.LEVEL_NUMBER + 1).AllMembers - R.Current.Hierarchy.Levels(R.Current.LEVEL_NUMBER + 1).Members)}'");
					lChildrenCounts.Append("\n");

					lChildrenCounts.Append("SET PC AS 'Generate(C, {C.Current.Parent})'");
					lChildrenCounts.Append("\n");

					lChildrenCounts.Append("MEMBER [Measures].[ChildrenCount] AS 'Intersect({");
					lChildrenCounts.Append(aConfig.ID);
					lChildrenCounts.Append(".CurrentMember}, PC).Count'");
					lChildrenCounts.Append("\n");

					// select

					lChildrenCounts.Append("SELECT");
					lChildrenCounts.Append("\n");
				
					lChildrenCounts.Append("\t");

					lChildrenCounts.Append("{S} ON COLUMNS,");
				}
				else
				{
					lChildrenCounts.Append(MDXBuilderBase.MeasureChildrenCountGet(aConfig.ID));

					// select

					lChildrenCounts.Append("SELECT");
					lChildrenCounts.Append("\n");
				
					lChildrenCounts.Append("\t");

					lChildrenCounts.Append(lChildrenCountsSet);

					lChildrenCounts.Append(" ON COLUMNS,");
				}

				lChildrenCounts.Append("\n");
				
				lChildrenCounts.Append("\t");

				lChildrenCounts.Append("{[Measures].[ChildrenCount]} ON ROWS");
			
				lChildrenCounts.Append("\n");

				lChildrenCounts.Append("FROM ");

				lChildrenCounts.Append(aFromCube);
			}

			return lChildrenCounts.ToString();
		}

		/// <summary>
		/// Returns null for measures. IsSet hierarchies go through ParentSetBuild with the page
		/// WITH and WHERE. Trees select ParentSet directly. Key ranges qualify only when
		/// parent-child levels exist or TopVisibleLevel differs from the key-range level.
		/// </summary>
		private string SetInfoMDXGetParentMembers(AxisKind aAxis, HierarchyConfiguration aConfig, string aFromCube)
		{
			if (aConfig.Kind == HierarchyKindEnum.hkMeasures)
			{
				return null;
			}

			string lName = NameSet(aAxis, aConfig.ID);

			SetInfo lSetInfo = (SetInfo) this.mSets[lName];

			if (aConfig.IsSet)
			{
				return ParentSetBuild(lSetInfo.SetNotFiltered, aFromCube, true);
			}

			string lParentSet;

			switch (aConfig.SelectionKind)
			{
				case HierarchySelectionKindEnum.skTree:
					lParentSet = lSetInfo.ParentSet;

					if (!string.IsNullOrEmpty(lParentSet))
					{
						StringBuilder lSB = new StringBuilder();

						lSB.Append("SELECT");

						lSB.Append(ENTER_TAB);

						lSB.Append(lParentSet);

						lSB.Append(" DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON COLUMNS,");

						lSB.Append(ENTER_TAB);

						lSB.Append("{} ON ROWS");

						lSB.Append("\n");

						lSB.Append("FROM ");

						lSB.Append(aFromCube);

						return lSB.ToString();
					}
					break;
				case HierarchySelectionKindEnum.skKeyRange:
					if (aConfig.SelectionKeyRange.ParentChildLevels != null && aConfig.SelectionKeyRange.ParentChildLevels.Count > 0 || 
						!string.IsNullOrEmpty(aConfig.TopVisibleLevel) && aConfig.TopVisibleLevel != aConfig.SelectionKeyRange.LevelID)
					{
						lParentSet = lSetInfo.ParentSetKeyRange;

						if (!string.IsNullOrEmpty(lParentSet))
						{
							return ParentSetBuild(lParentSet, aFromCube, false);
						}
					}
					break;
			}

			return null;
		}

		/// <summary>
		/// Selects every strict ancestor of each set member via Generate(Except(Ascendants(...))).
		/// With calculations it reuses the page WITH and mMDXFromAndWhere so the slice applies;
		/// otherwise it takes calculations only and a plain FROM.
		/// </summary>
		private string ParentSetBuild(string aParentSetMDX, string aFromCube, bool aIncludeCalculations)
		{
			StringBuilder lStringBuilder = new StringBuilder();

			if (aIncludeCalculations)
			{
				if (!string.IsNullOrEmpty(this.mMDXWithComponents))
				{
					lStringBuilder.Append(this.mMDXWithComponents);
				}
				else
				{
					lStringBuilder.Append("WITH");
					lStringBuilder.Append("\n");
				}
			}
			else
			{
				lStringBuilder.Append("WITH");
				lStringBuilder.Append("\n");

				string lCalc = MDXBuilderBase.CalculationsMDXGet(Calculations, ServerVersion, FirstMeasure);

				if (!string.IsNullOrEmpty(lCalc))
				{
					lStringBuilder.Append(lCalc);
				}
			}

			lStringBuilder.Append("SET THE_SET AS '");
			// The set sits inside a single-quoted SET definition, so each quote is doubled: a
			// member written O'Brien becomes O''Brien.
			lStringBuilder.Append(aParentSetMDX.Replace("'", "''"));
			lStringBuilder.Append("'");
			lStringBuilder.Append("\n");

			lStringBuilder.Append("SELECT");

			lStringBuilder.Append(ENTER_TAB);

			lStringBuilder.Append("{");

			lStringBuilder.Append("Generate(THE_SET, Except(Ascendants(THE_SET.CurrentMember), {THE_SET.CurrentMember}))");

			lStringBuilder.Append("} DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY ON COLUMNS,");

			lStringBuilder.Append(ENTER_TAB);

			lStringBuilder.Append("{} ON ROWS");

			lStringBuilder.Append("\n");

			if (aIncludeCalculations)
			{
				lStringBuilder.Append(this.mMDXFromAndWhere);
			}
			else
			{
				lStringBuilder.Append("FROM ");
				lStringBuilder.Append(aFromCube);
			}

			return lStringBuilder.ToString();
		}

		/// <summary>
		/// Mirrors AxisMDXCreate without sort orders or the measure-free output. Measures are
		/// included inline only when the axis has no filters; otherwise the measure set is
		/// crossjoined after filtering, on the side where it was configured.
		/// </summary>
		private string AxisAggregateMDXGet(AxisConfiguration aAxis, AxisKind aAxisKind)
		{
			if (aAxis.Hierarchies.Count == 0)
			{
				return string.Empty;
			}

			string lMeasureSetMDX;
			bool lMeasureFirst;

			bool lIncludeMeasures = aAxis.Filters.Count == 0;

			string lResult = this.OptionalMeasure(aAxisKind, aAxis.Hierarchies, lIncludeMeasures, true, out lMeasureSetMDX, out lMeasureFirst);

			if (string.IsNullOrEmpty(lResult) && string.IsNullOrEmpty(lMeasureSetMDX))
			{
				return string.Empty;
			}

			if (!string.IsNullOrEmpty(lResult))
			{
				lResult = this.FiltersMDXGet(lResult, aAxis.Filters, aAxisKind);
			}

			if (!lIncludeMeasures && !string.IsNullOrEmpty(lMeasureSetMDX))
			{
				if (!string.IsNullOrEmpty(lResult))
				{
					lResult = "{" + (lMeasureFirst ? lMeasureSetMDX + " * " + lResult : lResult + " * " + lMeasureSetMDX) + "}";
				}
				else
				{
					lResult = lMeasureSetMDX;
				}
			}

			return lResult;
		}

		/// <summary>
		/// With aNonEmpty the indented set is wrapped in NonEmptyCrossjoin(...); otherwise it is
		/// only indented.
		/// </summary>
		private static string TupleBuild(string aInTupleMDX, bool aNonEmpty)
		{
			StringBuilder lStringBuilder = new StringBuilder();

			if (aNonEmpty)
			{
				lStringBuilder.Append("NonEmptyCrossjoin(");

				lStringBuilder.Append("\n\t\t");
			}

			lStringBuilder.Append(MDXBuilder.Indentation(aInTupleMDX));

			if (aNonEmpty)
			{
				lStringBuilder.Append(ENTER_TAB);
				lStringBuilder.Append(")");
			}

			return lStringBuilder.ToString();
		}

		/// <summary>
		/// Produces "NonEmpty(&lt;first&gt; AS [Axis1], &lt;second&gt; AS [Axis2]) * [Axis2]"; the
		/// caller puts the axis that hides empties first.
		/// </summary>
		private static string TuplesBuild(string aColumnsTupleMDX, string aRowsTupleMDX)
		{
			StringBuilder lStringBuilder = new StringBuilder();

			lStringBuilder.Append("NonEmpty(");
			
			lStringBuilder.Append("\n\t\t");
			lStringBuilder.Append(MDXBuilder.Indentation(aColumnsTupleMDX));
			lStringBuilder.Append(" AS [Axis1]");

			lStringBuilder.Append(",");
			
			lStringBuilder.Append("\n\t\t");
			lStringBuilder.Append(MDXBuilder.Indentation(aRowsTupleMDX));
			lStringBuilder.Append(" AS [Axis2]");

			lStringBuilder.Append(ENTER_TAB);
			
			lStringBuilder.Append(")");

			lStringBuilder.Append(" * [Axis2]");

			return lStringBuilder.ToString();
		}

		/// <summary>
		/// Property names are split on commas and sorted so repeats sit next to each other and get
		/// skipped, along with "[]". Example "B,A,B" on [X] gives ", [X].[A], [X].[B]".
		/// </summary>
		private static void HierarchyCodeAppend(StringBuilder aStringBuilder, HierarchiesConfiguration aHierarchies)
		{
			aStringBuilder.Append(" DIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY");

			foreach (HierarchyConfiguration lHierarchyConfiguration in aHierarchies)
			{
				if (!string.IsNullOrEmpty(lHierarchyConfiguration.PropertyToShow))
				{
					string[] lPropertiesSplitted = lHierarchyConfiguration.PropertyToShow.Split(new string[] {","}, StringSplitOptions.RemoveEmptyEntries);
					Array.Sort(lPropertiesSplitted);

					string lSaved = string.Empty;

					foreach (string lProperty in lPropertiesSplitted)
					{
						if (lProperty != lSaved && lProperty != "[]")
						{
							aStringBuilder.Append(",");
							aStringBuilder.Append(" ");
							aStringBuilder.Append(lHierarchyConfiguration.ID);
							aStringBuilder.Append(".[");
							aStringBuilder.Append(lProperty);
							aStringBuilder.Append("]");

							lSaved = lProperty;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gives "{ORDER(&lt;set&gt;&lt;sep&gt;&lt;value&gt;&lt;sep&gt;&lt;method&gt;)}". A visual
		/// sort uses the tuple from FilteredHierarchiesMDXGet, an MDX sort its own tuple, and the
		/// method name loses its enum prefix through StringUtils.
		/// </summary>
		private string OrderMDXGet(AxisKind aAxisKind, int aOrderIndex, AxisSortOrderConfiguration aOrderConfig, string aInSetMDX)
		{
			StringBuilder lOrder = new StringBuilder();

			lOrder.Append("{ORDER(");

			lOrder.Append(aInSetMDX);

			lOrder.Append(TOOLTIPS_SEPARATOR);

			switch (aOrderConfig.Kind)
			{
				case AxisSortOrderKindEnum.asokVisual:
					lOrder.Append(this.FilteredHierarchiesMDXGet(aAxisKind, false, aOrderIndex, aOrderConfig.Hierarchies, null));
					break;
				case AxisSortOrderKindEnum.asokMDX:
					lOrder.Append(aOrderConfig.MDXTuple);
					break;
			}

			lOrder.Append(TOOLTIPS_SEPARATOR);

			lOrder.Append(StringUtils.EnumValuePrefixDelete(aOrderConfig.Method.ToString()));
			lOrder.Append(")}");

			return lOrder.ToString();
		}

		/// <summary>
		/// Puts every column and row tuple on COLUMNS for the grid query. One axis alone goes
		/// through TupleBuild. Both hidden use NonEmptyCrossjoin. One hidden on as2005 uses
		/// TuplesBuild with the hidden axis first. Otherwise it is a plain crossjoin. mSets and
		/// mWhereComponents must already be filled by Initialize.
		/// </summary>
		private string SelectMDXGetAggregate()
		{
			string lAxisAggregateSetColumns = this.AxisAggregateMDXGet(this.mPageConfig.Columns, AxisKind.akColumns);			
			string lAxisAggregateSetRows = this.AxisAggregateMDXGet(this.mPageConfig.Rows, AxisKind.akRows);

			bool lHideEmptyColumns = this.mPageConfig.ReportParameters.HideEmptyColumns;
			bool lHideEmptyRows = this.mPageConfig.ReportParameters.HideEmptyRows;

			StringBuilder lSelect = new StringBuilder();

			lSelect.Append("SELECT");
			lSelect.Append("\n");

			lSelect.Append("{");
			lSelect.Append(ENTER_TAB);

			if (string.IsNullOrEmpty(lAxisAggregateSetColumns))
			{
				lSelect.Append(MDXBuilder.TupleBuild(lAxisAggregateSetRows, lHideEmptyRows));
			}
			else if (string.IsNullOrEmpty(lAxisAggregateSetRows))
			{
				lSelect.Append(MDXBuilder.TupleBuild(lAxisAggregateSetColumns, lHideEmptyColumns));
			}
			else if (lHideEmptyColumns && lHideEmptyRows)
			{
				lSelect.Append("NonEmptyCrossjoin(");

				lSelect.Append("\n\t\t");	
				lSelect.Append(MDXBuilder.Indentation(lAxisAggregateSetColumns));
				lSelect.Append(",");

				lSelect.Append("\n\t\t");
				lSelect.Append(MDXBuilder.Indentation(lAxisAggregateSetRows));
				lSelect.Append(ENTER_TAB);

				lSelect.Append(")");
			}
			else if (lHideEmptyColumns && ServerVersion == ASServerVersion.as2005)
			{
				lSelect.Append(MDXBuilder.TuplesBuild(lAxisAggregateSetColumns, lAxisAggregateSetRows));
			}
			else if (lHideEmptyRows && ServerVersion == ASServerVersion.as2005)
			{
				lSelect.Append(MDXBuilder.TuplesBuild(lAxisAggregateSetRows, lAxisAggregateSetColumns));
			}
			else
			{
				lSelect.Append(MDXBuilder.Indentation(lAxisAggregateSetColumns));

				lSelect.Append(ENTER_TAB);

				lSelect.Append(" * ");

				lSelect.Append(ENTER_TAB);

				lSelect.Append(MDXBuilder.Indentation(lAxisAggregateSetRows));
			}

			lSelect.Append("\n");

			lSelect.Append("} ON COLUMNS");

			lSelect.Append("\n");

			lSelect.Append(MDXBuilderBase.MDXFromAndWhereGet(this.mWhereComponents, this.CubeWithBrackets, ServerVersion, true, this.SubSelect));

			return lSelect.ToString();
		}

		/// <summary>
		/// First builds the measure-free set for WithBuilder, then the real axis. The second
		/// OptionalMeasure call overwrites lMeasureSet and lMeasureFirst. Filters, the measure
		/// crossjoin and the unsorted output follow; each sort order then wraps the previous
		/// result, so the last one in the list is outermost.
		/// </summary>
		private string AxisMDXCreate(AxisConfiguration aConfig, AxisKind aAxisKind, out string aAxisMDXNotSorted, out string aAxisSet)
		{
			aAxisMDXNotSorted = string.Empty;
			aAxisSet = string.Empty;

			if (aConfig.Hierarchies.Count == 0)
			{
				return string.Empty;
			}

			string lMeasureSet;
			bool lMeasureFirst;

			bool lIncludeMeasures = aConfig.Filters.Count == 0;

			aAxisSet = this.OptionalMeasure(aAxisKind, aConfig.Hierarchies, false, false, out lMeasureSet, out lMeasureFirst);
			string lAxisMDX = this.OptionalMeasure(aAxisKind, aConfig.Hierarchies, lIncludeMeasures, true, out lMeasureSet, out lMeasureFirst);
			
			if (string.IsNullOrEmpty(lAxisMDX) && string.IsNullOrEmpty(lMeasureSet))
			{
				return string.Empty;
			}

			if (!string.IsNullOrEmpty(lAxisMDX))
			{
				lAxisMDX = this.FiltersMDXGet(lAxisMDX, aConfig.Filters, aAxisKind);
			}

			if (!lIncludeMeasures && !string.IsNullOrEmpty(lMeasureSet))
			{
				if (!string.IsNullOrEmpty(lAxisMDX))
				{
					lAxisMDX = "{" + (lMeasureFirst ? lMeasureSet + " * " + lAxisMDX : 
						lAxisMDX + " * " + lMeasureSet) + "}";
				}
				else
				{
					lAxisMDX = lMeasureSet;
				}
			}

			aAxisMDXNotSorted = lAxisMDX;

			int lIndex = 0;

			foreach (AxisSortOrderConfiguration lSortOrders in aConfig.SortOrders)
			{
				lAxisMDX = this.OrderMDXGet(aAxisKind, lIndex++, lSortOrders, lAxisMDX);
			}

			return lAxisMDX;
		}

		/// <summary>
		/// Turns slice selections into WHERE components. In action mode, a tree with several
		/// elements or a filter throws, as does a key range. A selection kind other than tree or
		/// key range always throws. Otherwise filtered trees use AggregateSet, plain trees
		/// AggregateMember, and key ranges their Set.
		/// </summary>
		private void InitializeDefaultMemberOrDefaultSetFromSlice(HierarchiesConfiguration aHierarchies, AxisKind aAxisKind, ArrayList aComponents, bool aIsAction)
		{
			foreach (HierarchyConfiguration lHierarchyConfiguration in aHierarchies)
			{
				string lName = NameSet(aAxisKind, lHierarchyConfiguration.ID);

				SetInfo lSetInfo = (SetInfo) this.mSets[lName];

				string lMember;

				int lLevelIndex = 1000;

				if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skTree)
				{
					if (aIsAction)
					{
						lMember = lSetInfo.AggregateMember;

						if (lSetInfo.AggregateMemberElementsCount > 1 || lSetInfo.HierarchyConfiguration.Filter != null)
						{
							throw new ExceptionDrillthroughMDXBuilder("You cannot use selected action when several members are selected or filter is added in slice", ExceptionKind.Fatal);
						}
					}
					else if (lSetInfo.HierarchyConfiguration.Filter != null)
					{
						lMember = lSetInfo.AggregateSet;
					}
					else
					{
						lMember = lSetInfo.AggregateMember;
					}

					if (lSetInfo.HierarchyConfiguration.Filter == null)
					{
						lLevelIndex = lSetInfo.AggregateMemberElementsCount;
					}
				}
				else if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
				{
					if (aIsAction)
					{
						throw new ExceptionDrillthroughMDXBuilder("You cannot use selected action when there is a hierarchy with selection kind skMDX", ExceptionKind.Fatal);
					}

					lMember = lSetInfo.Set;
				}
				else
				{
					throw new ExceptionDrillthroughMDXBuilder("You cannot use selected action when there is a hierarchy with selection kind skMDX", ExceptionKind.Fatal);
				}

				if (!string.IsNullOrEmpty(lMember))
				{
					aComponents.Add(new WhereComponent(lHierarchyConfiguration.Kind, lMember, lLevelIndex));
				}
			}
		}

		private string MDXForGridSelectGet()
		{
			if (this.mMDXForGridSelect == null)
			{
				this.mMDXForGridSelect = this.SelectMDXGetAggregate();
			}

			return this.mMDXForGridSelect;
		}

		#endregion

		/// <summary>
		/// Builds fresh SetInfos for non-measure slice hierarchies without touching mSets, so it
		/// does not depend on Initialize. aUseSubeCube turns true for any key range and for trees
		/// with several elements or a filter; other selection kinds add nothing.
		/// </summary>
		public IList<string> DrillthroughContextGet(out bool aUseSubeCube)
		{
			aUseSubeCube = false;

			IList<string> lResult = new List<string>();

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Slice.Hierarchies)
			{
				if (lHierarchyConfiguration.Kind != HierarchyKindEnum.hkMeasures)
				{
					string lName = NameSet(AxisKind.akSlice, lHierarchyConfiguration.ID);

					SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);
					lSetInfo.Initialize(lName, this.KeyRangeInfos, null);

					string lAxisMember = null;

					if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skTree)
					{
						lAxisMember = lSetInfo.AggregateSet;

						if (lSetInfo.AggregateMemberElementsCount > 1 || lHierarchyConfiguration.Filter != null)
						{
							aUseSubeCube = true;
						}
					}
					else if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
					{
						lAxisMember = lSetInfo.Set;

						aUseSubeCube = true;
					}

					if (!string.IsNullOrEmpty(lAxisMember))
					{
						lResult.Add(lAxisMember);
					}
				}
			}

			return lResult;
		}

		#region Overriden methods

		#region Dynamic code

		/// <summary>
		/// Maps placeholder names to MDX for calculations. mSets holds axis and slice SetInfos
		/// keyed by hierarchy ID, and mResult collects each requested placeholder once;
		/// ApplyCalculations turns mResult into named WITH sets.
		/// </summary>
		private sealed class WithBuilder
		{
			private string mSetColumns;
			private string mSetRows;
			private string mSetContext;

			private SetInfo mSetFirstOnColumns;
			private SetInfo mSetFirstOnRows;
			private SetInfo mSetLastOnColumns;
			private SetInfo mSetLastOnRows;

			readonly Dictionary<string, string> mResult = new Dictionary<string, string>();
			readonly Dictionary<string, SetInfo> mSets = new Dictionary<string, SetInfo>();

			public WithBuilder()
			{
			}

			/// <summary>
			/// Example: "[Product Line].[Brand]" becomes "Product_Line_Brand".
			/// </summary>
			private static string SetNameBuild(string aMember)
			{
				return aMember.Replace("].[", "_")
					.Replace("[", string.Empty).Replace("]", string.Empty).Replace(" ", "_");
			}

			/// <summary>
			/// GenerateExclude is true only while SetSorted is read, then put back. A null SetInfo
			/// or an empty sorted set yields "{}" so the placeholder still names a valid set.
			/// </summary>
			private static string AggregateCreateFor(SetInfoBase aSetInfo)
			{
				if (aSetInfo == null)
				{
					return "{}";
				}

				aSetInfo.GenerateExclude = true;
				string lSorted = aSetInfo.SetSorted;
				aSetInfo.GenerateExclude = false;

				if (string.IsNullOrEmpty(lSorted))
				{
					return "{}";
				}

				return lSorted;
			}

			/// <summary>
			/// Linear scan by hierarchy ID; an unknown ID falls back to "&lt;ID&gt;.DefaultMember".
			/// </summary>
			private string AxisSetMDX(string aHierarchyID)
			{
				foreach (KeyValuePair<string, SetInfo> lPair in this.mSets)
				{
					if (lPair.Key == aHierarchyID)
					{
						return AggregateCreateFor(lPair.Value);
					}
				}

				return aHierarchyID + ".DefaultMember";
			}

			/// <summary>
			/// Always returns a name that is a key of mResult, computing its MDX only on the first
			/// request. An unknown name such as "[Time]" is stored as "[!SET_Time!]" holding that
			/// hierarchy's sorted set.
			/// </summary>
			public string DictionaryInitialize(string aName)
			{
				if (!this.mResult.ContainsKey(aName))
				{
					switch (aName)
					{
						case "[!SET_COLUMNS!]":
							this.mResult.Add("[!SET_COLUMNS!]", this.SetColumns);
							break;
						case "[!SET_ROWS!]":
							this.mResult.Add("[!SET_ROWS!]", this.SetRows);
							break;
						case "[!SET_CONTEXT!]":
							this.mResult.Add("[!SET_CONTEXT!]", this.SetContext);
							break;
						case "[!SET_FIRST_ON_COLUMNS!]":
							this.mResult.Add("[!SET_FIRST_ON_COLUMNS!]", AggregateCreateFor(this.mSetFirstOnColumns));
							break;
						case "[!SET_FIRST_ON_ROWS!]":
							this.mResult.Add("[!SET_FIRST_ON_ROWS!]", AggregateCreateFor(this.mSetFirstOnRows));
							break;
						case "[!SET_LAST_ON_COLUMNS!]":
							this.mResult.Add("[!SET_LAST_ON_COLUMNS!]", AggregateCreateFor(this.mSetLastOnColumns));
							break;
						case "[!SET_LAST_ON_ROWS!]":
							this.mResult.Add("[!SET_LAST_ON_ROWS!]", AggregateCreateFor(this.mSetLastOnRows));
							break;
						default:
							string lName = string.Format("[!SET_{0}!]", SetNameBuild(aName));

							if (!this.mResult.ContainsKey(lName)) 
							{
								this.mResult.Add(lName, this.AxisSetMDX(aName));
							}

							return lName;
					}
				}

				return aName;
			}

			/// <summary>
			/// Dictionary.Add throws ArgumentException when the same hierarchy ID is registered
			/// twice.
			/// </summary>
			public void ContextDictionaryAdd(SetInfo aSetInfo)
			{
				this.mSets.Add(aSetInfo.HierarchyConfiguration.ID, aSetInfo);
			}

			public void FirstOnColumnsSet(SetInfo aSetInfo)
			{
				this.mSetFirstOnColumns = aSetInfo;
			}

			public void FirstOnRowsSet(SetInfo aSetInfo)
			{
				this.mSetFirstOnRows = aSetInfo;
			}

			public void LastOnColumnsSet(SetInfo aSetInfo)
			{
				this.mSetLastOnColumns = aSetInfo;
			}

			public void LastOnRowsSet(SetInfo aSetInfo)
			{
				this.mSetLastOnRows = aSetInfo;
			}

			/// <summary>
			/// When more than one placeholder exists and first and last on an axis have identical
			/// MDX, the last one's value becomes the first one's name, so the set text is written
			/// once and the later set refers to the earlier.
			/// </summary>
			public Dictionary<string, string> ContextDictionaryGet()
			{
				if (this.mResult.Count > 1)
				{
					if (this.mResult.ContainsKey("[!SET_FIRST_ON_COLUMNS!]"))
					{
						if (this.mResult.ContainsKey("[!SET_LAST_ON_COLUMNS!]") && 
							this.mResult["[!SET_FIRST_ON_COLUMNS!]"] == this.mResult["[!SET_LAST_ON_COLUMNS!]"])
						{
							this.mResult["[!SET_LAST_ON_COLUMNS!]"] = "[!SET_FIRST_ON_COLUMNS!]";
						}
					}

					if (this.mResult.ContainsKey("[!SET_FIRST_ON_ROWS!]") && this.mResult.ContainsKey("[!SET_LAST_ON_ROWS!]") && 
						this.mResult["[!SET_FIRST_ON_ROWS!]"] == this.mResult["[!SET_LAST_ON_ROWS!]"])
					{
						this.mResult["[!SET_LAST_ON_ROWS!]"] = "[!SET_FIRST_ON_ROWS!]";
					}
				}

				return this.mResult;
			}

			public string SetColumns
			{
				set { this.mSetColumns = value; }
				get
				{
					// Empty or unset axis text reads as "{}", so a placeholder always expands to a
					// valid set; SetRows and SetContext below follow the same rule.
					if (string.IsNullOrEmpty(this.mSetColumns))
					{
						return "{}";
					}

					return this.mSetColumns;
				}
			}

			public string SetRows
			{
				set { this.mSetRows = value; }
				get
				{
					if (string.IsNullOrEmpty(this.mSetRows))
					{
						return "{}";
					}

					return this.mSetRows;
				}
			}

			public string SetContext
			{
				set { this.mSetContext = value; }
				get
				{
					if (string.IsNullOrEmpty(this.mSetContext))
					{
						return "{}";
					}

					return this.mSetContext;
				}
			}
		}

		#region helping private methods

		/// <summary>
		/// Regex callback. The "set" group maps known names to placeholders and treats any other
		/// name as a hierarchy ID. The "hierarchy" group gives first/last axis IDs, or the
		/// bracketed token itself when unset. The measure groups give FirstMeasure or LastMeasure,
		/// else MEASURE_DEFAULT. Anything else returns the matched text unchanged.
		/// </summary>
		private string CalculationDynamicSetsReplacer(Match aMatch)
		{
			if (aMatch.Groups["set"].Success)
			{
				string lSet = aMatch.Groups["set"].Value;

				switch (lSet)
				{
					case "Columns":
						return this.mWithBuilder.DictionaryInitialize(SET_COLUMNS_NAME);
					case "Rows":
						return this.mWithBuilder.DictionaryInitialize(SET_ROWS_NAME);
					case "Context":
						return this.mWithBuilder.DictionaryInitialize(SET_CONTEXT_NAME);
					case "FirstOnColumns":
						return this.mWithBuilder.DictionaryInitialize(SET_FIRST_ON_COLUMNS_NAME);
					case "FirstOnRows":
						return this.mWithBuilder.DictionaryInitialize(SET_FIRST_ON_ROWS_NAME);
					case "LastOnColumns":
						return this.mWithBuilder.DictionaryInitialize(SET_LAST_ON_COLUMNS_NAME);
					case "LastOnRows":
						return this.mWithBuilder.DictionaryInitialize(SET_LAST_ON_ROWS_NAME);
				}

				return this.mWithBuilder.DictionaryInitialize(lSet);
			}

			if (aMatch.Groups["hierarchy"].Success)
			{
				switch (aMatch.Groups["hierarchy"].Value)
				{
					case "FirstOnColumns":
						if (string.IsNullOrEmpty(this.mFirstOnColumns))
						{
							return ("[FirstOnColumns]");
						}
						else
						{
							return (this.mFirstOnColumns);
						}
					case "FirstOnRows":
						if (string.IsNullOrEmpty(this.mFirstOnRows))
						{
							return ("[FirstOnRows]");
						}
						else
						{
							return (this.mFirstOnRows);
						}
					case "LastOnColumns":
						if (string.IsNullOrEmpty(this.mLastOnColumns))
						{
							return ("[LastOnColumns]");
						}
						else
						{
							return (this.mLastOnColumns);
						}
					case "LastOnRows":
						if (string.IsNullOrEmpty(this.mLastOnRows))
						{
							return ("[LastOnRows]");
						}
						else
						{
							return (this.mLastOnRows);
						}
				}
			}
		
			if (aMatch.Groups["measure_first"].Success)
			{
				if (string.IsNullOrEmpty(this.FirstMeasure))
				{
					return (MEASURE_DEFAULT);
				}
			
				return (this.FirstMeasure);
			}

			if (aMatch.Groups["measure_last"].Success)
			{
				if (string.IsNullOrEmpty(this.LastMeasure))
				{
					return (MEASURE_DEFAULT);
				}
			
				return (this.LastMeasure);
			}

			return aMatch.Value;
		}

		#endregion

		#endregion
	
		/// <summary>
		/// Runs Initialize on first read; every later read returns the cached query.
		/// </summary>
		public override string MDX
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				return this.mMDX;
			}
		}

		/// <summary>
		/// Returns the cube name as configured, without adding brackets.
		/// </summary>
		public override string Cube
		{
			get
			{
				return this.mPageConfig.ReportParameters.CubeName;
			}
		}

		/// <summary>
		/// Name of cube with brackets if they were not found in mCube name.
		/// </summary>
		public string CubeWithBrackets
		{
			get
			{
				string lResult = this.mPageConfig.ReportParameters.CubeName;

				// Example: "Sales" becomes "[Sales]", while "[Sales]" is returned as is; only the
				// first character is checked.
				if (lResult.StartsWith("["))
				{
					return lResult;
				}

				return "[" + lResult + "]";
			}
		}

		public FrameworkBase.Collections.NameValueCollectionEx MDXForParentMembers
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				return this.mParentMembersMDX;
			}
		}

		public FrameworkBase.Collections.NameValueCollectionEx MDXForChildrenCounts
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				return this.mChildrenCountsMDXFullyExpanded;
			}
		}

		/// <summary>
		/// Initialize runs at most once, but DescriptionInitialize rebuilds the text on every read.
		/// </summary>
		public override string Description
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				this.DescriptionInitialize();

				return mDescription;
			}
		}

		/// <summary>
		/// Null when the page has no Highlight section.
		/// </summary>
		public FrameworkBase.Collections.NameValueCollectionEx MDXForHighlight
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				return mMDXForHighlight;
			}
		}

		public override string MDXFromAndWhere
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				return this.mMDXFromAndWhere;
			}
		}

		public override string MDXWitnComponents
		{
			get
			{
				if (!this.mInitialized)
				{
					this.Initialize();
				}

				return this.mMDXWithComponents;
			}
		}

		#endregion

		public string TupleForActionGet(bool aIsAction)
		{
			return this.TupleForActionGet(aIsAction, false);
		}

		public string TupleForUpdateCubeGet()
		{
			return this.TupleForActionGet(true, true);
		}

		/// <summary>
		/// Registers fresh slice SetInfos in mSets under their NameSet names, then joins the WHERE
		/// members from InitializeDefaultMemberOrDefaultSetFromSlice with commas. Its exceptions on
		/// several members, filters or key ranges in action mode pass through to the caller.
		/// </summary>
		public string TupleForActionGet(bool aIsAction,  bool aForUpdateCube)
		{
			StringBuilder lComponent = new StringBuilder();

			foreach (HierarchyConfiguration lHierarchyConfiguration in this.mPageConfig.Slice.Hierarchies)
			{
				string lName = NameSet(AxisKind.akSlice, lHierarchyConfiguration.ID);

				SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration, ServerVersion);
				lSetInfo.Initialize(lName, this.KeyRangeInfos, null);

				this.mSets.Add(lName, lSetInfo);
			}

			ArrayList lComponents = new ArrayList();

			this.InitializeDefaultMemberOrDefaultSetFromSlice(this.mPageConfig.Slice.Hierarchies, AxisKind.akSlice, lComponents, aIsAction);

			foreach (WhereComponent lWhereComponent in lComponents)
			{
				if (lComponent.Length > 0)
				{
					lComponent.Append(",");
				}

				lComponent.Append(lWhereComponent.Member);
			}

			return lComponent.ToString();
		}

		/// <summary>
		/// Collects key-range preparation queries in a fixed order: hierarchies of columns, rows
		/// and slice, then column and row filters, then column and row sort orders. A repeated name
		/// throws from Dictionary.Add.
		/// </summary>
		public override Dictionary<string, string> KeyRangeSetsPrepare()
		{
			Dictionary<string, string> lResult = new Dictionary<string, string>();

			this.WithInitialize(lResult, AxisKind.akColumns, this.mPageConfig.Columns.Hierarchies);
			this.WithInitialize(lResult, AxisKind.akRows, this.mPageConfig.Rows.Hierarchies);

			this.WithInitialize(lResult, AxisKind.akSlice, this.mPageConfig.Slice.Hierarchies);

			this.WithInitialize(lResult, AxisKind.akColumns, this.mPageConfig.Columns.Filters);
			this.WithInitialize(lResult, AxisKind.akRows, this.mPageConfig.Rows.Filters);

			this.WithInitialize(lResult, AxisKind.akColumns, this.mPageConfig.Columns.SortOrders);
			this.WithInitialize(lResult, AxisKind.akRows, this.mPageConfig.Rows.SortOrders);

			return lResult;
		}

		/// <summary>
		/// A builder is created only for non-empty page XML; the level argument is always passed as
		/// null.
		/// </summary>
		public static string MDXForSetElememtsGet(OlapSetObjectBase aSet, string aPageConfigXML, string aFirstMeasure, bool aSubSelect, SetMDXType aType, object aState)
		{
			OlapLevelObjectBase lLevel = null;

			MDXBuilder lMDXBuilder = null;

			if (!string.IsNullOrEmpty(aPageConfigXML))
			{
				lMDXBuilder = new MDXBuilder(aPageConfigXML, aSet.CalculationMDXs, aSubSelect, aSet.ConnectionInfo.ServerVersion);
			}

			return MDXBuilderBase.MDXForSetElememtsGet(aSet, lLevel, lMDXBuilder, aFirstMeasure, aType, aState);
		}

		/// <summary>
		/// Parses the XML on its own and stops at the first slice hierarchy with a matching ID.
		/// Trees give AggregateSet and key ranges Set. Any other selection kind, no match or an
		/// empty set returns null instead of a query.
		/// </summary>
		public static string MDXForDrillByGet(string aPageConfigXML, Dictionary<string, CalculationMDX> aCalculations, string aHierarchyID, ASServerVersion aServerVersion, string aFirstMeasure)
		{
			XmlDocument lXmlDocument = new XmlDocument();
			lXmlDocument.LoadXml(aPageConfigXML);

			PageConfiguration lPageConfiguration = new PageConfiguration(lXmlDocument.DocumentElement);

			string lSetMDX = null;

			foreach (HierarchyConfiguration lHierarchyConfiguration in lPageConfiguration.Slice.Hierarchies)
			{
				if (lHierarchyConfiguration.ID == aHierarchyID)
				{
					SetInfo lSetInfo = new SetInfo(lHierarchyConfiguration);

					if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skTree)
					{
						lSetMDX = lSetInfo.AggregateSet;

						break;
					}
					else if (lHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
					{
						lSetMDX = lSetInfo.Set;

						break;
					}

					break;
				}
			}

			if (!string.IsNullOrEmpty(lSetMDX))
			{
				return MDXBuilderBase.MDXForDrillByGet(lSetMDX, 
					lPageConfiguration.ReportParameters.CubeName, 
					aCalculations, 
					aHierarchyID, 
					aServerVersion, 
					aFirstMeasure);
			}

			return null;
		}
	}
}
