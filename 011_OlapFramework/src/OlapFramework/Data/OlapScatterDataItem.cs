using System;
using System.Collections.Specialized;
using System.Drawing;
using FrameworkBase.Utils;

namespace OlapFramework.Data
{
    /// <summary>
    /// Описавет элемент (точка) на диаграмме (OlapScatterChartView)
    /// </summary>
    public class OlapScatterDataItem : ICloneable
    {
        /// <summary>
        /// Индекс цвета для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public const int M_COLOR_IND = 3;
        /// <summary>
        /// Индекс размера для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public const int M_SIZE_IND = 2;
        /// <summary>
        /// Индекс координаты х для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public const int M_X_IND = 0;
        /// <summary>
        /// Индекс координаты y для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public const int M_Y_IND = 1;
        /// <summary>
        /// Количество мер для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public const int MEASURES_COUNT = 4;
        /// <summary>
        /// Color, size, X and Y are stored apart from the measures; nothing in this class derives
        /// them from the measures.
        /// </summary>
        private Color mcolor;
        /// <summary>
        /// One bit per measure with mask 1 &lt;&lt; index: X is 1, Y is 2, size is 4 and colour is
        /// 8.
        /// </summary>
        private BitVector32 _IsInterpolated;
        private MeasureValue[] _measures;
        private float msize;
        private float _X;
        private float _Y;
        /// <summary>
        /// Инициализация элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        /// <param name="aMeasures">Значение измерений элемента (точки) на диаграмме (OlapScatterChartView)</param>
        public OlapScatterDataItem(MeasureValue[] aMeasures)
        {
            // Exactly MEASURES_COUNT values are required because the accessors index 0 to 3
            // without checks. The array is kept by reference, not copied, so changes made by the
            // caller show in this item.
            if (aMeasures == null)
            {
                throw new System.ArgumentException("Array can not be null", "aMeasures");
            }
            if (aMeasures.Length != 4)
            {
                throw new System.ArgumentException(string.Format("Array must have exactly OlapScatterDataItem.MEASURES_COUNT({0}) elements, but it have {1} elements", 4, aMeasures.Length), "aMeasures");
            }
            this._measures = aMeasures;
            this._IsInterpolated = new BitVector32(0);
        }

        /// <summary>
        /// Explicit ICloneable member that forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public OlapScatterDataItem Clone()
        {
            // Measures go through ArrayClone and all display fields are copied. BitVector32 is a
            // struct, so the interpolation flags are copied by value.
            OlapScatterDataItem item = new OlapScatterDataItem(FrameworkBase.Utils.BaseUtils.ArrayClone<MeasureValue>(this._measures))
            {
                mcolor = this.mcolor,
                _X = this._X,
                _Y = this._Y,
                msize = this.msize,
                _IsInterpolated = this._IsInterpolated
            };
            return item;
        }
        /// <summary>
        /// Возвращает значение, указывающее, была ли проведена интерпаляция по заданном измерени
        /// </summary>
        /// <param name="aMeasureIndex">Номер измерения</param>
        /// <returns>Возвращает true, если была проведена интерполяция или false, если нет</returns>
        public bool MeasureInterpolatedGet(int aMeasureIndex)
        {
            // aMeasureIndex is expected in 0..3; index 2 tests mask 4.
            return this._IsInterpolated[1 << aMeasureIndex];
        }
        /// <summary>
        /// Устанавливает значение, указывающее, была ли проведена интерпаляция по заданном измерени
        /// </summary>
        /// <param name="aMeasureIndex">Номер измерения</param>
        /// <param name="aValue">Флаг, который показываед, была ли проведена интерполяция</param>
        public void MeasureInterpolatedSet(int aMeasureIndex, bool aValue)
        {
            this._IsInterpolated[1 << aMeasureIndex] = aValue;
        }
        /// <summary>
        /// Возвращает true, если элемент (точка) может быть показан на точечной диаграмме (OlapScatterChartView), и false, если нет
        /// </summary>
        public bool CanShow
        {
            get
            {
                MeasureValueType mvType = this._measures[0].ValueType;
                // True only when bit 0 is set in both the X and Y value types. This is a bitwise
                // test, not the mvtNumber mask used by CanXShow and CanYShow.
                return (((((int)mvType) & ((int)this._measures[1].ValueType)) & 1) != 0);
            }
        }
        /// <summary>
        /// Возвращает true, если существует значение мера по оси Х, и false, если нет
        /// </summary>
        public bool CanXShow
        {
            get
            {
                return ((this._measures[0].ValueType & MeasureValueType.mvtNumber) == MeasureValueType.mvtNumber);
            }
        }
        /// <summary>
        /// Возвращает true, если существует значение мера по оси Y, и false, если нет
        /// </summary>
        public bool CanYShow
        {
            get
            {
                return ((this._measures[1].ValueType & MeasureValueType.mvtNumber) == MeasureValueType.mvtNumber);
            }
        }
        /// <summary>
        /// Возвращает соедержимое цвета элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public Color Color
        {
            get
            {
                return this.mcolor;
            }
            set
            {
                this.mcolor = value;
            }
        }
        /// <summary>
        /// Возвращает значение, указывающее, была ли решена задача интерпаляции по одной из мер или более
        /// </summary>
        public bool IsInterpolated
        {
            get
            {
                // True when any measure has its interpolation flag set.
                return (this._IsInterpolated.Data != 0);
            }
        }
        /// <summary>
        /// Возвращает данные меры для цвета элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public MeasureValue MColor
        {
            get
            {
                return this._measures[3];
            }
        }
        /// <summary>
        /// Возвращает данные мера для размера для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public MeasureValue[] Measures
        {
            get
            {
                // Returns the live array; Interpolate and XYAxesPrepare write through it.
                return this._measures;
            }
        }
        /// <summary>
        /// Возвращает данные мера для размера для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public MeasureValue MSize
        {
            get
            {
                return this._measures[2];
            }
        }
        /// <summary>
        /// Возвращает данные мера для координаты Х для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public MeasureValue MX
        {
            get
            {
                return this._measures[0];
            }
        }
        /// <summary>
        /// Возвращает данные мера для координаты Y для элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public MeasureValue MY
        {
            get
            {
                return this._measures[1];
            }
        }
        /// <summary>
        /// Возвращает содержимое размера элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public float Size
        {
            get
            {
                return this.msize;
            }
            set
            {
                this.msize = value;
            }
        }
        /// <summary>
        /// Возвращает соедержимое координаты Х элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public float X
        {
            get
            {
                return this._X;
            }
            set
            {
                this._X = value;
            }
        }
        /// <summary>
        /// Возвращает соедержимое координаты Y элемента (точки) на диаграмме (OlapScatterChartView)
        /// </summary>
        public float Y
        {
            get
            {
                return this._Y;
            }
            set
            {
                this._Y = value;
            }
        }
    }
}
