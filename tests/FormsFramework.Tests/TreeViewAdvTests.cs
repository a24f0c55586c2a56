/*
 * Binds a two-level model of Items to a TreeViewAdv subclass that shows each Item's Text, then
 * drives it with synthetic key and mouse events. One selection path is followed throughout: Home
 * and Right expand Fruits, Down reaches Apple, and a click on row 3 picks Stone. Up, Up, Left and
 * Left then climb back and collapse, and SelectionChanged is counted along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>A TreeViewAdv over a model shows its top nodes, expands a node from the model and selects by keyboard and mouse.</summary>
  public class TreeViewAdvTests
  {
    public class Item { public string Text { get; set; } public List<Item> Children = new List<Item>(); }

    private class Model : ITreeModel
    {
      public readonly List<Item> Roots = new List<Item>();
      /// <summary>
      /// An empty path asks for the top level; for any other path, the last node is an Item whose
      /// Children are returned.
      /// </summary>
      public IEnumerable ChildrenGet(TreePath aPath) { return aPath.IsEmpty() ? Roots : ((Item)aPath.LastNode).Children; }
      public bool IsLeaf(TreePath aPath) { return ((Item)aPath.LastNode).Children.Count == 0; }
      public event EventHandler<TreeModelEventArgs> NodesChanged, NodesInserted, NodesRemoved;
      public event EventHandler<TreePathEventArgs> StructureChanged;
    }

    private class Tree : TreeViewAdv
    {
      public Tree() { NodeControls.Add(new NodeTextBox { DataPropertyName = "Text" }); }
      public void Press(params Keys[] aKeys) { foreach (Keys vKey in aKeys) OnKeyDown(new KeyEventArgs(vKey)); }
      /// <summary>
      /// Clicks row aRow (zero-based) at its vertical middle: with a RowHeight of 20, row 3 gives y
      /// = 3 * 20 + 10 = 70.
      /// </summary>
      public void Click(int aRow) { var vArgs = new MouseEventArgs(MouseButtons.Left, 1, 40, aRow * RowHeight + RowHeight / 2, 0); OnMouseDown(vArgs); OnMouseUp(vArgs); }
      public string Selected { get { return ((Item)SelectedNode.Tag).Text; } }
    }

    [Fact]
    public void TreeViewAdv_ExpandsAndSelectsNodesOfItsModel()
    {
      var vModel = new Model();
      vModel.Roots.Add(new Item { Text = "Fruits", Children = { new Item { Text = "Apple" }, new Item { Text = "Pear" } } });
      vModel.Roots.Add(new Item { Text = "Stone" });
      using (var vForm = new Form { Width = 300, Height = 300 })
      {
        var vTree = new Tree { Dock = DockStyle.Fill };
        vForm.Controls.Add(vTree);
        vForm.Show();
        int vSelections = 0;
        vTree.SelectionChanged += (s, e) => vSelections++;
        vTree.Model = vModel;
        Application.DoEvents();
        TreeNodeAdv vFruits = vTree.Root.Children[0];
        Assert.Equal(new[] { "Fruits", "Stone" }, vTree.Root.Children.Select(n => ((Item)n.Tag).Text));
        Assert.False(vFruits.IsLeaf || vFruits.IsExpanded);
        Assert.True(vTree.Root.Children[1].IsLeaf);

        vTree.Press(Keys.Home, Keys.Right);
        Assert.True(vFruits.IsExpanded);
        Assert.Equal(new[] { "Apple", "Pear" }, vFruits.Children.Select(n => ((Item)n.Tag).Text));
        vTree.Press(Keys.Down);
        Assert.Equal("Apple", vTree.Selected);
        // With Fruits expanded, the visible rows are Fruits, Apple, Pear and Stone, so row 3 is
        // Stone.
        vTree.Click(3);
        Assert.Equal("Stone", vTree.Selected);
        Assert.False(vFruits.Children[0].IsSelected);
        // Home selected Fruits, Down selected Apple and the click selected Stone; Right only
        // expanded.
        Assert.Equal(3, vSelections);

        // From Stone, Up twice reaches Apple, and Left on that leaf moves to its parent Fruits.
        // The next Left collapses Fruits, so Down goes straight to Stone.
        vTree.Press(Keys.Up, Keys.Up, Keys.Left);
        Assert.Equal("Fruits", vTree.Selected);
        vTree.Press(Keys.Left, Keys.Down);
        Assert.False(vFruits.IsExpanded);
        Assert.Equal("Stone", vTree.Selected);
      }
    }
  }
}
