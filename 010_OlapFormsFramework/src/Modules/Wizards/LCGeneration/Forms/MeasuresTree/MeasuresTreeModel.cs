/*
 * Builds the node hierarchy behind the measures tree from one destination cube. The constructor
 * has the cube create its measure groups, KPIs and calculations, then flattens them, together with
 * the custom calculations, into a single list. ChildrenGet groups that list on request: the root
 * holds one node per distinct group key, and a group holds its matching measures sorted by name.
 * Each node passes through NodeAdded as it is yielded, so the event fires during enumeration
 * rather than at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree.NodeControls;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree
{
    public class MeasuresTreeModel : ITreeModel
    {
        private DestinationCubeItem       m_Cube;
        /// <summary>
        /// Flat list in insertion order: each group's measures, then KPIs, calculations and custom
        /// calculations. ChildrenGet filters it again for every path it is asked about.
        /// </summary>
        private List<IMeasureObject>      m_Measures;

        public MeasuresTreeModel(DestinationCubeItem aCube)
        {

            m_Cube = aCube;
            m_Cube.MeasureGroupsCreate();
            m_Cube.KpisCreate();
            m_Cube.CalculationsCreate();

            m_Measures = new List<IMeasureObject>();

            foreach (DestinationMeasureGroupItem aGroup in m_Cube.MeasureGroups)
            {
                aGroup.ItemsCreate();

                foreach (DestinationMeasureItem aMeasure in aGroup.Items)
                {
                    m_Measures.Add(aMeasure);
                }
            }

            foreach (DestinationKpiItem aKpi in m_Cube.Kpis)
            {
                m_Measures.Add(aKpi);
            }

            foreach (DestinationCalculationItem aCalculation in m_Cube.Calculations)
            {
                m_Measures.Add(aCalculation);
            }

            foreach (DestinationCalculationItem aCalculation in m_Cube.CustomCalculations)
            {
                m_Measures.Add(aCalculation);
            }
        }

        #region Event Raisers

        /// <summary>
        /// Returns its argument so the event can be raised inline inside a yield return.
        /// </summary>
        private MeasuresTreeNode RaiseNodeAdded(MeasuresTreeNode aNode)
        {
            if (NodeAdded != null)
            {
                NodeAdded(this, new NodeEventArgs {Node = aNode});
            }
            return aNode;
        }

        #endregion

        #region ITreeModel Members

        public IEnumerable ChildrenGet(TreePath aTreePath)
        {
            if (aTreePath.IsEmpty())
            {
                // Root path

                List<string> groups = new List<string>();
                foreach (IMeasureObject measure in m_Measures)
                {
                    // The key is Group alone when SubGroup is null or empty; otherwise it is
                    // Group, a period, a backslash and SubGroup, so Group Sales with SubGroup Net
                    // gives Sales.\Net. Repeated keys are skipped, so ten measures in one group
                    // give one root node.
                    string group = measure.SubGroup == null || measure.SubGroup == string.Empty
                                       ? measure.Group
                                       : measure.Group + ".\\" + measure.SubGroup;
                    if (!groups.Contains(group))
                    {
                        groups.Add(group);
                    }
                }

                // Keys are sorted with the default string comparer, so root nodes appear in
                // alphabetical key order.
                groups.Sort();

                foreach (string group in groups)
                {
                    // Group nodes carry no measure object and no parent; their Text is the key
                    // that the branch below splits again.
                    yield return RaiseNodeAdded(new MeasuresTreeNode(group, "", null, NodeTypeEnum.MeasureGroup, null));
                }
            }
            else
            {
                // Node path

                MeasuresTreeNode parent = (MeasuresTreeNode) aTreePath.LastNode;

                if (parent.NodeType == NodeTypeEnum.MeasureGroup)
                {

                    // Splitting on the same separator recovers the key's parts: Sales.\Net gives
                    // Sales and Net, and Sales gives the single part Sales.
                    string[] parts = parent.Text.Split(new[] {".\\"}, StringSplitOptions.None);

                    List<IMeasureObject> measures = new List<IMeasureObject>();

                    foreach (IMeasureObject measure in m_Measures)
                    {
                        // A one-part key matches only measures with no sub-group, and a two-part
                        // key only measures with exactly that sub-group; any other part count
                        // matches nothing.
                        if (measure.Group == parts[0] &&

                            (parts.Length == 1 && (measure.SubGroup == null || measure.SubGroup == string.Empty) ||
                             parts.Length == 2 && measure.SubGroup == parts[1])
                            )
                        {
                            measures.Add(measure);
                        }
                    }

                    // Sorted by Name with string.Compare, which compares by the current culture.
                    measures.Sort(delegate(IMeasureObject l, IMeasureObject r) { return string.Compare(l.Name, r.Name); });

                    foreach (IMeasureObject measure in measures)
                    {
                        // A measure with children is followed directly by one Hierarchy node per
                        // child. Both carry the group node as parent, so the children are listed
                        // at the same level as the measure rather than beneath it.
                        if (measure.Childs.Count > 0)
                        {
                            yield return RaiseNodeAdded(new MeasuresTreeNode(measure.Name, "", measure, NodeTypeEnum.Measure, parent));
                            foreach (IMeasureObject child in measure.Childs)
                            {
                                yield return RaiseNodeAdded(new MeasuresTreeNode(child.Name, "", child, NodeTypeEnum.Hierarchy, parent));
                            }
                        }
                        else
                        {
                            // Without children the node type comes from DataType: BagMeasure gives
                            // IntermediateMeasure, Folder gives Folder, and anything else gives
                            // Measure.
                            yield return RaiseNodeAdded(new MeasuresTreeNode(measure.Name, "", measure,
                                                              measure.DataType == "BagMeasure"
                                                                  ? NodeTypeEnum.IntermediateMeasure
                                                                  : measure.DataType == "Folder"
                                                                        ? NodeTypeEnum.Folder
                                                                        : NodeTypeEnum.Measure,
                                                              parent));
                        }
                    }
                }
                else
                {
                    // A parent that is not a group gets one Hierarchy child that repeats its own
                    // Text and has no measure object or parent node.
                    yield return RaiseNodeAdded(new MeasuresTreeNode(parent.Text, "", null, NodeTypeEnum.Hierarchy, null));
                }
                
            }
        }

        /// <summary>
        /// Leaf status is left to the node's own CanExpand.
        /// </summary>
        public bool IsLeaf(TreePath aTreePath)
        {
            return !(((MeasuresTreeNode)aTreePath.LastNode).CanExpand);
        }
        #endregion

        #region Event delegates

        /// <summary>
        /// These four events belong to ITreeModel. NodeAdded is this model's own and is raised for
        /// every node ChildrenGet yields.
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;
        public event EventHandler<NodeEventArgs> NodeAdded;

        #endregion
    }
}
