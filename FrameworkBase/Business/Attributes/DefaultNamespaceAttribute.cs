using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Root namespace of an assembly's embedded resources, placed on its AssemblyInfo marker class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class DefaultNamespaceAttribute : Attribute
	{
		private readonly string _DefaultNamespace;

		public DefaultNamespaceAttribute(string aDefaultNamespace)
		{
			_DefaultNamespace = aDefaultNamespace ?? string.Empty;
		}

		public string DefaultNamespace { get { return _DefaultNamespace; } }

		/// <summary>
		/// The namespace followed by a dot (empty for an empty namespace), ready to prefix a resource path.
		/// </summary>
		public string DefaultNamespaceSufix { get { return _DefaultNamespace.Length == 0 ? string.Empty : _DefaultNamespace + "."; } }
	}
}
