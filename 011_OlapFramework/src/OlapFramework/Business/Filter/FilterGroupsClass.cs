using System;
using System.Collections.Generic;
using System.Xml;


namespace OlapFramework.Business.Filter
{
  [Serializable]
  public class FilterGroupsClass : FilterBusinessCollectionBase
  {
    public FilterGroupsClass() : base(typeof(FilterGroupClass))
    {
    }

    public void Add(FilterGroupClass aFilterGroup)
    {
      base.Add(aFilterGroup);
    }

    /// <summary>
    /// Clears first, then builds one group from each child node regardless of its name, so a reload
    /// replaces rather than adds.
    /// </summary>
    public void Load(XmlNode aParentNode)
    {
      Clear();
      foreach (XmlNode node in aParentNode.ChildNodes)
      {
        FilterGroupClass group = new FilterGroupClass();
        group.Load(node);
        Add(group);
      }
    }

    public List<XmlNode> Save(XmlNode aParentNode)
    {
      List<XmlNode> result = new List<XmlNode>();
      foreach (FilterGroupClass group in Values) result.Add(group.Save(aParentNode));
      return result;
    }

  }
}
