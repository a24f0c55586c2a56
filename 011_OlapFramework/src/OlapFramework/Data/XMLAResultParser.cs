/*
 * Turns XMLA MDDataSet responses, read forward-only through an XmlReader, into framework result
 * objects: OlapDataGrid (two header trees plus a cell array), OlapScatterData, OlapTreeMapTree,
 * member lists, captions, scalars and paging context. DataGridGet, ScatterDataGet and
 * TreeMapTreeGet lock mSyncRoot and read optional leading sections (parents, childrenCounts,
 * highlights) into static fields. They then parse the main section and clear those fields in
 * finally. KpiMemberGet, DataTreeParse, MemberToTreeAdd, ScatterDataItemAdd and TreeMapItemAdd
 * read those fields, so the leading sections must be read first. The parsers walk the XML with
 * depth-counting do/while loops and SkipToNode, which throws when the server returns a Messages
 * block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;

using FrameworkBase.Utils;
using OlapFramework.Exceptions;
using OlapFramework.Olap.Metadata;

namespace OlapFramework.Data
{
	/// <summary>
	/// Parses results returned by XMLA
	/// Contains a lot of "Parse method(s)" that may be changed.
	/// </summary>
	public class XMLAResultParser
	{

		#region XML-XMLA constants
		/// <summary>
		/// Id attribute
		/// </summary>
		public const string XML_ATTRIBUTE_ID = "ID";
		
		/// <summary>
		/// Cell ordinal attribute
		/// </summary>
		public const string XML_ATTRIBUTE_CELLORDINAL = "CellOrdinal";

		/// <summary>
		/// Hierarchy attribute
		/// </summary>
		public const string XML_ATTRIBUTE_HIERARCHY = "Hierarchy";

		/// <summary>
		/// Name attribute
		/// </summary>
		public const string XML_ATTRIBUTE_NAME = "name";

		/// <summary>
		/// Axes element
		/// </summary>
		public const string XML_NODE_AXES = "Axes";

		/// <summary>
		/// AxesInfo element
		/// </summary>
		public const string XML_NODE_AXES_INFO = "AxesInfo";

		/// <summary>
		/// Axis element
		/// </summary>
		public const string XML_NODE_AXIS = "Axis";

		/// <summary>
		/// AxisInfo element
		/// </summary>
		public const string XML_NODE_AXIS_INFO = "AxisInfo";

		/// <summary>
		/// BackColor element
		/// </summary>
		public const string XML_NODE_BACK_COLOR = "BackColor";

		/// <summary>
		/// Caption element
		/// </summary>
		public const string XML_NODE_CAPTION = "Caption";

		/// <summary>
		/// Cell element
		/// </summary>
		public const string XML_NODE_CELL = "Cell";

		/// <summary>
		/// CellData element
		/// </summary>
		public const string XML_NODE_CELLDATA = "CellData";

		/// <summary>
		/// CellInfo element
		/// </summary>
		public const string XML_NODE_CELL_INFO = "CellInfo";

		/// <summary>
		/// CHILDREN_CARDINALITY element
		/// </summary>
		public const string XML_NODE_CHILDREN_CARDINALITY = "CHILDREN_CARDINALITY";

		/// <summary>
		/// Error element
		/// </summary>
		public const string XML_NODE_ERROR = "Error";

		/// <summary>
		/// ErrorCode element
		/// </summary>
		public const string XML_NODE_ERROR_CODE = "ErrorCode";

		/// <summary>
		/// Description element
		/// </summary>
		public const string XML_NODE_ERROR_DESCRIPTION = "Description";
		
		/// <summary>
		/// Exception element
		/// </summary>
		public const string XML_NODE_EXCEPTION = "Exception";
		
		/// <summary>
		/// Fault element
		/// </summary>
		public const string XML_NODE_FAULT = "Fault";

		/// <summary>
		/// FmtValue element
		/// </summary>
		public const string XML_NODE_FMTVALUE = "FmtValue";

		/// <summary>
		/// ForeColor element
		/// </summary>
		public const string XML_NODE_FORE_COLOR = "ForeColor";

		/// <summary>
		/// FormatString element
		/// </summary>
		public const string XML_NODE_FORMAT_STRING = "FormatString";

		/// <summary>
		/// HierarchyInfo element
		/// </summary>
		public const string XML_NODE_HIERARCHY_INFO = "HierarchyInfo";

		/// <summary>
		/// Key element
		/// </summary>
		public const string XML_NODE_KEY = "Key";

		/// <summary>
		/// Language element
		/// </summary>
		public const string XML_NODE_LANGUAGE = "Language";

		/// <summary>
		/// LName element
		/// </summary>
		public const string XML_NODE_LNAME = "LName";

		/// <summary>
		/// LNum element
		/// </summary>
		public const string XML_NODE_LNUM = "LNum";

		/// <summary>
		/// Member element
		/// </summary>
		public const string XML_NODE_MEMBER = "Member";

		/// <summary>
		/// MEMBER_TYPE element
		/// </summary>
		public const string XML_NODE_MEMBER_TYPE = "MEMBER_TYPE";

		/// <summary>
		/// Messages element
		/// </summary>
		public const string XML_NODE_MESSAGES = "Messages";

		/// <summary>
		/// OlapInfo element
		/// </summary>
		public const string XML_NODE_OLAP_INFO = "OlapInfo";

		/// <summary>
		/// ParentUniqueName element
		/// </summary>
		public const string XML_NODE_PARENT_UNIQUE_NAME = "PARENT_UNIQUE_NAME";
		
		/// <summary>
		/// Tuple element
		/// </summary>
		public const string XML_NODE_TUPLE = "Tuple";
		
		/// <summary>
		/// Tuples element
		/// </summary>
		public const string XML_NODE_TUPLES = "Tuples";

		/// <summary>
		/// Value element
		/// </summary>
		public const string XML_NODE_VALUE = "Value";
		
		/// <summary>
		/// UName element
		/// </summary>
		public const string XML_NODE_UNAME = "UName";
		
		/// <summary>
		/// root element
		/// </summary>
		public const string XML_NODE_RESULT_ROOT = "root";

		/// <summary>
		/// main element
		/// </summary>
		public const string XML_NODE_RESULT_MAIN = "main";

		/// <summary>
		/// parent element
		/// </summary>
		public const string XML_NODE_RESULT_PARENT = "parent";

		/// <summary>
		/// parents element
		/// </summary>
		public const string XML_NODE_RESULT_PARENTS = "parents";

		/// <summary>
		/// childrenCount element
		/// </summary>
		public const string XML_NODE_RESULT_CHILDREN_COUNT = "childrenCount";

		/// <summary>
		/// childrenCounts element
		/// </summary>
		public const string XML_NODE_RESULT_CHILDREN_COUNTS = "childrenCounts";

		/// <summary>
		/// highlight element
		/// </summary>
		public const string XML_NODE_RESULT_HIGHLIGHT = "highlight";

		/// <summary>
		/// highlights element
		/// </summary>
		public const string XML_NODE_RESULT_HIGHLIGHTS = "highlights";
		#endregion

		#region xml nodes that contain values
		/// <summary>
		/// Array of xml names that can contain values. Order is revelant.
		/// </summary>
		static readonly string[] xmlValueNodes;
		#endregion

		#region Regex
		/// <summary>
		/// Regex pattern for measure name ([Measures].[{Measure Name} Type])
		/// </summary>
		static readonly Regex mKPIRegex = new Regex("^\\[Measures\\]\\.\\[(?'name'.+)\\s(?'type'Value|Goal|Status|Trend)\\]$", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
		#endregion

		#region Parse state
		/// <summary>
		/// Cached children counts by member unique name
		/// </summary>
		static Hashtable mCachedChildrenCounts;

		/// <summary>
		/// KPI level names by KPI unique name
		/// </summary>
		static Dictionary<string, string> mKPILevels;

		/// <summary>
		/// Known parent members by hierarchy
		/// </summary>
		static Hashtable mParentLevels;

		/// <summary>
		/// Synchronization object
		/// </summary>
		static readonly object mSyncRoot = new object();

		/// <summary>
		/// Reloaded dimension members by hierarchy
		/// </summary>
		static Dictionary<string, DimensionReloadedReaderHelper> mDimensionsReload;
		#endregion

		/// <summary>
		/// Runs before any static member is used; it fixes the value node order and leaves the KPI
		/// map unset until an entry point supplies one.
		/// </summary>
		static XMLAResultParser()
		{
			// The order is Value, FmtValue, FormatString, Language, BackColor, ForeColor.
			// DataArrayParse reads xmlValueNodes[0] to [5] in this order on its fast path and
			// checks the CellInfo names against it, so reordering changes which results take that
			// path.
			xmlValueNodes = new string[] { XML_NODE_VALUE, XML_NODE_FMTVALUE, XML_NODE_FORMAT_STRING, XML_NODE_LANGUAGE, XML_NODE_BACK_COLOR, XML_NODE_FORE_COLOR };
			// KpiMemberGet does nothing while this is null; DataGridGet and CaptionsGet set it
			// under the lock and put null back when they finish.
			mKPILevels = null;
		}

		#region Info/Debug functions

        /// <summary>
        /// Formats an int array for exception messages: two newlines, then for ("a", {1, 2}) the
        /// text "a: Length=2, elements={1, 2}"; a null array gives "a: null".
        /// </summary>
        static string IntArrayToString(string aName, int[] aArray)
        {
            StringBuilder sb = new StringBuilder("\n\n");
            sb.Append(aName);
            sb.Append(": ");

            if (aArray == null)
            {
                sb.Append("null");
                return sb.ToString();
            }

            sb.Append("Length=");
            sb.Append(aArray.Length);
            sb.Append(", elements={");
            // first suppresses the separator before the first element, so the list has no leading
            // comma.
            bool first = true;
            foreach (int t in aArray)
            {
                if (!first)
                {
                    sb.Append(", ");
                }

                first = false;
                sb.Append(t.ToString());
            }

            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Formats a string dictionary as one Key=/Value= line per entry for diagnostic text; a
        /// null dictionary prints null.
        /// </summary>
        static string DictionaryToString(string aName, Dictionary<string, string> aDictionary)
        {
            StringBuilder sb = new StringBuilder("\n\n");
            sb.Append(aName);
            sb.Append(": ");

            if (aDictionary == null)
            {
                sb.Append("null");
                return sb.ToString();
            }

            sb.Append(": Count=");
            sb.Append(aDictionary.Count);
            sb.Append(", elements={");
            foreach (KeyValuePair<string, string> kvp in aDictionary)
            {
                sb.Append("\nKey=");
                sb.Append(kvp.Key);
                sb.Append("; Value=");
                sb.Append(kvp.Value);
            }

            sb.Append("\n}");

            return sb.ToString();
        }

        /// <summary>
        /// Formats a string list with each item followed by a semicolon; ScatterDataGet and
        /// TreeMapTreeGet put it into their ExceptionFramework message for aMeasures.
        /// </summary>
        static string StringListToString(string aName, List<string> aList)
        {
            StringBuilder sb = new StringBuilder("\n\n");
            sb.Append(aName);
            sb.Append(": ");

            if (aList == null)
            {
                sb.Append("null");
                return sb.ToString();
            }

            sb.Append(": Count=");
            sb.Append(aList.Count);
            sb.Append(", elements={");
            foreach (string s in aList)
            {
                sb.Append(s);
                sb.Append(";");
            }

            sb.Append("}");

            return sb.ToString();
        }

        /// <summary>
        /// Describes each level by ID, LevelNumber, Hierarchy, Dimension, Cube and Database on its
        /// own line. Null entries print as null, so a partly filled list still formats. Used for
        /// aLevels in error messages.
        /// </summary>
        static string LevelsToString(string aName, List<OlapLevelObjectBase> aLevels)
        {
            StringBuilder sb = new StringBuilder("\n\n");
            sb.Append(aName);
            sb.Append(": ");

            if (aLevels == null)
            {
                sb.Append("null");
                return sb.ToString();
            }

            sb.Append(": Count=");
            sb.Append(aLevels.Count);
            sb.Append(", elements={");
            foreach (OlapLevelObjectBase o in aLevels)
            {
                if (o == null)
                {
                    sb.Append("\nnull");
                    continue;
                }

                sb.Append("\nID=");
                sb.Append(o.ID);
                sb.Append(";LevelNumber=");
                sb.Append(o.LevelNumber);
                sb.Append(";Hierarchy=");
                sb.Append(o.Hierarchy);
                sb.Append(";Dimension=");
                sb.Append(o.Dimension);
                sb.Append(";Cube=");
                sb.Append(o.Cube);
                sb.Append(";Database=");
                sb.Append(o.Database);
            }

            sb.Append("\n}");

            return sb.ToString();
        }

        /// <summary>
        /// Single-level counterpart of LevelsToString, used for aColorLevel in ScatterDataGet's
        /// error message.
        /// </summary>
        static string LevelToString(string aName, OlapLevelObjectBase aLevel)
        {
            StringBuilder sb = new StringBuilder("\n\n");
            sb.Append(aName);
            sb.Append(": ");

            if (aLevel != null)
            {
                sb.Append("ID=");
                sb.Append(aLevel.ID);
                sb.Append(";LevelNumber=");
                sb.Append(aLevel.LevelNumber);
                sb.Append(";Hierarchy=");
                sb.Append(aLevel.Hierarchy);
                sb.Append(";Dimension=");
                sb.Append(aLevel.Dimension);
                sb.Append(";Cube=");
                sb.Append(aLevel.Cube);
                sb.Append(";Database=");
                sb.Append(aLevel.Database);
            }
            else
            {
                sb.Append("null");
            }

            return sb.ToString();
        }
		#endregion
		#region Parse methods
		/// <summary>
		/// Parse value
		/// </summary>
		/// <param name="aReader">XML stream</param>
		/// <param name="aIndex">Out Value Index</param>
		/// <param name="aFormatted">Formatted Value</param>
		/// <param name="aType">Value Type</param>
		static double ValueParse(XmlReader aReader, out int aIndex, out string aFormatted, out MeasureValueType aType)
        {
            // Reads one Cell through MeasureValue, which also reports the cell ordinal in aIndex.
            // The mask keeps only the bits the value type shares with both mvtError and
            // mvtNotSupported. When any remain, the caller gets mvtNotSupported and 0 instead of
            // the numeric value; TreeMapParse is the caller.
            MeasureValue c = new MeasureValue(aReader, out aIndex);
            aFormatted = c.FormattedValue;
            aType = c.ValueType;
            if (((c.ValueType & MeasureValueType.mvtError) & MeasureValueType.mvtNotSupported) != 0)
            {
                aType = MeasureValueType.mvtNotSupported;

                return 0;
            }

            return c.NumericValue;
        }

		/// <summary>
		/// Parse OlapDataTree child count
		/// </summary>
		/// <param name="aReader">XMLTextReader</param>
		static Hashtable ChildrenCountsParse(XmlReader aReader)
        {
            // Builds a map from member unique name to child count out of one or more childrenCount
            // elements. Each wraps a full MDDataSet root whose first axis lists members and whose
            // cells hold their counts. DataGridGet stores the result in mCachedChildrenCounts, and
            // DataTreeParse copies the counts into EstimatedChildrenCount.
            Hashtable ret = new Hashtable();

			// backup this node depth
			int d = aReader.Depth - 1;

			// One pass per childrenCount element; the loop ends when the reader climbs back to the
			// depth of the enclosing childrenCounts element.
			do 
			{
				// al holds this section's members in axis order, so al[cellOrdinal] pairs a cell
				// with its member. It is rebuilt per section because ordinals restart at 0.
				ArrayList al = new ArrayList();

				// read it and a start element
				aReader.ReadStartElement(XML_NODE_RESULT_CHILDREN_COUNT);
				// ReadStartElements moves through any wrapper nodes until it reaches the root
				// element, so that ReadStartElement can consume it.
				ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

				// SkipToNode throws here if the server sent a Messages block instead of Axes.
				bool next = SkipToNode(aReader, XML_NODE_AXES);
				aReader.ReadStartElement(XML_NODE_AXES);
				aReader.ReadStartElement(XML_NODE_AXIS);

                // check if this is empty axis
                if (!aReader.IsEmptyElement)
                {
					// Only the first Axis is read; the rest of Axes is passed over later when
					// SkipToNode moves on to CellData.
					aReader.ReadStartElement(XML_NODE_TUPLES);
					if (aReader.IsStartElement(XML_NODE_TUPLE))
                    {
						// Depth of Tuples; Tuple elements are read while the reader stays deeper
						// than it.
						int tpl = aReader.Depth - 1;			// Tuple depth
						do 
						{
							aReader.ReadStartElement(XML_NODE_TUPLE);
							// Members of a tuple are read until the reader climbs back to the
							// Tuple's own depth.
							int mtg = aReader.Depth - 1;			// Member group depth
							do 
							{
								// read the tuples
								if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
								{
									// MemberItem consumes the Member element. Invalid members are
									// dropped, which shifts the indexes of later members in al.
									MemberItem m = new MemberItem(aReader);
									if (m.IsValid) 
                                    {
                                        // KPI measures are renamed here so the keys of the result
                                        // match the unique names DataTreeParse sees after its own
                                        // KpiMemberGet call.
                                        al.Add(KpiMemberGet(m));
									}
								} 
                                else 
                                {
									// Empty Member elements and any other node are skipped whole.
									aReader.Skip();
								}
							
								aReader.MoveToContent();
							} while (mtg < aReader.Depth);

							aReader.ReadEndElement();
							aReader.MoveToContent();
						} while (tpl < aReader.Depth);
					}
					aReader.ReadEndElement();
				}
                else
                {
    				aReader.Skip();			
                }

				// CellData may be an empty element when no counts came back; then this section
				// adds nothing.
				SkipToNode(aReader, XML_NODE_CELLDATA);
				if (aReader.IsEmptyElement)
				{
					aReader.Skip();
				}
				else
				{
					aReader.ReadStartElement(XML_NODE_CELLDATA);
					if (aReader.IsStartElement(XML_NODE_CELL))
                    {
						// get number of series
						int cellDepth = aReader.Depth - 1;			// CellData depth
						do 
						{
							// CellOrdinal indexes al directly, matching the single axis read
							// above. int.Parse throws if the attribute is missing or not an
							// integer.
							int cellOrdinal = int.Parse(aReader.GetAttribute(XML_ATTRIBUTE_CELLORDINAL), CultureInfo.InvariantCulture);
                            // -1 marks a cell with no non-empty Value; such a cell adds nothing to
                            // the result.
                            int cnt = -1;

							aReader.ReadStartElement(XML_NODE_CELL);
							int cd = aReader.Depth - 1;			// Cell depth
							do 
							{
								if (aReader.IsStartElement(XML_NODE_VALUE) && !(aReader.IsEmptyElement))
								{
									aReader.ReadStartElement(XML_NODE_VALUE);

                                    if (aReader.IsStartElement(XML_NODE_ERROR))
                                    {
                                        aReader.Skip();
                                        // An Error inside Value stores 0 for the member instead of
                                        // failing.
                                        cnt = 0; // to be ignored
                                    }
                                    else
                                    {
                                        // Members of type 4 are stored as 0. Their Value text is
                                        // read and ignored.
                                        string cntText = aReader.ReadString();
                                        // For other members XmlConvert.ToInt32 parses the text
                                        // with XML rules, so "12" gives 12, while "12.0" or an
                                        // empty string throws FormatException.
                                        cnt = ((MemberItem)al[cellOrdinal]).Type == 4 ? 0 : XmlConvert.ToInt32(cntText);
                                    }

                                    aReader.ReadEndElement();
								} 
                                else 
                                {
									aReader.Skip();
								}
							
								aReader.MoveToContent();
							} while (cd < aReader.Depth); // while element 'Cell'
							
							aReader.ReadEndElement(); // Ends element 'Cell'
                            if (cnt >= 0)
                            {
                                // Hashtable.Add throws ArgumentException if the same unique name
                                // already got a count, including one from an earlier section.
                                ret.Add(((MemberItem)al[cellOrdinal]).UniqueName, cnt);
                            }

							aReader.MoveToContent();
						} while (cellDepth < aReader.Depth);
					}
					
					aReader.ReadEndElement(); // Ends element 'CellData'
				}
				
				// SkipToNode matches by name only, so it stops on the root's end tag;
				// ReadEndElement then closes the root.
				SkipToNode(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadEndElement();
				
				// Moves past trailing nodes to the childrenCount end tag, which the next line
				// consumes.
				ReadEndElements(aReader, XML_NODE_RESULT_CHILDREN_COUNT);
				aReader.ReadEndElement();

                // Positions the reader on the next childrenCount or on the childrenCounts end tag,
                // whose depth ends the loop.
                aReader.MoveToContent();

			} while(d < aReader.Depth);	// return when depth changes

			return ret;
		}

		/// <summary>
		/// Convert integer ARGB string to color
		/// </summary>
		/// <param name="aColorStr">integer ARGB string</param>
		static Color ColorFromString(string aColorStr)
		{
            // Parses signed integer text as a packed ARGB value: "-16777216" is 0xFF000000, which
            // is opaque black. Only a leading sign is allowed, so whitespace or hex text throws
            // FormatException, and DataGridGet wraps that in ExceptionFramework.
            return Color.FromArgb(Int32.Parse(aColorStr, NumberStyles.AllowLeadingSign));
		}

		/// <summary>
		/// Parse DataArray
		/// </summary>
		/// <param name="aReader">XMLReader</param>
		/// <param name="aAxis1Tree">tree of the second axis</param>
		/// <param name="aAxis0Tree">tree of the first axis</param>
		/// <param name="aCaption">data caption</param>
		/// <param name="aName">data name</param>
		/// <param name="aCellInfoNodes">node names of CellInfo group</param>
        static OlapDataArray DataArrayParse(XmlReader aReader, OlapDataTree aAxis1Tree, OlapDataTree aAxis0Tree, string aCaption, string aName, List<string> aCellInfoNodes)
        {
            // Fills an OlapDataArray, sized by the leaf counts of both header trees, from the
            // CellData element. The loop below walks xmlValueNodes and advances w only on a match,
            // so w ends equal to the CellInfo count only when the CellInfo names appear in
            // xmlValueNodes in the same relative order.
            int v, w;

            v = w = 0;

            // check that CellInfo nodes follow the order of value nodes
            while (v < xmlValueNodes.Length && w < aCellInfoNodes.Count)
            {
                if (xmlValueNodes[v] == aCellInfoNodes[w])
                {
                    v++;
                    w++;
                }
                else
                {
                    v++;
                }
            }

            // Example: CellInfo [Value, FmtValue, FormatString] drives w to 3 and takes the fast
            // fixed-order reader. [FmtValue, Value] stops w at 1, so every cell goes through the
            // name switch. An empty CellInfo list also uses the switch.
            bool hideIfEmpty = aCellInfoNodes.Count > 0 && w == aCellInfoNodes.Count;
            // lvt is the Axis0 leaf count and ldt the total cell count. With 3 Axis0 leaves and 4
            // Axis1 leaves, ldt is 12 and valid ordinals are 0 to 11.
            int lvt = aAxis0Tree.Leafs.Count;
            int ldt = aAxis1Tree.Leafs.Count * lvt;

            OlapDataArray data = new OlapDataArray(aAxis1Tree, aAxis0Tree, aName, aCaption);
            
            // An empty CellData leaves every cell as OlapDataArray created it.
            if (aReader.IsEmptyElement)
            {
                aReader.Skip();
            }
            else
            {
            	// nd is the CellData depth; Cell elements are read while the reader stays deeper.
            	int nd = aReader.Depth;
            	aReader.ReadStartElement(XML_NODE_CELLDATA);
            	
            	// if there are any value or FormattedValue returned
            	if (aReader.IsStartElement(XML_NODE_CELL))
                {
            		do
                    {
                        string cellValue = string.Empty;
                        string fValBuf = string.Empty;

            			string ordinalStr = aReader.GetAttribute(XML_ATTRIBUTE_CELLORDINAL);
            			int ordinal;
            			if (!int.TryParse(ordinalStr, NumberStyles.Integer, CultureInfo.InvariantCulture, out ordinal))
            			{
                            throw new ExceptionInvalidDataset(string.Format("Invalid {0} value: \"{1}\". Must be an integer number.", XML_ATTRIBUTE_CELLORDINAL, ordinalStr));
            			}
            			
                        // Ordinal 0 is not compared with ldt; every other ordinal must be below
                        // it, or ExceptionInvalidDataset is thrown.
                        if (ordinal < 0 || (ordinal > 0 && ordinal >= ldt))
            			{
                            throw new ExceptionInvalidDataset(string.Format("Invalid {0} value: \"{1}\". Must be an integer number between 0 and {2}.", XML_ATTRIBUTE_CELLORDINAL, ordinalStr, (ldt - 1).ToString()));
            			}

                        string val = string.Empty;
            			string fVal = null;
            			string fStr = null;
            			int lcid = -1;
            			Color backColor = Color.Empty;
            			Color foreColor = Color.Empty;
            			
            			// A cell starts as a number. An Error inside any child switches it to
            			// odisError, and the value interpretation further down may change the
            			// state again.
            			OlapDataItemState itemState = OlapDataItemState.odisNumber;

            			// nc is the Cell's depth; its children are read while the reader stays
            			// deeper than it.
            			int nc = aReader.Depth;
            			aReader.ReadStartElement(XML_NODE_CELL);

            			bool isEmpty = true;
            			// Fast path: the children are expected in xmlValueNodes order, so each is
            			// checked once by name instead of going through the switch.
            			if (hideIfEmpty)
                        {
            				string buf;
            				// inCell turns false once the reader reaches the Cell end tag, so the
            				// later checks do not read past it.
            				bool inCell = true;

            				// optimized version
            				if (aReader.Name == xmlValueNodes[0]) // NODE_VALUE
                            {
            					isEmpty = false;

            					// ReadString stops at markup, so an empty result followed by an
            					// Error start tag means the server reported an error for this
            					// cell. ErrorGet then fills fValBuf with the description and
            					// cellValue with the code.
            					if ((cellValue = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                {
            						XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
            						// Only the first error of a cell is kept; later errors in the
            						// same cell are read and dropped.
            						if (itemState != OlapDataItemState.odisError)
                                    {
            							fVal = fValBuf;
            							val = cellValue;
            							itemState = OlapDataItemState.odisError;
            						}
								}
                                else 
                                {
									val = cellValue; 
								}
            					aReader.ReadEndElement();
            					aReader.MoveToContent();
            					inCell = nc < aReader.Depth;
            				}

            				if (inCell && aReader.Name == xmlValueNodes[1]) // NODE_FMTVALUE
                            {
            					isEmpty = false;

            					if ((fValBuf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                {
            						XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
									if (itemState != OlapDataItemState.odisError)
                                    {
            							fVal = fValBuf;
            							val = cellValue;
            							itemState = OlapDataItemState.odisError;
            						}
                                }
                                else
                                {
                                    // A formatted value later takes the place of val as the
                                    // display text of the item.
                                    fVal = fValBuf;
                                }

            					aReader.ReadEndElement();
            					aReader.MoveToContent();
            					inCell = nc < aReader.Depth;
            				}

            				// FormatString, Language and the colors are only read when Value or
            				// FmtValue was present. Otherwise the while loop below passes over the
            				// rest of the cell.
            				if (!isEmpty) 
                            {
                                if (inCell && aReader.Name == xmlValueNodes[2]) // NODE_FORMAT_STRING
                                {
                                    if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                    {
                                        XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
                                        if (itemState != OlapDataItemState.odisError)
                                        {
                                            fVal = fValBuf;
                                            val = cellValue;
                                            itemState = OlapDataItemState.odisError;
                                        }
                                    }
                                    else
                                    {
                                        fStr = buf; 
                                    }

                                    aReader.ReadEndElement();
                                    aReader.MoveToContent();
                                    inCell = nc < aReader.Depth;
                                }

                                if (inCell && aReader.Name == xmlValueNodes[3])    // NODE_LANGUAGE
                                {
                                    if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                    {
                                        XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
                                        if (itemState != OlapDataItemState.odisError)
                                        {
                                            fVal = fValBuf;
                                            val = cellValue;
                                            itemState = OlapDataItemState.odisError;
                                        }
                                    }
                                    else
                                    {
                                        // Language is a locale id; int.Parse uses the current
                                        // culture and throws on non-integer text.
                                        lcid = int.Parse(buf);
                                    }

                                    aReader.ReadEndElement();
                                    aReader.MoveToContent();
                                    inCell = nc < aReader.Depth;
                                }

                                if (inCell && aReader.Name == xmlValueNodes[4])   // NODE_BACK_COLOR
                                {
                                    if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                    {
                                        XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
                                        if (itemState != OlapDataItemState.odisError)
                                        {
                                            fVal = fValBuf;
                                            val = cellValue;
                                            itemState = OlapDataItemState.odisError;
                                        }
                                    }
                                    else
                                    {
                                        // Colors arrive as signed ARGB integers; see
                                        // ColorFromString.
                                        backColor = XMLAResultParser.ColorFromString(buf);
                                    }

                                    aReader.ReadEndElement();
                                    aReader.MoveToContent();
                                    inCell = nc < aReader.Depth;
                                }

                                if (inCell && aReader.Name == xmlValueNodes[5])  // NODE_FORE_COLOR
								{
									if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR)) 
                                    {
										XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
										if (itemState != OlapDataItemState.odisError)
                                        {
											fVal = fValBuf;
											val = cellValue;
											itemState = OlapDataItemState.odisError;
										}
									}
                                    else
                                    {
										foreColor = XMLAResultParser.ColorFromString(buf);
									}

                                    aReader.ReadEndElement();
                                    aReader.MoveToContent();
                                    inCell = nc < aReader.Depth;
								}
                            } // Value types

							// Steps node by node over any children the checks above did not take,
							// such as ones out of the expected order, up to the Cell end tag.
							while(inCell && aReader.Read()) {
								inCell = nc < aReader.Depth;
							}
            			}
                        else
                        {
							// Slow path: the children may come in any order. Each known name is
							// handled as it appears and anything else is skipped.
							do 
							{
                                string buf;
								switch (aReader.Name) {
									case XML_NODE_VALUE: 
										{
											isEmpty = false;
											if ((cellValue = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                            {
                                                XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
                                                if (itemState != OlapDataItemState.odisError)
                                                {
													fVal = fValBuf;
													val = cellValue;
													itemState = OlapDataItemState.odisError;
												}
											} else {
												val = cellValue; 
											}
											aReader.ReadEndElement();
											break;
										}
                                    case XML_NODE_FMTVALUE:
                                        {
                                            isEmpty = false;

											if ((fValBuf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                            {
                                                XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
                                                if (itemState != OlapDataItemState.odisError)
                                                {
													fVal = fValBuf;
													val = cellValue;
													itemState = OlapDataItemState.odisError;
												}
											} 
                                            else
                                            {
                                                fVal = fValBuf;
											}

											aReader.ReadEndElement();
											break;
										}
									case XML_NODE_FORMAT_STRING:	
										if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                        {
											XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
											if (itemState != OlapDataItemState.odisError)
                                            {
												fVal = fValBuf;
												val = cellValue;
												itemState = OlapDataItemState.odisError;
											}
										}
                                        else
                                        {
											fStr = buf;
										}
										
										aReader.ReadEndElement();
										break;
									case  XML_NODE_LANGUAGE:
										if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                        {
											XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
											if (itemState != OlapDataItemState.odisError)
                                            {
												fVal = fValBuf;
												val = cellValue;
												itemState = OlapDataItemState.odisError;
											}
										} 
                                        else
                                        {
											lcid = int.Parse(buf);
										}
										
										aReader.ReadEndElement();
										break;
									case XML_NODE_BACK_COLOR:
										if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                        {
											XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
											if (itemState != OlapDataItemState.odisError)
                                            {
												fVal = fValBuf;
												val = cellValue;
												itemState = OlapDataItemState.odisError;
											}
										} else
                                        {
											backColor = XMLAResultParser.ColorFromString(buf);
										}
										
										aReader.ReadEndElement();
										break;
									case XML_NODE_FORE_COLOR:
										if ((buf = aReader.ReadString()).Length == 0 && aReader.IsStartElement(XML_NODE_ERROR))
                                        {
											XMLAResultParser.ErrorGet(aReader, ref fValBuf, ref cellValue);
											if (itemState != OlapDataItemState.odisError)
                                            {
												fVal = fValBuf;
												val = cellValue;
												itemState = OlapDataItemState.odisError;
											}
										} else {
											foreColor = XMLAResultParser.ColorFromString(buf);
										}

										aReader.ReadEndElement();
										break;
									default:
										{
											// Unknown CellInfo children are skipped, not stored.
											aReader.Skip();
											break;
										}
								} // switch

								aReader.MoveToContent();
							} while (nc < aReader.Depth);
						}

						aReader.ReadEndElement();		// Cell

						// the most important of all
						if (!isEmpty) 
						{
							bool prseErr = false;
							double d = 0d;
							// dt is only read when the date parse succeeded, so this initial value
							// never reaches the item.
							DateTime dt = DateTime.Now;

							try {
								d = XmlConvert.ToDouble(val);
							} catch { prseErr = true; }

                            // A value that is not a double sets odisString or odisDateTime even
                            // when an error state was set above.
                            if (prseErr)
                            {
								bool dtErr = false;
								try {
									dt = XmlConvert.ToDateTime(val, XmlDateTimeSerializationMode.Utc);
								} catch { dtErr = true; }

								itemState = dtErr ? OlapDataItemState.odisString : OlapDataItemState.odisDateTime;
							}
                            else if (Double.IsNaN(d))
                            {
								// XmlConvert accepts "NaN", "INF" and "-INF". Such values keep d
								// at 0 and a state that records what they were.
								d = 0;
								itemState = OlapDataItemState.odisNaN;
							}
                            else if (Double.IsInfinity(d))
                            {
								if (Double.IsNegativeInfinity(d))
                                {
									itemState = OlapDataItemState.odisNegativeInfinity;
									// Infinite values show as a signed infinity sign instead of
									// the raw text.
									fVal = "-" + '\u221E';
								}
                                else
                                {
									itemState = OlapDataItemState.odisPositiveInfinity;
									fVal = "+" + '\u221E';
								}
								d = 0;
							}

							// assign value to tree leafs
							int dIndx = ordinal % lvt;
							// Cells are numbered with Axis0 varying fastest. Ordinal 7 with lvt 3
							// gives vIndx 2 (Axis1 leaf) and dIndx 1 (Axis0 leaf).
							int vIndx = ordinal / lvt;
							
							object vary = null;

							// vary is the typed value: decimal for numbers, DateTime for dates,
							// and otherwise the raw text (errors, NaN, infinities and strings).
							switch (itemState)
							{
								case OlapDataItemState.odisNumber:
									
									try
									{
										// Casting a double beyond decimal's range, such as 1e30,
										// throws OverflowException; the cell then shows "Out of
										// range" with value 0.
										vary = (Decimal)d;
									}
									catch (OverflowException)
									{
										fVal = "Out of range";
										vary = 0d;
										itemState = OlapDataItemState.odisOutOfRange;
									}

									break;
								case OlapDataItemState.odisDateTime:	vary = dt; break;
								default:								vary = val; break;
							}
							// The display text is the formatted value when one came back or was
							// set above, else the raw value.
							data.ValueSet(vIndx, dIndx, new OlapDataItem(fVal == null ? val : fVal, vary, fStr, lcid, backColor, foreColor, itemState));
						} 

						aReader.MoveToContent();

					} while (nd < aReader.Depth);	// while Element 'Cell'
				}

				// Moves to the CellData end tag even if the loop stopped early, then consumes it.
				SkipToNode(aReader, XML_NODE_CELLDATA);
				aReader.ReadEndElement();			// nameNode == CELLDATA
			}

			return data;

        }

        /// <summary>
        /// Builds the header tree of one axis. aHierarchyInfos holds this axis's HierarchyInfo
        /// child names per hierarchy, and aLevels, aChildCounts and aLevelLimits are indexed by
        /// tuple position. Members are grouped per position into MembersLevelCount objects, each
        /// built into its own tree. The trees are then nested left to right with TreesJoin.
        /// </summary>
        static OlapDataTree DataTreeParse(XmlReader aReader, int[] aLevels, int[] aChildCounts, int[] aLevelLimits, Hashtable aPropertyNodes, Hashtable aLevelNodes, Dictionary<string, List<string>> aHierarchyInfos)
        {
            OlapDataTree ret;

			// Without AxisInfo for this axis, the axis is not read. A root with one hidden empty
			// leaf is returned, so the data array still gets one row or column on this side.
			if (aHierarchyInfos == null) 
			{
				ret = new OlapDataTree(XML_NODE_RESULT_ROOT);
				ret.VisibleSet(false);

				OlapDataTree empty = new OlapDataTree(String.Empty, String.Empty, false, String.Empty, String.Empty, 1);
				empty.VisibleSet(false);
				ret.ChildAdd(empty, false);

				return ret;
			} 

			int ax = aLevels.Length;

			Hashtable l = new Hashtable(); // level locator
			Hashtable pl = new Hashtable(); // level node names by hierarchy
			Dictionary<string, List<string>> mntsAll = new Dictionary<string, List<string>>(); // axes members Node Text
			Dictionary<string, List<List<int>>> xnMntsInd = new Dictionary<string, List<List<int>>>(); // axes ValueNodes Index in mnts[aios[axios]]; aios - AxIndexesOfSet, axios - AxOfItemInSet
			Dictionary<string, List<bool>> xnMntKeyAdd = new Dictionary<string, List<bool>>(); // xml Key node in membersLevelCount

			// Property and level node lists are prepared only when property nodes were requested;
			// otherwise MemberItem gets empty maps.
			if (aPropertyNodes != null && aPropertyNodes.Count > 0) 
            {
				foreach (DictionaryEntry de in aPropertyNodes) 
				{
                    string dvs = (string)de.Value;
                    // Unless "[]" already appears, it is put first, so the user-named entries
                    // start at index 1.
                    if (!dvs.Contains("[]"))
                    {
                        dvs = "[]" + "," + dvs;
                    }

					string[] newValueNodes = dvs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					var mntsFull = new string[newValueNodes.Length];
					string[] mnts = new string[newValueNodes.Length];
					var keys = new List<string>();
					var keysIndmnts = new List<int>();

					for (int l2 = 0; l2 < newValueNodes.Length; l2++) 
					{
						// Each name is kept in two forms for comparison with lowercased
						// HierarchyInfo names. The full form escapes brackets and spaces as XML
						// names do: hierarchy [Product] with property Color gives
						// _x005b_product_x005d_._x005b_color_x005d_. The short form gives color.
						mntsFull[l2] = string.Format("{0}.[{1}]", de.Key, newValueNodes[l2]).Replace("[", "_x005B_").Replace("]", "_x005D_").Replace(" ", "_x0020_").ToLower();
						mnts[l2] = newValueNodes[l2].Replace(" ", "_x0020_").ToLower();

                        // Names key and keyN, where N is a digit string, are collected so that
                        // repeated Key children in HierarchyInfo can be matched by position.
                        if (mnts[l2].StartsWith("key"))
                        {
                            if (mnts[l2].Length == 3)
                            {
                                if (keys.Count == 0)
                                {
                                    keys.Add("key");
                                }
                            }
                            else
                            {
                                int kni;
                                if (int.TryParse(mnts[l2].Substring(3), NumberStyles.None, CultureInfo.InvariantCulture.NumberFormat, out kni) && !keysIndmnts.Contains(kni))
                                {
                                    keysIndmnts.Add(kni);
                                }
                            }
                        }
					}

					// keys holds plain key first if present, then keyN by ascending N with
					// duplicates ignored: the list key2,key,key0 yields [key, key0, key2].
					keysIndmnts.Sort();
					foreach (int kni in keysIndmnts)
					{
                        keys.Add("key" + kni.ToString(CultureInfo.InvariantCulture.NumberFormat));
					}

					List<string> vol = new List<string>();
					List<List<int>> voli = new List<List<int>>();
					List<bool> volk = new List<bool>();

					if (aHierarchyInfos.ContainsKey((string)de.Key)) 
					{
						List<string> vl = aHierarchyInfos[(string)de.Key];
						// Standard member fields and names starting with PARENT_UNIQUE_NAME are
						// not treated as properties.
						List<string> notAddThisValueNodes = new List<string>(new string[]{ XML_NODE_UNAME, XML_NODE_CAPTION, XML_NODE_LNAME, XML_NODE_LNUM, XML_NODE_MEMBER_TYPE, XML_NODE_CHILDREN_CARDINALITY });

						int ki = 0;

						foreach (string vn in vl) 
						{
							if (!vn.StartsWith(XML_NODE_PARENT_UNIQUE_NAME) && !notAddThisValueNodes.Contains(vn)) 
							{
								List<int> voli1 = new List<int>();

								string vn2 = vn.ToLower();
								bool vk = false;

								// The ki-th Key child in HierarchyInfo is matched against
								// keys[ki], and only the first Key is flagged in volk. Key
								// children beyond the length of keys keep their own lowercased
								// name.
								if (vn == XML_NODE_KEY)
								{
									vk = ki == 0;

									if (ki < keys.Count)
									{
										vn2 = keys[ki];
									}

									ki++;
								}

								for (int v3 = 0; v3 < newValueNodes.Length; v3++)
								{
									if (vn2 == mntsFull[v3] || vn2 == mnts[v3])
									{
										voli1.Add(v3);
									}
								}

								// A name starting with key_ that matched nothing, seen before any
								// Key child, is tied to the plain key entries and flagged as a
								// key.
								if (voli1.Count == 0 && ki == 0 && vn2.StartsWith("key_"))
								{
									vk = true;

									for (int i2 = 0; i2 < newValueNodes.Length; i2++)
									{
										if (mnts[i2] == "key")
										{
											voli1.Add(i2);
										}
									}
								}

								// vol, volk and voli stay parallel. Entry i holds a lowercased
								// HierarchyInfo name, whether it is the key, and the property
								// indexes it matched, possibly none.
								vol.Add(vn.ToLower());
								volk.Add(vk);
								voli.Add(voli1);
							}
						}
					}

					mntsAll.Add((string)de.Key, vol);
					xnMntsInd.Add((string)de.Key, voli);
					xnMntKeyAdd.Add((string)de.Key, volk);
				}

				// Level node lists get the same "[]" prefix and are stored per hierarchy in pl as
				// name arrays.
				foreach (DictionaryEntry de in aLevelNodes) 
				{
                    string dvs = (string)de.Value;
                    if (!dvs.Contains("[]"))
                    {
                        dvs = "[]" + "," + dvs;
                    }

					string[] xnNames = dvs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					pl.Add(de.Key, xnNames);
				}
			}

			aReader.ReadStartElement(XML_NODE_AXIS);
			// An empty Tuples element leaves l empty, which yields a bare root below.
			if (aReader.IsStartElement(XML_NODE_TUPLES) && aReader.IsEmptyElement) 
			{
				aReader.Skip();
			}
			else
			{
				// One locator per expected position. MinLevelNumber starts at the smaller of the
				// requested level and its limit and can only be lowered by the members that
				// follow.
				for (int lo = 0; lo < ax; lo++) 
				{
					MembersLevelCount lvlc = new MembersLevelCount();
					lvlc.ChildCount = aChildCounts[lo];
					lvlc.MinLevelNumber = (aLevels[lo] > aLevelLimits[lo] ? aLevelLimits[lo] : aLevels[lo]);
					l[lo] = lvlc;
				}

				int td = aReader.Depth;
				aReader.ReadStartElement(XML_NODE_TUPLES);
				if (aReader.IsStartElement(XML_NODE_TUPLE)) 
				{
					do 
					{
						int tupDepth = aReader.Depth;
						aReader.ReadStartElement(XML_NODE_TUPLE);
						// cordin is the member's position in the tuple and selects its locator.
						int cordin = 0;
						do 
						{
							// read the tuples
							if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
							{
								MembersLevelCount lvlLocator = (MembersLevelCount)l[cordin];
                                // A position beyond aLevels gets a fresh locator and widens ax, so
                                // that position is joined into the result too.
                                if (lvlLocator == null)
                                {
                                    lvlLocator = new MembersLevelCount { ChildCount = int.MinValue, MinLevelNumber = int.MaxValue };
                                    l[cordin] = lvlLocator;
									ax = cordin + 1;
								}

                                // MemberItem consumes the Member element, using the level and
                                // property maps built above.
                                MemberItem m = new MemberItem(aReader, pl, mntsAll, xnMntsInd, xnMntKeyAdd);

                                if (m.IsValid)
                                {
                                    m = KpiMemberGet(m);

                                    // Counts from the childrenCounts section replace the member's
                                    // own estimate. The lookup needs mCachedChildrenCounts to be
                                    // non-null, which DataGridGet ensures.
                                    int? childrenCount = mCachedChildrenCounts[m.UniqueName] as int?;
                                    if (childrenCount.HasValue)
                                    {
                                        m.EstimatedChildrenCount = childrenCount.Value;
                                    }

                                    // MemberItems keeps every occurrence in tuple order, repeats
                                    // included. The hashtable keeps the first member per unique
                                    // name for parent lookups in MemberToTreeAdd.
                                    lvlLocator.MemberItems.Add(m);

                                    if (!lvlLocator.MemberItemsHashtable.Contains(m.UniqueName))
                                    {
                                        lvlLocator.MemberItemsHashtable.Add(m.UniqueName, m);
                                    }

                                    if (lvlLocator.MinLevelNumber > m.LevelNumber)
                                    {
                                        lvlLocator.MinLevelNumber = m.LevelNumber;
                                    }
                                }
                            }
                            else 
                            {
                                aReader.Skip();
                            }
							
							cordin++;
							aReader.MoveToContent();
						} while (tupDepth < aReader.Depth);

						aReader.ReadEndElement();
						aReader.MoveToContent();
					} while (td < aReader.Depth);
				}
				aReader.ReadEndElement();
			}
			aReader.ReadEndElement();				// nameNode == AXIS

			// Each position's tree is built from its own locator, so the unordered enumeration of
			// l does not change the result. Within a position, members are added in tuple order.
			foreach (MembersLevelCount mlc in l.Values) {
				foreach (MemberItem m in mlc.MemberItems)
				{
					// Make TreeNode and Add to hierarchy
					MemberToTreeAdd(m, mlc.MinLevelNumber, mlc.Tree, mlc.LevelMembers, mlc.MemberItemsHashtable);
				}
			}

			if (l.Count > 0) 
            {
				for (int i1 = 0; i1 < ax && i1 < l.Count; i1++) 
				{
					((MembersLevelCount)l[i1]).Tree.PropertyToLeafsDrop();
				}

				// Position 0 gives the outer tree, and each later position is joined under it in
				// turn. ChildenMerge runs on the result before the first join and after each one.
				ret = ((MembersLevelCount)l[0]).Tree;

				ret.ChildenMerge();
				for (int i2 = 1; i2 < ax; i2++) 
				{
					TreesJoin(ret, ((MembersLevelCount)l[i2]).Tree);
					ret.ChildenMerge();
				}

                // Position 0 holds one member per tuple whose first member was valid. When the
                // joined tree has fewer leaves than that, the dataset is reported as holding an
                // element twice.
                if (((MembersLevelCount)l[0]).MemberItems.Count > ret.LeafsCount) 
                {
                    throw new ExceptionDuplicateInDataset("Element received twice in a dataset");
                }
            }
            else 
            {
				ret = new OlapDataTree(XML_NODE_RESULT_ROOT);
			}

			return ret;
		}

        /// <summary>
        /// Parses one complete MDDataSet root into an OlapDataGrid. It reads AxesInfo and CellInfo
        /// from OlapInfo, then the Axis0 and Axis1 trees, an optional measure from the next axis,
        /// and the cells. The reader is moved to the end tag named by aEndElementName (main or
        /// highlight), which is left for the caller to consume.
        /// </summary>
        static OlapDataGrid DataGridParse(XmlReader aReader, bool aMeasureFind, string aName, string aCaption, int[] aAxis0Levels, int[] aAxis0ChildCounts, int[] aAxis1Levels, int[] aAxis1ChildCounts, int[] aAxis0LevelLimits, int[] aAxis1LevelLimits, bool aGridOption1, bool aGridOption2, Hashtable aPropertyNodes, Hashtable aLevelNodes, string aEndElementName, bool aSwapAxes)
        {
            ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
            aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

            SkipToNode(aReader, XML_NODE_OLAP_INFO);
            aReader.ReadStartElement(XML_NODE_OLAP_INFO);

			// Each stays null when AxesInfo lacks that axis; DataTreeParse then returns a one-leaf
			// tree without reading the axis.
			Dictionary<string, List<string>> lMntsAll = null, xnMntsLvl = null; // axes members Node Text

            // read information about axes (AxisInfo, AxisInfo)
            SkipToNode(aReader, XML_NODE_AXES_INFO);
            if (!(aReader.IsEmptyElement))
            {
                aReader.ReadStartElement(XML_NODE_AXES_INFO);

                // loop over axis
                while (aReader.Name != XML_NODE_AXES_INFO)
                {
                    // Only the Axis0 and Axis1 descriptions are kept; other AxisInfo elements are
                    // skipped.
                    if (aReader.Name == XML_NODE_AXIS_INFO)
                    {
                        string name = aReader.GetAttribute(XML_ATTRIBUTE_NAME);
                        Dictionary<string, List<string>> currentAxes = null;

                        if (name == "Axis0")
                        {
                            lMntsAll = new Dictionary<string, List<string>>();
                            // An empty AxisInfo still yields a non-null, empty dictionary, so
                            // DataTreeParse reads the axis instead of returning the one-leaf tree.
                            if (!(aReader.IsEmptyElement))
                            {
                                currentAxes = lMntsAll;
                            }
                        }
                        else if (name == "Axis1")
                        {
                            xnMntsLvl = new Dictionary<string, List<string>>();
                            if (!(aReader.IsEmptyElement))
                            {
                                currentAxes = xnMntsLvl;
                            }
                        }

                        if (currentAxes != null)
                        {
                            int axDepth = aReader.Depth;                // axis depth
                            aReader.ReadStartElement(XML_NODE_AXIS_INFO);

                            while (axDepth < aReader.Depth)
                            {
                                if (aReader.Name == XML_NODE_HIERARCHY_INFO)
                                {
                                    // read HierarchyInfo element
                                    string hName = aReader.GetAttribute(XML_ATTRIBUTE_NAME);
                                    List<string> names = new List<string>();
                                    int htDepth = aReader.Depth;

                                    aReader.ReadStartElement(XML_NODE_HIERARCHY_INFO);
                                    // Collects the names of the nodes read inside HierarchyInfo,
                                    // in document order; DataTreeParse matches them against the
                                    // property lists.
                                    do
                                    {
                                        names.Add(aReader.Name);
                                    }
                                    while (aReader.Read() && htDepth < aReader.Depth);

                                    aReader.ReadEndElement();                    // HierarchyInfo
                                    currentAxes.Add(hName, names);
                                }
                                else
                                {
                                    // Children other than HierarchyInfo carry nothing needed here;
                                    // Read steps over them one node at a time.
                                    aReader.Read();                // parent have no children
                                }
                            } // while depth

                            aReader.ReadEndElement();            // Axis
                        }
                        else
                        {
                            aReader.Skip();                // empty
                        }
                    }
                    else 
                    {
                        aReader.Skip();                // AxisInfo
                    }
                }

                aReader.ReadEndElement();
            }
            else
            {
                aReader.Skip();            // Axis
            }

            // CellInfo -----------------
            List<string> xmlCellInfoNodes = new List<string>();               // Node info in CellInfo group
            // The names inside CellInfo tell DataArrayParse whether the fixed-order fast path
            // applies.
            SkipToNode(aReader, XML_NODE_CELL_INFO);

            if (aReader.IsEmptyElement)
            {
                aReader.Skip();
            }
            else
            {
                int cid = aReader.Depth;

                // read CellInfo element
                aReader.ReadStartElement(XML_NODE_CELL_INFO);
                do
                {
                    xmlCellInfoNodes.Add(aReader.Name);
                } while (aReader.Read() && cid < aReader.Depth);

                aReader.ReadEndElement();                        // CellInfo
            }

            // OlapInfo
            SkipToNode(aReader, XML_NODE_OLAP_INFO);
            aReader.ReadEndElement();
            
            bool axesEmpty = false;
            //axes -----
            SkipToNode(aReader, XML_NODE_AXES);
            // An empty Axes element is consumed at once, and axesEmpty stops the Axes end-tag
            // handling further down from running.
            if (aReader.IsEmptyElement)           
            {
                axesEmpty = true;
                aReader.Skip();
            }
            else
            {
                aReader.ReadStartElement(XML_NODE_AXES);           
            }
           
            // Swapping makes the column arrays describe Axis1 and the row arrays Axis0.
            // HighlightsParse and DataGridGet call Reverse on the built grid afterwards.
            if (aSwapAxes)
            {
                int[] obj;

                obj = aAxis0Levels;
                aAxis0Levels = aAxis1Levels;
                aAxis1Levels = obj;

                obj = aAxis0ChildCounts;
                aAxis0ChildCounts = aAxis1ChildCounts;
                aAxis1ChildCounts = obj;

                obj = aAxis0LevelLimits;
                aAxis0LevelLimits = aAxis1LevelLimits;
                aAxis1LevelLimits = obj;
            }

			// The axes are consumed in document order, so Axis0 must be read first. Axis0 yields
			// tree, whose leaf count is the modulus DataArrayParse uses for ordinals; Axis1 yields
			// columnHeaders.
			OlapDataTree tree = DataTreeParse(aReader, aAxis0Levels, aAxis0ChildCounts, aAxis0LevelLimits, aPropertyNodes, aLevelNodes, lMntsAll);
			OlapDataTree columnHeaders = DataTreeParse(aReader, aAxis1Levels, aAxis1ChildCounts, aAxis1LevelLimits, aPropertyNodes, aLevelNodes, xnMntsLvl);

            string columnName = aName;
            string columnAggregator = aCaption;

            if (!axesEmpty)
            {
                // When no measure id was given, the first valid [Measures] member on the following
                // axis names and captions the data; otherwise aName and aCaption stay.
                if (aMeasureFind)
                {
                    MeasureGet(aReader, ref columnName, ref columnAggregator);
                }

                // MeasureGet may stop in the middle of the axis; SkipToNode walks forward to the
                // Axes end tag in either case.
                SkipToNode(aReader, XML_NODE_AXES);
                aReader.ReadEndElement();
            }

			SkipToNode(aReader, XML_NODE_CELLDATA);			
            // columnHeaders is the Axis1 tree and tree the Axis0 tree, matching DataArrayParse's
            // aAxis1Tree and aAxis0Tree.
            OlapDataArray data = DataArrayParse(aReader, columnHeaders, tree, columnAggregator, columnName, xmlCellInfoNodes);
			
			SkipToNode(aReader, XML_NODE_RESULT_ROOT);
			aReader.ReadEndElement();			// nameNode == root
            ReadEndElements(aReader, aEndElementName);

			tree.PropertyNodesAddAll();
			columnHeaders.PropertyNodesAddAll();

            // aGridOption1 and aGridOption2 carry DataGridGet's aHasColumns and aHasRows.
            return new OlapDataGrid(data, tree, columnHeaders, aGridOption1, aGridOption2);
        }

        /// <summary>
        /// Reads the highlights section. Each highlight element has an ID attribute and wraps a
        /// full MDDataSet, parsed by DataGridParse without measure lookup or property nodes. The
        /// result maps ID to grid.Grid, and a repeated ID makes Hashtable.Add throw. The
        /// do/while(false) body runs once.
        /// </summary>
        static Hashtable HighlightsParse(XmlReader aReader, int[] aAxis0Levels, int[] aAxis0ChildCounts, int[] aAxis1Levels, int[] aAxis1ChildCounts, int[] aAxis0LevelLimits, int[] aAxis1LevelLimits, bool aGridOption1, bool aGridOption2, bool aSwapAxes)
        {
            Hashtable ret = new Hashtable();

			do 
			{
				aReader.ReadStartElement(XML_NODE_RESULT_HIGHLIGHTS);
				// Depth of highlights; highlight children are read until the reader returns to it.
				int hd = aReader.Depth - 1;
				
				do 
				{
					string id = aReader.GetAttribute(XML_ATTRIBUTE_ID);
					aReader.ReadStartElement(XML_NODE_RESULT_HIGHLIGHT);

					OlapDataGrid grid = XMLAResultParser.DataGridParse(aReader, false, id, String.Empty, aAxis0Levels, aAxis0ChildCounts, aAxis1Levels, aAxis1ChildCounts, aAxis0LevelLimits, aAxis1LevelLimits, aGridOption1, aGridOption2, null, null, XML_NODE_RESULT_HIGHLIGHT, aSwapAxes);
					// Reverse undoes the axis swap applied inside DataGridParse, as DataGridGet
					// does for the main grid.
					if (aSwapAxes)
					{
						grid.Reverse();
					}

					ret.Add(id, grid.Grid);

					aReader.ReadEndElement();
					aReader.MoveToContent();
				} while (hd < aReader.Depth);
		
				aReader.ReadEndElement();			// XML_NODE_HIGHLIGHTS
			} while (false);

			return ret;
        }

		/// <summary>
		/// Renames a KPI measure member, changing and returning the same object. It acts only when
		/// mKPILevels is set and the unique name is not already one of its keys. [Measures].[Sales
		/// Margin Value] splits into name Sales Margin and type Value, giving KPIValue("Sales
		/// Margin"). If mKPILevels has that key, the caption becomes the KPI name and the unique
		/// name becomes the mapped level name.
		/// </summary>
		static MemberItem KpiMemberGet(MemberItem aMember)
		{
            if (mKPILevels != null && !mKPILevels.ContainsKey(aMember.UniqueName))
            {
                Match m = mKPIRegex.Match(aMember.UniqueName);
                if (m.Success)
			    {
                    // Имя меры выглядит как [Measures].[{Имя KPI} Тип] Тип - Value, Goal, Status, Trend
                    string kpiUniqueName = string.Format("KPI{1}(\"{0}\")", m.Groups["name"].Value, m.Groups["type"].Value);
    				string levelname;

	    			if (mKPILevels.TryGetValue(kpiUniqueName, out levelname)) 
		    		{
                        aMember.Caption = kpiUniqueName;

					    aMember.UniqueName = levelname;
				    }
			    }
            }

			return aMember;
		}
		
		/// <summary>
		/// Finds the first valid member whose Hierarchy attribute is [Measures] on the axis at the
		/// reader and returns its unique name and caption after KPI renaming. On success it returns
		/// at once, leaving the reader inside the axis; DataGridParse recovers with SkipToNode. It
		/// returns false without reading when the reader is not on an Axis.
		/// </summary>
		static bool MeasureGet(XmlReader aReader, ref string aUniqueName, ref string aCaption)
		{
			// seems Members and Measures always placing on Axis0
			if (!aReader.IsStartElement(XML_NODE_AXIS))
			{
				return false;
			}

			// An empty Axis is consumed and nothing is found.
			if (aReader.IsEmptyElement)
			{
				aReader.Skip();
				return false;
			}

			aReader.ReadStartElement(XML_NODE_AXIS);
			if (aReader.IsStartElement(XML_NODE_TUPLES) && aReader.IsEmptyElement)
			{
				aReader.Skip();
			} 
			else 
			{
				int td = aReader.Depth;
				aReader.ReadStartElement(XML_NODE_TUPLES);
				if (aReader.IsStartElement(XML_NODE_TUPLE)) 
				{
					do 
					{
						int tupDepth = aReader.Depth;
						aReader.ReadStartElement(XML_NODE_TUPLE);
						do 
						{
							if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement) && aReader.GetAttribute(XML_ATTRIBUTE_HIERARCHY) == "[Measures]")
							{
                                MemberItem m = new MemberItem(aReader);
                                if (m.IsValid)
                                {
                                    m = KpiMemberGet(m);
                                    aUniqueName = m.UniqueName;
                                    aCaption = m.Caption;

                                    return true;
                                }
                            }
							else 
							{
								aReader.Skip();
							}
							
							aReader.MoveToContent();
						} while (tupDepth < aReader.Depth);

						aReader.ReadEndElement();
						aReader.MoveToContent();
					} while (td < aReader.Depth);
				}
				aReader.ReadEndElement();
			}
			aReader.ReadEndElement();			// nameNode == AXIS

			return false;
		}

		/// <summary>
		/// Hangs aSubTree's top-level children under aTree's leaves in order, after recording the
		/// subtree's level on aTree. Each leaf takes children from the running index p until their
		/// leaf counts reach its CountMerged. For example, a leaf with CountMerged 3 takes children
		/// with LeafsCount 2 and 1. The subtree must supply enough children in the leaves' order;
		/// the do/while(false) body runs once.
		/// </summary>
		static void TreesJoin(OlapDataTree aTree, OlapDataTree aSubTree)
		{
			do 
			{
				// main header
				IList<OlapDataTree> vch = aTree.Leafs;
				aTree.LevelAdd(aSubTree.Level);

				int c = 0;
				int p = 0;

				for (; c < vch.Count; c++) 
				{
					OlapDataTree t = vch[c];

					for (int j = 0; j < t.CountMerged; )
					{
						OlapDataTree newm = aSubTree.Children[p++];
						j += newm.LeafsCount;
						t.ChildAdd(newm, false);
					}
				}
			} while (false);
		}

		/// <summary>
		/// Reads the parents section. Each parent element has an ID and wraps an MDDataSet whose
		/// first axis lists members, and the result maps ID to a table of unique name to member.
		/// MemberToTreeAdd looks these tables up by hierarchy name. Hashtable.Add throws on a
		/// repeated member or ID.
		/// </summary>
		static Hashtable ParentsParse(XmlReader aReader)
		{
			Hashtable ret = new Hashtable();

			do 
			{
				// read it and a start element
				aReader.ReadStartElement(XML_NODE_RESULT_PARENTS);

				// backup this node depth
				int d = aReader.Depth - 1;
				
				// recursively reading data from source
				do 
				{
					string id = aReader.GetAttribute(XML_ATTRIBUTE_ID);
					Hashtable ht = new Hashtable();

					aReader.ReadStartElement(XML_NODE_RESULT_PARENT);
					ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
					aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

					SkipToNode(aReader, XML_NODE_AXES);
					aReader.ReadStartElement(XML_NODE_AXES);
					aReader.ReadStartElement(XML_NODE_AXIS);

					if (aReader.IsStartElement(XML_NODE_TUPLES) && aReader.IsEmptyElement) 
					{
						aReader.Skip();
					}
                    else
                    {
					    int tpl = aReader.Depth;			// Tuples depth
    					aReader.ReadStartElement(XML_NODE_TUPLES);
					    if (aReader.IsStartElement(XML_NODE_TUPLE)) 
                        {
						    do 
						    {
							    int mtg = aReader.Depth;			// Tuple depth
							    aReader.ReadStartElement(XML_NODE_TUPLE);
							    do 
							    {
								    // read the tuples
								    if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
								    {
                                        MemberItem m = new MemberItem(aReader);
                                        if (m.IsValid)
                                        {
                                            m = KpiMemberGet(m);
                                            // Parent candidates are KPI-renamed like axis members
                                            // so their names match.
                                            ht.Add(m.UniqueName, m);
                                        }
                                    }
									else 
									{
										aReader.Skip();
									}
								
									aReader.MoveToContent();
							    } while (mtg < aReader.Depth);

							    aReader.ReadEndElement();
							    aReader.MoveToContent();
						    } while (tpl < aReader.Depth);
					    }

					    aReader.ReadEndElement();
                    }

					aReader.ReadEndElement();			// nameNode == AXIS

					SkipToNode(aReader, XML_NODE_RESULT_ROOT);
					aReader.ReadEndElement();

					ReadEndElements(aReader, XML_NODE_RESULT_PARENT);
					aReader.ReadEndElement();

					ret.Add(id, ht);
					aReader.MoveToContent();
				} while (d < aReader.Depth);
				aReader.ReadEndElement();
			} while (false);

			return ret;
		}

		/// <summary>
		/// Builds scatter data from the main section. The first Axis is skipped, and the tuples of
		/// the second become points. When aLevels[0] is set, the first member of each tuple picks
		/// the page and the rest identify the point. Cells come vI per tuple, one per non-null
		/// measure, and are grouped back into one OlapScatterDataItem per tuple.
		/// </summary>
		static OlapScatterData ScatterParse(XmlReader aReader, List<OlapLevelObjectBase> aLevels, List<string> aMeasures, OlapLevelObjectBase aColorLevel)
		{
            aReader.ReadStartElement(XML_NODE_RESULT_MAIN);
            ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
            aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

            // the first axis is skipped, tuples are read from the next one
            bool next = SkipToNode(aReader, XML_NODE_AXES);
            aReader.ReadStartElement(XML_NODE_AXES);
            aReader.Skip();

            List<List<MemberItem>> tuples = TuplesGet(aReader);

            int kl = 0;							// key length
            int idx;							// CellOrdinal attribute
            // With dim_f the first tuple member is the page member, so dimensions is 1. It is
            // passed to ScatterEqualityComparer and cuts the page member off each point's members.
            bool dim_f = (!(aLevels[0] == null));
            int dimensions = (dim_f ? 1 : 0);

            // keysDict numbers the distinct tuples, as ScatterEqualityComparer judges them; the
            // number is the item index passed to ScatterDataItemAdd.
            Dictionary<List<MemberItem>, int> keysDict = new Dictionary<List<MemberItem>, int>(new ScatterEqualityComparer(dimensions));
            Dictionary<MemberItem, int> pages = new Dictionary<MemberItem, int>();

            foreach (List<MemberItem> lmit in tuples)
            {
                // kl ends as the length of the last tuple and sizes every items row, so the tuples
                // are expected to share one length.
                kl = lmit.Count;

                if (!keysDict.ContainsKey(lmit))
                {
                    keysDict.Add(lmit, keysDict.Count);
                }
                
                if (dim_f)
                {
                    // page is pages.Count and later becomes (pages.Count - 1)
                    if (!pages.ContainsKey(lmit[0]))
                    {
                        pages.Add(lmit[0], pages.Count);
                    }
                }
            }
            
            int vI = 0;												// value index in OlapDataItem[]
            int pcY = 0;											// last Y index of measure value in OlapDataItem[]
            int msrcnt = aMeasures.Count;							// measure count (length) of scatter data item
            int[] mI = new int[msrcnt];								// indexes of measure in OlapDataItem[]
            int mIc = -1;
            MeasureValue[] val = new MeasureValue[msrcnt];			// measure values (measure count)

            // Set null'ing
            for (int meac = 0; meac < msrcnt; meac++)
            {
                val[meac] = new MeasureValue();

                if (aMeasures[meac] != null)
                {
                    vI++;
                }

                // mI maps the k-th value of a tuple to its measure slot. For measures [X, Y, null,
                // C], vI is 3 and mI is [0, 1, 3, -1], so ordinals 0, 1 and 2 fill slots 0, 1 and
                // 3. FindIndex with a start equal to Count returns -1.
                mIc = aMeasures.FindIndex(mIc + 1, delegate(string to) { return !(to == null); });
                mI[meac] = mIc;
            }
            // cpy is the item being filled and starts as a copy of the empty values; val stays
            // untouched as the template.
            MeasureValue[] cpy = BaseUtils.ArrayClone<MeasureValue>(val);

            MeasureValue v;

            // Without a page level every item goes on page 0.
            OlapScatterData osd = new OlapScatterData((dim_f ? pages.Count : 1), keysDict.Count);

            List<MemberItem> pgs = new List<MemberItem>(pages.Count);
            pgs.AddRange(pages.Keys);
            osd.PagesMemberItems = pgs;

            MemberItem[][] items = new MemberItem[keysDict.Count][];
            int i2 = 0;

            // Rows are filled in the order keysDict enumerates its keys, and each row drops the
            // first dimensions members, i.e. the page member.
            foreach (List<MemberItem> lmit in keysDict.Keys)
            {
                items[i2] = new MemberItem[kl - dimensions];
                Array.Copy(lmit.ToArray(), dimensions, items[i2], 0, kl - dimensions);
                i2++;
            }
            osd.ItemsMemberItems = items;

            SkipToNode(aReader, XML_NODE_CELLDATA);

            int delta = aReader.Depth;
            aReader.ReadStartElement(XML_NODE_CELLDATA);

            if (tuples.Count == 0)
            {
                SkipToNode(aReader, XML_NODE_RESULT_ROOT);
                aReader.ReadEndElement();

                return osd;
            }
            
            // if there are any value
            if (aReader.IsStartElement(XML_NODE_CELL))
            {
                do 
                {
                    v = new MeasureValue(aReader, out idx);
        
                    // check if go to new item
                    if (idx >= (vI * pcY + vI))
                    {
                        // A cell beyond the current tuple's block (ordinal >= vI*pcY + vI) flushes
                        // the item in progress. With vI 3 and pcY 0, ordinal 3 flushes tuple 0 and
                        // sets pcY to 1. If the first cell lies beyond block 0, tuple 0 is still
                        // added with empty values; skipped tuples between two cells get no item
                        // here.
                        ScatterDataItemAdd(osd, new OlapScatterDataItem(cpy), (dim_f ? pages[tuples[pcY][0]] : 0), keysDict[tuples[pcY]], aColorLevel);
                        pcY = idx / vI;
                        cpy = BaseUtils.ArrayClone<MeasureValue>(val);
                    }
            
                    // idx % vI is the value's position inside its tuple, and mI maps that position
                    // to a measure slot.
                    cpy[mI[idx % vI]] = v;
            
                    aReader.MoveToContent();
                } while (delta < aReader.Depth);

                aReader.ReadEndElement();
                // Flushes the last tuple.
                ScatterDataItemAdd(osd, new OlapScatterDataItem(cpy), (dim_f ? pages[tuples[pcY][0]] : 0), keysDict[tuples[pcY]], aColorLevel);
            }

            // With a color level, ScatterDataItemAdd sets ItemColorParent for every item it adds.
            // Items whose entry still reads -1 were never added, and they get an empty item on
            // every page.
            if (aColorLevel != null) 
            {
                for (int itc = 0; itc < osd.ItemsCount; itc++)
                {
                    if (osd.ItemColorParent[itc] == -1) 
                    {
                        for (int pic = 0; pic < osd.PagesCount; pic++) 
                        {
                            ScatterDataItemAdd(osd, new OlapScatterDataItem(BaseUtils.ArrayClone<MeasureValue>(val)), pic, itc, aColorLevel);
                        }
                    }
                }
            }

            SkipToNode(aReader, XML_NODE_RESULT_ROOT);
            aReader.ReadEndElement();
            ReadEndElements(aReader, XML_NODE_RESULT_MAIN);
            aReader.ReadEndElement();

			// XYAxesPrepare and Interpolate run only after all items and colors are in place.
			osd.XYAxesPrepare();
			osd.Interpolate();

			return osd;
		}

		/// <summary>
		/// Stores one item at its page and item index and, with a color level, records the item's
		/// color group. The color key is the item's member from the color level's hierarchy, lifted
		/// to that level through mDimensionsReload when it is deeper. A key not seen before appends
		/// a new group. Each item is expected to hold a member of that hierarchy.
		/// </summary>
		static void ScatterDataItemAdd(OlapScatterData aData, OlapScatterDataItem aItem, int aPage, int aItemIndex, OlapLevelObjectBase aColorLevel)
		{
			// OlapScatterDataItems always === ItemCount x PageCount, new Y, 0 page
			// pages created from member namebar from first coordinate for every point
			aData.DataItemAdd(aItem, aPage, aItemIndex);

			// по цвету
			if (aColorLevel != null)
			{
				MemberItem key = null;
				foreach (MemberItem m in aData.ItemsMemberItems[aItemIndex])
				{
					if (m.Hierarchy == aColorLevel.Hierarchy)
					{
						key = m;
						break;
					}
				}

				// A member deeper than the color level is replaced by its ancestor at that level,
				// for example a city by its country. A placeholder is used when the parents
				// section lacks the ancestor, and that section must contain the hierarchy or the
				// dictionary lookup throws.
				if (aColorLevel.LevelNumber < key.LevelNumber)
				{
					key = mDimensionsReload[aColorLevel.Hierarchy].QParentGet(key, aColorLevel.LevelNumber);
				}

				int mii = aData.ColorsMemberItems.IndexOf(key);
				if (mii == -1)
				{
					mii = aData.ColorsMemberItems.Count;
					aData.ColorsMemberItems.Add(key);
				}

				aData.ItemColorParent[aItemIndex] = mii;
			}
		}

		/// <summary>
		/// Creates the tree node for a member, links it through aMember.TreeItem and records the
		/// member as the latest at its level. Deeper entries in aLevelMembers are cleared: with
		/// entries for levels 0 to 3, adding a level-1 member sets levels 2 and 3 to null. This
		/// way, a later member cannot take a parent left over from another branch.
		/// </summary>
		static void TreeNodeAdd(MemberItem aMember, Hashtable aLevelMembers, OlapDataTree aParent)
		{
			OlapDataTree i = new OlapDataTree(aMember.Caption, aMember.UniqueName, aMember.CanExpand, aMember.LevelName, aMember.Hierarchy, aMember.LevelNumber, aMember.PropertiesToShowNames, aMember.PropertiesToShowValues);
			// Members flagged Virtual get a disabled node.
			if (aMember.Virtual)
			{
				i.EnableSet(false);
			}
			
			aMember.TreeItem = i;
			aLevelMembers[aMember.LevelNumber] = aMember;

			int l1 = Int32.MinValue;
			foreach (int k in aLevelMembers.Keys)
			{
				if (k > l1)
				{
					l1 = k;
				}
			}
			for (int c = aMember.LevelNumber + 1; c <= l1; c++)
			{
				aLevelMembers[c] = null;
			}

			aParent.ChildAdd(i);
		}

		/// <summary>
		/// Adds a member under its parent, building the parent chain first by recursion down to
		/// aMinLevelNumber. The parent is looked up in this position's members, then in
		/// mParentLevels for the member's hierarchy, or in every hierarchy when that has no entry.
		/// Failing those, a placeholder one level up is reused or created. Each call rebuilds the
		/// chain through TreeNodeAdd, which makes a new node and repoints TreeItem every time.
		/// </summary>
		static void MemberToTreeAdd(MemberItem aMember, int aMinLevelNumber, OlapDataTree aRoot, Hashtable aLevelMembers, Hashtable aMembers)
		{
			// add normal properties to dataset

			//hashtable look up parent
			if (aMember.LevelNumber == aMinLevelNumber)
			{
				// add it directly
				TreeNodeAdd(aMember, aLevelMembers, aRoot);
			}
			else
			{
				// locate immidiate parent

				// first, check for a member already in the tree in case of a prior jump-up
				MemberItem par = (MemberItem)aLevelMembers[aMember.LevelNumber - 1];
				MemberItem levelParent = null;

				// If the latest member one level up is this member's parent and still has no
				// children, it is shown expanded: it can no longer expand but can collapse.
				if (par != null && par.UniqueName == aMember.ParentUniqueName && par.TreeItem.ChildrenCount == 0)
				{
					par.TreeItem.CanExpandSet(false);
					par.TreeItem.CanCollapseSet(true);
				}

                levelParent = (MemberItem)aMembers[aMember.ParentUniqueName];

                if (levelParent == null)
                {
                    // mParentLevels must be non-null here; DataGridGet sets it to an empty table
                    // before any parsing.
                    Hashtable levelParents = (Hashtable)mParentLevels[aMember.Hierarchy];

                    if (levelParents != null)
                    {
                        levelParent = (MemberItem)levelParents[aMember.ParentUniqueName];
                    }
                    else
                    {
                        foreach (Hashtable item in mParentLevels.Values)
                        {
                            levelParent = (MemberItem)item[aMember.ParentUniqueName];

                            if (levelParent != null) //найден родитель
                            {
                                break;
                            }
                        }
                    }

                    if (levelParent != null)
                    {
                        // Found parents join aMembers, so later siblings find them directly.
                        aMembers.Add(levelParent.UniqueName, levelParent);
                    }
                    else
                    {
                        // For a level-3 member of [Time], the placeholder is ![Time]2 with parent
                        // name ![Time]1. Siblings therefore share one placeholder, and the chain
                        // continues up to the root level.
                        string ounm = XML_Result_Parent_Uniquename_Get(aMember.Hierarchy, aMember.LevelNumber - 1);
                        levelParent = (MemberItem)aMembers[ounm];

                        if (levelParent == null)
                        {
                            levelParent = new MemberItem(aMember.Hierarchy, ounm, aMember.LevelNumber - 1,
                                                         XML_Result_Parent_Uniquename_Get(aMember.Hierarchy,
                                                                                          aMember.LevelNumber - 2));
                            aMembers.Add(levelParent.UniqueName, levelParent);
                        }
                    }
                }

				// Recursion ends when the chain reaches aMinLevelNumber; each placeholder step
				// lowers the level by one.
				MemberToTreeAdd(levelParent, aMinLevelNumber, aRoot, aLevelMembers, aMembers);
				// A parent whose child is present is not offered for expansion.
				levelParent.TreeItem.CanExpandSet(false);

				TreeNodeAdd(aMember, aLevelMembers, levelParent.TreeItem);
			}
		}

        /// <summary>
        /// Adds one tuple to the tree map, one node per entry in aLevels. Each member is lifted to
        /// the level's number through mDimensionsReload and compared with the node last made at
        /// that depth. It is reused while it and every level above match; from the first difference
        /// down, new nodes are made. Only the previous path is compared, so equal members separated
        /// by another member get two nodes.
        /// </summary>
        static void TreeMapItemAdd(ref OlapTreeMapTree[] aLevelTrees, List<OlapLevelObjectBase> aLevels, ref List<List<MemberItem>> aTuples, ref int[] aHierarchyIndexes, int aTupleIndex, double[] aValues, string[] aFormattedValues, MeasureValueType[] aValueTypes)
		{
			bool same = true;
			int l2 = 0;

			for (; l2 < aLevels.Count; l2++) 
            {
                OlapLevelObjectBase l = aLevels[l2];
				// aHierarchyIndexes gives the tuple position that holds the member for level l2.
				MemberItem key = aTuples[aTupleIndex][aHierarchyIndexes[l2]];
				if (l.LevelNumber < key.LevelNumber)
				{
					key = mDimensionsReload[l.Hierarchy].QParentGet(key, l.LevelNumber);
				}

                if (!same || aLevelTrees[l2 + 1] == null || aLevelTrees[l2 + 1].MemberItem.UniqueName != key.UniqueName) 
                {
					same = false;

                    OlapTreeMapTree item;
                    // Leaves copy the value arrays because TreeMapParse refills the same buffers
                    // for the next tuple.
                    if (l2 == aLevels.Count - 1)
                    {
                        double[] values = new double[aValues.Length];
                        Array.Copy(aValues, values, aValues.Length);
                        string[] xValues = new string[aFormattedValues.Length];
                        Array.Copy(aFormattedValues, xValues, aFormattedValues.Length);
                        MeasureValueType[] ty = new MeasureValueType[aValueTypes.Length];
                        Array.Copy(aValueTypes, ty, aValueTypes.Length);

                        item = new OlapTreeMapTree(values, xValues, ty, key);
                    }
                    else
                    {
                        item = new OlapTreeMapTree(aValues.Length, key);
                    }

					// aLevelTrees[l2] is the current node one level up, and aLevelTrees[0] is the
					// root. The new node becomes the current node at depth l2 + 1.
					aLevelTrees[l2].Add(item);
					aLevelTrees[l2 + 1] = item;
				}
			}

			// Null marks the tuple as placed, so the empty-item pass in TreeMapParse skips it.
			aTuples[aTupleIndex] = null;
        }

        /// <summary>
        /// Reads the parents section for scatter and tree map results. Each parent element's ID
        /// keys a DimensionReloadedReaderHelper holding the members of the second axis of its
        /// MDDataSet, grouped by level. ScatterDataItemAdd and TreeMapItemAdd look these helpers up
        /// by hierarchy name.
        /// </summary>
        static Dictionary<string, DimensionReloadedReaderHelper> DimensionsReloadParse(XmlReader aReader)
        {
            Dictionary<string, DimensionReloadedReaderHelper> ret = new Dictionary<string, DimensionReloadedReaderHelper>();

            // read it and a start element
            aReader.ReadStartElement(XML_NODE_RESULT_PARENTS);

            // backup this node depth
            int d = aReader.Depth - 1;

            // recursively reading data from source
            do
            {
                DimensionReloadedReaderHelper helper = new DimensionReloadedReaderHelper();
                string id = aReader.GetAttribute(XML_ATTRIBUTE_ID);

                aReader.ReadStartElement(XML_NODE_RESULT_PARENT);
                ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
                aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

                SkipToNode(aReader, XML_NODE_AXES);
                aReader.ReadStartElement(XML_NODE_AXES);
                // The first Axis is skipped; the members come from the next one.
                aReader.Skip();
                aReader.ReadStartElement(XML_NODE_AXIS);

                if (aReader.IsStartElement(XML_NODE_TUPLES) && aReader.IsEmptyElement)
                {
                    aReader.Skip();
                }
                else
                {
                    int tpl = aReader.Depth;            // Tuples depth
                    aReader.ReadStartElement(XML_NODE_TUPLES);
                    if (aReader.IsStartElement(XML_NODE_TUPLE))
                    {
                        do
                        {
                            int mtg = aReader.Depth;            // Tuple depth
                            aReader.ReadStartElement(XML_NODE_TUPLE);
                            do
                            {
                                // read the tuples
                                if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
                                {
                                    MemberItem m = new MemberItem(aReader);
                                    if (m.IsValid)
                                    {
                                        // MemberAdd throws if a unique name repeats within one
                                        // level.
                                        helper.MemberAdd(m);
                                    }
                                }
                                else
                                {
                                    aReader.Skip();
                                }

                                aReader.MoveToContent();
                            } while (mtg < aReader.Depth);

                            aReader.ReadEndElement();
                            aReader.MoveToContent();
                        } while (tpl < aReader.Depth);
                    }

                    aReader.ReadEndElement();
                }

                aReader.ReadEndElement();            // nameNode == AXIS

                SkipToNode(aReader, XML_NODE_RESULT_ROOT);
                aReader.ReadEndElement();

                ReadEndElements(aReader, XML_NODE_RESULT_PARENT);
                aReader.ReadEndElement();

                ret.Add(id, helper);
                aReader.MoveToContent();
            } while (d < aReader.Depth);
            aReader.ReadEndElement();

            return ret;
        }

        /// <summary>
        /// Builds a tree map from the main section. The tuples come from the second axis, the cells
        /// are grouped by tuple into per-measure values, and TreeMapItemAdd places the tuples by
        /// level. Cells come dims per tuple, one per non-null measure: ordinal / dims gives the
        /// tuple and ordinal % dims the value inside it.
        /// </summary>
        static OlapTreeMapTree TreeMapParse(XmlReader aReader, List<OlapLevelObjectBase> aLevels, List<string> aMeasures, bool aHideEmptyItems)
        {
            aReader.ReadStartElement(XML_NODE_RESULT_MAIN);
            ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
            aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

            // the first axis is skipped, tuples are read from the next one
            bool next = SkipToNode(aReader, XML_NODE_AXES);
            aReader.ReadStartElement(XML_NODE_AXES);
            aReader.Skip();

            List<List<MemberItem>> tuples = TuplesGet(aReader);

            // TuplesGet leaves the reader after the Axis it read; this moves to the Axes end tag
            // and consumes it.
            SkipToNode(aReader, XML_NODE_AXES);
            aReader.ReadEndElement();

            SkipToNode(aReader, XML_NODE_CELLDATA);

            int delta = aReader.Depth;
            int valOrd;
            int treeId = 0;
            int dims = 0;
            int valc = aMeasures.Count;								// measure count (length) of tree map item
            int[] vali = new int[valc];								// indexes of measure in value arrays
            int vIc = -1;
            string[] valstrs = new string[valc];
            double[] val = new double[valc];						// measure values (measure count)
            MeasureValueType[] valtyps = new MeasureValueType[valc];
                		
            // vali maps value positions to measure slots, as in ScatterParse: measures [S, null,
            // C] give dims 2 and vali [0, 2, -1].
            for (int vlc = 0; vlc < valc; vlc++)
            {
                valstrs[vlc] = null;
                val[vlc] = 0d;
                valtyps[vlc] = MeasureValueType.mvtNull;

                if (aMeasures[vlc] != null)
                {
                    dims++;
                }

                vIc = aMeasures.FindIndex(vIc + 1, delegate(string to) { return !(to == null); });
                vali[vlc] = vIc;
            }

            // gg level changing needed
            if (aMeasures[OlapTreeMapTree.M_SIZE_ID] == null)
            {
                // Without a size measure, each item's size value defaults to 1 instead of 0.
                val[OlapTreeMapTree.M_SIZE_ID] = 1d;
            }

            double[] copyval = new double[valc];
            string[] copyst = new string[valc];
            MeasureValueType[] copytyp = new MeasureValueType[valc];

            // copyval, copyst and copytyp hold the item being filled; val, valstrs and valtyps
            // stay as the empty template.
            Array.Copy(val, copyval, val.Length);
            Array.Copy(valstrs, copyst, valstrs.Length);
            Array.Copy(valtyps, copytyp, valtyps.Length);

            aReader.ReadStartElement(XML_NODE_CELLDATA);

            // levels[d] is the node last created at depth d; index 0 is the root, which is
            // returned.
            OlapTreeMapTree[] levels = new OlapTreeMapTree[aLevels.Count + 1];
            int[] r = new int[aLevels.Count];

            levels[0] = new OlapTreeMapTree(2);

            if (tuples.Count == 0)
            {
                SkipToNode(aReader, XML_NODE_RESULT_ROOT);
                aReader.ReadEndElement();

                return levels[0];
            }

            // r[i] is the tuple position of the member from aLevels[i]'s hierarchy, taken from the
            // first tuple, so all tuples are expected to share that layout. The delegate runs
            // during FindIndex, while i2 still holds this iteration's value.
            for (int i2 = 0; i2 < aLevels.Count; i2++)
            {
                r[i2] = tuples[0].FindIndex(delegate(MemberItem mitem) { return mitem.Hierarchy == aLevels[i2].Hierarchy; });
            }

            bool f = false;
            // if there are any value or FormattedValue returned
            if (aReader.IsStartElement(XML_NODE_CELL))
            {
                do
                {
                    f = true;

                    string valstr;
                    MeasureValueType valtyp;
                    double valnum = ValueParse(aReader, out valOrd, out valstr, out valtyp);

                    // check if go to new item
                    if (valOrd >= (dims * treeId + dims))
                    {
                        // An ordinal past the current tuple's block flushes it. With dims 2,
                        // ordinals 0 and 1 belong to tuple 0, and ordinal 2 flushes tuple 0 and
                        // sets treeId to 1.
                        TreeMapItemAdd(ref levels, aLevels, ref tuples, ref r, treeId, copyval, copyst, copytyp);
                        treeId = valOrd / dims;

                        Array.Copy(val, copyval, val.Length);
                        Array.Copy(valstrs, copyst, valstrs.Length);
                        Array.Copy(valtyps, copytyp, valtyps.Length);
                    }

                    copyval[vali[valOrd % dims]] = valnum;
                    copyst[vali[valOrd % dims]] = valstr;
                    copytyp[vali[valOrd % dims]] = valtyp;

                    aReader.MoveToContent();
                } while (delta < aReader.Depth);

                aReader.ReadEndElement();
            }

            // f is true only if at least one cell was read, so an empty CellData adds nothing
            // here.
            if (f)
            {
                TreeMapItemAdd(ref levels, aLevels, ref tuples, ref r, treeId, copyval, copyst, copytyp);
            }

			// Unless they are hidden, tuples no cell reached (still non-null) are added with the
			// template values: zeros, null types and size 1 when no size measure was given.
			if (tuples.Count > 0 && !aHideEmptyItems)
			{
				for (int m1 = 0; m1 < tuples.Count; m1++)
				{
					if (tuples[m1] != null)
					{
						TreeMapItemAdd(ref levels, aLevels, ref tuples, ref r, m1, val, valstrs, valtyps);
					}
				}
			}

            SkipToNode(aReader, XML_NODE_RESULT_ROOT);
            aReader.ReadEndElement();

			ReadEndElements(aReader, XML_NODE_RESULT_MAIN);
			aReader.ReadEndElement();

			// SubTreeRearange runs once all items are placed.
			levels[0].SubTreeRearange();

			return levels[0];
        }
        
        /// <summary>
        /// Reads the Axis at the reader into a list of tuples, each the list of its valid members
        /// in order. Tuples stay in document order, so a list index equals the tuple number that
        /// cells are counted by. The do/while(false) body runs once.
        /// </summary>
        static List<List<MemberItem>> TuplesGet(XmlReader aReader)
		{
			List<List<MemberItem>> ret = new List<List<MemberItem>>();

			do 
			{
				aReader.ReadStartElement(XML_NODE_AXIS);

                if (aReader.IsStartElement(XML_NODE_TUPLES) && aReader.IsEmptyElement)
                {
                    aReader.Skip();
                }
                else
                {
                    // tuples --------------
					int td = aReader.Depth;
					aReader.ReadStartElement(XML_NODE_TUPLES);

					if (aReader.IsStartElement(XML_NODE_TUPLE))
                    {
						do 
						{
							int mtg = aReader.Depth;			// Member group depth
							aReader.ReadStartElement(XML_NODE_TUPLE);

							// read the tuples
							List<MemberItem> key = new List<MemberItem>();

							do {
								if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement)) 
                                {
									MemberItem m = new MemberItem(aReader);
									if (m.IsValid) 
                                    {
										key.Add(m);
									}
								}
                                else 
                                {
									aReader.Skip();
								}

								aReader.MoveToContent();
							} while (mtg < aReader.Depth);

							aReader.ReadEndElement();
							ret.Add(key);
							
							aReader.MoveToContent();
						} while (td < aReader.Depth);
					}

					// tuples -------------
					aReader.ReadEndElement();		// nameNode == TUPLES
                }

				aReader.ReadEndElement();		// nameNode == AXIS
			} while (false);

			return ret;
		}
        #endregion Parse

        #region Helpers
		/// <summary>
		/// Locates level back read from depth
		/// </summary>
		/// <param name="aReader">input stream</param>
		/// <param name="aNodeName">node name</param>
		/// <returns>true - if found appropirate block(hope so)</returns>
		public static bool SkipToNode(XmlReader aReader, string aNodeName)
		{
			// locate first Axis
			while (aReader.Name != aNodeName && aReader.Name != XML_NODE_MESSAGES && !(aReader.EOF))
			{
				// Skips whole siblings until the named node, a Messages element or the end of
				// input. Matching is by name only, so an end tag with that name also stops it;
				// callers use this to reach and then consume closing tags.
				aReader.MoveToContent();
				aReader.Skip();
			}

			// A Messages block ends parsing. The attribute text of each element at the depth of
			// the first child is collected when that child is Error, Exception or Fault, and
			// everything is thrown in ExceptionASReturnedErrorsInMDDataSet. Any other first child
			// gives an empty list.
			if (aReader.Name == XML_NODE_MESSAGES)
			{
                ArrayList msgsList = new ArrayList();
				aReader.ReadStartElement(XML_NODE_MESSAGES);
				aReader.MoveToContent();
				if (aReader.Name == XML_NODE_ERROR || aReader.Name == XML_NODE_EXCEPTION || aReader.Name == XML_NODE_FAULT)
				{
					int depth = aReader.Depth;
                    do
                    {
                        if (aReader.Depth == depth && aReader.NodeType == XmlNodeType.Element)
                        {
                            string a = XmlUtils.AllAttributesOfElementToString(aReader, null).Trim();
                            msgsList.Add(a);
                        }
                    } while (aReader.Read() && aReader.Depth >= depth);
				}

				throw new ExceptionASReturnedErrorsInMDDataSet("Errors occured while running mdx", msgsList, null);
			}

			// False means the input ended before the node was found.
			return aReader.Name == aNodeName;
		}

        /// <summary>
		/// Reads Error element
		/// </summary>
		/// <param name="aReader">input stream</param>
		/// <param name="aText">error description</param>
		/// <param name="aValue">error code</param>
		public static void ErrorGet(XmlReader aReader, ref string aText, ref string aValue)
		{
			// Reads the Error element at the reader: ErrorCode text goes to aValue and Description
			// text to aText. Other children are ignored, and the reader ends past the Error end
			// tag. Callers reach it after ReadString found no text before an Error start tag.
			int nd = aReader.Depth;

			aReader.ReadStartElement(XML_NODE_ERROR);
			do
			{
				switch (aReader.Name)
				{
					case XML_NODE_ERROR_CODE:						
						aValue = aReader.ReadString();
						break;
					
					case XML_NODE_ERROR_DESCRIPTION:
						aText = aReader.ReadString();						
						break;
					
					default:
						break;
				}
			} while (aReader.Read() && nd < aReader.Depth);
			
			aReader.ReadEndElement();					// nameNode == Error
		}
        
		/// <summary>
		/// Get Members Data in One Dimensional Array
		/// </summary>
		/// <param name="aReader">Input Stream</param>
		/// <returns>List of MemberItems</returns>
		public static List<MemberItem> MembersGet(XmlReader aReader)
		{
			// Lists the valid first-axis members in order, then sets each one's
			// EstimatedChildrenCount from the cell with the same ordinal. Error cells give 0, and
			// cells without a value leave the member unchanged. The ordinal indexes the list
			// directly, so dropped invalid members shift the pairing.
			List<MemberItem> aList = new List<MemberItem>();

			do 
			{
				ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

				// move axis0
				bool xsd = SkipToNode(aReader, XML_NODE_AXES);
				aReader.ReadStartElement(XML_NODE_AXES);

				aReader.ReadStartElement(XML_NODE_AXIS);
				if (!(aReader.IsEmptyElement))
				{
					aReader.ReadStartElement(XML_NODE_TUPLES);
					if (aReader.IsStartElement(XML_NODE_TUPLE)) {
						int td = aReader.Depth - 1;
						do {
							aReader.ReadStartElement(XML_NODE_TUPLE);
                            
							int mtg = aReader.Depth - 1;			// member group depth
							do {
								// read the tuples
								if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
								{
                                    MemberItem m = new MemberItem(aReader);
                                    if (m.IsValid)
                                    {
                                        aList.Add(m);
                                    }
								} 
                                else 
                                {
									aReader.Skip();
								}
							
								aReader.MoveToContent();
							} while (mtg < aReader.Depth);

							aReader.ReadEndElement();
							aReader.MoveToContent();
						} while (td < aReader.Depth);
					}

					aReader.ReadEndElement();
				} 
                else 
                {
					aReader.Skip();				// normal for SAP
				}

				SkipToNode(aReader, XML_NODE_CELLDATA);
				if (aReader.IsEmptyElement)
				{
					aReader.Skip();
				}
				else
				{
					aReader.ReadStartElement(XML_NODE_CELLDATA);
					if (aReader.IsStartElement(XML_NODE_CELL))
					{
						// get number of series
						int ccell = aReader.Depth - 1;			// cell depth
						do 
						{
							int cellOrdinal = int.Parse(aReader.GetAttribute(XML_ATTRIBUTE_CELLORDINAL), CultureInfo.InvariantCulture);
							int cellData = -1;

							aReader.ReadStartElement(XML_NODE_CELL);
							int cValDepth = aReader.Depth - 1;			// CellValue
							do 
							{
								// if there are any value or FormattedValue returned
								if (aReader.IsStartElement(XML_NODE_VALUE) && !(aReader.IsEmptyElement))
								{
									aReader.ReadStartElement(XML_NODE_VALUE);

									if (aReader.IsStartElement(XML_NODE_ERROR))
                                    {
										string buf = String.Empty;
										string buf2 = String.Empty;
										ErrorGet(aReader, ref buf, ref buf2);
										cellData = 0;	// to be ignored
									} else {
										cellData = XmlConvert.ToInt32(aReader.ReadString());
									}

									aReader.ReadEndElement();
								} 
								else 
								{
									aReader.Skip();
								}
							
								aReader.MoveToContent();
							} while (cValDepth < aReader.Depth); // while element 'Cell'
							
							aReader.ReadEndElement(); // Ends element 'Cell'

							if (cellData >= 0)
							{
								aList[cellOrdinal].EstimatedChildrenCount = cellData;
							}

							aReader.MoveToContent();
						} while (ccell < aReader.Depth);
					}

					aReader.ReadEndElement(); // Ends element 'CellData'
				}
				SkipToNode(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadEndElement();

			} while (false);

			return aList;
		}

		/// <summary>
		/// Read all start elements to element with designated name
		/// </summary>
		/// <param name="aReader">xml stream</param>
		/// <param name="aName">nodename to locate</param>
		public static void ReadStartElements(XmlReader aReader, string aName)
		{
			// Advances node by node until the current node has the given name or the input ends.
			// It stops on a start or an end tag alike and does not consume it.
			while (aReader.Name != aName)
			{
				if (!aReader.Read())
				{
					break;
				}
			}
		}

		/// <summary>
		/// read all end elements up to the element with designated name
		/// </summary>
		/// <param name="aReader">xml stream</param>
		/// <param name="aName">nodename to locate</param>
		public static void ReadEndElements(XmlReader aReader, string aName)
		{
			// Same loop as ReadStartElements; callers use it to reach a wrapper's end tag before
			// calling ReadEndElement.
			while (aReader.Name != aName)
			{
				if (!aReader.Read())
				{
					break;
				}
			}
		}

		/// <summary>
		/// Scalar results fetcher for default(SAP) return format
		/// </summary>
		/// <param name="aReader">xml stream</param>
		/// <returns>string</returns>
		public static string ScalarGet(XmlReader aReader)
		{
			// Returns the Value text of the result's cells. When several cells have a non-empty
			// Value the last one decides, and an Error there gives null. An empty CellData also
			// returns null.
			string aValue = null;
			do 
			{
				ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadStartElement(XML_NODE_RESULT_ROOT);
				SkipToNode(aReader, XML_NODE_CELLDATA);

				if (aReader.IsEmptyElement)
				{
					aReader.Skip();
				}
				else
				{
					aReader.ReadStartElement(XML_NODE_CELLDATA);
					if (aReader.IsStartElement(XML_NODE_CELL))
					{
						// get number of series
						int ccell = aReader.Depth - 1;			// cell depth
						do
						{
							aReader.ReadStartElement(XML_NODE_CELL);
							int cValDepth = aReader.Depth - 1;			// CellValue
							do 
							{
								// if there are any value or FormattedValue returned
								if (aReader.IsStartElement(XML_NODE_VALUE) && !(aReader.IsEmptyElement))
								{
									aReader.ReadStartElement(XML_NODE_VALUE);
									if (aReader.IsStartElement(XML_NODE_ERROR)) 
                                    {
										aValue = null;
										string buf1 = string.Empty;
										string buf2 = string.Empty;
										ErrorGet(aReader, ref buf1, ref buf2);
									} 
                                    else 
                                    {
										aValue = aReader.ReadString();
									}

									aReader.ReadEndElement();
								} 
                                else 
                                {
									aReader.Skip();
								}
								
								aReader.MoveToContent();
							} while (cValDepth < aReader.Depth); // while element 'Cell'
								
							aReader.ReadEndElement(); // Ends element 'Cell'
							aReader.MoveToContent();
						} while (ccell < aReader.Depth);
					} 
					
					aReader.ReadEndElement(); // Ends element 'CellData'
				}
				
				SkipToNode(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadEndElement();
				
			} while(false);

			return aValue;
		}

        /// <summary>
		/// Reads set elements and marks those whose cell value is positive
		/// </summary>
		/// <param name="aReader">aReader</param>
		/// <returns></returns>
		public static List<Pair<MemberItem, bool>> SetElementsGet(XmlReader aReader)
		{
			// Lists the valid first-axis members, each paired with false. It then sets the flag to
			// true for members whose cell of the same ordinal holds an integer above 0. Errors and
			// missing values keep false, and non-integer text throws in XmlConvert.ToInt32.
			List<Pair<MemberItem, bool>> aSetElMenu = new List<Pair<MemberItem, bool>>();

			do 
			{
				ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

				// move axis0
				bool xsd = SkipToNode(aReader, XML_NODE_AXES);

				aReader.ReadStartElement(XML_NODE_AXES);

				aReader.ReadStartElement(XML_NODE_AXIS);
				if (!(aReader.IsEmptyElement))
				{
					aReader.ReadStartElement(XML_NODE_TUPLES);

					if (aReader.IsStartElement(XML_NODE_TUPLE)) 
					{
						int td = aReader.Depth - 1;
						do 
						{
							aReader.ReadStartElement(XML_NODE_TUPLE);
							int mtg = aReader.Depth - 1;			// member group depth
							
							do 
							{
								// read the tuples
								if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
								{
									MemberItem m = new MemberItem(aReader);
									if (m.IsValid)
                                    {
										aSetElMenu.Add(new Pair<MemberItem, bool>(m, false));
									}
								} 
                                else 
                                {
									aReader.Skip();
								}
							
								aReader.MoveToContent();
							} while (mtg < aReader.Depth);

							aReader.ReadEndElement();
							aReader.MoveToContent();
						} while (td < aReader.Depth);
					}

					aReader.ReadEndElement();
				}
                else 
                {
					aReader.Skip();
				}

				SkipToNode(aReader, XML_NODE_CELLDATA);
				if (aReader.IsEmptyElement)
				{
					aReader.Skip();
				}
				else
				{
					aReader.ReadStartElement(XML_NODE_CELLDATA);
					if (aReader.IsStartElement(XML_NODE_CELL))
					{
						// get number of series
						int ccell = aReader.Depth - 1;			// cell depth
						do 
						{
							int cellOrdinal = int.Parse(aReader.GetAttribute(XML_ATTRIBUTE_CELLORDINAL), CultureInfo.InvariantCulture);
							int cellData = 0;

							aReader.ReadStartElement(XML_NODE_CELL);
							int cValDepth = aReader.Depth - 1;			// CellValue
							do 
							{
								// if there are any value or FormattedValue returned
								if (aReader.IsStartElement(XML_NODE_VALUE) && !(aReader.IsEmptyElement))
								{
									aReader.ReadStartElement(XML_NODE_VALUE);

									if (aReader.IsStartElement(XML_NODE_ERROR))
                                    {
										string buf = String.Empty;
										string buf2 = String.Empty;
										ErrorGet(aReader, ref buf, ref buf2);
										cellData = 0;
									}
                                    else
                                    {
										cellData = XmlConvert.ToInt32(aReader.ReadString());
									}

									aReader.ReadEndElement();
								} 
                                else 
                                {
									aReader.Skip();
								}
							
								aReader.MoveToContent();
							} while (cValDepth < aReader.Depth); // while element 'Cell'
							
							aReader.ReadEndElement(); // Ends element 'Cell'

							if (cellData > 0)
							{
								aSetElMenu[cellOrdinal].Second = true;
							}

							aReader.MoveToContent();
						} while (ccell < aReader.Depth);
					}

					aReader.ReadEndElement(); // Ends element 'CellData'
				}
				SkipToNode(aReader, XML_NODE_RESULT_ROOT);
				aReader.ReadEndElement();
			} while(false);

			return aSetElMenu;
		}

        /// <summary>
        /// Builds a placeholder name for a missing ancestor as "!" + hierarchy + level, so [Time]
        /// and 2 give ![Time]2. MemberToTreeAdd and QParentGet build names this way, so each
        /// placeholder's ParentUniqueName points to the placeholder one level higher.
        /// </summary>
        static string XML_Result_Parent_Uniquename_Get(string aHier, int aLev)
        {
            const string PARENT_UNIQUE_NAME = "!";

            string buf = PARENT_UNIQUE_NAME + aHier;

            return buf + aLev.ToString();
        }
        #endregion

		/// <summary>
		/// Parses a page result (root: parents, childrenCounts, highlights, main) into the grid of
		/// the main query; aHighlights receives the highlight grids by rule ID.
		/// </summary>
		public static OlapDataGrid DataGridGet(XmlTextReader aReader, ref Hashtable aHighlights, int[] aColumnsLevelsMin, int[] aColumnsLevelsMax, int[] aRowsLevelsMin, int[] aRowsLevelsMax, int[] aColumnsLevelsTop, int[] aRowsLevelsTop, bool aHasColumns, bool aHasRows, string aMeasureID, string aMeasureCaption, Dictionary<string, string> aMeasures, Hashtable aPropertyNodes, Hashtable aLevelNodes, bool aSwapAxes)
		{
			// The lock keeps the static parse state to this call; ScatterDataGet, TreeMapTreeGet
			// and CaptionsGet take the same lock.
			lock (mSyncRoot)
			{
				try
				{
					// The Name checks throughout the parsing assume no whitespace nodes, so they
					// are dropped here.
					aReader.WhitespaceHandling = WhitespaceHandling.None;
					aReader.MoveToContent();
					aReader.ReadStartElement(XML_NODE_RESULT_ROOT);
					// Sets the state for this call: KPI names from aMeasures, and empty tables
					// that DataTreeParse and MemberToTreeAdd read even when the sections below are
					// absent.
					mKPILevels = aMeasures;
					mParentLevels = new Hashtable();
					mCachedChildrenCounts = new Hashtable();
					aHighlights = new Hashtable();
					// Sections are checked once each, in the order parents, childrenCounts,
					// highlights, main. A section out of this order is left unread, and the final
					// ReadEndElement then throws.
					if (aReader.IsStartElement(XML_NODE_RESULT_PARENTS))
					{
						if (aReader.IsEmptyElement) aReader.Skip(); else mParentLevels = ParentsParse(aReader);
					}
					if (aReader.IsStartElement(XML_NODE_RESULT_CHILDREN_COUNTS))
					{
						if (aReader.IsEmptyElement) aReader.Skip();
						else
						{
							aReader.ReadStartElement(XML_NODE_RESULT_CHILDREN_COUNTS);
							// Read before highlights and main so that their trees get the cached
							// counts.
							mCachedChildrenCounts = ChildrenCountsParse(aReader);
							aReader.ReadEndElement();
						}
					}
					if (aReader.IsStartElement(XML_NODE_RESULT_HIGHLIGHTS))
					{
						if (aReader.IsEmptyElement) aReader.Skip();
						else aHighlights = HighlightsParse(aReader, aColumnsLevelsMin, aColumnsLevelsMax, aRowsLevelsMin, aRowsLevelsMax, aColumnsLevelsTop, aRowsLevelsTop, aHasColumns, aHasRows, aSwapAxes);
					}
					OlapDataGrid ret = null;
					// A null aMeasureID asks DataGridParse to take the measure from the result;
					// otherwise aMeasureID and aMeasureCaption name the data.
					if (aReader.IsStartElement(XML_NODE_RESULT_MAIN) && !aReader.IsEmptyElement)
					{
						aReader.ReadStartElement(XML_NODE_RESULT_MAIN);
						ret = DataGridParse(aReader, aMeasureID == null, aMeasureID, aMeasureCaption, aColumnsLevelsMin, aColumnsLevelsMax, aRowsLevelsMin, aRowsLevelsMax, aColumnsLevelsTop, aRowsLevelsTop, aHasColumns, aHasRows, aPropertyNodes, aLevelNodes, XML_NODE_RESULT_MAIN, aSwapAxes);
						aReader.ReadEndElement();
						// Reverse undoes the axis swap made inside DataGridParse.
						if (aSwapAxes)
							ret.Reverse();
					}
					else if (aReader.IsStartElement(XML_NODE_RESULT_MAIN))
						aReader.Skip();
					aReader.ReadEndElement();            // nameNode == RESULT_ROOT
					return ret;
				}
				catch (ExceptionASReturnedErrorsInMDDataSet)
				{
					throw;
				}
				catch (XmlException e)
				{
					// XML errors are reported as dataset errors with no message list, the
					// XmlException kept as the inner one.
					throw new ExceptionASReturnedErrorsInMDDataSet("Xml errors was in MDDataSet during MDX.", null, e);
				}
				catch (Exception e)
				{
					// Other failures are wrapped with the four level arrays written into the
					// message.
					throw new FrameworkBase.Exceptions.ExceptionFramework(string.Format("Failed DataGridGet(). Called with parameters: {0} \n {1} \n {2} \n {3}", IntArrayToString("aColumnsLevelsMin", aColumnsLevelsMin), IntArrayToString("aColumnsLevelsMax", aColumnsLevelsMax), IntArrayToString("aRowsLevelsMin", aRowsLevelsMin), IntArrayToString("aRowsLevelsMax", aRowsLevelsMax)), e);
				}
				finally
				{
					// Cleared even on failure, so no later call sees this call's state.
					mKPILevels = null;
					mParentLevels = null;
					mCachedChildrenCounts = null;
				}
			}
		}

		/// <summary>
		/// Captions of the members on the first axis of an MDDataSet, KPI measures named by aMeasures.
		/// </summary>
		public static List<string> CaptionsGet(string aMDDataSet, Dictionary<string, string> aMeasures)
		{
			// Reads the first axis of an MDDataSet string through MembersGet and returns each
			// member's caption after KPI renaming with aMeasures. mKPILevels is set under the lock
			// and cleared afterwards.
			lock (mSyncRoot)
			{
				mKPILevels = aMeasures;
				try
				{
					List<string> ret = new List<string>();
					// MembersGet does not rename KPI members, so KpiMemberGet is applied here.
					foreach (MemberItem lMember in MembersGet(new XmlTextReader(new StringReader(aMDDataSet))))
						ret.Add(KpiMemberGet(lMember).Caption);
					return ret;
				}
				finally
				{
					mKPILevels = null;
				}
			}
		}

        #region MDresult Parsing

            /// <summary>
            /// Returns the hierarchy names under the first AxisInfo when its name is Axis0; any
            /// other first axis gives an empty list. It reads none of the static parse state and
            /// takes no lock.
            /// </summary>
            public static IList<string> CalculatedSetHierarchiesGet(XmlTextReader aReader)
            {
                IList<string> aHierarchies = new List<string>();

                aReader.WhitespaceHandling = WhitespaceHandling.None;
                ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
                aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

                SkipToNode(aReader, XML_NODE_OLAP_INFO);
                aReader.ReadStartElement(XML_NODE_OLAP_INFO);

                SkipToNode(aReader, XML_NODE_AXES_INFO);
                aReader.ReadStartElement(XML_NODE_AXES_INFO);

                // loop over axis
                if (aReader.GetAttribute(XML_ATTRIBUTE_NAME) == "Axis0")
                {
                    if (!(aReader.IsEmptyElement))
                    {
                        int axDepth = aReader.Depth;                // axis depth
                        aReader.ReadStartElement(XML_NODE_AXIS_INFO);

                        while (axDepth < aReader.Depth)
                        {
                            if (aReader.Name == XML_NODE_HIERARCHY_INFO)
                            {
                                // read HierarchyInfo element
                                aHierarchies.Add(aReader.GetAttribute(XML_ATTRIBUTE_NAME));
                            }

                            // Skip passes over HierarchyInfo and every other child whole, so only
                            // the name attribute is read.
                            aReader.Skip(); 
                        } // while depth
                        aReader.ReadEndElement();            // Axis
                    }
                    else
                    {
                        aReader.Skip();            // Axis
                    }
                }

                // OlapInfo
                SkipToNode(aReader, XML_NODE_RESULT_ROOT);
                aReader.ReadEndElement();

                return aHierarchies;
            }

            #region Get Data

                #region ContextPagingGet
                /// <summary>
                /// Getting member paging context (previous member, current member and next member)
                /// </summary>
                /// <param name="aReader">Input XML stream</param>
                /// <param name="aHierarchy">Hierarchy to page</param>
                /// <param name="aMemberID">Key member</param>
                /// <param name="aAll">Return context: current member, previous member, next member. If false return current member only.</param>
                /// <returns>OlapFramework.Common.ContextPagingInfo object</returns>
                public static OlapFramework.Common.ContextPagingInfo ContextPagingGet(XmlReader aReader, string aHierarchy, string aMemberID, bool aAll)
			    {
				    // Reads the members of a paging query. aList gets every valid first-axis
				    // member in order, and cell values set EstimatedChildrenCount by ordinal.
				    List<MemberItem> aList = new List<MemberItem>(3);

				    // read root node		
				    ReadStartElements(aReader, XML_NODE_RESULT_ROOT);
				    aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

				    bool next = SkipToNode(aReader, XML_NODE_AXES);
				    aReader.ReadStartElement(XML_NODE_AXES);

				    // read node 'Axis'
				    aReader.ReadStartElement(XML_NODE_AXIS);

				    if (aReader.IsStartElement(XML_NODE_TUPLES) && aReader.IsEmptyElement)
				    {
					    aReader.Skip();
				    } 
				    else
				    {
					    int td = aReader.Depth;			// Tuples depth
					    aReader.ReadStartElement(XML_NODE_TUPLES);
					    do
					    {
						    // backup depth
						    int dpt = aReader.Depth;

						    if (aReader.IsStartElement(XML_NODE_TUPLE) && !(aReader.IsEmptyElement))
						    {
							    aReader.ReadStartElement(XML_NODE_TUPLE);
							    do 
							    {
								    // read the tuples
								    if (aReader.IsStartElement(XML_NODE_MEMBER) && !(aReader.IsEmptyElement))
								    {
									    MemberItem m = new MemberItem(aReader);
                                        if (m.IsValid)
                                        {
                                            aList.Add(m);
                                        }
								    } 
                                    else 
                                    {
									    aReader.Skip();
								    }

								    aReader.MoveToContent();
							    } while (dpt < aReader.Depth);

							    aReader.ReadEndElement();
						    } 
                            else 
                            {
							    aReader.Skip();
						    }
						    aReader.MoveToContent();

					    } while (td < aReader.Depth);
					    aReader.ReadEndElement();
				    }

				    SkipToNode(aReader, XML_NODE_CELLDATA);

				    if (aReader.IsEmptyElement)
				    {
					    aReader.Skip();
				    }
				    else
				    {
					    int cd = aReader.Depth;

					    aReader.ReadStartElement(XML_NODE_CELLDATA);
					    do 
					    {
						    // Empty Cell elements are skipped. Value text must be an integer, or
						    // XmlConvert.ToInt32 throws.
						    if (aReader.IsStartElement(XML_NODE_CELL) && !(aReader.IsEmptyElement))
						    {
                                // save depth
                                int idepth = aReader.Depth;

							    int cellOrdinal = int.Parse(aReader.GetAttribute(XML_ATTRIBUTE_CELLORDINAL), CultureInfo.InvariantCulture);
							    aReader.ReadStartElement(XML_NODE_CELL);
							    do 
							    {
								    switch (aReader.Name)
								    {
									    case XML_NODE_VALUE:
										    aList[cellOrdinal].EstimatedChildrenCount = XmlConvert.ToInt32(aReader.ReadString());
										    aReader.ReadEndElement();
										    break;

									    default:
										    aReader.Skip();
										    break;
								    }
							    
								    aReader.MoveToContent();
							    } while (idepth < aReader.Depth); 
							    aReader.ReadEndElement();
						    } 
                            else 
                            {
							    aReader.Skip();
						    }
						    aReader.MoveToContent();
					    } while (cd < aReader.Depth);
					    aReader.ReadEndElement();
				    }

				    SkipToNode(aReader, XML_NODE_RESULT_ROOT);
				    aReader.ReadEndElement();

				    // create current member
				    OlapFramework.Common.ContextPagingInfo ret = new OlapFramework.Common.ContextPagingInfo();

				    // With aAll, aList holds member chains separated by a marker member named
				    // aHierarchy.[!!!%%%CM%%%!!!]. It has an optional previous chain, then the
				    // current chain, then the next chain. In each chain the first element is the
				    // member itself, and the reversed chain is stored as its parents.
				    if (aAll)
				    {
					    if (aList.Count > 0)
					    {
						    string all = string.Format("{0}.{1}", aHierarchy, "[!!!%%%CM%%%!!!]");
						    int i = 0;
						    MemberItem tm = aList[i];

						    bool found = false;
						    // An empty aMemberID means the first page, so the first chain belongs
						    // to the current member. An id not in the list leaves the result
						    // empty.
						    if (string.IsNullOrEmpty(aMemberID)) 
						    {
							    // first page
							    found = true;
						    } 
						    else if (aList.Exists(delegate(MemberItem m) { return m.UniqueName == aMemberID; })) 
						    {
							    // suppose that aMemberID not is [All] (if its not (first) is its parent)
							    if (tm.UniqueName != aMemberID)
							    {
								    // When the first member is not aMemberID, the first chain is
								    // the previous member's. It runs up to the marker, which is
								    // then stepped over.
								    List<MemberItem> par = new List<MemberItem>();
								    do
								    {
									    par.Add(tm);
									    tm = aList[++i];
								    } while (tm.UniqueName != all);

								    MemberItem mret = par[0];
								    ret.PreviousMember = mret;
								    par.Reverse();
								    ret.PreviousMemberParents = par;

								    tm = aList[++i];
							    }

							    found = true;
						    }

						    if (found) 
						    {
							    // The current chain runs from i to the next marker, and i is left
							    // on that marker.
							    List<MemberItem> par = new List<MemberItem>();
							    do
							    {
								    par.Add(tm);
								    tm = aList[++i];
							    } while (tm.UniqueName != all);

							    MemberItem mret = par[0];
							    ret.CurrentMember = mret;
							    par.Reverse();
							    ret.CurrentParents = par;

							    // если не последний узел, а не последняя page
							    if (i + 1 < aList.Count - 1)
							    {
								    // Members after the marker, except the last element of the
								    // list, form the next chain. With 9 members and the marker at
								    // index 5, items 6 and 7 form it, NextMember is item 6, and
								    // item 8 is not used.
								    par = new List<MemberItem>();

								    for (int j = i + 1; j < aList.Count - 1; j++)
								    {
									    par.Add(aList[j]);
								    }

								    mret = par[0];
								    ret.NextMember = mret;
								    par.Reverse();
								    ret.NextMemberParents = par;
							    }
						    }
					    }
                    } 
                    else 
                    {
                        // Without aAll the first member is current, and the whole list, reversed
                        // in place, becomes its parents.
                        if (aList.Count > 0)
					    {
						    MemberItem mret = aList[0];
						    ret.CurrentMember = mret;
						    aList.Reverse();
						    ret.CurrentParents = aList;
					    }
                    }

				    return ret;
			    }
                #endregion ContextPagingGet

                #region Scatter
                /// <summary>
                /// Parse Scatter XMLA Result
                /// </summary>
                /// <param name="aReader">Input XML reader</param>
                /// <param name="aLevels">X,Y,[Page] Levels of scatters parameter (Level of each axis)</param>
                /// <param name="aMeasures">X,Y,Size,Color Measures for OlapDataItem</param>
                /// <param name="aColorLevel">Color Level for OlapDataItem</param>
                /// <returns>OlapScatterData object that can then be converted into an indexer of OlapDataItem object</returns>
                /// <exception cref="OlapFramework.Exceptions.ExceptionASReturnedErrorsInMDDataSet">Server returned errors</exception>
                /// <exception cref="System.Xml.XmlException">Xml exception</exception>
                /// <exception cref="FrameworkBase.Exceptions.ExceptionFramework">Framework Exception</exception>
                public static OlapScatterData ScatterDataGet(XmlTextReader aReader, List<OlapLevelObjectBase> aLevels, List<string> aMeasures, OlapLevelObjectBase aColorLevel)
                {
                    // Monitor.Enter before try pairs with Exit in finally, as a lock block would.
                    // The argument checks run inside try, so an invalid argument reaches the
                    // caller as ExceptionFramework wrapping the ArgumentException.
                    System.Threading.Monitor.Enter(mSyncRoot);
                    try 
                    {
                        if (aLevels == null || aLevels.Count < 1)
                        {
                            throw new ArgumentException("Collection is null or collection element count less than 1", "aLevels");
                        }

                        // Exactly four measure slots are required: X, Y, size and color. X and Y
                        // must be set, and a color measure rules out a color level.
                        if (aMeasures == null || aMeasures.Count != 4)
                        {
                            throw new ArgumentException(string.Format("Collection is null or collection element count less than OlapScatterDataItem.MEASURES_COUNT({0})", 4), "aMeasures");
                        }

                        if (aMeasures[0] == null || aMeasures[1] == null)
                        {
                            throw new ArgumentException("Measures for X axis or measure for Y axis is null", "aMeasures");
                        }

                        if (aMeasures[3] != null && aColorLevel != null)
                        {
                            throw new ArgumentException("Color Measure specified and color level specified at once", "aMeasures");
                        }

                        aReader.WhitespaceHandling = WhitespaceHandling.None;
                        aReader.MoveToContent();

                        // wind up document
                        aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

                        // mDimensionsReload must exist before ScatterParse, since color grouping
                        // looks ancestors up in it; an absent or empty parents section gives an
                        // empty dictionary.
                        if (aReader.IsStartElement(XML_NODE_RESULT_PARENTS))
                        {
                            if (!(aReader.IsEmptyElement))
                            {
                                mDimensionsReload = DimensionsReloadParse(aReader);
                            }
                            else 
                            {
                                mDimensionsReload = new Dictionary<string, DimensionReloadedReaderHelper>();

                                aReader.Skip();
                            }
                        } 
                        else 
                        {
                            mDimensionsReload = new Dictionary<string, DimensionReloadedReaderHelper>();
                        }

                        OlapScatterData ret;
                        // A missing or empty main section returns null.
                        if (aReader.IsStartElement(XML_NODE_RESULT_MAIN))
                        {
                            if (!(aReader.IsEmptyElement))
                            {
                                ret = ScatterParse(aReader, aLevels, aMeasures, aColorLevel);
                            }
                            else
                            {
                                ret = null;

                                aReader.Skip();
                            }
                        }
                        else
                        {
                            ret = null;
                        }

                        aReader.ReadEndElement();            // nameNode == RESULT_ROOT

                        return ret;
                    } 
                    catch (ExceptionASReturnedErrorsInMDDataSet)
                    {
                        throw;
                    }
                    catch (XmlException e) 
                    {
                        throw new ExceptionASReturnedErrorsInMDDataSet("Xml errors was in MDDataSet during MDX.", null, e);
                    }
                    catch (Exception e) 
                    {
                        throw new FrameworkBase.Exceptions.ExceptionFramework(string.Format("Failed ScatterDataGet(). Called with parameters: {0} \n {1} \n {2}", LevelsToString("aLevels", aLevels), StringListToString("aMeasures", aMeasures), LevelToString("aColorLevel", aColorLevel)), e);
                    }
                    finally 
                    {
                        // Cleared before the monitor is released.
                        mDimensionsReload = null;
                        System.Threading.Monitor.Exit(mSyncRoot);
                    }
                }

                #endregion Scatter

                #region TreeMap
                // from TreeMap
                    
                /// <summary>
                /// Разбор xmla результата для Tree map диаграммы
                /// </summary>
                /// <param name="aReader">XML Reader</param>
                /// <param name="aLevels">Коллекция уровней иерархий для древовидного представления среза</param>
                /// <param name="aMeasures">Коллекция мер. Элементы: 1й элемент - Размер ячейки тримапа, 2й - Цвет!</param>
                /// <param name="aHideEmptyItems">Скрывать последние пустые элементы дерева?</param>
                /// <returns>Объект OlapTreeMapTree с заполненными данными</returns>
                /// <exception cref="System.Xml.XmlException">Неправильная структура XML</exception>
                /// <exception cref="OlapFramework.Exceptions.ExceptionASReturnedErrorsInMDDataSet">Что-то пошло не так на сервере</exception>
                /// <exception cref="FrameworkBase.Exceptions.ExceptionFramework">Что-то пошло не так на клиенте</exception>
                public static OlapTreeMapTree TreeMapTreeGet(XmlTextReader aReader, List<OlapLevelObjectBase> aLevels,
                                              List<string> aMeasures, bool aHideEmptyItems)
                {
                    // Same flow as ScatterDataGet without argument checks: lock, whitespace off,
                    // optional parents into mDimensionsReload, then the main section.
                    System.Threading.Monitor.Enter(mSyncRoot);
                    try
                    {
                        // crutch to disable RequestExpression and XMLStructure info blocks
                        aReader.WhitespaceHandling = WhitespaceHandling.None;
                        aReader.MoveToContent();

                        // wind up document
                        aReader.ReadStartElement(XML_NODE_RESULT_ROOT);

                        if (aReader.IsStartElement(XML_NODE_RESULT_PARENTS))
                        {
                            if (!(aReader.IsEmptyElement))
                            {
                                mDimensionsReload = DimensionsReloadParse(aReader);
                            }
                            else 
                            {
                                mDimensionsReload = new Dictionary<string, DimensionReloadedReaderHelper>();

                                aReader.Skip();
                            }
                        } 
                        else 
                        {
                            mDimensionsReload = new Dictionary<string, DimensionReloadedReaderHelper>();
                        }

                        OlapTreeMapTree ret;
                        if (aReader.IsStartElement(XML_NODE_RESULT_MAIN))
                        {
                            if (!(aReader.IsEmptyElement))
                            {
                                ret = TreeMapParse(aReader, aLevels, aMeasures, aHideEmptyItems);
                            }
                            else
                            {
                                ret = null;

                                aReader.Skip();
                            }
                        }
                        else
                        {
                            ret = null;
                        }

                        aReader.ReadEndElement();            // nameNode == RESULT_ROOT

                        return ret;
                    } 
                    catch (ExceptionASReturnedErrorsInMDDataSet)
                    {
                        throw;
                    }
                    catch (XmlException e) 
                    {
                        throw new ExceptionASReturnedErrorsInMDDataSet("Xml errors was in MDDataSet during MDX.", null, e);
                    }
                    catch (Exception e) 
                    {
                        throw new FrameworkBase.Exceptions.ExceptionFramework(string.Format("Failed TreeMapTreeGet(). Called with parameters: {0} \n {1} \n aHideEmptyItems={2}", LevelsToString("aLevels", aLevels), StringListToString("aMeasures", aMeasures), aHideEmptyItems.ToString()), e);
                    }
                    finally
                    {
                        mDimensionsReload = null;
                        System.Threading.Monitor.Exit(mSyncRoot);
                    }
                }                
                #endregion TreeMap

            #endregion Get Data

        #endregion MDResult Parsing

        #region Helper classes
        /// <summary>
        /// Members of a reloaded dimension grouped by level number
        /// </summary>
        private sealed class DimensionReloadedReaderHelper
        {
            /// <summary>
            /// Maps a level number to a table of unique name to member.
            /// </summary>
            private readonly Hashtable mLevels = new Hashtable();

            /// <summary>
            /// Returns the table for a level and creates an empty one on first use, including for
            /// levels QParentGet only visits.
            /// </summary>
            private Hashtable LevelGet(int aLevelNumber)
            {
                Hashtable ret = (Hashtable)mLevels[aLevelNumber];
                if (ret == null)
                {
                    ret = new Hashtable();
                    mLevels.Add(aLevelNumber, ret);
                }

                return ret;
            }

            /// <summary>
            /// Hashtable.Add throws ArgumentException when the level already holds this unique
            /// name.
            /// </summary>
            public void MemberAdd(MemberItem aMember)
            {
                Hashtable level = LevelGet(aMember.LevelNumber);
                level.Add(aMember.UniqueName, aMember);
            }

            /// <summary>
            /// Gets the ancestor of a member on the designated level
            /// </summary>
            public MemberItem QParentGet(MemberItem aMember, int aLevelNumber)
            {
                // Walks from the member's level minus one up to aLevelNumber, following
                // ParentUniqueName. A missing ancestor is replaced by a placeholder stored in its
                // level, so later walks reuse it. For a level-3 member and target 1, it finds the
                // parent at level 2, then that one's parent at level 1, which is returned. If
                // aLevelNumber is not below the member's level, the result is null.
                MemberItem ret = null;
                string parentName = aMember.ParentUniqueName;

                for (int lev = aMember.LevelNumber - 1; lev >= aLevelNumber; lev--)
                {
                    Hashtable level = LevelGet(lev);
                    ret = (MemberItem)level[parentName];
                    if (ret == null)
                    {
                        // The placeholder is looked up before one is created, so each level of a
                        // hierarchy has one shared placeholder.
                        string virtualName = XMLAResultParser.XML_Result_Parent_Uniquename_Get(aMember.Hierarchy, lev);
                        ret = (MemberItem)level[virtualName];
                        if (ret == null)
                        {
                            ret = new MemberItem(aMember.Hierarchy, virtualName, lev, XMLAResultParser.XML_Result_Parent_Uniquename_Get(aMember.Hierarchy, lev - 1));
                            level.Add(virtualName, ret);
                        }
                    }

                    parentName = ret.ParentUniqueName;
                }

                return ret;
            }
        }

        /// <summary>
        /// Members of one tuple position and the tree built of them
        /// </summary>
        private sealed class MembersLevelCount
        {
            /// <summary>
            /// First member per unique name at this position, plus parents that MemberToTreeAdd
            /// found for them.
            /// </summary>
            private readonly Hashtable mMemberItemsHashtable = new Hashtable();
            private int mChildCount = int.MinValue;
            /// <summary>
            /// Starts high so the first member lowers it; DataTreeParse sets it for the expected
            /// positions.
            /// </summary>
            private int mMinLevelNumber = int.MaxValue;
            /// <summary>
            /// Every member in tuple order, repeats included.
            /// </summary>
            private readonly IList<MemberItem> mMemberItems = new List<MemberItem>();
            /// <summary>
            /// Root of this position's tree; DataTreeParse joins these roots into the axis tree.
            /// </summary>
            private readonly OlapDataTree mTree = new OlapDataTree("root");
            /// <summary>
            /// Level number to the latest member placed at that level, kept by TreeNodeAdd.
            /// </summary>
            private readonly Hashtable mLevelMembers = new Hashtable();

            public Hashtable MemberItemsHashtable
            {
                get { return mMemberItemsHashtable; }
            }

            public int ChildCount
            {
                get { return mChildCount; }
                set { mChildCount = value; }
            }

            public int MinLevelNumber
            {
                get { return mMinLevelNumber; }
                set { mMinLevelNumber = value; }
            }

            public IList<MemberItem> MemberItems
            {
                get { return mMemberItems; }
            }

            public OlapDataTree Tree
            {
                get { return mTree; }
            }

            public Hashtable LevelMembers
            {
                get { return mLevelMembers; }
            }
        }
        #endregion
	}
}
