using System.Collections.Generic;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Data;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

namespace OlapFormsFramework.Windows.Forms.Grid
{
    /// <summary>
    /// Хранит данные для экспорта
    /// </summary>
    public sealed class TreeMapExportData
    {
        // Поля.
        private List<string[]> fActionsMeasures;                //Массив Actions-ов
        private GradientKindClass fGradient;                    //Тип градиента
        /// <summary>
        /// Stored as passed; nothing here checks that it matches the number of groups in the tree.
        /// </summary>
        private int fGroupCount;                                //Количество групп
        /// <summary>
        /// Fixed at construction; nothing in this class recomputes it when the tree or captions
        /// change.
        /// </summary>
        private bool fIsActual;                                 //Флаг Актуальности данных
        private IDictionary<string, string> fLevelsCaptions;    //Captions-ы уровней
        /// <summary>
        /// Nothing here ties captions, identifiers and action arrays to the same length or order.
        /// </summary>
        private List<string> fMeasuresCaptions;                 //Captions-ы мер
        private FormatRulesClass fMeasuresFormatRules;          //Правила форматирования мер
        private List<string> fMeasuresIDs;                      //Идентификаторы мер
        /// <summary>
        /// The colour range is kept exactly as passed; nothing here checks that MinColor does not
        /// exceed MaxColor.
        /// </summary>
        private double fMaxColor;                               //Максимальное значение "по цвету"
        private double fMinColor;                               //Минимальное значение "по цвету"
        private string fSliceText;                              //Текст в блоке "Свернутые элементы"
        private OlapTreeMapTree fTree;                          //Дерево, на основании которого составлен отчет
        //Конструкторы.
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="aActionsMeasures">Массив Actions-ов</param>
        /// <param name="aGradient">Тип градиента</param>
        /// <param name="aGroupCount">Количество групп</param>
        /// <param name="aIsActual">Флаг Актуальности данных</param>
        /// <param name="aLevelsCaptions">Captions-ы уровней</param>
        /// <param name="aMeasuresCaptions">Captions-ы мер</param>
        /// <param name="aMeasuresFormatRules">Правила форматирования мер</param>
        /// <param name="aMaxColor">Максимальное значение "по цвету"</param>
        /// <param name="aMinColor">Минимальное значение "по цвету"</param>
        /// <param name="aMeasuresIDs">Идентификаторы мер</param>
        /// <param name="aSliceText">Текст в блоке "Свернутые элементы"</param>
        /// <param name="aTree">Дерево, на основании которого составлен отчет</param>
        public TreeMapExportData(List<string[]> aActionsMeasures, GradientKindClass aGradient, int aGroupCount, bool aIsActual, IDictionary<string, string> aLevelsCaptions,
            List<string> aMeasuresCaptions, FormatRulesClass aMeasuresFormatRules, List<string> aMeasuresIDs, double aMaxColor, double aMinColor, string aSliceText, OlapTreeMapTree aTree)
        {
            // The constructor stores the caller's references as given, with no copies and no null
            // checks. Later changes to these lists, the dictionary, the rules or the tree show
            // through the properties, and a null argument comes back as a null property.
            fActionsMeasures = aActionsMeasures;
            fGradient = aGradient;
            fGroupCount = aGroupCount;
            fIsActual = aIsActual;
            fLevelsCaptions = aLevelsCaptions;
            fMaxColor = aMaxColor;
            fMeasuresFormatRules = aMeasuresFormatRules;
            fMeasuresIDs = aMeasuresIDs;
            fMeasuresCaptions = aMeasuresCaptions;
            fMinColor = aMinColor;
            fSliceText = aSliceText;
            fTree = aTree;
        }
        //Свойства.
        
        #region Свойства
        /// <summary>
        /// Массив Actions-ов
        /// </summary>
        public List<string[]> ActionsMeasures { get { return fActionsMeasures; } }
        /// <summary>
        /// Тип градиента
        /// </summary>
        public GradientKindClass Gradient { get { return fGradient; } }
        /// <summary>
        /// Количество групп
        /// </summary>
        public int GroupCount { get { return fGroupCount; } }
        /// <summary>
        /// Флаг Актуальности данных
        /// </summary>
        public bool IsActual { get { return fIsActual; } }
        /// <summary>
        /// Captions-ы уровней
        /// </summary>
        public IDictionary<string, string> LevelsCaptions { get { return fLevelsCaptions; } }
        /// <summary>
        /// Captions-ы мер
        /// </summary>
        public List<string> MeasuresCaptions { get { return fMeasuresCaptions; } }
        /// <summary>
        /// Правила форматирования мер
        /// </summary>
        public FormatRulesClass MeasuresFormatRules { get { return fMeasuresFormatRules; } }
        /// <summary>
        /// Идентификаторы мер
        /// </summary>
        public List<string> MeasuresIDs { get { return fMeasuresIDs; } }
        /// <summary>
        /// Максимальное значение "по цвету"
        /// </summary>
        public double MaxColor { get { return fMaxColor; } }
        /// <summary>
        /// Минимальное значение "по цвету"
        /// </summary>
        public double MinColor { get { return fMinColor; } }
        /// <summary>
        /// Текст в блоке "Свернутые элементы"
        /// </summary>
        public string SliceText { get { return fSliceText; } }
        /// <summary>
        /// Дерево, на основании которого составлен отчет
        /// </summary>
        public OlapTreeMapTree Tree { get { return fTree; } }
        #endregion
    }
}
