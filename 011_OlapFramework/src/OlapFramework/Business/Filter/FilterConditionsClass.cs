/*
 * Holds the conditions of one filter group and moves them to and from XML, with each condition
 * reading and writing its own node. Load rebuilds the collection from the children of a parent
 * node, and Save gathers the nodes the conditions write under a parent.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace OlapFramework.Business.Filter
{
  /// <summary>Коллекция условий</summary>
  [Serializable]
  public class FilterConditionsClass : FilterBusinessCollectionBase
  {
    public FilterConditionsClass() : base(typeof(FilterConditionClass))
    {
    }

    public void Add(FilterConditionClass aCondition)
    {
      base.Add(aCondition);
    }

    public void Load(XmlNode aParentNode)
    {
      // Clearing first makes Load replace what was held rather than add to it, and every child
      // node becomes one condition.
      Clear();
      foreach (XmlNode node in aParentNode.ChildNodes)
      {
        FilterConditionClass condition = new FilterConditionClass();
        condition.Load(node);
        Add(condition);
      }
    }

    public List<XmlNode> Save(XmlNode aParentNode)
    {
      List<XmlNode> result = new List<XmlNode>();
      // The returned list lets the caller decide what to do with the written nodes.
      foreach (FilterConditionClass condition in Values) result.Add(condition.Save(aParentNode));
      return result;
    }

  }
}
