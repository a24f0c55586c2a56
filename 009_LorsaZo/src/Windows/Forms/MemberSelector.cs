/*
 * Turns an OLAP tree into a checkable member picker whose nodes are either elements or sets, where
 * sets group an element's children, with popup-menu and Apps-key actions to select, unselect,
 * regroup, expand and refresh nodes. Slow expands and fetches start with delegate BeginInvoke on
 * pool threads, and those workers apply tree changes back on the UI thread through Control.Invoke.
 * An evaluator delegate collects each job with EndInvoke; when the shared exception field is set,
 * it posts WM_THROW_ASYNC_EXCEPTION so WndProc rethrows the error on the UI thread. While a job
 * runs, mvarBusy makes the input overrides drop user events. ConfigurationGet and ConfigurationSet
 * save and restore the checked tree as XML.
 */
namespace LorsaZo.Windows.Forms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using LorsaZo.Olap.Selector;
    using DevExpress.XtraBars;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using FormsFramework.Utils;
    using FrameworkBase.Exceptions;
    using FrameworkBase.Utils;
    using OlapFormsFramework.Windows.Forms.Editors;
    using OlapFramework.Olap.Metadata;

    public partial class MemberSelector : OlapTree
    {
        /// <summary>
        /// Passed to the evaluator together with the matching delegate, so the reflective EndInvoke
        /// call is looked up on the delegate's own type.
        /// </summary>
        private static readonly Type typeBeforeExpandHandler = typeof(BeforeExpandHandler);
        private static readonly Type typeNodeHandler = typeof(NodeHandler);
        /// <summary>
        /// Key under which EventNodesChanged handlers are stored in the control's Events list;
        /// EventNodesChangedRaise looks them up with the same key.
        /// </summary>
        private static readonly object nodesChangedEvent = new object();

        /// <summary>
        /// Root hierarchy object. DataBind binds its Children collection to the base tree, and its
        /// IsCollapsed decides whether the top level shows sets or elements.
        /// </summary>
        private SelectorHierarchyObject mvarDataSource;
        private PopupMenu popElements;
        /// <summary>
        /// First node that ConfigurationSet finds marked Selected; SetFocusToFirstSelected moves
        /// focus to it or to its nearest non-set ancestor.
        /// </summary>
        private TreeListNode mvarFirstSelected;
        /// <summary>
        /// Read once on the UI thread in the constructor, so worker threads can post messages
        /// without reading the Handle property themselves.
        /// </summary>
        private readonly IntPtr controlHandle;
        private readonly BeforeExpandHandler delegateBeforeExpand;
        private readonly NodeHandler delegateFetchAndSelect;
        private readonly NodeHandler delegateFetchAndCheckElements;
        /// <summary>
        /// Runs on a pool thread, calls EndInvoke for a started job, and reports any stored
        /// exception to the UI thread.
        /// </summary>
        private readonly EvaluatorHandler delegateEvaluator;
        /// <summary>
        /// Node under the pointer at the last mouse-down or double-click, with its HasChildren
        /// value at that moment; WndProc uses both to undo the expand after a background failure.
        /// </summary>
        private TreeListNode mvarActiveNode;
        private bool mvarActiveNodeHasChildren;
        /// <summary>
        /// True while a background job runs; every input override checks it, and each job's cleanup
        /// clears it.
        /// </summary>
        private bool mvarBusy;
        private bool mvarOfflineMode;
        /// <summary>
        /// Shared between threads: a worker's catch block writes it, and WndProc reads it, clears
        /// it and rethrows it on the UI thread.
        /// </summary>
        private Exception exception;
        private PopupMenu popSet;
        /// <summary>
        /// Signalled by each background job when its cleanup runs.
        /// </summary>
        private readonly AutoResetEvent mvarReset = new AutoResetEvent(false);
        /// <summary>
        /// When false, switching OfflineMode off reconciles the whole tree with freshly fetched
        /// members and then sets this back to true.
        /// </summary>
        private bool mvarIsRefreshed = true;
        private bool mvarShowPopupMenu = true;

        /// <summary>
        /// Turns drag off and checkboxes on, then creates the window handle right away so it can be
        /// cached for later cross-thread PostMessage calls. Builds the delegates that the async
        /// paths reuse.
        /// </summary>
        public MemberSelector()
        {
            base.CanDrag = false;
            base.CanCheck = true;
            // Handle is read on the next line, and CreateHandle makes sure it exists before the
            // control is shown.
            this.CreateHandle();
            this.controlHandle = ((Control) this).Handle;
            this.delegateEvaluator = delegate (Delegate aCaller, Type aCallerType, IAsyncResult aResult)
            {
                // Once the handle is gone, for example after disposal, the job's result is not
                // collected and no message is posted.
                if (((Control) this).IsHandleCreated)
                {
                    Thread.CurrentThread.Priority = ThreadPriority.Highest;
                    try
                    {
                        // Calling EndInvoke blocks until the job ends and rethrows any exception
                        // that escaped it, such as the ExceptionInAnotherThread thrown by the
                        // fetch delegates.
                        aCallerType.InvokeMember("EndInvoke", BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, aCaller, new object[] { aResult });
                    }
                    catch (Exception exception)
                    {
                        this.exception = exception;
                    }
                    finally
                    {
                        // The field can also have been set by olapTree_BeforeExpand itself, which
                        // catches its own errors and posts a message. WndProc clears the field
                        // after the first rethrow.
                        if (this.exception != null)
                        {
                            // PostMessage only queues the message, so this pool thread does not
                            // wait for the UI thread to handle it.
                            NativeUtils.PostMessage(this.controlHandle, LorsaZoDefs.WM_THROW_ASYNC_EXCEPTION, IntPtr.Zero, IntPtr.Zero);
                        }
                    }
                }
            };
            this.delegateBeforeExpand = new BeforeExpandHandler(this.olapTree_BeforeExpand);
            // Body of SubtreeSelect, run on a pool thread. All tree work is done inside one
            // Control.Invoke, because tree nodes may only be touched on the UI thread.
            this.delegateFetchAndCheckElements = delegate (TreeListNode node)
            {
                try
                {
                    Thread.CurrentThread.Priority = ThreadPriority.Lowest;
                    Exception invokeException = null;
                    ((Control) this).Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // An element node is first regrouped into sets, with its check state
                            // carried over, and only then is its whole subtree expanded and
                            // checked.
                            if (node.Tag is SelectorElementObject)
                            {
                                this.SubtreeCollapseToSet(node);
                            }
                            // With this flag set, the BeforeExpand events raised by ExpandAll take
                            // the synchronous branch of OlapTreeBeforeExpand instead of each
                            // starting another background job.
                            this.IsHandlingNodesSelection = true;
                            node.ExpandAll();
                            // SubtreeCheck returns true only if at least one node changed, so the
                            // repaint and the checked event happen only when something really
                            // changed.
                            if (this.SubtreeCheck(node.Nodes, true))
                            {
                                ((Control) this).Refresh();
                                this.EventNodeCheckedRaise();
                            }
                        }
                        catch (Exception exception)
                        {
                            // The exception is caught here, because the lambda runs on the UI
                            // thread, and it is rethrown on the worker thread after Invoke
                            // returns. The node's children are cleared so no partly checked
                            // subtree is left behind.
                            invokeException = exception;
                            node.Nodes.Clear();
                        }
                    }));
                    if (invokeException != null)
                    {
                        // Wrapped and rethrown on the worker thread, so the evaluator's EndInvoke
                        // receives it, stores it and posts it to WndProc.
                        throw new ExceptionInAnotherThread(invokeException);
                    }
                }
                finally
                {
                    ((Control) this).Invoke(new MethodInvoker(() => ((Control) this).Cursor = Cursors.Default));
                    // Cleanup runs whether or not the job failed. The cursor is reset on the UI
                    // thread first, and then the busy flag and the selection flag are cleared so
                    // input is accepted again.
                    this.mvarReset.Set();
                    this.mvarBusy = false;
                    this.IsHandlingNodesSelection = false;
                }
            };
            // Body of ExpandToElements; it is started on a pool thread by ExpandToElements.
            this.delegateFetchAndSelect = new NodeHandler(this.FetchAndSelect);
        }

        /// <summary>
        /// Background body for a user-started expand. It calls the base expand logic off the UI
        /// thread and catches errors itself, so its EndInvoke in the evaluator does not throw.
        /// </summary>
        private void olapTree_BeforeExpand(object aSender, BeforeExpandEventArgs aEventArgs)
        {
            try
            {
                // Calls OlapTree's handler directly; going through this class's override would
                // start yet another background job.
                base.OlapTreeBeforeExpand(aSender, aEventArgs);
            }
            catch (Exception exception)
            {
                this.exception = exception;
            }
            finally
            {
                // Invoke needs a live handle, so the cursor reset is skipped when the handle is
                // gone. It is also skipped while a programmatic selection is under way.
                if (!base.IsHandlingNodesSelection && ((Control) this).IsHandleCreated)
                {
                    ((Control) this).Invoke(new MethodInvoker(() => ((Control) this).Cursor = Cursors.Default));
                }
                this.mvarReset.Set();
                this.mvarBusy = false;
                if (this.exception != null)
                {
                    NativeUtils.PostMessage(this.controlHandle, LorsaZoDefs.WM_THROW_ASYNC_EXCEPTION, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Switches a regrouped part of the tree back to element form while keeping the old checked
        /// state level by level. It collects one all-checked flag per level, from aNode up to the
        /// nearest element ancestor or to the root. It then rebuilds that ancestor's children and
        /// applies the flags from the top down.
        /// </summary>
        private void FetchAndSelect(TreeListNode aNode)
        {
            try
            {
                Thread.CurrentThread.Priority = ThreadPriority.Lowest;
                ArrayList checkStates = new ArrayList();
                int levelCount = 1;
                // Climbs through set nodes. Example: aNode is set S under element E. S adds
                // allChecked(S.Nodes), aNode becomes E and levelCount becomes 2; the line below
                // then adds allChecked(E.Nodes), giving [s, e].
                while ((aNode != null) && (aNode.Tag is SelectorSetObject))
                {
                    checkStates.Add(this.NodesAllChecked(aNode.Nodes));
                    aNode = aNode.ParentNode;
                    levelCount++;
                }
                Exception invokeException = null;
                // An element ancestor was found. When the climb ran off the top, the else branch
                // rebuilds the root instead.
                if (aNode != null)
                {
                    checkStates.Add(this.NodesAllChecked(aNode.Nodes));
                    ((Control) this).Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // The node is collapsed and expanded again around the IsCollapsed
                            // change, so it reopens with the element setting.
                            aNode.ExpandedInternal = false;
                            ((SelectorElementObject) aNode.Tag).IsCollapsed = false;
                            aNode.ExpandedInternal = true;
                            bool changed = false;
                            // Continuing the example with levelCount 2 and flags [s, e]: E's new
                            // children get check e and stay expanded, and their children get check
                            // s and stay collapsed.
                            this.SetExpandedStyleForFetchedElements(aNode.Nodes, levelCount, checkStates, ref changed);
                            // Focus moves to the first rebuilt child; it is null when the node has
                            // no children.
                            this.FocusedNode = aNode.FirstNode;
                            if (changed)
                            {
                                ((Control) this).Refresh();
                                this.EventNodeCheckedRaise();
                            }
                        }
                        catch (Exception exception)
                        {
                            invokeException = exception;
                        }
                    }));
                    if (invokeException != null)
                    {
                        throw new ExceptionInAnotherThread(invokeException);
                    }
                }
                else
                {
                    // No element ancestor was found: the flag for the top level is recorded, and
                    // the root is switched from sets to elements before rebinding.
                    checkStates.Add(this.NodesAllChecked(base.Nodes));
                    DataSource.IsCollapsed = false;
                    ((Control) this).Invoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            // DataBind clears IsHandlingNodesSelection when it ends, so the flag
                            // is set again before the check pass expands nodes.
                            this.DataBind();
                            this.IsHandlingNodesSelection = true;
                            bool changed = false;
                            this.SetExpandedStyleForFetchedElements(this.Nodes, levelCount, checkStates, ref changed);
                            // Focus goes to the first top-level node, or to nothing when the
                            // rebound tree is empty.
                            this.FocusedNode = (this.Nodes.Count > 0) ? this.Nodes[0] : null;
                            if (changed)
                            {
                                ((Control) this).Refresh();
                                this.EventNodeCheckedRaise();
                            }
                        }
                        catch (Exception exception)
                        {
                            invokeException = exception;
                        }
                    }));
                    if (invokeException != null)
                    {
                        throw new ExceptionInAnotherThread(invokeException);
                    }
                }
            }
            finally
            {
                ((Control) this).Invoke(new MethodInvoker(() =>
                {
                    ((Control) this).Cursor = Cursors.Default;
                    // Closes the BeginUpdate that ExpandToElements opened before starting this
                    // job, even if the job failed.
                    this.EndUpdate();
                }));
                this.mvarReset.Set();
                this.mvarBusy = false;
                base.IsHandlingNodesSelection = false;
            }
        }

        /// <summary>
        /// Sets every direct child of aParent, or every top-level node when aParent is null, to
        /// aValue. Nodes that already match or have CanCheck false are skipped. The repaint and
        /// checked event happen once, and only if some node changed.
        /// </summary>
        private void ChildNodesCheck(TreeListNode aParent, bool aValue)
        {
            bool changed = false;
            TreeListNodes nodes = (aParent != null) ? aParent.Nodes : base.Nodes;
            foreach (TreeListNode node in nodes)
            {
                // XOR is true only when the current check differs from aValue. For example, a
                // checked node with aValue false gives true, so that node is unchecked.
                if ((((bool) node.GetValue("Check")) ^ aValue) && (node.Tag as OlapMetadataObjectBase).CanCheck)
                {
                    base.NodeCheck(node, aValue);
                    changed = true;
                }
            }
            if (changed)
            {
                ((Control) this).Refresh();
                base.EventNodeCheckedRaise();
            }
        }

        /// <summary>
        /// Checks or unchecks the owner of aNodes and then recurses into each child's Nodes, so the
        /// whole subtree is covered; leaves are handled through their own empty collection. It
        /// expects a collection that belongs to a node, since ParentNode is used without a null
        /// test. It returns true if any node changed.
        /// </summary>
        private bool SubtreeCheck(TreeListNodes aNodes, bool aValue)
        {
            bool flag = false;
            bool parentChecked = (bool) aNodes.ParentNode.GetValue("Check");
            if ((parentChecked ^ aValue) && (aNodes.ParentNode.Tag as OlapMetadataObjectBase).CanCheck)
            {
                base.NodeCheck(aNodes.ParentNode, aValue);
                flag = true;
            }
            foreach (TreeListNode node in aNodes)
            {
                if (this.SubtreeCheck(node.Nodes, aValue))
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// Regroups an element's children into sets without a background fetch. It records whether
        /// all current children were checked, flips IsCollapsed between a collapse and an expand,
        /// and checks all the new set children when all the old children had been checked.
        /// </summary>
        private void SubtreeCollapseToSet(TreeListNode aNode)
        {
            try
            {
                this.BeginUpdate();
                bool allChecked = this.NodesAllChecked(aNode.Nodes);
                // Makes the expand below run the synchronous branch of OlapTreeBeforeExpand.
                base.IsHandlingNodesSelection = true;
                aNode.Expanded = false;
                ((SelectorElementObject) aNode.Tag).IsCollapsed = true;
                aNode.Expanded = true;
                if (allChecked)
                {
                    this.ChildNodesCheck(aNode, true);
                }
                base.IsHandlingNodesSelection = false;
            }
            finally
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Prepares the UI on the UI thread and then starts FetchAndSelect in the background.
        /// Painting stays suspended until FetchAndSelect calls EndUpdate in its cleanup.
        /// </summary>
        private void ExpandToElements(TreeListNode aNode)
        {
            ((Control) this).Cursor = Cursors.WaitCursor;
            this.BeginUpdate();
            base.IsHandlingNodesSelection = true;
            this.mvarBusy = true;
            // Lets pending messages, such as the cursor change, be handled before the job starts.
            Application.DoEvents();
            // The inner BeginInvoke starts FetchAndSelect, and its IAsyncResult goes to the
            // evaluator. The evaluator runs on another pool thread and blocks in EndInvoke until
            // the fetch ends.
            this.delegateEvaluator.BeginInvoke(this.delegateFetchAndSelect, typeNodeHandler, this.delegateFetchAndSelect.BeginInvoke(aNode, null, null), null, null);
        }

        /// <summary>
        /// Applies the per-level check flags from FetchAndSelect. aIndex counts the levels still to
        /// handle and reads the list from its end, so the first level down gets the flag of the
        /// highest ancestor. Every level except the last is left expanded.
        /// </summary>
        private void SetExpandedStyleForFetchedElements(TreeListNodes aNodes, int aIndex, ArrayList aCheckStates, ref bool aChanged)
        {
            // The deepest level has been handled, or the list was empty.
            if (aIndex == 0)
            {
                return;
            }
            bool flag2 = (bool) aCheckStates[--aIndex];
            // The level that uses checkStates[0] is the deepest one and stays collapsed.
            bool expanded = aIndex != 0;
            foreach (TreeListNode node in aNodes)
            {
                node.ExpandedInternal = expanded;
                if ((((bool) node.GetValue("Check")) ^ flag2) && (node.Tag as OlapMetadataObjectBase).CanCheck)
                {
                    base.NodeCheck(node, flag2);
                    aChanged = true;
                }
                this.SetExpandedStyleForFetchedElements(node.Nodes, aIndex, aCheckStates, ref aChanged);
            }
        }

        /// <summary>
        /// Starts FetchAndCheckElements on a pool thread, with the evaluator waiting on it, so that
        /// the possibly slow expand of the subtree does not block the UI.
        /// </summary>
        private void SubtreeSelect(TreeListNode aNode)
        {
            ((Control) this).Cursor = Cursors.WaitCursor;
            base.IsHandlingNodesSelection = true;
            this.mvarBusy = true;
            Application.DoEvents();
            this.delegateEvaluator.BeginInvoke(this.delegateFetchAndCheckElements, typeNodeHandler, this.delegateFetchAndCheckElements.BeginInvoke(aNode, null, null), null, null);
        }

        /// <summary>
        /// Runs synchronously, because unchecking only touches nodes that are already loaded.
        /// </summary>
        private void SubtreeUnselect(TreeListNodes aNodes)
        {
            if (this.SubtreeCheck(aNodes, false))
            {
                ((Control) this).Refresh();
                base.EventNodeCheckedRaise();
            }
        }

        /// <summary>
        /// Brings a node's children in line with a fresh fetch. It returns at once if the children
        /// were never fetched or are not an element collection. With aRecursive, the existing
        /// children are reconciled before the node itself. Members that are gone are removed and
        /// added to aMissing.
        /// </summary>
        private void FetchAndCheckUncheckNewElements(TreeListNode aNode, bool aRecursive, List<TreeListNode> aMissing)
        {
            OlapMetadataObjectBase data = (OlapMetadataObjectBase) aNode.Tag;
            if (!data.IsChildrenFetched)
            {
                return;
            }
            SelectorElementCollection children = data.Children as SelectorElementCollection;
            if (children == null)
            {
                return;
            }
            if (aRecursive)
            {
                foreach (TreeListNode child in aNode.Nodes)
                {
                    this.FetchAndCheckUncheckNewElements(child, true, aMissing);
                }
            }
            this.BeginUpdate();
            try
            {
                // A position counts as unchanged only when its Tag is the same object as the
                // refetched entry. Otherwise a new unchecked node is inserted there, and any
                // duplicates are sorted out by the loop below.
                children.Fetch(true);
                int index = 0;
                foreach (DictionaryEntry entry in (IEnumerable) children)
                {
                    if ((index >= aNode.Nodes.Count) || !ReferenceEquals(aNode.Nodes[index].Tag, entry.Value))
                    {
                        OlapMetadataObjectBase tag = (OlapMetadataObjectBase) entry.Value;
                        TreeListNode node = this.AppendNode(new object[] { tag.Caption, tag.ID, false }, aNode, tag.ImageIndex, tag.ImageIndex, 0);
                        node.HasChildren = tag.EstimatedChildrenCount != 0;
                        node.Tag = tag;
                        base.SetNodeIndex(node, index);
                    }
                    index++;
                }
                // Example: old [A,B,C], fetched [A,C,D]. The pass above gives [A,C',D',B,C]. The
                // last node C matches C', so C' is removed and C takes its place: [A,C,D',B]. B
                // has no match, so it is removed and reported, which leaves [A,C,D'] with C
                // keeping its check state.
                while (index < aNode.Nodes.Count)
                {
                    TreeListNode node2 = aNode.Nodes[aNode.Nodes.Count - 1];
                    bool flag = false;
                    for (int i = 0; i < (aNode.Nodes.Count - 1); i++)
                    {
                        if (ReferenceEquals(aNode.Nodes[i].Tag, node2.Tag))
                        {
                            aNode.Nodes.RemoveAt(i);
                            base.SetNodeIndex(node2, i);
                            flag = true;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        aNode.Nodes.RemoveAt(aNode.Nodes.Count - 1);
                        aMissing.Add(node2);
                    }
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Switches the whole top level between sets (true) and elements (false) by rebinding, and
        /// checks all new top-level nodes if all the old ones were checked.
        /// </summary>
        private void NodesSetExpandedStyle(bool aCollapsed)
        {
            bool allChecked = this.NodesAllChecked(base.Nodes);
            DataSource.IsCollapsed = aCollapsed;
            this.DataBind();
            if (allChecked)
            {
                this.ChildNodesCheck(null, true);
            }
        }

        /// <summary>
        /// Lists each missing member as "Caption (ID)" on its own line and shows the list as the
        /// details of a message box.
        /// </summary>
        private void MissingNodesShow(List<TreeListNode> aNodes)
        {
            StringBuilder builder = new StringBuilder();
            foreach (TreeListNode node in aNodes)
            {
                if (node.Tag is OlapMetadataObjectBase)
                {
                    builder.Append(((OlapMetadataObjectBase) node.Tag).Caption);
                    builder.Append(" (");
                    builder.Append(((OlapMetadataObjectBase) node.Tag).ID);
                    builder.AppendLine(")");
                }
            }
            FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, ResourceUtils.StringGet("MemberSelector_MSG_ElementsMissing", base.ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, builder.ToString());
        }

        private BarItemLink MenuItemAdd(string aKey, string aResourceID, PopupMenu aParent)
        {
            return aParent.AddItem(base.MenuItemGet(aKey, aResourceID));
        }

        /// <summary>
        /// Builds XML for each node in aNodes and keeps only the non-null results.
        /// </summary>
        private ArrayList NodesConfigurationCreate(TreeListNodes aNodes, XmlNode aNode)
        {
            ArrayList list = new ArrayList(aNodes.Count);
            foreach (TreeListNode current in aNodes)
            {
                XmlNode node = this.NodeConfigurationCreate(current, aNode);
                if (node != null)
                {
                    list.Add(node);
                }
            }
            return list;
        }

        /// <summary>
        /// Works depth-first, building the child XML first. A node produces XML only when it is
        /// checked or has a descendant that produced XML, so branches with nothing checked are left
        /// out. Element nodes get element XML; any other node is treated as a set.
        /// </summary>
        private XmlNode NodeConfigurationCreate(TreeListNode aNode, XmlNode aParentNode)
        {
            TreeListNodes nodes = aNode.Nodes;
            ArrayList list = this.NodesConfigurationCreate(nodes, aParentNode);
            bool flag = (bool) aNode.GetValue("Check");
            if (flag || (list.Count > 0))
            {
                XmlNode result;
                if (aNode.Tag is SelectorElementObject)
                {
                    SelectorElementObject objectValue = (SelectorElementObject) aNode.Tag;
                    result = LorsaZo.Windows.Forms.ReportDesigner.OlapConfiguratorBase.ElementConfigurationCreate(aParentNode, objectValue.Level, objectValue.ID, objectValue.Caption, objectValue.MemberType, aNode.HasChildren, flag);
                }
                else
                {
                    SelectorSetObject tag = (SelectorSetObject) aNode.Tag;
                    result = LorsaZo.Windows.Forms.ReportDesigner.OlapConfiguratorBase.SetConfigurationCreate(aParentNode, tag.ID, tag.Caption, aNode.HasChildren, flag, this.mvarOfflineMode);
                }
                foreach (XmlNode newChild in list)
                {
                    result.AppendChild(newChild);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Matches configuration entries to nodes by ID, moving forward only: after a match the
        /// search resumes past that node. For example, with nodes [a,b,c] and entries [c,a], c
        /// matches index 2, and a is then skipped because the search starts at 3.
        /// </summary>
        private void NodesConfigurationSet(TreeListNodes aNodes, IEnumerable aConfigurationNodes)
        {
            int count = aNodes.Count;
            int index = 0;
            foreach (XmlNode node in aConfigurationNodes)
            {
                // Set entries are keyed by LevelID and element entries by MemberID, and both are
                // compared with the node's ID column.
                string str = XmlUtils.AttributeStringGet(node, (node.Name == "Set") ? "LevelID" : "MemberID", string.Empty);
                for (int i = index; i < count; i++)
                {
                    TreeListNode node2 = aNodes[i];
                    if (node2.GetValue("ID").Equals(str))
                    {
                        this.NodeConfigurationSet(node2, node);
                        index = i + 1;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one entry: Selected defaults to true when the attribute is missing. When the
        /// entry has children, the node is expanded with the matching element or set setting and
        /// the children are applied recursively.
        /// </summary>
        private void NodeConfigurationSet(TreeListNode aNode, XmlNode aConfigurationNode)
        {
            bool flag = XmlUtils.AttributeBoolGet(aConfigurationNode, "Selected", true);
            if (flag && (this.mvarFirstSelected == null))
            {
                this.mvarFirstSelected = aNode;
            }
            if ((((bool) aNode.GetValue("Check")) ^ flag) && (aNode.Tag as OlapMetadataObjectBase).CanCheck)
            {
                base.NodeCheck(aNode, flag);
            }
            if (aConfigurationNode.HasChildNodes)
            {
                // The first child entry decides the view: when it is a Set, the element is marked
                // collapsed so that it reopens showing sets.
                if ((aConfigurationNode.ChildNodes.Item(0).Name == "Set") && (aNode.Tag is SelectorElementObject))
                {
                    ((SelectorElementObject) aNode.Tag).IsCollapsed = true;
                }
                // The flag makes the expand fetch synchronously, so the child nodes exist before
                // the recursive call.
                base.IsHandlingNodesSelection = true;
                aNode.ExpandedInternal = false;
                aNode.ExpandedInternal = true;
                base.IsHandlingNodesSelection = false;
                this.NodesConfigurationSet(aNode.Nodes, aConfigurationNode.ChildNodes);
            }
        }

        /// <summary>
        /// Set nodes get the set menu and element nodes get the element menu. The sibling select
        /// and unselect actions follow CanCheck of the focused element.
        /// </summary>
        private void PopupMenuShow(Point aPopupPoint)
        {
            SelectorElementObject tag = base.FocusedNode.Tag as SelectorElementObject;
            if (tag == null)
            {
                this.PopupMenuSetGet().ShowPopup(BarManager, aPopupPoint);
                return;
            }
            if (this.PopupMenuElementsGet() == null)
            {
                return;
            }
            base.Actions["SubtreeSiblingSelect"].Enabled = base.Actions["SubtreeSiblingUnselect"].Enabled = tag.CanCheck;
            this.PopupMenuElementsGet().ShowPopup(BarManager, aPopupPoint);
        }

        /// <summary>
        /// When the base has no bar manager yet, one is created for the form that contains this
        /// control and stored in the base, so later calls reuse it.
        /// </summary>
        public override DevExpress.XtraBars.BarManager BarManager
        {
            get
            {
                DevExpress.XtraBars.BarManager manager = base.BarManager;
                if (manager == null)
                {
                    DevExpress.XtraBars.BarManager manager2 = new DevExpress.XtraBars.BarManager();
                    manager2.Form = ((Control) this).FindForm();
                    manager = base.BarManager = manager2;
                }
                return manager;
            }
        }

        /// <summary>
        /// Builds the element menu on first use. On every call it updates the enabled and visible
        /// state from the focused element: subtree select needs CanChildrenSelect, the regroup and
        /// refresh items need children, and the refresh items show only in offline mode.
        /// </summary>
        private PopupMenu PopupMenuElementsGet()
        {
            if (this.popElements == null)
            {
                this.popElements = new PopupMenu(BarManager);
                this.MenuItemAdd("SiblingCollapseToSet", "MemberSelector_Menu_CollapseSiblingsToSet", this.popElements);
                this.MenuItemAdd("SubtreeCollapseToSet", "MemberSelector_Menu_CollapseSubtreeToSet", this.popElements);
                this.MenuItemAdd("ExpandToElements", "MemberSelector_Menu_ExpandSubtreeToElements", this.popElements);
                this.MenuItemAdd("SubtreeSiblingSelect", "MemberSelector_Menu_SelectSiblings", this.popElements).BeginGroup = true;
                this.MenuItemAdd("SubtreeSelect", "MemberSelector_Menu_SelectSubtree", this.popElements);
                this.MenuItemAdd("SubtreeSiblingUnselect", "MemberSelector_Menu_UnselectSiblings", this.popElements);
                this.MenuItemAdd("SubtreeUnselect", "MemberSelector_Menu_UnselectSubtree", this.popElements);
                this.MenuItemAdd("ChildrenRefresh", "MemberSelector_Menu_ChildrenRefresh", this.popElements).BeginGroup = true;
                this.MenuItemAdd("SubtreeRefresh", "MemberSelector_Menu_SubtreeRefresh", this.popElements);
            }
            SelectorElementObject tag = (SelectorElementObject) base.FocusedNode.Tag;
            bool flag = tag.CanChildrenSelect;
            base.Actions.Enable("SubtreeSelect", flag);
            base.Actions.Enable("SubtreeUnselect", flag);
            bool flag2 = (tag.EstimatedChildrenCount != 0);
            base.Actions.Enable("SubtreeCollapseToSet", flag2);
            base.Actions.Enable("ExpandToElements", flag2);
            base.Actions.Enable("ChildrenRefresh", flag2);
            base.Actions.Enable("SubtreeRefresh", flag2);
            base.Actions.Visible("ChildrenRefresh", this.mvarOfflineMode);
            base.Actions.Visible("SubtreeRefresh", this.mvarOfflineMode);
            // A collapsed element offers expand instead of regroup, and its refresh items are
            // disabled.
            if (tag.IsCollapsed)
            {
                base.Actions.Visible("SubtreeCollapseToSet", false);
                base.Actions.Visible("ExpandToElements", true);
                base.Actions.Enable("ChildrenRefresh", false);
                base.Actions.Enable("SubtreeRefresh", false);
            }
            else
            {
                base.Actions.Visible("SubtreeCollapseToSet", true);
                base.Actions.Visible("ExpandToElements", false);
            }
            return this.popElements;
        }

        private PopupMenu PopupMenuSetGet()
        {
            if (this.popSet == null)
            {
                this.popSet = new PopupMenu(BarManager);
                this.MenuItemAdd("SetExpandToElements", "MemberSelector_Menu_ShowElements", this.popSet);
                this.MenuItemAdd("SubtreeSelect", "MemberSelector_Menu_SelectSubtree", this.popSet).BeginGroup = true;
                this.MenuItemAdd("SubtreeUnselect", "MemberSelector_Menu_UnselectSubtree", this.popSet);
            }
            bool flag = ((SelectorSetObject) base.FocusedNode.Tag).CanChildrenSelect;
            base.Actions.Enable("SubtreeSelect", flag);
            base.Actions.Enable("SubtreeUnselect", flag);
            return this.popSet;
        }

        /// <summary>
        /// Runs the menu action named by aKey against the focused node; a null key or an unknown
        /// key does nothing.
        /// </summary>
        protected override void ActionPerform(object aKey, object aState)
        {
            string key = (string) aKey;
            if (key == null)
            {
                return;
            }
            switch (key)
            {
                case "SubtreeSiblingSelect":
                    this.ChildNodesCheck(base.FocusedNode.ParentNode, true);
                    return;

                case "SubtreeSiblingUnselect":
                    this.ChildNodesCheck(base.FocusedNode.ParentNode, false);
                    return;

                case "SubtreeSelect":
                    // The flag is cleared as soon as SubtreeSelect returns, before the background
                    // job runs; the job sets it again on the UI thread before it expands anything.
                    base.IsHandlingNodesSelection = true;
                    this.SubtreeSelect(base.FocusedNode);
                    base.IsHandlingNodesSelection = false;
                    return;

                case "SubtreeUnselect":
                    base.IsHandlingNodesSelection = true;
                    this.SubtreeUnselect(base.FocusedNode.Nodes);
                    base.IsHandlingNodesSelection = false;
                    return;

                case "SubtreeCollapseToSet":
                    this.SubtreeCollapseToSet(base.FocusedNode);
                    this.EventNodesChangedRaise();
                    return;

                // At the top level the whole root is regrouped. Otherwise the parent is regrouped,
                // and focus moves to the parent's new first child because the old focused node may
                // no longer be shown.
                case "SiblingCollapseToSet":
                    if (base.FocusedNode.ParentNode == null)
                    {
                        this.NodesSetExpandedStyle(true);
                    }
                    else
                    {
                        TreeListNode parentNode = base.FocusedNode.ParentNode;
                        this.SubtreeCollapseToSet(parentNode);
                        if (parentNode.FirstNode != null)
                        {
                            base.FocusedNode = parentNode.FirstNode;
                        }
                    }
                    this.EventNodesChangedRaise();
                    return;

                // Climbs from the focused set's parent through set nodes until it reaches an
                // element or a top-level node; FetchAndSelect then climbs further if that node is
                // a set.
                case "SetExpandToElements":
                    {
                        TreeListNode node = base.FocusedNode.ParentNode;
                        if (node == null)
                        {
                            this.NodesSetExpandedStyle(false);
                        }
                        else
                        {
                            while ((node != null) && (node.ParentNode != null) && (node.Tag is SelectorSetObject))
                            {
                                node = node.ParentNode;
                            }
                            this.ExpandToElements(node);
                        }
                        // For the background paths, this event fires right after the job starts,
                        // not when it finishes.
                        this.EventNodesChangedRaise();
                        return;
                    }

                case "ExpandToElements":
                    this.ExpandToElements(base.FocusedNode);
                    this.EventNodesChangedRaise();
                    return;

                // Refreshes only the focused node's direct children, then reports members that no
                // longer exist.
                case "ChildrenRefresh":
                    {
                        List<TreeListNode> list = new List<TreeListNode>();
                        ((Control) this).Cursor = Cursors.WaitCursor;
                        try
                        {
                            this.FetchAndCheckUncheckNewElements(base.FocusedNode, false, list);
                        }
                        finally
                        {
                            ((Control) this).Cursor = Cursors.Default;
                        }
                        if (list.Count > 0)
                        {
                            this.MissingNodesShow(list);
                        }
                        return;
                    }

                // Same as ChildrenRefresh, but it also reconciles every fetched descendant first.
                case "SubtreeRefresh":
                    {
                        List<TreeListNode> list = new List<TreeListNode>();
                        ((Control) this).Cursor = Cursors.WaitCursor;
                        try
                        {
                            this.FetchAndCheckUncheckNewElements(base.FocusedNode, true, list);
                        }
                        finally
                        {
                            ((Control) this).Cursor = Cursors.Default;
                        }
                        if (list.Count > 0)
                        {
                            this.MissingNodesShow(list);
                        }
                        return;
                    }
            }
        }

        /// <summary>
        /// Disposes the popup menus only if they were ever built; base disposal runs even if one of
        /// those calls throws.
        /// </summary>
        protected override void Dispose(bool aDisposing)
        {
            try
            {
                if (aDisposing)
                {
                    if (this.popElements != null)
                    {
                        this.popElements.Dispose();
                    }
                    if (this.popSet != null)
                    {
                        this.popSet.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(aDisposing);
            }
        }

        /// <summary>
        /// Fires only when checking is enabled and a handler is registered, and passes the current
        /// count of selected nodes.
        /// </summary>
        protected void EventNodesChangedRaise()
        {
            if (base.CanCheck && (base.Events[nodesChangedEvent] != null))
            {
                ((EventHandlerNodesChanged) base.Events[nodesChangedEvent]).Invoke(this, base.SelectedCountGet());
            }
        }

        /// <summary>
        /// During programmatic selection, the expand runs right away on the UI thread with a wait
        /// cursor, and the old cursor is restored afterwards. For a user expand, the work is
        /// started in the background and the method returns at once.
        /// </summary>
        protected override void OlapTreeBeforeExpand(object aSender, BeforeExpandEventArgs aEventArgs)
        {
            if (base.IsHandlingNodesSelection)
            {
                Cursor cursor = ((Control) this).Cursor;
                ((Control) this).Cursor = Cursors.WaitCursor;
                try
                {
                    base.OlapTreeBeforeExpand(aSender, aEventArgs);
                }
                finally
                {
                    ((Control) this).Cursor = cursor;
                }
                return;
            }
            ((Control) this).Cursor = Cursors.WaitCursor;
            this.mvarBusy = true;
            Application.DoEvents();
            // The expand job and the evaluator that waits for it each run on their own pool
            // thread.
            IAsyncResult result = this.delegateBeforeExpand.BeginInvoke(aSender, aEventArgs, null, null);
            this.delegateEvaluator.BeginInvoke(this.delegateBeforeExpand, typeBeforeExpandHandler, result, null, null);
        }

        /// <summary>
        /// This override and the input overrides below drop their events while mvarBusy is set, so
        /// the user cannot change the tree during a background job.
        /// </summary>
        protected override void OnClick(EventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnClick(aEventArgs);
            }
        }

        protected override void OnDoubleClick(EventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnDoubleClick(aEventArgs);
            }
        }

        protected override void OnGotCapture()
        {
            if (!this.mvarBusy)
            {
                base.OnGotCapture();
            }
        }

        protected override void OnGotFocus(EventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnGotFocus(aEventArgs);
            }
        }

        protected override void OnKeyDown(KeyEventArgs aEventArgs)
        {
            if (this.mvarBusy)
            {
                return;
            }
            base.OnKeyDown(aEventArgs);
            // The Apps key opens the context menu at the control's top-left corner, as long as
            // menus are enabled and a node has focus.
            if ((aEventArgs.KeyData == Keys.Apps) && this.mvarShowPopupMenu && (base.FocusedNode != null))
            {
                this.PopupMenuShow(((Control) this).PointToScreen(new Point(0, 0)));
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnKeyPress(aEventArgs);
            }
        }

        protected override void OnKeyUp(KeyEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnKeyUp(aEventArgs);
            }
        }

        protected override void OnMouseClick(MouseEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnMouseClick(aEventArgs);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                // Records the node under the pointer before the base handler may start an expand,
                // so WndProc can collapse it and restore HasChildren if the expand fails.
                this.mvarActiveNode = base.NodeGet(new Point(aEventArgs.X, aEventArgs.Y));
                this.mvarActiveNodeHasChildren = (this.mvarActiveNode != null) && this.mvarActiveNode.HasChildren;
                base.OnMouseDoubleClick(aEventArgs);
            }
        }

        protected override void OnMouseDown(MouseEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                this.mvarActiveNode = base.NodeGet(new Point(aEventArgs.X, aEventArgs.Y), true);
                this.mvarActiveNodeHasChildren = (this.mvarActiveNode != null) && this.mvarActiveNode.HasChildren;
                base.OnMouseDown(aEventArgs);
            }
        }

        protected override void OnMouseEnter(EventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnMouseEnter(aEventArgs);
            }
        }

        protected override void OnMouseHover(EventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnMouseHover(aEventArgs);
            }
        }

        protected override void OnMouseLeave(EventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnMouseLeave(aEventArgs);
            }
        }

        protected override void OnMouseMove(MouseEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnMouseMove(aEventArgs);
            }
        }

        protected override void OnMouseUp(MouseEventArgs aEventArgs)
        {
            if (this.mvarBusy)
            {
                return;
            }
            base.OnMouseUp(aEventArgs);
            // A right-button release opens the context menu at the pointer position, converted to
            // screen coordinates.
            if ((aEventArgs.Button == MouseButtons.Right) && this.mvarShowPopupMenu && (base.FocusedNode != null))
            {
                Point popupPoint = ((Control) this).PointToScreen(new Point(aEventArgs.X, aEventArgs.Y));
                this.PopupMenuShow(popupPoint);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnMouseWheel(aEventArgs);
            }
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs aEventArgs)
        {
            if (!this.mvarBusy)
            {
                base.OnPreviewKeyDown(aEventArgs);
            }
        }

        /// <summary>
        /// On the async-exception message, the node recorded at the last click is collapsed and its
        /// HasChildren restored. Then the stored exception is cleared and thrown here on the UI
        /// thread, so the base handler does not see that message; with no stored exception the
        /// message goes on to the base.
        /// </summary>
        protected override void WndProc(ref Message aMessage)
        {
            if (aMessage.Msg == LorsaZoDefs.WM_THROW_ASYNC_EXCEPTION)
            {
                if (this.mvarActiveNode != null)
                {
                    this.mvarActiveNode.HasChildren = this.mvarActiveNodeHasChildren;
                    this.mvarActiveNode.Expanded = false;
                    this.mvarActiveNode = null;
                }
                if (this.exception != null)
                {
                    Exception exception = this.exception;
                    this.exception = null;
                    throw new ExceptionInAnotherThread(exception);
                }
            }
            base.WndProc(ref aMessage);
        }

        /// <summary>
        /// aNode.FirstChild holds the saved node list. If all its children are Set entries, or it
        /// has none, the top level shows sets. In offline mode the members come from the XML itself
        /// instead of a server fetch. After rebinding, the saved checks are applied and
        /// mvarFirstSelected is reset so it records the first selected node of this configuration.
        /// </summary>
        public void ConfigurationSet(XmlNode aNode)
        {
            bool flag = true;
            foreach (XmlNode child in aNode.FirstChild.ChildNodes)
            {
                if (child.Name != "Set")
                {
                    flag = false;
                    break;
                }
            }
            if (DataSource.IsCollapsed != flag)
            {
                DataSource.IsCollapsed = flag;
            }
            XmlNode node = XmlUtils.ChildNodeFind(aNode, "Selection");
            if (node != null)
            {
                this.mvarOfflineMode = XmlUtils.AttributeBoolGet(node, "OfflineMode", false);
                if (this.mvarOfflineMode)
                {
                    DataSource.Children.Fetch(aNode.FirstChild);
                    DataSource.Children.LevelNumbersSetRecursive(0, null);
                }
            }
            this.DataBind();
            this.mvarFirstSelected = null;
            this.NodesConfigurationSet(base.Nodes, aNode.FirstChild.ChildNodes);
            ((Control) this).Refresh();
            base.EventNodeCheckedRaise();
        }

        /// <summary>
        /// Appends the XML for all checked branches to aParentNode and returns that same node.
        /// </summary>
        public XmlNode ConfigurationGet(XmlNode aParentNode)
        {
            foreach (XmlNode newChild in this.NodesConfigurationCreate(base.Nodes, aParentNode))
            {
                aParentNode.AppendChild(newChild);
            }
            return aParentNode;
        }

        /// <summary>
        /// Fetches the root's children only if they were not fetched yet, and binds with the flag
        /// set so expands during binding stay synchronous. Listeners are then told that the nodes
        /// changed.
        /// </summary>
        public override void DataBind()
        {
            base.IsHandlingNodesSelection = true;
            if (!DataSource.Children.IsFetched)
            {
                DataSource.Children.Fetch();
            }
            base.DataSource = DataSource.Children;
            base.DataBind();
            base.IsHandlingNodesSelection = false;
            this.EventNodesChangedRaise();
        }

        public void SetFocusToFirstSelected()
        {
            if (this.mvarFirstSelected != null)
            {
                TreeListNode firstSelected = this.mvarFirstSelected;
                // Focus goes to the nearest ancestor that is not a set, or to a top-level set,
                // because set nodes only group an element's children.
                while ((firstSelected.ParentNode != null) && (firstSelected.Tag is SelectorSetObject))
                {
                    firstSelected = firstSelected.ParentNode;
                }
                base.FocusedNode = firstSelected;
            }
        }

        /// <summary>
        /// Re-expands, depth-first, every element whose children are already fetched. The flag
        /// keeps these expands from starting background jobs.
        /// </summary>
        public void WhileFetchedElementsExpand(TreeListNode aRoot)
        {
            TreeListNodes nodes = (aRoot != null) ? aRoot.Nodes : base.Nodes;
            foreach (TreeListNode node in nodes)
            {
                SelectorElementObject tag = node.Tag as SelectorElementObject;
                if ((tag != null) && (tag.HasChildren && tag.Children.IsFetched))
                {
                    base.IsHandlingNodesSelection = true;
                    node.Expanded = false;
                    node.Expanded = true;
                    base.IsHandlingNodesSelection = false;
                }
                this.WhileFetchedElementsExpand(node);
            }
        }

        public new SelectorHierarchyObject DataSource
        {
            get
            {
                return this.mvarDataSource;
            }
            set
            {
                this.mvarDataSource = value;
            }
        }

        public bool IsRefreshed
        {
            get
            {
                return this.mvarIsRefreshed;
            }
            set
            {
                this.mvarIsRefreshed = value;
            }
        }

        public bool OfflineMode
        {
            get
            {
                return this.mvarOfflineMode;
            }
            // Setting false while the tree is not yet refreshed reconciles the top level the same
            // way FetchAndCheckUncheckNewElements does for a node, then each top-level subtree,
            // and reports missing members. Any other assignment only stores the value.
            set
            {
                this.mvarOfflineMode = value;
                if (!value && !this.mvarIsRefreshed)
                {
                    ((Control) this).Cursor = Cursors.WaitCursor;
                    List<TreeListNode> list = new List<TreeListNode>();
                    if (this.mvarDataSource != null)
                    {
                        SelectorElementCollection children = this.mvarDataSource.Children as SelectorElementCollection;
                        if (children != null)
                        {
                            base.BeginUpdate();
                            try
                            {
                                children.Fetch(true);
                                int num = 0;
                                foreach (DictionaryEntry entry in (System.Collections.IEnumerable)children)
                                {
                                    if ((num >= base.Nodes.Count) || !ReferenceEquals(base.Nodes[num].Tag, entry.Value))
                                    {
                                        OlapMetadataObjectBase base3 = (OlapMetadataObjectBase)entry.Value;
                                        TreeListNode node = base.AppendNode(new object[] { base3.Caption, base3.ID, false }, null, base3.ImageIndex, base3.ImageIndex, 0);
                                        node.HasChildren = base3.EstimatedChildrenCount != 0;
                                        node.Tag = base3;
                                        base.SetNodeIndex(node, num);
                                    }
                                    num++;
                                }
                                while (num < base.Nodes.Count)
                                {
                                    TreeListNode node2 = base.Nodes[base.Nodes.Count - 1];
                                    bool flag = false;
                                    for (int i = 0; i < (base.Nodes.Count - 1); i++)
                                    {
                                        if (ReferenceEquals(base.Nodes[i].Tag, node2.Tag))
                                        {
                                            base.Nodes.RemoveAt(i);
                                            base.SetNodeIndex(node2, i);
                                            flag = true;
                                            break;
                                        }
                                    }
                                    if (!flag)
                                    {
                                        base.Nodes.RemoveAt(base.Nodes.Count - 1);
                                        list.Add(node2);
                                    }
                                }
                            }
                            finally
                            {
                                base.EndUpdate();
                            }
                        }
                    }
                    // Runs after the top level has been reconciled, so the subtrees of the
                    // remaining nodes, including moved ones, are refreshed too.
                    foreach (TreeListNode node3 in base.Nodes)
                    {
                        this.FetchAndCheckUncheckNewElements(node3, true, list);
                    }
                    this.mvarIsRefreshed = true;
                    ((Control) this).Cursor = Cursors.Default;
                    if (list.Count > 0)
                    {
                        this.MissingNodesShow(list);
                    }
                }
            }
        }

        public bool ShowPopupMenu
        {
            get
            {
                return this.mvarShowPopupMenu;
            }
            set
            {
                this.mvarShowPopupMenu = value;
            }
        }

        /// <summary>
        /// Handlers are kept in the control's Events list under nodesChangedEvent rather than in a
        /// delegate field.
        /// </summary>
        public event EventHandlerNodesChanged EventNodesChanged
        {
            add
            {
                base.Events.AddHandler(nodesChangedEvent, value);
            }
            remove
            {
                base.Events.RemoveHandler(nodesChangedEvent, value);
            }
        }

        private delegate void BeforeExpandHandler(object aSender, BeforeExpandEventArgs aEventArgs);
        private delegate void NodeHandler(TreeListNode aNode);
        /// <summary>
        /// Signature of the evaluator: the started delegate, its type for the reflective EndInvoke
        /// lookup, and the IAsyncResult to complete.
        /// </summary>
        private delegate void EvaluatorHandler(Delegate aCaller, Type aCallerType, IAsyncResult aResult);
    }
}
