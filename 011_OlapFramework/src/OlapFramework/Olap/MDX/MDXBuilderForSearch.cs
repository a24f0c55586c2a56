/*
 * Builds one MDX query that finds the members of a hierarchy whose property matches a list of
 * search criteria, and returns each match together with its ancestors. The MDX property builds the
 * text on its first read. CreateMDXForSearch then takes one of two paths. It either builds an
 * EXISTS over explicit member keys, or it turns each criterion into an INSTR, Left, Right or
 * equality test and joins the tests with OR inside a Filter. Both paths use the same choice of
 * member set and the same closing DIMENSION PROPERTIES and FROM clause.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX
{
    public class MDXBuilderForSearch
    {
        readonly List<string> iFilterCriterias = new List<string>();
        readonly Boolean iAproximateMode;
        /// <summary>
        /// Holds the cube name, which is written inside the FROM brackets.
        /// </summary>
        readonly String iMDXCriteria;
        readonly String iHierarchyID;
        readonly Boolean iIsReference;
        readonly String[] iLevelIDs;
        readonly String iProperty;
        readonly ASServerVersion iASServerVersion;
        String iMDX = String.Empty;

        public String MDX
        {
            // The query is built on the first read and cached in iMDX. Later reads return the same
            // text, because a built query is never empty.
            get
            {
                if (this.iMDX == String.Empty)
                    this.CreateMDXForSearch();
                return this.iMDX;
            }
        }

        public MDXBuilderForSearch(List<string> aFilterCriterias, bool aAproximateMode, String aHierarchyID, String aCube, String[] aLevelIDs, Boolean aKeyMode, String aProperty, ASServerVersion aServerVersion)
        {
            this.iFilterCriterias = aFilterCriterias;
            this.iAproximateMode = aAproximateMode;
            this.iHierarchyID = aHierarchyID;
            this.iMDXCriteria = aCube;
            this.iLevelIDs = aLevelIDs;
            this.iIsReference = aKeyMode;
            // In key mode the searched property is the member key: "Key" on as2000 and "Key0"
            // otherwise. The server version is stored only in this branch, so outside key mode
            // iASServerVersion keeps its default value.
            this.iProperty = (this.iIsReference) ? ((this.iASServerVersion = aServerVersion) == ASServerVersion.as2000) ? "Key" : "Key0" : aProperty;
        }

        /// <summary>
        /// Produces a test that is true when the criterion occurs in the property value. INSTR
        /// returns the position of the match, or 0 when there is none. Quotes are doubled for the
        /// MDX string literal, so ab"c is written as "ab""c".
        /// </summary>
        private string FilterLikeFnc(String FilterCriteria)
        {
            StringBuilder strbuilderResult = new StringBuilder();
            strbuilderResult.Append("INSTR(1, ");
            strbuilderResult.Append(this.ProperrtyOnCurrentMemberGet());
            strbuilderResult.Append(", \"");
            strbuilderResult.Append(FilterCriteria.Replace("\"", "\"\""));
            strbuilderResult.Append("\")");
            return strbuilderResult.ToString();
        }

        /// <summary>
        /// Compares a prefix or suffix of the property with the text, using the text length as the
        /// count. For example, "abc" with Left gives Left(prop, 3) = "abc".
        /// </summary>
        private string FilterLeftFnc(string SearchMode, string TextForFilter)
        {
            StringBuilder strbuilderResult = new StringBuilder();
            strbuilderResult.Append(SearchMode);
            strbuilderResult.Append("(");
            strbuilderResult.Append(ProperrtyOnCurrentMemberGet());
            strbuilderResult.Append(", ");
            strbuilderResult.Append(TextForFilter.Length);
            strbuilderResult.Append(") = \"");
            strbuilderResult.Append(TextForFilter.Replace("\"", "\"\""));
            strbuilderResult.Append("\"");
            return strbuilderResult.ToString();
        }

        private string FilterLeftOperator(string TextForFilter)
        {
            const string SearchMode = "Left";
            return this.FilterLeftFnc(SearchMode, TextForFilter);
        }

        private string FilterEqualOperator(string TextForFilter)
        {
            StringBuilder strbuilderResult = new StringBuilder();
            strbuilderResult.Append(ProperrtyOnCurrentMemberGet());
            strbuilderResult.Append(" = \"");
            strbuilderResult.Append(TextForFilter.Replace("\"", "\"\""));
            strbuilderResult.Append("\"");
            return strbuilderResult.ToString();
        }

        private string FilterRightOperator(string TextForFilter)
        {
            const string SearchMode = "Right";
            return this.FilterLeftFnc(SearchMode, TextForFilter);
        }

        private void AddDimensionProperties(StringBuilder aResult)
        {
            // In key mode, the key property is also requested on the columns axis. The rows axis
            // is an empty set.
            aResult.Append("\nDIMENSION PROPERTIES PARENT_UNIQUE_NAME, CHILDREN_CARDINALITY");
            if (this.iIsReference)
            {
                aResult.Append(",");
                aResult.Append(this.iHierarchyID);
                aResult.Append(".");
                aResult.Append(this.iProperty);
            }
            aResult.Append(" ON COLUMNS,\n {} ON ROWS \nFROM [");
            aResult.Append(this.iMDXCriteria);
            aResult.Append("]");
        }

        private string MDXGetWriteBackTypeOfMemberForSearch()
        {
            // Key mode searches Members. Otherwise it searches AllMembers, which also includes
            // calculated members.
            return (this.iIsReference) ? "Members" : "AllMembers";
        }

        private String ProperrtyOnCurrentMemberGet()
        {
            return this.iHierarchyID + ".CurrentMember.Properties(\"" + this.iProperty + "\")";
        }

        private String MDXFilterFormatFixedPart(String aFilter)
        {
            StringBuilder strbResult = new StringBuilder();
            strbResult.Append("SELECT Generate( Filter(");
            // A null level list searches the whole hierarchy, and a single level searches only
            // that level. Several levels are united into one set that always uses .Members. For
            // example, [A] and [B] become {[A].Members,[B].Members}, and Remove drops the trailing
            // comma.
            if (this.iLevelIDs == null)
                strbResult.AppendFormat("{0}.{1}", this.iHierarchyID, this.MDXGetWriteBackTypeOfMemberForSearch());
            else if (this.iLevelIDs.Length == 1)
                strbResult.AppendFormat("{0}.{1}", this.iLevelIDs[0], this.MDXGetWriteBackTypeOfMemberForSearch());
            else
            {
                strbResult.Append("{");
                foreach (String LevelID in this.iLevelIDs)
                    strbResult.AppendFormat("{0}.Members,", LevelID);
                strbResult.Remove(strbResult.Length - 1, 1);
                strbResult.Append("}");
            }
            strbResult.Append(", ");
            strbResult.Append(aFilter);
            // Generate with Ascendants returns every matching member together with all of its
            // ancestors.
            strbResult.Append("), Ascendants(");
            strbResult.Append(this.iHierarchyID);
            strbResult.Append(".CurrentMember))");
            this.AddDimensionProperties(strbResult);
            return strbResult.ToString();
        }

        private String MDXExienceFormatFixedPart(String aExists)
        {
            StringBuilder strbResult = new StringBuilder();
            strbResult.Append("SELECT Generate( ");
            strbResult.Append("EXISTS ( ");
            if (this.iLevelIDs == null)
                strbResult.AppendFormat("{0}.{1}", this.iHierarchyID, this.MDXGetWriteBackTypeOfMemberForSearch());
            else if (this.iLevelIDs.Length == 1)
                strbResult.AppendFormat("{0}.{1}", this.iLevelIDs[0], this.MDXGetWriteBackTypeOfMemberForSearch());
            else
            {
                strbResult.Append("{");
                foreach (String LevelID in this.iLevelIDs)
                    strbResult.AppendFormat("{0}.Members,", LevelID);
                strbResult.Remove(strbResult.Length - 1, 1);
                strbResult.Append("}");
            }
            // The explicit member list from CreateMDXForKeySearch becomes the second set of
            // EXISTS.
            strbResult.Append(", {");
            strbResult.Append(aExists);
            strbResult.Append("})");
            strbResult.Append(", Ascendants(");
            strbResult.Append(this.iHierarchyID);
            strbResult.Append(".CurrentMember))");
            this.AddDimensionProperties(strbResult);
            return strbResult.ToString();
        }

        private void CreateMDXForSearch()
        {
            // An exact search by key on as2005 addresses members directly by key and skips the
            // property filters. Every other case builds one filter per criterion.
            if (!this.iAproximateMode && this.iIsReference && this.iASServerVersion == ASServerVersion.as2005)
            {
                CreateMDXForKeySearch();
                return;
            }
            List<String> lFilters = new List<String>();
            if (this.iAproximateMode)
                this.CreateListLikeCondition(lFilters);
            else
                this.CreateListEqualCondition(lFilters);
            this.CreateMDXGenerate(lFilters);
        }

        private void CreateListLikeCondition(List<String> aFilters)
        {
            foreach (String vCriterion in this.iFilterCriterias)
            {
                // Edge wildcards are stripped first. The temporary replacement is then turned back
                // into a literal '*', and the text is lowercased.
                String vCriterionForSearch = StringUtils.EdgeWildcardsRemove(vCriterion);
                aFilters.Add(this.FilterLikeFnc(vCriterionForSearch.Replace(StringUtils.WILDCARD_TEMP_REPLACEMENT, "*").ToLower()));
            }
        }

        private void CreateListEqualCondition(List<String> aFilters)
        {
            foreach (String vCriterion in this.iFilterCriterias)
            {
                // A leading or trailing '*' decides which operator is used. For "ab*" the test is
                // Left(prop, 2) = "ab", for "*cd" it is Right(prop, 2) = "cd", and for "*ab*" it
                // is INSTR.
                if (vCriterion.Contains("*"))
                {
                    Boolean vCriterionBeginDynamic = vCriterion.StartsWith("*");
                    Boolean vCriterionEndDynamic = vCriterion.EndsWith("*");
                    String vCriterionForSearch = string.Empty;
                    if (!vCriterionBeginDynamic)
                    {
                        String DynamicBegin = vCriterion.Substring(0, vCriterion.IndexOf("*", 0));
                        vCriterionForSearch = this.FilterLeftOperator(DynamicBegin.ToLower());
                    }
                    if (!vCriterionEndDynamic)
                    {
                        // Takes the text after the last '*'. For "*cd", LastIndexOf returns 0, so
                        // Substring(1, 2) gives "cd".
                        String DynamicEnd = vCriterion.Substring(vCriterion.LastIndexOf("*", vCriterion.Length) + 1, vCriterion.Length - (vCriterion.LastIndexOf("*", vCriterion.Length) + 1));
                        vCriterionForSearch = this.FilterRightOperator(DynamicEnd.ToLower());
                    }
                    // When '*' appears only inside the text, as in "ab*cd", each later assignment
                    // overwrites the earlier ones. The final result is the equality test on the
                    // edge-trimmed text.
                    if (vCriterionBeginDynamic && vCriterionEndDynamic || !vCriterionBeginDynamic && !vCriterionEndDynamic)
                        vCriterionForSearch = this.FilterLikeFnc(StringUtils.EdgeWildcardsRemove(vCriterion).ToLower());

                    if (!vCriterionBeginDynamic && !vCriterionEndDynamic)
                        vCriterionForSearch = this.FilterEqualOperator(StringUtils.EdgeWildcardsRemove(vCriterion.ToLower()));

                    aFilters.Add(vCriterionForSearch.Replace(StringUtils.WILDCARD_TEMP_REPLACEMENT, "*"));
                }
                else
                    aFilters.Add(this.FilterEqualOperator(vCriterion.Replace(StringUtils.WILDCARD_TEMP_REPLACEMENT, "*").ToLower()));
            }
        }

        private void CreateMDXForKeySearch()
        {
            StringBuilder strbFilter = new StringBuilder();
            // The key template uses only the first level when levels are given, and the hierarchy
            // otherwise. For example, key 5 on [Product] becomes [Product].&[5].
            String memberLenght = (this.iLevelIDs != null) ? this.iLevelIDs[0] + ".&[{0}]" : this.iHierarchyID + ".&[{0}]";

            for (Int32 i = 0; i < this.iFilterCriterias.Count; i++)
            {
                if (i > 0)
                    strbFilter.Append(",");
                // A null criterion becomes an empty key. A ']' is doubled so it cannot close the
                // bracketed key early.
                strbFilter.Append(String.Format(memberLenght, (this.iFilterCriterias[i] ?? String.Empty).Replace("]", "]]")));
            }
            this.iMDX = this.MDXExienceFormatFixedPart(strbFilter.ToString());
        }

        private void CreateMDXGenerate(List<String> aFilter)
        {
            StringBuilder strbFilter = new StringBuilder();
            foreach (String vFilter in aFilter)
            {
                // Criteria are combined with OR, so a member matching any one of them is returned.
                // An empty list gives an empty filter expression.
                if (strbFilter.Length > 0)
                    strbFilter.Append(" OR ");
                strbFilter.Append(vFilter);
            }
            this.iMDX = this.MDXFilterFormatFixedPart(strbFilter.ToString());
        }
    }
}
