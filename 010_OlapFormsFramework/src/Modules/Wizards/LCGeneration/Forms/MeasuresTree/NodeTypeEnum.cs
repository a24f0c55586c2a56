namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree
{
  /// <summary>
  /// Kind of a node of the measures tree.
  /// </summary>
  public enum NodeTypeEnum
  {
    MeasureGroup,
    Measure,
    IntermediateMeasure,
    Folder,
    Hierarchy
  }
}
