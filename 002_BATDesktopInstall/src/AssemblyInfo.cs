using FrameworkBase.Business.Attributes;

[FrameworkBase.Business.Attributes.DefaultNamespace("BATDesktopInstall")]

sealed class AssemblyInfo
{
}
