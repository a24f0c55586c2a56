using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils.Attributes;

// ReSharper disable once CheckNamespace
[DefaultNamespaceAttribute("BATDesktop")]
[DoNotObfuscate]
internal sealed class AssemblyInfo
{
}
