/*
 * Keeps the SortOrderClass items of one sorting definition in the keyed base collection and loads
 * or saves them as a group; each child node of the given parent becomes one item, in document
 * order.
 */
using System;
using System.Xml;
using OlapFramework.Business.Filter;
using System.Collections.Generic;

namespace OlapFramework.Business.Sorting {
   /// <summary>
   /// Strongly typed collection of SortOrderClass
   /// </summary>
   [Serializable]
   public class SortOrdersClass : FilterBusinessCollectionBase
   {
      public SortOrdersClass()
         : base(typeof(SortOrderClass))
      {
      }

      public void Add(SortOrderClass aSortOrder)
      {
         base.Add(aSortOrder);
      }

      public void Load(XmlNode aParentNode)
      {
         this.Clear();
         // No filter on node type or name is applied, so every child node is loaded as a
         // SortOrderClass.
         foreach (XmlNode node in aParentNode.ChildNodes)
         {
            SortOrderClass sort = new SortOrderClass();
            sort.Load(node);
            Add(sort);
         }
      }

      public List<XmlNode> Save(XmlNode aParentNode)
      {
         List<XmlNode> nodes = new List<XmlNode>();
         // Each item's Save creates its own child under aParentNode, and the list returns those
         // nodes in Values order.
         foreach (SortOrderClass sort in this.Values)
            nodes.Add(sort.Save(aParentNode));
         return nodes;
      }
   }
}
