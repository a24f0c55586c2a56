/*
 * Four placements for a hint: left, right, top or bottom.
 */
namespace FormsFramework.Windows.Forms
{
  public enum HintPosition
  {
		hpLeft,
		hpRight,
    hpTop,
    hpBottom
  }
}
