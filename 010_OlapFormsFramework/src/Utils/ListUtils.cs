/*
 * Helpers for lists of ColRowSize values that are stored as ';'-separated strings. ListToString
 * writes a list and StringToList parses one back through a supplied parser, while the other
 * methods compare, split and join lists. Used with aReduce and aExpand, a two-entry list of equal
 * values is stored as one value and restored as two entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using OlapFormsFramework.Windows.Forms.Grid;

namespace OlapFormsFramework.Utils
{
   public static class ListUtils
   {
      public static Boolean ListCompare(List<ColRowSize> aFirst, List<ColRowSize> aSecond)
      {
         // Lists of different length differ; otherwise elements are compared pairwise in order
         // with the ColRowSize != operator.
         if (aFirst.Count != aSecond.Count) return false;
         
         for(Int32 x = 0; x < aFirst.Count; x++)
         {
            if (aFirst[x] != aSecond[x]) return false;
         }

         return true;
      }

      public static List<ColRowSize> ListHead(List<ColRowSize> aList)
      {
         // GetRange throws on an empty list, since one element is requested.
         return aList.GetRange(0, 1);   
      }

      public static List<ColRowSize> ListJoin(List<ColRowSize> aFirst, List<ColRowSize> aSecond)
      {
         List<ColRowSize> Res = new List<ColRowSize>(aFirst);
         Res.AddRange(aSecond);
         return Res;
      }

      public static List<ColRowSize> ListTail(List<ColRowSize> aList)
      {
         // An empty list throws because the count would be -1, and a one-element list gives an
         // empty result.
         return aList.GetRange(1, aList.Count - 1);
      }

      public static String ListToString(List<ColRowSize> aList, Boolean aReduce)
      {
         StringBuilder Res = new StringBuilder(aList[0].ToString());

         for(Int32 x = 1; x < aList.Count; x++)
         {
            Res.Append(';');
            Res.Append(aList[x].ToString());

            // Reduce survives only while each element prints the same as the one before it. For
            // example, "20","20" returns "20", but "20","30" returns "20;30".
            if (aReduce && aList[x - 1].ToString() != aList[x].ToString())
            {
               aReduce = false;
            }
         }

         return aReduce ? aList[0].ToString() : Res.ToString();
      }

      public static List<ColRowSize> StringToList(String aString, ColRowSizeParser aParser, Boolean aExpand)
      {
         List<ColRowSize> Res = new List<ColRowSize>();

         foreach (var S in aString.Split(new Char[1] {';'}))
         {
            Res.Add(aParser.Invoke(S));
         }

         // A single parsed value is cloned into a second entry. An empty input string still splits
         // into one empty piece for the parser.
         if (aExpand && Res.Count == 1) Res.Add(Res[0].Clone()); 
            
         
         return Res;
      }
   }
}
