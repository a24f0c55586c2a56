using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils.Attributes;

[DefaultNamespace(@"BATDesktopServiceFramework")]
[DoNotObfuscate]
internal sealed class AssemblyInfo
{
}
