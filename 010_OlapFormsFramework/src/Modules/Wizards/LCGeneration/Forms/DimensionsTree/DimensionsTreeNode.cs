/*
 * Wraps one destination configuration object (a dimension, hierarchy, attribute or level item) as
 * a tree node with text, an image and a check state stored in the object's Selected flag. Children
 * are built lazily: a dimension yields its hierarchy items and then its attribute items, a
 * hierarchy yields its level items, and other objects yield none. Checking a node selects every
 * ancestor and pushes the state down to children already built. Unchecking a node clears its
 * parent once no sibling stays checked.
 */
namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.DimensionsTree {
    using System;
using System.Collections.Generic;
    using System.Drawing;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;

    public class DimensionsTreeNode {
        /// <summary>
        /// Built child nodes. Null means the children were never built or were cleared, so Children
        /// rebuilds them through ChildrenGet.
        /// </summary>
        private List<DimensionsTreeNode> _children;
        private bool _canCheck;
        private bool _canEdit;
        private bool _canExpand;
        private DestinationObjectBase _object;
        private DimensionsTreeNode _parent;
        private string _text;

        #region Constructors and Destructors

        public DimensionsTreeNode() { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Drops the built children so the next read of Children enumerates the destination
        /// object's items again.
        /// </summary>
        public void ChildrenClear() { _children = null; }

        /// <summary>
        /// This is an iterator, so nothing runs until the result is enumerated, not even the reset
        /// of _children. Each enumeration starts a fresh list that fills only as far as the caller
        /// reads.
        /// </summary>
        public IEnumerable<DimensionsTreeNode> ChildrenGet() {
            _children = new List<DimensionsTreeNode>();

            if (Object is DestinationDimensionItem) {
                DestinationDimensionItem _destinationDimension = (DestinationDimensionItem)Object;

                // True when the dimension had no hierarchy or attribute items before ItemsCreate.
                // New children then take this node's check state instead of each item's own
                // Selected flag.
                bool _refreshChecked = (_destinationDimension.HierarchyItems == null || _destinationDimension.HierarchyItems.Count == 0)
                                       && (_destinationDimension.AttributeItems == null || _destinationDimension.AttributeItems.Count == 0);

                _destinationDimension.ItemsCreate();

                foreach (DestinationHierarchyItem _hierarchyItem in _destinationDimension.HierarchyItems) {
                    DestinationHierarchyItem _item = _hierarchyItem;
                    DimensionsTreeNode _child = new DimensionsTreeNode();

                    _child.CanCheck = true;
                    _child.CanEdit = false;
                    _child.CanExpand = true;
                    _child.Object = _item;
                    _child.Text = _item.Caption;
                    _child.Parent = this;

                    // When the items already existed, the value equals the item's Selected flag
                    // and the setter returns at once. For fresh items it copies the parent's
                    // state, so a checked dimension selects every new hierarchy and attribute.
                    _child.Checked = _refreshChecked ? Checked : _item.Selected;

                    _children.Add(_child);

                    yield return _child;
                }

                foreach (DestinationAttributeItem _attributeItem in _destinationDimension.AttributeItems) {
                    DestinationAttributeItem _item = _attributeItem;
                    DimensionsTreeNode _child = new DimensionsTreeNode();

                    _child.CanCheck = true;
                    _child.CanEdit = false;
                    _child.CanExpand = false;
                    _child.Object = _item;
                    _child.Text = _item.Caption;
                    _child.Parent = this;

                    _child.Checked = _refreshChecked ? Checked : _item.Selected;

                    _children.Add(_child);

                    yield return _child;
                }
            } else if (Object is DestinationHierarchyItem) {
                DestinationHierarchyItem _destinationHierarchy = (DestinationHierarchyItem)Object;

                // Same rule as for dimensions, applied to the hierarchy's level items.
                bool _refreshChecked = _destinationHierarchy.Items == null || _destinationHierarchy.Items.Count == 0;

                _destinationHierarchy.ItemsCreate();

                foreach (DestinationLevelItem _levelItem in _destinationHierarchy.Items) {
                    DestinationLevelItem _item = _levelItem;
                    DimensionsTreeNode _child = new DimensionsTreeNode();

                    _child.CanCheck = true;
                    _child.CanEdit = false;
                    _child.CanExpand = false;
                    _child.Object = _item;
                    _child.Text = _item.Name;
                    _child.Parent = this;

                    _child.Checked = _refreshChecked ? Checked : _item.Selected;

                    _children.Add(_child);

                    yield return _child;
                }
            }
        }

        #endregion

        #region Public Properties

        public bool CanCheck {
            get { return _canCheck; }
            set { _canCheck = value; }
        }

        public bool CanEdit {
            get { return _canEdit; }
            set { _canEdit = value; }
        }

        public bool CanExpand {
            get { return _canExpand; }
            set { _canExpand = value; }
        }

        /// <summary>
        /// The state lives in Object.Selected, so Object must be set before this property is read
        /// or written.
        /// </summary>
        public bool Checked {
            get { return Object.Selected; }
            set {
                // This early return ends the recursion between parents and children once a node
                // already holds the value.
                if (Object.Selected == value) {
                    return;
                }

                DimensionsTreeNode _parent = Parent;

                // Assigns and tests in one step. On true, each ancestor's object is selected
                // directly without running its setter, so its other children keep their state.
                if ((Object.Selected = value)) {
                    while (_parent != null) {
                        _parent.Object.Selected = true;

                        _parent = _parent.Parent;
                    }
                } else {
                    // On false, a checked parent is unchecked only when none of its children stays
                    // checked, and that call recurses upward. For example, clearing the last
                    // checked level clears its hierarchy, and then the dimension if nothing else
                    // under it is checked.
                    if (Parent != null && Parent.Checked) {
                        bool _найден = false;

                        // The copy makes the parent's children fully enumerated before the scan,
                        // since Children may return a lazy iterator.
                        foreach (DimensionsTreeNode _node in new List<DimensionsTreeNode>(Parent.Children)) {
                            if (_node.Checked) {
                                _найден = true;

                                break;
                            }
                        }

                        if (!_найден) {
                            Parent.Checked = false;
                        }
                    }
                }

                // Only children already built receive the new state. Children built later pick it
                // up through _refreshChecked or through their items' Selected flags.
                if (_children != null) {
                    foreach (DimensionsTreeNode _child in _children) {
                        _child.Checked = Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the built list when present; otherwise it returns a new ChildrenGet iterator.
        /// </summary>
        public IEnumerable<DimensionsTreeNode> Children {
            get {
                IEnumerable<DimensionsTreeNode> _children = this._children;

                if (_children != null) {
                    return _children;
                }

                return ChildrenGet();
            }
        }

        public Image Image {
            get {
                int _index = GetImageIndex();

                // -1 means no icon applies, which is shown as a null image.
                if (_index == -1) {
                    return null;
                }

                DevExpress.Utils.Images _images = DimensionsTree.ImageCollectionGet().Images;

                return _images[_index];
            }
        }

        /// <summary>
        /// The mapping is: Regular dimension 5, Time dimension 3, hierarchy 6, key attribute 8,
        /// parent-child attribute 7, regular attribute 9, level 10 plus its LevelIndex, and
        /// anything else -1.
        /// </summary>
        private int GetImageIndex() {
            if ((Object) is DestinationDimensionItem) {
                DestinationDimensionItem _destination = (DestinationDimensionItem)(Object);

                switch (_destination.SourceDimension.Type) {
                    case Microsoft.AnalysisServices.DimensionType.Regular:
                        return 5;
                    case Microsoft.AnalysisServices.DimensionType.Time:
                        return 3;
                }
            }

            if ((Object) is DestinationHierarchyItem) {
                return 6;
            }

            if ((Object) is DestinationAttributeItem) {
                DestinationAttributeItem _destination = (DestinationAttributeItem)(Object);

                switch (_destination.SourceAttribute.Type) {
                    case AttributeType.atKey:
                        return 8;
                    case AttributeType.atParentChild:
                        return 7;
                    case AttributeType.atRegular:
                        return 9;
                }
            }

            if ((Object) is DestinationLevelItem) {
                DestinationLevelItem _destination = (DestinationLevelItem)(Object);

                // Level indexes above 9 share the last icon, so LevelIndex 12 gives 19 while
                // LevelIndex 3 gives 13.
                if (_destination.SourceLevel.LevelIndex > 9) {
                    return 9 + 10;
                }
                return _destination.SourceLevel.LevelIndex + 10;
            }

            return -1;
        }

        public DestinationObjectBase Object {
            get { return _object; }
            set { _object = value; }
        }

        public DimensionsTreeNode Parent {
            get { return _parent; }
            set { _parent = value; }
        }

        public string Text {
            get { return _text; }
            set { _text = value; }
        }

        #endregion
    }
}
