/*
 * Contract with a single AdornmentsPaint method for painting designer adornments.
 */
namespace FormsFramework.Designers
{
	public interface IAdornmentsDesign
  {
    void AdornmentsPaint();
  }
}
