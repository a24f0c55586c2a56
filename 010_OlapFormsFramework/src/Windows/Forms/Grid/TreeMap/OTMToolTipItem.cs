/*
 * Builds a tree of rectangles laid over a treemap and finds which item lies under a mouse point.
 * Add links a child to its parent and appends it to a child list that is created on first use.
 * ToolTipItemGet starts from any item and walks down the tree. An item whose type is exactly
 * itItem returns itself. Group and line items test their children in insertion order, recurse into
 * the first child whose rectangle contains the point, and return themselves if none does. Any
 * other type throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using FrameworkBase.Exceptions;
using OlapFramework.Data;

namespace OlapFormsFramework.Windows.Forms.Grid.TreeMap
{
    /// <summary>
    /// Класс, определяющий нахождение указателя мыши в тот или иной элемент treemap-а.
    /// </summary>
    public class OTMToolTipItem
    {
        // Поля.
        private List<OTMToolTipItem> fItems;
        /// <summary>
        /// Set only by the parent's Add call, so it stays null for the root.
        /// </summary>
        private OTMToolTipItem fParent;
        private RectangleF fRectangle;
        private OlapTreeMapTree fTree;
        private OTMToolTipItemType fType;

        // Конструкторы.

        public OTMToolTipItem(OlapTreeMapTree aTree, RectangleF aRectangle, OTMToolTipItemType aType)
        {
            fTree = aTree;
            fRectangle = aRectangle;
            fType = aType;
        }
        
        // Методы.

        public OTMToolTipItem ToolTipItemGet(float aX, float aY)
        {
            // This is an equality test, so a value that combines itItem with other flags skips
            // this branch and is handled by the flag tests below.
            if (fType == OTMToolTipItemType.itItem)
            {
                return this;
            }
            else if ((fType & OTMToolTipItemType.itGroup) == OTMToolTipItemType.itGroup)
            {
                // Группа без дочерних элементов возвращает саму себя.
                if (fItems == null) return this;
                // Возвращаем результат поиска с нач-м элементом дерева.
                OTMToolTipItem result = fItems.Find(delegate(OTMToolTipItem x) 
                                                        {return x.Rectangle.X <= aX && x.Rectangle.Right >= aX 
                                                              && x.fRectangle.Y <= aY && x.fRectangle.Bottom >= aY;});
                // Bounds are inclusive on both sides. For children spanning X 0–10 and 10–20, a
                // point at X=10 resolves to the child added first. The item's own rectangle is
                // never tested.
                return result == null ? this : result.ToolTipItemGet(aX, aY);
            }
            else if ((fType & OTMToolTipItemType.itLineHorizontal) == OTMToolTipItemType.itLineHorizontal)
            {
                // Line items resolve a point exactly as groups do.
                if (fItems == null) return this;
                OTMToolTipItem result = fItems.Find(delegate(OTMToolTipItem x)
                                                        {return x.Rectangle.X <= aX && x.Rectangle.Right >= aX
                                                              && x.fRectangle.Y <= aY && x.fRectangle.Bottom >= aY; });
                return result == null ? this : result.ToolTipItemGet(aX, aY);
            }
            else if ((fType & OTMToolTipItemType.itLineVertical) == OTMToolTipItemType.itLineVertical)
            {
                if (fItems == null) return this;
                OTMToolTipItem result = fItems.Find(delegate(OTMToolTipItem x)
                                                        {return x.Rectangle.X <= aX && x.Rectangle.Right >= aX
                                                              && x.fRectangle.Y <= aY && x.fRectangle.Bottom >= aY; });
                return result == null ? this : result.ToolTipItemGet(aX, aY);
            }
            else
            {
                // Reached for any type that is not exactly itItem and carries none of the group or
                // line flags.
                throw new ExceptionFramework("not implemented OTMToolItemType", ExceptionKind.UnsupportedOperation);
            }
        }

        public void Add(OTMToolTipItem aToolTipItem)
        {
            // The list stays null until the first Add call. ToolTipItemGet then treats the item as
            // childless and returns it.
            if (this.fItems == null)
            {
                fItems = new List<OTMToolTipItem>();
            }
            aToolTipItem.fParent = this;
            fItems.Add(aToolTipItem);
        }

        // Свойства.

        /// <summary>
        /// Ссылка на родительский элемент.
        /// </summary>
        public OTMToolTipItem Parent { get { return fParent; } }

        /// <summary>
        /// Границы элемента в виде прямоугольника.
        /// </summary>
        public RectangleF Rectangle { get { return fRectangle; } }

        /// <summary>
        /// Дерево, к которому относится tooltip-item
        /// </summary>
        public OlapTreeMapTree Tree { get { return fTree; } }

        /// <summary>
        /// Тип tooltip-item
        /// </summary>
        public OTMToolTipItemType Type { get { return fType; } } 
    }
}
