/*
 * Bundles a parameter for hand-off between threads with the Windows identity current at
 * construction, an event created unsignaled, and a settable Exception slot for passing a failure
 * back.
 */
using System;
using System.Security.Principal;
using System.Threading;


namespace OlapFramework.Olap
{
	public class ThreadParameterSecurity
	{
		private ManualResetEvent _Event;
		private Exception _Exception;
		private WindowsIdentity _Identity;
		private Object _Parameter;
		
		public ThreadParameterSecurity(Object aParameter)
		{
			_Event = new ManualResetEvent(false);
			_Exception = null;
			// Captured on the constructing thread, so the object must be built on the thread whose
			// identity is to be carried.
			_Identity = WindowsIdentity.GetCurrent();
			_Parameter = aParameter;
		}
		
		public ManualResetEvent Event
		{
			get
				{
					return this._Event;
				}
		}
		public Exception Exception
		{
			get
				{
					return this._Exception;
				}
			set
				{
					this._Exception = value;
				}
		}
		public WindowsIdentity Identity
		{
			get
				{
					return this._Identity;
				}
		}
		public Object Parameter
		{
			get
				{
					return this._Parameter;
				}
		}
	}
}
