/*
 * Lists statistics records: the parameters are cleared so the select-all procedure runs with no
 * filter, and each row becomes an MDXStatisticsClass.
 */
using System;

using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business
{
  [Serializable, DataPortal("Statistics")]
  public class MDXStatisticsCollectionClass : FrameworkBase.Business.DataPortableBusinessCollection
  {
    public MDXStatisticsCollectionClass() : base(typeof(MDXStatisticsClass)) 
    {
      Params.Clear();
      base.SelectSP = "sprMDXStatistics_SelectAll";
    }
  }
}
