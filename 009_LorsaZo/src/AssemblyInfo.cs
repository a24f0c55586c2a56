using FrameworkBase.Utils.Attributes;
using FrameworkBase.Business.Attributes;

#pragma warning disable 1591

namespace LorsaZo
{
    [DoNotObfuscate]
    [DefaultNamespace("LorsaZo")]
    internal sealed class AssemblyInfo
    {
    }
}

#pragma warning restore 1591
