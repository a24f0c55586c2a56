using System;

namespace OlapFramework.Olap.MDX
{
    /// <summary>
    /// Параметры расчётного члена
    /// </summary>
    [Serializable]
    public class CalculationMDX
    {
        private bool _IsMeasure;
        private bool _IsSet;
        private string _HierarchyID;
        private string _FormatString;
        private string _MDX;
        private int _SolveOrder;
        private bool _IsDynamic;
        private int _OverType;
        private string _Configuration;

        /// <summary>
        /// Only the public constructors fix the flag combinations: a plain member (neither flag), a
        /// measure (IsMeasure, HierarchyID "[Measures]"), or a set (IsSet, no format string,
        /// SolveOrder 0, plus a configuration). The setters allow any combination afterwards.
        /// </summary>
        private CalculationMDX(
            bool aIsMeasure,
            bool aIsSet,
            string aHierarchyID,
            string aFormatString,
            string aMDX,
            int aSolveOrder,
            bool aIsDynamic,
            int aOverType,
            string aConfiguration)
        {
            _IsMeasure = aIsMeasure;
            _IsSet = aIsSet;
            _HierarchyID = aHierarchyID;
            _FormatString = aFormatString;
            _MDX = aMDX;
            _SolveOrder = aSolveOrder;
            _IsDynamic = aIsDynamic;
            _OverType = aOverType;
            _Configuration = aConfiguration;
        }
        /// <summary>
        /// Параметры расчётного члена
        /// </summary>
        public CalculationMDX()
        { }
        /// <summary>
        /// Параметры расчётного члена
        /// </summary>
        /// <param name="aHierarchyID">ID измерения. Например: [Имя раздела].[Имя измерения]</param>
        /// <param name="aFormatString">Формат</param>
        /// <param name="aMDX">Выражение</param>
        /// <param name="aSolveOrder">Вычислительный порядок</param>
        public CalculationMDX(
            string aHierarchyID,
            string aFormatString,
            string aMDX,
            int aSolveOrder)
            : this(false, false, aHierarchyID, aFormatString, aMDX, aSolveOrder, false, 0, null)
        { }
        /// <summary>
        /// Параметры расчётного члена
        /// </summary>
        /// <param name="aFormatString">Формат</param>
        /// <param name="aMDX">Выражение</param>
        /// <param name="aSolveOrder">Вычислительный порядок</param>
        /// <param name="aIsDynamic">Динамичность</param>
        /// <param name="aOverType">Перекрытие</param>
        public CalculationMDX(
            string aFormatString,
            string aMDX,
            int aSolveOrder,
            bool aIsDynamic,
            int aOverType)
            : this(true, false, "[Measures]", aFormatString, aMDX, aSolveOrder, aIsDynamic, aOverType, null)
        { }
        /// <summary>
        /// Параметры расчётного члена
        /// </summary>
        /// <param name="aHierarchyID">ID измерения. Например: [Имя раздела].[Имя измерения]</param>
        /// <param name="aMDX">Выражение</param>
        /// <param name="aConfiguration">XML конфигурация</param>
        public CalculationMDX(
            string aHierarchyID,
            string aMDX,
            string aConfiguration)
            : this(false, true, aHierarchyID, null, aMDX, 0, false, 0, aConfiguration)
        { }
        /// <summary>
        /// Считается расчетной мерой
        /// </summary>
        public bool IsMeasure { get { return _IsMeasure; } set { _IsMeasure = value; } }
        /// <summary>
        /// Считается расчетным множеством
        /// </summary>
        public bool IsSet { get { return _IsSet; } set { _IsSet = value; } }
        /// <summary>
        /// ID измерения. Например: [Имя раздела].[Имя измерения]
        /// </summary>
        public string HierarchyID { get { return _HierarchyID; } set { _HierarchyID = value; } }
        /// <summary>
        /// Формат
        /// </summary>
        public string FormatString { get { return _FormatString; } set { _FormatString = value; } }
        /// <summary>
        /// Выражение
        /// </summary>
        public string MDX { get { return _MDX; } set { _MDX = value; } }
        /// <summary>
        /// Вычислительный порядок
        /// </summary>
        public int SolveOrder { get { return _SolveOrder; } set { _SolveOrder = value; } }
        /// <summary>
        /// Признак динамичности агрегированных значений
        /// </summary>
        public bool IsDynamic { get { return _IsDynamic; } set { _IsDynamic = value; } }
        /// <summary>
        /// Вид перекрытия агрегированных значений.
        /// </summary>
        public int OverType { get { return _OverType; } set { _OverType = value; } }
        /// <summary>
        /// XML конфигурация
        /// </summary>
        public string Configuration { get { return _Configuration; } set { _Configuration = value; } }
    }
}
