/*
 * Internal classification of a column as data, buttons or description.
 */
namespace FormsFramework
{
  internal enum ColumnKind
  {
		Data,
		Buttons,
		Description
	};
}
