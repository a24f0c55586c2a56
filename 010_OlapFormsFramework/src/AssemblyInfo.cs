using FrameworkBase.Business.Attributes;
using FrameworkBase.Utils.Attributes;

namespace OlapFormsFramework
{
	[DefaultNamespace("OlapFormsFramework")]
	[DoNotObfuscate]
	sealed class AssemblyInfo
	{
	}
}
