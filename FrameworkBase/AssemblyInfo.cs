using System.Reflection;

[assembly: AssemblyTitle("FrameworkBase")]
[assembly: AssemblyVersion("1.0.0.0")]
