/*
 * Builds short human-readable captions for a report selection stored as XML, by walking the
 * "Element" and "Set" nodes under its "Selection" child. The hierarchy path recurses over Element
 * nodes and hands Set chains to CaptionsGroupGet. The slice path collects the captions of the
 * topmost selected elements. Both paths share a limit of 64 entries and append ", ..." when the
 * limit is reached. Filter and sorting descriptions are then added on new lines, and an
 * ExceptionFramework, such as a missing Caption attribute, makes the public methods return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFramework.Business.Filter;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap.MDX.Configuration;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
  public static class CaptionsConfigurator
  {
    /// <summary>
    /// Appends this node's caption when aIncludeAll is false and the node is selected, then appends
    /// its children's captions. Element children recurse with aIncludeAll false, and Set children
    /// are passed to CaptionsGroupGet. aCount is shared across the whole recursion and stops the
    /// walk once it reaches 64.
    /// </summary>
    private static string CaptionsHierarchyGet(XmlNode aNode, Dictionary<string, string> aLevels, ref int aCount, bool aIncludeAll)
    {
      StringBuilder builder = new StringBuilder();
      string text = null;
      if (!aIncludeAll)
      {
        text = CaptionGet(aNode);
        if (Selected(aNode))
        {
          if (builder.Length > 0)
          {
            builder.Append(", ");
          }
          builder.Append(text);
          aCount++;
        }
      }
      if ((aCount < 0x40) && (aNode.ChildNodes.Count > 0))
      {
        foreach (XmlNode node in aNode.ChildNodes)
        {
          string str2 = null;
          if (node.Name == "Element")
          {
            str2 = CaptionsHierarchyGet(node, aLevels, ref aCount, false);
          }
          else if (node.Name == "Set")
          {
            // The node's caption becomes the parent for Set captions unless this is the root call
            // or the node's level is an "[(All)]" level; in those cases the Set is described as
            // all children.
            str2 = CaptionsGroupGet(node, (!aIncludeAll && !XmlUtils.AttributeStringGet(aNode, "LevelID", string.Empty).EndsWith("[(All)]")) ? text : null, aLevels, ref aCount);
          }
          if (!string.IsNullOrEmpty(str2))
          {
            if (builder.Length > 0)
            {
              builder.Append(", ");
            }
            builder.Append(str2);
          }
          if (aCount >= 0x40)
          {
            break;
          }
        }
      }
      return builder.ToString();
    }
    public static string CaptionsHierarchyGet(XmlNode aConfiguration, Dictionary<string, string> aLevels)
    {
      string aCaptions = null;
      try
      {
        XmlNode node;
        if ((node = XmlUtils.ChildNodeFind(aConfiguration, "Selection")) != null)
        {
          int aCount = 0;
          // The root call passes true because the Selection node carries no Caption attribute, so
          // CaptionGet would throw on it.
          aCaptions = CaptionsHierarchyGet(node, aLevels, ref aCount, true);
          // For example, 70 selected elements stop after the 64th and produce "a, b, ..., ...".
          if (aCount >= 0x40)
          {
            aCaptions = aCaptions + ", ...";
          }
        }
        aCaptions = CaptionsSortingGet(aConfiguration, CaptionsFilterGet(aConfiguration, aCaptions));
      }
      catch (ExceptionFramework)
      {
        return null;
      }
      return aCaptions;
    }
    /// <summary>
    /// Follows the chain of nested Set nodes, and each selected Set adds one phrase. The level name
    /// is looked up in aLevels by LevelID, falling back to the raw LevelID. With a parent caption
    /// the phrase uses the parents-children format and counts toward the 64 limit; without one it
    /// uses the all-children format, which does not count.
    /// </summary>
    private static string CaptionsGroupGet(XmlNode aNode, string aGroupOut, Dictionary<string, string> aLevels, ref int aCount)
    {
      StringBuilder builder = new StringBuilder();
      while ((aNode != null) && (aCount < 0x40))
      {
        if (Selected(aNode))
        {
          string str = XmlUtils.AttributeStringGet(aNode, "LevelID", string.Empty);
          if (!string.IsNullOrEmpty(aGroupOut))
          {
            if (builder.Length > 0)
            {
              builder.Append(", ");
            }
            builder.Append(ResourceUtils.StringFormat(typeof(OlapConfiguratorBase).Assembly, "CaptionsConfigurator_CaptionsFormat_ParentsChildren", new object[] { (aLevels != null) && aLevels.ContainsKey(str) ? aLevels[str] : str, aGroupOut }));
            aCount++;
          }
          else
          {
            if (builder.Length > 0)
            {
              builder.Append(", ");
            }
            builder.Append(ResourceUtils.StringFormat(typeof(OlapConfiguratorBase).Assembly, "CaptionsConfigurator_CaptionsFormat_AllChildren", new object[] { (aLevels != null) && aLevels.ContainsKey(str) ? aLevels[str] : str }));
          }
        }
        aNode = XmlUtils.ChildNodeFind(aNode, "Set");
      }
      return builder.ToString();
    }
    public static string CaptionsKeyRangeGet(XmlNode aConfiguration)
    {
      HierarchyConfiguration configuration = new HierarchyConfiguration(aConfiguration);
      // Unlike the other public methods, this one does not catch ExceptionFramework.
      return CaptionsSortingGet(aConfiguration, CaptionsFilterGet(aConfiguration, configuration.SelectionKeyRange.ToString()));
    }
    public static string CaptionsSliceGet(XmlNode aConfiguration)
    {
      string aCaptions = null;
      try
      {
        XmlNode node;
        if (((node = XmlUtils.ChildNodeFind(aConfiguration, "Selection")) != null) && (node.ChildNodes.Count > 0))
        {
          // aTake counts down from 64 instead of counting up, and reaching zero both stops
          // collection and triggers the ", ..." suffix.
          int aTake = 0x40;
          List<string> items = new List<string>();
          foreach (XmlNode node2 in node.ChildNodes)
          {
            if (node2.Name == "Element")
            {
              if (aTake <= 0)
              {
                break;
              }
              CaptionsSliceGet(items, node2, ref aTake);
            }
          }
          if (items.Count > 0)
          {
            aCaptions = string.Join(", ", items.ToArray());
            if (aTake <= 0)
            {
              aCaptions = aCaptions + ", ...";
            }
          }
        }
        // Slice captions get the filter text but not the sorting text.
        aCaptions = CaptionsFilterGet(aConfiguration, aCaptions);
      }
      catch (ExceptionFramework)
      {
        return null;
      }
      return aCaptions;
    }
    /// <summary>
    /// Returns the caption unchanged when there is no Filter node or its text is empty. It returns
    /// the filter text alone when the caption is empty, and otherwise adds it on a new line.
    /// </summary>
    private static string CaptionsFilterGet(XmlNode aConfig, string aCaption)
    {
      XmlNode node;
      if ((node = XmlUtils.ChildNodeFind(aConfig, "Filter")) != null)
      {
        FilterClass class2 = new FilterClass();
        class2.Load(node);
        string text = class2.ToString();
        if (!string.IsNullOrEmpty(text))
        {
          if (string.IsNullOrEmpty(aCaption))
          {
            return text;
          }
          return (aCaption + Environment.NewLine) + text;
        }
      }
      return aCaption;
    }
    private static string CaptionsSortingGet(XmlNode aConfig, string aCaption)
    {
      XmlNode node;
      if ((node = XmlUtils.ChildNodeFind(aConfig, "Sorting")) != null)
      {
        SortingClass class2 = new SortingClass();
        class2.Load(node);
        string text = class2.ToString();
        if (!string.IsNullOrEmpty(text))
        {
          if (string.IsNullOrEmpty(aCaption))
          {
            return text;
          }
          return (aCaption + Environment.NewLine) + text;
        }
      }
      return aCaption;
    }
    private static string CaptionGet(XmlNode aNode)
    {
      // A missing Caption attribute throws, and the public callers turn that into a null result.
      string text = XmlUtils.AttributeStringGet(aNode, "Caption", (string)null);
      if (text == null)
      {
        throw new ExceptionFramework("Page Config is OLD version");
      }
      return text;
    }
    private static bool Selected(XmlNode aNode)
    {
      // A node without a Selected attribute counts as selected.
      return XmlUtils.AttributeBoolGet(aNode, "Selected", true);
    }
    /// <summary>
    /// True if the node or any Set in its nested Set chain is selected.
    /// </summary>
    private static bool SelectedChildrenContains(XmlNode aNode)
    {
      XmlNode node;
      if (Selected(aNode))
      {
        return true;
      }
      for (node = XmlUtils.ChildNodeFind(aNode, "Set"); node != null; node = XmlUtils.ChildNodeFind(node, "Set"))
      {
        if (Selected(node))
        {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// A qualifying node contributes its own caption and its descendants are not visited. Otherwise
    /// the method descends into child Elements while aTake stays positive, so an unselected parent
    /// with selected children B and C yields "B" and "C".
    /// </summary>
    private static void CaptionsSliceGet(ICollection<string> aItems, XmlNode aNode, ref int aTake)
    {
      if (SelectedChildrenContains(aNode))
      {
        aItems.Add(CaptionGet(aNode));
        aTake--;
      }
      else if (aNode.ChildNodes.Count > 0)
      {
        foreach (XmlNode node in aNode.ChildNodes)
        {
          if (node.Name == "Element")
          {
            if (aTake <= 0)
            {
              break;
            }
            CaptionsSliceGet(aItems, node, ref aTake);
          }
        }
      }
    }
  }
}
