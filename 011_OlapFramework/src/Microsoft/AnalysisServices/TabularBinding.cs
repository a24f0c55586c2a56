using System;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
	// 
	// TabularBinding
	// 

	/// <summary>
	/// <para>Serves as the base class for objects that create bindings to tabular model objects.</para>
	/// </summary>
	[XmlInclude(typeof(DsvTableBinding)),
		XmlInclude(typeof(QueryBinding)),
		XmlInclude(typeof(TableBinding)),
		XmlRootAttribute("Source", Namespace="http://schemas.microsoft.com/analysisservices/2003/engine"),
		GuidAttribute("2D3C7FA2-4F08-4f97-A3A5-C9E61015FC96")]
	public abstract class TabularBinding: Binding, ICloneable
	{
		/// <summary>
		/// <para>Initializes a new instance of the <see cref="TabularBinding"/> class.</para>
		/// </summary>
		protected TabularBinding()
		{
		}

		/// <summary>
		/// <para>Clones the object and copies it into the specified object. This method can be overridden if values in the derived classes need to be cloned as a part of the object.</para>
		/// </summary>
		/// <param name="obj"><para>The specified <see cref="TabularBinding"/> object.</para></param>
		/// <returns><para>A <see cref="TabularBinding"/> object.</para></returns>
		protected TabularBinding CopyTo(TabularBinding obj)
		{
			// The null check is the only work done here. No base-class values are copied, and obj
			// is returned as passed so callers can chain the result.
			if(obj == null)
				throw new ArgumentNullException("obj");

			return obj;
		}

		#region ICloneable Members

		/// <summary>
		/// <para>Returns a shallow copy of this object.</para>
		/// </summary>
		/// <returns><para>The cloned <see cref="TabularBinding"/> object.</para></returns>
		object ICloneable.Clone()
		{
			// Forwards to Clone; the interface form only changes the return type to object.
			return Clone();
		}
		#endregion
	}
}
