/*
 * Shows a dimension hierarchy as a tree of checkable nodes, each row drawn as a checkbox, icon,
 * label, expander and italic status text, all bound to node properties by name. DataBind wraps the
 * assigned DataSource in a SliceTreeModel and listens to its check changes, which are passed on as
 * EventNodeCheckedChanges with a flag saying whether any node is checked. Children load on demand
 * and asynchronously, so cancelling an expansion also cancels the member's item fetch. DataSource
 * must be set before DataBind, and Save needs a bound model.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;

using FormsFramework.Utils;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;

using OlapFormsFramework.Windows.Forms.Editors;
using System.Collections.Generic;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree
{
  public class SliceTree: TreeViewAdv
  {
    /// <summary>
    /// Fonts and images are static, so every instance shares them.
    /// </summary>
    private static readonly Font textFont;
    private static readonly Font statusFont;
    private static readonly ImageCollection images;
    private IDimensionHierarchy dataSource;
    private readonly object eventNodeCheckedChangesKey;

    static SliceTree()
    {
      textFont = FontUtils.FontCreate("Verdana", 7f);
      statusFont = FontUtils.FontCreate("Verdana", 7f, FontStyle.Italic);
      // ImagesGet exposes this shared set, keyed by the OlapTree type, at 16x16 pixels.
      images = AdvancedImageCollection.ImageCollectionGet(typeof(OlapTree), new Size(16, 16));
    }

    public SliceTree()
    {
      // Each instance gets its own key into the component's Events list, so handlers on one tree
      // never fire for another.
      this.eventNodeCheckedChangesKey = new object();
      // Children are fetched only when a node is expanded, off the UI thread, which is why the
      // event raisers below marshal through Invoke.
      base.AsyncExpanding = true;
      base.LoadOnDemand = true;
      NodeCheckBox checkBox = new NodeCheckBox();
      checkBox.DataPropertyName = "Checked";
      // The checkbox is hidden on nodes whose CanCheck is false.
      checkBox.VisibilityPropertyName = "CanCheck";
      checkBox.EditEnabled = true;
      checkBox.LeftMargin = 2;
      checkBox.ParentColumn = null;
      base.NodeControls.Add(checkBox);
      NodeIcon icon = new NodeIcon();
      icon.DataPropertyName = "Image";
      icon.LeftMargin = 2;
      icon.ParentColumn = null;
      base.NodeControls.Add(icon);
      NodeTextBox textBox = new NodeTextBox();
      textBox.DataPropertyName = "Text";
      textBox.IncrementalSearchEnabled = true;
      textBox.LeftMargin = 2;
      textBox.ParentColumn = null;
      textBox.Font = textFont;
      base.NodeControls.Add(textBox);
      ExpandingIcon expandingIcon = new ExpandingIcon();
      expandingIcon.LeftMargin = 1;
      expandingIcon.ParentColumn = null;
      base.NodeControls.Add(expandingIcon);
      NodeTextBox statusBox = new NodeTextBox();
      statusBox.DataPropertyName = "Status";
      statusBox.IncrementalSearchEnabled = false;
      statusBox.LeftMargin = 2;
      statusBox.ParentColumn = null;
      // The status text is display-only and takes no focus.
      statusBox.CanFocus = false;
      statusBox.Font = statusFont;
      base.NodeControls.Add(statusBox);
    }

    private void ModelNodeCheckedChanged(object sender, NodeCheckedChangedEventArgs e)
    {
      // A checked or indeterminate node already proves that something is checked, so no scan is
      // needed; only unchecking forces the scan of top-level nodes.
      if (e.Checked != CheckState.Unchecked)
      {
        EventNodeCheckedRaise(true);
      }
      else
      {
        EventNodeCheckedRaise();
      }
    }

    private static bool NodesCheckedAny(IEnumerable<TreeNodeAdv> nodes)
    {
      foreach (TreeNodeAdv node in nodes)
      {
        // Only the root's direct children are scanned, and each Tag must be a SliceTreeNode; an
        // indeterminate node counts as checked.
        if (((SliceTreeNode) node.Tag).Checked != CheckState.Unchecked)
        {
          return true;
        }
      }
      return false;
    }

    protected void EventNodeCheckedRaise()
    {
      this.EventNodeCheckedRaise(null);
    }

    protected void EventNodeCheckedRaise(TreeNodeAdv aNode)
    {
      // With no subscribers, nothing is computed or raised.
      if (base.Events[this.eventNodeCheckedChangesKey] != null)
      {
        if (base.InvokeRequired)
        {
          // Invoke blocks until the handler has run on the UI thread, and the check scan runs
          // there too.
          base.Invoke(new MethodInvoker(() => ((EventHandlerTreeCheckedChanges) base.Events[this.eventNodeCheckedChangesKey]).Invoke(this, TreeNodeCheckedCheck(aNode))));
          return;
        }
        ((EventHandlerTreeCheckedChanges)base.Events[this.eventNodeCheckedChangesKey]).Invoke(this, TreeNodeCheckedCheck(aNode));
      }
    }

    protected void EventNodeCheckedRaise(bool aIsOneNodeChecked)
    {
      if (base.Events[this.eventNodeCheckedChangesKey] != null)
      {
        if (base.InvokeRequired)
        {
          base.Invoke(new MethodInvoker(() => ((EventHandlerTreeCheckedChanges) base.Events[this.eventNodeCheckedChangesKey]).Invoke(this, aIsOneNodeChecked)));
          return;
        }
        ((EventHandlerTreeCheckedChanges)base.Events[this.eventNodeCheckedChangesKey]).Invoke(this, aIsOneNodeChecked);
      }
    }

    internal static ImageCollection ImagesGet()
    {
      return images;
    }

    public void DataBind()
    {
      if (this.dataSource != null)
      {
        SliceTreeModel model = new SliceTreeModel(this.dataSource, this);
        model.NodeCheckedChanged += this.ModelNodeCheckedChanged;
        base.Model = model;
      }
      else
      {
        base.Model = null;
      }
    }

    public override void NodeCancelExpand(TreeNodeAdv aNode)
    {
      // The fetch is cancelled only while an expansion is still in progress; the base call always
      // runs.
      if (aNode.IsExpandingNow)
      {
        SliceTreeNode node = (SliceTreeNode) aNode.Tag;
        if (node != null)
        {
          node.Member.ItemsFetchCancel();
        }
      }
      base.NodeCancelExpand(aNode);
    }

    public void Save()
    {
      ((SliceTreeModel) base.Model).Save();
    }

    /// <summary>
    /// Returns true if aNode is checked or indeterminate, otherwise whether any top-level node is;
    /// for example, an unchecked aNode with an indeterminate second root node gives true.
    /// </summary>
    public bool TreeNodeCheckedCheck(TreeNodeAdv aNode)
    {
      if (aNode != null)
      {
        if (((SliceTreeNode)aNode.Tag).Checked != CheckState.Unchecked)
        {
          return true;
        }
        return NodesCheckedAny(base.Root.Children);
      }
      return NodesCheckedAny(base.Root.Children);
    }

    [Browsable(false)]
    public IDimensionHierarchy DataSource
    {
      get
      {
        return this.dataSource;
      }
      set
      {
        this.dataSource = value;
      }
    }

    /// <summary>
    /// Handlers are kept in the inherited Events list under this instance's key rather than in a
    /// delegate field.
    /// </summary>
    public event EventHandlerTreeCheckedChanges EventNodeCheckedChanges
    {
      add
      {
        base.Events.AddHandler(this.eventNodeCheckedChangesKey, value);
      }
      remove
      {
        base.Events.RemoveHandler(this.eventNodeCheckedChangesKey, value);
      }
    }
  }
}
