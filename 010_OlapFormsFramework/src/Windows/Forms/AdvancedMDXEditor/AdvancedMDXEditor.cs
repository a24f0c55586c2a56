/*
 * Builds an MDX editing panel: a text editor above four pick-lists (cube dimensions, measures,
 * sets and a catalogue of MDX function templates) whose double-clicked entries are written into
 * the editor. DataInit must be called after construction to fill all four trees; until then they
 * have no data source. It binds the caller's cube collection directly and the sets through a
 * DynamicSets wrapper, wraps the measures in a new collection with two extra placeholder measures,
 * and builds the function catalogue in code from localized strings. One double-click handler,
 * attached to all four trees in the designer part, turns the chosen node into text and replaces
 * the editor's selection with it. The ViewOnly flag locks the editor and disables the trees
 * together, while the MDX property reads and writes the editor's text directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using FormsFramework.Windows.Forms;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor
{
    public partial class AdvancedMDXEditor : AdvancedUserControl
    {
        /// <summary>
        /// Backing field for ViewOnly, kept so the getter does not have to read state back from the
        /// child controls. It starts false, which matches the designer defaults: the editor is not
        /// read-only and every tree is enabled.
        /// </summary>
        private bool _ViewOnly = false;

        #region Constructors

        /// <summary>
        /// Only creates and lays out the child controls; the trees stay empty until DataInit
        /// supplies their data sources.
        /// </summary>
        public AdvancedMDXEditor()
        {
            // The designer part declares InitializeComponent with new private, so this call binds
            // to that declaration rather than to any InitializeComponent on AdvancedUserControl.
            InitializeComponent();
        }

        #endregion

        #region IO

        /// <summary>
        /// Hides the inherited StringGet for this class with a prefixed lookup, so the function
        /// catalogue can use short keys. For example StringGet("Set") looks up
        /// "AdvancedMDXEdit_MDXFunctions_Set". Captions outside the catalogue, such as the
        /// placeholder measure names in DataInit, call base.StringGet directly with their full key.
        /// </summary>
        private String StringGet(String aString)
        {
            // The prefix is prepended without any separator handling, so the key passed in must
            // already be the exact suffix, e.g. "Group_Array".
            return base.StringGet("AdvancedMDXEdit_MDXFunctions_" + aString);
        }

        #endregion

        #region Events
        #region MDXTrees

        /// <summary>
        /// Shared MouseDoubleClick handler for the dimensions tree, the measures tree, the sets
        /// tree and the functions tree. It works out a text to insert according to the sender's
        /// type and, if that text is non-empty, puts it in place of the editor's current selection.
        /// Any other outcome (wrong sender type, folder node, click outside a row, empty id) leaves
        /// the editor unchanged.
        /// </summary>
        private void _mf_AdvancedMDXFunctions_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stays null unless one of the branches below produces text, which makes the final
            // check skip the insert.
            String vText = null;

            // Dimension and measure trees are OlapTree instances; they are tried first because
            // their ids need bracket handling that the other trees do not get.
            OlapTree vOlapTree = sender as OlapTree;
            if (vOlapTree != null)
            {
                // The text comes from the focused node, not from the node under the pointer;
                // folder nodes, whose Tag is an OlapTreeFolderObjectBase, are excluded so that
                // double-clicking a grouping node inserts nothing.
                if ((vOlapTree.FocusedNode != null) && !(vOlapTree.FocusedNode.Tag is OlapTreeFolderObjectBase))
                {
                    // Converts the click position, already in tree coordinates from the event
                    // args, into a hit test so clicks on empty space, headers or other non-row
                    // areas are ignored.
                    TreeListHitInfo hitInfo = vOlapTree.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
                    // Only a hit on a row counts; without this check a double-click below the last
                    // node would still insert the previously focused node.
                    if (hitInfo.HitInfoType == HitInfoType.Row)
                    {
                        // Takes the selected item's id from the tree; it may be null or empty,
                        // which is handled on the next line.
                        vText = vOlapTree.SelectedItemIDGet();
                        // Wraps a bare id in square brackets unless it already starts with "[",
                        // starts with "KPI" or "<<HIERARCHY.", or is one of the two placeholder
                        // measure keys added in DataInit. For example an id of Sales becomes
                        // [Sales], while [Time].[Year] and <<MEASURE.First>> pass through
                        // unchanged. The placeholder keys here must stay identical to the ones
                        // used in DataInit or they would get bracketed.
                        if (string.IsNullOrEmpty(vText) == false)
                            vText = (vText.StartsWith("[") || vText.StartsWith("KPI") || vText.StartsWith("<<HIERARCHY.") || vText == "<<MEASURE.First>>" || vText == "<<MEASURE.Last>>") ? vText : "[" + vText + "]";
                    }
                }
            }
            else
            {
                // Reached only for senders that are not OlapTree; any control implementing
                // IMDXTree is accepted here. Unlike the OlapTree branch there is no folder check
                // and no bracket wrapping, so the tree's own SelectedGet decides the exact text.
                IMDXTree vMDXTree = sender as IMDXTree;
                // A sender of any other type falls through with vText still null, so nothing is
                // inserted.
                if (vMDXTree != null)
                {
                    // Same row hit test as in the OlapTree branch, so double-clicks outside a row
                    // are ignored for these trees too.
                    TreeListHitInfo hitInfo = vMDXTree.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
                    // Only a click on a row leads to SelectedGet; whatever it returns, including
                    // null or empty, is checked once more before use.
                    if (hitInfo.HitInfoType == HitInfoType.Row)
                        vText = vMDXTree.SelectedGet();
                }
            }
            // Null and empty results both skip the write, so an unusable selection never clears
            // the user's highlighted text in the editor.
            if (!String.IsNullOrEmpty(vText))
                _meMDXEditor.SelectedText = vText;
        }
        #endregion
        #endregion

        #region Controller

        /// <summary>
        /// Fills the four trees and must be called before the editor is useful; it can be called
        /// again, since every tree is rebound from a fresh data source each time. aCubes feeds the
        /// dimensions tree, aMeasures is copied into a new measure collection, aSets, aDimensions
        /// and aIsDynamicSets are handed to the DynamicSets wrapper, and the function catalogue is
        /// rebuilt from scratch regardless of the arguments.
        /// </summary>
        public void DataInit(OlapMetadataCollectionBase aCubes, OlapDimensionCollectionBase aDimensions, OlapMetadataCollectionBase aMeasures, OlapSetCollectionBase aSets, bool aIsDynamicSets)
        {
            // The cube collection is bound as is, without copying, to the dimensions tree.
            _otDimensions.DataSource = aCubes;
            // DataBind is called right after each DataSource assignment, so each tree shows the
            // data it was just given.
            _otDimensions.DataBind();

            // A new collection is built instead of binding aMeasures directly, so the two
            // placeholder measures can be appended without changing the caller's collection.
            EditorMeasureCollection vEditorMeasureCollection = new EditorMeasureCollection(null, null, null);
            // IsFetched is set before any item is added and before the tree is bound.
            vEditorMeasureCollection.IsFetched = true;
            // Each entry of aMeasures is read as a DictionaryEntry with a string key; because
            // foreach with an explicit type casts, an entry of another type, or a key that is not
            // a string, throws an InvalidCastException.
            foreach (System.Collections.DictionaryEntry vDictionaryEntry in aMeasures)
                vEditorMeasureCollection.Add((string)(vDictionaryEntry.Key), vDictionaryEntry.Value);
            // First of two placeholder measures whose key, "<<MEASURE.First>>", is also listed in
            // the double-click handler so it is inserted verbatim rather than wrapped in brackets;
            // its caption comes from the base string table.
            EditorMeasureObject vEditorMeasureObjectFirst = new EditorMeasureObject("<<MEASURE.First>>", base.StringGet("AdvancedMDXEdit_Caption_FirstMeasure"));
            // Both placeholders get the additive measure type, like an ordinary additive measure,
            // since they have no type of their own.
            vEditorMeasureObjectFirst.MeasureType = OlapMeasureType.mtAdditive;
            // The placeholders are added after all real measures, so they follow them in the
            // collection.
            vEditorMeasureCollection.Add("<<MEASURE.First>>", vEditorMeasureObjectFirst);
            // Second placeholder, built the same way as the first; its key "<<MEASURE.Last>>" is
            // likewise matched exactly in the double-click handler.
            EditorMeasureObject vEditorMeasureObjectLast = new EditorMeasureObject("<<MEASURE.Last>>", base.StringGet("AdvancedMDXEdit_Caption_LastMeasure"));
            vEditorMeasureObjectLast.MeasureType = OlapMeasureType.mtAdditive;
            vEditorMeasureCollection.Add("<<MEASURE.Last>>", vEditorMeasureObjectLast);
            // The measures tree receives the combined collection: every entry from aMeasures plus
            // the two placeholders.
            _otMeasures.DataSource = vEditorMeasureCollection;
            _otMeasures.DataBind();

            // The sets tree gets a new DynamicSets built from the sets, the dimensions and the
            // flag; this is the only use of aDimensions and aIsDynamicSets in this method.
            _mftDynamicSets.DataSource = new DynamicSets(aSets, aDimensions, aIsDynamicSets);
            _mftDynamicSets.DataBind();

            // Collects the function groups in the order they are added below: Array, Dimension,
            // Hierarchy, Level, Logical, Member, Numeric, Other, Set, String and Tuple, which is
            // alphabetical by group key.
            List<MDXFunctionsGroup> vMDXFunctionsGroups = new List<MDXFunctionsGroup>();
            // One variable is reused for every group; each group must be added to the list before
            // the variable is reassigned, otherwise that group would be lost.
            MDXFunctionsGroup vMDXFunctionsGroup = null;

            /*** Array functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Array", StringGet("Group_Array"));
            // Each MDXFunction gets a key, a caption and a template. In the template, localized
            // placeholder names sit inside double angle brackets, optional parts in square
            // brackets and repeatable parts end with "...". Every template begins and ends with a
            // space.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("SetToArray", "SetToArray", " SetToArray(<<" + StringGet("Set") + ">>[, <<" + StringGet("Set") + ">>]...[, <<" + StringGet("NumericExpression") + ">>]) "));
            // The Array group has a single entry.
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Dimension functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Dimension", StringGet("Group_Dimension"));
            // Captions combine the English function name with a localized qualifier, as in
            // "Dimension - " plus the localized Hierarchy word, to tell apart overloads that share
            // one MDX name; the keys carry the same distinction in English.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DimensionHierarchy", "Dimension - " + StringGet("Hierarchy"), " <<" + StringGet("Hierarchy") + ">>.Dimension "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DimensionLevel", "Dimension - " + StringGet("Level"), " <<" + StringGet("Level") + ">>.Dimension "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DimensionMember", "Dimension - " + StringGet("Member"), " <<" + StringGet("Member") + ">>.Dimension "));
            // The two Dimensions entries differ only in whether the placeholder is a numeric or a
            // string expression.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DimensionsNumber", "Dimensions - " + StringGet("Number"), " Dimensions(<<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DimensionsString", "Dimensions - " + StringGet("String"), " Dimensions(<<" + StringGet("StringExpression") + ">>) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Hierarchy functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Hierarchy", StringGet("Group_Hierarchy"));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("HierarchyLevel", "Hierarchy - " + StringGet("Level"), " <<" + StringGet("Level") + ">>.Hierarchy "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("HierarchyMember", "Hierarchy - " + StringGet("Member"), " <<" + StringGet("Member") + ">>.Hierarchy "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Level functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Level", StringGet("Group_Level"));
            // A plain property-style entry: the template is just a placeholder followed by
            // ".Level", with no parentheses.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Level", "Level", " <<" + StringGet("Member") + ">>.Level "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LevelsNumber", "Levels - " + StringGet("Number"), " <<" + StringGet("Dimension") + ">>.Levels(<<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LevelsString", "Levels - " + StringGet("Level"), " Levels(<<" + StringGet("String") + ">>) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Logical functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Logical", StringGet("Group_Logical"));
            // Where a function takes two arguments of the same kind, a digit is appended inside
            // the placeholder, as in IS between member 1 and member 2, so the two slots can be
            // told apart.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("IsMember", "Is - " + StringGet("Member"), " <<" + StringGet("Member") + " 1>> IS <<" + StringGet("Member") + " 2>> "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("IsTuple", "Is - " + StringGet("Tuple"), " <<" + StringGet("Tuple") + " 1>> IS <<" + StringGet("Tuple") + " 2>> "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("IsEmpty", "IsEmpty", " IsEmpty(<<" + StringGet("ValueExpression") + ">>) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Member functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Member", StringGet("Group_Member"));
            // The Member group is the second largest; its entries mix function-call templates such
            // as Ancestor(...) with property-style ones such as .FirstChild.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Ancestor", "Ancestor", " Ancestor(<<" + StringGet("Member") + ">>, <<" + StringGet("Level") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("ClosingPeriod", "ClosingPeriod", " ClosingPeriod([<<" + StringGet("Level") + ">>[, <<" + StringGet("Member") + ">>]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Cousin", "Cousin", " Cousin(<<" + StringGet("Member") + "1>>, <<" + StringGet("Member") + "2>>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("CurrentMember", "CurrentMember", " <<" + StringGet("Dimension") + ">>.CurrentMember "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DataMember", "DataMember", " <<" + StringGet("Member") + ">>.DataMember "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DefaultMember", "DefaultMember", " <<" + StringGet("Dimension") + ">>.DefaultMember "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("FirstChild", "FirstChild", " <<" + StringGet("Member") + ">>.FirstChild "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("FirstSibling", "FirstSibling", " <<" + StringGet("Member") + ">>.FirstSibling "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Ignore", "Ignore", " <<" + StringGet("Dimension") + ">>.Ignore "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("ItemMember", "Item - " + StringGet("Member"), " <<" + StringGet("Tuple") + ">>.Item(<<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Lag", "Lag", " <<" + StringGet("Member") + ">>.Lag(<<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LastChild", "LastChild", " <<" + StringGet("Member") + ">>.LastChild "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LastSibling", "LastSibling", " <<" + StringGet("Member") + ">>.LastSibling "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Lead", "Lead", " <<" + StringGet("Member") + ">>.Lead(<<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LinkMember", "LinkMember", " LinkMember(<<" + StringGet("Member") + ">>, <<" + StringGet("Hierarchy") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("MembersHierarchy", "Members - " + StringGet("Hierarchy"), " <<" + StringGet("Hierarchy") + ">>.Members "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("MembersString", "Members - " + StringGet("String"), " Members(<<" + StringGet("StringExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("NextMember", "NextMember", " <<" + StringGet("Member") + ">>.NextMember "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("OpeningPeriod", "OpeningPeriod", " OpeningPeriod([<<" + StringGet("Level") + ">>[, <<" + StringGet("Member") + ">>]]) "));
            // Nested square brackets mark arguments that are optional only together: the numeric
            // expression can be given only if the level is, and the member only if both are.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("ParallelPeriod", "ParallelPeriod", " ParallelPeriod([<<" + StringGet("Level") + ">>[, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("Member") + ">>]]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Parent", "Parent", " <<" + StringGet("Member") + ">>.Parent "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("PrevMember", "PrevMember", " <<" + StringGet("Member") + ">>.PrevMember "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StrToMember", "StrToMember", " StrToMember(<<" + StringGet("StringExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("ValidMeasure", "ValidMeasure", " ValidMeasure(<<" + StringGet("Tuple") + ">>) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Numeric functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Numeric", StringGet("Group_Numeric"));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Aggregate", "Aggregate", " Aggregate(<<" + StringGet("Set") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Avg", "Avg", " Avg(<<" + StringGet("Set") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("CoalesceEmptyNumber", "CoalesceEmpty - Number", " CoalesceEmpty(<<" + StringGet("ValueExpression") + ">>[,<<" + StringGet("NumericExpression") + ">>]...) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Correlation", "Correlation", " Correlation(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            // Some templates contain literal MDX keywords instead of placeholders; here
            // ExcludeEmpty and IncludeEmpty are offered as alternatives separated by a bar.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Count", "Count", " Count(<<" + StringGet("Set") + ">>[, ExcludeEmpty | IncludeEmpty]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Covariance", "Covariance", " Covariance(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("CovarianceN", "CovarianceN", " CovarianceN(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DistinctCount", "DistinctCount", " DistinctCount(<<" + StringGet("Set") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("IIfNumber", "IIf - " + StringGet("Number"), " IIf(<<" + StringGet("LogicalExpression") + ">>, <<" + StringGet("NumericExpression") + "1>>,  <<" + StringGet("NumericExpression") + "2>>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LinRegIntercept", "LinRegIntercept", " LinRegIntercept(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LinRegPoint", "LinRegPoint", " LinRegPoint(<<" + StringGet("NumericExpression") + ">>, <<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LinRegR2", "LinRegR2", " LinRegR2(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LinRegSlope", "LinRegSlope", " LinRegSlope(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LinRegVariance", "LinRegVariance", " LinRegVariance(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LookupCube", "LookupCube", " LookupCube(<<" + StringGet("CubeString") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Max", "Max", " Max(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Median", "Median", " Median(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Min", "Min", " Min(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Ordinal", "Ordinal", " <<" + StringGet("Level") + ">>.Ordinal "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Predict", "Predict", " Predict(<<" + StringGet("MiningModelString") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            // The key and caption are "Rang" while the template text produces a Rank(...) call.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Rang", "Rang", " Rank(<<" + StringGet("Tuple") + ">>, <<" + StringGet("Set") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("RollupChildren", "RollupChildren", " RollupChildren(<<" + StringGet("Member") + ">>, <<" + StringGet("StringExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Stddev", "Stddev", " Stddev(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StddevP", "StddevP", " StddevP(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Stdev", "Stdev", " Stdev(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StdevP", "StdevP", " StdevP(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StrToValue", "StrToValue", " StrToValue(<<" + StringGet("StringExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Sum", "Sum", " Sum(<<" + StringGet("Set") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Value", "Value", " <<" + StringGet("Measure") + ">>.Value "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Var", "Var", " Var(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Variance", "Variance", " Variance(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("VarianceP", "VarianceP", " VarianceP(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("VarP", "VarP", " VarP(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Other functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Other", StringGet("Group_Other"));
            // The Other group holds only the Call template, whose single placeholder is the
            // localized UDFName text.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Call", "Call", " Call <<" + StringGet("UDFName") + ">> "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Set functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Set", StringGet("Group_Set"));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("AddCalculatedMembers", "AddCalculatedMembers", " AddCalculatedMembers(<<" + StringGet("Set") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("AllMembersDimensions", "AllMembers - " + StringGet("Dimension"), " <<" + StringGet("Dimension") + ">>.AllMembers "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("AllMembersLevel", "AllMembers - " + StringGet("Level"), " <<" + StringGet("Level") + ">>.AllMembers "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Ancestors", "Ancestors", " Ancestors(<<" + StringGet("Member") + ">>, <<" + StringGet("Level") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Ascendants", "Ascendants", " Ascendants(<<" + StringGet("Member") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Axis", "Axis", " Axis(<<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("BottomCount", "BottomCount", " BottomCount(<<" + StringGet("Set") + ">>, <<" + StringGet("Index") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("BottomPercent", "BottomPercent", " BottomPercent(<<" + StringGet("Set") + ">>, <<" + StringGet("Percentage") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("BottomSum", "BottomSum", " BottomSum(<<" + StringGet("Set") + ">>, <<" + StringGet("Value") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Children", "Children", " <<" + StringGet("Member") + ">>.Children "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("CrossJoin", "CrossJoin", " Crossjoin(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Descendants", "Descendants", " Descendants(<<" + StringGet("Member") + ">>,<<" + StringGet("Level") + ">>[, <<" + StringGet("DescFlag") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Distinct", "Distinct", " Distinct(<<" + StringGet("Set") + ">>) "));
            // The template leaves the second argument empty between two commas so that the index
            // lands in the third argument position, unlike the entry below, which passes a level
            // second.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownLevelIndex", "DrillDownLevel - " + StringGet("Index"), " DrilldownLevel(<<" + StringGet("Set") + ">>, , <<" + StringGet("Index") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownLevelLevel", "DrillDownLevel - " + StringGet("Level"), " DrilldownLevel(<<" + StringGet("Set") + ">>[, <<" + StringGet("Level") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownLevelBottom", "DrillDownLevelBottom", " DrilldownLevelBottom(<<" + StringGet("Set") + ">>, <<" + StringGet("Index") + ">>[, [<<" + StringGet("Level") + ">>][, <<" + StringGet("NumericExpression") + ">>]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownLevelTop", "DrillDownLevelTop", " DrilldownLevelTop(<<" + StringGet("Set") + ">>, <<" + StringGet("Index") + ">>[, [<<" + StringGet("Level") + ">>][, <<" + StringGet("NumericExpression") + ">>]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownMember", "DrillDownMember", " DrilldownMember(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[, Recursive]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownMemberBottom", "DrillDownMemberBottom", " DrilldownMemberBottom(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>, <<" + StringGet("Index") + ">>[, [<<" + StringGet("NumericExpression") + ">>][, Recursive]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillDownMemberTop", "DrillDownMemberTop", " DrilldownMemberTop(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>, <<" + StringGet("Index") + ">>[, [<<" + StringGet("NumericExpression") + ">>][, Recursive]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillUpLevel", "DrillUpLevel", " DrillupLevel(<<" + StringGet("Set") + ">>, <<" + StringGet("Level") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("DrillUpMember", "DrillUpMember", " DrillupMember(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>) "));
            // The trailing [, ALL] is literal MDX syntax shown as optional, not a placeholder.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Except", "Except", " Except(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[, ALL]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Extract", "Extract", " Extract(<<" + StringGet("Set") + ">>, <<" + StringGet("Dimension") + ">>[,<<" + StringGet("Dimension") + ">>...]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Filter", "Filter", " Filter(<<" + StringGet("Set") + ">>, <<" + StringGet("SearchCondition") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Generate", "Generate", " Generate(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[,ALL]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Head", "Head", " Head(<<" + StringGet("Set") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Hierarchize", "Hierarchize", " Hierarchize(<<" + StringGet("Set") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Intersect", "Intersect", " Intersect(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[ALL]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LastPeriods", "LastPeriods", " LastPeriods(<<" + StringGet("Index") + ">>[, <<" + StringGet("Member") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("MembersDimension", "Members - " + StringGet("Dimension"), " <<" + StringGet("Dimension") + ">>.Members "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("MembersLevel", "Members - " + StringGet("Level"), " <<" + StringGet("Level") + ">>.Members "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Mtd", "Mtd", " Mtd([<<" + StringGet("Member") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("NonEmptyCrossjoin", "NonEmptyCrossjoin", " NonEmptyCrossjoin(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>) "));
            // Curly braces with a bar offer a choice between a string and a numeric expression,
            // and the optional sort keywords are listed literally.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Order", "Order", " Order(<<" + StringGet("Set") + ">>, {<<" + StringGet("StringExpression") + ">> | <<" + StringGet("NumericExpression") + ">>}[,ASC | DESC | BASC | BDESC]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("PeriodsToDate", "PeriodsToDate", " PeriodsToDate([<<" + StringGet("Level") + ">>[, <<" + StringGet("Member") + ">>]]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Qtd", "Qtd", " Qtd([<<" + StringGet("Member") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Siblings", "Siblings", " <<" + StringGet("Member") + ">>.Siblings "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StripCalculatedMembers", "StripCalculatedMembers", " StripCalculatedMembers(<<" + StringGet("Set") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StrToSet", "StrToSet", " StrToSet(<<" + StringGet("String") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("SubSet", "SubSet", " Subset(<<" + StringGet("Set") + ">>, <<" + StringGet("Start") + ">>, <<" + StringGet("Count") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Tail", "Tail", " Tail(<<" + StringGet("Set") + ">>, <<" + StringGet("Count") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("ToggleDrillState", "ToggleDrillState", " ToggleDrillState(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[, Recursive]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("TopCount", "TopCount", " TopCount(<<" + StringGet("Set") + ">>, <<" + StringGet("Index") + ">>[, <<" + StringGet("NumericExpression") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("TopPercent", "TopPercent", " TopPercent(<<" + StringGet("Set") + ">>, <<" + StringGet("Percentage") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("TopSum", "TopSum", " TopSum(<<" + StringGet("Set") + ">>, <<" + StringGet("Value") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Union", "Union", " Union(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[, ALL]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("VisualTotals", "VisualTotals", " VisualTotals(<<" + StringGet("Set") + ">>, <<" + StringGet("Pattern") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Wtd", "Wtd", " Wtd([<<" + StringGet("Member") + ">>]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Ytd", "Ytd", " Ytd([<<" + StringGet("Member") + ">>]) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** String functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("String", StringGet("Group_String"));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("CoalesceEmptyString", "CoalesceEmpty - " + StringGet("String"), " CoalesceEmpty(<<" + StringGet("ValueExpression") + ">>[,<<" + StringGet("StringExpression") + ">>]...) "));
            // This key and template also appear in the Set group, so "Generate" is present in two
            // groups; the same holds for LookupCube in the Numeric and String groups.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Generate", "Generate", " Generate(<<" + StringGet("Set") + "1>>, <<" + StringGet("Set") + "2>>[, ALL]) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("IIfString", "IIf - " + StringGet("String"), " IIf(<<" + StringGet("LogicalExpression") + ">>, <<" + StringGet("StringExpression") + "1>>,  <<" + StringGet("StringExpression") + "2>>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("LookupCube", "LookupCube", " LookupCube(<<" + StringGet("CubeString") + ">>, <<" + StringGet("NumericExpression") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("MemberToStr", "MemberToStr", " MemberToStr(<<" + StringGet("Member") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("NameDimension", "Name - " + StringGet("Dimension"), " <<" + StringGet("Dimension") + ">>.Name "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("NameHierarchy", "Name - " + StringGet("Hierarchy"), " <<" + StringGet("Hierarchy") + ">>.Name "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("NameLevel", "Name - " + StringGet("Level"), " <<" + StringGet("Level") + ">>.Name "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("NameMember", "Name - " + StringGet("Member"), " <<" + StringGet("Member") + ">>.Name "));
            // The member property placeholder is wrapped in literal double quotes, escaped in the
            // C# string, because the template asks for a quoted property name.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Properties", "Properties", " <<" + StringGet("Member") + ">>.Properties(\"<<" + StringGet("MemberProperty") + ">>\") "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("SetToStr", "SetToStr", " SetToStr(<<" + StringGet("Set") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("TupleToStr", "TupleToStr", " TupleToStr(<<" + StringGet("Tuple") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("UniqueNameDimension", "UniqueName - " + StringGet("Dimension"), " <<" + StringGet("Dimension") + ">>.UniqueName "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("UniqueNameLevel", "UniqueName - " + StringGet("Level"), " <<" + StringGet("Level") + ">>.UniqueName "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("UniqueNameMember", "UniqueName - " + StringGet("Member"), " <<" + StringGet("Member") + ">>.UniqueName "));
            // The only template without any placeholder.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("UserName", "UserName", " UserName "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            /*** Tuple functions ***/
            vMDXFunctionsGroup = new MDXFunctionsGroup("Tuple", StringGet("Group_Tuple"));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("Current", "Current", " <<" + StringGet("Set") + ">>.Current "));
            // The bar separates two alternative argument forms: one or more string expressions, or
            // a single index.
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("ItemTuple", "Item - " + StringGet("Tuple"), " <<" + StringGet("Set") + ">>.Item(<<" + StringGet("StringExpression") + ">>[, <<" + StringGet("StringExpression") + ">>...] | <<" + StringGet("Index") + ">>) "));
            vMDXFunctionsGroup.Functions.Add(new MDXFunction("StrToTuple", "StrToTuple", " StrToTuple(<<" + StringGet("StringExpression") + ">>) "));
            vMDXFunctionsGroups.Add(vMDXFunctionsGroup);

            // The functions tree is bound to the complete list only after all eleven groups have
            // been added, so it never sees a partly built catalogue.
            _mftMDXFunctions.DataSource = vMDXFunctionsGroups;
            _mftMDXFunctions.DataBind();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes the editor's text directly, with no copy kept in this class, so edits
        /// typed by the user and text inserted by double-clicks show up immediately.
        /// </summary>
        public string MDX
        {
            get { return _meMDXEditor.Text; }
            // The setter still works while ViewOnly is on, since it assigns Text rather than going
            // through user input.
            set { _meMDXEditor.Text = value; }
        }

        /// <summary>
        /// Switches the whole panel between editable and view-only in one step.
        /// </summary>
        public bool ViewOnly
        {
            get { return _ViewOnly;  }
            set 
            {
                // The field is stored first so the getter reports the new state even though the
                // controls are changed on the following lines.
                this._ViewOnly = value;
                // Makes the editor read-only when true; this does not affect the MDX setter.
                this._meMDXEditor.ReadOnly = value;
                // Disabling the four trees stops them from receiving mouse input, so the shared
                // double-click handler cannot insert text while the editor is read-only.
                this._otDimensions.Enabled = !value;
                this._otMeasures.Enabled = !value;
                this._mftDynamicSets.Enabled = !value;
                // Every control touched here is set to the opposite of ViewOnly, except the
                // editor's ReadOnly, which takes the same value; setting ViewOnly back to false
                // undoes all five changes.
                this._mftMDXFunctions.Enabled = !value;
            }
        }
        #endregion
    }
}
