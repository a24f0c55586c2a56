using System;
using System.Collections.Generic;
using FrameworkBase.Exceptions;

namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    /// <summary>
    /// A null list means that kind of object is not restricted. An empty list is not null, so it
    /// still counts as a restriction.
    /// </summary>
    [Serializable]
    public class CubeRestrictions
    {
        /// <summary>
        /// Ограничения на атрибуты измерений.
        /// </summary>
        private List<DimensionHierarchyRestriction> mDimensionHierarchyRestrictions;
        /// <summary>
        /// Ограничения на меры.
        /// </summary>
        private List<string> mMeasureRestrictions;
        /// <summary>
        /// Ограничения на KPI
        /// </summary>
        private List<string> mKpiRestrictions;
        /// <summary>
        /// Ограничения на вычисления.
        /// </summary>
        private List<string> mCalculationRestrictions;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public CubeRestrictions() { }

        #region Статические методы

        /// <summary>
        /// Разбирает имя меры на составляющие.
        /// </summary>
        /// <param name="aMeasureFullName">Имя меры.</param>
        /// <returns>Имя меры без квадратных скобок.</returns>
        public static string MeasureNameGet(string aMeasureFullName)
        {
            // The name must hold exactly one dot. "[Measures].[Sales]" gives "Sales", but a
            // bracketed name that contains a dot throws. The first part is not checked.
            string[] nameParts = aMeasureFullName.Split('.');
            if (nameParts.Length != 2)
            {
                throw new ExceptionFramework(string.Format("Measure name {0} is not valid", aMeasureFullName));
            }

            string measureName = nameParts[1].TrimStart('[');
            measureName = measureName.TrimEnd(']');
            return measureName;
        }
        /// <summary>
        /// Разбирает имя иерархии на составляющие.
        /// </summary>
        /// <param name="aDimensionHierarchy">Имя иерархии.</param>
        /// <param name="aDimension">[out] Имя измерения.</param>
        /// <param name="aHierarchy">[out] Имя иерархии.</param>
        public static void DimensionHierarchyNamePartsGet(string aDimensionHierarchy, out string aDimension, out string aHierarchy)
        {
            // The rule is the same as for measures. "[Date].[Calendar]" gives "Date" and
            // "Calendar", while "[Date].[Calendar].[Year]" throws.
            string[] nameParts = aDimensionHierarchy.Split('.');
            if (nameParts.Length != 2)
            {
                throw new ExceptionFramework(string.Format("Hierarchy name {0} is not valid", aDimensionHierarchy));
            }

            aDimension = nameParts[0].TrimStart('[');
            aDimension = aDimension.TrimEnd(']');
            aHierarchy = nameParts[1].TrimStart('[');
            aHierarchy = aHierarchy.TrimEnd(']');
        }
        /// <summary>
        /// Ищет ограничения одного измерения в списке ограничений.
        /// </summary>
        /// <param name="aDimensionName">Имя измерения</param>
        /// <returns>Элементы ограничения найденные по имени измерения, либо null, если ничего не найдено.</returns>
        public DimensionHierarchyRestriction DimensionRestrictionFind(string aDimensionName)
        {
            return DimensionRestrictionFind(DimensionHierarchyRestrictions, aDimensionName);
        }
        /// <summary>
        /// Ищет ограничения одного измерения в списке ограничений.
        /// </summary>
        /// <param name="aRestrictions">Список ограничений на измерения.</param>
        /// <param name="aDimensionName">Имя измерения</param>
        /// <returns>Элементы ограничения найденные по имени измерения, либо null, если ничего не найдено.</returns>
        public static DimensionHierarchyRestriction DimensionRestrictionFind(List<DimensionHierarchyRestriction> aRestrictions, string aDimensionName)
        {
            // Names are compared with ==, so the match is exact and case-sensitive, and the first
            // match wins. The list must not be null, including the instance overload's property.
            return aRestrictions.Find(delegate(DimensionHierarchyRestriction a) { return a.DimensionName == aDimensionName; });
        }
        /// <summary>
        /// Добавление иерархии  в список ограничений на измерения.
        /// </summary>
        /// <param name="aDimensionHierarchyRestrictions">Список ограничений на измерения.</param>
        /// <param name="aDimensionHierarchy">Имя иерархии.</param>
        public static void DimensionRestrictionAdd(List<DimensionHierarchyRestriction> aDimensionHierarchyRestrictions, string aDimensionHierarchy)
        {
            string dimension;
            string hierarchy;
            DimensionHierarchyNamePartsGet(aDimensionHierarchy, out dimension, out hierarchy);

            // There is one entry per dimension, so several hierarchies of the same dimension
            // merge. "[Date].[Year]", "[Date].[Month]" and "[Date].[Year]" give a single Date
            // entry with Year and Month.
            DimensionHierarchyRestriction r = aDimensionHierarchyRestrictions.Find(
                delegate(DimensionHierarchyRestriction a)
                {
                    return a.DimensionName == dimension;
                });

            if (r == null)
            {
                aDimensionHierarchyRestrictions.Add(r = new DimensionHierarchyRestriction { DimensionName = dimension });
            }

            // A repeated hierarchy is skipped, so each hierarchy appears only once in a dimension.
            if (!r.Hierarchies.Contains(hierarchy))
            {
                r.Hierarchies.Add(hierarchy);
            }
        }
        #endregion

        #region Функции подготовки ограничений

        /// <summary>
        /// Выбирает из ограничений имена мер.
        /// </summary>
        /// <param name="aMeasureRestrictions">Список ограничений</param>
        /// <returns>Список мер.</returns>
        public static List<string> MeasuresRestrictionsPrepare(List<string> aMeasureRestrictions)
        {
            // Null stays null so that this kind keeps meaning "not restricted". An empty list
            // gives an empty list.
            if (aMeasureRestrictions == null)
            {
                return null;
            }
            List<string> restrictions = new List<string>(aMeasureRestrictions.Count);
            foreach (string s in aMeasureRestrictions)
            {
                // Any malformed name throws and aborts the whole preparation.
                restrictions.Add(MeasureNameGet(s));
            }

            return restrictions;
        }
        /// <summary>
        /// Создает ограничения на измерения по заданным ограничениям.
        /// </summary>
        /// <param name="aDimensionHierarchyRestriction">Ограничения в формате [Dimenson].[Hierarchy]</param>
        public static List<DimensionHierarchyRestriction> DimensionRestrictionsPrepare(List<string> aDimensionHierarchyRestriction)
        {
            // Null passes through for the same reason as with measures.
            if (aDimensionHierarchyRestriction == null)
            {
                return null;
            }
            // The count is only an upper bound, since entries of the same dimension merge.
            List<DimensionHierarchyRestriction> restrictions = new List<DimensionHierarchyRestriction>(aDimensionHierarchyRestriction.Count);
            foreach (string s in aDimensionHierarchyRestriction)
            {
                DimensionRestrictionAdd(restrictions, s);
            }
            return restrictions;
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Ограничения на атрибуты измерений.
        /// </summary>
        public List<DimensionHierarchyRestriction> DimensionHierarchyRestrictions
        {
            get { return mDimensionHierarchyRestrictions; }
            set { mDimensionHierarchyRestrictions = value; }
        }
        /// <summary>
        /// Ограничения на меры.
        /// </summary>
        public List<string> MeasureRestrictions
        {
            get { return mMeasureRestrictions; }
            set { mMeasureRestrictions = value; }
        }
        /// <summary>
        /// Ограничения на KPI
        /// </summary>
        public List<string> KpiRestrictions
        {
            get { return mKpiRestrictions; }
            set { mKpiRestrictions = value; }
        }
        /// <summary>
        /// Ограничения на вычисления.
        /// </summary>
        public List<string> CalculationRestrictions
        {
            get { return mCalculationRestrictions; }
            set { mCalculationRestrictions = value; }
        }
        /// <summary>
        /// Проверяет, что ограничения не установлены. Незаполненные поля ограничений считаются отсутствующими.
        /// </summary>
        public bool Unrestricted
        {
            get
            {
                // This is true only when all four lists are null. Empty lists still count as
                // restrictions.
                return DimensionHierarchyRestrictions == null && MeasureRestrictions == null && KpiRestrictions == null && CalculationRestrictions == null;
            }
        }
        #endregion
    }
}
