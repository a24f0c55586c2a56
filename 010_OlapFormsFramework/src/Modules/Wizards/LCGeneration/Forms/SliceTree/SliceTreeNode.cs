/*
 * Wraps one destination member as a checkable node of a TreeViewAdv-based slice tree and keeps
 * tree check states and the member's Selected flags in step. Child nodes are built lazily when
 * Children is first enumerated, and the model is notified as the fetch progresses. Setting Checked
 * cascades unchecks to loaded children and moves ancestors to Indeterminate or Unchecked. In a
 * transactional model, check changes stay in the nodes until ApplyChangesRecursively writes them
 * into the members. A NodeCheckedChanged event is raised for every state change, including those
 * made by propagation.
 */
namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree {

public class SliceTreeNode {
    /// <summary>
    /// Defaults to Unchecked; only Checked maps to Member.Selected being true.
    /// </summary>
    private System.Windows.Forms.CheckState _checked;
    /// <summary>
    /// Stays null until children are fetched; CheckedApply and Children treat null as "not loaded",
    /// which differs from an empty list.
    /// </summary>
    private System.Collections.Generic.List<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode> _children;
    private global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode _parent;

    private global::System.EventHandler<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.NodeCheckedChangedEventArgs> _NodeCheckedChanged;

    private bool _canCheck;
    private global::OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationMemberItem _member;

    private global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeModel _model;
    /// <summary>
    /// Progress text shown while children are being fetched; cleared when the fetch ends.
    /// </summary>
    private string _status;

    /// <summary>
    /// Nodes can be checked by default.
    /// </summary>
    public SliceTreeNode() {
        this.CanCheck = true;
    }

    /// <summary>
    /// Depth-first, sets Selected to false on every descendant of aMember, stopping at members
    /// whose Items is null.
    /// </summary>
    private void ChildrenNodesTransientClear(global::OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationMemberItem aMember) {
        if (aMember.Items == null) {
            return;
        }

        foreach (var item in aMember.Items) {
            item.Selected = false;
            this.ChildrenNodesTransientClear(item);
        }
    }

    /// <summary>
    /// Writes this node's state into its member, so Checked gives Selected true and both Unchecked
    /// and Indeterminate give false.
    /// </summary>
    private void CheckedApply() {
        this.Member.Selected = this._checked == System.Windows.Forms.CheckState.Checked;

        // With unloaded children there are no child nodes to carry their own state, so a definite
        // Checked or Unchecked clears every descendant's selection in the member tree instead;
        // Indeterminate leaves them, since descendants then hold the real selection.
        if (this._checked != System.Windows.Forms.CheckState.Indeterminate && this._children == null && this.Member.Items != null) {
            this.ChildrenNodesTransientClear(this.Member);
        }
    }

    /// <summary>
    /// Tells the model this node changed so the view repaints its text and status; any exception is
    /// swallowed so status updates cannot abort a fetch.
    /// </summary>
    private void ChangesRaise() {
        try {
            var model = this.Model;
            object[] nodes = { this };

            model.NodesChangedRaise(this.Model, new FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreeModelEventArgs(this.PathToRootGet(), nodes));
        }
        catch (System.Exception) {
        }
    }

    /// <summary>
    /// Collects ancestors from the immediate parent upward, excluding this node; for C under B
    /// under A the array is [B, A], and a root node gives an empty path.
    /// </summary>
    private FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreePath PathToRootGet() {
        var list = new global::System.Collections.Generic.List<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode>();

        var node = this.Parent;

        while (node != null) {
            list.Add(node);
            node = node.Parent;
        }

        return new FormsFramework.Windows.Forms.TreeViewAdv.Tree.TreePath(list.ToArray());
    }

    /// <summary>
    /// Commits the pending check states of this node and of every loaded descendant to their
    /// members, parent before children; used when the model defers CheckedApply.
    /// </summary>
    public void ApplyChangesRecursively() {
        this.CheckedApply();

        if (this._children == null) {
            return;
        }

        foreach (var child in this._children) {
            child.ApplyChangesRecursively();
        }
    }

    /// <summary>
    /// Iterator, so nothing here runs until the result is enumerated; the status text and model
    /// notifications frame the fetch, and each child is yielded as soon as it is added.
    /// </summary>
    public System.Collections.Generic.IEnumerable<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode> ChildrenFetch() {
        try {
            // Assigned when enumeration starts, so a later Children call returns this list instead
            // of fetching again.
            this._children = new System.Collections.Generic.List<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode>();
            this.Status = FrameworkBase.Utils.ResourceUtils.StringGet("SliceTreeNode_Status_ExecutingRequest", this.GetType().Assembly, FrameworkBase.FrameworkBaseDefs.CurrentCulture);
            this.ChangesRaise();

            // Items are fetched only while they are still offline (not fetched before).
            if (this.Member.Items.State == global::OlapFramework.Olap.LocalCubes.Generation.Configuration.DestinationObjectsCollectionState.docsOffline) {
                this.Member.ItemsCreate();
            }

            this.Status = FrameworkBase.Utils.ResourceUtils.StringGet("SliceTreeNode_Status_AppendingNodes", this.GetType().Assembly, FrameworkBase.FrameworkBaseDefs.CurrentCulture);
            this.ChangesRaise();

            foreach (var item in this.Member.Items) {
                var node = new global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode();

                node.Member = item;
                node.Parent = this;
                node.Model = this.Model;

                // Only an Indeterminate parent has children whose selections differ, so they are
                // read from the members; a Checked or Unchecked parent gives Unchecked children,
                // matching what CheckedApply clears.
                node.Checked = this._checked == System.Windows.Forms.CheckState.Indeterminate
                    ? global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode.MemberCheckStateGet(item)
                    : System.Windows.Forms.CheckState.Unchecked;

                this._children.Add(node);

                yield return node;
            }
        }
        finally {
            // Runs when enumeration finishes or the enumerator is disposed, clearing the status
            // shown in the view.
            this.Status = string.Empty;
            this.ChangesRaise();
        }
    }

    /// <summary>
    /// Checked if the member is selected, Indeterminate if any descendant at any depth is selected,
    /// else Unchecked; for A unselected with grandchild C selected, C gives Checked, its parent B
    /// gives Indeterminate, so A gives Indeterminate.
    /// </summary>
    public static System.Windows.Forms.CheckState MemberCheckStateGet(global::OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationMemberItem aMember) {
        if (aMember.Selected) {
            return System.Windows.Forms.CheckState.Checked;
        }

        foreach (var memberItem in aMember.Items) {
            var @checked = global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode.MemberCheckStateGet(memberItem);

            if (@checked == System.Windows.Forms.CheckState.Checked || @checked == System.Windows.Forms.CheckState.Indeterminate) {
                return System.Windows.Forms.CheckState.Indeterminate;
            }
        }

        return System.Windows.Forms.CheckState.Unchecked;
    }

    public bool CanCheck {
        get {
            return this._canCheck;
        }
        set {
            this._canCheck = value;
        }
    }
    
    /// <summary>
    /// Read from the member, so the expander can be shown without fetching children.
    /// </summary>
    public bool CanExpand {
        get {
            return this.Member.HasChildren;
        }
    }

    private System.Windows.Forms.CheckState _GetChecked() {
        return this._checked;
    }

    /// <summary>
    /// Sets the state, then updates ancestors and raises the event; it does not touch children,
    /// which the public setter handles.
    /// </summary>
    private void _SetChecked(System.Windows.Forms.CheckState newVal) {
        if (this._checked == newVal) {
            return;
        }

        this._checked = newVal;

        // In a transactional model the member is left unchanged until ApplyChangesRecursively.
        if (this.Model.IsTransactional == false) {
            this.CheckedApply();
        }

        bool anySiblingChecked;

        switch (newVal) {
            case System.Windows.Forms.CheckState.Unchecked:
                anySiblingChecked = false;
                
                // _checked already holds the new value, so this node counts in the scan. If
                // sibling A is checked and B is unchecked, the parent becomes Indeterminate. If
                // every sibling is unchecked, it becomes Unchecked. A checked parent is left as it
                // is, because its own check is what unchecks its children.
                if (this.Parent != null && this.Parent._checked != System.Windows.Forms.CheckState.Checked) {
                    foreach (var node3 in this.Parent.Children) {
                        if (node3.Checked != System.Windows.Forms.CheckState.Unchecked) {
                            anySiblingChecked = true;

                            break;
                        }
                    }

                    var nodeCheckState5 = !anySiblingChecked ? System.Windows.Forms.CheckState.Unchecked : System.Windows.Forms.CheckState.Indeterminate;

                    this.Parent._SetChecked(nodeCheckState5);
                }
                break;
            
            // A partly selected node makes every ancestor Indeterminate; the recursion stops at an
            // ancestor already Indeterminate through the equality check.
            case System.Windows.Forms.CheckState.Indeterminate:
                if (this.Parent != null) {
                    this.Parent._SetChecked(System.Windows.Forms.CheckState.Indeterminate);
                }
                break;
            }

        // Raised after ancestors are updated, so handlers see the parent chain in its new state;
        // ancestors raise their own events first.
        if (this._NodeCheckedChanged != null) {
            var eventHandler1 = this._NodeCheckedChanged;

            var args3 = new global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.NodeCheckedChangedEventArgs();

            args3.TreeNode = this;
            args3.Checked = newVal;
            eventHandler1.Invoke(this, args3);
        }
    }

    /// <summary>
    /// After the state change, a Checked node unchecks loaded children and marks its parent
    /// Indeterminate, and an Unchecked node unchecks loaded children; unloaded children are covered
    /// by CheckedApply instead.
    /// </summary>
    public System.Windows.Forms.CheckState Checked {
        get {
            return this._GetChecked();
        }
        set {
            if (this._GetChecked() == value) {
                return;
            }

            this._SetChecked(value);

            switch (this._GetChecked()) {
                // For root A with child B: checking B unchecks B's children, then A becomes
                // Indeterminate through its public setter; unchecking B later rescans A's children
                // and sets A Unchecked if none remain checked.
                case System.Windows.Forms.CheckState.Checked:
                    if (this._children != null) {
                        foreach (var node4 in this._children) {
                            node4.Checked = System.Windows.Forms.CheckState.Unchecked;
                        }
                    }
                    if (this.Parent == null) {
                        break;
                    }
                    
                    this.Parent.Checked = System.Windows.Forms.CheckState.Indeterminate;
                    break;
                case System.Windows.Forms.CheckState.Unchecked:
                    if (this._children != null) {
                        foreach (var node5 in this._children) {
                            node5.Checked = System.Windows.Forms.CheckState.Unchecked;
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Returns the cached list once loaded, otherwise the lazy fetch, whose enumeration fills the
    /// cache.
    /// </summary>
    public System.Collections.Generic.IEnumerable<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode> Children {
        get {
            if (this._children != null) {
                return this._children;
            }

            return this.ChildrenFetch();
        }
    }

    /// <summary>
    /// Picks an image list index for the All member and for the default member; any other type
    /// gives -1, meaning no image.
    /// </summary>
    private int ImageIndexGet() {
        switch (this.Member.SourceMember.Type) {
            case global::OlapFramework.Olap.LocalCubes.Generation.Configuration.MemberType.mtAll:
                return 23;
                
            case global::OlapFramework.Olap.LocalCubes.Generation.Configuration.MemberType.mtDefault:
                return 21;
            }
        
        return -1;
    }

    /// <summary>
    /// Null when the member type has no image, otherwise the entry from the shared slice tree image
    /// list.
    /// </summary>
    public System.Drawing.Image Image {
        get {
            if (this.ImageIndexGet() == -1) {
                return null;
            }

            var images1 = SliceTree.ImagesGet().Images;
            
            return images1[this.ImageIndexGet()];
        }
    }

    public global::OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.DestinationMemberItem Member {
        get {
            return this._member;
        }
        set {
            this._member = value;
        }
    }

    public global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeModel Model {
        get {
            return this._model;
        }
        set {
            this._model = value;
        }
    }

    public global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.SliceTreeNode Parent {
        get {
            return this._parent;
        }
        set {
            this._parent = value;
        }
    }

    /// <summary>
    /// Null while no member is assigned, otherwise the member's caption.
    /// </summary>
    public string Text {
        get {
            if (this.Member == null) {
                return null;
            }

            return this.Member.Caption;
        }
    }

    public string Status {
        get {
            return this._status;
        }
        set {
            this._status = value;
        }
    }

    /// <summary>
    /// Add and remove are synchronized on the instance and combine or remove delegates on the
    /// backing field.
    /// </summary>
    public event System.EventHandler<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.NodeCheckedChangedEventArgs> NodeCheckedChanged {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]add {
            this._NodeCheckedChanged = (System.EventHandler<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.NodeCheckedChangedEventArgs>)global::System.Delegate.Combine(this._NodeCheckedChanged, value);
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]remove {
            this._NodeCheckedChanged = (System.EventHandler<global::OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree.NodeCheckedChangedEventArgs>)global::System.Delegate.Remove(this._NodeCheckedChanged, value);
        }
    }
}
}
