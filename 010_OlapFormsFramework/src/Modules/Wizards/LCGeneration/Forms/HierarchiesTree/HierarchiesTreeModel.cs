/*
 * Supplies a two-level tree of a destination cube's dimensions and, beneath each dimension, its
 * hierarchies and attributes. Each item is wrapped in a node that carries the item and its display
 * text. ChildrenGet builds these nodes lazily for each path: the empty path yields the top-level
 * dimensions, and a dimension's path yields its hierarchies and then its attributes. The first
 * expansion of a dimension that has no items calls ItemsCreate and marks each hierarchy and
 * attribute selected as it is yielded. Later expansions reuse the existing items and leave their
 * selection alone. Whether a node can expand, and so IsLeaf, depends only on whether its item is a
 * dimension, and icons are fetched from an image collection by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.HierarchiesTree
{
	public class HierarchiesTreeModel : ITreeModel
	{
		/// <summary>
		/// The cube whose Dimensions list supplies the root level; it is held by reference, so
		/// changes to its items appear on the next ChildrenGet call.
		/// </summary>
		private DestinationCubeItem fCube;

		public HierarchiesTreeModel(DestinationCubeItem aCube)
		{
			fCube = aCube;
		}

		#region ITreeModel Members

		/// <summary>
		/// This is an iterator, so nothing runs until the caller enumerates the result, including
		/// ItemsCreate and the Selected updates.
		/// </summary>
		public IEnumerable ChildrenGet(TreePath aTreePath)
		{
			if (aTreePath.IsEmpty())
			{
				using (IEnumerator<DestinationDimensionItem> aDimensionItemsEnumerator = fCube.Dimensions.GetEnumerator())
				{
					while (aDimensionItemsEnumerator.MoveNext())
					{
						DestinationDimensionItem aDimensionItem = aDimensionItemsEnumerator.Current;
						// Dimensions with a slice defined are left out of the tree entirely.
						if (aDimensionItem.HasSliceDefined)
							continue;

						HierarchiesTreeNode aDimensionNode = new HierarchiesTreeNode();
						aDimensionNode.Object = aDimensionItem;
						aDimensionNode.Text = aDimensionItem.SourceDimension.DimensionName;
						yield return aDimensionNode;
					}
				}

				yield break;
			}

			// Any non-empty path is taken to end at a dimension node; this cast holds only because
			// IsLeaf stops hierarchy and attribute nodes from being expanded.
			DestinationDimensionItem aCurrentDimensionItem = (DestinationDimensionItem)((HierarchiesTreeNode)aTreePath.LastNode).Object;

			// Empty hierarchy and attribute lists mean the dimension has not been expanded before,
			// so its items are created and defaulted to selected. Otherwise the existing items are
			// listed with their selection untouched, so the user's choices survive a re-expansion.
			if (aCurrentDimensionItem.HierarchyItems.Count == 0 && aCurrentDimensionItem.AttributeItems.Count == 0)
			{
				aCurrentDimensionItem.ItemsCreate();
				using (IEnumerator<DestinationHierarchyItem> aHierarchyItemsEnumerator = aCurrentDimensionItem.HierarchyItems.GetEnumerator())
				{
					while (aHierarchyItemsEnumerator.MoveNext())
					{
						DestinationHierarchyItem aHierarchyItem = aHierarchyItemsEnumerator.Current;
						aHierarchyItem.Selected = true;
						HierarchiesTreeNode aHierarchyNode = new HierarchiesTreeNode();
						aHierarchyNode.Object = aHierarchyItem;
						aHierarchyNode.Text = aHierarchyItem.Name;
						yield return aHierarchyNode;
					}
				}

				using (IEnumerator<DestinationAttributeItem> aAttributeItemsEnumerator = aCurrentDimensionItem.AttributeItems.GetEnumerator())
				{
					while (aAttributeItemsEnumerator.MoveNext())
					{
						DestinationAttributeItem anAttributeItem = aAttributeItemsEnumerator.Current;
						anAttributeItem.Selected = true;
						HierarchiesTreeNode aAttributeNode = new HierarchiesTreeNode();
						aAttributeNode.Object = anAttributeItem;
						aAttributeNode.Text = anAttributeItem.Name;
						yield return aAttributeNode;
					}
				}

				yield break;
			}

			// Both branches list hierarchies before attributes, so child order stays the same
			// across expansions.
			using (IEnumerator<DestinationHierarchyItem> aDestinationHierarchyItemsEnumerator = aCurrentDimensionItem.HierarchyItems.GetEnumerator())
			{
				while (aDestinationHierarchyItemsEnumerator.MoveNext())
				{
					DestinationHierarchyItem aHierarchyItem = aDestinationHierarchyItemsEnumerator.Current;
					HierarchiesTreeNode aHierarchyNode = new HierarchiesTreeNode();
					aHierarchyNode.Object = aHierarchyItem;
					aHierarchyNode.Text = aHierarchyItem.Name;
					yield return aHierarchyNode;
				}
			}

			using (IEnumerator<DestinationAttributeItem> aDestinationAttributeItemsEnumerator = aCurrentDimensionItem.AttributeItems.GetEnumerator())
			{
				while (aDestinationAttributeItemsEnumerator.MoveNext())
				{
					DestinationAttributeItem anAttributeItem = aDestinationAttributeItemsEnumerator.Current;
					HierarchiesTreeNode aAttributeNode = new HierarchiesTreeNode();
					aAttributeNode.Object = anAttributeItem;
					aAttributeNode.Text = anAttributeItem.Name;
					yield return aAttributeNode;
				}
			}
		}

		/// <summary>
		/// Only dimension nodes can expand, so every hierarchy or attribute node counts as a leaf.
		/// </summary>
		public bool IsLeaf(TreePath aTreePath)
		{
			return !((HierarchiesTreeNode)aTreePath.LastNode).CanExpand;
		}

		#endregion

		#region ITreeModel Members

		public event EventHandler<TreeModelEventArgs> NodesChanged;

		public event EventHandler<TreeModelEventArgs> NodesInserted;

		public event EventHandler<TreeModelEventArgs> NodesRemoved ;

		public event EventHandler<TreePathEventArgs> StructureChanged ;

		#endregion
	}

	/// <summary>
	/// Pairs a structure item with its display text and derives both its expandability and its icon
	/// from the item's concrete type.
	/// </summary>
	public class HierarchiesTreeNode
	{
		public HierarchiesTreeNode()
		{
		}

		public StructureObjectBase Object { get; set; }

		public string Text { get; set; }

		/// <summary>
		/// Checks the item's kind and then its subtype to pick an index. A dimension whose type is
		/// neither Regular nor Time fails the hierarchy and attribute casts, so it falls through to
		/// -1.
		/// </summary>
		private int ImageIndexGet()
		{
			DestinationDimensionItem aDimensionItem = (Object as DestinationDimensionItem);
			if (aDimensionItem != null)
			{
				switch (aDimensionItem.SourceDimension.Type)
				{
					case Microsoft.AnalysisServices.DimensionType.Regular:
						return 5;
					case Microsoft.AnalysisServices.DimensionType.Time:
						return 3;
				}
			}
			DestinationHierarchyItem aHierarchyItem = (Object as DestinationHierarchyItem);
			if (aHierarchyItem != null)
			{
				return 6;
			}
			DestinationAttributeItem anAttributeItem = (Object as DestinationAttributeItem);
			if (anAttributeItem != null)
			{
				switch (anAttributeItem.SourceAttribute.Type)
				{
					case AttributeType.atKey:
						return 8;
					case AttributeType.atParentChild:
						return 7;
					case AttributeType.atRegular:
						return 9;
				}
			}
			return -1;
		}

		public bool CanExpand
		{
			get
			{
				return Object is DestinationDimensionItem;
			}
		}

		public Image Image
		{
			get
			{
				// An index of -1 yields no image instead of indexing into the collection.
				if (ImageIndexGet() == -1)
					return null;
				return HierarchiesTree.GetInternalImageCollection().Images[ImageIndexGet()];
			}
		}
	}
}
