using System;
using System.Collections.Generic;
using System.Web.Services;

namespace FrameworkBase.Service
{
	/// <summary>
	/// Base of the ASMX services: checks the service's configuration once per service type before the first request is served.
	/// </summary>
	public abstract class WebServiceBase : WebService
	{
		#region Variables
		private static readonly List<Type> _ValidatedTypes = new List<Type>();
		#endregion

		protected WebServiceBase()
		{
		}

		#region Methods
		/// <summary>
		/// Checks the configuration the service needs; throws when it is not usable. Derived services call the base first.
		/// </summary>
		protected virtual void ConfigValidate()
		{
		}

		/// <summary>
		/// Called at the start of every web method: runs ConfigValidate the first time this service type serves a request.
		/// A failed check is not remembered, so it runs again on the next request.
		/// </summary>
		protected void RequestValidate()
		{
			Type lType = GetType();
			lock (_ValidatedTypes)
			{
				if (_ValidatedTypes.Contains(lType)) return;
				ConfigValidate();
				_ValidatedTypes.Add(lType);
			}
		}
		#endregion
	}
}
