/*
 * The collection of MDX details. Built with a parent ID, it selects only that statistics record's
 * details through its stored procedure, and New makes a detail of a given kind and MDX with its
 * clock started.
 */
using System;

using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;

namespace OlapFramework.Business
{
  [Serializable, DataPortal("Statistics")]
  public class MDXStatisticsDetailsClass : FrameworkBase.Business.DataPortableBusinessCollection
  {
    public MDXStatisticsDetailsClass() : base(typeof(MDXStatisticsDetailClass)) 
    {
    }

    public MDXStatisticsDetailsClass(int aParentID) : base(typeof(MDXStatisticsDetailClass)) 
    {
      // The parent ID becomes the only select parameter.
      Params.Clear();
      Params.Add(new FrameworkBase.Business.DBParameter("@std_stID", aParentID));
      base.SelectSP = "sprMDXStatisticsDetails_SelectAll";
    }

    /// <summary>
    /// A new detail of the given kind and MDX, with its clock started.
    /// </summary>
    public MDXStatisticsDetailClass New(MDXKind aKind, string aMDX)
    {
      // The base New creates the detail, and the kind, MDX and start time are set on it
      // afterwards.
      MDXStatisticsDetailClass lResult = (MDXStatisticsDetailClass)New();
      lResult.Kind = aKind;
      lResult.MDX = (ZipString)aMDX;
      lResult.Start();
      return lResult;
    }
  }
}
