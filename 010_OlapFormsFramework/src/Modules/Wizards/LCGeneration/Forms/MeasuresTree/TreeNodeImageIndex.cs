namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.MeasuresTree
{
  /// <summary>
  /// Indexes into the OlapTree image collection used by the measures tree.
  /// </summary>
  public enum TreeNodeImageIndex
  {
    MissingMember = 21,
    Measure = 22,
    CalcMember = 24
  }
}
