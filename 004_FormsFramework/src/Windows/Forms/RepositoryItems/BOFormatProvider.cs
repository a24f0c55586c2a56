/*
 * Formats values for display, turning null and the sentinel "null" values of int, DateTime and
 * decimal into empty text. GetFormat returns this instance only when asked for an
 * ICustomFormatter, so calls such as string.Format with this provider send each argument through
 * Format. Format tests the runtime type in order: three-state, enum, int, DateTime, decimal, then
 * any IFormattable, then a composite format fallback.
 */
using System;

namespace FormsFramework.Windows.Forms.RepositoryItems
{
   // ICustomFormatter
   public class BOFormatProvider : ICustomFormatter, IFormatProvider
   {
      private static BOFormatProvider _BOFormatProvider;

      public BOFormatProvider() 
      { 
      }

      /// <summary>
      /// Created on first read and reused after that; the public constructor can still make
      /// separate instances.
      /// </summary>
      public static BOFormatProvider Instance
      {
         get
         {
            if (_BOFormatProvider == null)
               _BOFormatProvider = new BOFormatProvider();
            return _BOFormatProvider;
         }
      }      

      #region IFormatProvider Members

      object IFormatProvider.GetFormat(Type formatType)
      {
         if (formatType == typeof(ICustomFormatter))
            return this;
         else
            return null;
      }

      #endregion

      #region ICustomFormatter Members

      string ICustomFormatter.Format(string format, object arg, IFormatProvider formatProvider)
      {
         if (arg == null)
            return string.Empty;

         string str = arg.ToString();
         System.Type typeclass = arg.GetType();
         
         // Three-state values give the provider's boolean text, but tsNull returns null rather
         // than empty text. An unlisted value falls through to the later steps.
         if(typeclass.Equals(FrameworkBase.FrameworkBaseDefs.TYPE_THREESTATE))
         {
            switch((FrameworkBase.ThreeState)arg)
            {
               case FrameworkBase.ThreeState.tsNull:
                  return null;
               case FrameworkBase.ThreeState.tsFalse:
                  return false.ToString(formatProvider);
               case FrameworkBase.ThreeState.tsTrue:
                  return true.ToString(formatProvider);
               default:
                  break;
            }
         }
         else if(typeclass.IsEnum)
         {
            // Uses the enum's ToString name, so the format argument has no effect here.
            return FrameworkBase.Utils.StringUtils.EnumValueToString(str);
         }
         else if (typeclass.Equals(FrameworkBase.FrameworkBaseDefs.TYPE_INT))
         {
            int itmp = (int)arg;
            // int.MinValue marks an unset int, so Format("N0", int.MinValue, p) gives empty text.
            if (itmp == int.MinValue)
               return string.Empty;
            else
               return itmp.ToString(format);
         }
         else if (typeclass.Equals(FrameworkBase.FrameworkBaseDefs.TYPE_DATETIME))
         {
            DateTime dttmp = (DateTime)arg;
            // Only the framework's null DateTime sentinel gives empty text; every other date is
            // formatted.
            if (dttmp != FrameworkBase.FrameworkBaseDefs.BC_DATETIME_PROPERTY_VALUE_NULL)
               return dttmp.ToString(format, formatProvider);
            else
               return string.Empty;
         }
         else if (typeclass.Equals(FrameworkBase.FrameworkBaseDefs.TYPE_DECIMAL))
         {
            decimal dectmp = (decimal)arg;
            if (dectmp != FrameworkBase.FrameworkBaseDefs.BC_DECIMAL_PROPERTY_VALUE_NULL)
               return dectmp.ToString(format, formatProvider);
            else
               return string.Empty;
         }
         
         // Other formattable types apply a format specifier and the provider through IFormattable;
         // a format holding a placeholder, such as the hint default "{0}", stays composite.
         if (arg is IFormattable && (format == null || format.IndexOf('{') < 0))
            return ((IFormattable)arg).ToString(format, formatProvider);

         // Remaining types treat format as a composite format string. An empty or null format gives
         // "{0}", which is the plain ToString text.
         string fmt=(format == null || format.Length == 0)?"{0}":format;
         // A placeholder index other than 0, such as "{1}", has no matching argument, and
         // string.Format throws a FormatException.
         return string.Format(fmt, arg);
      }

      #endregion

   }
}
