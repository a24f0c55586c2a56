using FrameworkBase.Business.Attributes;

// Root namespace of the embedded resources (Strings, Images.*, Windows.Forms.*): on the marker
// class as in the other parts, and on the assembly, where SystemUtils.DefaultNamespaceAttributeGet reads it.
[assembly: DefaultNamespace("FormsFramework")]

[DefaultNamespace("FormsFramework")]
internal sealed class AssemblyInfo
{
}
