/*
 * A named filter group: a set of conditions joined by one join type, read from and written to a
 * Group XML element and rendered as readable text. Load takes the name and join type from
 * attributes and treats the element's own children as conditions. Save writes the same shape back:
 * the attributes, then the condition nodes appended under the new element. FilterGroupsClass
 * drives Load and Save for each group in a filter.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Xml;

using FrameworkBase.Business;
using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business.Filter
{
  [DBTable("", ""), Serializable]
  public class FilterGroupClass : DataPortableBusinessObject
  {
    public const string XML_Group = "Group";

    public const string XML_ATTRIBUTE_NAME = "Name";
    public const string XML_ATTRIBUTE_JOIN_TYPE = "JoinType";

    private FilterConditionsClass _Conditions;
    private FilterJoinType _JoinType;
    private string _Name;

    public FilterGroupClass() : base(-1) 
    {
      _Conditions = new FilterConditionsClass();
    }

    public FilterGroupClass(int aID) : this()
    {
    }

    public void Load(XmlNode aNode)
    {
      _Name = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_NAME, string.Empty);
      // A missing JoinType attribute means fjtAnd, which is the same default Save relies on.
      _JoinType = (FilterJoinType)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_JOIN_TYPE, typeof(FilterJoinType), FilterJoinType.fjtAnd);
      _Conditions.Load(aNode);
    }

    public XmlNode Save(XmlNode aParentNode)
    {
      XmlNode resultNode = XmlUtils.ChildNodeCreate(aParentNode, XML_Group);
      XmlUtils.AttributeValueSet(resultNode, XML_ATTRIBUTE_NAME, _Name);
      // The join type is written only when it differs from fjtAnd, so saving and loading an And
      // group gives back the same value.
      if (_JoinType != FilterJoinType.fjtAnd) XmlUtils.AttributeValueSet(resultNode, XML_ATTRIBUTE_JOIN_TYPE, _JoinType);
      foreach (XmlNode node in _Conditions.Save(resultNode)) resultNode.AppendChild(node);
      return resultNode;
    }

    public override string ToString()
    {
      StringBuilder result = new StringBuilder();
      // A single condition is shown bare, without brackets or a join word.
      if (_Conditions.Count == 1) return _Conditions[0].ToString();
      // For conditions A and B with an Or join this yields "(A) x (B)", where x is the resource
      // text for the join type; an empty group yields an empty string.
      foreach (System.Collections.DictionaryEntry i_Entry in _Conditions)
      {
        if (result.Length != 0)
        {
          result.Append(" ");
          result.Append(ResourceUtils.StringGet(_JoinType));
          result.Append(" ");
        }
        result.Append("(");
        result.Append(i_Entry.Value.ToString());
        result.Append(")");
      }
      return result.ToString();
    }

    public FilterConditionsClass Conditions
    {
      get { return _Conditions; }
      set { _Conditions = value; }
    }

    [DefaultValue(FilterJoinType.fjtAnd)]
    public FilterJoinType JoinType
    {
      get { return _JoinType; }
      set { _JoinType = value; }
    }

    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }
  }
}
