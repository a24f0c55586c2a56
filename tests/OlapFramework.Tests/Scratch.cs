using System;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using Xunit;
namespace OlapFramework.Tests
{
  public class Scratch
  {
    [Fact]
    public void Dump()
    {
      string x = @"<Page PageType='Table'><ReportParameters Cube='Sales'/>
<Columns><Hierarchies>
 <Hierarchy ID='[Time].[Calendar]'><Selection><Set LevelID='[Time].[Calendar].[Year]' Selected='true'/></Selection></Hierarchy>
</Hierarchies><Filters/><SortOrders/></Columns>
<Rows><Hierarchies>
 <Hierarchy ID='[Product].[Categories]'><Selection><Set LevelID='[Product].[Categories].[Category]' Selected='true'/></Selection>
 <Filter><Group><Condition Measure='[Measures].[Sales Amount]' Condition='fcTopCount' Parameter1='2'><Hierarchies/></Condition></Group></Filter>
 <Sorting Order='1'><SortOrder Type='sotMeasure' Measure='[Measures].[Margin]'><Hierarchies/></SortOrder></Sorting></Hierarchy>
</Hierarchies><Filters/><SortOrders/></Rows>
<Slice><Hierarchies>
 <Hierarchy ID='[Measures]' Kind='hkMeasures'><Selection><Element LevelID='[Measures].[MeasuresLevel]' MemberID='[Measures].[Margin]'/></Selection></Hierarchy>
</Hierarchies></Slice></Page>";
      var b = new MDXBuilder(x, new System.Collections.Generic.Dictionary<string, CalculationMDX> { { "[Measures].[Margin]", new CalculationMDX("Currency", "[Measures].[Sales Amount]-[Measures].[Cost]", 1, false, 0) } }, false, ASServerVersion.as2005);
      Console.WriteLine("MDX>>" + b.MDX + "<<");
    }
  }
}
