/*
 * Read-only caption, image index and value string that an IMDXItem implementer exposes.
 */
namespace OlapFormsFramework.Common
{
    public interface IMDXItem
    {
        string Caption { get; }
        int ImageIndex { get; }
        string Value { get; }
    }
}
