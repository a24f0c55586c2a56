using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Olap.Selector {
	/// <summary>
	/// Collection of business objects of type SelectorElementObject, with estimated children support
	/// </summary>
	public class SelectorElementCollection : OlapMemberCollectionBase {
		/// <summary>
		/// Number of element level
		/// </summary>
    private int? checkedLevelNumber;

		/// <summary>
		/// Level information
		/// </summary>
    private readonly List<OlapLevelObjectBase> levels;

		/// <summary>
		/// Flag indicates it is a selected set and should clear itself before fetching new items
		/// </summary>
    private bool clearBeforeFetch;

		/// <summary>
		/// Flag indicates that collection should to retrieve hidden elements.
		/// </summary>
    private readonly bool showHidden;




		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="aConnectionInfo">Connection to DB</param>
    /// <param name="aDatabase">Database</param>
		/// <param name="aCube">Cube</param>
    /// <param name="aDimension">Dimension</param>
    /// <param name="aHierarchy">Hierarchy</param>
		/// <param name="aParentMember">Parent member</param>
		/// <param name="aLevels">Level collection, not needed if set to null</param>
		/// <param name="aCalculatedMembers">Collection of calculated members, can be null</param>
		/// <param name="aCheckedLevelNumber">Displayed member level, can be null</param>
    public SelectorElementCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aParentMember
      , List<OlapLevelObjectBase> aLevels, OlapMemberCollectionBase aCalculatedMembers, int? aCheckedLevelNumber)
			: this(aConnectionInfo, aDatabase, aCube, aDimension, aHierarchy, aParentMember, aLevels, aCalculatedMembers, aCheckedLevelNumber, false) {
		}




		/// <summary>
		/// Creates new instance.
		/// </summary>
		/// <param name="aConnectionInfo">Connection to DB</param>
    /// <param name="aDatabase">Database</param>
    /// <param name="aCube">Cube</param>
		/// <param name="aDimension">Dimension</param>
		/// <param name="aHierarchy">Hierarchy</param>
    /// <param name="aParentMember">Parent member</param>
    /// <param name="aLevels">Level collection, not needed if set to null</param>
    /// <param name="aCalculatedMembers">Collection of calculated members, can be null</param>
		/// <param name="aCheckedLevelNumber">Displayed member level, can be null</param>
		/// <param name="aShowHidden">Flag indicates that collection should to retrieves hidden elements</param>
    public SelectorElementCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, string aHierarchy, string aParentMember
      , List<OlapLevelObjectBase> aLevels, OlapMemberCollectionBase aCalculatedMembers, int? aCheckedLevelNumber, bool aShowHidden)
			: base(aConnectionInfo, typeof(SelectorElementObject), aDatabase, aCube, aDimension, aHierarchy, null, aParentMember, aCalculatedMembers) {
			// Levels may be null. They are passed unchanged to every element created in
			// ElementCreate and in Fetch(XmlNode).
			this.levels = aLevels;
			this.checkedLevelNumber = aCheckedLevelNumber;
			this.showHidden = aShowHidden;
		}




		/// <summary>
		/// Creates server-side business object from readed data
		/// </summary>
		/// <param name="e">XmlReader with reading xml</param>
		/// <returns>Initialized Business object</returns>
    private SelectorElementObject ElementCreate(XmlReader e) {
      // The constructor must consume the whole Member element, because MembersGet continues from
      // wherever the reader is left. Context properties are copied from this collection
      // afterwards.
      SelectorElementObject element = new SelectorElementObject(e);
			base.BusinessObjectInitialize(element);
			element.Database = base.Database;
			element.Cube = base.Cube;
			element.Dimension = base.Dimension;
			element.Hierarchy = base.Hierarchy;
			element.ParentMember = base.ParentMember;
			element.LevelsSet(this.levels);
      base.CalculatedMembersSet(element);
			element.FetchedSet();
			return element;
		}




		/// <summary>
		/// Prepares DataPortal. ClassType and MethodName property is filled with appropriate values.
		/// </summary>
		/// <returns>OlapDataPortalParameterMetadata object containing all parameters needed for datportal processing</returns>
		protected override OlapDataPortalParameterMetadata FetchProcessBegin() {
      OlapDataPortalParameterMetadata e = base.FetchProcessBegin();
      // The hidden-element flag is sent to the server in addition to the base fetch parameters.
      e.Parameters.Add("ShowHidden", this.showHidden);
			return e;
		}




		/// <summary>
		/// Populates list of business objects from xmlA reader
		/// </summary>
		/// <param name="aList">List of business objects</param>
		/// <param name="aReader">XmlReader position set before &lt;root&gt; element</param>
    protected override void MembersGet(List<OlapMetadataObjectBase> aList, XmlReader aReader) {
			// Expected layout is root, then Axes/Axis/Tuples/Tuple/Member, then
			// CellData/Cell/Value. Members are added in tuple order, and the cell pass relies on
			// that order.
			XMLAResultParser.ReadStartElements(aReader, "root");
			aReader.ReadStartElement("root");

			_ = XMLAResultParser.SkipToNode(aReader, "Axes");
			aReader.ReadStartElement("Axes");

			aReader.ReadStartElement("Axis");
			if (!aReader.IsEmptyElement) {
				aReader.ReadStartElement("Tuples");

				if (aReader.IsStartElement("Tuple")) {
					// This is the depth of the Tuples container. The loop runs until the reader
					// returns to the Tuples end tag after the last tuple.
					int tupleStartDepth = aReader.Depth - 1;
					do {
						aReader.ReadStartElement("Tuple");
						int memberStartDepth = aReader.Depth - 1;
						do {
							// Empty Member elements and other nodes are skipped and add no item.
							if (aReader.IsStartElement("Member") && (!aReader.IsEmptyElement)) {
                aList.Add(this.ElementCreate(aReader));
							} else {
								aReader.Skip();
							}
							aReader.MoveToContent();
						} while (memberStartDepth < aReader.Depth);
						aReader.ReadEndElement();

						aReader.MoveToContent();
					} while (tupleStartDepth < aReader.Depth);
				}

				aReader.ReadEndElement();
			} else {
				aReader.Skip();
			}

			_ = XMLAResultParser.SkipToNode(aReader, "CellData");

			if (!aReader.IsEmptyElement) {
				aReader.ReadStartElement("CellData");

				if (aReader.IsStartElement("Cell")) {
					int cellStartDepth = aReader.Depth - 1;
					do {
						// CellOrdinal indexes aList directly, so cell N must correspond to the Nth
						// added member. A missing attribute makes Int32.Parse throw.
						int cellOrdinal = Int32.Parse(aReader.GetAttribute("CellOrdinal"), CultureInfo.InvariantCulture);
						// -1 means no value was read, and such a cell leaves the member's estimate
						// unchanged.
						int estimatedChildrenCount = -1;
						aReader.ReadStartElement("Cell");

						int valueDepth = aReader.Depth - 1;
						do {
							if (aReader.IsStartElement("Value") && (!aReader.IsEmptyElement)) {
								aReader.ReadStartElement("Value");
								if (aReader.IsStartElement("Error")) {
									string olapErrorDescription = string.Empty;
									string olapErrorSource = string.Empty;
									XMLAResultParser.ErrorGet(aReader, ref olapErrorDescription, ref olapErrorSource);
									// A cell error counts as zero children instead of failing the
									// whole fetch.
									estimatedChildrenCount = 0;
								} else {
									// XmlConvert.ToInt32 throws if the value text is not an
									// integer.
									estimatedChildrenCount = XmlConvert.ToInt32(aReader.ReadString());
								}
								aReader.ReadEndElement();
							} else {
								aReader.Skip();
							}
							aReader.MoveToContent();
						} while (valueDepth < aReader.Depth);

						if (estimatedChildrenCount >= 0) {
							aList[cellOrdinal].EstimatedChildrenCountSet(estimatedChildrenCount);
						}

						aReader.ReadEndElement();

						aReader.MoveToContent();
					} while (cellStartDepth < aReader.Depth);
				}

				aReader.ReadEndElement();
			} else {
				aReader.Skip();
			}

			// Moves past any remaining sections to the closing root tag.
			_ = XMLAResultParser.SkipToNode(aReader, "root");
			aReader.ReadEndElement();
		}




		/// <summary>
		/// Populates collection item from OLAP object returned from OLAP server.
		/// </summary>
		/// <param name="aNode">Xml node from cache data</param>
		public override void Fetch(XmlNode aNode) {
			foreach (XmlNode xmlNode in aNode) {
        SelectorElementObject element = new SelectorElementObject(base.ConnectionInfo, base.Database, base.Cube, base.Dimension, base.Hierarchy
          , XmlUtils.AttributeStringGet(xmlNode, "LevelID", string.Empty), XmlUtils.AttributeStringGet(xmlNode, "MemberID", string.Empty), this.levels
          , base.CalculatedMembers);
				// When attributes are absent, the defaults are Selected true, HasChildNodes false
				// and MemberType Member.
				element.IsSelected = XmlUtils.AttributeBoolGet(xmlNode, "Selected", true);

				element.Caption = XmlUtils.AttributeStringGet(xmlNode, "Caption", string.Empty);
				// The cache stores only whether children exist, so the estimate becomes 1 or 0
				// rather than a real count.
				element.EstimatedChildrenCount = XmlUtils.AttributeBoolGet(xmlNode, "HasChildNodes", false) ? 1 : 0;
				element.MemberType = (OlapMemberTypeEnum)XmlUtils.AttributeEnumGet(xmlNode, "MemberType", typeof(OlapMemberTypeEnum), OlapMemberTypeEnum.Regular);

				base.Add(element.ID, element);
				if (xmlNode.HasChildNodes) {
					// A first child named Set marks the element as collapsed. Its children are
					// still loaded from the same node.
					element.IsCollapsed = xmlNode.FirstChild.Name == "Set";
					element.Children.Fetch(xmlNode);
				}
			}
			base.Fetch(aNode);
		}




		/// <summary>
		/// Fetches data, optionally clearing current items first
		/// </summary>
		/// <param name="aOfflineMode">True to clear the collection before fetching new items.</param>
    public void Fetch(bool aOfflineMode) {
			// FetchProcessEnd reads this flag during Fetch(). The flag is reset afterwards so that
			// later fetches keep existing items.
			this.clearBeforeFetch = aOfflineMode;
			this.Fetch();
			this.clearBeforeFetch = false;
		}




		/// <summary>
		/// Process data returned from OLAP server.
		/// </summary>
		/// <param name="aDataPortalResult">Term collection</param>
    protected override void FetchProcessEnd(OlapDataPortalResultTable aDataPortalResult) {
			// When the flag is set, nothing is carried over. The stack below starts empty, and
			// fetched items replace everything.
			if (this.clearBeforeFetch)
				this.Clear();

      List<OlapMetadataObjectBase> fetchedItems = base.ResultCollectionPrepare(aDataPortalResult);

			// Current items are pushed in reverse, so the first item ends up at the last index and
			// is compared first. For example, items A, B, C give the stack [C, B, A].
			List<OlapMetadataObjectBase> previousItems = new List<OlapMetadataObjectBase>();
			int i;
      for(i = Count - 1; i >= 0; i-- )
        previousItems.Add((OlapMetadataObjectBase)((IList)this)[i]);

			this.Clear();

			base.Capacity = fetchedItems.Count;

			foreach (OlapMetadataObjectBase omo in fetchedItems) {
				//The most parents are already added as child, remove from stack.
				if ((previousItems.Count > 0) && (previousItems[previousItems.Count - 1].ID == omo.ID)) {
					// The existing object is kept instead of the fresh one, which preserves its
					// state and children. Only the top of the stack is compared, so matches must
					// appear in the same order as before.
					base.Add(previousItems[previousItems.Count - 1].ID, previousItems[previousItems.Count - 1]);
					previousItems.RemoveAt(previousItems.Count - 1);
				} else {
					base.Add(omo.ID, omo);
				}
			}

			//Insert more parents to selected position.
			while (previousItems.Count > 0) {
				// A leftover item replaces the fetched item with the same ID in place. A leftover
				// whose ID was not fetched is dropped.
				OlapMetadataObjectBase nextParentToInsert = previousItems[previousItems.Count - 1];
				previousItems.RemoveAt(previousItems.Count - 1);
				for (i = 0; i < this.Count; i++) {
					if (((OlapMetadataObjectBase)((IList)this)[i]).ID == nextParentToInsert.ID) {
						((IList)this).RemoveAt(i);
						base.Insert(i, nextParentToInsert.ID, nextParentToInsert);
						break;
					}
				}
			}
		}




		/// <summary>
		/// Propagates selected members in MDX tree structure.
		/// </summary>
		/// <param name="aLevelNumber">Level of the collection</param>
		/// <param name="aCheckedLevelNumber">Selected member</param>
    public override void LevelNumbersSetRecursive(int aLevelNumber, int? aCheckedLevelNumber) {
			// A non-null argument overwrites the stored level. A null argument keeps the stored
			// level and passes it down, so one value reaches every nested collection.
			if (aCheckedLevelNumber != null)
				this.checkedLevelNumber = aCheckedLevelNumber;
			else
				aCheckedLevelNumber = CheckedLevelNumber;
			// Each element gets this level and its children get level + 1. For example, a top
			// collection at level 0 gives level 1 to its children and level 2 to their children.
			foreach (DictionaryEntry de in this) {
        ((SelectorElementObject)de.Value).LevelNumber = aLevelNumber;
        ((SelectorElementObject)de.Value).Children.LevelNumbersSetRecursive(aLevelNumber + 1, aCheckedLevelNumber);
			}
		}




    /// <summary>
    /// Number of element level
    /// </summary>
    public int? CheckedLevelNumber {
      get { return this.checkedLevelNumber; }
    }




		/// <summary>
		/// Flag indicates that collection should to retrieves hidden elements
		/// </summary>
    public bool ShowHidden {
      get { return this.showHidden; }
    }
	}
}
