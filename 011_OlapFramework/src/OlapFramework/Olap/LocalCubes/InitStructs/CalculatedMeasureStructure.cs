/*
 * Holds one calculated measure: its name, caption, type, visibility and the MDX statement that
 * creates it. A string converts implicitly into a server-type measure with only its name set, and
 * InfoUpdate then builds the creation statement from that name, so Name must be set before
 * InfoUpdate is called. ID and Name share one field: ID wraps the name as [Measures].[name], and
 * setting ID parses the name back out through CubeStructure.RegMeasure.
 */
using System;
using System.Text.RegularExpressions;

namespace OlapFramework.Olap.LocalCubes.InitStructs
{
    public class CalculatedMeasureStructure
    {
        #region Фиелды

        private string mCaptionNew;
        private string mMDX;
        private string mCaption;
        private string mName;
        private CalculatedMeasureType mType;
        private bool mVisible;
        #endregion

        /// <summary>
        /// Конструктор
        /// </summary>
        public CalculatedMeasureStructure()
        {
        }

        /// <summary>
        /// Конструктор расчетной меры
        /// </summary>
        /// <param name="aName">Имя расчетной меры</param>
        public static implicit operator CalculatedMeasureStructure(string aName)
        {
            // Only Name and Type are set here, so Caption and MDX stay null and Visible stays
            // false until they are assigned.
            return new CalculatedMeasureStructure
            {
                Name = aName,
                Type = CalculatedMeasureType.cmtServer
            };
        }

        /// <summary>
        /// Обновление информации о расчетной мере
        /// </summary>
        public void InfoUpdate(string aCaption, string aMDX, int aSolveOrder, string aFormatString)
        {
            Caption = aCaption;
            // Caption is stored but not put into the MDX; for example, Name "Profit", aMDX
            // "[Measures].[A]-[Measures].[B]", format "#,0" and solve order 10 give Create Member
            // CURRENTCUBE.[Measures].[Profit] AS [Measures].[A]-[Measures].[B], FORMAT_STRING =
            // "#,0", SOLVE_ORDER = 10.
            MDX = string.Format(@"Create Member CURRENTCUBE.[Measures].[{0}] AS {1}, FORMAT_STRING = ""{2}"", SOLVE_ORDER = {3}", Name, aMDX, aFormatString, aSolveOrder);
        }

        /// <summary>
        /// MDX запроса расчетной меры
        /// </summary>
        public string MDX
        {
            get { return mMDX; }
            set { mMDX = value; }
        }
        /// <summary>
        /// Заголовок расчетной меры
        /// </summary>
        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; }
        }
        /// <summary>
        /// Новый заголовок расчетной меры.
        /// </summary>
        public string CaptionNew
        {
            // A null or empty new caption falls back to Caption.
            get { return string.IsNullOrEmpty(mCaptionNew) ? Caption : mCaptionNew; }
            set { mCaptionNew = value; }
        }
        /// <summary>
        /// Имя расчетной меры
        /// </summary>
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        /// <summary>
        /// Тип расчетной меры
        /// </summary>
        public CalculatedMeasureType Type
        {
            get { return mType; }
            set { mType = value; }
        }
        /// <summary>
        /// Видимость расчетной меры
        /// </summary>
        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
        /// <summary>
        /// Получение и установка ID расчетной меры.
        /// </summary>
        public string ID
        {
            // With a null Name this yields "[Measures].[]".
            get { return string.Format(@"[Measures].[{0}]", Name); }
            set
            {
                if (value == null)
                {
                    Name = null;
                }
                else
                {
                    Match m = CubeStructure.RegMeasure.Match(value);
                    // When the pattern captures no measure group, Name keeps its previous value.
                    if (m.Groups["measure"].Success)
                    {
                        Name = m.Groups["measure"].Value;
                    }
                }
            }
        }
    }
}
