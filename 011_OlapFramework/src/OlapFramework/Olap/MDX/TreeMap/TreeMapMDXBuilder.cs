/*
 * Builds the MDX for a tree-map or scatter report from a parsed TreeMapPageConfiguration.
 * MakeMdxWithTreemapComponents runs once, lazily, on the first read of MDX, MDXFromAndWhere,
 * MDXWitnComponents, MDXForParentMembers, Description or PrintDescription. It builds one
 * TreeMapSetInfo per row and slice hierarchy in _SetSortedInfos, turns slice selections into WHERE
 * or WITH MEMBER parts, and turns row hierarchies into runs that are cross-joined or wrapped in
 * Generate. Calculations that use set macros are resolved through the nested EvaluationManager,
 * which emits named WITH sets. The same pass also builds one query per row run that lists its
 * parent members, and static helpers serve drill-by and set-element queries.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using OlapFramework.Olap.MDX.TreeMap.Configuration;
using FrameworkBase.Exceptions;
using OlapFramework.Exceptions;
using OlapFramework.Olap.MDX.Configuration;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Olap.Metadata;
using OlapFramework.Data;
using OlapFramework.Business.Filter;

namespace OlapFramework.Olap.MDX.TreeMap
{
	/// <summary>
	/// Defines the MDX builder for TreeMap like reports.
	/// </summary>
	public partial class TreeMapMDXBuilder : MDXBuilderBase
	{
		/// <summary>
		/// Set by DynamicSetRows so that the second row-set evaluation for calculations runs at
		/// most once per build.
		/// </summary>
		private bool _RowsSetCreated;
		private string _ColumnsSet;
		private string _Description;
		private bool _GenerateAllowed;
		/// <summary>
		/// ID of the first hierarchy on rows; macros such as FirstOnRows resolve to it.
		/// </summary>
		private string _FirstDynamicHierarchyOnRows;
		private string _LastDynamicHierarchyOnRows;
		private string _MDX;
		/// <summary>
		/// Guards MakeMdxWithTreemapComponents; every lazy property checks it before returning
		/// cached text.
		/// </summary>
		private bool _MDXInited;
		/// <summary>
		/// Indexed by the numeric value of TreeMapAxisKind in NameAxisMemberBuild to form member
		/// names such as MEMBER_SLICE_AXIS_....
		/// </summary>
		private readonly string[] _AxisNames = new string[] { "ROWS", "COLUMNS", "SLICE" };
		/// <summary>
		/// Keyed by row hierarchy ID, in row order, with a complete MDX query for that hierarchy's
		/// parent members as the value.
		/// </summary>
		private OrderedDictionary _MDXForParentMembers;
		private string _MDXFromAndWhere;
		private string _MDXWithComponents;
		private TreeMapPageConfiguration _TreeMapPageConfiguration;
		private string _PrintDescription;
		private string _RowsSet;
		/// <summary>
		/// Maps names from NameSetForHierarchyBuild to the TreeMapSetInfo of each row and slice
		/// hierarchy; the drill and WHERE builders look infos up by the same names.
		/// </summary>
		private NameValueCollectionEx _SetSortedInfos = new NameValueCollectionEx();
		/// <summary>
		/// One SetLinks per run of consecutive same-ID hierarchies on rows, in row order; both
		/// row-set builders and the parent-member queries read it.
		/// </summary>
		private List<SetLinks> _RowsSetContents = new List<SetLinks>();
		/// <summary>
		/// WITH SET definitions used only by the parent-member queries, selected by set name when
		/// each query is written.
		/// </summary>
		private List<WithComponent> _ParentSetContents = new List<WithComponent>();
		private List<WhereComponent> _WhereComponents = new List<WhereComponent>();
		/// <summary>
		/// WITH parts of the main query; slice aggregate members are appended, and calculation sets
		/// are inserted at the front.
		/// </summary>
		private List<WithComponent> _WithComponents = new List<WithComponent>();
		/// <summary>
		/// Created fresh in each MakeMdxWithTreemapComponents call, so the macro sets it registers
		/// belong to a single build.
		/// </summary>
		private EvaluationManager _EvaluationManager;

		/// <inheritdoc/>
		public TreeMapMDXBuilder(TreeMapPageConfiguration aPageConfig, Dictionary<string, CalculationMDX> aCalculations, bool aSubSelect, ASServerVersion aServerVersion)
			: base(aCalculations, aSubSelect, aServerVersion)
		{
			// The configuration is kept as given; nothing is built until a lazy property is read.
			_TreeMapPageConfiguration = aPageConfig;
		}

		/// <inheritdoc/>
		public TreeMapMDXBuilder(string aPageConfigXML, ASServerVersion aServerVersion)
			: this(aPageConfigXML, null, false, aServerVersion)
		{

		}

		/// <inheritdoc/>
		public TreeMapMDXBuilder(string aPageConfigXML, Dictionary<string, CalculationMDX> aCalculations, bool aSubSelect, ASServerVersion aServerVersion)
			: base(aCalculations, aSubSelect, aServerVersion)
		{
			XmlDocument vDoc = new XmlDocument();

			// XmlDocument.LoadXml throws XmlException on malformed text, so a bad page XML fails
			// here, before any MDX is built.
			vDoc.LoadXml(aPageConfigXML);
			_TreeMapPageConfiguration = new TreeMapPageConfiguration(vDoc.DocumentElement);
		}

		/// <summary>
		/// Builds a second version of the row sets with GenerateExclude on, and registers each
		/// run's set in the EvaluationManager under its hierarchy ID for calculation macros. The
		/// first run becomes the FirstOnRows set and the last becomes the LastOnRows set; with a
		/// single run both get the same text, which SetsGet later turns into an alias.
		/// </summary>
		private void DynamicSetRows(TreeMapDimensionsConfiguration aDimensionsConfig)
		{
			if (_RowsSetCreated) return;
			_RowsSetCreated = true;
			List<SetLinks> vSetContents = new List<SetLinks>();

			// GenerateExclude is switched on for every set info, with Reset after each switch,
			// only while these sets are produced, then switched back so later main-query text is
			// built without it.
			InitKeyRangeSetStores(true);
			// aCheckParent is false, so this pass never adds parent sets to _ParentSetContents.
			GetSetElementsFromDimensions(aDimensionsConfig, vSetContents, false);
			InitKeyRangeSetStores(false);

			// t counts runs so that the first (t == 0) and the last (t == Count - 1) can be
			// recorded; one run satisfies both tests.
			int t = 0;

			foreach (SetLinks vSetLink in vSetContents)
			{
				_EvaluationManager.AddQueryElementSets(vSetLink.HierarchyID, vSetLink.Value);
				if (t == 0)
				{
					_EvaluationManager.FirstOnRowsSet(vSetLink.Value);
				}
				if (t == vSetContents.Count - 1)
				{
					_EvaluationManager.LastOnRowsSet(vSetLink.Value);
				}
				t++;
			}
		}

		/// <summary>
		/// Expands every calculation into a WITH part. Rows and context content are stored first
		/// because SetNameRegister captures their text when a set name is first registered.
		/// </summary>
		private void CalculationsWithComponentsAdd(string aRowsContent, TreeMapDimensionsConfiguration aDimensionsConfig)
		{
			_EvaluationManager.RowsContentSet(aRowsContent);
			_EvaluationManager.ContextContentSet(ContextContent);
			foreach (KeyValuePair<string, CalculationMDX> vPair in Calculations)
			{
				CalculationMDX vCalculation = vPair.Value;
				string vMDX;
				// IsDynamic calculations are format strings whose {0} receives the registered name
				// of the rows set.
				if (vCalculation.IsDynamic)
				{
					vMDX = string.Format(vCalculation.MDX, _EvaluationManager.SetNameRegister(SET_ROWS_NAME));
				}
				else if (OlapFrameworkDefs.IS_CALCULATION_DYNAMIC(vCalculation.MDX))
				{
					// Calculations whose text contains set or hierarchy macros have each regex
					// match replaced through CalculationDynamicSetEvaluate.
					vMDX = CalculationDynamicSetsRegex.Replace(vCalculation.MDX, aMatch => CalculationDynamicSetEvaluate(aMatch, aDimensionsConfig));
				}
				else
				{
					vMDX = vCalculation.MDX;
				}
				CalculationMDXAdd(_WithComponents, vPair.Key, vMDX, vCalculation, ServerVersion, FirstMeasure);
			}
			// SetsGet may alias LastOnRows to FirstOnRows before the sets are emitted.
			Dictionary<string, string> vSets = _EvaluationManager.SetsGet();
			if (vSets.Count > 0)
			{
				foreach (KeyValuePair<string, string> vSet in vSets)
				{
					// Each set is inserted at index 0, so all macro sets come before the
					// calculations that use them, in reverse order of enumeration.
					_WithComponents.Insert(0, new WithComponent(WithComponentType.wkSet, vSet.Key, vSet.Value));
				}
			}
		}

		/// <summary>
		/// Maps one macro match to MDX text by checking the named groups "set", "hierarchy",
		/// "measure_first" and "measure_last" in that order. A match that fits none of the handled
		/// cases is returned unchanged.
		/// </summary>
		private string CalculationDynamicSetEvaluate(Match aMatch, TreeMapDimensionsConfiguration aDimensionsConfig)
		{
			if (aMatch.Groups["set"].Success)
			{
				string vSetName = aMatch.Groups["set"].Value;
				switch (vSetName)
				{
					// Tree maps have only one axis of hierarchies, so column macros resolve to the
					// same sets as row macros.
					case "Columns":
					case "Rows":
						return _EvaluationManager.SetNameRegister("[!SET_ROWS!]");
					case "Context":
						return _EvaluationManager.SetNameRegister("[!SET_CONTEXT!]");
					// DynamicSetRows must run before the first/last set is registered, because
					// registration captures the first/last text at that moment.
					case "FirstOnColumns":
					case "FirstOnRows":
						DynamicSetRows(aDimensionsConfig);
						return _EvaluationManager.SetNameRegister("[!SET_FIRST_ON_ROWS!]");
					case "LastOnColumns":
					case "LastOnRows":
						DynamicSetRows(aDimensionsConfig);
						return _EvaluationManager.SetNameRegister("[!SET_LAST_ON_ROWS!]");
					// Any other set name is treated as a hierarchy ID: rows are evaluated, then
					// the name is registered as "[!SET_<stripped>!]" with that hierarchy's query
					// set, or its DefaultMember if the ID was never registered.
					default:
						DynamicSetRows(aDimensionsConfig);
						return _EvaluationManager.SetNameRegister(vSetName);
				}
			}
			if (aMatch.Groups["hierarchy"].Success)
			{
				string vHierarchy = aMatch.Groups["hierarchy"].Value;
				// Other hierarchy names fall through to the measure checks and usually come back
				// as the unchanged match.
				switch (vHierarchy)
				{
					case "FirstOnColumns":
					case "FirstOnRows":
						// With no recorded hierarchy, the macro name is returned in brackets, e.g.
						// "[FirstOnRows]".
						if (string.IsNullOrEmpty(_FirstDynamicHierarchyOnRows))
						{
							return "[" + vHierarchy + "]";
						}
						return _FirstDynamicHierarchyOnRows;
					case "LastOnColumns":
					case "LastOnRows":
						if (string.IsNullOrEmpty(_LastDynamicHierarchyOnRows))
						{
							return "[" + vHierarchy + "]";
						}
						return _LastDynamicHierarchyOnRows;
				}
			}
			// When no measure is selected, both measure macros fall back to the default member of
			// Measures.
			if (aMatch.Groups["measure_first"].Success)
			{
				if (string.IsNullOrEmpty(FirstMeasure))
				{
					return "[Measures].DefaultMember";
				}
				return FirstMeasure;
			}
			if (aMatch.Groups["measure_last"].Success)
			{
				if (string.IsNullOrEmpty(LastMeasure))
				{
					return "[Measures].DefaultMember";
				}
				return LastMeasure;
			}
			return aMatch.Value;
		}

		/// <summary>
		/// Sets GenerateExclude on every stored set info and calls Reset after the change, so the
		/// next set read reflects the new mode.
		/// </summary>
		private void InitKeyRangeSetStores(bool aGenerateExclude)
		{
			foreach (TreeMapSetInfo vHierarchyInfo in _SetSortedInfos.Values)
			{
				vHierarchyInfo.GenerateExclude = aGenerateExclude;
				vHierarchyInfo.Reset();
			}
		}

		/// <summary>
		/// Adds key-range preparation MDX to aKeyRangeSets: one entry under the hierarchy's own set
		/// name when it is a key-range selection, and one for each key-range hierarchy inside
		/// filter conditions whose context is overridden. Dictionary.Add throws ArgumentException
		/// if two entries get the same name.
		/// </summary>
		private void BuildSetsForInternalFiltersAndParentSetsign(IDictionary<string, string> aKeyRangeSets, TreeMapHierarchyConfiguration aHierarchyConfig, string aHierarchyIDPrepared)
		{
			if (aHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
			{
				aKeyRangeSets.Add(aHierarchyIDPrepared, SetInfoBase.KeyRangePrepareMDXGet(CubeWithBrackets, aHierarchyConfig.ID, aHierarchyConfig.SelectionKeyRange));
			}
			if (aHierarchyConfig.Filter != null)
			{
				int vFilterIndex = 0;
				foreach (FilterGroupClass vFilterGroupConfiguration in aHierarchyConfig.Filter.Groups.Values)
				{
					int vFilterConditionIndex = 0;
					foreach (FilterConditionClass vFilterConditionConfiguration in vFilterGroupConfiguration.Conditions.Values)
					{
						// Only conditions with an overridden context carry their own hierarchies
						// data; its first child is parsed into a HierarchiesConfiguration.
						if (vFilterConditionConfiguration.ContextIsOverridden())
						{
							HierarchiesConfiguration vHierarchiesConfig = new HierarchiesConfiguration(vFilterConditionConfiguration.HierarchiesData.FirstChild);
							foreach (HierarchyConfiguration vHierarchyConfiguration in vHierarchiesConfig)
							{
								if (vHierarchyConfiguration.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
								{
									// The internal set name combines the owning set name, the
									// filter group index, the condition index and the inner
									// hierarchy ID, so every condition's key range gets a separate
									// entry.
									aKeyRangeSets.Add(NameSetFromInternalFilterBuild(aHierarchyIDPrepared, vFilterIndex, vFilterConditionIndex, vHierarchyConfiguration.ID), SetInfoBase.KeyRangePrepareMDXGet(CubeWithBrackets, vHierarchyConfiguration.ID, vHierarchyConfiguration.SelectionKeyRange));
								}
							}
							// The condition index advances only for overridden conditions, so
							// conditions without an override do not use up an index number.
							vFilterConditionIndex++;
						}
					}
					vFilterIndex++;
				}
			}
		}

		/// <summary>
		/// Builds the name of an axis aggregate member: "MEMBER_", the axis name, "_AXIS_" and the
		/// stripped hierarchy ID. The slice builder puts this name in brackets after the hierarchy
		/// ID.
		/// </summary>
		private string NameAxisMemberBuild(TreeMapAxisKind aAxis, string aHierarchyID)
		{
			StringBuilder vResult = new StringBuilder();
			vResult.Append("MEMBER_");
			vResult.Append(_AxisNames[(int)aAxis]);
			vResult.Append("_AXIS_");
			vResult.Append(NameHierarchyStrippedGet(aHierarchyID));
			return vResult.ToString();
		}

		/// <summary>
		/// The name "SET_&lt;stripped hierarchy&gt;_&lt;stripped leaf level&gt;" is the key into
		/// _SetSortedInfos; hierarchies with the same ID and leaf level give the same key.
		/// </summary>
		private string NameSetForHierarchyBuild(TreeMapHierarchyConfiguration aHierarchyConfiguration)
		{
			StringBuilder vKeyHierarchyName = new StringBuilder();
			vKeyHierarchyName.Append("SET_");
			vKeyHierarchyName.Append(NameHierarchyStrippedGet(aHierarchyConfiguration.ID));
			vKeyHierarchyName.Append("_");
			vKeyHierarchyName.Append(NameHierarchyStrippedGet(aHierarchyConfiguration.LeafLevelIDGet()));
			return vKeyHierarchyName.ToString();
		}

		/// <summary>
		/// Names the precalculated run set; GetSetElementsFromDimensions wraps it as
		/// "[SET_&lt;stripped&gt;_PRECALC]".
		/// </summary>
		private string NameSetStupidForHierarchyPreparedGet(string aHierarchyIDPrepared)
		{
			StringBuilder vKeyHierarchyName = new StringBuilder();
			vKeyHierarchyName.Append("SET_");
			vKeyHierarchyName.Append(NameHierarchyStrippedGet(aHierarchyIDPrepared));
			return vKeyHierarchyName.ToString();
		}

		/// <summary>
		/// Decides whether a row run gets a parent-member query. Non-scatter pages: true unless the
		/// run is a simple tree set (aFirst carries that flag). Scatter pages: true only for the
		/// run whose ID equals a non-empty ColorHierarchy. Every other case gives false.
		/// </summary>
		private bool GenerateAllowedForSimpleScatterPage(string aHierarchyId, bool aFirst)
		{
			if ((!_TreeMapPageConfiguration.IsScatterPage) && (!aFirst)) return true;
			if ((_TreeMapPageConfiguration.IsScatterPage) && (!String.IsNullOrEmpty(_TreeMapPageConfiguration.ReportParameters.ColorHierarchy)))
				return _TreeMapPageConfiguration.ReportParameters.ColorHierarchy == aHierarchyId;
			else
				return false;
		}

		/// <summary>
		/// Row-set builder for scatter-play pages. The first run becomes the context part; the
		/// remaining runs are cross-joined, or wrapped in Generate when IsGenerate is set. Returns
		/// "{first * rest}" and passes back "{rest}" through aResultContentContext, so calculations
		/// see the rows without the context part.
		/// </summary>
		private string MDXWithComponentsAndContextSeparate(ref string aResultContentContext)
		{
			StringBuilder vResultContentContext = new StringBuilder();
			StringBuilder vResultContent = new StringBuilder();
			List<string> vExcludeSetsAdded = new List<string>();
			int vCount = 0;
			foreach (SetLinks vSetLink in _RowsSetContents)
			{
				vCount++;
				// The first run only starts the context text and is skipped before its ID is added
				// to vExcludeSetsAdded, so Generate wrappers never reference it through
				// CurrentMember.
				if (vCount == 1)
				{
					vResultContentContext.Append(vSetLink.Value);
					continue;
				}
				// The second run (vCount 2) is always appended plainly because nothing is in
				// vResultContent yet to Generate over; Generate wrapping begins with the third
				// run.
				if ((vCount > 2) && vSetLink.IsGenerate)
				{
					StringBuilder vResultGenerate = new StringBuilder();
					vResultGenerate.Append("Generate(");
					vResultGenerate.Append(vResultContent.ToString());
					vResultGenerate.Append(",");
					vResultGenerate.Append("\n");
					foreach (string vValue in vExcludeSetsAdded)
					{
						vResultGenerate.Append("{");
						vResultGenerate.Append(vValue);
						vResultGenerate.Append(".CurrentMember}");
						vResultGenerate.Append(" * ");
					}
					vResultGenerate.Append(vSetLink.Value);
					vResultGenerate.Append(")");
					vResultContent = vResultGenerate;
				}
				else
				{
					if (vCount > 2)
					{
						vResultContent.Append("\n");
						vResultContent.Append("*");
						vResultContent.Append("\n");
					}
					vResultContent.Append(vSetLink.Value);
				}
				// Each run after the first adds its hierarchy ID so that later Generate wrappers
				// fix the members already iterated through "{ID.CurrentMember} * ".
				vExcludeSetsAdded.Add(vSetLink.HierarchyID);
			}
			if (vCount > 0)
			{
				aResultContentContext = "{\n" + vResultContent + "\n}";
				if (vCount > 1)
				{
					vResultContentContext.Append("\n");
					vResultContentContext.Append("*");
					vResultContentContext.Append("\n");
					vResultContentContext.Append(vResultContent.ToString());
				}
				return "{\n" + vResultContentContext + "\n}";
			}
			else
			{
				// With no runs, both results are empty strings, and MakeMdxWithTreemapComponents
				// then writes "{} ON ROWS".
				aResultContentContext = vResultContent.ToString();
			}
			return vResultContentContext.ToString();
		}

		/// <summary>
		/// Describes the page: one line per hierarchy of the rows and slice that has a filter,
		/// "[Dim].[Hier]: filter".
		/// </summary>
		private void GenerateDescription()
		{
			// Both rows and slice are scanned, in that order; hierarchies with a null filter or an
			// empty filter text add no line.
			StringBuilder vResult = new StringBuilder();
			foreach (TreeMapAxisConfiguration vAxis in new TreeMapAxisConfiguration[] { _TreeMapPageConfiguration.Rows, _TreeMapPageConfiguration.Slice })
				foreach (TreeMapHierarchyConfiguration vHierarchyConfig in vAxis.Hierarchies)
					if (vHierarchyConfig.Filter != null && vHierarchyConfig.Filter.ToString().Length > 0)
						vResult.AppendLine(vHierarchyConfig.ID + ": " + vHierarchyConfig.Filter.ToString());
			// Rebuilt from the configuration on every call, so it follows later changes to
			// filters.
			_Description = vResult.ToString();
		}

		/// <summary>
		/// The printed header carries the same description, on one line.
		/// </summary>
		private void GeneratePrintDescription()
		{
			GenerateDescription();
			// AppendLine ends each line with Environment.NewLine; Trim drops the last one, so the
			// one-line form has no trailing "; ".
			_PrintDescription = _Description.Trim().Replace(Environment.NewLine, "; ");
		}

		/// <summary>
		/// Builds and caches everything at once: first/last measure, set infos, WHERE parts, rows
		/// and columns, calculations, WITH text, the main query and the parent-member queries.
		/// Properties call it lazily, and the _MDXInited flag stops repeated runs because the lists
		/// it appends to would otherwise grow.
		/// </summary>
		private void MakeMdxWithTreemapComponents()
		{
			if (_MDXInited) return;
			_MDXInited = true;
			_EvaluationManager = new EvaluationManager();
			_GenerateAllowed = GenerateAllowed();
			// Scatter-play pages use the row builder that separates the first run into a context
			// part, and the first row hierarchy gets no Generate.
			bool vIsScatterPlay = _TreeMapPageConfiguration.IsScatterPage && _TreeMapPageConfiguration.IsScatterPlay;

			// FirstMeasure is the first member ID of the first non-null measure that has a
			// non-empty selection tree; set infos and calculations read it later.
			foreach (TreeMapHierarchyConfiguration vMeasureConfig in _TreeMapPageConfiguration.Measures.Measures)
			{
				if (vMeasureConfig != null)
				{
					if ((vMeasureConfig.SelectionTree != null) && (vMeasureConfig.SelectionTree.ElementConfigurationList.Count > 0))
					{
						TreeMapSelectionTreeElementConfiguration vElement = vMeasureConfig.SelectionTree.ElementConfigurationList[0];
						if ((vElement != null) && (!String.IsNullOrEmpty(vElement.MemberID)))
						{
							FirstMeasure = vElement.MemberID;
							break;
						}
					}
				}
			}

			TreeMapHierarchyConfiguration vMeasure;
			int vCount = _TreeMapPageConfiguration.Measures.Measures.Count;
			// The same scan backwards gives LastMeasure; with one usable measure, both name the
			// same member.
			for (int vIndex = (vCount - 1); vIndex >= 0; vIndex--)
			{
				vMeasure = _TreeMapPageConfiguration.Measures.Measures[vIndex];
				if (vMeasure != null)
				{
					if ((vMeasure.SelectionTree != null) && (vMeasure.SelectionTree.ElementConfigurationList.Count > 0))
					{
						TreeMapSelectionTreeElementConfiguration vElement = vMeasure.SelectionTree.ElementConfigurationList[0];
						if ((vElement != null) && (!String.IsNullOrEmpty(vElement.MemberID)))
						{
							LastMeasure = vElement.MemberID;
							break;
						}
					}
				}
			}

			#region init sets

			List<string> vSetsAdded = new List<string>();

			// vCounter is 1-based; with a single row hierarchy only the first ID is recorded,
			// since the else-if cannot run for it.
			int vCounter = 0;
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Rows.Hierarchies)
			{
				vCounter++;
				if (vCounter == 1)
				{
					_FirstDynamicHierarchyOnRows = vHierarchyConfig.ID;
				}
				else if (vCounter == _TreeMapPageConfiguration.Rows.Hierarchies.Count)
				{
					_LastDynamicHierarchyOnRows = vHierarchyConfig.ID;
				}
				string vHierarchyName = NameSetForHierarchyBuild(vHierarchyConfig);
				// When EventLeafLevelIDRequiredIsSet is true, non-measure row hierarchies get a
				// set info built with the leaf level ID that EventLeafLevelIDRequiredRaise returns
				// for the hierarchy ID.
				TreeMapSetInfo vHierarchyInfo = vHierarchyConfig.Kind != HierarchyKindEnum.hkMeasures
					&& (true == EventLeafLevelIDRequiredIsSet)
					? new TreeMapSetInfo(vHierarchyConfig, EventLeafLevelIDRequiredRaise(vHierarchyConfig.ID), ServerVersion)
					: new TreeMapSetInfo(vHierarchyConfig, ServerVersion);
				vHierarchyInfo.Initialize(vHierarchyName, KeyRangeInfos, FirstMeasure);
				vHierarchyInfo.FilterLevelAllowed = true;
				if (_GenerateAllowed)
				{
					// Generate stays off when GenerateAllowed rejected the row layout, and for the
					// first hierarchy on scatter-play pages.
					if ((!vIsScatterPlay) || (vCounter > 1))
					{
						vHierarchyInfo.GenerateAllowed = true;
						List<string> vGenerateHierarchiesExcluded = new List<string>();
						// The hierarchies excluded from Generate are the IDs already processed,
						// minus this hierarchy's own ID; e.g. rows A, B, A give the second A the
						// list [B].
						foreach (string vSetName in vSetsAdded)
						{
							if (vSetName != vHierarchyConfig.ID)
							{
								vGenerateHierarchiesExcluded.Add(vSetName);
							}
						}
						vHierarchyInfo.GenerateHierarchyIDs = vGenerateHierarchiesExcluded;
						if (!vSetsAdded.Contains(vHierarchyConfig.ID))
						{
							vSetsAdded.Add(vHierarchyConfig.ID);
						}
					}
				}
				_SetSortedInfos.Add(vHierarchyName, vHierarchyInfo);
			}

			// Slice infos are registered in the EvaluationManager under their hierarchy IDs so
			// that macros naming a slice hierarchy find its set.
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Slice.Hierarchies)
			{
				string vHierarchyName = NameSetForHierarchyBuild(vHierarchyConfig);
				TreeMapSetInfo vHierarchyInfo = new TreeMapSetInfo(vHierarchyConfig, ServerVersion);
				vHierarchyInfo.Initialize(vHierarchyName, KeyRangeInfos, FirstMeasure);
				vHierarchyInfo.FilterLevelAllowed = true;
				_SetSortedInfos.Add(vHierarchyName, vHierarchyInfo);
				// SetSorted is read while GenerateExclude is on, so the registered slice set is
				// the exclude form; the flag is cleared at once for the main query.
				vHierarchyInfo.GenerateExclude = true;
				_EvaluationManager.AddQueryElementSets(vHierarchyConfig.ID, vHierarchyInfo.SetSorted);
				vHierarchyInfo.GenerateExclude = false;
			}

			#endregion init sets

			#region MDXWhereComponents

			List<string> _AddedWhereSets = new List<string>();

			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Slice.Hierarchies)
			{
				string vHierarchyName = NameSetForHierarchyBuild(vHierarchyConfig);
				TreeMapSetInfo vHierarchyInfo = (TreeMapSetInfo)_SetSortedInfos[vHierarchyName];

				string _WhereComponentName;
				// Name of the WITH MEMBER used when a slice selection has to be aggregated, e.g.
				// "[Dim].[Hier].[MEMBER_SLICE_AXIS_...]".
				_WhereComponentName = vHierarchyConfig.ID + ".[" + NameAxisMemberBuild(TreeMapAxisKind.akSlice, vHierarchyConfig.ID) + "]";
				string _WhereStatement = string.Empty;
				// 1000 is the element count given to WhereComponent when the number of selected
				// members is not known from the selection.
				int _ElementsCount = 1000;
				if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skTree)
				{
					// A tree selection goes straight into WHERE as its aggregate set if it is not
					// a set and either the server supports sets in WHERE or only one member is
					// selected with no filter; otherwise it is wrapped in an aggregate WITH
					// MEMBER.
					if ((!vHierarchyConfig.IsSet) && (SupportsWhereSets || ((vHierarchyInfo.AggregateMemberElementsCount <= 1) && (vHierarchyInfo.HierarchyConfiguration.Filter == null))))
						_WhereStatement = vHierarchyInfo.AggregateSet;
					else
					{
						_WithComponents.Add(new WithComponent(WithComponentType.wkMember, _WhereComponentName, vHierarchyInfo.AggregateMember, false));
						_WhereStatement = _WhereComponentName;
					}

					// The real element count is used only for plain tree selections without a
					// filter.
					if ((!vHierarchyConfig.IsSet) && (vHierarchyInfo.HierarchyConfiguration.Filter == null))
						_ElementsCount = vHierarchyInfo.AggregateMemberElementsCount;
				}
				else
					if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
					{
						// Key ranges use their set directly when WHERE accepts sets; otherwise the
						// set is aggregated into a WITH MEMBER.
						if (SupportsWhereSets)
							_WhereStatement = vHierarchyInfo.Set;
						else
						{
							_WithComponents.Add(new WithComponent(WithComponentType.wkMember, _WhereComponentName, AggregateMemberPlainBuild(vHierarchyInfo.Set), false));
							_WhereStatement = _WhereComponentName;
						}
					}
					else
						if (vHierarchyInfo.Set != string.Empty)
						{
							// Any other selection kind needs both a named WITH SET and a member
							// that aggregates it; an empty Set leaves the hierarchy out of WHERE.
							_WithComponents.Add(new WithComponent(WithComponentType.wkSet, vHierarchyName, vHierarchyInfo.Set));
							_WithComponents.Add(new WithComponent(WithComponentType.wkMember, _WhereComponentName, AggregateMemberStupidBuild(vHierarchyName, vHierarchyConfig.ID), false));
							_WhereStatement = _WhereComponentName;
						}
				if (_WhereStatement != string.Empty)
				{
					_WhereComponents.Add(new WhereComponent(vHierarchyConfig.Kind, _WhereStatement, _ElementsCount));
					// Measure hierarchies still go into WHERE but not into the context set given
					// to calculations.
					if (vHierarchyConfig.Kind != HierarchyKindEnum.hkMeasures)
					{
						_AddedWhereSets.Add(_WhereStatement);
					}
				}
			}

			#endregion MDXWhereComponents

			// Builds the context for calculations by cross-joining the WHERE statements: one gives
			// "{s}", two give "{{s1} * {s2}}".
			if (_AddedWhereSets.Count > 0)
			{
				StringBuilder vResult = new StringBuilder();
				if (_AddedWhereSets.Count > 1)
				{
					vResult.Append("{");
				}
				int i = 0;
				foreach (string vValue in _AddedWhereSets)
				{
					++i;
					if (i > 1)
					{
						vResult.Append(" * ");
					}
					vResult.Append("{");
					vResult.Append(vValue);
					vResult.Append("}");
				}
				if (_AddedWhereSets.Count > 1)
				{
					vResult.Append("}");
				}
				ContextContent = vResult.ToString();
			}
			StringBuilder vMDXDecs = new StringBuilder();

			// Columns are the braced list of selected measures, or empty when no measure is
			// configured.
			_ColumnsSet = GetAggregateMeasure(_TreeMapPageConfiguration.Measures);

			TreeMapDimensionsConfiguration vDimensionsConfig = new TreeMapDimensionsConfiguration(_TreeMapPageConfiguration.Rows.Hierarchies);
			// aCheckParent is true, so this pass also decides which runs get parent-member queries
			// and fills _ParentSetContents.
			GetSetElementsFromDimensions(vDimensionsConfig, _RowsSetContents, true);

			string vRowsContent = null;
			// For scatter play, vRowsContent receives the rows without the context part, and
			// calculations are evaluated against that instead of the full rows set.
			_RowsSet = vIsScatterPlay ? MDXWithComponentsAndContextSeparate(ref vRowsContent) : RowsSetBuild();
			if ((Calculations != null) && (Calculations.Count > 0))
			{
				CalculationsWithComponentsAdd(vIsScatterPlay ? vRowsContent : _RowsSet, vDimensionsConfig);
			}

			// The third argument of WithContentAppend is true only for the first non-empty group
			// of WITH parts: set-info groups come first, and _WithComponents gets true only if
			// none of them had parts.
			bool vWithComponentsAdded = false;
			foreach (TreeMapSetInfo vSetInfo in _SetSortedInfos.Values)
			{
				if (vSetInfo.WithComponents.Count != 0)
				{
					WithContentAppend(vMDXDecs, vSetInfo.WithComponents, !vWithComponentsAdded);
					vWithComponentsAdded = true;
				}
			}
			WithContentAppend(vMDXDecs, _WithComponents, !vWithComponentsAdded);
			// The WITH text is taken before SELECT is appended; parent-member queries reuse it.
			_MDXWithComponents = vMDXDecs.ToString();

			vMDXDecs.Append("SELECT");
			vMDXDecs.Append("\n");
			if (_ColumnsSet == string.Empty)
			{
				vMDXDecs.Append("{} ON COLUMNS");
			}
			else
			{
				vMDXDecs.Append(_ColumnsSet);
				vMDXDecs.Append(" ON COLUMNS");
			}
			vMDXDecs.Append(",");
			vMDXDecs.Append("\n");
			if (_RowsSet == string.Empty)
			{
				vMDXDecs.Append("{} ON ROWS");
			}
			else
			{
				if (_TreeMapPageConfiguration.ReportParameters.HideEmptyItems)
				{
					// NON EMPTY is added only when HideEmptyItems is set and either the
					// size-measure slot is null or the page is a scatter page.
					if ((_TreeMapPageConfiguration.Measures.Measures[OlapTreeMapTree.M_SIZE_ID] == null) || _TreeMapPageConfiguration.IsScatterPage)
					{
						vMDXDecs.Append("NON EMPTY ");
					}
				}
				vMDXDecs.Append(_RowsSet);
				vMDXDecs.Append(" DIMENSION PROPERTIES PARENT_UNIQUE_NAME ON ROWS");
			}
			vMDXDecs.Append("\n");
			// The FROM/WHERE text is stored as well, for parent-member queries and the
			// MDXFromAndWhere property.
			vMDXDecs.Append(_MDXFromAndWhere = MDXFromAndWhereGet(_WhereComponents, CubeWithBrackets, ServerVersion, false, SubSelect));
			_MDX = vMDXDecs.ToString();

			#region MDXParentDimension
			_MDXForParentMembers = new OrderedDictionary();
			foreach (SetLinks vSetContent in _RowsSetContents)
			{
				// Only runs marked IsParents by GetSetElementsFromDimensions get a query.
				if (vSetContent.IsParents)
				{
					StringBuilder vResult = new StringBuilder();
					bool _WithComponentsAdded = true;
					// Non-simple runs may reference calculated members, so the main WITH block is
					// copied in when calculations exist; the flag then tells WithContentAppend
					// that WITH has already been written.
					if ((!vSetContent.IsSimpleParentsSet) && (Calculations != null) && (Calculations.Count > 0) && (!String.IsNullOrEmpty(_MDXWithComponents)))
					{
						vResult.Append(_MDXWithComponents);
						_WithComponentsAdded = false;
					}

					// The overload taking a set name picks from _ParentSetContents the set for
					// this run.
					WithContentAppend(vResult, _ParentSetContents, vSetContent.Name, _WithComponentsAdded);

					vResult.Append("SELECT");
					vResult.Append(ENTER_TAB);
					vResult.Append("{");
					if (vSetContent.IsSimpleParentsSet)
					{
						vResult.Append(vSetContent.Name);
					}
					else
					{
						// For non-simple runs the rows are the ancestors of each member of the run
						// set, excluding the member itself, e.g. for a City member: Country and
						// the All member, not the City.
						vResult.Append("GENERATE(");
						vResult.Append(vSetContent.Name);
						vResult.Append(", EXCEPT(ASCENDANTS(");
						vResult.Append(vSetContent.Name);
						vResult.Append(".CurrentMember), {");
						vResult.Append(vSetContent.Name);
						vResult.Append(".CurrentMember}))");
					}
					vResult.Append("} DIMENSION PROPERTIES PARENT_UNIQUE_NAME ON ROWS,");
					vResult.Append(ENTER_TAB);
					vResult.Append("{} ON COLUMNS");
					vResult.Append("\n");
					// Runs that contain a set hierarchy use the main FROM/WHERE so the slice still
					// restricts them; others query the bare cube.
					if ((vSetContent.ContainsSet) && (!String.IsNullOrEmpty(_MDXFromAndWhere)))
						vResult.Append(_MDXFromAndWhere);
					else
					{
						vResult.Append("FROM ");
						vResult.Append(CubeWithBrackets);
					}

					// OrderedDictionary.Add throws ArgumentException if two parent runs have the
					// same hierarchy ID.
					_MDXForParentMembers.Add(vSetContent.HierarchyID, vResult.ToString());
				}
			}
			#endregion MDXParentDimension
		}

		/// <summary>
		/// Each non-null measure must have a non-null selection tree with at least one element,
		/// since its first member ID is read without checks. E.g. measures M1 and M2 give
		/// "{M1&lt;TOOLTIPS_SEPARATOR&gt;M2}".
		/// </summary>
		private static string GetAggregateMeasure(TreeMapMeasuresConfiguration aMeasures)
		{
			StringBuilder vResult = new StringBuilder();
			int i = 0;
			foreach (TreeMapHierarchyConfiguration vMeasureConfig in aMeasures.Measures)
			{
				if (vMeasureConfig != null)
				{
					if (i > 0)
					{
						vResult.Append(TOOLTIPS_SEPARATOR);
					}

					vResult.Append(vMeasureConfig.SelectionTree.ElementConfigurationList[0].MemberID);
					i++;
				}
			}

			if (i == 0)
			{
				return string.Empty;
			}
			else
			{
				return "{" + vResult.ToString() + "}";
			}
		}

		private string DrillStaticElementLastLevelName(List<TreeMapHierarchyConfiguration> aHierarchies, int aBeginIndex, int aEndIndex, bool aParentIsSet, ref bool aFilterPresent)
		{
			return DrillStaticElementLastLevelName(aHierarchies, aBeginIndex, aEndIndex, 0, false, aParentIsSet, ref aFilterPresent);
		}

		/// <summary>
		/// Builds the set text for the run of hierarchies aBeginIndex..aEndIndex of one dimension.
		/// The outer call (aParentTotal false) first drops parent levels that add nothing;
		/// recursion (aParentTotal true) reuses the reduced list. Each extra level nests
		/// GENERATE(parent AS [..._Generate], FILTER(child AS [..._Filter], IsAncestor(...))), so a
		/// child member is kept only under its selected parent.
		/// </summary>
		private string DrillStaticElementLastLevelName(List<TreeMapHierarchyConfiguration> aHierarchies, int aBeginIndex, int aEndIndex, int aTabCounter, bool aParentTotal, bool aParentIsSet, ref bool aFilterPresent)
		{
			List<TreeMapHierarchyConfiguration> vHierarchies;
			// Walking from the end backwards, the last hierarchy is always kept; earlier ones are
			// kept if they are not full-level sets or once any hierarchy at or after them has
			// IsGenerate. aFilterPresent reports whether any hierarchy had IsGenerate.
			if (!aParentTotal)
			{
				vHierarchies = new List<TreeMapHierarchyConfiguration>(aHierarchies.Count);
				aFilterPresent = false;
				for (int i = aEndIndex; i >= aBeginIndex; i--)
				{
					TreeMapHierarchyConfiguration vCurHierarchyConfig = aHierarchies[i];
					if (vCurHierarchyConfig.IsGenerate)
					{
						aFilterPresent = true;
					}
					if ((i == aEndIndex) || aFilterPresent || (!vCurHierarchyConfig.IsFullLevelSet))
					{
						vHierarchies.Add(vCurHierarchyConfig);
					}
				}
				// The list was built backwards, so it is reversed and the indexes are rebased to
				// cover it entirely.
				vHierarchies.Reverse();
				aBeginIndex = 0;
				aEndIndex = vHierarchies.Count - 1;
			}
			else
			{
				vHierarchies = aHierarchies;
			}

			string vStringRepeat = StringUtils.StringRepeat("\t", aTabCounter);

			// A single level is just that hierarchy's set; aParentIsSet asks for the unfiltered
			// variant used by parent-member queries.
			if (aBeginIndex == aEndIndex)
			{
				TreeMapSetInfo vHierarchyInfo = (TreeMapSetInfo)_SetSortedInfos[NameSetSortedForHierarchyBuild(vHierarchies[aBeginIndex])];
				if (!aParentIsSet)
				{
					return vHierarchyInfo.TabbedSetGet(aTabCounter);
				}
				else
				{
					return vHierarchyInfo.TabbedSetNotFilteredGet(aTabCounter);
				}
			}
			else
			{
				System.Text.StringBuilder vDrillQueryText = new System.Text.StringBuilder();
				vDrillQueryText.Append(vStringRepeat);
				vDrillQueryText.Append("{");
				vDrillQueryText.Append("\n");
				vDrillQueryText.Append(vStringRepeat);
				vDrillQueryText.Append("GENERATE(");
				vDrillQueryText.Append("\n");

				// The parent is always the level just before the end; its sorted set name also
				// names the Generate alias that the child filter refers to.
				string vHierarchyNameSorted = NameSetSortedForHierarchyBuild(vHierarchies[aEndIndex - 1]);

				if (aEndIndex - aBeginIndex == 1)
				{
					TreeMapSetInfo vParentHierarchyInfo = (TreeMapSetInfo)_SetSortedInfos[vHierarchyNameSorted];
					vDrillQueryText.Append(aParentIsSet ? vParentHierarchyInfo.TabbedSetNotFilteredGet(aTabCounter + 1) : vParentHierarchyInfo.TabbedSetGet(aTabCounter + 1));
				}
				else
				{
					// For three or more levels the parent side is this same construction for the
					// shorter run, one tab deeper.
					vDrillQueryText.Append(DrillStaticElementLastLevelName(vHierarchies, aBeginIndex, aEndIndex - 1, aTabCounter + 1, true, aParentIsSet, ref aFilterPresent));
				}
				vDrillQueryText.Append(" as [");
				vDrillQueryText.Append(vHierarchyNameSorted);
				vDrillQueryText.Append("_Generate],");
				vDrillQueryText.Append("\n");

				vDrillQueryText.Append(vStringRepeat);
				vDrillQueryText.Append("\t");

				string vHierarchyName = NameSetSortedForHierarchyBuild(vHierarchies[aEndIndex]);
				TreeMapSetInfo vHierarchyInfo = (TreeMapSetInfo)_SetSortedInfos[vHierarchyName];

				// In parent mode, or when the child is not a Generate set, the child set is
				// filtered directly by IsAncestor.
				if (aParentIsSet || (!vHierarchyInfo.IsGenerate))
				{
					vDrillQueryText.Append("FILTER(");
					vDrillQueryText.Append("\n");
					vDrillQueryText.Append(aParentIsSet ? vHierarchyInfo.TabbedSetNotFilteredGet(aTabCounter + 2) : vHierarchyInfo.TabbedSetGet(aTabCounter + 2));
					vDrillQueryText.Append(" as [");
					vDrillQueryText.Append(vHierarchyName);
					vDrillQueryText.Append("_Filter],");
					vDrillQueryText.Append("\n");
					vDrillQueryText.Append(vStringRepeat);
					vDrillQueryText.Append("\t");
					vDrillQueryText.Append("\t");
					vDrillQueryText.Append("IsAncestor([");
					vDrillQueryText.Append(vHierarchyNameSorted);
					vDrillQueryText.Append("_Generate].Current, [");
					vDrillQueryText.Append(vHierarchyName);
					vDrillQueryText.Append("_Filter].Current))");
				}
				else
				{
					// Otherwise FilterGet receives a FILTER template whose set position is the
					// placeholder "{0}" instead of a concrete set.
					StringBuilder vGenerateWrapperInner = new StringBuilder();
					vGenerateWrapperInner.Append("FILTER(");
					vGenerateWrapperInner.Append("\n");
					vGenerateWrapperInner.Append("{0}");
					vGenerateWrapperInner.Append(" as [");
					vGenerateWrapperInner.Append(vHierarchyName);
					vGenerateWrapperInner.Append("_Filter],");
					vGenerateWrapperInner.Append("\n");
					vGenerateWrapperInner.Append(vStringRepeat);
					vGenerateWrapperInner.Append("\t");
					vGenerateWrapperInner.Append("\t");
					vGenerateWrapperInner.Append("IsAncestor([");
					vGenerateWrapperInner.Append(vHierarchyNameSorted);
					vGenerateWrapperInner.Append("_Generate].Current, [");
					vGenerateWrapperInner.Append(vHierarchyName);
					vGenerateWrapperInner.Append("_Filter].Current))");
					vDrillQueryText.Append(vHierarchyInfo.FilterGet(vGenerateWrapperInner.ToString(), aTabCounter + 2));
				}
				vDrillQueryText.Append(")");
				vDrillQueryText.Append(vStringRepeat);
				vDrillQueryText.Append("\n");
				vDrillQueryText.Append(vStringRepeat);
				vDrillQueryText.Append("}");
				return vDrillQueryText.ToString();
			}
		}

		/// <summary>
		/// Splits each dimension's hierarchies into runs of consecutive equal IDs, e.g. IDs X, X, Y
		/// give runs [0..1] and [2..2], and adds one SetLinks per run with its drilled set text.
		/// With aCheckParent it also decides whether the run gets a parent-member query and stores
		/// the parent set for it.
		/// </summary>
		private void GetSetElementsFromDimensions(TreeMapDimensionsConfiguration aDimensionsConfig, IList<SetLinks> aSetIDItemsToQuery, bool aCheckParent)
		{
			foreach (TreeMapDimensionConfiguration aDimensionConfig in aDimensionsConfig.Dimensions)
			{
				int vBeginIndex = 0;
				while (vBeginIndex < aDimensionConfig.Hierarchies.Count)
				{
					int vEndIndex = vBeginIndex;
					while ((vEndIndex < aDimensionConfig.Hierarchies.Count) && (aDimensionConfig.Hierarchies[vBeginIndex].ID == aDimensionConfig.Hierarchies[vEndIndex].ID))
					{
						vEndIndex++;
					}
					// The inner loop ends one past the run, so the index is stepped back to the
					// run's last hierarchy, which also names the run.
					vEndIndex--;

					TreeMapHierarchyConfiguration vHierarchyConfig = aDimensionConfig.Hierarchies[vEndIndex];
					string vSetName = "[" + NameSetStupidForHierarchyPreparedGet(vHierarchyConfig.ID) + "_PRECALC]";
					bool vFilterPresent = false;
					string vSetContent = DrillStaticElementLastLevelName(aDimensionConfig.Hierarchies, vBeginIndex, vEndIndex, false, ref vFilterPresent);
					bool vIsSimpleParentsSet = false;
					bool vIsParents = false;
					bool vContainsSet = false;
					if (aCheckParent)
					{
						// A simple parents set is a single-hierarchy tree selection that is not a
						// set; its set info already offers a ParentSet.
						vIsSimpleParentsSet = (vEndIndex - vBeginIndex == 0) && (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skTree) && (!vHierarchyConfig.IsSet);
						vIsParents = GenerateAllowedForSimpleScatterPage(vHierarchyConfig.ID, vIsSimpleParentsSet);
						if (vIsParents)
						{
							bool vParentFilterPresent = false;
							string vParentSet = vIsSimpleParentsSet
								? ((TreeMapSetInfo)_SetSortedInfos[NameSetSortedForHierarchyBuild(vHierarchyConfig)]).ParentSet
								: DrillStaticElementLastLevelName(aDimensionConfig.Hierarchies, vBeginIndex, vEndIndex, true, ref vParentFilterPresent);
							// An empty parent set clears IsParents, so no parent query is built
							// for the run.
							if (!string.IsNullOrEmpty(vParentSet))
							{
								_ParentSetContents.Add(new WithComponent(HierarchyKindEnum.hkRegular, WithComponentType.wkSet, vSetName, vParentSet));
								// ContainsSet looks at every hierarchy of the dimension, not only
								// the run, and later decides whether the parent query reuses the
								// main FROM/WHERE.
								foreach (TreeMapHierarchyConfiguration vDimensionHierarchyConfig in aDimensionConfig.Hierarchies)
								{
									if (vDimensionHierarchyConfig.IsSet)
									{
										vContainsSet = true;
										break;
									}
								}
							}
							else
							{
								vIsParents = false;
							}
						}
					}
					aSetIDItemsToQuery.Add(new SetLinks(vHierarchyConfig.ID, vSetName, vSetContent, vFilterPresent, vIsParents, vIsSimpleParentsSet, vContainsSet));
					vBeginIndex = vEndIndex + 1;
				}
			}
		}

		/// <summary>
		/// Standard row-set builder: runs are cross-joined with "*", and a run with IsGenerate
		/// (after the first) wraps everything built so far in Generate. E.g. runs A then B with B
		/// generating give "{\nGenerate(A,\n{&lt;A ID&gt;.CurrentMember} * B)\n}".
		/// </summary>
		private string RowsSetBuild()
		{
			StringBuilder vResult = new StringBuilder();
			List<string> vGeneratedHierarchies = new List<string>();
			int vCount = 0;
			foreach (SetLinks vSetLink in _RowsSetContents)
			{
				vCount++;
				if ((vCount > 1) && vSetLink.IsGenerate)
				{
					StringBuilder vResultGenerate = new StringBuilder();
					vResultGenerate.Append("Generate(");
					vResultGenerate.Append(vResult.ToString());
					vResultGenerate.Append(",");
					vResultGenerate.Append("\n");
					foreach (string vValue in vGeneratedHierarchies)
					{
						vResultGenerate.Append("{");
						vResultGenerate.Append(vValue);
						vResultGenerate.Append(".CurrentMember}");
						vResultGenerate.Append(" * ");
					}
					vResultGenerate.Append(vSetLink.Value);
					vResultGenerate.Append(")");
					vResult = vResultGenerate;
				}
				else
				{
					if (vCount > 1)
					{
						vResult.Append("\n");
						vResult.Append("*");
						vResult.Append("\n");
					}
					vResult.Append(vSetLink.Value);
				}
				// Every run's hierarchy ID is recorded, so later Generate wrappers pin all earlier
				// hierarchies through CurrentMember.
				vGeneratedHierarchies.Add(vSetLink.HierarchyID);
			}
			// With no runs the empty string is returned, which the caller turns into "{} ON ROWS".
			if (vCount > 0)
			{
				return "{\n" + vResult + "\n}";
			}
			return vResult.ToString();
		}

		/// <summary>
		/// Same key as NameSetForHierarchyBuild, so drill code and set-up code address the same
		/// _SetSortedInfos entries.
		/// </summary>
		private string NameSetSortedForHierarchyBuild(TreeMapHierarchyConfiguration aHierarchyConfiguration)
		{
			return NameSetForHierarchyBuild(aHierarchyConfiguration);
		}

		/// <summary>
		/// Converts slice hierarchies into WhereComponents for action tuples. In action mode only
		/// single-member tree selections without a filter are accepted, and any other selection
		/// kind throws an ExceptionDrillthroughMDXBuilder warning whatever the mode. Empty members
		/// are skipped.
		/// </summary>
		private void GetSetElementsForLevel(TreeMapHierarchiesConfiguration aHierarchies, List<WhereComponent> aOutput, bool aIsAction)
		{
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in aHierarchies)
			{
				string vHierarchyName = NameSetForHierarchyBuild(vHierarchyConfig);
				TreeMapSetInfo vHierarchyInfo = (TreeMapSetInfo)_SetSortedInfos[vHierarchyName];
				string vMember;
				int vElementsCount = 1000;
				if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skTree)
				{
					if (aIsAction)
					{
						vMember = vHierarchyInfo.AggregateMember;
						// The check follows the read of AggregateMember, so the exception fires
						// only after the member has been read.
						if ((vHierarchyInfo.AggregateMemberElementsCount > 1) || (vHierarchyInfo.HierarchyConfiguration.Filter != null))
						{
							throw new ExceptionDrillthroughMDXBuilder("You cannot use selected action when several members are selected or filter is added in slice", ExceptionKind.Warning);
						}
					}
					else if (vHierarchyInfo.HierarchyConfiguration.Filter != null)
					{
						// Outside action mode a filtered tree uses the aggregate set rather than a
						// single member.
						vMember = vHierarchyInfo.AggregateSet;
					}
					else
					{
						vMember = vHierarchyInfo.AggregateMember;
					}
					if (vHierarchyInfo.HierarchyConfiguration.Filter == null)
					{
						vElementsCount = vHierarchyInfo.AggregateMemberElementsCount;
					}
				}
				else if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
				{
					if (aIsAction)
					{
						throw new ExceptionDrillthroughMDXBuilder("You cannot use selected action when there is a hierarchy with selection kind skMDX", ExceptionKind.Warning);
					}
					vMember = vHierarchyInfo.Set;
				}
				else
				{
					throw new ExceptionDrillthroughMDXBuilder("You cannot use selected action when there is a hierarchy with selection kind skMDX", ExceptionKind.Warning);
				}
				// Empty members are left out of the output, and with them out of the tuple.
				if (!string.IsNullOrEmpty(vMember))
				{
					aOutput.Add(new WhereComponent(vHierarchyConfig.Kind, vMember, vElementsCount));
				}
			}
		}

        /// <summary>
        /// Lists the slice sets that drill-through needs, skipping measures. aUseSubeCube becomes
        /// true when any tree selection has several members or a filter, or when any selection is a
        /// key range. Set infos are built fresh, without a first measure, and are not stored in
        /// _SetSortedInfos.
        /// </summary>
        public IList<string> DrillthroughContextGet(out bool aUseSubeCube)
		{
            aUseSubeCube = false;
            IList<string> vResult = new List<string>();

            foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Slice.Hierarchies)
            {
                if (vHierarchyConfig.Kind != HierarchyKindEnum.hkMeasures)
                {
                    string vHierarchyName = NameSetForHierarchyBuild(vHierarchyConfig);
                    TreeMapSetInfo vHierarchyInfo = new TreeMapSetInfo(vHierarchyConfig, ServerVersion);
                    vHierarchyInfo.Initialize(vHierarchyName, KeyRangeInfos, null);
                    string vSet = null;
                    if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skTree)
                    {
                        vSet = vHierarchyInfo.AggregateSet;
                        if ((vHierarchyInfo.AggregateMemberElementsCount > 1) || (vHierarchyConfig.Filter != null))
                        {
                            aUseSubeCube = true;
                        }
                    }
                    else if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
                    {
                        vSet = vHierarchyInfo.Set;
                        aUseSubeCube = true;
                    }
                    if (!String.IsNullOrEmpty(vSet))
                    {
                        vResult.Add(vSet);
                    }
                }
            }

            return vResult;
		}

		/// <summary>
		/// Indicates whether generate query may be executed.
		/// </summary>
		public bool GenerateAllowed()
		{
			// Returns false when a hierarchy ID appears again on rows after a different ID in
			// between, and some hierarchy from the first occurrence up to the repeat has
			// IsGenerate. E.g. rows A, B, A with B generating: i=0, j=1 sets Generatable and
			// aIdentical, j=2 matches A again, so false.
			for (int i = 0; i < _TreeMapPageConfiguration.Rows.Hierarchies.Count - 1; i++)
			{
				TreeMapHierarchyConfiguration HConfig = _TreeMapPageConfiguration.Rows.Hierarchies[i];
				bool Generatable = HConfig.IsGenerate;
				bool aIdentical = false;
				for (int j = i + 1; j < _TreeMapPageConfiguration.Rows.Hierarchies.Count; j++)
				{
					TreeMapHierarchyConfiguration vHConfig1 = _TreeMapPageConfiguration.Rows.Hierarchies[j];
					if (vHConfig1.IsGenerate)
					{
						Generatable = true;
					}
					// Despite its name, aIdentical turns true once a different ID has been seen
					// after position i.
					if (HConfig.ID != vHConfig1.ID)
					{
						aIdentical = true;
					}
					else if (aIdentical)
					{
						if (Generatable)
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <inheritdoc/>
		public override Dictionary<string, string> KeyRangeSetsPrepare()
		{
			Dictionary<string, string> vResult = new Dictionary<string, string>();
			// Rows first, then slice; keys come from NameSetForHierarchyBuild and the internal
			// filter names.
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Rows.Hierarchies)
			{
				BuildSetsForInternalFiltersAndParentSetsign(vResult, vHierarchyConfig, NameSetForHierarchyBuild(vHierarchyConfig));
			}
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Slice.Hierarchies)
			{
				BuildSetsForInternalFiltersAndParentSetsign(vResult, vHierarchyConfig, NameSetForHierarchyBuild(vHierarchyConfig));
			}
			return vResult;
		}

		/// <summary>
		/// Returns the MDX statement for use with drill through functions.
		/// </summary>
		/// <param name="aPageConfigXML">The page config xml.</param>
		/// <param name="aCalculations"></param>
		/// <param name="aHierarchyID">The hierarchy ID.</param>
		/// <param name="aServerVersion"></param>
		/// <param name="aFirstMeasure"></param>
		public static string MDXForDrillByGet(string aPageConfigXML, Dictionary<string, CalculationMDX> aCalculations, string aHierarchyID, ASServerVersion aServerVersion, string aFirstMeasure)
		{
			XmlDocument vDoc = new XmlDocument();

			vDoc.LoadXml(aPageConfigXML);
			TreeMapPageConfiguration vConfig = new TreeMapPageConfiguration(vDoc.DocumentElement);

			string vMDXSetsName = null;
			// Only the first slice hierarchy with the requested ID is used; its selection kind
			// decides between the aggregate set and the key-range set.
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in vConfig.Slice.Hierarchies)
			{
				if (vHierarchyConfig.ID == aHierarchyID)
				{
					// This set info is built without a server version and is never initialized,
					// unlike those in instance methods.
					TreeMapSetInfo vHierarchyInfo = new TreeMapSetInfo(vHierarchyConfig);
					if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skTree)
					{
						vMDXSetsName = vHierarchyInfo.AggregateSet;
						break;
					}
					else if (vHierarchyConfig.SelectionKind == HierarchySelectionKindEnum.skKeyRange)
					{
						vMDXSetsName = vHierarchyInfo.Set;
						break;
					}
					else
					{
						break;
					}
				}
			}
			// Returns null when the hierarchy is not in the slice, has another selection kind, or
			// yields an empty set.
			if (!String.IsNullOrEmpty(vMDXSetsName))
			{
				return MDXBuilderBase.MDXForDrillByGet(vMDXSetsName, vConfig.ReportParameters.CubeName, aCalculations, aHierarchyID, aServerVersion, aFirstMeasure);
			}
			else
			{
				return null;
			}
		}

		/// <inheritdoc/>
		public static string MDXForSetElememtsGet(OlapSetObjectBase aSet, OlapLevelObjectBase aLevel, string aPageConfigXML, string aFirstMeasure, bool aSubSelect, SetMDXType aType, object aState)
		{
			// A builder is created only when page XML is given; otherwise the base method receives
			// null instead of a builder.
			return MDXBuilderBase.MDXForSetElememtsGet(aSet, aLevel, !string.IsNullOrEmpty(aPageConfigXML)
				? new TreeMapMDXBuilder(aPageConfigXML, aSet.CalculationMDXs, aSubSelect, aSet.ConnectionInfo.ServerVersion)
				: null, aFirstMeasure, aType, aState);
		}

		/// <summary>
		/// Returns the tuple by context.
		/// </summary>
		public string TupleForActionGet(bool aIsAction)
		{
			// The shared _SetSortedInfos is cleared and refilled with slice infos only, so row
			// infos from an earlier build are discarded.
			_SetSortedInfos.Clear();
			foreach (TreeMapHierarchyConfiguration vHierarchyConfig in _TreeMapPageConfiguration.Slice.Hierarchies)
			{
				string vHierarchyName = NameSetForHierarchyBuild(vHierarchyConfig);
				TreeMapSetInfo vHierarchyInfo = new TreeMapSetInfo(vHierarchyConfig, ServerVersion);
				vHierarchyInfo.Initialize(vHierarchyName, KeyRangeInfos, null);
				_SetSortedInfos.Add(vHierarchyName, vHierarchyInfo);
			}

			List<WhereComponent> vOutput = new List<WhereComponent>();
			GetSetElementsForLevel(_TreeMapPageConfiguration.Slice.Hierarchies, vOutput, aIsAction);
			StringBuilder vResultContext = new StringBuilder();

			int i = 0;
			foreach (WhereComponent vWhereComponent in vOutput)
			{
				// Members are joined with commas, e.g. "m1,m2"; no braces or parentheses are
				// added.
				if (i++ > 0)
				{
					vResultContext.Append(",");
				}
				vResultContext.Append(vWhereComponent.Member);
			}
			return vResultContext.ToString();
		}

		/// <inheritdoc/>
		public override string Cube
		{
			get
			{
				return _TreeMapPageConfiguration.ReportParameters.CubeName;
			}
		}

		/// <inheritdoc/>
		public string CubeWithBrackets
		{
			get
			{
				string vResult = _TreeMapPageConfiguration.ReportParameters.CubeName;
				// A cube name already starting with "[" is returned unchanged; "Sales" becomes
				// "[Sales]".
				if (vResult.StartsWith("["))
				{
					return vResult;
				}
				else
				{
					return "[" + vResult + "]";
				}
			}
		}

		/// <inheritdoc/>
		public override string Description
		{
			get
			{
				if (!(_MDXInited)) MakeMdxWithTreemapComponents();
				// The description is rebuilt on each read; the lazy build runs first only if MDX
				// has not been generated.
				GenerateDescription();
				return _Description;
			}
		}

		/// <inheritdoc/>
		public override string MDX
		{
			get
			{
				if (!(_MDXInited)) MakeMdxWithTreemapComponents();
				return _MDX;
			}
		}

		/// <summary>
		/// Ordered dictionary with the MDX for parent members.
		/// </summary>
		public OrderedDictionary MDXForParentMembers
		{
			get
			{
				if (!(_MDXInited)) MakeMdxWithTreemapComponents();
				return _MDXForParentMembers;
			}
		}

		/// <inheritdoc/>
		public override string MDXFromAndWhere
		{
			get
			{
				if (!(_MDXInited)) MakeMdxWithTreemapComponents();
				return _MDXFromAndWhere;
			}
		}

		/// <inheritdoc/>
		public override string MDXWitnComponents
		{
			get
			{
				if (!(_MDXInited)) MakeMdxWithTreemapComponents();
				return _MDXWithComponents;
			}
		}

		/// <inheritdoc/>
		public string PrintDescription
		{
			get
			{
				if (!(_MDXInited)) MakeMdxWithTreemapComponents();
				// Rebuilds _Description as well, then flattens it to one line.
				GeneratePrintDescription();
				return _PrintDescription;
			}
		}

		/// <summary>
		/// Resolves calculation macros into named WITH sets. The builder stores rows, context and
		/// first/last-on-rows content plus per-hierarchy query sets; SetNameRegister records each
		/// name on first use together with the content current at that moment, and SetsGet returns
		/// every recorded set for emission.
		/// </summary>
		private sealed class EvaluationManager
		{
			private string _RowsContent;
			private string _ContextContent;
			private string _FirstOnRows;
			private string _LastOnRows;
			/// <summary>
			/// Registered set name to its MDX content, filled only by SetNameRegister and emitted
			/// by CalculationsWithComponentsAdd.
			/// </summary>
			private readonly Dictionary<string, string> _Sets = new Dictionary<string, string>();
			/// <summary>
			/// Hierarchy ID to that hierarchy's set, from slice set-up and DynamicSetRows.
			/// </summary>
			private readonly Dictionary<string, string> _QueryElementSets = new Dictionary<string, string>();

			/// <summary>
			/// E.g. "[Date].[Calendar Year]" becomes "[Date_Calendar Year]", then "Date_Calendar
			/// Year", then "Date_Calendar_Year".
			/// </summary>
			private static string NameStrippedGet(string aName)
			{
				return aName.Replace("].[", "_").Replace("[", string.Empty).Replace("]", string.Empty).Replace(" ", "_");
			}

			private string QueryElementSetGet(string aHierarchyID)
			{
				foreach (KeyValuePair<string, string> vPair in _QueryElementSets)
				{
					if (vPair.Key == aHierarchyID)
					{
						// A hierarchy registered with empty content gives the empty set "{}".
						return !string.IsNullOrEmpty(vPair.Value) ? vPair.Value : "{}";
					}
				}
				// An unknown hierarchy falls back to its default member.
				return aHierarchyID + ".DefaultMember";
			}

			public string SetNameRegister(string aSetName)
			{
				// Registering again returns the existing name without refreshing its content, so
				// later content changes are not seen.
				if (_Sets.ContainsKey(aSetName))
				{
					return aSetName;
				}
				// The four reserved names take a snapshot of the matching stored content; other
				// names are treated as hierarchy IDs.
				switch (aSetName)
				{
					case "[!SET_ROWS!]":
						_Sets.Add("[!SET_ROWS!]", RowsContentGet());
						return aSetName;
					case "[!SET_CONTEXT!]":
						_Sets.Add("[!SET_CONTEXT!]", ContextContentGet());
						return aSetName;
					case "[!SET_FIRST_ON_ROWS!]":
						_Sets.Add("[!SET_FIRST_ON_ROWS!]", FirstOnRowsGet());
						return aSetName;
					case "[!SET_LAST_ON_ROWS!]":
						_Sets.Add("[!SET_LAST_ON_ROWS!]", LastOnRowsGet());
						return aSetName;
				}
				string vName = string.Format("[!SET_{0}!]", NameStrippedGet(aSetName));
				if (!_Sets.ContainsKey(vName))
				{
					_Sets.Add(vName, QueryElementSetGet(aSetName));
				}
				return vName;
			}

			/// <summary>
			/// Uses Dictionary.Add, so registering the same hierarchy ID twice throws
			/// ArgumentException.
			/// </summary>
			public void AddQueryElementSets(string aHierarchyID, string aSet)
			{
				_QueryElementSets.Add(aHierarchyID, aSet);
			}

			public Dictionary<string, string> SetsGet()
			{
				// When the first-on-rows and last-on-rows sets have identical content, the last
				// one is redefined as a reference to the first set name instead of repeating the
				// MDX.
				if ((_Sets.Count > 1)
					&& _Sets.ContainsKey("[!SET_FIRST_ON_ROWS!]")
					&& _Sets.ContainsKey("[!SET_LAST_ON_ROWS!]")
					&& (_Sets["[!SET_FIRST_ON_ROWS!]"] == _Sets["[!SET_LAST_ON_ROWS!]"]))
				{
					_Sets["[!SET_LAST_ON_ROWS!]"] = "[!SET_FIRST_ON_ROWS!]";
				}
				return _Sets;
			}

			/// <summary>
			/// Each content getter returns "{}" when its value is null or empty, so a registered
			/// set never has an empty definition.
			/// </summary>
			public string RowsContentGet()
			{
				if (string.IsNullOrEmpty(_RowsContent))
				{
					return "{}";
				}
				return _RowsContent;
			}

			public void RowsContentSet(string aValue)
			{
				_RowsContent = aValue;
			}

			public string ContextContentGet()
			{
				if (string.IsNullOrEmpty(_ContextContent))
				{
					return "{}";
				}
				return _ContextContent;
			}

			public void ContextContentSet(string aValue)
			{
				_ContextContent = aValue;
			}

			public string FirstOnRowsGet()
			{
				if (string.IsNullOrEmpty(_FirstOnRows))
				{
					return "{}";
				}
				return _FirstOnRows;
			}

			public void FirstOnRowsSet(string aValue)
			{
				_FirstOnRows = aValue;
			}

			public string LastOnRowsGet()
			{
				if (string.IsNullOrEmpty(_LastOnRows))
				{
					return "{}";
				}
				return _LastOnRows;
			}

			public void LastOnRowsSet(string aValue)
			{
				_LastOnRows = aValue;
			}
		}
	}
}
