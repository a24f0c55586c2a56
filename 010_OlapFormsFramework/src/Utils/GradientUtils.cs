using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using FrameworkBase.Exceptions;
using FormsFramework.Utils;
using DevExpress.XtraCharts;
using OlapFramework.Data;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;

namespace OlapFormsFramework.Utils
{
    /// <summary>
    /// Colour helpers: HSB with all parts on 0..255, HSL with hue in degrees and the rest in 0..1,
    /// value-driven gradients, distinct chart colours and rule-based cell highlighting.
    /// </summary>
    public static class GradientUtils 
    {
        /// <summary>
        /// Defaults on the 0..255 scale of HSB2RGB; 204 is 80% of 255.
        /// </summary>
        public const byte ALPHA_DEFAULT = 255;
        public const byte HUE_DEFAULT = 127;
        public const byte SATURATION_DEFAULT = 204;
        public const byte BRIGHTNESS_DEFAULT = 204;

        private const int TEXT_STYLE_BOLD = 2;
        private const int TEXT_STYLE_ITALIC = 1;

        /*! Factors of allocated colors for using of gradient */
        private static readonly float[] COLORS_FACTORS = new float[] { 1.0f, 1.3f, 0.5f }; // PastelKit
        /* Palette for exceed color number */
        private static readonly Palette defaultPalette = Palettes.PastelKit; //PastelKit
        /* The number of colors in palette */
        private static readonly int defaultPaletteCount = ((CollectionBase)defaultPalette).Count;

        /*! 
        Получение цвета по значению
        \return Цвет
        */
        private static Color ColorFromRangeGet(byte aColor, decimal aValue, decimal aMinValue, decimal aMaxValue, bool aUseSteps, int aSteps, bool aReversed)
        {
            // Maps aValue within aMinValue..aMaxValue to a colour of hue aColor, continuously or
            // in aSteps bands; aReversed makes intensity grow towards the minimum.
            decimal delta; //решение проблемы переполнения decimal
            try
            {
                delta = aMaxValue - aMinValue; //сдвиг шкалы определения цвета
            }
            catch (System.OverflowException)
            {
                aValue = aValue / 2;
                // Halving alone can still overflow, because half of decimal.MaxValue rounds up, so
                // the halves of MaxValue and -MaxValue still differ by more than MaxValue. Pulling
                // each bound in by one keeps the difference representable. The value is then
                // clamped into the narrowed range, and its ratio within the range stays about the
                // same as before halving.
                aMinValue = (aMinValue / 2) + 1;
                aMaxValue = (aMaxValue / 2) - 1;
                aValue = (aValue < aMinValue ? aMinValue : aValue);
                aValue = (aValue > aMaxValue ? aMaxValue : aValue);
                delta = aMaxValue - aMinValue; 
            }
            // A flat range would divide by zero below, so it and a single step get one fixed
            // colour: the hue at full saturation and brightness 153.
            if (delta == 0 || (aUseSteps && aSteps == 1))
            {// возникает исключение (деление на 0), если MinValue=MaxValue
                return HSB2RGB(aColor, 255,153);
            }
            else 
                if (aUseSteps)
                {
                    // определяем, в каком диапозоне находится значение
                    int valueInterval = (int)((aValue - aMinValue) * aSteps / delta); //диапозон
                    // Worked example with min 0, max 100 and 5 steps: value 0 gives interval 0 and
                    // value 100 gives 5. Unreversed, both move up by one and 6 is pulled back to
                    // 5, so the range is 1..5. Reversed, 5 is pulled back to 4, so the range is
                    // 0..4. ColorFromGradientGet subtracts reversed intervals from aSteps, so both
                    // directions end as a ratio from 1/aSteps to 1, never zero.
                    if (!aReversed) valueInterval += 1; // aReversed=true, интервал считается справа налево; aReversed=false - слева направо
                    // если значение попало за пределы (бывает, например, если += 1), то возвращаем в поле зрения
                    if (valueInterval > aSteps ||
                        (valueInterval == aSteps && aReversed != false)) valueInterval -= 1;
                    return ColorFromGradientGet(aColor, valueInterval, aSteps, aReversed, false);
                }
                else
                {
                    return ColorFromGradientGet(aColor, aValue - aMinValue, delta, aReversed, false);
                }
        }

        /*!
        Получение элемента данных, который пересекается по временным иерархиям с переданными деревьями от текущих данных
        \param aData Куб, по которому определяются значения от информации, вывяляемой по деревьям
        \param aTreeLeft Дерево измерений с левой стороны достабра от текущего фокуса определения
        \param aTreeTop Дерево измерений с верхней стороны достабра от текущего фокуса определения
        */
        private static OlapDataItem DataItemGet(OlapDataArray aData, OlapDataTree aTreeLeft, OlapDataTree aTreeTop)
        {
            // определяем индекс в данных для части временной иерархии переданного дерева 
            int leftIndex = TreeIndexGet(aData.TreeLeft.Leafs, aTreeLeft);
            // null when either tree has no matching leaf; the caller then treats the cell like a
            // NULL value.
            if (leftIndex < 0) return null;
            int topIndex = TreeIndexGet(aData.TreeTop.Leafs, aTreeTop);
            if (topIndex < 0) return null;
            return aData[leftIndex, topIndex];
        }

        /*!
        Определения подсветки элементов по правилам
        \param aData Куб данных
        \param aItem Выбранные данные для определения подсветки (значения для дерева aTreeLeft и aTreeTop)
        \param aMeasureID Меры, по которой определяется подсветка
        \param aTreeLeft Одно из измерений, по которому определяются данные для подсверки
        \param aTreeTop Одно из измерений, по которому определяются данные для подсверки
        \param aHighlightRules Список правил подсветки
        \param aHighlightValues Массив данных (в виде OlapDataArray) для определения минимума и максимума для мер
        \param aNullItemsExists Признак существования NULL-значений в данных
        \param aType
        \return Подсветка элемента по правилам в соответствии с настройками мер
        */
        private static bool HighlightingCalculate(OlapDataArray aData, OlapDataItem aItem, string aMeasureID, OlapDataTree aTreeLeft, OlapDataTree aTreeTop,
            List<HighlightRuleClass> aHighlightRules, Hashtable aHighlightValues, bool aNullItemsExists,
            float aScale, ref HighlightStyleType aType, ref Font aFont, ref Color aBackColor, ref Color aTextColor)
        {
            bool result = false;
            /* Список мер, связанных с хайтлайтом
            * Каждый раз при переборе правил подсветки за текущим измерением создаётся данный список
            * и обрабатывается в цикле самим правилом, 
            * но подсчёт для каждой моры должен быть осуществлён лишь однажды. */
            Hashtable keepDataItems = new Hashtable();
            // Rules are tried in list order. The first one that applies sets the style and ends
            // the loop, so earlier rules take precedence.
            foreach (HighlightRuleClass highlightRule in aHighlightRules)
            {
                if (!highlightRule.Measures.Contains(aMeasureID)) continue;
                OlapDataItem curDataItem;
                OlapDataArray curArray;
                // Without extra arrays, or when the rule's measure is the cell's own, the cell and
                // its array are used. Otherwise the array of the rule's measure supplies both the
                // item and the minimum and maximum.
                if (aHighlightValues.Count == 0
                    || highlightRule.MeasureID == aMeasureID)
                {
                    curDataItem = aItem;
                    curArray = aData;
                }
                else //генерируем из массива данных меры по деревьям, но лишь однажды
                {
                    curArray = (OlapDataArray)aHighlightValues[highlightRule.MeasureID];
                    // The looked-up item, null included, is cached per measure for this call only,
                    // so several rules on one measure search the trees once.
                    if (keepDataItems.Contains(highlightRule.MeasureID))
                        curDataItem = (OlapDataItem)keepDataItems[highlightRule.MeasureID];
                    else
                    {
                        curDataItem = DataItemGet(curArray, aTreeLeft, aTreeTop);
                        keepDataItems.Add(highlightRule.MeasureID, curDataItem);
                    }
                }
                decimal minimum = curArray.MinValueGet(highlightRule.MeasureID), maximum = curArray.MaxValueGet(highlightRule.MeasureID);
                decimal itemValue = 0;
                if (curDataItem != null)
                {
                    // Any state other than the four below stops all rule evaluation, leaving the
                    // style untouched and returning false.
                    if (curDataItem.State == OlapDataItemState.odisNumber)
                    {
                        itemValue = (decimal)curDataItem.Value;
                    }
                    else if (curDataItem.State == OlapDataItemState.odisDateTime)
                    {
                        // Dates are compared as OLE Automation day numbers.
                        itemValue = (decimal)((DateTime)curDataItem.Value).ToOADate();
                    }
                    else if (curDataItem.State == OlapDataItemState.odisTotal) //промежуточный результат
                    {
                        // Subtotals are placed at the minimum and totals at the maximum of the
                        // range.
                        itemValue = minimum;
                    }
                    else if (curDataItem.State == OlapDataItemState.odisTotal)
                    {
                        itemValue = maximum;
                    }
                    else
                        break;
                }
                else
                {
                    // hntIgnore skips only this rule; a NullType not listed leaves the value at 0.
                    switch (highlightRule.NullType)
                    {
                        case HighlightNullType.hntIgnore:
                            continue;
                        case HighlightNullType.hntMinimum:
                            itemValue = minimum;
                            break;
                        case HighlightNullType.hntMaximum:
                            itemValue = maximum;
                            break;
                        case HighlightNullType.hntValue:
                            itemValue = highlightRule.NullValue;
                            break;
                    }
                }
                if (highlightRule.IsHighlight)
                {
                    bool isHightligh = false;
                    decimal fromValue, toValue;
                    // Bounds and value are rounded alike, with halves to even, so at precision 1
                    // the value 2.25 equals a bound of 2.2.
                    if (highlightRule.UsePrecision)
                    {
                        fromValue = Math.Round(highlightRule.ValueFrom, highlightRule.Precision);
                        toValue = Math.Round(highlightRule.ValueTo, highlightRule.Precision);
                        itemValue = Math.Round(itemValue, highlightRule.Precision);
                    }
                    else
                    {
                        fromValue = highlightRule.ValueFrom;
                        toValue = highlightRule.ValueTo;
                    }
                    // Between includes both bounds; NotBetween is its exact complement.
                    switch (highlightRule.Condition)
                    {
                        case HighlightCondition.hcBetween:
                            isHightligh = (itemValue >= fromValue && itemValue <= toValue);
                            break;
                        case HighlightCondition.hcEqual:
                            isHightligh = (itemValue == fromValue);
                            break;
                        case HighlightCondition.hcGreater:
                            isHightligh = (itemValue > fromValue);
                            break;
                        case HighlightCondition.hcGreaterEqual:
                            isHightligh = (itemValue >= fromValue);
                            break;
                        case HighlightCondition.hcLess:
                            isHightligh = (itemValue < fromValue);
                            break;
                        case HighlightCondition.hcLessEqual:
                            isHightligh = (itemValue <= fromValue);
                            break;
                        case HighlightCondition.hcNotBetween:
                            isHightligh = (itemValue < fromValue || itemValue > toValue);
                            break;
                        case HighlightCondition.hcNotEqual:
                            isHightligh = (itemValue != fromValue);
                            break;
                        case HighlightCondition.hcGreaterAndLessEqual:
                            isHightligh = (fromValue < itemValue && itemValue <= toValue);
                            break;
                        case HighlightCondition.hcGreaterEqualAndLess:
                            isHightligh = (fromValue <= itemValue && itemValue < toValue);
                            break;
                    }
                    if (isHightligh == true)
                    {
                        HighlightKindClass highlightKind = highlightRule.HighlightKind;
                        FontStyle fontStyle = FontStyle.Regular;
                        // TextStyle is a bit set, 2 for bold and 1 for italic; both can combine.
                        if ((highlightKind.TextStyle & TEXT_STYLE_BOLD) == TEXT_STYLE_BOLD) fontStyle |= FontStyle.Bold;
                        if ((highlightKind.TextStyle & TEXT_STYLE_ITALIC) == TEXT_STYLE_ITALIC) fontStyle |= FontStyle.Italic;
                        // The rule's font size is multiplied by aScale, and the new font replaces
                        // aFont.
                        aFont = FontUtils.FontCreate(highlightKind.FontName, highlightKind.FontSize * aScale, fontStyle);
                        aBackColor = highlightKind.BackColor;
                        aTextColor = highlightKind.TextColor;
                        aType = HighlightStyleType.hstAll;
                        result = true;
                        break;
                    }
                    // A condition that does not match lets the next rule try.
                    continue;
                }
                else
                {// регулируем границы только, если NullValue (а не null или ноль) - норма для хайтлайта
                    // Gradient rules always apply once reached. The range is widened to include
                    // NullValue only when NULL cells exist and NULLs are shown as NullValue, so
                    // substituted values stay on the scale.
                    if (highlightRule.NullType == HighlightNullType.hntValue)
                    {
                        if (aNullItemsExists)
                        {
                            decimal NullValue = highlightRule.NullValue;
                            if (NullValue < minimum) minimum = NullValue;
                            else if (NullValue > maximum) maximum = NullValue;
                        }
                    }
                }

                // The gradient colour replaces only the text or only the background colour; the
                // other colour and the font are kept.
                Color color = GradientUtils.GradientColorGet(highlightRule.GradientKind, itemValue, minimum, maximum, false);
                if (highlightRule.GradientTarget == HighlightGradientTarget.hgtForeColor)
                {
                    aTextColor = color;
                    aType = HighlightStyleType.hstTextColor;
                }
                else
                {
                    aBackColor = color;
                    aType = HighlightStyleType.hstBackColor;
                }
                result = true;
                break;
            }
            return result;
        }

        /*!
        Находит индекс, который соответствует переданному дереву измерного дерева
        \param aTreeItems Массив вершин измерного дерева, в котором осуществляется поиск индекса
        \param aTree Дерево, индекс для которго необходимо найти
        \return Найденный индекс или -1 при ошибке
        */
        private static int TreeIndexGet(IList<OlapDataTree> aTreeItems, OlapDataTree aTree)
        {
            // Searched from the end, so when several leaves match the last one is returned.
            for (int index = aTreeItems.Count - 1; index >= 0; index--)
            {
                if (TreesEqual(aTreeItems[index], aTree)) return index;
            }
            return -1;
        }

        /*!
        Проверка, совпадают ли переданные деревья измерений по именам (ветки мер пропускаются)
        \param aTree Начальное дерево
        \param aTreeCurrent Дерево для сравнения по именам уникальных измерений
        \return Являются ли деревья equals или есть соответсвие переданных деревьев
        */
        private static bool TreesEqual(OlapDataTree aTree, OlapDataTree aTreeCurrent)
        {
            // Names are compared level by level up both parent chains. One "[Measures]" level is
            // skipped on each side before each comparison, so a measure branch in either tree does
            // not break the match. The walk ends when aTree's chain ends; further ancestors of
            // aTreeCurrent are not compared.
            OlapDataTree currentTree = aTree;
            OlapDataTree treeFromData = aTreeCurrent;
            while (currentTree != null)
            {
                if (currentTree.NameHierchy == "[Measures]")
                    currentTree = currentTree.Parent;
                if (currentTree == null) break;
                if (treeFromData == null) return false;
                if (treeFromData.NameHierchy == "[Measures]")
                    treeFromData = treeFromData.Parent;
                if (treeFromData == null) return false;
                if (currentTree.Name != treeFromData.Name) return false;
                currentTree = currentTree.Parent;
                treeFromData = treeFromData.Parent;
            }
            return true;
        }
        #region Using
        /*!
        Формирование цвета на основе переданного, так, чтобы цвет совпадал по разбросу Hue и middle для Saturation
        Разработано на основе наблюдением над перепробованными различными вариантами RGB комбинаций
        \param aHue Цвет в RGB
        */
        public static Color HSB2RGB(byte aHue)
        {
            return HSB2RGB(ALPHA_DEFAULT, aHue, SATURATION_DEFAULT, BRIGHTNESS_DEFAULT);
        }
        /*!
        Формирование цвета на основе переданного, так, чтобы цвет совпадал по middle значению Brightness
        Разработано на основе наблюдением над перепробованными различными вариантами RGB комбинаций
        \param aHue Цвет в RGB
        \param aSaturation
        */
        public static Color HSB2RGB(byte aHue, byte aSaturation)
        {
            return HSB2RGB(ALPHA_DEFAULT, aHue, aSaturation, BRIGHTNESS_DEFAULT);
        }
        /*!
        Конвертация HSB в RGB для типов данных float
        \param aHue
        \param aSaturation
        \param aBrightness
        \return RGB цвет
        */
        public static Color HSB2RGB(float aHue, float aSaturation, float aBrightness)
        {
            // Degrees 0..360 and fractions 0..1 are scaled to 0..255; 180° becomes 128.
            return HSB2RGB(ALPHA_DEFAULT, (byte)Math.Round(255f * aHue / 360f), (byte)Math.Round(255f * aSaturation), (byte)Math.Round(255f * aBrightness));
        }
        /*!
        Конвертация HSB в RGB для типов данных byte
        \param aBrightness
        \param aSaturation
        \param aHue
        \return RGB цвет
        */
        public static Color HSB2RGB(byte aHue, byte aSaturation, byte aBrightness)
        {
            return HSB2RGB(ALPHA_DEFAULT, aHue, aSaturation, aBrightness);
        }
        /*!
        Конвертация HSB в RGB для типов данных byte c прозрачностью
        \param aBrightness
        \param aSaturation
        \param aHue
        \return RGB цвет
        */
        public static Color HSB2RGB(byte aAlpha, byte aHue, byte aSaturation, byte aBrightness)
        {
            // Hue 0..255 is split into six sectors about 43 wide, bounded at 43, 86, 129, 172 and
            // 215. In each sector one channel is aBrightness, one is q, and the third moves
            // linearly between them with the distance from the sector edge. For hue 0, saturation
            // 255 and brightness 255: G = 255*(10965 - 43*255)/10965 = 0, giving pure red; hue 43
            // gives yellow.
            const int baseValue = 255;
            const int sectorSize = 43;
            const int maxColorIndex = baseValue * sectorSize;
            // q approximates brightness*(1 - saturation). The shift divides by 256 rather than
            // 255, so full brightness with zero saturation gives 254.
            int q = aBrightness * (baseValue - aSaturation) >> 8;
            if (aHue < 43) return Color.FromArgb(
                    aAlpha,
                    aBrightness,
                    aBrightness * (maxColorIndex - ((sectorSize - aHue) * aSaturation)) / maxColorIndex,
                    q);
            if (aHue < 86) return Color.FromArgb(
                    aAlpha,
                    aBrightness * (maxColorIndex - ((aHue - sectorSize) * aSaturation)) / maxColorIndex,
                    aBrightness,
                    q);
            if (aHue < 129) return Color.FromArgb(
                    aAlpha,
                    q,
                    aBrightness,
                    aBrightness * (maxColorIndex - ((129 - aHue) * aSaturation)) / maxColorIndex);
            if (aHue < 172) return Color.FromArgb(
                    aAlpha,
                    q,
                    aBrightness * (maxColorIndex - ((aHue - 129) * aSaturation)) / maxColorIndex,
                    aBrightness);
            if (aHue < 215) return Color.FromArgb(
                    aAlpha,
                    aBrightness * (maxColorIndex - ((215 - aHue) * aSaturation)) / maxColorIndex,
                    q,
                    aBrightness);
            return Color.FromArgb(
                    aAlpha,
                    aBrightness,
                    q,
                    aBrightness * (maxColorIndex - ((aHue - 215) * aSaturation)) / maxColorIndex);
        }
        #endregion

        #region Convert
        /// <summary>
        /// Hue is in degrees 0..360, saturation and luminance in 0..1. Inputs out of range are
        /// clamped, so a lightness scaled past 1 gives white. Alpha is always 255.
        /// </summary>
        public static Color HSL2RGB(float aHue, float aSaturation, float aLuminance)
        {
            if (aHue < 0) aHue = 0;
            if (aHue > 360) aHue = 360;
            if (aSaturation < 0) aSaturation = 0;
            if (aSaturation > 1) aSaturation = 1;
            if (aLuminance < 0) aLuminance = 0;
            if (aLuminance > 1) aLuminance = 1;

            aHue /= 360;

            double r, g, b = 0;
            if (aLuminance == 0)
                r = g = b = 0;
            else if (aSaturation == 0)
                r = g = b = aLuminance;
            else
            {
                double temp2 = ((aLuminance <= 0.5) ? aLuminance * (1.0 + aSaturation) : aLuminance + aSaturation - (aLuminance * aSaturation));
                double temp1 = 2.0 * aLuminance - temp2;
                // Offsets of +1/3, 0 and -1/3 on the hue give red, green and blue; the next two
                // lines wrap each into 0..1.
                double[] t3 = new double[] { aHue + (1.0 / 3.0), aHue, aHue - (1.0 / 3.0) };
                double[] clr = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    if (t3[i] < 0) t3[i]++;
                    if (t3[i] > 1) t3[i]--;
                    if (6.0 * t3[i] < 1.0)
                        clr[i] = temp1 + (temp2 - temp1) * t3[i] * 6.0;
                    else
                        if (2.0 * t3[i] < 1.0)
                            clr[i] = temp2;
                        else
                            if (3.0 * t3[i] < 2.0)
                                clr[i] = (temp1 + (temp2 - temp1) * ((2.0 / 3.0) - t3[i]) * 6.0);
                            else
                                clr[i] = temp1;
                }
                r = clr[0];
                g = clr[1];
                b = clr[2];
            }
            // Channels are truncated, not rounded, so a round trip through GetHue, GetSaturation
            // and GetBrightness can lose a step per channel.
            return Color.FromArgb((int)(255.0 * r), (int)(255.0 * g), (int)(255.0 * b));
        }
        #endregion

        #region Using with Gradient
        /*!
        Определение цвета на основе default палитры с учетом модифицикации цвета на основе гаммы HSL
        \param aColorNumber Номер цвета
        \return Цвет из палитры
        */
        public static Color DifferentColorGet(int aColorNumber)
        {
            // Numbers below the palette size return palette colours unchanged. Higher numbers
            // reuse the palette colour at the number modulo the palette size N, with lightness
            // multiplied per pass: N..2N-1 use 1.3, 2N..3N-1 use 0.5, and from 3N the cycle
            // restarts with 1.0. GetBrightness returns HSL lightness, matching HSL2RGB.
            Color initialColor = defaultPalette[aColorNumber % defaultPaletteCount].Color;
            if (aColorNumber < defaultPaletteCount)
                return initialColor;
            // если превышено число цветов, то дополнительная обработка - выбор фактора цвета
            aColorNumber %= (COLORS_FACTORS.Length * defaultPaletteCount);
            float Hue = initialColor.GetHue();
            float Sat = initialColor.GetSaturation();
            float Bright = initialColor.GetBrightness() * COLORS_FACTORS[aColorNumber / defaultPaletteCount];
            return GradientUtils.HSL2RGB(Hue, Sat, Bright);
        }
        /*!
        Получение цвета по значению
        \return Цвет
        */
        public static Color ColorFromGradientGet(byte aColor, decimal aValue, decimal aMaxValue, bool aReversed, bool aHueSelection)
        {
            try
            {
                if (aReversed) aValue = aMaxValue - aValue;
                // aValue / aMaxValue is a 0..1 ratio. It sets saturation to round(ratio*255) and
                // brightness from 204 down to 153. For ratio 0.5 that gives saturation 128 and
                // brightness 178, since Math.Round rounds halves to even. In hue selection the
                // ratio becomes the hue, with default saturation and brightness. A zero aMaxValue,
                // or a ratio outside 0..1 (decimal to byte conversion throws OverflowException),
                // ends in the catch below.
                decimal delta = aValue / aMaxValue;
                return aHueSelection ?
                    HSB2RGB((byte)Math.Round(delta * 255)) :
                    HSB2RGB(aColor, (byte)Math.Round(delta * 255), (byte)Math.Round(204 - delta * 51));
            }
            catch (Exception fe)
            {
                throw new ExceptionFramework(string.Format("GradientUtils.ColorFromGradientGet(): aColor = {0} aValue = {1}, aMaxValue = {2} aReversed = {3} aHueSelection = {4}",
                        aColor, aValue, aMaxValue, aReversed, aHueSelection),
                    fe);
            }
        }
        /*!
        Формирование Brush для заливки по правилам градиента
        \param aGradient Свойства вычисления и формирования градиента
        \param aValue Значение, для которого определяется градиент
        \param aMinValue Начальное значение для формирования градиента
        \param aMaxValue Конечное значение для формирования градиента
        \return Brush для заливки градиентом
        */
        public static Brush GradientBrushGet(GradientKindClass aGradient, decimal aValue, decimal aMinValue, decimal aMaxValue)
        {
            // A new brush is created on every call; the caller owns it and must dispose it.
            return new SolidBrush(GradientColorGet(aGradient, aValue, aMinValue, aMaxValue, false));
        }
        /*!
        Определение цвета по правилам градиента
        \param aGradient Свойства вычисления и формирования градиента
        \param aValue Значение, для которого определяется градиент
        \param aMinValue Начальное значение для формирования градиента
        \param aMaxValue Конечное значение для формирования градиента
        \param aHueSelection
        \return Цвет градиента
        */
        public static Color GradientColorGet(GradientKindClass aGradient, decimal aValue, decimal aMinValue, decimal aMaxValue, bool aHueSelection)
        {
            decimal delta = 0;
            // In hue selection the given bounds are used as they are and the value is not clamped.
            if (!aHueSelection)
            {
                if (aGradient.UseBeginValue)
                    aMinValue = aGradient.BeginValue;
                if (aGradient.UseEndValue)
                    aMaxValue = aGradient.EndValue;
                if (aValue < aMinValue) aValue = aMinValue;
                if (aValue > aMaxValue) aValue = aMaxValue;
            }
            // One-colour gradients skip this because ColorFromRangeGet computes and guards its own
            // range.
            if (aGradient.GradientType != GradientType.gtOneColor)
            {
                try
                {
                    delta = (aMaxValue - aMinValue);
                }
                catch (System.OverflowException) { }
            }
            switch (aGradient.GradientType)
            {
                case GradientType.gtOneColor:
                    // A reversed gradient takes its hue from ColorBegin, a normal one from
                    // ColorEnd.
                    return GradientUtils.ColorFromRangeGet(aGradient.Reversed ? aGradient.ColorBegin : aGradient.ColorEnd, aValue, aMinValue, aMaxValue, aGradient.UseSteps, aGradient.Steps, aGradient.Reversed);
                case GradientType.gtTwoColors:
                    if (delta == 0) return GradientUtils.HSB2RGB(aGradient.ColorBegin, 255, 153);
                    // The centre value splits the range. Below it, ColorBegin is used with
                    // intensity rising towards the minimum; from it upwards, ColorEnd is used with
                    // intensity rising towards the maximum. The split is not used in hue
                    // selection.
                    if (aGradient.UseCenterValue && !aHueSelection)
                    {
                        if (aValue < aGradient.CenterValue)
                            return ColorFromRangeGet(aGradient.ColorBegin, aValue, aMinValue, aGradient.CenterValue, aGradient.UseSteps, aGradient.Steps, true);
                        else
                            return ColorFromRangeGet(aGradient.ColorEnd, aValue, aGradient.CenterValue, aMaxValue, aGradient.UseSteps, aGradient.Steps, false);
                    }
                    else
                    {
                        // Position of the value in percent of the range, e.g. min 0, max 200,
                        // value 50 gives 25. Below Slider the begin colour is used with reversed
                        // intensity: with Slider 50 the ratio becomes (50-25)/50 = 0.5.
                        int initialValuePosition = (int)Math.Round((aValue - aMinValue) / delta * 100);
                        if (initialValuePosition < aGradient.Slider)
                            return GradientUtils.ColorFromRangeGet(aGradient.ColorBegin, initialValuePosition, 0, aGradient.Slider, aGradient.UseSteps, aGradient.Steps, true);
                        else
                            return GradientUtils.ColorFromRangeGet(aGradient.ColorEnd, initialValuePosition, aGradient.Slider, 100, aGradient.UseSteps, aGradient.Steps, false);
                    }
                case GradientType.gtRainbow:
                    if (delta == 0) return GradientUtils.HSB2RGB(0, 255, 153);
                    decimal Hue = 0;
                    try
                    {
                        // An overflow here leaves Hue at 0, i.e. the first rainbow colour.
                        Hue = aGradient.Reversed ?
                            aMaxValue - aValue :
                            aValue - aMinValue;
                    }
                    catch (System.OverflowException) { }
                    // Unstepped rainbow: the value's share of the range, scaled to hue 0..255 and
                    // multiplied by (RainbowColorsCount - 1)/6. Seven colours span the whole hue
                    // range; fewer use only part of it, e.g. four colours reach at most 127.5.
                    decimal H = Hue / delta * 255 * (aGradient.RainbowColorsCount - 1) / 6;
                    if (aGradient.RainbowUseSteps)
                    {
                        // Stepped rainbow: the band index times 42, capped at RainbowColorsCount -
                        // 1 so the top value does not open an extra band. For 7 colours over a
                        // range of 100, a value 50 above the start gives band 3 and hue 126. The
                        // top value gives band 7, capped to 6, and hue 252.
                        H = 42 * Math.Min((decimal)(aGradient.RainbowColorsCount - 1), Math.Truncate(Hue * aGradient.RainbowColorsCount / delta));
                    }
                    // Decimal to byte conversion throws outside 0..255. Such values can arise in
                    // hue selection, where aValue is not clamped, or with more than seven rainbow
                    // colours.
                    if (Math.Round(H) < 0 || Math.Round(H) > 255)
                        H = Math.Max(Math.Min(H, 255), 0);
                    return GradientUtils.HSB2RGB((byte)Math.Round(H));
                default:
                    throw new ExceptionFramework("GradientType not implemented", ExceptionKind.NotSupported);
            }
        }

        public static void HighlightingGet(OlapDataArray aData,
            OlapDataItem aItem,
            string aMeasureID,
            OlapDataTree aTreeLeft,
            OlapDataTree aTreeTop,
            List<HighlightRuleClass> aHighlightRules,
            Hashtable aHighlightValues,
            bool aNullItemsExists,
            float aScale,
            OlapDrawStringPropetries aDrawPropetries)
        {
            // The current font and colours are the starting values, so they are written back
            // unchanged when no rule applies.
            HighlightStyleType styleType = HighlightStyleType.hstNone;
            Font font = aDrawPropetries.Font;
            Color backColor = aDrawPropetries.BackColor;
            Color textColor = aDrawPropetries.TextColor;
            GradientUtils.HighlightingCalculate(aData, aItem, aMeasureID, aTreeLeft, aTreeTop,
                aHighlightRules, aHighlightValues, aNullItemsExists,
                aScale, ref styleType, ref font, ref backColor, ref textColor);
            aDrawPropetries.Font = font;
            aDrawPropetries.BackColor = backColor;
            aDrawPropetries.TextColor = textColor;
        }
        /*!
        Определения подсветки элементов по правилам
        \param aData Куб данных
        \param aItem Выбранные данные для определения подсветки (значения для дерева aTreeLeft и aTreeTop)
        \param aMeasureID Меры, по которой определяется подсветка
        \param aTreeLeft Одно из измерений, по которому определяются данные для подсверки
        \param aTreeTop Одно из измерений, по которому определяются данные для подсверки
        \param aHighlightRules Список правил подсветки
        \param aHighlightValues Массив данных (в виде OlapDataArray) для определения минимума и максимума для мер
        \param aNullItemsExists Признак существования NULL-значений в данных
        \param aType
        \return Подсветка элемента по правилам в соответствии с настройками мер
        */
        public static bool HighlightingGet(OlapDataArray aData,
            OlapDataItem aItem,
            string aMeasureID,
            OlapDataTree aTreeLeft,
            OlapDataTree aTreeTop,
            List<HighlightRuleClass> aHighlightRules,
            Hashtable aHighlightValues,
            bool aNullItemsExists,
            ref HighlightStyleType aType,
            ref Font aFont,
            ref Color aBackColor,
            ref Color aTextColor)
        {
            // Same calculation with highlight font sizes left unscaled.
            return GradientUtils.HighlightingCalculate(aData, aItem, aMeasureID, aTreeLeft, aTreeTop,
                aHighlightRules, aHighlightValues, aNullItemsExists,
                1, ref aType, ref aFont, ref aBackColor, ref aTextColor);
        }
        #endregion

        #region Hover
        /*!
        Изменение параметров цвета\a aColor в сторону осветления его на двадцать процентов (компоненты HSL цвета).
        \param aColor Цвет, для которого изменяются параметры Hue, Saturation и Luminance
        \return Осветлённый цвет
        */
        public static Color LighterColorGet(Color aColor)
        {
            // Lightness times 1.2 is clamped to 1 by HSL2RGB, so colours with lightness above
            // about 0.83 become white. GetHue returns degrees, as HSL2RGB expects.
            const float lightnessDelta = 1.2f;
            float Hue = aColor.GetHue(); // Defines Hue when converting colours from RGB to HSL.
            float Saturation = aColor.GetSaturation(); // Defines Saturation when converting colours from RGB to HSL.
            float Lightness = aColor.GetBrightness() * lightnessDelta;
            return GradientUtils.HSL2RGB(Hue, Saturation, Lightness);
        }
        #endregion
    }
}
