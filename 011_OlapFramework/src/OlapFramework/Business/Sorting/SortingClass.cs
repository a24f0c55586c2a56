/*
 * Holds the sort settings of one OLAP selection: a direction, two flags and the SortOrdersClass
 * list of criteria, all read from and written to a Sorting element. Load takes the flags from
 * attributes and passes the same node to the collection, which builds its items from the node's
 * children. Save writes the flag attributes only where they differ from the defaults and appends
 * each criterion node. ToString composes a display text from resource strings and from each
 * criterion's own ToString.
 */
using System;
using System.Text;
using System.Xml;
using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business.Sorting {
   [Serializable]
   [DBTable("", "")]
   public class SortingClass : FrameworkBase.Business.DataPortableBusinessObject
   {
      #region Declarations

      /// <summary>
      /// True by default, which matches the default that Load passes and the DefaultValue
      /// attribute; Save writes the attribute only when it is false.
      /// </summary>
      private bool _ForAllLevels = true;
      private bool _IsGenerate;
      private SortingOrder _Order;
      private SortOrdersClass _SortOrders;

      private const string SortingClass_Description_Sorting = "SortingClass_Description_Sorting";
      private const string SortingClass_Description_ASC = "SortingClass_Description_ASC";
      private const string SortingClass_Description_DESC = "SortingClass_Description_DESC";
      private const string SortingClass_Description_BASC = "SortingClass_Description_BASC";
      private const string SortingClass_Description_BDESC = "SortingClass_Description_BDESC";

      private const string Common_Description_IsGenerate = "Common_Description_IsGenerate";

      //XML
      public const string XML_SORTING = "Sorting";

      private const string XML_ATTRIBUTE_FOR_ALL_LEVELS = "ForAllLevels";
      private const string XML_ATTRIBUTE_IS_GENERATE = "IsGenerate";
      private const string XML_ATTRIBUTE_ORDER = "Order";

      #endregion

      #region Constructors

      public SortingClass()
         : base(-1) {
         this._SortOrders = new SortOrdersClass();
      }

      #endregion

      #region Public methods

      public void Load(XmlNode aNode) {
         // Clears before the null check, so a null node leaves no earlier criteria behind.
         this._SortOrders.Clear();
         if (aNode != null) {
            this._IsGenerate = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_IS_GENERATE, false);
            this._Order = (SortingOrder)XmlUtils.AttributeEnumGet(aNode, XML_ATTRIBUTE_ORDER, typeof(SortingOrder), SortingOrder.sooASC);
            // The defaults here (false, ASC and true) are the values Save leaves out, so a saved
            // node that omits IsGenerate or ForAllLevels reloads with the same values.
            this._ForAllLevels = XmlUtils.AttributeBoolGet(aNode, XML_ATTRIBUTE_FOR_ALL_LEVELS, true);

            // The collection reads every child node of the Sorting element as a criterion.
            this._SortOrders.Load(aNode);
         }
         else {
            this._IsGenerate = false;
            this._Order = SortingOrder.sooASC;
            this._ForAllLevels = true;
         }
      }

      public XmlNode Save(XmlNode aParentNode) {
         XmlNode currentNode = XmlUtils.ChildNodeCreate(aParentNode, XML_SORTING);
         if (this._IsGenerate) {
            XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_IS_GENERATE, true);
         }
         // Order is always written, as a short, unlike the two flags.
         XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_ORDER, (short)this._Order);
         if (!this._ForAllLevels)
            XmlUtils.AttributeValueSet(currentNode, XML_ATTRIBUTE_FOR_ALL_LEVELS, false);

         // Each criterion's Save creates its SortOrder node under currentNode, and the returned
         // nodes are then appended to currentNode in collection order.
         foreach (XmlNode node in this._SortOrders.Save(currentNode))
            currentNode.AppendChild(node);
         return currentNode;
      }

      public override string ToString() {
         StringBuilder str = new StringBuilder();
         // With no criteria the result is an empty string, even if the flags are set.
         if (this._SortOrders.Count > 0) {
            str.Append(ResourceUtils.StringGet(SortingClass_Description_Sorting, this.ResourceAssembly));
            // The ASC key is the fallback for any Order value the switch does not list.
            string orderStr = SortingClass_Description_ASC;
            switch (this._Order) {
               case SortingOrder.sooASC: orderStr = SortingClass_Description_ASC; break;
               case SortingOrder.sooDESC: orderStr = SortingClass_Description_DESC; break;
               case SortingOrder.sooBASC: orderStr = SortingClass_Description_BASC; break;
               case SortingOrder.sooBDESC: orderStr = SortingClass_Description_BDESC; break;
            }
            str.Append(ResourceUtils.StringGet(orderStr, this.ResourceAssembly));
            bool first = true;
            // The collection enumerates DictionaryEntry pairs; only the value, a SortOrderClass,
            // is shown, with ", " between criteria.
            foreach (System.Collections.DictionaryEntry entry in this._SortOrders) {
               if (!first)
                  str.Append(", ");
               else
                  first = false;
               str.Append(entry.Value.ToString());
            }
            if (this._IsGenerate) {
               str.Append(" (");
               str.Append(ResourceUtils.StringGet(Common_Description_IsGenerate, this.ResourceAssembly));
               str.Append(")");
            }
         }
         return str.ToString();
      }
      #endregion

      #region Public properties
      [System.ComponentModel.DefaultValue(true)]
      public bool ForAllLevels {
         get { return this._ForAllLevels; }
         set { this._ForAllLevels = value; }
      }

      [System.ComponentModel.DefaultValue(false)]
      public bool IsGenerate {
         get { return this._IsGenerate; }
         set { this._IsGenerate = value; }
      }

      [System.ComponentModel.DefaultValue(SortingOrder.sooASC)]
      public SortingOrder Order {
         get { return this._Order; }
         set { this._Order = value; }
      }

      public SortOrdersClass SortOrders {
         get { return this._SortOrders; }
         set { this._SortOrders = value; }
      }
      #endregion
   }
}
