/*
 * Parses a selection tree from XML into a hierarchy of element and set nodes. The root reads its
 * child Element and Set nodes. Each element reads LevelID, MemberID and Selected, plus nested
 * Elements and one Set. Each set reads LevelID, Selected and one nested Set, so sets form a single
 * chain. Every nested node gets a reference to the node that built it. LevelIDsGet walks the tree
 * depth first and flattens every level ID into one list, each node's own level before its
 * children's.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using FrameworkBase.Utils;

namespace OlapFramework.Olap.MDX.TreeMap.Configuration {
	public class TreeMapSelectionTreeConfiguration : TreeMapXmlElementConfigurationBase {
		private TreeMapSelectionTreeElementConfigurationList _elementConfigurationList;
		private TreeMapSelectionTreeSetConfiguration _setConfiguration;

		public TreeMapSelectionTreeConfiguration(XmlNode aXmlNode)
			: base(aXmlNode) {
		}

		/// <summary>
		/// Child names are matched exactly, and other nodes, including text and comments, are
		/// skipped. Each Set replaces any earlier one, so only the last is kept. The list stays
		/// null when there is no Element child, so callers must check ElementConfigurationList for
		/// null.
		/// </summary>
		protected override void Load(XmlNode aXmlNode) {
			foreach (XmlNode childNode in aXmlNode.ChildNodes) {
				switch (childNode.Name) {
					case "Element":
						if (_elementConfigurationList == null)
							_elementConfigurationList = new TreeMapSelectionTreeElementConfigurationList();
						_elementConfigurationList.Add(new TreeMapSelectionTreeElementConfiguration(childNode));
						break;
					case "Set":
						_setConfiguration = new TreeMapSelectionTreeSetConfiguration(childNode);
						break;
				}
			}
		}

		public TreeMapSelectionTreeElementConfigurationList ElementConfigurationList {
			get { return _elementConfigurationList; }
		}

		public TreeMapSelectionTreeSetConfiguration SetConfiguration {
			get { return _setConfiguration; }
		}
	}




	public class TreeMapSelectionTreeElementConfiguration : TreeMapXmlElementConfigurationBase {
		private TreeMapSelectionTreeElementConfigurationList _childrenElements;
		private TreeMapSelectionTreeSetConfiguration _childSet;
		private string _levelID;
		private string _memberID;
		private TreeMapSelectionTreeElementConfiguration _parentElement;
		private bool _selected;

		public TreeMapSelectionTreeElementConfiguration(XmlNode aXmlNode)
			: this(aXmlNode, null) {
		}

		/// <summary>
		/// Load runs inside the base constructor before _parentElement is assigned here.
		/// ParentElement is therefore still null while this node's own Load executes; nested nodes
		/// receive this directly instead.
		/// </summary>
		public TreeMapSelectionTreeElementConfiguration(XmlNode aXmlNode, TreeMapSelectionTreeElementConfiguration aParentElement)
			: base(aXmlNode) {
			_parentElement = aParentElement;
		}

		protected override void Load(XmlNode aXmlNode) {
			_levelID = XmlUtils.AttributeStringGet(aXmlNode, "LevelID", null);
			_memberID = XmlUtils.AttributeStringGet(aXmlNode, "MemberID", null);
			// A missing LevelID or MemberID leaves null, and a missing Selected counts as
			// selected.
			_selected = XmlUtils.AttributeBoolGet(aXmlNode, "Selected", true);
			foreach (XmlNode childNode in aXmlNode.ChildNodes) {
				switch (childNode.Name) {
					case "Set":
						_childSet = new TreeMapSelectionTreeSetConfiguration(childNode, this);
						break;
					case "Element":
						if (_childrenElements == null)
							_childrenElements = new TreeMapSelectionTreeElementConfigurationList();
						_childrenElements.Add(new TreeMapSelectionTreeElementConfiguration(childNode, this));
						break;
				}
			}
		}

		/// <summary>
		/// Adds this level first, then every child element's levels in list order, then the set
		/// chain, whatever the XML order. Duplicates and nulls are kept. Example: element A with
		/// child element B and set C holding set D yields A, B, C, D.
		/// </summary>
		public List<string> LevelIDsGet() {
			List<string> levelIds = new List<string>();
			levelIds.Add(_levelID);
			if (_childrenElements != null)
				levelIds.AddRange(_childrenElements.LevelIDsGet());
			if (_childSet != null)
				levelIds.AddRange(_childSet.LevelIDsGet());
			return levelIds;
		}

		public TreeMapSelectionTreeElementConfigurationList ChildrenElements {
			get { return _childrenElements; }
		}

		public TreeMapSelectionTreeSetConfiguration ChildSet {
			get { return _childSet; }
		}

		public string LevelID {
			get { return _levelID; }
		}

		public string MemberID {
			get { return _memberID; }
		}

		public TreeMapSelectionTreeElementConfiguration ParentElement {
			get { return _parentElement; }
		}

		public bool Selected {
			get { return _selected; }
		}
	}




	[Serializable]
	public class TreeMapSelectionTreeElementConfigurationList : System.Collections.IEnumerable {
		private List<TreeMapSelectionTreeElementConfiguration> _list;

		public TreeMapSelectionTreeElementConfigurationList() {
		}

		/// <summary>
		/// Created on first access, so Count and enumeration on a new list give zero items instead
		/// of failing.
		/// </summary>
		protected List<TreeMapSelectionTreeElementConfiguration> InnerList {
			get {
				if (_list == null)
					_list = new List<TreeMapSelectionTreeElementConfiguration>();
				return _list;
			}
		}

		public void Add(TreeMapSelectionTreeElementConfiguration aValue) {
			InnerList.Add(aValue);
		}

		public List<string> LevelIDsGet() {
			List<string> levelIDs = new List<string>();
			foreach (TreeMapSelectionTreeElementConfiguration item in InnerList)
				levelIDs.AddRange(item.LevelIDsGet());
			return levelIDs;
		}

		public int Count {
			get { return InnerList.Count; }
		}

		public TreeMapSelectionTreeElementConfiguration this[int aIndex] {
			get { return InnerList[aIndex]; }
			set { InnerList[aIndex] = value; }
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return InnerList.GetEnumerator();
		}
	}




	public class TreeMapSelectionTreeSetConfiguration : TreeMapXmlElementConfigurationBase {
		private TreeMapSelectionTreeSetConfiguration _childSet;
		private string _levelId;
		private TreeMapSelectionTreeElementConfiguration _parentElement;
		private TreeMapSelectionTreeSetConfiguration _parentSet;
		private bool _selected;

		/// <summary>
		/// Used for a set directly under the root. Both ParentElement and ParentSet stay null,
		/// since each constructor sets at most one parent field.
		/// </summary>
		public TreeMapSelectionTreeSetConfiguration(XmlNode aXmlNode)
			: base(aXmlNode) {
		}

		public TreeMapSelectionTreeSetConfiguration(XmlNode aXmlNode, TreeMapSelectionTreeElementConfiguration aParentElement)
			: base(aXmlNode) {
			_parentElement = aParentElement;
		}

		public TreeMapSelectionTreeSetConfiguration(XmlNode aXmlNode, TreeMapSelectionTreeSetConfiguration aParentSet)
			: base(aXmlNode) {
			_parentSet = aParentSet;
		}

		protected override void Load(XmlNode aXmlNode) {
			_levelId = XmlUtils.AttributeStringGet(aXmlNode, "LevelID", null);
			_selected = XmlUtils.AttributeBoolGet(aXmlNode, "Selected", true);
			foreach (XmlNode childNode in aXmlNode.ChildNodes) {
				switch (childNode.Name) {
					case "Set":
						_childSet = new TreeMapSelectionTreeSetConfiguration(childNode, this);
						break;
				}
			}
		}

		/// <summary>
		/// Gives this level followed by each deeper set's level; for example, sets X holding Y
		/// holding Z give X, Y, Z.
		/// </summary>
		public List<string> LevelIDsGet() {
			List<string> levelIds = new List<string>();
			levelIds.Add(_levelId);
			if (_childSet != null)
				levelIds.AddRange(_childSet.LevelIDsGet());
			return levelIds;
		}

		public TreeMapSelectionTreeSetConfiguration ChildSet {
			get { return _childSet; }
		}

		public string LevelId {
			get { return _levelId; }
		}

		public TreeMapSelectionTreeElementConfiguration ParentElement {
			get { return _parentElement; }
		}

		public TreeMapSelectionTreeSetConfiguration ParentSet {
			get { return _parentSet; }
		}

		public bool Selected {
			get { return _selected; }
		}
	}
}
