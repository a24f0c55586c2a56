using FrameworkBase.Business.Attributes;

[DefaultNamespace("InstallFramework")]
internal sealed class AssemblyInfo
{
}
