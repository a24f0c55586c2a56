using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Metadata.OlapInterfaces;

using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

using OlapFormsFramework.Windows.Forms;

using LorsaZo.Windows.Forms.ReportDesigner;

namespace LorsaZo.Windows.Forms
{
    /// <summary>
    /// Перетаскиваемый элемент OLAP с XML-конфигурацией
    /// </summary>
    public class OlapDragableXmlControl : OlapDragableControl, IXmlConfiguration
    {
        #region Fields description

        /// <summary>
        /// When false, assigning XmlConfiguration leaves BackColor untouched; the constructors
        /// without this flag pass false.
        /// </summary>
        private readonly bool doColoring;
        private string caninocalFirstSelectedLevelID;
        private bool caninocalChecked;
        /// <summary>
        /// Starts true and is set true again by every XmlConfiguration assignment.
        /// OneLevelSelectCheck recomputes the two cached values above only while it is true.
        /// </summary>
        private bool areFilterSortingCollectionsRevisionNeeded = true;
        private readonly string parentCaption;
        private readonly XmlNode parentNode;
        private XmlNode xmlConfiguration;

        #endregion region Fields description

        #region Constructors & Destructor Depot

        /// <summary>
        /// Конструктор без используемой коллекции 
        /// вычисляемых мер
        /// </summary>
        /// <param name="aText">Отображаемый текст</param>
        /// <param name="aItem">Связанный объект на основе 
        /// OlapMetadataObjectBase </param>
        protected OlapDragableXmlControl (string aText, OlapMetadataObjectBase aItem, XmlNode aParentNode)
            : this (aText, aItem, aParentNode, false)
        {
        }

        /// <summary>
        /// Конструктор без используемой коллекции 
        /// вычисляемых мер
        /// </summary>
        /// <param name="aText">Отображаемый текст</param>
        /// <param name="aItem">Связанный объект</param>
        /// <param name="aDoColoring">Признак покраски иконки (не нужно 
        /// для фильтров и сортировок). Если true - покрасить, иначе нет</param>
        protected OlapDragableXmlControl (string aText, OlapMetadataObjectBase aItem, XmlNode aParentNode, bool aDoColoring)
            : this (aText, aItem, aParentNode, aDoColoring, null)
        {
        }

        /// <summary>
        /// Конструктор с использованием коллекции 
        /// вычисляемых мер
        /// </summary>
        /// <param name="aText">Отображаемый текст</param>
        /// <param name="aItem">Связанный объект</param>
        /// <param name="aCalculatedMembers">Коллекция вычисляемых мер</param>
        protected OlapDragableXmlControl (string aText, OlapMetadataObjectBase aItem, XmlNode aParentNode,
                                         OlapMemberCollectionBase aCalculatedMembers)
            : this (aText, aItem, aParentNode, false, aCalculatedMembers)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="aText">Отображаемый текст</param>
        /// <param name="aItem">Связанный объект</param>
        /// <param name="aDoColoring">Признак покраски иконки (не нужно 
        /// для фильтров и сортировок). Если true - покрасить, иначе нет</param>
        /// <param name="aCalculatedMembers">Коллекция вычисляемых мер</param>
        protected OlapDragableXmlControl (string aText, OlapMetadataObjectBase aItem, XmlNode aParentNode,
                                         bool aDoColoring, OlapMemberCollectionBase aCalculatedMembers)
            : base (aText, aItem, aCalculatedMembers)
        {
            doColoring = aDoColoring;

            if (aItem == null)
            {
                // Нет связанного объекта
                parentCaption = string.Empty;
            }
            else if (aItem is OlapMeasureObjectBase)
            {
                parentCaption = ResourceUtils.StringGet ("Common_OLAP_Measures", ResourceAssembly);
            }
            else if (aItem is OlapHierarchyObjectBase)
            {
                // A hierarchy whose caption equals its parent's is shown once, otherwise as
                // "Parent/Hierarchy". For example, parent "Time" with hierarchy "Fiscal" gives
                // "Time/Fiscal", and "Time" under "Time" gives "Time". ParentObject is read
                // without a null check here, so a hierarchy item needs a parent.
                if (aItem.ParentObject.Caption == aItem.Caption)
                {
                    parentCaption = aItem.Caption;
                }
                else
                {
                    parentCaption = aItem.ParentObject.Caption + "/" + aItem.Caption;
                }
            }
            else if (aItem.ParentObject == null)
            {
                // Нет REF-а на родительский объект
                parentCaption = string.Empty;
            }
            else if (aItem.ParentObject is OlapHierarchyObjectBase)
            {
                // This is the same rule one level up for items inside a hierarchy. The hierarchy's
                // own parent must be non-null here.
                if (aItem.ParentObject.ParentObject.Caption == aItem.ParentObject.Caption)
                {
                    parentCaption = aItem.ParentObject.Caption;
                }
                else
                {
                    parentCaption =
                        aItem.ParentObject.ParentObject.Caption + "/" + aItem.ParentObject.Caption;
                }
            }
            else
            {
                // Any other item shows only its direct parent's caption.
                parentCaption = aItem.ParentObject.Caption;
            }

            parentNode = aParentNode;
        }        

        #endregion region Constructors & Destructor Depot

        #region Protected & Private Static Fields and Methods

        /// <summary>
        /// Цвет назначается при выборе элементов оси.
        /// Все элементы нестандартны
        /// </summary>
        protected static readonly Color BACK_COLOR_CUSTOM_SELECT = OlapDragableControl.BACK_COLOR_DEFAULT;

        /// <summary>
        /// Цвет назначается при выборе элементов оси.
        /// Все (есть хотя бы один) элементы стандартны
        /// </summary>
        protected static readonly Color BACK_COLOR_CANONIC_SELECT = Color.FromArgb (200, 200, 200);

        /// <summary>
        /// Выбранный уровень (является ли тот выбранный уровень иерархии единственным возможным)
        /// </summary>
        /// <param name="aRootNode">Корневой элемент</param>
        /// <param name="aFirstSelected">Первый выбранный уровень</param>
        /// <returns>Выбран ли только один уровень</returns>
        private static bool FirstSelectedGet (XmlNode aRootNode, ref XmlNode aFirstSelected)
        {
            bool result = true;

            XmlNode selection = XmlUtils.ChildNodeFind (aRootNode, "Selection");

            // A missing or empty Selection counts as a single level, and aFirstSelected then stays
            // null.
            if (selection != null && selection.HasChildNodes)
            {
                result = Recursive (selection.ChildNodes, ref aFirstSelected);
            }

            return result;
        }
        

        /// <summary>
        /// Выбранный уровень (является ли тот выбранный уровень иерархии единственным возможным)
        /// </summary>
        /// <param name="aNodes">Набор узлов</param>
        /// <param name="aFirstSelected">Первый выбранный уровень</param>
        /// <returns>Выбран ли только один уровень</returns>
        private static bool Recursive (XmlNodeList aNodes, ref XmlNode aFirstSelected)
        {
            bool result = true;

            foreach (XmlNode child in aNodes)
            {
                // A parent-child level list ends the scan of this node list with true and skips
                // its later siblings. The caller's result still depends on what it compared
                // before.
                if (child.Name == "ParentChildLevels")
                {
                    return true;
                }

                // Only Set and Element may appear inside Selection. Any other node throws
                // ExceptionFramework instead of being ignored.
                if (child.Name != "Set" && child.Name != "Element")
                {
                    throw new ExceptionFramework (string.Format ("Incorrect node name <{0}>", child.Name),
                                                  ExceptionKind.Error);
                }

                // A node without a Selected attribute counts as selected. The first selected node
                // fixes the LevelID, and two nodes lacking LevelID compare equal. A later selected
                // node with another LevelID ends the search with false, and aFirstSelected keeps
                // the first node.
                if (XmlUtils.AttributeBoolGet (child, "Selected", true))
                {
                    if (aFirstSelected == null)
                    {
                        aFirstSelected = child;
                    }
                    else if (XmlUtils.AttributeStringGet (aFirstSelected, "LevelID", null) !=
                             XmlUtils.AttributeStringGet (child, "LevelID", null))
                    {
                        return false;
                    }
                }

                if (child.HasChildNodes)
                {
                    // Once result is false, the && skips deeper recursion, but siblings at this
                    // depth are still compared.
                    result = result && Recursive (child.ChildNodes, ref aFirstSelected);
                }
            }

            return result;
        }

        /// <summary>
        /// Имеются ли неопределённые фильтры или сортировки
        /// </summary>
        /// <param name="aNode">Корневой элемент</param>
        /// <returns>Имеются ли неопределённые фильтры или сортировки</returns>
        private static XmlNode InnerObjectGet (XmlNode aNode)
        {
            XmlNode calculation = XmlUtils.ChildNodeFind (aNode, "Calculation");

            // Any content under Calculation or Filter makes the configuration custom at once (null
            // result).
            if (calculation != null && calculation.HasChildNodes)
            {
                return null;
            }

            XmlNode filter = XmlUtils.ChildNodeFind (aNode, "Filter");

            if (filter != null && filter.HasChildNodes)
            {
                return null;
            }

            // FirstChild is read as the Selection node, which LevelSelectXmlGet appends before
            // Filter and Sorting. The node must have at least one child.
            return Recursive (aNode.FirstChild.ChildNodes);
        }

        /// <summary>
        ///  Имеются ли неопределённые фильтры или сортировки
        /// </summary>
        /// <param name="aNodes"></param>
        /// <returns>Имеются ли неопределённые фильтры или сортировки</returns>
        private static XmlNode Recursive (XmlNodeList aNodes)
        {
            // A configuration is standard (non-null result) only when each depth holds exactly one
            // node. A node passed through must be a Set, lack LevelID, or have a LevelID ending in
            // "[(All)]". The chain must end at a selected node with no children. For example,
            // Set(Selected=false) > Set(Selected=true, empty) returns the inner Set, while two
            // sibling nodes at any depth give null.
            if (aNodes.Count != 1)
            {
                return null;
            }

            if (aNodes[0].Name != "Set" &&
                aNodes[0].Attributes["LevelID"] != null &&
                !aNodes[0].Attributes["LevelID"].Value.EndsWith ("[(All)]"))
            {
                return null;
            }

            XmlNode set = aNodes[0];

            // bool.Parse accepts only "true" or "false" in any case, so other Selected text throws
            // FormatException. A missing attribute counts as true.
            if (bool.Parse (XmlUtils.AttributeStringGet (set, "Selected", "true")))
            {
                // Выбран элемент для осей

                return set.HasChildNodes ? null : set;
            }

            // Для фильтров/сортировок
            return Recursive (set.ChildNodes);
        }

        /// <summary>
        /// Проверка корректности выбранного уровня + получение выбранного первого элемента
        /// </summary>
        /// <param name="aFirstSelectedLevelID">Первый выбранный элемент</param>
        /// <returns>Корректно ли выполнен выбор</returns>
        private bool OneLevelSelectEvaluate (out string aFirstSelectedLevelID)
        {
            // With no configuration the check fails and reports no level.
            if (XmlConfiguration == null)
            {
                aFirstSelectedLevelID = null;
                return false;
            }

            XmlNode firstSelected = null;

            if (FirstSelectedGet (XmlConfiguration, ref firstSelected))
            {
                // If nothing is selected, the LevelID is read from the configuration's first child
                // instead and may be null.
                if (firstSelected == null)
                {
                    firstSelected = XmlConfiguration.FirstChild;
                }

                aFirstSelectedLevelID = XmlUtils.AttributeStringGet (firstSelected, "LevelID", null);
                return true;
            }

            // On failure, firstSelected is the first selected node, so its LevelID is still
            // reported.
            aFirstSelectedLevelID = XmlUtils.AttributeStringGet (firstSelected, "LevelID", null);
            return false;
        }

        /// <summary>
        /// Полный набор узлов для секций axis-ов для отображения
        /// </summary>
        /// <param name="aItem">Связанный объект</param>
        /// <param name="aParentNode">Родительский узел (нужен для подтягивания свойств)</param>
        /// <returns>Полный набор узлов для секций axis-ов для отображения</returns>
        protected static XmlNode LevelSelectXmlGet (OlapMetadataObjectBase aItem, XmlNode aParentNode,
                                                    XmlNode aOldXmlConfiguration)
        {
            // Выбранный уровень
            IOlapLevel selectedLevel = (IOlapLevel) aItem;

            // Все уровни упорядоченной иерархии
            IList levels = aItem.OwnerCollection;

            // Формирование первого фиксированного узла
            XmlNode mdxConfiguration = XmlUtils.ChildNodeCreate (aParentNode, "Hierarchy");

            // aItem must implement IOlapLevel, or the cast above throws InvalidCastException.
            XmlUtils.AttributeValueSet (mdxConfiguration, "ID", selectedLevel.Hierarchy);
            XmlUtils.AttributeValueSet (mdxConfiguration, "Kind", OlapFramework.Olap.MDX.Configuration.HierarchyKindEnum.hkRegular);
            XmlUtils.AttributeValueSet (mdxConfiguration, "SelectionKind",
                                        OlapFramework.Olap.MDX.Configuration.HierarchySelectionKindEnum.skTree);

            // The parent must be an OlapHierarchyObjectBase, or this cast throws
            // InvalidCastException.
            if (((OlapHierarchyObjectBase) aItem.ParentObject).IsParentChild)
            {
                // Parent-child иерархии отмечаем отдельно
                XmlUtils.AttributeValueSet (mdxConfiguration, "IsParentChild", true);
            }

            XmlNode selection = XmlUtils.ChildNodeCreate (mdxConfiguration, "Selection");

            // Selection goes in before any Filter or Sorting, so it stays the first child read by
            // InnerObjectGet.
            mdxConfiguration.AppendChild (selection);

            // При обновлении постараемся учесть кое-какие детали предыдущей конфигурации
            if (aOldXmlConfiguration != null)
            {
                // TopVisibleLevel и PropertyToShow
                XmlNode parentChild = XmlUtils.ChildNodeFind (aOldXmlConfiguration, "Selection");

                // From the old Selection, only non-empty TopVisibleLevel and PropertyToShow carry
                // over. Its elements are rebuilt below from the level collection.
                if (parentChild != null)
                {
                    string oldTopVisibleLevel = XmlUtils.AttributeStringGet (parentChild, "TopVisibleLevel",
                                                                             string.Empty);
                    string oldPropertyToShow = XmlUtils.AttributeStringGet (parentChild, "PropertyToShow",
                                                                            string.Empty);

                    if (!string.IsNullOrEmpty (oldTopVisibleLevel))
                    {
                        XmlUtils.AttributeValueSet (selection, "TopVisibleLevel", oldTopVisibleLevel);
                    }

                    if (!string.IsNullOrEmpty (oldPropertyToShow))
                    {
                        XmlUtils.AttributeValueSet (selection, "PropertyToShow", oldPropertyToShow);
                    }
                }

                // Filter
                XmlNode oldFilter = XmlUtils.ChildNodeFind (aOldXmlConfiguration, "Filter");

                if (oldFilter != null)
                {
                    // Clone copies the whole subtree, so the old configuration keeps its Filter.
                    // Appending the original would detach it from there.
                    mdxConfiguration.AppendChild (oldFilter.Clone ());
                }

                // Sorting
                XmlNode oldSorting = XmlUtils.ChildNodeFind (aOldXmlConfiguration, "Sorting");

                if (oldSorting != null)
                {
                    mdxConfiguration.AppendChild (oldSorting.Clone ());
                }
            }

            // Инициализация дерева
            // Узел, для которого делаем очередное дочерний (на первой итерации родителем будет служить selection)
            XmlNode parent = selection;

            // Levels are taken in collection order and nested, and each returned node becomes the
            // parent of the next. The fourth argument is true for all but the last level in the
            // collection, and the fifth only for the selected level. For example, levels A, B, C
            // with B selected give Selection > A > B, and C is never added. If no level matches
            // the selected one, every level is added.
            for (int i = 0; i < levels.Count; i++)
            {
                // Очередной уровень
                IOlapLevel currentLevel = (IOlapLevel) levels[i];

                parent = OlapConfiguratorBase.SetConfigurationAdd (parent, currentLevel.Level, currentLevel.Level,
                                                        i < levels.Count - 1, currentLevel.Level == selectedLevel.Level,
                                                        false);

                if (currentLevel.Level == selectedLevel.Level)
                {
                    // Если уже достигнут текущиё уровень, то дальнейшие уровни из коллекции неактуальны

                    break;
                }
            }

            return mdxConfiguration;
        }

        /// <summary>
        /// Определяет количество развёрнутых уровней
        /// </summary>
        /// <param name="aNode">Корневой узел</param>
        /// <param name="aCaptions">Перечень подписей</param>
        /// <returns>Количество развёрнутых уровней</returns>
        protected static int SelectedCount (XmlNode aNode, IList<string> aCaptions)
        {
            // With no Selection the count is NO_LIMIT, so it is not limited to one.
            XmlNode selection = XmlUtils.ChildNodeFind (aNode, "Selection");

            if (selection == null)
            {
                return NO_LIMIT;
            }

            return RecursiveItemSelect (selection.ChildNodes, aCaptions);
        }

        //-------------------------------------------- Взвешенные вспомогательные методы --------------------------------------------

        private const int NO_LIMIT = 1000;

        /// <summary>
        /// Число развёрнутых уровней начиная с aNode
        /// </summary>
        /// <param name="aNodes">Перечень узлов</param>
        /// <param name="aCaptions">Перечень подписей</param>
        /// <returns>Число развёрнутых уровней</returns>
        private static int RecursiveItemSelect (XmlNodeList aNodes, IList<string> aCaptions)
        {
            // The result is 0 or 1 selected elements. More than one, any non-Element node, or an
            // Element with a missing or empty Caption returns the sentinel NO_LIMIT (1000).
            int result = 0;

            foreach (XmlNode child in aNodes)
            {
                if (child.Name != "Element")
                {
                    return NO_LIMIT;
                }

                // Акальность подписи
                string caption = XmlUtils.AttributeStringGet (child, "Caption", null);

                if (string.IsNullOrEmpty (caption))
                {
                    return NO_LIMIT;
                }

                // Список актуальных подписей
                aCaptions.Add (caption);

                // Captions are collected for every element visited, selected or not, in document
                // order. They stay in aCaptions even when NO_LIMIT is returned part way. A missing
                // Selected counts as selected, and the pre-increment makes a second selected
                // element return at once.
                bool selected = XmlUtils.AttributeBoolGet (child, "Selected", true);

                if (selected && ++result > 1)
                {
                    return NO_LIMIT;
                }

                if (child.HasChildNodes)
                {
                    result += RecursiveItemSelect (child.ChildNodes, aCaptions);
                }

                // A NO_LIMIT from a subtree lifts result above 1, so it is passed up as NO_LIMIT.
                // For example, unselected A containing selected B gives 1 with captions A, B.
                if (result > 1)
                {
                    return NO_LIMIT;
                }
            }

            return result;
        }

        #endregion region Protected & Private Static Fields and Methods

        #region Public & Protected & Private Properties, Indexators

        /// <summary>
        /// Родительский узел
        /// </summary>
        protected XmlNode ParentNode
        {
            get
            {
                return parentNode;
            }
        }

        #endregion region Public & Protected & Private Fields

        #region Public & Protected & Private Methods

        /// <summary>
        /// Проверка того, что все узлы XmlConfiguration являются элементами присвоенного измерения
        /// </summary>
        /// <returns></returns>
        public bool CustomCheck ()
        {
            if (XmlConfiguration != null)
            {
                // A null result means custom. A missing configuration counts as not custom, so the
                // setter paints it with the canonic colour.
                return InnerObjectGet (XmlConfiguration) == null;
            }
            return false;
        }

        /// <summary>
        /// Полный набор узлов для секций axis-ов для отображения
        /// </summary>
        /// <param name="aItem">Связанный объект</param>
        /// <param name="aParentNode">Родительский узел (нужен для подтягивания свойств)</param>
        /// <returns>Полный набор узлов для секций axis-ов для отображения</returns>
        public static XmlNode FullLevelSelectXmlGet (OlapMetadataObjectBase aItem, XmlNode aParentNode)
        {
            return LevelSelectXmlGet (aItem, aParentNode, null);
        }

        /// <summary>
        /// Выбрано только один уровень или нет ???
        /// </summary>
        /// <returns>Выбрано только один уровень или нет</returns>
        public bool OneLevelSelectCheck ()
        {
            string dummy;
            return OneLevelSelectCheck (out dummy);
        }

        #endregion region Public & Protected & Private Methods

        #region IXmlConfiguration Members

        /// <summary>
        /// Использовать стандартную конфигурацию?
        /// </summary>
        public virtual bool IsCustom
        {
            get
            {
                // This class always answers true; derived classes may override it.
                return true;
            }
        }
        /// <summary>
        /// Подпись родительского объекта (размерности)
        /// </summary>
        public string ParentCaption
        {
            get
            {
                return parentCaption;
            }
        }

        /// <summary>
        /// Возвращает или устанавливает конфигурацию объекта.
        /// </summary>
        public virtual XmlNode XmlConfiguration
        {
            get
            {
                return xmlConfiguration;
            }
            set
            {
                // The field is stored before CustomCheck runs, because CustomCheck reads the
                // configuration back through this virtual property.
                xmlConfiguration = value;

                // Any reassignment, even of the same node, invalidates the cached one-level check.
                // Editing the node in place does not.
                areFilterSortingCollectionsRevisionNeeded = true;

                if (doColoring)
                {                    
                    // Custom selections get the default back colour, and standard ones the grey
                    // (200, 200, 200).
                    BackColor = CustomCheck () ? BACK_COLOR_CUSTOM_SELECT : BACK_COLOR_CANONIC_SELECT;
                }

                ToolTipReset ();
            }
        }

        #region Методы для работы с осями / секциями по отдельности

        /// <summary>
        /// Выбран один элемент иерархии для осей ???
        /// </summary>
        /// <param name="aFirstSelectedLevelID">Выбранный элемент</param>
        /// <returns>Выбран один элемент иерархии для осей ???</returns>
        public bool OneLevelSelectCheck (out string aFirstSelectedLevelID)
        {
            // The result and LevelID are cached until XmlConfiguration is assigned again.
            if (areFilterSortingCollectionsRevisionNeeded)
            {
                caninocalChecked = OneLevelSelectEvaluate (out caninocalFirstSelectedLevelID);
            }

            areFilterSortingCollectionsRevisionNeeded = false;

            aFirstSelectedLevelID = caninocalFirstSelectedLevelID;

            return caninocalChecked;
        }

        #endregion region Методы для работы с осями / секциями по отдельности

        #endregion IXmlConfiguration Members
    }
}
