/*
 * Describes one sorting criterion for an OLAP level and moves it to and from XML. Load reads the
 * attributes of a SortOrder element. It uses the Type value to choose whether the property fields
 * or the measure fields are filled, and for a measure it copies any nested Hierarchies element
 * into a private XmlDocument. Save writes the same attributes back under a new SortOrder child and
 * imports that element again. ToString builds a display text from resource strings.
 * ContextIsOverridden is shared by Save and ToString to decide whether the hierarchy context is
 * written out or mentioned.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;

using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business.Sorting {
   #region Enumerations
   /// <summary>
   /// Selection type for sorting
   /// </summary>
   public enum SortOrderType
   {
      /// <summary>
      /// Select property
      /// </summary>
      [StringValue("Common_Description_Property")]
      sotProperty,
      /// <summary>
      /// Select measure
      /// </summary>
      [StringValue("Common_Description_Measure")]
      sotMeasure,
      /// <summary>
      /// MDX expression
      /// </summary>
      [StringValue("Common_Description_MDX")]
      sotMDX
   }
   #endregion

   /// <summary>
   /// Class presents sorting criteria.
   /// </summary>
   [Serializable]
   [DBTable("","")]
   public class SortOrderClass : FrameworkBase.Business.DataPortableBusinessObject
   {
      #region declarations

      /// <summary>
      /// Stays null unless the property setter assigns a list, or Load reads a property-type order
      /// that has no Level and a non-empty AllowedLevels attribute; each entry keeps its square
      /// brackets.
      /// </summary>
      private List<string> _AllowedLevels;
      /// <summary>
      /// An empty or null Level means the order applies to all levels: Save then omits Level and
      /// LevelCaption, and ToString shows the all-levels text.
      /// </summary>
      private string _Level;
      private string _LevelCaption;
      private string _Measure;
      private string _MeasureCaption;
      private string _Property;
      private string _PropertyCaption;
      private SortOrderType _Type;
      /// <summary>
      /// Starts as an empty document, so ContextIsOverridden is false for new objects and for
      /// orders that never load a measure context; Load replaces it only in the measure branch.
      /// </summary>
      private XmlDocument _HierarchiesData = new XmlDocument();

      #region Constants
      /// <summary>
      /// Resource keys that ToString looks up through ResourceAssembly, not the display texts
      /// themselves.
      /// </summary>
      private const string SortOrderClass_Description_AllLevels = "SortOrderClass_Description_AllLevels";
      private const string SortOrderClass_Description_Level = "SortOrderClass_Description_Level";
      private const string SortOrderClass_Description_Property = "SortOrderClass_Description_Property";
      private const string SortOrderClass_Description_Measure = "SortOrderClass_Description_Measure";
      private const string SortOrderClass_Description_ContextIsOverriddenText = "SortOrderClass_Description_ContextIsOverriddenText";

      /// <summary>
      /// Attribute names of the SortOrder element; Load and Save must use the same names for a
      /// round trip.
      /// </summary>
      public const string XML_ATTRIBUTE_TYPE = "Type";
      public const string XML_ATTRIBUTE_MEASURE = "Measure";
      private const string XML_ATTRIBUTE_MEASURE_CAPTION = "MeasureCaption";
      public const string XML_ATTRIBUTE_ALLOWED_LEVELS = "AllowedLevels";
      public const string XML_ATTRIBUTE_LEVEL = "Level";
      private const string XML_ATTRIBUTE_LEVEL_CAPTION = "LevelCaption";
      public const string XML_ATTRIBUTE_PROPERTY = "Property";
      private const string XML_ATTRIBUTE_PROPERTY_CAPTION = "PropertyCaption";
      private const string XML_HIERARCHIES = "Hierarchies";
      private const string XML_SORT_ORDER = "SortOrder";
      #endregion
      #endregion

      #region constructor

      public SortOrderClass() : base(-1)
      {
      }

      /// <summary>
      /// The aID argument is not read; the object starts with the same -1 that the parameterless
      /// constructor passes to the base.
      /// </summary>
      public SortOrderClass(int aID) : this()
      {
      }

      #endregion

      #region public methods
      /// <summary>
      /// True only when the hierarchy document has a first child that itself has child nodes, so an
      /// empty Hierarchies element loaded from XML counts as not overridden.
      /// </summary>
      public bool ContextIsOverridden()
      {
         return (this._HierarchiesData != null
            && this._HierarchiesData.FirstChild != null)
            && this._HierarchiesData.FirstChild.HasChildNodes;
      }

      public void Load(XmlNode aNode)
      {
         // Cleared first so that levels from an earlier Load do not survive when the new node
         // yields none.
         this._AllowedLevels = null;
         this._Level = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_LEVEL, String.Empty);
         // The level name is passed as the default for the caption; Save writes both values only
         // when the level is non-empty.
         this._LevelCaption = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_LEVEL_CAPTION, this._Level);

         // sotProperty is passed as the default for the Type attribute. Only the fields of the
         // chosen branch are read, and the fields of the other type keep their earlier values.
         this._Type = (SortOrderType)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_TYPE, typeof(SortOrderType), SortOrderType.sotProperty);
         switch (this._Type)
         {
            case SortOrderType.sotProperty:
               this._Property = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PROPERTY, String.Empty);
               this._PropertyCaption = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_PROPERTY_CAPTION, this._Property);

               // Allowed levels are read only when no single level is set, which matches Save,
               // because Save writes them only in that case.
               if (String.IsNullOrEmpty(this._Level))
               {
                  string allowedLevels = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_ALLOWED_LEVELS, String.Empty);
                  if (!String.IsNullOrEmpty(allowedLevels))
                  {
                     this._AllowedLevels = new List<string>();
                     foreach (string oneLevel in allowedLevels.Replace("][", "]\u0002[").Split(new char[] { '\u0002' }, StringSplitOptions.RemoveEmptyEntries))
                        this._AllowedLevels.Add(oneLevel);
                  }
               }
               break;
            case SortOrderType.sotMeasure:
               this._Measure = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_MEASURE, String.Empty);
               this._MeasureCaption = XmlUtils.AttributeStringGet(aNode, XML_ATTRIBUTE_MEASURE_CAPTION, this._Measure);

               // A fresh document is made each time, so a context from an earlier Load is dropped
               // when the new node has no Hierarchies child.
               this._HierarchiesData = new XmlDocument();
               XmlNode contextData = XmlUtils.ChildElementFind(aNode, XML_HIERARCHIES);
               if (contextData != null)
                  this._HierarchiesData.AppendChild(this._HierarchiesData.ImportNode(contextData.CloneNode(true), true));
               break;
         }
      }

      /// <summary>
      /// Creates a SortOrder child under aParentNode and returns it.
      /// </summary>
      public XmlNode Save(XmlNode aParentNode)
      {
         XmlNode currentNode = XmlUtils.ChildNodeCreate(aParentNode, XML_SORT_ORDER);

         if (!String.IsNullOrEmpty(this._Level))
         {
            XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_LEVEL, this._Level);
            XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_LEVEL_CAPTION, this._LevelCaption);
         }

         // The type is written as its numeric value, cast to short.
         XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_TYPE, (short)this._Type);

         switch (this._Type)
         {
            case SortOrderType.sotProperty:
               XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_PROPERTY, this._Property);
               XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_PROPERTY_CAPTION, this._PropertyCaption);
               // Entries are joined with no separator, which restores the form Load splits; for
               // example, "[Year]" and "[Month]" give "[Year][Month]".
               if (String.IsNullOrEmpty(this._Level) && this._AllowedLevels != null && this._AllowedLevels.Count > 0)
               {
                  string levels = string.Empty;
                  foreach (string level in this._AllowedLevels)
                     levels += level;
                  XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_ALLOWED_LEVELS, levels);
               }
               break;
            case SortOrderType.sotMeasure:
               XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_MEASURE, this._Measure);
               XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_MEASURE_CAPTION, this._MeasureCaption);
               if (ContextIsOverridden())
               {
                  // The context lives in _HierarchiesData, which is a different document, so it is
                  // imported into the target's owner document; the deep import copies the whole
                  // Hierarchies subtree.
                  currentNode.AppendChild(
                     currentNode.OwnerDocument.ImportNode(this._HierarchiesData.FirstChild,
                        true));
               }
               break;
         }
         return currentNode;
      }

      /// <summary>
      /// The text is a level part followed by a type part; for sotMDX only the level part is
      /// produced, because the switch has no branch for it.
      /// </summary>
      public override string ToString()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append(String.IsNullOrEmpty(this._Level) ?
            ResourceUtils.StringGet(SortOrderClass_Description_AllLevels, this.ResourceAssembly) :
            ResourceUtils.StringFormat(this.ResourceAssembly, SortOrderClass_Description_Level, this._LevelCaption));

         switch (this._Type)
         {
            case SortOrderType.sotProperty:
               sb.Append(ResourceUtils.StringFormat(this.ResourceAssembly, SortOrderClass_Description_Property, this._PropertyCaption));
               break;
            case SortOrderType.sotMeasure:
               sb.Append(ResourceUtils.StringFormat(this.ResourceAssembly, SortOrderClass_Description_Measure, this._MeasureCaption));
               if (ContextIsOverridden())
               {
                  sb.Append(" (");
                  sb.Append(ResourceUtils.StringGet(SortOrderClass_Description_ContextIsOverriddenText, this.ResourceAssembly));
                  sb.Append(")");
               }
               break;
         }
         return sb.ToString();
      }
      #endregion

      #region Public properties

      /// <summary>
      /// List of levels of current dimension which can be used for sorting
      /// </summary>
      public List<string> AllowedLevels
      {
         get { return this._AllowedLevels; }
         set { this._AllowedLevels = value; }
      }

      /// <summary>
      /// Expression for measure when sorting is overridden
      /// </summary>
      public System.Xml.XmlDocument HierarchiesData
      {
         get { return this._HierarchiesData; }
         set { this._HierarchiesData = value; }
      }

      /// <summary>
      /// Name of dimension level
      /// </summary>
      public string Level
      {
         get { return this._Level; }
         set { this._Level = value; }
      }

      /// <summary>
      /// Caption of dimension's level
      /// </summary>
      public string LevelCaption
      {
         get { return this._LevelCaption; }
         set { this._LevelCaption = value; }
      }

      /// <summary>
      /// Measure name
      /// </summary>
      public string Measure
      {
         get { return this._Measure; }
         set { this._Measure = value; }
      }

      /// <summary>
      /// Measure caption
      /// </summary>
      public string MeasureCaption
      {
         get { return this._MeasureCaption; }
         set { this._MeasureCaption = value; }
      }

      /// <summary>
      /// Current member's property name
      /// </summary>
      public string Property
      {
         get { return this._Property; }
         set { this._Property = value; }
      }

      /// <summary>
      /// Current member's property caption
      /// </summary>
      public string PropertyCaption
      {
         get { return this._PropertyCaption; }
         set { this._PropertyCaption = value; }
      }

      /// <summary>
      /// Selection type for sorting
      /// </summary>
      public SortOrderType Type
      {
         get { return this._Type; }
         set { this._Type = value; }
      }
      #endregion
   }
}
