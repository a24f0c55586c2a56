using System.CodeDom.Compiler;
using System.Diagnostics;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
#pragma warning disable 1591
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0"), DebuggerNonUserCode()]
internal sealed class ResourceStrings
{
	
	private static System.Resources.ResourceManager resourceMan;
	
	private static System.Globalization.CultureInfo resourceCulture;
	
	[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
	internal ResourceStrings() {
	}
}
#pragma warning restore 1591
